/*
 * Classifies a Plant project's document server by its name (Default, Vault or Cloud) and guards
 * folder and file commands on collaboration projects. Folder commands go through
 * CheckSyncBeforeFolderCommand. It asks the server for the project's differences from the local
 * copy via GetToLocalDiffs, then matches the folder and its parent against those differences by
 * row GUID. When anything is out of sync it shows an error dialog, logs the same text and returns
 * false. IsAnyFileCheckedOutUnderFolder and GetCheckedOutAssociations report checked-out files,
 * and DocumentExceptionMessage maps document-service error codes to localized text, using cloud
 * wording when the current project or the caller marks the project as Cloud-based. Most members
 * are static and reach the server either through PlantApplication.CurrentProject or through a
 * project's OwnerPlantProject.
 */
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.DataLinks;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.Security;
using log4net;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.PlantToolSettings;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectConfig;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using FenroNor.PlantToolsCommon.PlantToolSettings.UserSelectionConfig;
using FenroNor.PlantToolsCommon.PlantToolSettings.ProjectSelectionConfig;
using FenroNor.PlantToolsCommon.Cloud;
using Application = System.Windows.Forms.Application;

namespace FenroNor.PlantProjectCollaboration
{
    public partial class CollaborationUtils : ICollaborationUtils
    {
        /// <summary>
        /// Command keys that IsAnyFileCheckedOutUnderFolder compares case-insensitively to pick the
        /// dialog text and message id; a key matching none of the three leaves that text null.
        /// </summary>
        public const string CollaborationFolderRenameKey = "Vault_FolderRename";
        public const string CollaborationFolderMoveKey = "Vault_FolderMove";
        public const string CollaborationFolderDeleteKey = "Vault_FolderDelete";

        /// <summary>
        /// Resolved through LogHelper on every access rather than being cached in a field.
        /// </summary>
        private static log4net.ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Reads through the static PlantProject field, so it throws NullReferenceException until
        /// that field has been assigned.
        /// </summary>
        public static Autodesk.ProcessPower.ProjectManager.DocumentServer DocumentService
        {
            get { return PlantProject.DocumentService; }
        }

        
        /// <summary>
        /// Public mutable static shared by every instance and read by DocumentService.
        /// </summary>
        public static PlantProject PlantProject;

        // A360 projects cache
        private static readonly Dictionary<string, DocA360Project> _a360Projects;

        // Method to select specific A360 projects
        private static System.Reflection.MethodInfo _selectA360ProjectsMethod;
        /// <summary>
        /// Starts false; both this flag and the MethodInfo are static, so any resolution is shared
        /// by the whole process.
        /// </summary>
        private static bool _isSelectA360ProjectsMethodResolved = false;


        /// <summary>
        /// Returns a fresh copy on each read, so callers can change the list without touching the
        /// internal set; the element order follows HashSet enumeration and is not guaranteed.
        /// </summary>
        public List<string> CheckedOutFiles
        {
            get { return new List<string>(_checkedOutFiles); }
        }

        /// <summary>
        /// Also a copy per read, with the same unordered enumeration as CheckedOutFiles.
        /// </summary>
        public List<string> MarkedForUndoCheckOutFiles
        {
            get { return new List<string>(_markedForUndoCheckOutFiles); }
        }

        /// <summary>
        /// A set keeps each name once, so adding a duplicate does nothing; the default comparer is
        /// ordinal and case-sensitive, so names that differ only in case are stored separately.
        /// </summary>
        private readonly HashSet<string> _checkedOutFiles = new HashSet<string>();
        private readonly HashSet<string> _markedForUndoCheckOutFiles = new HashSet<string>();

        /// <summary>
        /// The warning call happens only when IsCollaborationProject returns true at construction
        /// time and is not repeated later.
        /// </summary>
        public CollaborationUtils()
        {
            
            if (IsCollaborationProject())
                WarnIfCollaborationNotSupported();
        }

        static void WarnIfCollaborationNotSupported()
        {
            
        }

        /// <summary>
        /// Gets A360 project cache information
        /// </summary>
        public static Dictionary<string, DocA360Project> A360Projects => _a360Projects;

