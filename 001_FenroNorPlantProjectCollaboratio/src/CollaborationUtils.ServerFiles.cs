using System;
using System.IO;
using System.Security.Principal;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using System.Data.Common;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.Extensions;
using PlantInstance = Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.ProjectManagerUI;
using DevExpress.XtraSplashScreen;
using log4net;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.DevExpressUtils;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolResources.Resources;
using VaultFileStatus = FenroNor.PlantProjectCollaboration.CollaborationDataNodeBase.VaultFileStatus;

using CategoryConfig = FenroNor.PlantProjectConfig.Configs.CategoryConfig;

namespace FenroNor.PlantProjectCollaboration
{
    public partial class CollaborationUtils : ICollaborationUtils
    {
        /// <summary>
        /// Removes the given files from the server and then from the project, and returns the paths
        /// that stayed on the server. Null or empty input returns an empty list and touches
        /// nothing.
        /// </summary>
        public static List<string> RemoveFilesFromServer(PlantProject project, string[] filePaths, Action<int, int, string> onProgress = null)
        {
            var notRemoved = new List<string>();
            if (project == null || filePaths == null || filePaths.Length == 0)
            {
                return notRemoved;
            }
            if (IsCollaborationProject(project))
            {
                // Remove each file from the vault one item at a time, so progress can be reported.
                var documentServer = project.DocumentService;
                var items = new List<PnPProjectItem>();
                var itemFilePaths = new List<string>();
                foreach (var filePath in filePaths)
                {
                    var projectFile = MiscUtils.GetMiscProjectFile(project, filePath);
                    if (projectFile != null)
                    {
                        items.Add(projectFile);
                        itemFilePaths.Add(filePath);
                    }
                }
                if (items.Count > 0)
                {
                    var total = items.Count;
                    for (var index = 0; index < items.Count; index++)
                    {
                        var item = items[index];
                        if (onProgress != null)
                        {
                            // The progress index is 1-based, so the last call reports total of
                            // total. The name is empty when the item is not a PnPProjectFile.
                            onProgress(index + 1, total, Path.GetFileName((item as PnPProjectFile)?.AbsoluteFileName ?? string.Empty));
                        }
                        if (!TryRemoveItemFromServer(documentServer, item))
                        {
                            // items and itemFilePaths are filled together, so the same index gives
                            // the caller's original path for the item.
                            notRemoved.Add(itemFilePaths[index]);
                        }
                    }
                }
            }

            // Delete the project files once the server is clean; files that stayed on the server are kept.
            // For non-collaboration projects this is all there is to do.
            var notRemovedSet = new HashSet<string>(notRemoved, StringComparer.OrdinalIgnoreCase);
            // Every path not in the returned list is removed from the project, including paths
            // that had no project file and so never reached the server. The match ignores case,
            // like Windows paths.
            foreach (var filePath in filePaths)
            {
                if (!notRemovedSet.Contains(filePath))
                {
                    RemoveProjectFile(project, filePath);
                }
            }
            return notRemoved;
        }

        /// <summary>
        /// Removes an item from the vault. A vault item that is checked out to this machine - for instance a stale
        /// check-out left by an update that aborted half way - blocks the removal, but it only blocks this one file,
        /// so instead of giving up and leaving the item there for good - see <see cref="RemoveFilesFromServer"/> - the
        /// stale check-out is released and the removal is tried again.
        /// A check-out held by somebody else - or by another machine of the same user - is kept.
        /// </summary>
        private static bool TryRemoveItemFromServer(DocumentServer documentServer, PnPProjectItem item)
        {
            var itemName = (item as PnPProjectFile)?.RelativeFileName ?? item?.Name ?? string.Empty;
            try
            {
                documentServer.RemoveProjectItem(item, false);
                return true;
            }
            catch (Exception removeException)
            {
                // The removal is retried only when the check-out was actually undone. Every other
                // failure is logged and the item stays on the server.
                if (!TryUndoCheckOutOfThisMachine(documentServer, item, itemName, removeException))
                {
                    Log.Warn($"<{itemName}> could not be removed from the server and stays there: {removeException.Message}");
                    return false;
                }
            }
            try
            {
                // This is the second and last attempt. A failure here is not retried, so a loop
                // cannot keep undoing and removing.
                documentServer.RemoveProjectItem(item, false);
                Log.Info($"<{itemName}> was removed from the server after its stale check-out had been undone.");
                return true;
            }
            catch (Exception removeException)
            {
                Log.Warn($"<{itemName}> could not be removed from the server even after its stale check-out had been undone; it stays there: {removeException.Message}");
                return false;
            }
        }

