/*
 * Wraps the current plant project's document service so that project files can be queried,
 * downloaded, added, checked in, checked out, released and removed on the collaboration server.
 * Most instance methods only forward to static overloads, passing PlantApplication.CurrentProject
 * and the "Misc" project part. Methods that show progress save the shared
 * ProgressDialog.MaxFormWidth, set it to 500 while the dialog is open, and restore it in a finally
 * block. Each check-in, check-out, undo or removal that reaches the server raises
 * CollaborationFileModeEvent with the resulting mode, so listeners learn the new state of the
 * file. A list of strings, _markedForUndoCheckOutFiles, records the files marked for a later undo
 * of their check-out.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectCollaboration
{
    public partial class CollaborationUtils : ICollaborationUtils
    {
        /// <summary>
        /// A null folder returns false; otherwise the folder counts as present when the current
        /// project's document service returns a doc folder for it.
        /// </summary>
        public bool FolderExistsOnServer(PnPProjectFolder projectFolder)
        {
            if (projectFolder == null) { return false; }
            return PlantApplication.CurrentProject.DocumentService.GetDocFolder(projectFolder) != null;
        }
        /// <summary>
        /// Resolves the path only within the "Misc" project part of the current project, so files
        /// in other parts are looked up under Misc alone.
        /// </summary>
        public bool FileExistsOnServer(string filePath)
        {
            return FileExistsOnServer(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject, "Misc", filePath);
        }

        public bool RequiresDownload(PnPProjectFile projectFile)
        {
            return RequiresDownload(PlantApplication.CurrentProject, projectFile);
        }

        /// <summary>
        /// A null file returns true, and a file the server has no doc file for returns false
        /// because there is nothing to fetch. Otherwise the server's CheckedInTime is compared with
        /// the local last write time, and the result is true only when the server copy is strictly
        /// newer. Example: checked in at 10:05 and written locally at 10:00 gives CompareTo &gt; 0,
        /// so true. If the local file is missing, File.GetLastWriteTime returns a very early
        /// placeholder time, so any checked-in server copy counts as newer.
        /// </summary>
        public static bool RequiresDownload(PlantProject project, PnPProjectFile projectFile)
        {
            if (projectFile == null) { return true; }
            var docFile = project.DocumentService.GetDocFile(projectFile);
            if (docFile == null) { return false; }
            DateTime localChangeTime = File.GetLastWriteTime(GetResolvedFilePath(projectFile));
            return docFile.CheckedInTime.CompareTo(localChangeTime) > 0;
        }

        public static bool IsUnderDocumentControl(PnPProjectFile projectFile) { return IsUnderDocumentControl(PlantApplication.CurrentProject, projectFile); }
        /// <summary>
        /// Null is reported as under document control (true). Callers that test this get a positive
        /// answer for a missing file.
        /// </summary>
        private static bool IsUnderDocumentControl(PlantProject project, PnPProjectFile projectFile)
        {
            if (projectFile == null) { return true; }
            return project.DocumentService.IsUnderDocumentControl(projectFile);
        }

        public static bool IsFileCheckedOutByMe(PnPProjectFile projectFile) { return IsFileCheckedOutByMe(PlantApplication.CurrentProject, projectFile); }
        /// <summary>
        /// Null is reported as checked out by me (true), so callers that skip files already checked
        /// out also skip a null file.
        /// </summary>
        private static bool IsFileCheckedOutByMe(PlantProject project, PnPProjectFile projectFile)
        {
            if (projectFile == null) { return true; }
            return project.DocumentService.CheckedOutByMe(projectFile);
        }

        public void Download(string filePath, bool showProgress = true) { Download(PlantApplication.CurrentProject, filePath, showProgress, "Misc"); }

        /// <summary>
        /// Returns without doing anything when the project is null or not a collaboration project,
        /// when the path does not resolve to a project file in the given part, when the server does
        /// not have the file, or when it is not available for download. Otherwise it fetches the
        /// head revision when the server copy is newer or no local file exists.
        /// </summary>
        public static void Download(PlantProject project, string filePath, bool showProgress = true, string projectPart = "Misc")
        {
            int maxFormWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog.MaxFormWidth = 500;
            ProgressDialog progressDialog = null;
            try
            {
                if ((project == null) || !Utils.IsCollaborationProject(project.ProjectFolderPath))
                {
                    return;
                }
                var projectFile = GetProjectFile(project, projectPart, filePath);
                if (projectFile == null) { return; }

                // Read before any transfer so that the create flag passed to DownloadHeadRevision
                // reflects whether the file was on disk beforehand; true means the download must
                // create the local file.
                bool localFileExists = File.Exists(filePath);

                if (!FileExistsOnServer(project, projectPart, filePath)) { return; }
                
                if (!AvailableForDownload(project, projectFile)) { return; }

                if (RequiresDownload(project, projectFile) || !localFileExists)
                {
                    StringCollection fileGuids = new StringCollection { projectFile.Guid };
                    DocumentServer documentService = project.DocumentService;
                    if (showProgress)
                    {
                        string header = PlantToolsResources.Download_Progress_Header_Single;
                        // The dialog is sized for two steps: one update before the transfer and
                        // one after it.
                        using (progressDialog = new ProgressDialog(header, null, PlantToolsResources.ProgressBar_Comment, null, 2, true))
                        {
                            progressDialog.Show(null, true);
                            progressDialog.BringToFront();
                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.Download_Progress_Downloading, filePath.GetEllipsedPath(PlantToolsResources.Download_Progress_Downloading, PlantProject_.ProjectFolderPath)));
                            documentService.DownloadHeadRevision(projectFile.OwnerProject, fileGuids, !localFileExists, null, out _);
                            Log.Info($"File <{filePath}> downloaded");
                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.Download_Progress_Downloaded, filePath.GetEllipsedPath(PlantToolsResources.Download_Progress_Downloaded, PlantProject_.ProjectFolderPath)));
                        }
                    }
                    else
                    {
                        documentService.DownloadHeadRevision(projectFile.OwnerProject, fileGuids, !localFileExists, null, out _);
                        Log.Info($"File <{filePath}> downloaded");
                    }
                }
            }
            finally
            {
                // Runs on the early returns inside try as well as on exceptions, so the dialog is
                // closed and the global form width is restored on every exit.
                progressDialog?.Close();
                ProgressDialog.MaxFormWidth = maxFormWidth;
            }
        }

        /// <summary>
        /// Downloads all head revisions in one DocumentServer call. Null or empty input does
        /// nothing, and createFiles is passed through to decide whether missing local files are
        /// created. Unlike the single-path overload, this does no collaboration, timestamp or
        /// availability check.
        /// </summary>
        public void Download(PnPProjectFile[] files, bool createFiles)
        {
            if (files == null || files.Length == 0) { return; }
            // Every file must belong to the same owner project as the first one; if any differs,
            // nothing is downloaded and no error is raised.
            if (files.Any(f => f.OwnerProject != files.First().OwnerProject)) { return; }
            DocumentServer documentService = PlantApplication.CurrentProject.DocumentService;
            StringCollection fileGuids = new StringCollection();
            fileGuids.AddRange(files.Select(o => o.Guid).ToArray());
            documentService.DownloadHeadRevision(files.First().OwnerProject, fileGuids, createFiles, null, out _);
        }

        public static void Download(PnPProjectFile file, bool showProgress = false)
        {
            // Takes the plant project from the file's owning project, so the file need not belong
            // to the current project.
            Download(file.OwnerProject.OwnerPlantProject, file, showProgress);
        }

        /// <summary>
        /// After the collaboration check, it downloads every listed file with the create flag set
        /// to true. It does not compare timestamps, so files are fetched even when the local copy
        /// is current.
        /// </summary>
        public static void Download(Project project, PnPProjectFile[] files)
        {
            if ((project == null) || !Utils.IsCollaborationProject(project.OwnerPlantProject.ProjectFolderPath))
            {
                return;
            }

            StringCollection projectItemGuids = new StringCollection();
            foreach (var file in files)
            {
                projectItemGuids.Add(file.Guid);
            }
            project.OwnerPlantProject.DocumentService.DownloadHeadRevision(project, projectItemGuids, true, null, out _);
        }

        /// <summary>
        /// Null or empty input and non-collaboration projects return before any dialog is created.
        /// Each path goes through the single-path instance Download with progress off, so the
        /// checks for server presence, availability and newer revision are applied one file at a
        /// time.
        /// </summary>
        public void Download(string[] filePaths, bool showProgress = true)
        {
            if (filePaths == null || filePaths.Length == 0) return;
            PlantProject project = PlantApplication.CurrentProject;

            if ((project == null) || !Utils.IsCollaborationProject(project.ProjectFolderPath))
            {
                return;
            }

            int maxFormWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog.MaxFormWidth = 500;
            ProgressDialog progressDialog = null;
            try
            {
                if (showProgress)
                {
                    string header = filePaths.Length > 1 ? PlantToolsResources.Download_Progress_Header : PlantToolsResources.Download_Progress_Header_Single;
                    // The maximum is twice the number of paths, because each path posts one
                    // "downloading" and one "downloaded" update; for example, three paths give a
                    // maximum of 6.
                    using (progressDialog = new ProgressDialog(header, null, PlantToolsResources.ProgressBar_Comment, null, filePaths.Length * 2, true))
                    {
                        progressDialog.Show(null, true);
                        progressDialog.BringToFront();
                        foreach (string filePath in filePaths)
                        {
                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.Download_Progress_Downloading, filePath.GetEllipsedPath(PlantToolsResources.Download_Progress_Downloading, PlantProject_.ProjectFolderPath)));
                            Download(filePath, false);
                            Log.Info($"File <{filePath}> downloaded");
                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.Download_Progress_Downloaded, filePath.GetEllipsedPath(PlantToolsResources.Download_Progress_Downloaded, PlantProject_.ProjectFolderPath)));
                        }
                    }
                }
                else
                {
                    foreach (string filePath in filePaths)
                    {
                        Download(filePath, false);
                        Log.Info($"File <{filePath}> downloaded");
                    }
                }
            }
            finally
            {
                progressDialog?.Close();
                ProgressDialog.MaxFormWidth = maxFormWidth;
            }
        }

        public void AddOrCheckIn(string[] filePathsOrGuids, string comment, bool keepCheckedOut)
        {
            AddOrCheckIn(PlantApplication.CurrentProject, filePathsOrGuids, comment, keepCheckedOut);
        }

        /// <summary>
        /// For each entry, a Misc project file is created first. Only entries that then exist in
        /// Misc are sent to the server: an entry the server lacks is added and then checked in, and
        /// an entry the server already has is checked in only when a local file exists at that
        /// path. The progress dialog is always shown here, with two steps per entry.
        /// </summary>
        public static void AddOrCheckIn(PlantProject project, string[] filePathsOrGuids, string comment, bool keepCheckedOut)
        {
            int maxFormWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog.MaxFormWidth = 500;
            ProgressDialog progressDialog = null;
            try
            {
                // Chooses the plural header for more than one entry and the single header
                // otherwise; the same rule is used in the other batch methods.
                string header = filePathsOrGuids.Length > 1 ? PlantToolsResources.CheckIn_Progress_Header : PlantToolsResources.CheckIn_Progress_Header_Single;
                using (progressDialog = new ProgressDialog(header, null, PlantToolsResources.ProgressBar_Comment, null, filePathsOrGuids.Length * 2, true))
                {
                    progressDialog.Show(null, true);
                    progressDialog.BringToFront();
                    foreach (string filePath in filePathsOrGuids)
                    {
                        progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_Collecting, filePath.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_Collecting, PlantProject_.ProjectFolderPath)));
                        CreateMiscProjectFile(project, filePath);
                        if (MiscUtils.ExistsInMisc(project, filePath))
                        {
                            if (!FileExistsOnServer(project, "Misc", filePath))
                            {
                                // The add's result only controls the log line; the following
                                // check-in runs whether or not the add reported success.
                                if (AddFileToServer(project, filePath, false))
                                {
                                    Log.Info($"File <{filePath}> added to server");
                                }
                                CheckIn(project, filePath, comment, keepCheckedOut, "Misc");
                            }
                            else if (File.Exists(filePath))
                            {
                                CheckIn(project, filePath, comment, keepCheckedOut, "Misc");
                            }
                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_CheckedIn, filePath.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_CheckedIn, PlantProject_.ProjectFolderPath)));
                        }
                    }
                }
            }
            finally
            {
                progressDialog?.Close();
                ProgressDialog.MaxFormWidth = maxFormWidth;
            }
        }

        public void CheckIn(string filePathOrGuid, string comment, bool keepCheckedOut)
        {
            CheckIn(PlantApplication.CurrentProject, filePathOrGuid, comment, keepCheckedOut, "Misc");
        }
        /// <summary>
        /// Passes cleanUpCachedFile through so the cached local copy can be removed after check-in,
        /// within the "Misc" part of the current project.
        /// </summary>
        public void CheckIn(string filePathOrGuid, string comment, bool keepCheckedOut, bool cleanUpCachedFile)
        {
            CheckIn(PlantApplication.CurrentProject, filePathOrGuid, comment, keepCheckedOut, cleanUpCachedFile, "Misc");
        }

        public void CheckIn(string[] filePathsOrGuids, string comment, bool keepCheckedOut) { CheckIn(filePathsOrGuids, comment, keepCheckedOut, false); }
        /// <summary>
        /// Entries that are not found in Misc are skipped and post no progress update, so the bar
        /// may stop short of its maximum of twice the entry count. Each matching entry is checked
        /// in through the single-entry overload and logged as checked in, or as updated but kept
        /// checked out.
        /// </summary>
        public void CheckIn(string[] filePathsOrGuids, string comment, bool keepCheckedOut, bool cleanUpCachedFile)
        {
            int maxFormWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog.MaxFormWidth = 500;
            ProgressDialog progressDialog = null;
            try
            {
                string header = filePathsOrGuids.Length > 1 ? PlantToolsResources.CheckIn_Progress_Header : PlantToolsResources.CheckIn_Progress_Header_Single;
                using (progressDialog = new ProgressDialog(header, null, PlantToolsResources.ProgressBar_Comment, null, filePathsOrGuids.Length * 2, true))
                {
                    progressDialog.Show(null, true);
                    progressDialog.BringToFront();
                    foreach (string filePath in filePathsOrGuids)
                    {
                        if (ExistsInMisc(filePath))
                        {
                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_Collecting, filePath.GetEllipsedPath(
                                PlantToolsResources.CheckIn_Progress_Collecting, PlantProject_.ProjectFolderPath)));
                            CheckIn(filePath, comment, keepCheckedOut, cleanUpCachedFile);
                            Log.Info($"File <{filePath}>{(keepCheckedOut ? " updated but kept checked out" : " checked in")}");
                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_CheckedIn, filePath.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_CheckedIn, PlantProject_.ProjectFolderPath)));
                        }
                    }
                }
            }
            finally
            {
                progressDialog?.Close();
                ProgressDialog.MaxFormWidth = maxFormWidth;
            }
        }

        public void CheckIn(PnPProjectFile[] files, string comment, bool keepCheckedOut)
        {
            CheckIn(files, comment, keepCheckedOut, false);
        }
        /// <summary>
        /// Checks the whole array in with one DocumentServer call; null does nothing. The mode
        /// event reports LocalVersion when the files stay checked out and ServerVersion when they
        /// are released. Cached copies are cleaned up only after the event has been raised.
        /// </summary>
        public void CheckIn(PnPProjectFile[] files, string comment, bool keepCheckedOut, bool cleanUpCachedFile)
        {
            if (files == null) { return; }
            PlantApplication.CurrentProject.DocumentService.CheckIn(files, comment, keepCheckedOut, null, null, out _);
            CollaborationFileModeEvent.RaiseCollaborationFileModeChange(files, keepCheckedOut ? CollaborationMode.LocalVersion : CollaborationMode.ServerVersion);
            if (cleanUpCachedFile)
            {
                foreach (PnPProjectFile file in files)
                {
                    CleanUpCachedFile(file);
                }
            }
        }

        public static void CheckIn(PnPProjectFile file, string comment = "", bool keepCheckedOut = false) { CheckIn(file, comment, keepCheckedOut, false); }
        /// <summary>
        /// Does nothing outside a collaboration project. Otherwise it checks the file in, raises
        /// LocalVersion or ServerVersion depending on keepCheckedOut, and then optionally cleans up
        /// the cached file.
        /// </summary>
        public static void CheckIn(PnPProjectFile file, string comment, bool keepCheckedOut, bool cleanUpCachedFile)
        {
            if (!IsCollaborationProjectStatic())
            {
                return;
            }
            PlantApplication.CurrentProject.DocumentService.CheckIn(file, comment, keepCheckedOut, null, null, out _);
            CollaborationFileModeEvent.RaiseCollaborationFileModeChange(file, keepCheckedOut ? CollaborationMode.LocalVersion : CollaborationMode.ServerVersion);
            if (cleanUpCachedFile)
            {
                CleanUpCachedFile(file);
            }
        }

        /// <summary>
        /// Returns early outside a collaboration project, for a null file, or when the file is
        /// already checked out by me. Because of that last check, repeated calls do not issue a
        /// second check-out or raise the CheckOut event again.
        /// </summary>
        public static void CheckOut(PnPProjectFile file, string comment = "")
        {
            if (!IsCollaborationProjectStatic())
            {
                return;
            }

            if (file == null)
            {
                return;
            }
            if (IsFileCheckedOutByMe(file))
            {
                return;
            }
            PlantApplication.CurrentProject.DocumentService.CheckOut(file, comment, true, null, out _);
            CollaborationFileModeEvent.RaiseCollaborationFileModeChange(file, CollaborationMode.CheckOut);
        }

        public void CheckOut(string filePathOrGuid, string comment = "") { CheckOut(PlantApplication.CurrentProject, filePathOrGuid, comment, "Misc"); }

        /// <summary>
        /// Resolves the file within the given project part; an unresolved file or one already
        /// checked out by me is left unchanged. This overload does not test whether the project is
        /// a collaboration project before calling the document service.
        /// </summary>
        public static void CheckOut(PlantProject project, string filePathOrGuid, string comment, string projectPart = "Misc")
        {
            var projectFile = GetProjectFile(project, projectPart, filePathOrGuid);
            if (projectFile == null) { return; }
            if (IsFileCheckedOutByMe(project, projectFile))
            {
                return;
            }
            project.DocumentService.CheckOut(projectFile, comment, true, null, out _);
            CollaborationFileModeEvent.RaiseCollaborationFileModeChange(projectFile, CollaborationMode.CheckOut);
        }

        /// <summary>
        /// Each entry is resolved within Misc of the current project. Unresolved entries and files
        /// already checked out by me are skipped, and the loop continues with the remaining
        /// entries.
        /// </summary>
        public void CheckOutMultipleFiles(List<string> filePathOrGuids, string comment)
        {
            if (filePathOrGuids == null || filePathOrGuids.Count == 0) { return; }
            PlantProject project = PlantApplication.CurrentProject;

            foreach (string filePathOrGuid in filePathOrGuids)
            {
                PnPProjectFile projectFile = MiscUtils.GetMiscProjectFile(project, filePathOrGuid);
                if (projectFile == null)
                    continue;
                
                if (IsFileCheckedOutByMe(projectFile))
                    continue;

                project.DocumentService.CheckOut(projectFile, comment, true, null, out _);
                CollaborationFileModeEvent.RaiseCollaborationFileModeChange(projectFile, CollaborationMode.CheckOut);
            }
        }

        /// <summary>
        /// Marks are stored by the exact string passed, so a path and the GUID of the same file are
        /// separate marks.
        /// </summary>
        public bool IsMarkForUndoCheckOut(string filePathOrGuid)
        {
            if (_markedForUndoCheckOutFiles.Contains(filePathOrGuid))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the string only when it is absent, so the list holds each mark at most once.
        /// </summary>
        public void MarkForUndoCheckOut(string filePathOrGuid)
        {
            if (!_markedForUndoCheckOutFiles.Contains(filePathOrGuid))
            {
                _markedForUndoCheckOutFiles.Add(filePathOrGuid);
            }
        }

        /// <summary>
        /// Removing an unmarked string does nothing.
        /// </summary>
        public void RemoveMarkForUndoCheckOut(string filePathOrGuid)
        {
            if (_markedForUndoCheckOutFiles.Contains(filePathOrGuid))
            {
                _markedForUndoCheckOutFiles.Remove(filePathOrGuid);
            }
        }
        
        public void UndoCheckOut(string filePathOrGuid) { UndoCheckOut(filePathOrGuid, false); }
        /// <summary>
        /// Resolves the string within Misc of the current project; if nothing resolves, no undo
        /// happens and no event is raised.
        /// </summary>
        public void UndoCheckOut(string filePathOrGuid, bool cleanUpCachedFile)
        {
            PnPProjectFile projectFile = null;
            projectFile = MiscUtils.GetMiscProjectFile(PlantApplication.CurrentProject, filePathOrGuid);
            if (projectFile == null) { return; }
            UndoCheckOut(projectFile, cleanUpCachedFile);
        }

        public static void UndoCheckOut(PnPProjectFile pnpProjectFile)
        {
            var localFile = pnpProjectFile?.OwnerProject.GetLocalResolvedFilePath(pnpProjectFile);
            UndoCheckOut(pnpProjectFile, false);
        }

        /// <summary>
        /// The local path is computed first with a null-conditional, so a null file yields a null
        /// path instead of an exception and then returns. The check-out is undone only when it is
        /// held by me; otherwise the method returns without an event or a log entry. After the
        /// undo, the UndoCheckOut mode is raised, the path is logged, and the cached file is
        /// optionally cleaned up.
        /// </summary>
        public static void UndoCheckOut(PnPProjectFile pnpProjectFile, bool cleanUpCachedFile)
        {
            var localFile = pnpProjectFile?.OwnerProject.GetLocalResolvedFilePath(pnpProjectFile);
            PlantProject project = PlantApplication.CurrentProject;
            if (pnpProjectFile == null) { return; }
            if (!IsFileCheckedOutByMe(pnpProjectFile)) { return; }
            project.DocumentService.UndoCheckOut(pnpProjectFile, null, out _, true);
            CollaborationFileModeEvent.RaiseCollaborationFileModeChange(pnpProjectFile, CollaborationMode.UndoCheckOut);
            Log.Info($"File <{localFile}> undo checked out");
            if (cleanUpCachedFile)
            {
                CleanUpCachedFile(pnpProjectFile);
            }
        }

        public DocFolder AddFolderToServer(DocFolder parent, PnPProjectFolder projectFolder)
        {
            return AddFolderToServer(PlantApplication.CurrentProject, parent, projectFolder);
        }

        public void AddFileToServer(string filePath, bool keepCheckedOut = false)
        {
            AddFileToServer(PlantApplication.CurrentProject, filePath, keepCheckedOut);
        }

        public void RemoveFileFromServer(string filePath)
        {
            RemoveFileFromServer(PlantApplication.CurrentProject, filePath);
        }

        public void RemoveFilesFromServer(string[] filePaths)
        {
            RemoveFilesFromServer(PlantApplication.CurrentProject, filePaths, null);
        }

        public List<string> RemoveFilesFromServer(string[] filePaths, Action<int, int, string> onProgress)
        {
            return RemoveFilesFromServer(PlantApplication.CurrentProject, filePaths, onProgress);
        }

        /// <summary>
        /// Resolves the file in the "Piping" part. The server item is removed, and the Remove event
        /// raised, only in a collaboration project where the server has a doc file. The spec file
        /// is then removed from the project in every case that gets past the null checks, even when
        /// nothing was removed on the server.
        /// </summary>
        public static void RemovePnPSpecFileFromServer(PlantProject project, string filePath)
        {
            if (project == null) { return; }
            var projectFile = GetProjectFile(project, "Piping", filePath);
            if (projectFile == null) { return; }
            if (IsCollaborationProject(project))
            {
                DocumentServer documentService = project.DocumentService;
                var docFile = documentService.GetDocFile(projectFile);
                if (docFile != null)
                {
                    documentService.RemoveProjectItem(projectFile);
                    CollaborationFileModeEvent.RaiseCollaborationFileModeChange(projectFile, CollaborationMode.Remove);
                }
            }
            RemovePnPSpecFileFromProject(project, filePath);
        }

        /// <summary>
        /// Same sequence as the Piping variant, but the file is resolved in Misc and removed from
        /// the project with RemoveProjectFile, whether or not a server copy existed.
        /// </summary>
        public static void RemoveFileFromServer(PlantProject project, string filePath)
        {
            if (project == null) { return; }
            var projectFile = MiscUtils.GetMiscProjectFile(project, filePath);
            if (projectFile == null) { return; }
            if (IsCollaborationProject(project))
            {
                DocumentServer documentService = project.DocumentService;
                var docFile = documentService.GetDocFile(projectFile);
                if (docFile != null)
                {
                    documentService.RemoveProjectItem(projectFile);
                    CollaborationFileModeEvent.RaiseCollaborationFileModeChange(projectFile, CollaborationMode.Remove);
                }
            }
            RemoveProjectFile(project, filePath);
        }

    }

}
