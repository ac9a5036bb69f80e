using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.ProjectManagerUI;
using log4net;
using ObjectSecurity = System.Security.AccessControl.ObjectSecurity;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Resources;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.PlantInstance;
using CategoryConfig = FenroNor.PlantProjectConfig.Configs.CategoryConfig;

namespace FenroNor.PlantProjectCollaboration
{
    public partial class CollaborationUtils : ICollaborationUtils
    {
        #region Methods

        public static void RenameProjectItemWithCIP(DocumentServer srv, PnPProjectItem projectItem, string newName, bool renameOnDisk)
        {
			// SessionId is set before the way point is created and is reused by ReleaseClient
			// below. This overwrites any session id the caller had set on srv.
			srv.SessionId = "RenameProjectItemWithCIP";
			PnPCIPWayPoint pnpCIPWp = CreateServerWayPoint(srv, "RenameProjectItem", PlantApplication.CurrentProject);
			try
            {
                srv.RenameProjectItem(projectItem, newName);
                // ReleaseClient is only reached when the rename succeeds; on an exception it is
                // skipped and the error is rethrown.
                srv.ReleaseClient(srv.Region, srv.SessionId);
				// The way point may be null, so logging is optional. By the pattern used
				// throughout, 1 records success and 0 records failure before the exception is
				// rethrown.
				if (pnpCIPWp != null)
				{
					pnpCIPWp.LogCIP(1);
				}
			}
            catch (Exception)
            {
				if (pnpCIPWp != null)
				{
					pnpCIPWp.LogCIP(0);
				}
                throw;
            }
        }

        /// <summary>
        /// This and the overloads below wrap one server call with way-point logging. The original
        /// exception is always rethrown after logging 0.
        /// </summary>
        public static void DownloadHeadRevisionWithCIP(DocumentServer documentServer, Project project, bool bFoldersOnly, bool bCreateFiles, SyncHandler syncHandler, out PnPSyncConflicts pnpSyncConflicts)
        {
			PnPCIPWayPoint pnpCIPWp = CreateServerWayPoint(documentServer, "DownloadHeadRevision", project);
			try
            {
                documentServer.DownloadHeadRevision(project, bFoldersOnly, bCreateFiles, syncHandler, out pnpSyncConflicts);
				if (pnpCIPWp != null)
				{ 
					pnpCIPWp.LogCIP(1);
				}
			}
            catch (Exception)
            {
				if (pnpCIPWp != null)
				{
					pnpCIPWp.LogCIP(0);
				}
                throw;
            }
        }

        public static void DownloadHeadRevisionWithCIP(DocumentServer documentServer, Project project, StringCollection guids, bool bCreateFiles, SyncHandler syncHandler, out PnPSyncConflicts pnpSyncConflicts)
        {
            // This starts empty and is filled with the conflicts from every per-part download. On
            // an exception it may hold only the conflicts collected so far.
            pnpSyncConflicts = new PnPSyncConflicts();
			PnPCIPWayPoint pnpCIPWp = CreateServerWayPoint(documentServer, "DownloadHeadRevision", project);
			try
            {
                PlantProject plantProject = project.OwnerPlantProject;

                // build dictionary by owning project of guids to download
                Dictionary<Project, StringCollection> dicOwningProjects = new Dictionary<Project, StringCollection>();

                // Guids are grouped by the project part that owns them, so each part gets one
                // server call. Guids not found in any part are silently dropped.
                foreach (string guid in guids)
                {
                    PnPProjectItem pitem = project.GetProjectItem(guid);

                    // look in other parts
                    Project ownerProj = project;
                    // Only when the item is missing from the given project are the other parts
                    // searched, and the first part that knows the guid wins.
                    if (pitem == null)
                    {
                        foreach (Project part in plantProject.ProjectParts)
                        {
                            if (part == project)
                                continue;

                            pitem = part.GetProjectItem(guid);
                            if (pitem != null)
                            {
                                ownerProj = part;
                                break;
                            }
                        }
                    }

                    if (pitem != null)
                    {
                        StringCollection parentProjGuids;
                        if (!dicOwningProjects.TryGetValue(ownerProj, out parentProjGuids))
                        {
                            parentProjGuids = new StringCollection();
                            dicOwningProjects.Add(ownerProj, parentProjGuids);
                        }
                        parentProjGuids.Add(guid);
                    }
                }

                foreach (KeyValuePair<Project, StringCollection> kvp in dicOwningProjects)
                {
                    PnPSyncConflicts conflicts;
					documentServer.DownloadHeadRevision(kvp.Key, kvp.Value, bCreateFiles, syncHandler, out conflicts);

                    if (conflicts != null)
                    {
                        // A null conflicts result from a part is skipped rather than treated as an
                        // error.
                        for (int index = 0; index < conflicts.Count; index++)
                        {
                            pnpSyncConflicts.Add(conflicts[index]);
                        }
                    }
                }

				if (pnpCIPWp != null)
				{
					pnpCIPWp.LogCIP(1);
				}
			}
            catch (Exception)
            {
				if (pnpCIPWp != null)
				{
					pnpCIPWp.LogCIP(0);
				}
                throw;
            }
        }