        /// <summary>
        /// Undoes the check-out of a project file held by this user on this machine. Returns <see langword="true"/>
        /// only when the check-out is gone afterwards, so the caller tries to remove the item again. Check-outs
        /// held by somebody else, by another machine of the same user or not held at all are left alone.
        /// </summary>
        private static bool TryUndoCheckOutOfThisMachine(DocumentServer documentServer, PnPProjectItem item, string itemName, Exception removeException)
        {
            var projectFile = item as PnPProjectFile;
            if (projectFile == null)
            {
                return false;
            }
            try
            {
                var checkedOutFile = documentServer.GetDocFile(projectFile);
                // Only a file that is really checked out can block the removal. A missing or free
                // doc file gives no reason to retry.
                if (checkedOutFile == null || !checkedOutFile.CheckedOut)
                {
                    return false;
                }
                var checkedOutBy = checkedOutFile.CheckedOutBy ?? string.Empty;
                // Only check-outs by the signed-in user get past this point. Someone else's work
                // is never discarded.
                if (!documentServer.CheckedOutByMe(projectFile))
                {
                    Log.Warn($"<{itemName}> is checked out by <{checkedOutBy}> and cannot be removed from the server; it stays there and is migrated once the check-out is gone. ({removeException.Message})");
                    return false;
                }
                var checkOutMachine = checkedOutFile.CheckOutMachine ?? string.Empty;
                // The same user on another machine may still hold unsaved edits there, so only a
                // check-out made from this machine counts as stale. Machine names are compared
                // ignoring case.
                if (!string.Equals(checkOutMachine, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                {
                    Log.Warn($"<{itemName}> is checked out by <{checkedOutBy}> on machine <{checkOutMachine}>, not on this one; it stays on the server. ({removeException.Message})");
                    return false;
                }
                // Conflicts reported by the undo are thrown away, because the item is about to be
                // removed anyway.
                documentServer.UndoCheckOut(projectFile, null, out PnPSyncConflicts _, true);
                Log.Info($"Undid the check-out of <{itemName}> held by <{checkedOutBy}> on this machine, so the file can be removed from the server.");
                return true;
            }
            catch (Exception undoException)
            {
                Log.Warn($"Could not undo the check-out of <{itemName}>: {undoException.Message}");
                return false;
            }
        }

        public void SyncSqlScripts(string filePath1, string filePath2, string filePath3, string filePath4)
        {
        }

        public static void RenameFileInServer(PnPProjectFile projectFile, string newName, bool renameOnDisk = true)
        {
            if (projectFile == null)
            {
                return;
            }
            // The server item is renamed through the current project's document service, not
            // through the file's own project.
            PlantInstance.PlantApplication.CurrentProject.DocumentService.RenameProjectItem(projectFile, newName);
            CollaborationFileModeEvent.RaiseCollaborationFileModeChange(projectFile, CollaborationMode.Rename);
        }

        public static string GetCheckedOutByUser(PnPProjectFile file)
        {
            if (file == null)
            {
                return "";
            }
            DocFile docFile = PlantInstance.PlantApplication.CurrentProject.DocumentService.GetDocFile(file);
            // A file unknown to the server gives null here, while a null file gives an empty
            // string.
            return docFile?.CheckedOutBy;
        }

        public string GetCheckedOutByUser(string filePathOrGuid)
        {
            PlantProject currentProject = PlantInstance.PlantApplication.CurrentProject;
            if (!IsCollaborationProject())
            {
                return "";
            }
            PnPProjectFile file = MiscUtils.GetMiscProjectFile(currentProject, filePathOrGuid);
            if (file == null)
            {
                return "";
            }
            DocFile docFile = currentProject.DocumentService.GetDocFile(file);
            return docFile?.CheckedOutBy;
        }

        public string GetCheckedOutTime(string filePathOrGuid)
        {
            PlantProject currentProject = PlantInstance.PlantApplication.CurrentProject;
            if (!IsCollaborationProject())
            {
                return "";
            }
            PnPProjectFile file = MiscUtils.GetMiscProjectFile(currentProject, filePathOrGuid);
            if (file == null)
            {
                return "";
            }
            var docFile = currentProject.DocumentService.GetDocFile(file);
            var checkedOutTime = docFile?.CheckedOutTime;
            // CheckedOutTime is nullable. Without a time the result is an empty string, not a
            // formatted default date.
            return checkedOutTime != null ? StringUtils.FormatDateTimeByCurrentCulture((DateTime)checkedOutTime, true, true) : "";
        }

        public static string GetCheckedOutTime(PnPProjectFile file)
        {
            if (!IsCollaborationProjectStatic())
            {
                return "";
            }
            if (file == null)
            {
                return "";
            }

            var docFile = PlantInstance.PlantApplication.CurrentProject.DocumentService.GetDocFile(file);
            var checkedOutTime = docFile?.CheckedOutTime;
            return checkedOutTime != null ? StringUtils.FormatDateTimeByCurrentCulture((DateTime)checkedOutTime, true, true) : "";
        }

        public static bool AvailableForCheckOut(PnPProjectFile file)
        {
            if (file == null)
            {
                return false;
            }
            VaultFileStatus status = VaultFileStatusMethods.GetVaultFileStatus(
                PlantInstance.PlantApplication.CurrentProject.DocumentService, file);
            // A spec file from outside this project is never offered for check-out, whatever its
            // other flags.
            if (status == VaultFileStatus.SpecFileOutsideProject)
            {
                return false;
            }
            // Status is a flag set. NoDocControl is compared as a whole value, while the check-out
            // and lock flags each block a check-out on their own.
            return status != VaultFileStatus.NoDocControl &&
                   (status & VaultFileStatus.CheckoutByOther) == 0 &&
                   (status & VaultFileStatus.CheckoutByUser) == 0 &&
                   (status & VaultFileStatus.LifeCycleLocked) == 0 &&
                   (status & VaultFileStatus.Locked) == 0;
        }

        public bool AvailableForCheckOut(string filePathOrGuid)
        {
            PlantProject currentProject = PlantInstance.PlantApplication.CurrentProject;
            PnPProjectFile file = MiscUtils.GetMiscProjectFile(currentProject, filePathOrGuid);
            if (file == null)
            {
                return false;
            }
            VaultFileStatus status = VaultFileStatusMethods.GetVaultFileStatus(currentProject.DocumentService, file);
            if (status == VaultFileStatus.SpecFileOutsideProject)
            {
                return false;
            }
            return status != VaultFileStatus.NoDocControl &&
                   (status & VaultFileStatus.CheckoutByOther) == 0 &&
                   (status & VaultFileStatus.CheckoutByUser) == 0 &&
                   (status & VaultFileStatus.LifeCycleLocked) == 0 &&
                   (status & VaultFileStatus.Locked) == 0;
        }

        public bool IsFileCheckedOutByMe(string filePathOrGuid)
        {
            // A path or GUID that matches no project file is passed on as null to the overload
            // below.
            return IsFileCheckedOutByMe(MiscUtils.GetMiscProjectFile(PlantInstance.PlantApplication.CurrentProject, filePathOrGuid));
        }

        public static string DownloadProject(DocProject docProject, DocumentServer ds, DocLogIn login, int currentProjectIndex, int totalProjects)
        {
            PlantProject project = null;
            try
            {
                string workspacePath = SelectCollaborationProjectDialog.GetLocalWorkspacePath(docProject, ds, login);
                if (string.IsNullOrEmpty(workspacePath))
                {
                    return null;
                }
                // An existing workspace folder is not downloaded again. project then stays null,
                // so no mapping is stored, yet the Project.xml path is still returned.
                if (!Directory.Exists(workspacePath))
                {
                    SplashScreenManager.ShowForm(null, typeof(WaitFormDlg), true, true, ParentFormState.Locked);
                    var wf = SplashScreenManager.Default;
                    wf.SetWaitFormLocation();
                    wf.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                    wf.SetWaitFormDescription($"Downloading project {docProject.Name}, {currentProjectIndex+1} of {totalProjects}");

                    // The project loaded here is only needed for the download. The finally block
                    // closes it again.
                    project = PlantProject.LoadProjectFromServer(ds, docProject, workspacePath);
                }
                if (project != null)
                {
                    StoreServerProjectMapping(ds, docProject, login, workspacePath);
                }
                // The returned path assumes the workspace holds Project.xml at its root.
                return Path.Combine(workspacePath, "Project.xml");
            }
            catch (Exception ex)
            {
                var e = ex;
                // The exception chain is walked down and every exception is logged on the way,
                // from the outermost to the innermost.
                Log.Error(e.Message, e);
                while (e.InnerException != null)
                {
                    e = e.InnerException;
                    Log.Error(e.Message, e);
                }
            }
            finally
            {
                // This runs on every path, including the early return. The wait form is closed
                // even when it was never shown.
                project?.Close();
                SplashScreenManager.CloseForm(false);
            }
            return null;
        }

        /// <summary>
        /// Resolves the three server project identifiers needed for one server project mapping row: the A360
        /// ProjectId, the docserver project Id (<c>projectId</c>) and the docserver UserId (<c>userId</c>).
        /// The sign-in-URL fallback exists because the ProjectPortal project-selection list
        /// (<c>ProjectService.GetProjects</c>) returns a <c>DocProject</c> whose <c>ProjectId</c> is null;
        /// depending on the caller the row's <c>Id</c> may be null as well.
        /// </summary>
        /// <returns><see langword="true"/> when resolution produced both the A360 ProjectId and the docserver
        /// Id; otherwise the caller skips the row.</returns>
        public static bool TryResolveServerProjectIds(DocProject docProject, DocLogIn login, DocumentServer ds,
            out string a360ProjectId, out string serverProjectId, out string serverUserId)
        {
            a360ProjectId = docProject?.ProjectId;
            serverProjectId = docProject?.Id;
            serverUserId = login?.UserId;
            // This is taken before the fallback, so the log shows whether the sign-in URL had to
            // fill in any id. A missing user id alone does not make the resolution fail.
            bool resolvedFromServerObjects = !string.IsNullOrEmpty(a360ProjectId) && !string.IsNullOrEmpty(serverProjectId);
            if (string.IsNullOrEmpty(a360ProjectId) || string.IsNullOrEmpty(serverProjectId) || string.IsNullOrEmpty(serverUserId))
            {
                // The sign-in URL is read as a key=value;... string. A null URL gives an empty
                // builder, so every lookup simply finds nothing.
                var parts = new DbConnectionStringBuilder { ConnectionString = ds?.SignInUrl };
                if (string.IsNullOrEmpty(a360ProjectId))
                {
                    a360ProjectId = PlantToolsCommon.Utils.TryGetConnectionStringValue(parts, "A360ProjectId");
                }
                if (string.IsNullOrEmpty(serverProjectId))
                {
                    serverProjectId = PlantToolsCommon.Utils.TryGetConnectionStringValue(parts, "ProjectId");
                }
                if (string.IsNullOrEmpty(serverUserId))
                {
                    serverUserId = PlantToolsCommon.Utils.TryGetConnectionStringValue(parts, "UserId");
                }
            }
            // The user id is allowed to stay empty. Only the two project ids decide whether the
            // mapping row can be written.
            if (string.IsNullOrEmpty(a360ProjectId) || string.IsNullOrEmpty(serverProjectId))
            {
                return false;
            }
            Log.Info(resolvedFromServerObjects
                ? "Server project mapping ids resolved from the document-server objects"
                : "Server project mapping ids resolved via the sign-in URL fallback");
            return true;
        }

        /// <summary>
        /// Stores one server project mapping entry for the downloaded collaboration project.
        /// Skipped when the project identity cannot be resolved.
        /// </summary>
        private static void StoreServerProjectMapping(DocumentServer ds, DocProject docProject, DocLogIn login, string directoryPath)
        {
            // The existing mapping file is loaded first, so the new entry is added to the entries
            // already stored instead of replacing them. A missing file starts an empty mapping.
            ServerProjectMappingFile mapping = ServerProjectMappingFile.FromXmlFile() ?? new ServerProjectMappingFile();
            if (!TryResolveServerProjectIds(docProject, login, ds, out string a360ProjectId, out string serverProjectId, out string serverUserId))
            {
                Log.Warn("Server project mapping skipped - project ids available neither from the document server nor from the sign-in URL");
                return;
            }
            mapping.SetProjectMapping(a360ProjectId, "P360", serverProjectId, serverUserId, directoryPath);
            // The file is written only after the ids resolved, so a skipped row leaves the file as
            // it was.
            mapping.ToXmlFile();
        }

        public static bool AvailableForDownload(PnPProjectFile file)
        {
            return AvailableForDownload(PlantInstance.PlantApplication.CurrentProject, file);
        }

        public static bool AvailableForDownload(PlantProject project, PnPProjectFile file)
        {
            // project must not be null here. There is no null check before DocumentService is
            // read.
            var status = VaultFileStatusMethods.GetVaultFileStatus(project.DocumentService, file);

            if (status == VaultFileStatus.SpecFileOutsideProject)
            {
                return false;  // We never want to download files from other than this project
            }
            // A file checked out by another user can still be downloaded. A file checked out by
            // this user is refused, so its local edits are not overwritten.
            return status != VaultFileStatus.NoDocControl && (status & VaultFileStatus.CheckoutByUser) == 0;
        }
        /// <summary>
        /// Renames the given project file to the new name.
        /// </summary>
        public static void RenameProjectFile(PnPProjectFile projectFile, string newName)
        {
            // The rename goes through the file's owner project only. The server is not involved
            // here.
            projectFile?.OwnerProject.RenameFile(projectFile, newName, true);
        }

        public bool EnsureProjectLoggedIn()
        {
            return true;
        }

        /// <summary>
        /// Checks whether the project is a Collaboration project.
        /// </summary>
        /// <returns>True if project is collaboration project.</returns>
        public bool IsCollaborationProject()
        {
            return IsCollaborationProjectStatic();
        }

        public static bool IsCollaborationProjectStatic()
        {
            var project = PlantInstance.PlantApplication.CurrentProject;
            if (project == null)
            {
                return false;
            }
            return IsCollaborationProject(project);
        }

        /// <summary>
        /// Checks whether a project is a Collaboration project.
        /// </summary>
        /// <returns>True if project is collaboration project.</returns>
        public static bool IsCollaborationProject(PlantProject project)
        {
            if (project == null)
            {
                return false;
            }
            // The collaboration type is read from the project folder, not from the loaded document
            // service.
            var collaborationType = Utils.GetProjectCollaborationType(project.ProjectFolderPath);
            if (collaborationType == ProjectCollaborationType.None)
            {
                return false;
            }
            // A vault project whose file server details have not been resolved yet carries no vault identity -
            // treat it like a plain project folder.
            if (collaborationType == ProjectCollaborationType.Vault && string.IsNullOrEmpty(project.DocumentService.ProjectId))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks whether file with filePath exists in Misc folder of the currently loaded PnP project.
        /// </summary>
        /// <param name="filePath">Path of the file that is examined.</param>
        /// <returns>True if file exists in misc folder.</returns>
        public bool ExistsInMisc(string filePath)
        {
            return MiscUtils.ExistsInMisc(PlantInstance.PlantApplication.CurrentProject, filePath);
        }

        /// <summary>
        /// Creates file reference to misc folder of current project.
        /// </summary>
        /// <param name="filePath">Path of file to be added to misc folder.</param>
        public void CreateProjectFile(string filePath)
        {
            CreateMiscProjectFile(PlantInstance.PlantApplication.CurrentProject, filePath);
        }

        /// <summary>
        /// Removes file reference from the current project.
        /// </summary>
        public void RemoveProjectFile(string filePath)
        {
            RemoveProjectFile(PlantInstance.PlantApplication.CurrentProject, filePath);
        }

        #region Static

        private static bool FileExistsOnServer(PlantProject project, string projectPart, string filePath)
        {
            // Only a file found in the given project part can be checked. An unknown path counts
            // as not on the server.
            PnPProjectFile projectFile = GetProjectFile(project, projectPart, filePath);
            if (projectFile == null)
            {
                return false;
            }
            DocFile docFile = project.DocumentService.GetDocFile(projectFile);
            return docFile != null;
        }
        #region File Actions

        public static void CheckIn(PlantProject project, string filePathOrGuid, string comment, bool keepCheckedOut, string projectPart = "Misc")
        {
            // This overload never cleans up the cached copy.
            CheckIn(project, filePathOrGuid, comment, keepCheckedOut, false, projectPart);
        }

        /// <summary>
        /// Downloads the head revision of the given file.
        /// </summary>
        /// <param name="project">The PnP project.</param>
        /// <param name="file">The project file to download.</param>
        /// <param name="showProgress">if set to <c>true</c> [show progress].</param>
        private static void Download(PlantProject project, PnPProjectFile file, bool showProgress = false)
        {
            // The path is resolved before the checks below, so it is null when file is null. It is
            // used only for the log and progress text.
            string filePath = file?.OwnerProject.GetLocalResolvedFilePath(file);
            
            // MaxFormWidth is static and shared by all progress dialogs, so the old value is kept
            // here and restored in finally.
            int originalMaxFormWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog.MaxFormWidth = 500; // Maximum width of progress bar.

            ProgressDialog dlg = null;
            try
            {
                if (project == null || !Utils.IsCollaborationProject(project.ProjectFolderPath))
                {
                    return;
                }
                if (file == null)
                {
                    return;
                }
                var documentServer = project.DocumentService;

                // DownloadHeadRevision takes a collection of GUIDs. Here it holds the one file.
                var files = new StringCollection { file.Guid };

                if (showProgress)
                {
                    using (dlg = new ProgressDialog(
                        PlantToolsResources.Download_Progress_Header_Single,
                        null,
                        PlantToolsResources.ProgressBar_Comment,
                        null,
                        2,
                        true))
                    {
                        dlg.Show(null, true);
                        dlg.BringToFront();
                        dlg.UpdateProgress(
                            string.Format(
                                PlantToolsResources.Download_Progress_Downloading,
                                filePath.GetEllipsedPath(PlantToolsResources.Download_Progress_Downloading, PlantProject_.ProjectFolderPath)));
                        // Conflicts are discarded. The head revision simply replaces the local
                        // copy.
                        documentServer.DownloadHeadRevision(file.OwnerProject, files, true, null,
                                                            out PnPSyncConflicts _);
                        Log.Info($"File <{filePath}> downloaded");
                        dlg.UpdateProgress(
                            string.Format(
                                PlantToolsResources.Download_Progress_Downloaded,
                                filePath.GetEllipsedPath(PlantToolsResources.Download_Progress_Downloaded, PlantProject_.ProjectFolderPath)));
                    }
                    return;
                }
                documentServer.DownloadHeadRevision(file.OwnerProject, files, true, null, out PnPSyncConflicts _);
                Log.Info($"File <{filePath}> downloaded");
            }
            finally
            {
                dlg?.Close();
                ProgressDialog.MaxFormWidth = originalMaxFormWidth;
            }
        }

        private static void CleanUpCachedFile(PnPProjectFile file)
        {
            string tmpFilePath = null;
            try
            {
                bool isCachedFile = false;
                if (file != null)
                {
                    // Only a file that resolves to a cached copy is deleted. A normal project file
                    // on disk is left in place.
                    tmpFilePath = file.ResolveFileName(ref isCachedFile);
                    if (isCachedFile)
                    {
                        FileAttributes attribs = File.GetAttributes(tmpFilePath);
                        // File.Delete fails on a read-only file, and cached copies from the server
                        // can be read-only, so the flag is cleared first.
                        if ((attribs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            File.SetAttributes(tmpFilePath, attribs & ~FileAttributes.ReadOnly);
                        }

                        File.Delete(tmpFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Cleanup failures are logged and swallowed, so a check-in that already succeeded
                // does not report an error.
                Log.Error($"File <{tmpFilePath}>: {ex.Message}", ex);
            }
        }

        private static void CheckIn(PlantProject project, string filePathOrGuid,
            string comment, bool keepCheckedOut, bool cleanUpCachedFile, string projectPart = "Misc")
        {
            PnPProjectFile file = null;

            file = GetProjectFile(project, projectPart, filePathOrGuid);

            if (file == null)
            {
                return;
            }
            // Checking in a file the user does not hold would be rejected by the server, so this
            // returns quietly instead.
            if (!IsFileCheckedOutByMe(project, file))
            {
                return; // Bail out if file is not checked out by me
            }

            project.DocumentService.CheckIn(file, comment, keepCheckedOut, null,
                                            null, out PnPSyncConflicts _);
            // Listeners tell a real check-in apart from an upload that keeps the file checked out.
            CollaborationFileModeEvent.RaiseCollaborationFileModeChange(file,
                keepCheckedOut ? CollaborationMode.UpdateButKeepCheckedOut : CollaborationMode.Update);

            Log.Info($"File <{file.ResolvedFilePath}>{(keepCheckedOut ? " updated but kept checked out" : " checked in")}");
            // The cached copy is removed only after the check-in, because the check-in still needs
            // it.
            if (cleanUpCachedFile)
            {
                CleanUpCachedFile(file);
            }
        }

        private static DocFolder AddFolderToServer(PlantProject project, DocFolder parent, PnPProjectFolder projectFolder)
        {
            if (projectFolder == null)
            {
                return null;
            }
            if (!Directory.Exists(projectFolder.AbsoluteFolderPath))
            {
                return null;
            }
            var documentService = project.DocumentService;
            var folder = documentService.GetDocFolder(projectFolder.RelativeFolderPath);
            // Looking the folder up by name under the parent needs a known parent. At the root,
            // creation is tried directly.
            if (folder == null && parent != null)
            {
                // The folder may already exist on the server in the given position - reuse it
                // instead of letting CreateFolder fail with "already exists".
                folder = documentService.FindFolders(parent, projectFolder.Name, true)?.FirstOrDefault();
                if (folder != null)
                {
                    Log.Info($"Folder <{projectFolder.RelativeFolderPath}> already exists on the server - using it");
                }
            }
            if (folder == null)
            {
                try
                {
                    // A failed creation returns null instead of throwing. The caller then carries
                    // on with a null parent.
                    folder = documentService.CreateFolder(parent, projectFolder.Name);
                }
                catch (Exception exc)
                {
                    Log.Warn($"Folder <{projectFolder.RelativeFolderPath}> could not be created on the server ({exc.Message}) - continuing without it");
                    return null;
                }
            }
            // This links the local folder to the server folder, whether it was found or newly
            // created.
            UpdateProjectItem(projectFolder, folder);
            return folder;
        }

        /// <summary>
        /// Adds a piping spec file of the project to the server.
        /// </summary>
        /// <param name="project">The project the spec file belongs to.</param>
        /// <param name="filePath">The path of the spec file to add to the server.</param>
        public static void AddPnPSpecFileToServer(PlantProject project, string filePath)
        {
            if (project == null)
            {
                return;
            }
            if (!File.Exists(filePath))
            {
                return;
            }
            var documentServer = project.DocumentService;
            if (!Utils.IsCollaborationProject(project.ProjectFolderPath))
            {
                return;
            }
            var file = GetProjectFile(project, "Piping", filePath);
            if (file == null)
            {
                return;
            }
            // A spec file that is already on the server is left unchanged. Nothing is added twice
            // and no event is raised.
            if (documentServer.GetDocFile(file) != null)
            {
                return; // Already on server
            }
            PnPSyncConflicts conflicts;
            // Conflicts are not inspected. The item is linked to the local file and the Added
            // event is raised either way.
            var item = documentServer.AddProjectItem(file, "", false, true, null, null, out conflicts);
            UpdateProjectItem(file, item);
            
            CollaborationFileModeEvent.RaiseCollaborationFileModeChange(file, CollaborationMode.Added);
        }

        /// <summary>
        /// Uploads a file to server. (This assumes that collaboration project is used and that project is mounted.)
        /// </summary>
        /// <param name="filePath">Refers to the path of the file in local PnP project on disk.</param>
        /// <param name="project">Refers to the PnP project.</param>
        /// <returns>True if file was succesfully added to collaboration project on server.</returns>
        private static bool AddFileToServer(PlantProject project, string filePath, bool keepCheckedOut = false)
        {
            if (project == null)
            {
                return false;
            }

            var file = MiscUtils.GetMiscProjectFile(project, filePath);
            if (file == null)
            {
                return false;
            }
            if (!File.Exists(file.AbsoluteFileName))
            {
                return false;
            }

            var documentServer = project.DocumentService;
            if (!Utils.IsCollaborationProject(project.ProjectFolderPath))
            {
                return false;
            }
            if (documentServer.GetDocFile(file) != null)
            {
                return false; // Already on server
            }
            // Each folder becomes the parent of the next, so the list must run from the project
            // folder down to the file's own folder.
            var parentFolders = GetParentFolders(project.ProjectFolderPath, file.AbsoluteFileName).ToList();
            // The related files ("doc") folder itself is not uploaded. Only the exact "doc" folder is stripped (case-insensitive).
            var relatedFilesFolder = PathVariablesUtilities.GetProjectDirectories(CategoryConfig.CategoryType.RelatedFiles)?["doc"];
            if (!string.IsNullOrEmpty(relatedFilesFolder))
            {
                parentFolders.RemoveAll(path => string.Equals(path, relatedFilesFolder, StringComparison.OrdinalIgnoreCase));
            }
            DocFolder parent = null;
            if (Utils.IsVaultProject(project.ProjectFolderPath))
            {
                // On vault projects, folders without a server parent are created under the
                // project's root folder. Other projects start with a null parent.
                parent = documentServer.GetProjectFolder(); // Last resort handling of root
            }
            foreach (string folderPath in parentFolders)
            {
                var folder = GetProjectFolder(project, folderPath);
                DocFolder serverFolder = null;
                if (folder != null)
                {
                    serverFolder = documentServer.GetDocFolder(folder);
                }
                bool isNew = false;
                if (serverFolder == null)
                {
                    // Create the folder on the server
                    serverFolder = AddFolderToServer(project, parent, folder);
                    if (serverFolder != null)
                    {
                        isNew = true;
                    }
                }
                // A folder created on the server is checked in at once, so the file can then be
                // added into it.
                if (isNew)
                {
                    // Check in the newly created folder
                    documentServer.CheckIn(folder, "", false, null, null, out PnPSyncConflicts _);
                }
                // When a folder could neither be found nor created, parent becomes null and the
                // next folder is placed at the server root.
                parent = serverFolder;
            }
            try
            {
                // Files that sit directly in the project folder have no Folder - check them in directly.
                // Vault projects always add a new project item.
                if (string.IsNullOrEmpty(file.Folder) && !Utils.IsVaultProject(project.ProjectFolderPath))
                {
                    documentServer.CheckIn(file, "", keepCheckedOut, null, null, out PnPSyncConflicts _);
                    CollaborationFileModeEvent.RaiseCollaborationFileModeChange(file, keepCheckedOut ? CollaborationMode.UpdateButKeepCheckedOut : CollaborationMode.Update);
                }
                else
                {
                    PnPSyncConflicts conflicts;
                    var item = documentServer.AddProjectItem(file, "", keepCheckedOut, true, null, null, out conflicts);
                    UpdateProjectItem(file, item);
                    CollaborationFileModeEvent.RaiseCollaborationFileModeChange(file, CollaborationMode.Added);
                }
                return true;
            }
            catch (Exception ex)
            {
                // The error is logged with file.Folder because that value decides between check-in
                // and add above.
                Log.Error($"File <{file.AbsoluteFileName}> could not be added to the server (file.Folder = <{file.Folder}>)", ex);
                return false;
            }
        }

        #endregion

        #endregion
    }
}