        /// <summary>
        /// Returns null when the project, its owner or its document service is missing, and when
        /// the server's name is Default in any casing; otherwise the server computes the
        /// differences. HasUnSynchedProjectData treats that null as in sync.
        /// </summary>
        public static ProjectDifferences GetToLocalDiffs(Project project)
        {
            var plntProj = project?.OwnerPlantProject;
            if (plntProj?.DocumentService != null)
            {
                // Name is dereferenced here, so a server with a null Name would throw.
                if (!plntProj.DocumentService.Name.Equals("Default", StringComparison.OrdinalIgnoreCase))
                    return plntProj.DocumentService.GetToLocalDiffs(project);
            }

            return null;
        }

        /// <summary>
        /// Ids of zero or less mean no folder, so a folder with parentId 0 is checked alone. When
        /// neither id resolves, the method returns false without asking the server. Example:
        /// folderId 12 and parentId 0 look up folder 12 only, fetch the differences, and return
        /// true if folder 12 appears among the removed or updated folders.
        /// </summary>
        public static bool HasUnSynchedProjectFolderData(Project project, int folderId, int parentId)
        {
            PnPProjectFolder folder = folderId > 0 ? project.GetFolder(folderId) : null;
            PnPProjectFolder parent = parentId > 0 ? project.GetFolder(parentId) : null;
            if (folder != null || parent != null)
            {
                var diffs = GetToLocalDiffs(project);
                if (diffs != null)
                {
                    //check for individual folder
                    if (folder != null && CheckFolderOutOfSync(diffs, folder)
                        || parent != null && CheckFolderOutOfSync(diffs, parent))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares the folder's RowGuid with each entry's ClientSyncId.RawGuid and skips entries
        /// that have no ClientSyncId. Only removed and updated folders are searched, and a null
        /// list counts as empty. The differences argument itself must not be null, which
        /// HasUnSynchedProjectFolderData checks before calling.
        /// </summary>
        public static bool CheckFolderOutOfSync(ProjectDifferences differences, PnPProjectFolder folder)
        {
            
            if (differences.RemovedFolders != null)
            {
                foreach (var removedFolder in differences.RemovedFolders)
                {
                    //check delete case only
                    if (removedFolder.ClientSyncId != null && folder.RowGuid == removedFolder.ClientSyncId.RawGuid)
                        return true;
                }
            }
            if (differences.UpdatedFolders != null)
            {
                foreach (var updatedFolder in differences.UpdatedFolders)
                {
                    if (updatedFolder.ClientSyncId != null && folder.RowGuid == updatedFolder.ClientSyncId.RawGuid)
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// True when any of the five add or remove lists for folders and files is non-empty, with a
        /// null list counted as empty. Updated files are not counted here; HasUnSynchedProjectData
        /// adds them on top.
        /// </summary>
        public static bool CheckFolderDiffs(ProjectDifferences differences)
        {
            if ((differences.RemovedFolders != null && differences.RemovedFolders.Count > 0) ||
                (differences.UpdatedFolders != null && differences.UpdatedFolders.Count > 0) ||
                (differences.AddedFolders != null && differences.AddedFolders.Count > 0) ||
                (differences.AddedFiles != null && differences.AddedFiles.Count > 0) ||
                (differences.RemovedFiles != null && differences.RemovedFiles.Count > 0))
                return true;
            
            return false;
        }

        /// <summary>
        /// A Default server, or a project without a server, yields null differences and therefore
        /// false.
        /// </summary>
        public static bool HasUnSynchedProjectData(Project project)
        {
            return HasUnSynchedProjectData(GetToLocalDiffs(project));
        }

        /// <summary>
        /// True for any folder or file add, remove or folder update, and also for updated files.
        /// Example: differences holding only one updated file give false from CheckFolderDiffs but
        /// true here.
        /// </summary>
        public static bool HasUnSynchedProjectData(ProjectDifferences differences)
        {
            if (differences != null && (CheckFolderDiffs(differences)
                || (differences.UpdatedFiles != null && differences.UpdatedFiles.Count > 0)))
                return true;
            
            return false;
        }

        /// <summary>
        /// The result means the operation may proceed. It is true for a null server, a server named
        /// Default, or one already signed in. Otherwise the method shows an error dialog, logs the
        /// combined text and returns false.
        /// </summary>
        public static bool LogInRequired(DocumentServer documentServer)
        {
            if (documentServer != null
                && !documentServer.Name.Equals("Default", StringComparison.OrdinalIgnoreCase)
                && !documentServer.SignedIn)
            {
                IWin32Window owner = null;
                string sInstruction = PlantToolsResources.IDS_LOGINREQUIRED_INSTRUCTION;
                string sMainContent = PlantToolsResources.IDS_LOGINREQUIRED_CONTENT0;
                string sLogContent = PlantToolsResources.IDS_LOGINREQUIRED_CONTENT1;
                // The main and log contents are joined with a pipe, and GenericDialog and the log
                // receive that same combined string.
                string sContent = string.Join("|", new List<string>()
                                                {sMainContent, sLogContent});
                GenericDialog.ShowError(617, owner, sInstruction, sContent);
                Log.Error(sContent);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true straight away when the folder and its parent are in sync, including when no
        /// differences are available. Otherwise it shows one of two out-of-sync dialogs and always
        /// returns false; the Cloud check only selects the resource strings and the message id.
        /// </summary>
        public static bool CheckSyncBeforeFolderCommand(Project project, int folderId, int parentId)
        {
            if (!HasUnSynchedProjectFolderData(project, folderId, parentId))
                return true;
            if (IsBim360Project(project.OwnerPlantProject))
            {
                IWin32Window owner = null;
                string sInstruction = PlantToolsResources.IDS_VAULT_ERR_PRJ_OUT_OF_SYNC_CAPTION;
                string sContent = PlantToolsResources.IDS_A360_ERR_PRJ_OUT_OF_SYNC_MAIN;
                string sContent1 = PlantToolsResources.IDS_A360_ERR_PRJ_OUT_OF_SYNC_CONTENT;
                string sContent2 = PlantToolsResources.IDS_A360_ERR_PRJ_OUT_OF_SYNC_CONTENT_TRY_AGAIN;
                // The two body lines are joined by a newline, and the main text and body by a
                // pipe, so the result reads as main text, a pipe, line one, a newline, line two.
                string sbody = string.Join(Environment.NewLine, new List<string>()
                                                {sContent1, sContent2});
                string scontentWithLog = string.Join("|", new List<string>()
                                                {sContent, sbody});
                GenericDialog.ShowError(618, owner, sInstruction, scontentWithLog);
                Log.Error(scontentWithLog);

                return false;
            }

            {
                // Reached for every out-of-sync server that is not Cloud. A Default server never
                // gets here, because its null differences already returned true above.
                IWin32Window owner = null;
                string sInstruction = PlantToolsResources.IDS_VAULT_ERR_PRJ_OUT_OF_SYNC_CAPTION;
                string sContent = PlantToolsResources.IDS_VAULT_ERR_PRJ_OUT_OF_SYNC_MAIN;
                string sContent1 = PlantToolsResources.IDS_VAULT_ERR_PRJ_OUT_OF_SYNC_CONTENT0;
                string sContent2 = PlantToolsResources.IDS_VAULT_ERR_PRJ_OUT_OF_SYNC_CONTENT1;
                string sbody = string.Join(Environment.NewLine, new List<string>()
                                                {sContent1, sContent2});
                string scontentWithLog = string.Join("|", new List<string>()
                                                {sContent, sbody});
                GenericDialog.ShowError(619, owner, sInstruction, scontentWithLog);
                Log.Error(scontentWithLog);

                return false;
            }
        }

        /// <summary>
        /// Asks the current application project's document service, not the folder's own project,
        /// for the files checked out under the folder; a null result or an empty array returns
        /// false. With bShowErrorDlg false the method only reports. sCommand is read only when the
        /// dialog is shown, so it must be non-null in that case.
        /// </summary>
        public static bool IsAnyFileCheckedOutUnderFolder(string sCommand, PnPProjectFolder pnpProjectFolder, bool bShowErrorDlg)
        {
            var checkedOutFilesInFolder = PlantApplication.CurrentProject.DocumentService.GetCheckedOutFiles(pnpProjectFolder);
            if (checkedOutFilesInFolder?.Length > 0)
            {
                if (bShowErrorDlg)
                {
                    // Starting values: an unrecognized sCommand keeps message id 1307 with null
                    // instruction and null general content.
                    int messageId = 1307;
                    string instruction = null;
                    string generalContent = null;
                    // The header is followed by a blank line, then one bullet per file built from
                    // its name and the user holding it. Example: two files give the header, an
                    // empty line and two bullet lines, each ending with a newline.
                    string sCheckedOutFiles = PlantToolsResources.IDS_WRN_VAULT_CANNOT_COMPLETE_ACTION + Environment.NewLine + Environment.NewLine;

                    foreach (var docfile in checkedOutFilesInFolder)
                    {
                        sCheckedOutFiles += "* "+String.Format(PlantToolsResources.IDS_FILE_CHECKED_OUT_BY, docfile.Name, docfile.CheckedOutBy) + Environment.NewLine;
                    }

                    // Each branch appends a suggestion after a blank line and sets its own message
                    // id.
                    if (sCommand.Equals(CollaborationFolderRenameKey, StringComparison.InvariantCultureIgnoreCase))
                    {
                        instruction = PlantToolsResources.IDS_VAULT_FOLDER_CANNOT_BE_RENAMED;
                        generalContent = PlantToolsResources.IDS_FOLDER_RENAME_NOT_ALLOWED;
                        generalContent += Environment.NewLine + Environment.NewLine + PlantToolsResources.IDS_VAULT_FOLDERRENAME_SUGGESTION;
                        messageId = 1307;
                    }
                    else if (sCommand.Equals(CollaborationFolderMoveKey, StringComparison.InvariantCultureIgnoreCase))
                    {
                        instruction = PlantToolsResources.IDS_VAULT_FOLDER_CANNOT_BE_MOVED;
                        generalContent = PlantToolsResources.IDS_FOLDER_MOVE_NOT_ALLOWED;
                        generalContent += Environment.NewLine + Environment.NewLine + PlantToolsResources.IDS_VAULT_FOLDERMOVE_SUGGESTION;
                        messageId = 1308;
                    }
                    else if (sCommand.Equals(CollaborationFolderDeleteKey, StringComparison.InvariantCultureIgnoreCase))
                    {
                        instruction = PlantToolsResources.IDS_VAULT_FOLDER_CANNOT_BE_DELETED;
                        generalContent = PlantToolsResources.IDS_FOLDER_DELETE_NOT_ALLOWED;
                        generalContent += Environment.NewLine + Environment.NewLine + PlantToolsResources.IDS_VAULT_FOLDERDELETE_SUGGESTION;
                        messageId = 1309;
                    }

                    // Joined with a pipe like the other dialogs; this one is shown as information
                    // with no owner window.
                    string sContentWithLog = string.Join("|", new List<string>()
                                                        {generalContent, sCheckedOutFiles});

                    GenericDialog.ShowInfo(messageId, null, instruction, sContentWithLog);
                }

                // Returns true whenever something is checked out, whether or not the dialog was
                // shown.
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Each classifier has four forms: the current application project, a Project through its
        /// OwnerPlantProject, a PlantProject, and a DocumentServer. Every form ends in an ordinal,
        /// case-ignoring comparison of the server's Name with a fixed string. No current project or
        /// no server gives false.
        /// </summary>
        public static bool IsDefaultProject()
        {
            var plantProj = PlantApplication.CurrentProject;
            return plantProj ?.DocumentService != null && IsDefaultProject(plantProj);
        }

        /// <summary>
        /// project itself must not be null; only its owner and that owner's server are
        /// null-checked.
        /// </summary>
        public static bool IsDefaultProject(Project project)
        {
            var plantProj = project.OwnerPlantProject;
            return plantProj?.DocumentService != null && IsDefaultProject(plantProj);
        }

        public static bool IsDefaultProject(PlantProject plantProject)
        {
            return plantProject?.DocumentService != null && IsDefaultBasedServer(plantProject.DocumentService);
        }

        /// <summary>
        /// 'default' and 'DEFAULT' both match; a server with a null Name would throw here.
        /// </summary>
        public static bool IsDefaultBasedServer(DocumentServer server)
        {
            return server != null && server.Name.Equals("Default", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsVaultProject()
        {
            var plantProj = PlantApplication.CurrentProject;
            return plantProj ?.DocumentService != null && IsVaultProject(plantProj);
        }

        /// <summary>
        /// As with IsDefaultProject(Project), the project argument must not be null.
        /// </summary>
        public static bool IsVaultProject(Project project)
        {
            var plantProj = project.OwnerPlantProject;
            return plantProj?.DocumentService != null && IsVaultProject(plantProj);
        }

        public static bool IsVaultProject(PlantProject plantProject)
        {
            return plantProject?.DocumentService != null && IsVaultBasedServer(plantProject.DocumentService);
        }

        /// <summary>
        /// Only the exact name Vault, ignoring case, counts; any other non-Default name is neither
        /// Default nor Vault.
        /// </summary>
        public static bool IsVaultBasedServer(DocumentServer server)
        {
            return server != null && server.Name.Equals("Vault", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsBim360Project()
        {
            var plantProj = PlantApplication.CurrentProject;
            return plantProj?.DocumentService != null && IsBim360Project(plantProj);
        }

        /// <summary>
        /// As with the other Project overloads, a null project argument throws before any check.
        /// </summary>
        public static bool IsBim360Project(Project project)
        {
            var plantProj = project.OwnerPlantProject;
            return plantProj?.DocumentService != null && IsBim360Project(plantProj);
        }

        public static bool IsBim360Project(PlantProject plantProject)
        {
            return plantProject?.DocumentService != null && IsBim360BasedServer(plantProject.DocumentService);
        }

        /// <summary>
        /// The server name Cloud is the only one treated as Bim360 here; DocumentExceptionMessage
        /// and CheckSyncBeforeFolderCommand switch their wording on this test.
        /// </summary>
        public static bool IsBim360BasedServer(DocumentServer server)
        {
            return server != null && server.Name.Equals("Cloud", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns false when the current user already holds the file. Otherwise it returns true
        /// only if the server has a doc file for it and that doc file is not checked out by anyone,
        /// so a file the server does not know returns false. The file's owner project, plant
        /// project and server must all be non-null.
        /// </summary>
        public static bool IsFileReadytoCheckout(Autodesk.ProcessPower.ProjectManager.PnPProjectFile pfile)
        {
            var project = pfile.OwnerProject;
            if (project.OwnerPlantProject.DocumentService.CheckedOutByMe(pfile))
                return false;

            var dfile = project.OwnerPlantProject.DocumentService.GetDocFile(pfile);
            return dfile != null && (dfile == null || !dfile.CheckedOut);
        }

        /// <summary>
        /// For each selected file, collects the related project files from the project database
        /// that are under document control, checked out, not held by the current user, and not tied
        /// to the selected file by a server association. Results are keyed by Guid, so a file
        /// related to several selections appears once. Example: selections A and B both relate to
        /// C, which another user holds and which has no association with either; C is returned
        /// once.
        /// </summary>
        public static Autodesk.ProcessPower.ProjectManager.PnPProjectFile[] GetCheckedOutAssociations(Autodesk.ProcessPower.ProjectManager.PnPProjectFile[] selectedFiles)
        {
            var checkedOutFiles = new Dictionary<string, Autodesk.ProcessPower.ProjectManager.PnPProjectFile>();
            foreach (var projFile in selectedFiles)
            {
                var project = projFile.OwnerProject;
                var server = project.OwnerPlantProject.DocumentService;
                // Starts empty so that a selected file outside document control is compared
                // against no associations; otherwise the associations come from that file's
                // current doc-file version.
                Autodesk.ProcessPower.ProjectManager.ProjectFileAssociation[] fileAssociations = [];
                if (server.IsUnderDocumentControl(projFile))
                {
                    var docFile = server.GetDocFile(projFile);
                    fileAssociations = server.GetAssociations(projFile, docFile.Version);
                }

                var relatedProjectFiles = project.SelectRelatedProjectFiles(projFile, project.DataLinksManager.GetDatabase());
                foreach (var relatedProjectFileTuple in relatedProjectFiles)
                {
                    // Assumes GetDocFile returns a value for every file under document control,
                    // since its result is dereferenced directly.
                    if (server.IsUnderDocumentControl(relatedProjectFileTuple.Item1) && server.GetDocFile(relatedProjectFileTuple.Item1).CheckedOut)
                    {
                        if (!server.CheckedOutByMe(relatedProjectFileTuple.Item1) && !fileAssociations.Any(a => a.ItemGuid1 == relatedProjectFileTuple.Item1.Guid || a.ItemGuid2 == relatedProjectFileTuple.Item1.Guid))
                            checkedOutFiles[relatedProjectFileTuple.Item1.Guid] = relatedProjectFileTuple.Item1;
                    }
                }
            }

            // The order of the returned array follows dictionary enumeration, not the selection
            // order.
            return checkedOutFiles.Values.ToArray();
        }

        /// <summary>
        /// Does nothing for a missing project or server, a Default server, or a server that is not
        /// signed in. bDeep is passed unchanged to the server's own InvalidateCache.
        /// </summary>
        public static void InvalidateCache(PlantProject plantProject, bool bDeep)
        {
            if (plantProject == null || plantProject.DocumentService == null
                || IsDefaultProject(plantProject) || !plantProject.DocumentService.SignedIn)
                return;

            plantProject.DocumentService.InvalidateCache(bDeep);
        }


        #region error handlers
        /// <summary>
        /// Convenience overload that discards the instruction, the content and the generic flag,
        /// and returns only the error text.
        /// </summary>
        public static string DocumentExceptionMessage(Exception ex, bool bA360Proj = false)
        {
            bool bGeneric;
            string instruction, content;
            return DocumentExceptionMessage(ex, out instruction, out content, out bGeneric, bA360Proj);
        }

        /// <summary>
        /// Starts with the exception's own message as both the error and the instruction. A Cloud
        /// project, detected from the current project or set by bim360Proj, first replaces both
        /// with general cloud texts. A DocumentServiceException then replaces the error by its
        /// code, with Vault or A360 variants where a code has both. With ex null, the result is
        /// null unless the project is Cloud.
        /// </summary>
        public static string DocumentExceptionMessage(
                                    Exception ex,
                                    out string instruction,
                                    out string content,
                                    out bool bGeneric,
                                    bool bim360Proj = false)
        {
            string sError = ex?.Message;
            instruction = ex?.Message;
            content = string.Empty;
            bGeneric = false;
            // PlantApplication.CurrentProject may be null; the PlantProject overload then returns
            // false and only bim360Proj decides.
            bool bIsBim360 = IsBim360Project(PlantApplication.CurrentProject) || bim360Proj;
            if (bIsBim360)
            {
                instruction = PlantToolsResources.IDS_ERR_CALGARY_BASIC_GENERAL_INSTRUCTION;
                sError = PlantToolsResources.IDS_ERR_CALGARY_BASIC_GENERAL_ERROR;
            }

            if (ex is DocumentServiceException dex)
            {
                    switch (dex.Error)
                    {
                        case ErrorCode.VAULT_FILE_EXISTS:
                            sError = !bIsBim360 ?
                              PlantToolsResources.IDS_ERR_VAULT_FILE_EXISTS :
                              PlantToolsResources.IDS_ERR_A360_FILE_EXISTS;
                            break;
                        case ErrorCode.VAULT_FOLDER_EXISTS:
                            sError = !bIsBim360 ?
                                PlantToolsResources.IDS_ERR_VAULT_FOLDER_EXISTS :
                                PlantToolsResources.IDS_ERR_A360_FOLDER_EXISTS;
                            break;
                        case ErrorCode.VAULT_LOCAL_FILE_NOT_EXISTS:
                            sError = PlantToolsResources.IDS_ERR_VAULT_LOCAL_FILE_NOT_EXISTS;
                            break;
                        case ErrorCode.VAULT_FOLDER_NOT_EXISTS:
                            sError = !bIsBim360 ?
                                PlantToolsResources.IDS_ERR_VAULT_FOLDER_NOT_EXISTS :
                                PlantToolsResources.IDS_ERR_A360_FOLDER_NOT_EXISTS;
                            break;
                        case ErrorCode.VAULT_FAIL_TO_GET_FILE:
                            sError = !bIsBim360 ?
                                PlantToolsResources.IDS_ERR_VAULT_FAIL_TO_GET_FILE :
                                PlantToolsResources.IDS_ERR_A360_FAIL_TO_GET_FILE;
                            break;
                        case ErrorCode.VAULT_FILE_CHECKEDOUT:
                            sError = !bIsBim360 ?
                                PlantToolsResources.IDS_ERR_VAULT_FILE_CHECKEDOUT :
                                PlantToolsResources.IDS_ERR_A360_FILE_CHECKEDOUT;
                            break;
                        case ErrorCode.VAULT_MASTERDB:
                            sError = PlantToolsResources.IDS_ERR_VAULT_MASTERDB;
                            break;
                        case ErrorCode.VAULT_PROJECT_EXISTS:
                            sError = !bIsBim360 ?
                                PlantToolsResources.IDS_ERR_VAULT_PROJECT_EXISTS :
                                PlantToolsResources.IDS_ERR_A360_PROJECT_EXISTS;
                            break;
                        case ErrorCode.VAULT_CANCELED:
                            sError = PlantToolsResources.IDS_ERR_VAULT_CANCELED;
                            break;
                        case ErrorCode.VAULT_PERMISSIONS:
                            sError = PlantToolsResources.IDS_ERR_VAULT_PERMISSIONS;
                            break;
                        case ErrorCode.VAULT_FAIL_TO_MOVE_FILE:
                            sError = PlantToolsResources.IDS_ERR_VAULT_FAIL_TO_MOVE_FILE;
                            break;
                        case ErrorCode.VAULT_LOGI_MISMATCH:
                            sError = PlantToolsResources.IDS_ERR_VAULT_LOGI_MISMATCH;
                            break;
                        // Only the lost-connection and rejected-connection codes also replace the
                        // instruction, and only for Cloud; for Vault both codes give the same
                        // lost-connection text.
                        case ErrorCode.VAULT_CONNECTION_LOST:
                            if (bIsBim360)
                            {
                                sError = PlantToolsResources.IDS_ERR_A360_CONNECTION_LOST;
                                instruction = PlantToolsResources.IDS_ERR_A360_CONNECTION_LOST_INSTRUCTION;
                            }
                            else
                                sError = PlantToolsResources.IDS_ERR_VAULT_CONNECTION_LOST;
                            break;
                        case ErrorCode.VAULT_CONNECTION_REJECT:
                            if (bIsBim360)
                            {
                                sError = PlantToolsResources.IDS_ERR_A360_SVC_DOWN;
                                instruction = PlantToolsResources.IDS_ERR_A360_SVC_DOWN_INSTRUCTION;
                            }
                            else
                                sError = PlantToolsResources.IDS_ERR_VAULT_CONNECTION_LOST;
                            break;
                        case ErrorCode.VAULT_OPEN_FROM_SERVER:
                            sError = PlantToolsResources.IDS_ERR_VAULT_OPEN_FROM_SERVER;
                            break;
                        case ErrorCode.VAULT_FAILED_CREATE_MASTERDB:
                            sError = PlantToolsResources.IDS_ERR_VAULT_FAILED_CREATE_MASTERDB;
                            break;
                        case ErrorCode.VAULT_FAILED_CREATE_REVISION:
                            sError = PlantToolsResources.IDS_ERR_VAULT_FAILED_CREATE_REVISION;
                            break;
                        case ErrorCode.VAULT_CHECKED_OUT:
                            sError = PlantToolsResources.IDS_ERR_VAULT_CHECKED_OUT;
                            break;
                        case ErrorCode.VAULT_TIMEOUT_EXPIRED:
                            sError = PlantToolsResources.IDS_ERR_VAULT_TIMEOUT_EXPIRED;
                            break;
                        case ErrorCode.VAULT_INVALID_FOLDER_LIB_RELATION:
                            sError = PlantToolsResources.IDS_ERR_INVALID_FOLDER_LIB_RELATION;
                            break;
                        case ErrorCode.VAULT_INVALID_VAULT_FOLDER:
                            sError = PlantToolsResources.IDS_ERR_INVALID_VAULT_FOLDER;
                            break;
                        case ErrorCode.WRKG_NO_ADMIN_OWNERSHIP:
                            sError = PlantToolsResources.IDS_ERR_WRKG_NO_ADMIN_OWNERSHIP;
                            break;
                        case ErrorCode.WRKG_NO_OBJ_OWNERSHIP:
                            sError = PlantToolsResources.IDS_ERR_WRKG_NO_OBJ_OWNERSHIP;
                            break;
                        // This code and the next one set content as well as the error, choosing
                        // the A360 or the Vault variant of the same content text.
                        case ErrorCode.WRKG_NOT_PROJECT_FILE_OR_FOLDER:
                            sError = PlantToolsResources.IDS_ERR_NOT_PROJECT_DRAWING;
                            content = bIsBim360 ? 
                                        PlantToolsResources.IDS_ERR_A360_DWG_EXTERNALY_MODIFIED:
                                        PlantToolsResources.IDS_ERR_VAULT_DWG_EXTERNALY_MODIFIED;
                            break;
                        
                        case ErrorCode.WRKG_WRONG_FILE_UPLOAD_TIMESTAMP:
                            sError = PlantToolsResources.IDS_ERR_WRONG_DWG_SEQUENCE;
                            content = bIsBim360 ?
                                        PlantToolsResources.IDS_ERR_A360_DWG_EXTERNALY_MODIFIED :
                                        PlantToolsResources.IDS_ERR_VAULT_DWG_EXTERNALY_MODIFIED;
                            break;
                        case ErrorCode.VAULT_FILE_MISSING:
                            sError = PlantToolsResources.IDS_ERR_FILE_NOT_ON_SITE;
                            content = PlantToolsResources.IDS_ERR_FILE_NOT_ON_SITE_CONTENT;
                            break;
                        case ErrorCode.VAULT_MASTER_DB_MISSING:
                            sError = PlantToolsResources.IDS_ERR_METADATA_NOT_ON_SITE;
                            content = PlantToolsResources.IDS_ERR_METADATA_NOT_ON_SITE_CONTENT;
                            break;
                        case ErrorCode.VAULT_PROJECT_LOCKED:
                            sError = PlantToolsResources.IDS_ERR_VAULT_PRJ_LOCKED;
                            content = PlantToolsResources.IDS_ERR_VAULT_PRJ_LOCKED_CONTENT;
                            break;
                        case ErrorCode.VAULT_DOWNLOAD_FILE_FAIL:
                            sError = PlantToolsResources.IDS_ERR_FAILED_DOWNLOAD_FILE;
                            break;
                        // Unlisted codes set bGeneric. The inner exception's message wins when it
                        // is non-empty; otherwise the code is formatted into a Vault or A360
                        // template. Example: an unlisted code with an inner message 'x' yields
                        // 'x'.
                        default:
                            bGeneric = true;
                            sError = ex.InnerException != null && 
                                     !string.IsNullOrEmpty(ex.InnerException.Message) ?
                                     ex.InnerException.Message :
                                     !bIsBim360 ?
                                        string.Format(PlantToolsResources.IDS_ERR_VAULT_ERROR, dex.Error) :
                                        string.Format(PlantToolsResources.IDS_ERR_A360_ERROR, dex.Error);
                            break;
                    }
                    // The second item of each parameter is appended on its own line after any
                    // content already set, so parameter text follows the code-specific content;
                    // the first item is not used.
                    foreach (Tuple<string, string> t in dex.GetParameters())
                    {
                        if (!string.IsNullOrEmpty(content))
                            content += Environment.NewLine;
                        content += t.Item2;
                    }
            }
            else if (ex is PnPException pnpex && pnpex.ErrorCode == PnPCompletionStatus.OPEN_FAILED)
            {
                // Only a PnPException with OPEN_FAILED is mapped; any other exception type keeps
                // the text chosen above, and its content stays empty.
                sError = PlantToolsResources.IDS_ERR_FAILED_OPEN_DATABASE;
            }

            // Only the error text is returned; the instruction, the content and the generic flag
            // reach callers through the out parameters.
            return sError;
        }
        #endregion
    }

        
}