        public static void DownloadHeadRevisionWithCIP(DocumentServer documentServer, PnPProjectFolder pnpProjectFolder, bool bCreateFiles, SyncHandler syncHandler, out PnPSyncConflicts pnpSyncConflicts)
        {
			PnPCIPWayPoint pnpCIPWp = CreateServerWayPoint(documentServer, "DownloadHeadRevision", pnpProjectFolder);
			try
			{
                documentServer.DownloadHeadRevision(pnpProjectFolder, bCreateFiles, syncHandler, out pnpSyncConflicts);
				if (pnpCIPWp != null)
				{
					pnpCIPWp.LogCIP(1);
				}
			}
			catch (Exception)
            {
				if (pnpCIPWp != null)
				{
					pnpCIPWp.LogCIP(0);
				}
				throw;
            }
        }

        public static void DownloadHeadRevisionWithCIP(DocumentServer documentServer, Project project, string guid, bool bCreateFiles, SyncHandler syncHandler, out PnPSyncConflicts pnpSyncConflicts)
        {
			PnPCIPWayPoint pnpCIPWp = CreateServerWayPoint(documentServer, "DownloadHeadRevision", project);
			try
			{
                documentServer.DownloadHeadRevision(project, guid, bCreateFiles, syncHandler, out pnpSyncConflicts);
				if (pnpCIPWp != null)
				{
					pnpCIPWp.LogCIP(1);
				}
			}
			catch (Exception)
            {
				if (pnpCIPWp != null)
				{
					pnpCIPWp.LogCIP(0);
				}
				throw;
            }
        }

