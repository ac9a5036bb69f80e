/*
 * Decides what kind of collaboration backs a plant project from the name of its document server
 * ("Default", "Vault" or "Cloud"), and gates folder and file commands on that answer. The sync
 * checks ask the server for its project differences. A folder command is stopped with an error
 * dialog when the target folder or its parent appears among the removed or updated folders. The
 * checkout helpers ask the same document service about file state and associations, and the
 * exception helpers turn DocumentServiceException codes into resource text with cloud or vault
 * wording. A shared static dictionary of A360 projects, keyed by A360ProjectId, is rebuilt or
 * merged under a lock on the dictionary itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.DataObjects.Synchronization;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolResources.Resources;

using System.Collections.Specialized;
using System.Reflection;
namespace FenroNor.PlantProjectCollaboration
{
    public partial class CollaborationUtils : ICollaborationUtils
    {
        #region Data Members

        /// <summary>
        /// Command keys that IsAnyFileCheckedOutUnderFolder compares, ignoring case, to choose the
        /// dialog title, text and icon. A command that matches none of the three leaves the title
        /// and first text part at their defaults.
        /// </summary>
        public const String CollaborationFolderRenameKey = "Vault_FolderRename";
        public const String CollaborationFolderMoveKey = "Vault_FolderMove";
        public const String CollaborationFolderDeleteKey = "Vault_FolderDelete";

        /// <summary>
        /// Resolved through LogHelper each time it is read; it is not cached in a field here.
        /// </summary>
        private static log4net.ILog Log { get { return LogHelper.Log(); } }

        private static MethodInfo _selectA360ProjectsMethod;
        private static bool _isSelectA360ProjectsMethodResolved;

        #endregion

        #region Infrastructure

        /// <summary>
        /// The warning step runs only when IsCollaborationProject returns true, so a project that
        /// is not a collaboration project is built with no side effect.
        /// </summary>
        public CollaborationUtils()
        {
            if (IsCollaborationProject()) WarnIfCollaborationNotSupported();
        }

        private static void WarnIfCollaborationNotSupported()
        {
            return;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Static pass-through to PlantProject.DocumentService, so every read gets whatever service
        /// that property holds at the moment.
        /// </summary>
        public static DocumentServer DocumentService { get { return PlantProject.DocumentService; } }

        /// <summary>
        /// Shared across all instances and threads. The A360 helpers below take a lock on this same
        /// dictionary before they read, clear or write it, so other code that touches it should
        /// lock on it as well.
        /// </summary>
        public static Dictionary<string, DocA360Project> A360Projects { get { return _a360Projects; } }

        // ICollaborationUtils settings...
        public List<string> CheckedOutFiles { get { return new List<string>(_checkedOutFiles); } }
        /// <summary>
        /// Backing set for CheckedOutFiles. That property builds a new List from this set on each
        /// read, so callers change a snapshot and not the set. A path added twice is held once.
        /// </summary>
        readonly HashSet<String> _checkedOutFiles = new HashSet<String>();

        // ICollaboration settings...
        public List<string> MarkedForUndoCheckOutFiles { get { return new List<string>(_markedForUndoCheckOutFiles); } }
        /// <summary>
        /// Backing set for MarkedForUndoCheckOutFiles; the property above returns a fresh copy on
        /// each read, and the set keeps one entry per path.
        /// </summary>
        readonly HashSet<String> _markedForUndoCheckOutFiles = new HashSet<String>();

        /// <summary>
        /// Returns null when the project, its owner or its document service is missing, or when the
        /// service is named "Default" (any case). Only non-default servers are asked for
        /// differences, and HasUnSynchedProjectData treats a null result as in sync.
        /// </summary>
        public static ProjectDifferences GetToLocalDiffs(Project project)
        {
            if (project?.OwnerPlantProject?.DocumentService is DocumentServer docService)
            {
                if (!docService.Name.Equals("Default", StringComparison.OrdinalIgnoreCase))
                {
                    return docService.GetToLocalDiffs(project);
                }
            }

            return null;
        }

        /// <summary>
        /// An id of zero or less is taken as no folder, and GetFolder can also yield null. The
        /// result is true only when at least one existing folder matches a removed or updated
        /// folder entry. Example: folderId 0 with parentId 5 checks only folder 5; if both are
        /// missing, no differences are requested at all.
        /// </summary>
        public static Boolean HasUnSynchedProjectFolderData(Project project, Int32 folderId, Int32 parentId)
        {
            var folder = folderId > 0 ? project.GetFolder(folderId) : null;
            var parentFolder = parentId > 0 ? project.GetFolder(parentId) : null;

            // Ignore non-existent folders...
            if (folder != null || parentFolder != null)
            {
                // The pattern match also filters out the null that GetToLocalDiffs returns for
                // default servers, so such projects never count as out of sync.
                if (GetToLocalDiffs(project) is ProjectDifferences differences)
                {
                    // The check short-circuits: once the folder itself is found out of sync, the
                    // parent is not examined.
                    if ((folder != null && CheckFolderOutOfSync(differences, folder)) ||
                        (parentFolder != null && CheckFolderOutOfSync(differences, parentFolder)))
                    {
                        return true; // A folder is out-of-sync
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compares the folder's RowGuid with the ClientSyncId.RawGuid of each removed entry, then
        /// each updated entry, and returns on the first match. Null lists and entries with a null
        /// ClientSyncId are skipped. Added folders are not examined here, so a newly added folder
        /// never makes this return true.
        /// </summary>
        public static Boolean CheckFolderOutOfSync(ProjectDifferences differences, PnPProjectFolder folder)
        {
            if (differences.RemovedFolders != null)
            {
                foreach (var conflict in differences.RemovedFolders)
                {
                    if (conflict.ClientSyncId != null && folder.RowGuid == conflict.ClientSyncId.RawGuid)
                    {
                        return true;
                    }
                }
            }

            if (differences.UpdatedFolders != null)
            {
                foreach (var conflict in differences.UpdatedFolders)
                {
                    if (conflict.ClientSyncId != null && folder.RowGuid == conflict.ClientSyncId.RawGuid)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Each null-conditional Count yields null when its list is null, and null &gt; 0 is false,
        /// so a missing list counts as no change. Updated files are not part of this test;
        /// HasUnSynchedProjectData checks them separately.
        /// </summary>
        public static Boolean CheckFolderDiffs(ProjectDifferences differences)
        {
            if (differences.RemovedFolders?.Count > 0 ||
                differences.UpdatedFolders?.Count > 0 ||
                differences.AddedFolders?.Count > 0 ||
                differences.AddedFiles?.Count > 0 ||
                differences.RemovedFiles?.Count > 0)
            {
                return true; // Out-of-sync...
            }

            return false;
        }

        /// <summary>
        /// Routes the project through GetToLocalDiffs, so a "Default" server or a missing service
        /// gives null differences and so false.
        /// </summary>
        public static Boolean HasUnSynchedProjectData(Project project)
        {
            return HasUnSynchedProjectData(GetToLocalDiffs(project));
        }

        /// <summary>
        /// Null differences mean in sync. Otherwise any folder change, any added or removed file,
        /// or, as a second test, any updated file makes the project out of sync.
        /// </summary>
        public static Boolean HasUnSynchedProjectData(ProjectDifferences differences)
        {
            if (differences != null && CheckFolderDiffs(differences))
            {
                return true;
            }
            else if (differences?.UpdatedFiles?.Count > 0) // Check if updated files exist...
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows the login error and returns false only when a server exists, is not "Default" and
        /// is not signed in. A null server or a default server returns true, so callers read the
        /// result as permission to go on.
        /// </summary>
        public static Boolean LogInRequired(DocumentServer documentServer)
        {
            if (documentServer != null && !IsDefaultBasedServer(documentServer) && !documentServer.SignedIn)
            {
                var owner = default(IWin32Window);
                String instruction = PlantToolsResources.IDS_LOGINREQUIRED_INSTRUCTION;
                String content0 = PlantToolsResources.IDS_LOGINREQUIRED_CONTENT0;
                String content1 = PlantToolsResources.IDS_LOGINREQUIRED_CONTENT1;
                // The two content parts are joined with "|", the same separator this class uses
                // for every GenericDialog message.
                String content = String.Join("|", new List<string>() { content0, content1 });
                GenericDialog.ShowError(617, owner, instruction, content);
                Log.Error(content);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true so the folder command can go on when neither folder is out of sync (missing
        /// folders count as in sync). Otherwise it shows one of two error dialogs, cloud or other,
        /// logs the same message and returns false to stop the command.
        /// </summary>
        public static Boolean CheckSyncBeforeFolderCommand(Project project, Int32 folderId, Int32 parentId)
        {
            // Ignore non-existent folders...
            if (!HasUnSynchedProjectFolderData(project, folderId, parentId))
            {
                return true;
            }
            // UI Message
            else if (IsBim360Project(project.OwnerPlantProject))
            {
                var owner = default(IWin32Window);
                String caption = PlantToolsResources.IDS_VAULT_ERR_PRJ_OUT_OF_SYNC_CAPTION;
                String main = PlantToolsResources.IDS_A360_ERR_PRJ_OUT_OF_SYNC_MAIN;
                String content0 = PlantToolsResources.IDS_A360_ERR_PRJ_OUT_OF_SYNC_CONTENT;
                String content1 = PlantToolsResources.IDS_A360_ERR_PRJ_OUT_OF_SYNC_CONTENT_TRY_AGAIN;
                // The detail lines are joined by newlines first, then set after the main line with
                // "|" to form the dialog message.
                String content = String.Join(Environment.NewLine, new List<string>() { content0, content1 });
                String message = String.Join("|", new List<string>() { main, content });
                GenericDialog.ShowError(618, owner, caption, message);
                Log.Error(message);
                return false; // Stop command...
            }
            else
            {
                var owner = default(IWin32Window);
                String caption = PlantToolsResources.IDS_VAULT_ERR_PRJ_OUT_OF_SYNC_CAPTION;
                String main = PlantToolsResources.IDS_VAULT_ERR_PRJ_OUT_OF_SYNC_MAIN;
                String content0 = PlantToolsResources.IDS_VAULT_ERR_PRJ_OUT_OF_SYNC_CONTENT0;
                String content1 = PlantToolsResources.IDS_VAULT_ERR_PRJ_OUT_OF_SYNC_CONTENT1;
                String content = String.Join(Environment.NewLine, new List<string>() { content0, content1 });
                String message = String.Join("|", new List<string>() { main, content });
                GenericDialog.ShowError(619, owner, caption, message);
                Log.Error(message);
                return false; // Stop command...
            }
        }

        /// <summary>
        /// Returns true whenever any file under the folder is checked out, whether or not the
        /// dialog is shown; false when the list is null or empty. The files are read from
        /// PlantApplication.CurrentProject's document service, not from the folder's own project,
        /// so the current project must be set.
        /// </summary>
        public static Boolean IsAnyFileCheckedOutUnderFolder(String sCommand, PnPProjectFolder pnpProjectFolder, Boolean bShowErrorDlg)
        {
            DocFile[] objFiles;
            objFiles = PlantApplication.CurrentProject.DocumentService.GetCheckedOutFiles(pnpProjectFolder);
            if (objFiles == null || objFiles.Length == 0)
                return false;
            if (bShowErrorDlg != false)
            {
                // The icon starts at the rename value, so a command that matches no known key
                // keeps it.
                Int32 icon = 1307;
                String content0 = default(String);
                String main = default(String);
                // Builds a bulleted list, one line per checked-out file, with its name and the
                // user who holds it, under the fixed warning header and a blank line.
                String content = PlantToolsResources.IDS_WRN_VAULT_CANNOT_COMPLETE_ACTION + Environment.NewLine + Environment.NewLine;
                foreach (var objDocFile in objFiles)
                {
                    content = content + "* " + String.Format(PlantToolsResources.IDS_FILE_CHECKED_OUT_BY, objDocFile.Name, objDocFile.CheckedOutBy) + Environment.NewLine;
                }
                // Each known command sets the title, a rule line with a suggestion after a blank
                // line, and its own icon; comparison ignores case under the invariant culture.
                if (sCommand.Equals(CollaborationFolderRenameKey, StringComparison.InvariantCultureIgnoreCase))
                {
                    main = PlantToolsResources.IDS_VAULT_FOLDER_CANNOT_BE_RENAMED;
                    content0 = PlantToolsResources.IDS_FOLDER_RENAME_NOT_ALLOWED;
                    content0 = content0 + Environment.NewLine + Environment.NewLine
                        + PlantToolsResources.IDS_VAULT_FOLDERRENAME_SUGGESTION;
                    icon = 1307;
                }
                else if (sCommand.Equals(CollaborationFolderMoveKey, StringComparison.InvariantCultureIgnoreCase))
                {
                    main = PlantToolsResources.IDS_VAULT_FOLDER_CANNOT_BE_MOVED;
                    content0 = PlantToolsResources.IDS_FOLDER_MOVE_NOT_ALLOWED;
                    content0 = content0 + Environment.NewLine + Environment.NewLine
                        + PlantToolsResources.IDS_VAULT_FOLDERMOVE_SUGGESTION;
                    icon = 1308;
                }
                else if (sCommand.Equals(CollaborationFolderDeleteKey, StringComparison.InvariantCultureIgnoreCase))
                {
                    main = PlantToolsResources.IDS_VAULT_FOLDER_CANNOT_BE_DELETED;
                    content0 = PlantToolsResources.IDS_FOLDER_DELETE_NOT_ALLOWED;
                    content0 = content0 + Environment.NewLine + Environment.NewLine
                        + PlantToolsResources.IDS_VAULT_FOLDERDELETE_SUGGESTION;
                    icon = 1309;
                }

                // Joined as first text part, then "|", then the file list. With an unknown
                // command, content0 is still null and String.Join writes it as an empty part.
                String message = String.Join("|", new List<string>() { content0, content });
                GenericDialog.ShowInfo(icon, null, main, message);
            }
            return true;
        }

        /// <summary>
        /// Uses the current application project; when there is none, or it is not a PlantProject,
        /// the answer is false.
        /// </summary>
        public static Boolean IsDefaultProject() // Convenience method...
        {
            if (PlantApplication.CurrentProject is PlantProject plantProj)
            {
                return IsDefaultProject(plantProj);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The project must not be null, because OwnerPlantProject is read from it directly; a
        /// project without a PlantProject owner gives false.
        /// </summary>
        public static Boolean IsDefaultProject(Project project)
        {
            if (project.OwnerPlantProject is PlantProject plantProj)
            {
                return IsDefaultProject(plantProj);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Null-safe: a null plant project or a null service both give false through
        /// IsDefaultBasedServer.
        /// </summary>
        public static Boolean IsDefaultProject(PlantProject plantProject)
        {
            return plantProject != null && IsDefaultBasedServer(plantProject.DocumentService);
        }

        /// <summary>
        /// The test rests only on the server's Name, compared ordinally and ignoring case, so
        /// "default" and "DEFAULT" both match.
        /// </summary>
        public static Boolean IsDefaultBasedServer(DocumentServer server)
        {
            // Check for a default document server...
            return server != null && server.Name.Equals("Default", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Same chain as IsDefaultProject: current project, then owner, then the server's Name,
        /// which must equal "Vault" ignoring case.
        /// </summary>
        public static Boolean IsVaultProject() // Convenience method...
        {
            if (PlantApplication.CurrentProject is PlantProject plantProj)
            {
                return IsVaultProject(plantProj);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The project must not be null; an owner that is not a PlantProject gives false.
        /// </summary>
        public static Boolean IsVaultProject(Project project)
        {
            if (project.OwnerPlantProject is PlantProject plantProj)
            {
                return IsVaultProject(plantProj);
            }
            else
            {
                return false;
            }
        }

        public static Boolean IsVaultProject(PlantProject plantProject)
        {
            return plantProject != null && IsVaultBasedServer(plantProject.DocumentService);
        }

        /// <summary>
        /// A null server gives false; any other name, such as "Cloud" or "Default", also gives
        /// false.
        /// </summary>
        public static Boolean IsVaultBasedServer(DocumentServer server)
        {
            // Check for a document server by checking whether AuthoringServer is Vault or not
            return server != null && server.Name.Equals("Vault", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Same chain again, this time for a server named "Cloud"; no current project gives false.
        /// </summary>
        public static Boolean IsBim360Project() // Convenience method...
        {
            if (PlantApplication.CurrentProject is PlantProject plantProj)
            {
                return IsBim360Project(plantProj);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The project must not be null; its owner decides the answer.
        /// </summary>
        public static Boolean IsBim360Project(Project project)
        {
            if (project.OwnerPlantProject is PlantProject plantProj)
            {
                return IsBim360Project(plantProj);
            }
            else
            {
                return false;
            }
        }

        public static Boolean IsBim360Project(PlantProject plantProject)
        {
            return plantProject != null && IsBim360BasedServer(plantProject.DocumentService);
        }

        /// <summary>
        /// Matched by name only, ordinally and ignoring case.
        /// </summary>
        public static Boolean IsBim360BasedServer(DocumentServer server)
        {
            // Check for a document server by checking whether AuthoringServer is Cloud or not
            return server != null && server.Name.Equals("Cloud", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Three outcomes: false when the current user already holds the server-side checkout,
        /// false when the server has no DocFile for it, and otherwise true only if nobody has it
        /// checked out. The project chain from the file to its document service must be non-null,
        /// since it is read with no checks.
        /// </summary>
        public static Boolean IsFileReadytoCheckout(PnPProjectFile pfile)
        {
            Boolean bCanCheckOut = false;
            Project project = pfile.OwnerProject;
            // First check, if the cloud file (not the local file) is already checkedout by Me
            Boolean bIsCheckedOutByMe = project.OwnerPlantProject.DocumentService.CheckedOutByMe(pfile);
            if (bIsCheckedOutByMe)
            {
                return false;
            }

            DocFile file = project.OwnerPlantProject.DocumentService.GetDocFile(pfile);
            // DocFile could be NULL for the following reason:
            //  We provide an option to the user to upload local files for the first time or not. 
            //  Hence, even though the local file has a valid SyncID (due to some other process) it is possible that the file exists only locally and not on the cloud.
            //  So DocFile will be NULL for such cases as well
            // Additionally, there is also an extra case/scenario when it is possible that PnP returns null, and the file may not be not enabled/orphaned (They will not have a Sync ID)
            bCanCheckOut = file != null && (file == null || !file.CheckedOut);

            return bCanCheckOut;
        }

        /// <summary>
        /// For each selected file, gathers its related files that are under document control,
        /// checked out by someone else, and not named on either side of an association of the
        /// selected file's current server version. The result holds one file per Guid, however many
        /// selected files point to it, in the dictionary's order of insertion.
        /// </summary>
        public static PnPProjectFile[] GetCheckedOutAssociations(PnPProjectFile[] selectedFiles)
        {
            // Local collection is used instead of a HashSet, because each selected file
            // may have the same set of associations, producing dupes in the HashSet...

            var requireAssociationsByFileGuid = new Dictionary<string, PnPProjectFile>();

            foreach(PnPProjectFile selectedPfile in selectedFiles)
            {
                PnPProjectFile pFile = selectedPfile;
                Project parentProject = pFile.OwnerProject;
                DocumentServer docService = parentProject.OwnerPlantProject.DocumentService;

                ProjectFileAssociation[] projFileAssocList;
                // Starts empty so the Any test below still works when the file is not under
                // document control or has no DocFile; in that case every qualifying related file
                // is kept.
                projFileAssocList = new ProjectFileAssociation[] { };

                // Ensure that the current (i.e. parent) file is associated before
                // obtaining the associated file/version GUIDs...
                if (docService.IsUnderDocumentControl(pFile))
                {
                    DocFile dFile = docService.GetDocFile(pFile);
                    if (dFile != null)
                    {
                        // Associations are taken for the server version of the selected file, so
                        // an association that exists only locally does not exclude a related file.
                        projFileAssocList = docService.GetAssociations(pFile, dFile.Version);
                    }
                }

                // List all files which are referenced by the current file.
                foreach (var relatedProjectFileTuple in parentProject.SelectRelatedProjectFiles(pFile))
                {
                    // The null-conditional "CheckedOut == true" treats a missing DocFile as not
                    // checked out. A related file that turns up again under a later selected file
                    // overwrites the same key, so no duplicate is stored.
                    if (docService.IsUnderDocumentControl(relatedProjectFileTuple.Item1)
                        && docService.GetDocFile(relatedProjectFileTuple.Item1)?.CheckedOut == true
                        && !docService.CheckedOutByMe(relatedProjectFileTuple.Item1)
                        && !projFileAssocList.Any(a =>
                            a.ItemGuid1 == relatedProjectFileTuple.Item1.Guid ||
                            a.ItemGuid2 == relatedProjectFileTuple.Item1.Guid)
                        ) // Both the child and the parent may be check out at the same time, but we arent checking out the parent right now.
                    {
                        requireAssociationsByFileGuid[relatedProjectFileTuple.Item1.Guid] = relatedProjectFileTuple.Item1;
                    }
                }
            }

            return requireAssociationsByFileGuid.Values.ToArray();
        }

        /// <summary>
        /// Returns without doing anything for a null project, a missing service, a "Default"
        /// server, or a user who is not signed in. Otherwise it passes bDeep straight to the
        /// service's own InvalidateCache.
        /// </summary>
        public static void InvalidateCache(PlantProject plantProject, Boolean bDeep)
        {
            // The calling client must check the project type and manager its own instance.
            // The core should not have the responsibility of managing multiple project types.
            // In addition, only invalidate the cache if the logon user has authenticated
            if (plantProject == null ||
                plantProject.DocumentService == null ||
                IsDefaultProject(plantProject) ||
                !plantProject.DocumentService.SignedIn)
            {
                return;
            }

            plantProject.DocumentService.InvalidateCache(bDeep);
        }

        /// <summary>
        /// Overload that throws away the instruction, detail and generic-flag outputs and keeps
        /// only the main error text.
        /// </summary>
        public static String DocumentExceptionMessage(Exception ex, Boolean bA360Proj = false)
        {
            String instruction; String contentDetail; Boolean wrongForge;
            return DocumentExceptionMessage(ex, out instruction, out contentDetail, out wrongForge, bA360Proj);
        }

        /// <summary>
        /// Starts from ex.Message for both the error and the instruction (null when ex is null).
        /// For cloud projects both are replaced by general cloud text. A DocumentServiceException
        /// then has its code mapped, and its parameters are added to content; a PnPException that
        /// failed to open gets database text. Any other exception keeps the starting values.
        /// bGeneric is set only for unmapped codes.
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
            // The caller's flag forces cloud wording even when the current project is not a cloud
            // project.
            bool bIsBim360 = IsBim360Project(PlantApplication.CurrentProject) || bim360Proj;
            if (bIsBim360)
            {
                instruction = PlantToolsResources.IDS_ERR_CALGARY_BASIC_GENERAL_INSTRUCTION;
                // Because these values are set before the type checks, a cloud project that raises
                // a plain exception still gets the general cloud text rather than ex.Message.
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
                        case ErrorCode.VAULT_CONNECTION_LOST:
                            // For cloud projects this case also replaces the instruction; for
                            // others only the error text changes.
                            if (bIsBim360)
                            {
                                sError = PlantToolsResources.IDS_ERR_A360_CONNECTION_LOST;
                                instruction = PlantToolsResources.IDS_ERR_A360_CONNECTION_LOST_INSTRUCTION;
                            }
                            else
                                sError = PlantToolsResources.IDS_ERR_VAULT_CONNECTION_LOST;
                            break;
                        // A rejected connection on a non-cloud project shows the same
                        // connection-lost text as the case above.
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
                        case ErrorCode.WRKG_NOT_PROJECT_FILE_OR_FOLDER:
                            sError = PlantToolsResources.IDS_ERR_NOT_PROJECT_DRAWING;
                            // These two codes also fill content, so any exception parameters added
                            // below follow it on new lines.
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
                        default:
                            bGeneric = true;
                            // The inner exception's message wins when it is non-empty. Otherwise
                            // the error code is formatted into the vault or cloud template.
                            // bGeneric tells callers that no specific text was found.
                            sError = ex.InnerException != null && 
                                     !string.IsNullOrEmpty(ex.InnerException.Message) ?
                                     ex.InnerException.Message :
                                     !bIsBim360 ?
                                        string.Format(PlantToolsResources.IDS_ERR_VAULT_ERROR, dex.Error) :
                                        string.Format(PlantToolsResources.IDS_ERR_A360_ERROR, dex.Error);
                            break;
                    }
                    // Only Item2 of each parameter is shown. Example: content "" with parameters
                    // ("a","x") and ("b","y") becomes "x" + newline + "y"; if content was already
                    // set, a newline comes before "x".
                    foreach (Tuple<string, string> t in dex.GetParameters())
                    {
                        if (!string.IsNullOrEmpty(content))
                            content += Environment.NewLine;
                        content += t.Item2;
                    }
            }
            else if (ex is PnPException pnpex && pnpex.ErrorCode == PnPCompletionStatus.OPEN_FAILED)
            {
                sError = PlantToolsResources.IDS_ERR_FAILED_OPEN_DATABASE;
            }

            return sError;
        }

        /// <summary>
        /// An AggregateException with an inner exception is handed to the detail variant with that
        /// inner exception, and openProjDialog is not passed on. Otherwise the message starts as
        /// the detail general error and the instruction as ex.Message, so ex must not be null. An
        /// exception that is not a DocumentServiceException returns those starting values
        /// unchanged.
        /// </summary>
        public static String CalgaryDocumentExceptionMessage(Exception ex, out String instruction, Boolean bA360Proj = false, Boolean openProjDialog = false)
        {
            if (ex is AggregateException && ex.InnerException != null)
            {
                return CalgaryDocumentExceptionDetailMessage(ex.InnerException, out instruction, bA360Proj);
            }

            String message = PlantToolsResources.IDS_ERR_CALGARY_DETAIL_GENERAL_ERROR;
            // True for cloud projects, either found from the current project or forced by the
            // caller's flag.
            Boolean bVaultInOp = (IsBim360Project(PlantApplication.CurrentProject) || bA360Proj);
            instruction = ex.Message;

            if (ex is DocumentServiceException dse)
            {
                switch (dse.Error)
                {
                    case ErrorCode.DocumentServiceNotAvailable:
                        if (bVaultInOp)
                        {
                            message = PlantToolsResources.IDS_ERR_A360_CONNECTION_LOST;
                            instruction = PlantToolsResources.IDS_ERR_A360_CONNECTION_LOST_INSTRUCTION;
                        }
                        else
                        {
                            message = PlantToolsResources.IDS_ERR_VAULT_CONNECTION_LOST;
                        }
                        break;

                    case ErrorCode.DocumentServiceException:
                        if (bVaultInOp)
                        {
                            message = PlantToolsResources.IDS_ERR_A360_SVC_DOWN;
                            instruction = PlantToolsResources.IDS_ERR_A360_SVC_DOWN_INSTRUCTION;
                        }
                        else
                        {
                            message = PlantToolsResources.IDS_ERR_VAULT_CONNECTION_LOST;
                        }
                        break;

                    // Codes not listed get the basic cloud text, and the instruction leaves out
                    // the detail wording when openProjDialog is true. A non-cloud project shows
                    // the raw exception message instead.
                    default:
                        if (bVaultInOp)
                        {
                            message = PlantToolsResources.IDS_ERR_CALGARY_BASIC_GENERAL_ERROR;
                            instruction = (openProjDialog) ? PlantToolsResources.IDS_ERR_CALGARY_BASIC_GENERAL_INSTRUCTION_WITHOUTDETAIL
                                : PlantToolsResources.IDS_ERR_CALGARY_BASIC_GENERAL_INSTRUCTION;
                        }
                        else
                        {
                            message = ex.Message;
                        }
                        break;
                }
            }

            return message;
        }

        /// <summary>
        /// Same shape as the basic variant but with detail wording. LoginRequired changes only the
        /// instruction, and only for cloud projects, so the message stays the detail general error.
        /// ex must not be null.
        /// </summary>
        public static String CalgaryDocumentExceptionDetailMessage(Exception ex, out String instruction, Boolean bA360Proj = false)
        {
            String message = PlantToolsResources.IDS_ERR_CALGARY_DETAIL_GENERAL_ERROR;
            Boolean bVaultInOp = (IsBim360Project(PlantApplication.CurrentProject) || bA360Proj);
            instruction = ex.Message;

            if (ex is DocumentServiceException dse)
            {
                switch (dse.Error)
                {
                    case ErrorCode.LoginRequired:
                        if (bVaultInOp)
                        {
                            instruction = PlantToolsResources.IDS_ERR_P360_NOT_LOGGED_IN_OR_NO_ENTITLEMENT;
                        }
                        break;

                    case ErrorCode.DocumentServiceNotAvailable:
                        if (bVaultInOp)
                        {
                            message = PlantToolsResources.IDS_ERR_A360_CONNECTION_LOST_DETAIL;
                            instruction = PlantToolsResources.IDS_ERR_A360_CONNECTION_LOST_DETAIL_INSTRUCTION;
                        }
                        else
                        {
                            message = PlantToolsResources.IDS_ERR_VAULT_CONNECTION_LOST;
                        }
                        break;

                    case ErrorCode.DocumentServiceException:
                        if (bVaultInOp)
                        {
                            message = PlantToolsResources.IDS_ERR_A360_SVC_DOWN_DETAIL;
                            instruction = PlantToolsResources.IDS_ERR_A360_SVC_DOWN_DETAIL_INSTRUCTION;
                        }
                        else
                        {
                            message = PlantToolsResources.IDS_ERR_VAULT_CONNECTION_LOST;
                        }
                        break;

                    // For cloud projects the instruction becomes the whole message chain, one line
                    // per exception. Example: outer "A" wrapping "B" wrapping "C" gives "A", "B",
                    // "C" on separate lines. If ex.Message is empty, no leading blank line is
                    // added.
                    default:
                        if (bVaultInOp)
                        {
                            message = PlantToolsResources.IDS_ERR_CALGARY_DETAIL_GENERAL_ERROR;
                            instruction = ex.Message;

                            Exception innerException = ex.InnerException;
                            while (innerException != null)
                            {
                                if (!String.IsNullOrEmpty(instruction))
                                {
                                    instruction += Environment.NewLine;
                                }
                                instruction += innerException.Message;

                                innerException = innerException.InnerException;
                            }
                        }
                        else
                        {
                            message = PlantToolsResources.IDS_ERR_CALGARY_DETAIL_GENERAL_ERROR;
                        }
                        break;
                }
            }

            return message;
        }

        /// <summary>
        /// Reads the server parameter "A360ProjectName" and returns its Name only when that
        /// parameter is a DocA360Project. A null login, a null server or any other parameter value
        /// gives an empty string.
        /// </summary>
        public static string GetA360ProjectName(DocLogIn docLogin, DocumentServer documentServer, string A360ProjectId)
        {
            string projectName = String.Empty;

            if (docLogin == null ||
                documentServer == null ||
                !(documentServer.GetParameter("A360ProjectName") is DocA360Project clientCachedProject))
            {
                return projectName; // Empty...
            }

            projectName = clientCachedProject.Name;

            return projectName;
        }

        /// <summary>
        /// Asks the login for the hubs of type "a360", with no way to cancel the call.
        /// </summary>
        public static List<DocA360Hub> GetExclusiveA360Hubs(DocLogIn docLogIn, DocumentServer documentServer)
        {
            return docLogIn.SelectA360Hubs("a360", CancellationToken.None);
        }

        /// <summary>
        /// Fetches the hub's member projects, then merges them into the shared dictionary without
        /// clearing it first, unlike CacheA360Projects. The returned list comes from the fetched
        /// list, not from the dictionary, so it can hold projects with a null A360ProjectId and ids
        /// that repeat.
        /// </summary>
        public static List<DocA360Project> GetExclusiveA360ProjectsFromHub(DocLogIn docLogIn, DocumentServer documentServer, DocA360Hub docA360Hub)
        {
            var exclusiveProjects = new List<DocA360Project>();

            // ReadFromAllServers is true by default...
            Boolean bReadFromAllServers = true;

            List<DocA360Project> memberedA360Projects = docLogIn.SelectA360ProjectsFromHub(docA360Hub, CancellationToken.None);

            // Lock all accesses and set a project reference for the lookup...
            lock (A360Projects)
            {
                foreach (var _memberedProject in memberedA360Projects)
                {
                    if (_memberedProject.A360ProjectId != null)
                    {
                        // A later project with the same A360ProjectId replaces the earlier one;
                        // projects without an id are left out of the cache.
                        A360Projects[_memberedProject.A360ProjectId] = _memberedProject;
                    }
                }
            }

            // Use set to exclude projects IDs...
            StringCollection activeProjectIDs = new StringCollection();
            if (!bReadFromAllServers)
            {
                DocProject[] activeProjects = documentServer.GetDocProjects();
                if (activeProjects.Count() > 0)
                {
                    foreach (var docActiveProject in activeProjects)
                    {
                        activeProjectIDs.Add(docActiveProject.ProjectId);
                    }
                }
            }

            // Collect filtered members only...
            foreach (var memberedProject in memberedA360Projects)
            {
                // With bReadFromAllServers true, every fetched project passes this test whatever
                // the server already holds.
                if (bReadFromAllServers ||
                    !activeProjectIDs.Contains(memberedProject.Id)
                    ) // Subtracts (i.e. Excepts) the existing prj on server...
                {
                    exclusiveProjects.Add(memberedProject);
                }
            }

            return exclusiveProjects;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null login. The shared cache is rebuilt first, then
        /// its values are copied under the lock, so the result holds one project per A360ProjectId
        /// and no project whose id is null.
        /// </summary>
        public static List<DocA360Project> GetExclusiveA360Projects(DocLogIn docLogIn, DocumentServer documentServer)
        {
            if (docLogIn == null)
            {
                throw new ArgumentNullException("docLogIn");
            }

            // Create project containers...
            var exclusiveProjects = new List<DocA360Project>();

            Boolean bReadFromAllServers = true;

            CacheA360Projects(docLogIn);

            // Use set to exclude projects IDs...
            StringCollection activeProjectIDs = new StringCollection();
            if (!bReadFromAllServers)
            {
                DocProject[] activeProjects = documentServer.GetDocProjects();
                if (activeProjects.Count() > 0)
                {
                    foreach (var docActiveProject in activeProjects)
                    {
                        activeProjectIDs.Add(docActiveProject.ProjectId);
                    }
                }
            }

            lock (A360Projects)
            {
                foreach (var memberedProject in A360Projects.Values)
                {
                    // The copy is made while the lock is held, so a rebuild on another thread
                    // cannot change the dictionary during the enumeration.
                    if (bReadFromAllServers ||
                        !activeProjectIDs.Contains(memberedProject.Id)
                        ) // Subtracts (i.e. Excepts) the existing prj on server...
                    {
                        exclusiveProjects.Add(memberedProject);
                    }
                }
            }

            return exclusiveProjects;
        }

        /// <summary>
        /// The projects are fetched before the lock is taken, so the lock is not held during that
        /// call. The clear and the refill happen inside one lock, so readers that lock on the
        /// dictionary never see it half built. Projects with a null A360ProjectId are dropped, and
        /// a repeated id keeps the last project.
        /// </summary>
        static void CacheA360Projects(DocLogIn docLogIn)
        {
            List<DocA360Project> memberedA360Projects = SelectA360ProjectsCompat(docLogIn);

            lock (A360Projects)
            {
                A360Projects.Clear();

                foreach (var memberedProject in memberedA360Projects)
                {
                    if (memberedProject.A360ProjectId != null)
                    {
                        A360Projects[memberedProject.A360ProjectId] = memberedProject;
                    }
                }
            }
        }

        #endregion
    }
}
