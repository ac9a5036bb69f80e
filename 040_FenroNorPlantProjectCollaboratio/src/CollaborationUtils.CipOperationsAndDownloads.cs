/*
 * Wraps document-server operations (project load, check-out, check-in, undo, add, remove, rename,
 * head-revision download) so each one reports its outcome to the waypoint returned by
 * CreateServerWayPoint: LogCIP(1) after the call returns, and LogCIP(0) before the exception is
 * rethrown. The same class also holds helpers that sign in and download a project from a cloud
 * service or from a server cloned from an existing one, compare team project ids, and resolve a
 * template path inside the "Misc" project part. Further helpers delete or recycle the local copies
 * of project files and tell whether checked-out local files were written after their last
 * check-in. Most helpers read shared state from Commands (the login objects) and from
 * PlantApplication.CurrentProject rather than taking it as arguments.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

using PnPProjectManager = Autodesk.ProcessPower.ProjectManager;

using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManagerUI;

using FenroNor.PlantToolLibrary;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;

using Autodesk.ProcessPower.PnP3dProjectParts;

namespace FenroNor.PlantProjectCollaboration
{
    public partial class CollaborationUtils : ICollaborationUtils
    {
        #region Public methods

        /// <summary>
        /// Does nothing unless IsVaultBasedServer accepts the server. Otherwise each file's
        /// association list is written in dictionary order, and the progress text is updated before
        /// each write; progressDlg may be null. bDeleteOld and comments are passed unchanged to
        /// every SetProjectFileAssociations call.
        /// </summary>
        static public void SetAssociations(DocumentServer documentServer, Dictionary<PnPProjectFile, List<ProjectFileAssociation>> pnpProjectFileAssociation, String comments, ProgressDialog progressDlg, Boolean bDeleteOld = true)
        {
            if (!IsVaultBasedServer(documentServer))
                return;

            foreach (KeyValuePair<PnPProjectFile, List<ProjectFileAssociation>> kvp in pnpProjectFileAssociation)
            {
                progressDlg?.UpdateProgress(String.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_PROGRESS_SET_ASSOC_FORMAT_STRING, kvp.Key.RelativeFileName));
                Autodesk.ProcessPower.ProjectManager.DocumentManagementUtils.SetProjectFileAssociations(kvp.Key, kvp.Value, comments, bDeleteOld);
            }
        }
        /// <summary>
        /// The waypoint is created before the server call, so an attempt is recorded even when the
        /// load fails. It may be null, which is why every LogCIP call uses ?. and logging is
        /// skipped in that case. The same try, log and rethrow pattern is used by every *WithCIP
        /// method below.
        /// </summary>
        static public PlantProject LoadProjectFromServerWithCIP(DocumentServer documentServer, DocProject docProject, String localworkspace, bool bShallow = false)
        {
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(documentServer, "DownloadProject", docProject);
            PlantProject plantProject;
            try
            {
                plantProject = Autodesk.ProcessPower.ProjectManager.PlantProject.LoadProjectFromServer(documentServer, docProject, localworkspace, bShallow);
                // Reached only when the load returns without throwing, so 1 marks success and 0
                // (in the catch) marks failure.
                thisWaypoint?.LogCIP(1);                
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                // A bare throw rethrows the original exception with its stack trace intact;
                // callers see the server's error, not a wrapped one.
                throw;
            }
            return plantProject;
        }
        /// <summary>
        /// Same pattern, with "CheckOutProject" as the operation name; the DocProject comes
        /// straight from the server and is returned only on success.
        /// </summary>
        static public DocProject CheckOutProjectWithCIP(DocumentServer documentServer, PlantProject plantProject)
        {
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(documentServer, "CheckOutProject", plantProject);
            DocProject docProject;
            try
            {
                docProject = documentServer.CheckOutProject(plantProject);
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }
            return docProject;
        }

        /// <summary>
        /// The check-in comment and the metadata sync handler are passed through unchanged; the
        /// waypoint is keyed to the PlantProject.
        /// </summary>
        static public void CheckInProjectWithCIP(DocumentServer documentServer, PlantProject plantProject, string comments, MetadataSyncHandler metadataSyncHandler)
        {
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(documentServer, "CheckInProject", plantProject);
            try
            {
                documentServer.CheckInProject(plantProject, comments, metadataSyncHandler);
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }
        }
        /// <summary>
        /// bAdmin is passed straight to the server's UndoCheckOutProject; its default of false
        /// keeps the plain call.
        /// </summary>
        static public void UndoCheckOutProjectWithCIP(DocumentServer documentServer, PlantProject plantProject, MetadataSyncHandler metadataSyncHandler, bool bAdmin = false)
        {
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(documentServer, "UndoCheckOutProject", plantProject);
            try
            {
                documentServer.UndoCheckOutProject(plantProject, metadataSyncHandler, bAdmin);
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }
        }
        /// <summary>
        /// Any sync conflicts come back through the out parameter exactly as the server fills it;
        /// this wrapper never reads or changes them.
        /// </summary>
        static public void CheckOutWithCIP(DocumentServer documentServer, PnPProjectFile pnpProjectFile, string comments, bool downloadFile, SyncHandler syncHandler, out PnPSyncConflicts pnpSyncConflicts)
        {
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(documentServer, "CheckOut", pnpProjectFile);
            try
            {
                documentServer.CheckOut(pnpProjectFile, comments, downloadFile, syncHandler, out pnpSyncConflicts);
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }
        }
        static public void CheckInWithCIP(DocumentServer documentServer, PnPProjectFile pnpProjectFile, string comments, bool bKeepCheckedOut, SyncHandler syncHandler, List<ProjectFileAssociation> projectFileAssociations, out PnPSyncConflicts pnpSyncConflicts)
        {
            // Set before the try, so the out parameter already holds null when the server call
            // starts.
            pnpSyncConflicts = null;
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(documentServer, "CheckIn", pnpProjectFile);
            try
            {
                documentServer.CheckIn(pnpProjectFile, comments, bKeepCheckedOut, syncHandler, projectFileAssociations, out pnpSyncConflicts);
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }

        }
        /// <summary>
        /// Batch overload: a single waypoint covers the whole array, so one failed file logs 0 for
        /// the entire check-in. Associations are looked up per file from the dictionary by the
        /// server call.
        /// </summary>
        static public void CheckInWithCIP(DocumentServer documentServer, PnPProjectFile[] pnpProjectFiles, string comments, bool bKeepCheckedOut, SyncHandler syncHandler, Dictionary<PnPProjectFile, List<ProjectFileAssociation>> pnpProjectFileAssociations, out PnPSyncConflicts pnpSyncConflicts)
        {

            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(documentServer, "CheckIn", pnpProjectFiles);
            try
            {
                documentServer.CheckIn(pnpProjectFiles, comments, bKeepCheckedOut, syncHandler, pnpProjectFileAssociations, out pnpSyncConflicts);
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }
        }

        /// <summary>
        /// Logged under the "CheckIn" operation name, the same name the check-in wrappers use.
        /// </summary>
        static public void AddProjectItemWithCIP(DocumentServer documentServer, PnPProjectItem pnpProjectItem, string comments, bool bKeepCheckedOut, SyncHandler syncHandler, List<ProjectFileAssociation> projectFileAssociation, out PnPSyncConflicts pnpSyncConflicts)
        {
            pnpSyncConflicts = null;
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(documentServer, "CheckIn", pnpProjectItem);
            try
            {
                documentServer.AddProjectItem(pnpProjectItem, comments, bKeepCheckedOut, syncHandler, projectFileAssociation, out pnpSyncConflicts);
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }
        }
        /// <summary>
        /// The session id is set before the server is used. ReleaseClient runs only after a
        /// successful removal, because an exception jumps straight to the catch. The waypoint is
        /// tied to the current project, not to the removed items.
        /// </summary>
        static public void RemoveProjectItemsWithCIP(DocumentServer documentServer, PnPProjectItem[] projectItems, bool isRecycle)
        {
            documentServer.SessionId = "RemoveProjectItemsWithCIP";
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(documentServer, "RemoveProjectItems", PlantApplication.CurrentProject);
            try
            {
                documentServer.RemoveProjectItems(projectItems, isRecycle);
                documentServer.ReleaseClient(documentServer.Region, documentServer.SessionId);
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }
        }
        static public void RemoveProjectItemWithCIP(DocumentServer documentServer, PnPProjectItem projectItem)
        {
            // Uses the same session id string as the batch removal above.
            documentServer.SessionId = "RemoveProjectItemsWithCIP";
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(documentServer, "RemoveProjectItem", PlantApplication.CurrentProject);
            try
            {
                documentServer.RemoveProjectItem(projectItem);
                documentServer.ReleaseClient(documentServer.Region, documentServer.SessionId);
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }
        }
        /// <summary>
        /// bForce is passed through unchanged; conflicts are whatever the server returns.
        /// </summary>
        static public void UndoCheckOutWithCIP(DocumentServer srv, PnPProjectFile projectFile, SyncHandler syncHandler, out PnPSyncConflicts conflicts, bool bForce)
        {
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(srv, "UndoCheckOut", projectFile);
            try
            {
                srv.UndoCheckOut(projectFile, syncHandler, out conflicts, bForce);
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }
        }
        static public void RenameProjectItemWithCIP(DocumentServer srv, PnPProjectItem projectItem, string newName, bool renameOnDisk)
        {
            // Follows the removal wrappers: a session id is set first, and the client is released
            // only after a successful rename.
            srv.SessionId = "RenameProjectItemWithCIP";
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(srv, "RenameProjectItem", PlantApplication.CurrentProject);
            try
            {
                srv.RenameProjectItem(projectItem, newName, renameOnDisk);
                srv.ReleaseClient(srv.Region, srv.SessionId);
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }
        }

        /// <summary>
        /// Whole-project overload; bFoldersOnly is forwarded to the server call.
        /// </summary>
        static public void DownloadHeadRevisionWithCIP(DocumentServer documentServer, PnPProjectManager.Project project, bool bFoldersOnly, bool bCreateFiles, SyncHandler syncHandler, out PnPSyncConflicts pnpSyncConflicts)
        {
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(documentServer, "DownloadHeadRevision", project);
            try
            {
                documentServer.DownloadHeadRevision(project, bFoldersOnly, bCreateFiles, syncHandler, out pnpSyncConflicts);
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }
        }
        /// <summary>
        /// Groups the guids by the project part that owns each item, then downloads once per owning
        /// part. Trace: guids A, B, C with A in project, B only in part P2, and C in no part give
        /// {project:[A], P2:[B]}; C is dropped without error. Conflicts from every call are merged
        /// into a collection created up front, so the out value is never null here.
        /// </summary>
        static public void DownloadHeadRevisionWithCIP(DocumentServer documentServer, PnPProjectManager.Project project, System.Collections.Specialized.StringCollection guids, bool bCreateFiles, SyncHandler syncHandler, out PnPSyncConflicts pnpSyncConflicts)
        {
            pnpSyncConflicts = new PnPSyncConflicts();
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(documentServer, "DownloadHeadRevision", project);
            try
            {
                var ownerPlantProject = project.OwnerPlantProject;
                var projectItemToProj = new Dictionary<PnPProjectManager.Project, System.Collections.Specialized.StringCollection>();
                foreach (string guid in guids)
                {
                    //  First find in current project
                    PnPProjectManager.PnPProjectItem projectItem = project.GetProjectItem(guid);
                    // Defaults to the passed project; it changes only when the item is found in
                    // another part.
                    PnPProjectManager.Project projectOwner = project;
                    if (projectItem == null)
                    {
                        foreach (PnPProjectManager.Project proj in ownerPlantProject.ProjectParts)
                        {
                            // The passed project was already searched above, so it is skipped
                            // here.
                            if (proj == project) continue;
                            projectItem = proj.GetProjectItem(guid);
                            if (projectItem != null)
                            {
                                projectOwner = proj;
                                // The first part that knows the guid wins; later parts are not
                                // searched.
                                break;
                            }
                        }
                    }
                    if (projectItem != null)
                    {
                        // The guid list for an owner is created the first time that owner appears.
                        if (!projectItemToProj.TryGetValue(projectOwner, out var guidList))
                        {
                            guidList = new System.Collections.Specialized.StringCollection();
                            projectItemToProj.Add(projectOwner, guidList);
                        }
                        guidList.Add(guid);
                    }
                }

                foreach (var kvp in projectItemToProj)
                {
                    // A null conflict result from one part is skipped rather than merged.
                    documentServer.DownloadHeadRevision(kvp.Key, kvp.Value, bCreateFiles, syncHandler, out var pnpSyncConflictsKvp);
                    if (pnpSyncConflictsKvp != null)
                    {
                        for (var i = 0; i < pnpSyncConflictsKvp.Count; ++i)
                            pnpSyncConflicts.Add(pnpSyncConflictsKvp[i]);
                    }
                }
                // Success is logged only after every per-part download. A failure in any call logs
                // 0 and rethrows, but downloads that already finished stay on disk.
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }
        }
        /// <summary>
        /// Folder overload: the folder is both the download target and the waypoint subject.
        /// </summary>
        static public void DownloadHeadRevisionWithCIP(DocumentServer documentServer, PnPProjectManager.PnPProjectFolder pnpProjectFolder, bool bCreateFiles, SyncHandler syncHandler, out PnPSyncConflicts pnpSyncConflicts)
        {
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(documentServer, "DownloadHeadRevision", pnpProjectFolder);
            try
            {
                documentServer.DownloadHeadRevision(pnpProjectFolder, bCreateFiles, syncHandler, out pnpSyncConflicts);
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }
        }
        /// <summary>
        /// Single-item overload: the guid goes straight to the server without the owner lookup done
        /// in the StringCollection overload.
        /// </summary>
        static public void DownloadHeadRevisionWithCIP(DocumentServer documentServer, PnPProjectManager.Project project, string guid, bool bCreateFiles, SyncHandler syncHandler, out PnPSyncConflicts pnpSyncConflicts)
        {
            PnPCIPWayPoint thisWaypoint = CreateServerWayPoint(documentServer, "DownloadHeadRevision", project);
            try
            {
                documentServer.DownloadHeadRevision(project, guid, bCreateFiles, syncHandler, out pnpSyncConflicts);
                thisWaypoint?.LogCIP(1);
            }
            catch (Exception)
            {
                thisWaypoint?.LogCIP(0);
                throw;
            }
        }

        /// <summary>
        /// Returns null when login still fails after one PlantCloudLogin attempt, when docProject
        /// is null, or when loading throws; that exception is swallowed. A new server instance
        /// comes from the factory registered under Commands.CloudServiceName, and region is applied
        /// only when it is non-empty.
        /// </summary>
        static public PlantProject DownloadP360Project(String sLocalProjDir, DocProject docProject, Func<DocumentServer, IDisposable> CreateProgress, String region = null)
        {
            PlantProject plantProject = null;
            DocLogIn docLogIn = null;
            // Login is attempted only when there is no cloud login or it is not logged in; the
            // check after it decides whether the login worked.
            if((null == Commands.CloudLogIn) || (!Commands.CloudLogIn.LoggedIn))
            {
                Commands.PlantCloudLogin();
            }
            if((null!=Commands.CloudLogIn) && Commands.CloudLogIn.LoggedIn)
            {
                docLogIn = Commands.CloudLogIn;
            }
            if(null != docLogIn)
            {
                DocumentServer cloudDocSrv = PnPDocumentServerFactoryRegistry.GetFactory(Commands.CloudServiceName).CreateInstance();
                if (!String.IsNullOrEmpty(region))
                {
                    cloudDocSrv.Region = region;
                }
                if (!cloudDocSrv.SignedIn)
                {
                    // Signs in with an empty option string, and only if the new instance is not
                    // already signed in.
                    cloudDocSrv.SignIn(docLogIn, String.Empty);
                }

                if (docProject != null)
                {
                    try
                    {
                        // The disposable from CreateProgress wraps only the load and is disposed
                        // even when the load throws.
                        using (CreateProgress(cloudDocSrv))
                        {
                            plantProject = PlantProject.LoadProjectFromServer(cloudDocSrv, docProject, sLocalProjDir, false);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return plantProject;
        }

        /// <summary>
        /// Copies the previous server by serializing it to a temp file and loading that file
        /// through the "Vault" factory. It then signs in, opens the DocProject for the server's
        /// project folder, and loads it into sLocalPrjDir. Returns null if login fails, if there is
        /// no DocProject, or if loading throws (that exception is swallowed).
        /// </summary>
        static public PlantProject DownloadVaultProject(DocumentServer prevDocumentServer, String sLocalPrjDir, Func<DocumentServer, IDisposable> CreateProgress)
        {
            PlantProject plantProject = null;
            DocLogIn docLogIn = null;
            if ((null == Commands.VaultLogIn) || (!Commands.VaultLogIn.LoggedIn))
            {
                Commands.PlantVaultLogIn();
            }
            if ((null != Commands.VaultLogIn) && Commands.VaultLogIn.LoggedIn)
            {
                docLogIn = Commands.VaultLogIn;
            }

            if (null != docLogIn)
            {
                // GetTempFileName creates an empty file on disk, so it is deleted once the copy
                // has been loaded.
                String tempfile = Path.GetTempFileName();
                prevDocumentServer.Serialize(tempfile);
                DocumentServer vaultDocSrv = PnPDocumentServerFactoryRegistry.GetFactory("Vault").Load(tempfile);
                try
                {
                    // A failed delete is ignored; the server copy has already been read from the
                    // file.
                    File.Delete(tempfile);
                }
                catch { }

                if (!vaultDocSrv.SignedIn)
                {
                    // The "MasterDbConnect=false" option string is used for this sign-in and for
                    // the project's own service below.
                    vaultDocSrv.SignIn(docLogIn, "MasterDbConnect=false");
                }

                // The project to download is the one at the server's project folder; no DocProject
                // is passed in.
                String folder = vaultDocSrv.GetProjectFolder().Path;
                DocProject docProject = vaultDocSrv.GetDocProject(folder);

                if (docProject != null)
                {
                    try
                    {
                        using (CreateProgress(vaultDocSrv))
                        {
                            plantProject = PlantProject.LoadProjectFromServer(vaultDocSrv, docProject, sLocalPrjDir, false);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // The loaded project's DocumentService is checked on its own and signed in with
                // the same login if needed, so it is signed in after the download.
                if (plantProject != null)
                {
                    DocumentServer vaultProjectDocumentService = plantProject.DocumentService;
                    if (vaultProjectDocumentService != null && !vaultProjectDocumentService.SignedIn)
                        vaultProjectDocumentService.SignIn(docLogIn, "MasterDbConnect=false");
                }
            }
            return plantProject;
        }
        /// <summary>
        /// Compares ids case-insensitively with current-culture rules. If the full strings differ,
        /// each id that splits on '.' into exactly two non-empty parts is cut down to its second
        /// part. Example: "abc.123" against "123" gives "123" against "123", so true. "a.b.c" has
        /// three parts and stays whole, while "x..y" drops the empty entry and becomes "y".
        /// </summary>
        static public Boolean CompareTeamProjectIds(String dbstoredProjID, String projServiceProjId)
        {
            if (dbstoredProjID.Equals(projServiceProjId, StringComparison.CurrentCultureIgnoreCase))
                return true;

            Char[] delimitersDot = new Char[1] { '.' };

            String[] identifierComp = projServiceProjId.Split(delimitersDot, StringSplitOptions.RemoveEmptyEntries);
            String[] identifierOld = dbstoredProjID.Split(delimitersDot, StringSplitOptions.RemoveEmptyEntries);

            if (identifierComp.Length == 2)
                projServiceProjId = identifierComp[1];

            if (identifierOld.Length == 2)
                dbstoredProjID = identifierOld[1];

            return dbstoredProjID.Equals(projServiceProjId, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Returns sTemplate unchanged unless every condition holds: a current project exists, it
        /// is a vault project whose service is signed in, it has a "Misc" part, and that part holds
        /// a file at sTemplateRelative. In that case the file's local resolved path is returned.
        /// </summary>
        static public String ResolveMiscTemplatePath(String sTemplate, String sTemplateRelative)
        {
            PlantProject plantProject = PlantApplication.CurrentProject;
            if (plantProject != null)
            {
                DocumentServer documentService = plantProject.DocumentService;
                if ((IsVaultProject(plantProject)) && documentService.SignedIn)
                {
                    Project projectMisc = plantProject.ProjectParts["Misc"];
                    if (projectMisc != null)
                    {
                        PnPProjectFile pnpProjectFile = projectMisc.FindProjectFileByPath(sTemplateRelative);
                        if (pnpProjectFile != null)
                        {
                            return documentService.LocalResolvedFilePath(pnpProjectFile);
                        }
                    }
                }
            }
            return sTemplate;
        }
        /// <summary>
        /// Deletes the local copy of each file and, for isometric drawings, the .pspc file with the
        /// same base name. Attributes are reset to Normal first because File.Delete refuses
        /// read-only files. Errors are swallowed per file, so one locked file does not stop the
        /// rest.
        /// </summary>
        static public void RemoveLocalCache(PnPProjectFile[] pnpProjectFiles)
        {
            foreach (PnPProjectFile pfile in pnpProjectFiles)
            {
                try
                {
                    string resolvedFilePath = pfile.ResolvedFilePath;
                    if (!string.IsNullOrWhiteSpace(resolvedFilePath))
                    {
                        if (File.Exists(resolvedFilePath))
                        {
                            File.SetAttributes(resolvedFilePath, FileAttributes.Normal);
                            File.Delete(resolvedFilePath);
                        }
                        if (pfile.ItemType == PnPProjectItemType.ISOMETRICDRAWING)
                        {
                            string pspcPath = Path.ChangeExtension(resolvedFilePath, "pspc");
                            if (File.Exists(pspcPath))
                            {
                                File.SetAttributes(pspcPath, FileAttributes.Normal);
                                File.Delete(pspcPath);
                            }
                        }
                    }
                }
                catch
                {
                    // suppress any error while deleting.
                }
            }
        }

        /// <summary>
        /// Returns null when there is no current project or when IsBim360Project rejects it;
        /// otherwise the bin comes from the project's document service.
        /// </summary>
        static public DocFolder GetDocRecycleBin()
        {
            PlantProject currPrj = PlantApplication.CurrentProject;
            if (currPrj == null) return null;

            if (IsBim360Project(currPrj))
                return currPrj.DocumentService.GetDocRecycleBin();

            return null;
        }
        /// <summary>
        /// Each file is renamed next to itself to
        /// "&lt;name&gt;_&lt;user&gt;_&lt;yyMMdd_hhmmss&gt;&lt;ext&gt;", uploaded to the recycle
        /// bin as a non-project file with the comment "Recycle", and then deleted locally. hh is
        /// the 12-hour clock, so 14:05:09 gives "020509". Null or empty input, or a missing bin,
        /// makes this a no-op.
        /// </summary>
        static public void UploadRecycleFiles(List<PnPProjectFile> pnpProjectFiles)
        {
            if (pnpProjectFiles != null && pnpProjectFiles.Count > 0)
            {
                DocFolder recycleBin = GetDocRecycleBin();
                if (recycleBin != null)
                {
                    PlantProject currprj = PlantApplication.CurrentProject;
                    if (currprj != null && IsBim360Project(currprj))
                    {
                        DocumentServer bim360Server = currprj.DocumentService;
                        foreach (PnPProjectFile pnpProjectFile in pnpProjectFiles)
                        {
                            try
                            {
                                DateTime timeStamp = DateTime.Now;
                                string fileToRecycle = pnpProjectFile.ResolvedFilePath;
                                // serverName holds the local directory of the resolved path; the
                                // renamed copies are made there.
                                string serverName = System.IO.Path.GetDirectoryName(fileToRecycle);
                                string fileExt = Path.GetExtension(fileToRecycle);
                                string recycledisplayedFileName = $"{Path.GetFileNameWithoutExtension(fileToRecycle)}_{Environment.UserName}_{timeStamp:yyMMdd_hhmmss}";
                                string remoteFileName = Path.Combine(recycleBin.Name, recycledisplayedFileName + fileExt);
                                DocFile recycleFile = bim360Server.GetDocFile(remoteFileName);
                                int times = 1;
                                // While the bin already holds that name, the base name gets
                                // suffixes "-1", "-2" and so on. Each suffix is built from the
                                // unsuffixed name, so suffixes do not pile up.
                                while (recycleFile != null)
                                {
                                    string remoteTrialFileName = $"{recycledisplayedFileName}-{times}{fileExt}";
                                    remoteFileName = Path.Combine(recycleBin.Name, remoteTrialFileName);
                                    recycleFile = bim360Server.GetDocFile(remoteFileName);
                                    times++;
                                }
                                String exportedFileName = Path.GetFileName(remoteFileName);
                                String recyclePath = Path.Combine(serverName, exportedFileName);
                                // Moving, not copying, means the original local file no longer
                                // exists under its old name; after the upload it is removed
                                // entirely.
                                File.Move(fileToRecycle, recyclePath);

                                bim360Server.AddNonProjectFile(recycleBin, recyclePath, "Recycle");
                                File.Delete(recyclePath);

                                // The .pspc file is renamed to match the uploaded drawing's base
                                // name. If it is missing, File.Move throws and the catch logs it;
                                // the drawing has already been uploaded by then.
                                if (pnpProjectFile.ItemType == PnPProjectItemType.ISOMETRICDRAWING)
                                {
                                    string fullPath = Path.Combine(serverName, Path.GetFileNameWithoutExtension(fileToRecycle) + ".pspc");
                                    string pspcFileName = Path.GetFileNameWithoutExtension(exportedFileName) + ".pspc";
                                    string fullPathPspc = Path.Combine(serverName, pspcFileName);
                                    File.Move(fullPath, fullPathPspc);

                                    bim360Server.AddNonProjectFile(recycleBin, fullPathPspc, "Recycle");
                                    File.Delete(fullPathPspc);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Failures are logged per file and the loop goes on to the next
                                // file.
                                Log.Error(ex.Message, ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for a null file, a project without a document service, a default project,
        /// or a file the server has no DocFile for. Otherwise the DocFile overload decides.
        /// </summary>
        static public Boolean IsLocalFileNewer(PnPProjectFile pfile)
        {
            if (pfile == null)
                return false;

            PlantProject currPrj = PlantApplication.CurrentProject;
            if (currPrj.DocumentService == null)
                return false;

            DocumentServer documentService = currPrj.DocumentService;
            if (IsDefaultProject(currPrj))
                return false;

            DocFile docfile = documentService.GetDocFile(pfile);
            if (docfile != null)
                return IsLocalFileNewer(docfile, pfile);
            
            return false;
        }

        /// <summary>
        /// Returns true as soon as any listed item is a project file that is not cloaked on the
        /// server and passes the DocFile overload. A null list, an empty list, or a list of
        /// non-file items returns false.
        /// </summary>
        static public Boolean IsLocalFileNewer(List<PnPProjectItem> pitems)
        {
            if (pitems == null)
                return false;

            PlantProject currPrj = PlantApplication.CurrentProject;
            if (currPrj.DocumentService == null)
                return false;

            DocumentServer documentService = currPrj.DocumentService;
            if (IsDefaultProject(currPrj))
                return false;
            
            foreach (PnPProjectItem pitem in pitems)
            {
                PnPProjectFile pfile = pitem as PnPProjectFile;
                if (pfile != null)
                {
                    DocFile tmpfile;
                    DocFile docfile = tmpfile = documentService.GetDocFile(pfile);
                    if ((docfile != null)&& !tmpfile.IsCloaked ) 
                    {
                        if(IsLocalFileNewer(docfile, pfile))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Only checked-out files can count as newer. The result is true when the server's
        /// CheckedInTime is strictly earlier than the local last write time. Example: checked in at
        /// 10:00 and written locally at 10:05 gives a negative CompareTo, so true. A missing local
        /// file reports the earliest file time, so the result is false.
        /// </summary>
        static public Boolean IsLocalFileNewer(DocFile docfile, PnPProjectFile pfile)
        {
            if (docfile == null)
                return false;
            if (pfile == null)
                return false;

            if (!docfile.CheckedOut)
                return false;

            DateTime localLastWriteTime = File.GetLastWriteTime(GetResolvedFilePath(pfile));
            return (docfile.CheckedInTime.CompareTo(localLastWriteTime) < 0);

        }
        /// <summary>
        /// Both this method and GetItemsForNodeInternal pass the arguments straight to
        /// GetProjectItemsForNode and return its list unchanged.
        /// </summary>
        static public List<PnPProjectItem> GetItemsForNode(Project project, CollaborationDataNodeBase dataNode)
        {
            return GetItemsForNodeInternal(project, dataNode);
        }

        static public List<PnPProjectItem> GetItemsForNodeInternal(Project project, CollaborationDataNodeBase dataNode)
        {
            return GetProjectItemsForNode(project, dataNode);
        }

        #endregion
    }
}