        public static PlantProject DownloadP360Project(string sLocalProjDir, DocProject docProject, Func<DocumentServer, IDisposable> CreateProgress, string region = null)
        {
            PlantProject plantProject = null;
            DocLogIn p360LogIn = null;
            // Tries one interactive login if no logged-in cloud session exists. Returns null when
            // the login is still missing, and also when docProject is null.
            if (Commands.CloudLogIn == null || !Commands.CloudLogIn.LoggedIn)
            {
                Commands.PlantCloudLogin();
            }
            if (Commands.CloudLogIn != null && Commands.CloudLogIn.LoggedIn)
                p360LogIn = Commands.CloudLogIn;

            if (p360LogIn == null)
                return plantProject; // we tried
            
            DocumentServer documentServer = PnPDocumentServerFactoryRegistry.GetFactory(Commands.CloudServiceName).CreateInstance();
            if (string.IsNullOrEmpty(region) == false)
            {
                documentServer.Region = region;
            }
            if (documentServer.SignedIn == false)
            {
                // The empty string passed here is the option argument, where the vault path passes
                // "MasterDbConnect=false".
                documentServer.SignIn(p360LogIn, string.Empty);
            }

            if (docProject == null)
                return plantProject; // we tried

            // Load failures are swallowed, so callers only see a null result, with no exception to
            // tell why.
            try
            {
                using (CreateProgress(documentServer))
                {
                    plantProject = PlantProject.LoadProjectFromServer(documentServer, docProject, sLocalProjDir, false);
				}
			}
            catch (Exception)
            {
            }
            return plantProject;
        }
        public static PlantProject DownloadVaultProject(DocumentServer prevDocumentServer, string sLocalPrjDir, Func<DocumentServer, IDisposable> CreateProgress)
        {
            PlantProject vaultProject = null;

			DocLogIn vaultLogIn = null;
			if (Commands.VaultLogIn == null || !Commands.VaultLogIn.LoggedIn)
			{
				Commands.PlantVaultLogIn();
			}
			if (Commands.VaultLogIn != null && Commands.VaultLogIn.LoggedIn)
				vaultLogIn = Commands.VaultLogIn;

			if (vaultLogIn == null)
				return vaultProject; // we tried

			// Recreate Vault DocumentService from the previous one
			String tempDS = Path.GetTempFileName();
			prevDocumentServer.Serialize(tempDS);
			DocumentServer vaultDocumentServer = PnPDocumentServerFactoryRegistry.GetFactory("Vault").Load(tempDS);
			// never mind whether it succeeds
			try
			{
				File.Delete(tempDS);
			}
			catch { /* no-op */ } 
			    

			if (vaultDocumentServer.SignedIn == false)
			{
				vaultDocumentServer.SignIn(vaultLogIn, "MasterDbConnect=false");
			}

			// Get DocProject from Vault doc server for project Data.
			string projPath = vaultDocumentServer.GetProjectFolder().Path;
			DocProject vaultDocProj = vaultDocumentServer.GetDocProject(projPath);

			if (vaultDocProj == null)
                return vaultProject; // we tried

			try
			{
                using (CreateProgress(vaultDocumentServer))
                { 
                    vaultProject = PlantProject.LoadProjectFromServer(vaultDocumentServer, vaultDocProj, sLocalPrjDir, false);
                }
			}
			catch (Exception)
            {
            }

			// Even a partly loaded project has its own document service signed in again, so
			// check-in stays possible.
			if (vaultProject != null) // in case we have partially downloaded, sign in in order to be able to check-in
			{
				DocumentServer vaultLocalDS = vaultProject.DocumentService;

				if (vaultLocalDS != null && vaultLocalDS.SignedIn == false)
				{
					vaultLocalDS.SignIn(vaultLogIn, "MasterDbConnect=false");
				}
			}
            return vaultProject;
        }

        public static bool CompareTeamProjectIds(string dbstoredProjID, string projServiceProjId)
        {
			// Ids are compared case-insensitively using the current culture. Both arguments must
			// be non-null, or Equals and Split throw.
			bool same = dbstoredProjID.Equals(projServiceProjId, StringComparison.CurrentCultureIgnoreCase);
			if (same == false)
			{
				// Let's try to "normalize" some project Ids
				char[] sep = new char[] {'.'};
				string[] projServiceIds = projServiceProjId.Split(sep, StringSplitOptions.RemoveEmptyEntries);
				string[] dbIds = dbstoredProjID.Split(sep, StringSplitOptions.RemoveEmptyEntries);
				// If we have two strings as teamProjIds, the last element is the project name;
				// Just compare the project names...
				if (projServiceIds.Length == 2)
					projServiceProjId = projServiceIds[1];
				if (dbIds.Length == 2)
					dbstoredProjID = dbIds[1];

				same = dbstoredProjID.Equals(projServiceProjId, StringComparison.CurrentCultureIgnoreCase);
			}
			return same;
        }

        /// <summary>
        /// resolves misc template path from the Vault project if it is signed in
        /// </summary>
        /// <param name="sTemplate"></param>
        /// <param name="sTemplateRelative"></param>
        /// <returns></returns>
        public static string ResolveMiscTemplatePath(string sTemplate, string sTemplateRelative)
        {
            PlantProject plantProject = PlantApplication.CurrentProject;

            if (plantProject != null)
            {
                DocumentServer vltDocServer = plantProject.DocumentService;
                // The resolved path is returned only for a signed-in vault project that has a Misc
                // part containing the template. In every other case the given path comes back
                // unchanged.
                if (IsVaultProject(plantProject) && vltDocServer.SignedIn)
                {
                    Project miscProj = plantProject.ProjectParts["Misc"];
                    if (miscProj != null)
                    {
                        PnPProjectFile tmpl = miscProj.FindProjectFileByPath(sTemplateRelative);
                        if (tmpl != null)
                        {
                            return vltDocServer.LocalResolvedFilePath(tmpl);
                        }
                    }
                }
            }
            return sTemplate;
        }

        /// <summary>
        /// delete locally cached versions of the given project files
        /// </summary>
        /// <param name="pnpProjectFiles"></param>
        public static void RemoveLocalCache(PnPProjectFile[] pnpProjectFiles)
        {
            // Errors are ignored per file, so one locked file does not stop the rest. Read-only
            // attributes are cleared first, because File.Delete fails on read-only files.
            foreach (PnPProjectFile pnpPrjfile in pnpProjectFiles)
            {
                try
                {
                    // delete local file
                    string sRemoveLocal = pnpPrjfile.ResolvedFilePath;
                    if (!String.IsNullOrWhiteSpace(sRemoveLocal))
                    {
                        if (File.Exists(sRemoveLocal))
                        {
                            File.SetAttributes(sRemoveLocal, FileAttributes.Normal);
                            File.Delete(sRemoveLocal);
                        }
                        // Entity files also have a .pspc sibling beside them, which is deleted as
                        // well.
                        if (pnpPrjfile.ItemType == PnPProjectItemType.Entity)
                        {
                            string sPnpcLocal = Path.ChangeExtension(sRemoveLocal, "pspc");
                            if (File.Exists(sPnpcLocal))
                            {
                                File.SetAttributes(sPnpcLocal, FileAttributes.Normal);
                                File.Delete(sPnpcLocal);
                            }
                        }
                    }
                }
                catch
                {
                    // ignore
                }
            }
        }

        /// <summary>
        /// gets the Recycle folder of a project
        /// should be called when connected to a project on the cloud
        /// </summary>
        /// <returns></returns>
        public static DocFolder GetDocRecycleBin()
        {
            PlantProject plantPrj = PlantApplication.CurrentProject;
            if (plantPrj == null)
            {
                return null;
            }

            if (IsBim360Project(plantPrj))
            {
                return plantPrj.DocumentService.GetDocRecycleBin();
            }

            return null;
        }

        /// <summary>
        /// moves the files to the Recycle folder with made-up unique names
        /// </summary>
        /// <param name="pnpProjectFiles"></param>
        public static void UploadRecycleFiles(List<PnPProjectFile> pnpProjectFiles)
        {
            // A null or empty list, a project with no recycle folder, or a project that is not BIM
            // 360 makes this a no-op.
            if (pnpProjectFiles != null && pnpProjectFiles.Count > 0)
            {
                DocFolder recyleFolder = GetDocRecycleBin();
                if (recyleFolder != null)
                {
                    PlantProject plantPrj = PlantApplication.CurrentProject;
                    if (plantPrj != null && IsBim360Project(plantPrj))
                    {
                        DocumentServer docService = plantPrj.DocumentService;

                        // Each file is handled in its own try, so one failure is logged and the
                        // remaining files are still processed.
                        foreach (PnPProjectFile pf in pnpProjectFiles)
                        {
                            try
                            {
                                DateTime dtNow = DateTime.Now;

                                // Unfortunately, we need to rename the file, move it to the right place because we need to change its name for every delete action
                                string sOldFilePath = pf.ResolvedFilePath;
                                // Step 1: Create file name "<fileName>_<userName>_<timestamp>.<ext>"
                                string oldFilDir = Path.GetDirectoryName(sOldFilePath);
                                string sOldFileExt = Path.GetExtension(sOldFilePath);
                                // The timestamp uses hh, a 12-hour clock with no AM/PM marker, so
                                // names made twelve hours apart on the same day can collide. The
                                // probe loop below then appends a counter, so a clash only costs
                                // extra lookups.
                                string tmpNewName = String.Format("{0}_{1}_{2:yyMMdd_hhmmss}", Path.GetFileNameWithoutExtension(sOldFilePath), Environment.UserName, dtNow);
                                string sTargetPath = Path.Combine(recyleFolder.Name, tmpNewName + sOldFileExt);

                                // Step 1.5: inhibit the error which occurs if we delete entities of the same type in a short time (less than one sec)
                                DocFile tmpNewFile = docService.GetDocFile(sTargetPath);
                                int fileCount = 1;
                                // Probes the server until a free name turns up, trying
                                // "<base>-1<ext>", "<base>-2<ext>" and so on. For example, two
                                // deletes of Pump.dwg in the same second give
                                // Pump_user_240101_101500.dwg and then
                                // Pump_user_240101_101500-1.dwg.
                                while (tmpNewFile != null)
                                {
                                    string newTmpNewFileName = String.Format("{0}-{1}{2}", tmpNewName, fileCount, sOldFileExt);
                                    sTargetPath = Path.Combine(recyleFolder.Name, newTmpNewFileName);
                                    tmpNewFile = docService.GetDocFile(sTargetPath);
                                    ++fileCount;
                                }

                                // The local file is renamed to the same leaf name chosen for the
                                // server, so the upload lands under that unique name.
                                string sTempUploadFileName = Path.GetFileName(sTargetPath);
                                string sUploadFilePath = Path.Combine(oldFilDir, sTempUploadFileName);

                                // Step 2: move to file name "<fileName>_<userName>_<timestamp>.<ext>"
                                File.Move(sOldFilePath, sUploadFilePath);

                                // Step 3: upload into recycle bin
                                docService.AddNonProjectFile(recyleFolder, sUploadFilePath, "Recycle");

                                // Step 4: delete temp file
                                File.Delete(sUploadFilePath);

                                // Step 5: verify entity files:
                                if (pf.ItemType == PnPProjectItemType.Entity)
                                {
                                    // The .pspc companion is derived from the original base name.
                                    // Its recycled name reuses the unique base of the main file,
                                    // so the pair stays matched in the recycle folder.
                                    string sEntityPcFileName = Path.Combine(oldFilDir, Path.GetFileNameWithoutExtension(sOldFilePath) + ".pspc");
                                    string sEntityPcUploadFileName = Path.GetFileNameWithoutExtension(sTempUploadFileName) + ".pspc";
                                    string sEntityPcUploadFilePath = Path.Combine(oldFilDir, sEntityPcUploadFileName);
                                    // If the main upload already succeeded and this move throws,
                                    // the catch below only logs the error. The main file is then
                                    // recycled without its companion.
                                    File.Move(sEntityPcFileName, sEntityPcUploadFilePath);
                                    docService.AddNonProjectFile(recyleFolder, sEntityPcUploadFilePath, "Recycle");
                                    File.Delete(sEntityPcUploadFilePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex.Message, ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// checks whether the local file is newer than the cloud file
        /// </summary>
        /// <param name="pfile">cloud file</param>
        /// <returns></returns>
        public static bool IsLocalFileNewer(PnPProjectFile pfile)
        {
            if (pfile == null)
                return false;

            PlantProject plantPrj = PlantApplication.CurrentProject;
            // This overload assumes a current project exists. plantPrj is dereferenced without a
            // null check.
            if (plantPrj.DocumentService == null)
                return false;

            DocumentServer ds = plantPrj.DocumentService;

            // we don't allow a local project
            if (IsDefaultProject(plantPrj))
                return false;

            DocFile dFile;
            if ((dFile = ds.GetDocFile(pfile)) != null)
            {
                return IsLocalFileNewer(dFile, pfile);
            }
            return false;
        }

        /// <summary>
        /// checks whether any of the given files is newer than the cloud version
        /// </summary>
        /// <param name="pitems"></param>
        /// <returns></returns>
        public static bool IsLocalFileNewer(List<PnPProjectItem> pitems)
        {
            if (pitems == null)
                return false;

            PlantProject plantPrj = PlantApplication.CurrentProject;
            if (plantPrj.DocumentService == null)
                return false;

            DocumentServer ds = plantPrj.DocumentService;

            // we don't allow a local project
            if (IsDefaultProject(plantPrj))
                return false;

            foreach (PnPProjectItem pitem in pitems)
            {
                PnPProjectFile pfile = pitem as PnPProjectFile;
                if (pfile != null)
                {
                    DocFile dFile = ds.GetDocFile(pfile);
                    // Cloaked server files are ignored. The method returns true as soon as any
                    // file is found newer.
                    if (dFile != null && !dFile.IsCloaked && IsLocalFileNewer(dFile, pfile))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// checks whether the local file is newer than the cloud file
        /// </summary>
        /// <param name="docfile">cloud file</param>
        /// <param name="pfile">file in project</param>
        /// <returns></returns>
        public static bool IsLocalFileNewer(DocFile docfile, PnPProjectFile pfile)
        {
            if (docfile == null)
                return false;

            if (pfile == null)
                return false;

            // only a checked out file can be newer locally
            if (!docfile.CheckedOut)
                return false;

            DateTime dtLocal = File.GetLastWriteTime(GetResolvedFilePath(pfile));
            // The local write time is compared against the server check-in time. Local wins only
            // when it is strictly later.
            if (docfile.CheckedInTime.CompareTo(dtLocal) < 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// return all items to be processed in the context of a given node in the tree
        /// </summary>
        /// <param name="project"></param>
        /// <param name="dataNode"></param>
        /// <returns></returns>
        public static List<PnPProjectItem> GetItemsForNode(Project project, CollaborationDataNodeBase dataNode)
        {
            return GetItemsForNodeInternal(project, dataNode);
        }
        
        /// <summary>
        /// returns the items to be processed in the given node, skipping styles
        /// </summary>
        /// <param name="project"></param>
        /// <param name="dataNode"></param>
        /// <returns></returns>
        public static List<PnPProjectItem> GetItemsForNodeInternal(Project project, CollaborationDataNodeBase dataNode)
        {
            return GetProjectItemsForNode(project, dataNode);
        }

        /// <summary>
        /// returns all project items for the given node from the hierarchy
        /// </summary>
        /// <param name="project"></param>
        /// <param name="dataNode"></param>
        /// <returns></returns>
        public static List<PnPProjectItem> GetProjectItemsForNode(Project project, CollaborationDataNodeBase dataNode)
        {
            List<PnPProjectItem> allProjectItems = new List<PnPProjectItem>();
            // With no current project, the result is an empty list whatever the node is.
            if (PlantApplication.CurrentProject != null)
            {
                DataNodeType ntype = dataNode.NodeType;
                CategoryConfig.CategoryType ctype = dataNode.CategoryType;
                allProjectItems = new List<PnPProjectItem>();
                // A. Plant project; gather all items
                if (ntype == DataNodeType.PlantProjectRoot)
                {
                    // Reach deeply into the project parts
                    ProjectPartCollection parts = PlantApplication.CurrentProject.ProjectParts;
                    if (parts != null)
                    {
                        foreach (Project p in parts)
                        {
                            // P360: MiscProject does not contain files (locally); So ask projectservice for files explicitly.
                            if (p is MiscProject)
                            {
                                List<PnPProjectItem> miscFiles = p.GetProjectItemsByType("MISC");
                                if (miscFiles != null)
                                {
                                    foreach (var projItm in miscFiles)
                                    {
                                        allProjectItems.Add(projItm as PnPProjectFile);
                                    }
                                }
                            }
                            else
                            {
                                List<PnPProjectFile> projFiles = p.ProjectFiles;
                                allProjectItems.AddRange(projFiles);
                            }
                        }
                    }
                }
                // We would like to offline-process a project; the project holds all files to process; check whether selected files are in the project item collection, or whether the complete project has to be processed
                else if (project != null)
                {
                    // A spec category returns only the spec items. Every other category returns
                    // everything except the specs.
                    if (ntype == DataNodeType.Category && ctype == CategoryConfig.CategoryType.Spec)
                    {
                        allProjectItems = project.GetProjectItemsByType("SPEC");
                    }
                    else if (ntype == DataNodeType.Category)
                    {
                        // process the whole project, EXCEPT the specs, the documents will be retrieved by their own servers
                        // Yes, this also includes special cases, misc, job, campus
                        foreach (PnPProjectItem pi in project.ProjectItems)
                        {
                            // Don't add the spec files to the list, so that we do not have to delete them afterwards
                            if (IsSpecItem(pi))
                                continue;

                            allProjectItems.Add(pi);
                        }   
                    }
                    else if (ntype == DataNodeType.LinkedDgnCategory || ntype == DataNodeType.LinkedDgnRealModel || ntype == DataNodeType.AutoCadEntity)
                    {
                        // process the whole project, EXCEPT the specs, the documents will be retrieved by their own servers
                        // Yes, this also includes special cases, misc, job, campus
                        foreach (PnPProjectItem pi in project.ProjectItems)
                        {
                            // Don't add the spec files to the list, so that we do not have to delete them afterwards
                            if (IsSpecItem(pi))
                                continue;

                            allProjectItems.Add(pi);
                        }
                    }
                    // P360 must find the file for a certain guid
                    else
                    {
                        // process only the item matching the node's guid, EXCEPT the specs
                        foreach (PnPProjectItem pi in project.ProjectItems)
                        {
                            // Don't add the spec files to the list, so that we do not have to delete them afterwards
                            if (IsSpecItem(pi) || !pi.Guid.Equals(dataNode.Identifier, StringComparison.OrdinalIgnoreCase))
                                continue;

                            allProjectItems.Add(pi);
                        }
                    }
                }
            }
            return allProjectItems;
        }

        /// <summary>
        /// determines whether or not the item is a spec item
        /// </summary>
        /// <param name="pnpProjectItem"></param>
        /// <returns></returns>
        public static bool IsSpecItem(PnPProjectItem pnpProjectItem)
        {
            if (pnpProjectItem == null)
            {
                return false;
            }

            return pnpProjectItem is PnPProjectSpecItem;
        }

        public static List<PnPProjectFile> GetFilesInProject(Project project, CollaborationDataNodeBase dataNode, out List<PnPProjectItem> pnpProjectItemList)
        {
            List<PnPProjectFile> pnpFileList = new List<PnPProjectFile>();
            // Both outputs start empty, so an empty node yields two empty lists rather than null.
            pnpProjectItemList = new List<PnPProjectItem>();

			// Turn tree node (dataNode) into project item
			List<PnPProjectItem> projItems = GetItemsForNode(project, dataNode);
            foreach (PnPProjectItem pnpProjectItem in projItems)
            {
				// "plain files"
				if (pnpProjectItem is PnPProjectFile)
                {
                    PnPProjectFile pnpFileTreeNode = pnpProjectItem as PnPProjectFile;

                    bool bHasToAdd = false;
                    // The root node takes every file. Other nodes take files under the node's
                    // folder path, except AutoCAD entity nodes, which take no plain files here.
                    if (dataNode.NodeType == DataNodeType.PlantProjectRoot)
                    {
                        bHasToAdd = true;
                    }
                    else if (StringUtils.StartsWithFolder(pnpFileTreeNode.ResolvedFilePath, dataNode.FilePath, StringComparison.CurrentCultureIgnoreCase))
                    {
                        bHasToAdd = true;
                        if(dataNode.NodeType == DataNodeType.AutoCadEntity)
                        {
                            bHasToAdd = false; 
                        }
                    }
                    if (bHasToAdd)
                    {
                        pnpFileList.Add(pnpFileTreeNode);
                        pnpProjectItemList.Add(pnpFileTreeNode);
                    }
                }
				// "projectitem folders": Add content.
				else if (pnpProjectItem is PnPProjectFolder)
                {
                    PnPProjectFolder pnpFolderTreeNode = pnpProjectItem as PnPProjectFolder;

					// Desktop categories expand every folder. Otherwise a folder is expanded only
					// when the node's path lies inside it. GetFilesInFolder fills pnpProjItemList
					// with the items it adds.
					if (dataNode.CategoryType == CategoryConfig.CategoryType.RelatedFiles || StringUtils.StartsWithFolder(dataNode.FilePath, pnpFolderTreeNode.ResolvedFolderPath, StringComparison.CurrentCultureIgnoreCase))
					{
						List<PnPProjectItem> pnpProjItemList = new List<PnPProjectItem>();
						List<PnPProjectFile> pnpFileNodeList = GetFilesInFolder(pnpFolderTreeNode, dataNode.FilePath, pnpProjItemList, dataNode.CategoryType == CategoryConfig.CategoryType.RelatedFiles);
                        if (pnpFileNodeList != null && pnpFileNodeList.Count > 0)
                            pnpFileList.AddRange(pnpFileNodeList);

                        if (pnpProjItemList != null && pnpProjItemList.Count > 0)
                            pnpProjectItemList.AddRange(pnpProjItemList);
                    }
                }
            }
            return pnpFileList;
        }
        #endregion
    }
}
