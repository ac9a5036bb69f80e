/*
 * Handles document control for a collaboration plant project: it moves files that are missing from
 * PlantTools.zip into that zip, finds and removes empty project folders that hold only backup
 * files, checks server state, downloads head revisions, adds files, checks them in and out, and
 * keeps a list of files marked for undo check-out. Most instance methods pass
 * PlantApplication.CurrentProject to a static overload. Progress-showing methods share the static
 * ProgressDialog.MaxFormWidth, which they set to 500 and restore in a finally block. Empty folders
 * are collected upward before any removal. The zip is opened, written, declared modified and
 * closed, and its membership is then read back to confirm the result.
 */
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.PlantInstance;

using log4net;

using FenroNor.AcPlant;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Options;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.DataObjects;

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using AcSplashWindow = Autodesk.AutoCAD.Internal.SplashWindow;
using Autodesk.ProcessPower.PnPDataLinks;
using Autodesk.ProcessPower.P3dDataLinks;
using Autodesk.AutoCAD.PlottingServices;
using System.Windows.Forms;
using Autodesk.ProcessPower.ProjectParts;
using System.ComponentModel;
using FenroNor.PlantToolsCommon.Constants;
using PnPApplicationServices;

namespace FenroNor.PlantProjectCollaboration
{
    public partial class CollaborationUtils : ICollaborationUtils
    {
        /// <summary>
        /// Adds the files that are missing from PlantTools.zip to the zip. Re-reads the zip
        /// membership at apply time and never deletes a file on its own.
        /// Returns false when any file could not be migrated.
        /// </summary>
        private static bool AddMissingFilePathsToZip(PTZipFileManager manager)
        {
            // Takes a snapshot of the files that are absent from the zip; an empty snapshot means
            // there is nothing to migrate, which counts as success.
            string[] missingFilePaths = manager.GetFilesMissingInZip();
            if (missingFilePaths.Length == 0)
            {
                return true;
            }
            // The zip must be opened before members can be added; if it cannot be opened, nothing
            // is written, the files stay on disk and the caller gets false.
            if (!SettingsManager.Instance.OpenZipFile())
            {
                Log.Error($"MigrateToZip: PlantTools.zip is not available for check-out; {missingFilePaths.Length} file(s) were NOT migrated and are kept on disk.");
                return false;
            }
            // Set only after both the add and the notify calls finish, so an exception in either
            // one leaves it false.
            bool movedInMemory = false;
            try
            {
                // Receives the snapshot taken above, so files that go missing after that read are
                // not part of this pass.
                manager.AddMissingFilesToZip(missingFilePaths);
                // The new members must be declared before the opened zip is closed.
                SettingsManager.Instance.NotifyZipContentModified();
                movedInMemory = true;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed; the finally block still closes the zip,
                // and the false flag makes the method return false.
                Log.Error($"MigrateToZip: writing {missingFilePaths.Length} file(s) into PlantTools.zip failed; they are kept on disk. {ex.Message}", ex);
            }
            finally
            {
                // Runs on success and on failure, so the zip opened above does not stay open once
                // this method exits.
                SettingsManager.Instance.CloseZipFile();
            }
            if (!movedInMemory)
            {
                return false;
            }
            // Verify membership by reading it back after the check-in.
            string[] stillMissingFilePaths = manager.GetFilesMissingInZip();
            // Any path still listed means the write did not take effect. For example, 5 missing
            // before and 2 still missing after logs "2 of 5" and returns false.
            if (stillMissingFilePaths.Length != 0)
            {
                Log.Error($"MigrateToZip: {stillMissingFilePaths.Length} of {missingFilePaths.Length} file(s) are still missing from PlantTools.zip after the check-in; they are kept on disk.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects empty folders upwards from a specific directory path, up to the project folder.
        /// A folder qualifies only if its database folder holds nothing but already-collected
        /// subfolders or backup files (*.bak0, *.bak1...) directly below it.
        /// </summary>
        /// <param name="project">The AutoCAD project</param>
        /// <param name="folderPath">Starting directory path</param>
        /// <param name="bakFilePaths">Out: disk paths of the backup files in the empty folders</param>
        /// <param name="collectedFolderGuids">Guids of folders already collected deeper in the walk; only these may be skipped as children</param>
        /// <returns>List of empty folder paths from deepest to shallowest</returns>
        private List<string> CollectEmptyFolders(Autodesk.ProcessPower.ProjectManager.PlantProject project, string folderPath, List<string> bakFilePaths, HashSet<string> collectedFolderGuids)
        {
            // Filled deepest first: the current folder is added before the recursive call appends
            // its ancestors.
            List<string> emptyFolders = new List<string>();
            // Path.GetDirectoryName returns null above a root, so this check also ends the
            // recursion when the walk climbs past the top of the path.
            if (string.IsNullOrEmpty(folderPath))
                return emptyFolders;
            string projectFolderPath = project.ProjectFolderPath;
            // The project folder itself is never collected; the stop test is an exact string
            // comparison with ProjectFolderPath.
            if (folderPath == projectFolderPath)
            {
                return emptyFolders; // reached project folder- stop recursion
            }

            // A path with no matching database folder ends the walk, so ancestors are not
            // examined.
            PnPProjectFolder projectFolder = GetProjectFolder(project, folderPath);
            if (projectFolder == null)
            {
                return emptyFolders; // nothing to remove from database
            }
            // A folder with any blocking content ends the walk, so no ancestor above a non-empty
            // folder is collected.
            if (!TryGetRemovableFolderBakFiles(projectFolder, collectedFolderGuids, out List<string> folderBakFilePaths))
            {
                return emptyFolders; // database folder has content (or is unreadable)- stop
            }
            // Backup paths are appended only for qualifying folders, because the helper returns an
            // empty list whenever it returns false.
            bakFilePaths.AddRange(folderBakFilePaths);
            emptyFolders.Add(folderPath);
            // The guid is recorded before recursing so the parent can treat this folder as a
            // removable child. Example: for Project/A/B where B holds only x.bak0, B is collected,
            // then A, whose only child is B, qualifies too; the result is [Project/A/B,
            // Project/A].
            collectedFolderGuids.Add(projectFolder.Guid);

            // Recursively check the parent path
            string parentFolderPath = Path.GetDirectoryName(folderPath);
            // The parent's results are appended after this folder, which keeps the
            // deepest-to-shallowest order.
            emptyFolders.AddRange(CollectEmptyFolders(project, parentFolderPath, bakFilePaths, collectedFolderGuids));

            return emptyFolders;
        }

        /// <summary>
        /// Removes an empty folder from the database, including the DocFolder on the document service
        /// </summary>
        /// <param name="project">The AutoCAD project</param>
        /// <param name="folderPath">Folder path to remove</param>
        private void RemoveEmptyFolderFromDatabase(PlantProject project, string folderPath)
        {
            // A null project or an empty path does nothing.
            if (project == null || string.IsNullOrEmpty(folderPath))
            {
                return;
            }

            // The folder is looked up again from its path; if none is found, there is nothing to
            // remove.
            PnPProjectFolder projectFolder = GetProjectFolder(project, folderPath);
            if (projectFolder == null)
            {
                return;
            }

            DocumentServer documentService = project.DocumentService;
            // The folder is removed from the document service only when a DocFolder exists there,
            // so a folder that is not on the server skips that call.
            if (documentService.GetDocFolder(projectFolder) != null)
            {
                documentService.RemoveProjectItem(projectFolder);
            }

            // The folder is then removed from the "Misc" project part by guid, whether or not it
            // was on the server.
            project.ProjectParts["Misc"].RemoveProjectItem(projectFolder.Guid);
        }

        /// <summary>
        /// Determines whether a database folder is empty for migration purposes. Subfolders collected
        /// in the same walk count as empty; backup files (*.bak0...) count as cleanup material and are
        /// reported via <paramref name="bakFilePaths"/>. Everything else counts as not empty.
        /// </summary>
        private bool TryGetRemovableFolderBakFiles(PnPProjectFolder projectFolder, HashSet<string> collectedFolderGuids, out List<string> bakFilePaths)
        {
            // The out list is assigned first, so callers always get a non-null list, even when the
            // result is false.
            bakFilePaths = new List<string>();
            // A null folder never qualifies for removal.
            if (projectFolder == null)
            {
                return false;
            }

            try
            {
                // Children are read inside the try block, so any exception while inspecting them
                // yields false.
                var children = projectFolder.Children;

                // Empty if there are no children
                if (children == null || children.Count == 0)
                {
                    // A folder with no children is removable and contributes no backup files.
                    return true;
                }

                // Collected subfolders and backup files do not keep the parent alive.
                // Anything else disables deleting the folder.
                foreach (PnPProjectItem child in children)
                {
                    // A subfolder is allowed only if its guid was collected earlier in the same
                    // upward walk, which in practice means the child collected just before this
                    // folder.
                    if (child is PnPProjectFolder)
                    {
                        if (collectedFolderGuids.Contains(child.Guid))
                        {
                            continue;
                        }
                        // Clearing the partial list ensures a false result never reports backup
                        // files found among children examined before the blocking child.
                        bakFilePaths.Clear();
                        return false;
                    }

                    // Anything that is not a project file, or a file whose name fails
                    // IsBackupFile, blocks removal. Example: children {x.bak0, y.dwg} add x, then
                    // y blocks, the list is cleared and the result is false.
                    if (!(child is PnPProjectFile bakFile) || !PTZipFileManager.IsBackupFile(bakFile.Name))
                    {
                        bakFilePaths.Clear();
                        return false;
                    }
                    // The absolute path is stored so the caller can delete the file from disk
                    // later.
                    bakFilePaths.Add(bakFile.AbsoluteFileName);
                }
                // Reached only when every child was a collected subfolder or a backup file.
                return true;
            }
            catch (Exception ex)
            {
                // The error is logged, and the method reports not removable with an empty list.
                Log.Error("Error checking if folder is empty in database: " + ex.Message, ex);
                bakFilePaths.Clear();
                return false;
            }
        }

        /// <summary>
        /// Checks whether a directory is truly empty on disk (physical emptiness only)
        /// </summary>
        private static bool IsDirectoryEmpty(string path)
        {
            try
            {
                // Any() stops at the first entry, so large folders are not fully enumerated; both
                // files and subdirectories count as content.
                return !Directory.EnumerateFileSystemEntries(path).Any();
            }
            catch
            {
                // Any exception, including one for a missing directory, makes the directory count
                // as not empty.
                return false; // if unreadable, safer to not remove
            }
        }

        /// <summary>
        /// Deletes the backup files directly below a folder straight from disk.
        /// ReadOnly is cleared first.
        /// </summary>
        private static void DeleteBakFilesOnDisk(string folderPath)
        {
            // A missing or empty path does nothing.
            if (string.IsNullOrEmpty(folderPath) || !Directory.Exists(folderPath))
            {
                return;
            }
            // Only files directly in this folder are considered, filtered by IsBackupFile on the
            // full path; ToList finishes the enumeration before any deletion starts.
            foreach (string bakFilePath in Directory.EnumerateFiles(folderPath, "*", SearchOption.TopDirectoryOnly).Where(PTZipFileManager.IsBackupFile).ToList())
            {
                try
                {
                    FileAttributes attributes = File.GetAttributes(bakFilePath);
                    // File.Delete throws on read-only files, so the ReadOnly bit is cleared while
                    // the other attributes are kept.
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(bakFilePath, attributes & ~FileAttributes.ReadOnly);
                    }
                    File.Delete(bakFilePath);
                }
                catch (Exception ex)
                {
                    // A failure is only logged as a warning; the loop continues with the next file
                    // and the method reports nothing to its caller.
                    Log.Warn("Could not delete backup file " + bakFilePath + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Checks the folder against the current project's document service; a null folder returns
        /// false.
        /// </summary>
        public bool FolderExistsOnServer(Autodesk.ProcessPower.ProjectManager.PnPProjectFolder projectFolder)
        {
            if (projectFolder == null)
            {
                return false;
            }
            return PlantApplication.CurrentProject.DocumentService.GetDocFolder(projectFolder) != null;
        }

        /// <summary>
        /// Passes the current project and the "Misc" project part to the three-argument overload.
        /// </summary>
        public bool FileExistsOnServer(string filePath)
        {
            return FileExistsOnServer(PlantApplication.CurrentProject, "Misc", filePath);
        }

        public bool RequiresDownload(PnPProjectFile projectFile)
        {
            return RequiresDownload(PlantApplication.CurrentProject, projectFile);
        }

        /// <summary>
        /// A null file returns true; a file with no DocFile on the server returns false; otherwise
        /// the server's check-in time is compared with the local last-write time.
        /// </summary>
        public static bool RequiresDownload(Autodesk.ProcessPower.ProjectManager.PlantProject project, PnPProjectFile projectFile)
        {
            if (projectFile == null)
                return true;

            DocFile docFile = project.DocumentService.GetDocFile(projectFile);
            if (docFile == null)
                return false;

            // File.GetLastWriteTime returns a fixed earliest time for a missing file instead of
            // throwing, so a missing local copy counts as older than the server's.
            DateTime localTime = File.GetLastWriteTime(GetResolvedFilePath(projectFile));

            // Only a strictly later server time requires a download. Example: checked in at 10:05
            // with a local write at 10:00 returns true; equal times return false.
            if (docFile.CheckedInTime.CompareTo(localTime) > 0)
                return true;

            return false;

        }

        public static bool IsUnderDocumentControl(PnPProjectFile projectFile)
        {
            return IsUnderDocumentControl(PlantApplication.CurrentProject, projectFile);
        }

        private static bool IsUnderDocumentControl(PlantProject project, PnPProjectFile projectFile)
        {
            // A null file counts as under document control, so callers do not treat a new item as
            // unmanaged.
            if (projectFile == null) // New items may have null files
                return true;
            return project.DocumentService.IsUnderDocumentControl(projectFile);
        }

        public static bool IsFileCheckedOutByMe(PnPProjectFile projectFile)
        {
            return IsFileCheckedOutByMe(PlantApplication.CurrentProject, projectFile);
        }

        private static bool IsFileCheckedOutByMe(PlantProject project, PnPProjectFile projectFile)
        {
            // A null file counts as already checked out by the current user, so callers that test
            // this first skip the server check-out call.
            if (projectFile == null) // New items may have null files
                return true;
            return project.DocumentService.CheckedOutByMe(projectFile);
        }

        public void Download(string filePath, bool showProgress = true)
        {
            Download(PlantApplication.CurrentProject, filePath, showProgress);
        }

        /// <summary>
        /// Downloads only a single file, regardless of potential dependencies 
        /// </summary>
        /// <param name="project"></param>
        /// <param name="filePath"></param>
        public static void Download(Autodesk.ProcessPower.ProjectManager.PlantProject project, string filePath, bool showProgress = true, string projectPart = "Misc")
        {
            // MaxFormWidth is static and shared by every ProgressDialog; it is saved here and
            // restored in the finally block.
            int maxWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog.MaxFormWidth = 500;
            ProgressDialog progressDialog = null;
            try
            {
                // A null project or a non-collaboration project returns early; the finally block
                // still restores the width.
                if (project == null || !Utils.IsCollaborationProject(project.ProjectFolderPath))
                    return;

                // A path that is not registered in the given project part is ignored.
                PnPProjectFile projectFile = GetProjectFile(project, projectPart, filePath);
                if (projectFile == null)
                    return;

                // Local existence is captured before any download. Its negation is passed as
                // createFiles, so the service creates the file only when it is absent.
                bool localFileExists = File.Exists(filePath);

                if (!FileExistsOnServer(project, projectPart, filePath))
                {
                    return;
                }

                if (!AvailableForDownload(project, projectFile))
                {
                    return;
                }

                // Downloads when the server copy is newer or when there is no local copy, even if
                // the timestamps alone would not require a download.
                if (RequiresDownload(project, projectFile) || !localFileExists)
                {
                    StringCollection guids = new StringCollection { projectFile.Guid };
                    DocumentServer docServer = project.DocumentService;
                    PnPSyncConflicts syncConflicts;
                    if (showProgress)
                    {
                        // The dialog has two steps for the single file: one message before the
                        // download and one after it.
                        progressDialog = new ProgressDialog(PlantToolsResources.Download_Progress_Header_Single, null, PlantToolsResources.ProgressBar_Comment, null, 2, true);
                        progressDialog.Show(null, true);
                        progressDialog.BringToFront();
                        progressDialog.UpdateProgress(string.Format(PlantToolsResources.Download_Progress_Downloading, filePath.GetEllipsedPath(PlantToolsResources.Download_Progress_Downloading, AcPlant.Project.PlantProject_.ProjectFolderPath)));
                        // The sync conflicts reported by the service are received but not
                        // examined.
                        docServer.DownloadHeadRevision(projectFile.OwnerProject, guids, !localFileExists, null, out syncConflicts);
                        Log.Info("File <" + filePath + "> downloaded");
                        progressDialog.UpdateProgress(string.Format(PlantToolsResources.Download_Progress_Downloaded, filePath.GetEllipsedPath(PlantToolsResources.Download_Progress_Downloaded, AcPlant.Project.PlantProject_.ProjectFolderPath)));
                        progressDialog.Close();
                    }
                    else
                    {
                        docServer.DownloadHeadRevision(projectFile.OwnerProject, guids, !localFileExists, null, out syncConflicts);
                        Log.Info("File <" + filePath + "> downloaded");
                    }
                    
                }
            }
            finally
            {
                // Closes the dialog on paths where an exception skipped the close inside the try
                // block.
                progressDialog?.Close();
                ProgressDialog.MaxFormWidth = maxWidth;
            }
        }

        /// <summary>
        /// This should only be called for multiple files that are all dependent on each other. Downloads them all in one go. Otherwise use the singular single file download.
        /// </summary>
        /// <param name="files"></param>
        public void Download(PnPProjectFile[] files, bool createFiles)
        {
            if (files == null || files.Length == 0)
                return;

            // Every file must share the first file's OwnerProject; otherwise nothing is
            // downloaded. The request goes through the current project's document service.
            if (files.Any(f => f.OwnerProject != files.First().OwnerProject))
                return;

            var documentService = PlantApplication.CurrentProject.DocumentService;
            StringCollection guids = new StringCollection();
            // All guids go into one request, so dependent files arrive together.
            guids.AddRange(files.Select(o => o.Guid).ToArray());
            PnPSyncConflicts syncConflicts;
            documentService.DownloadHeadRevision(files.First().OwnerProject, guids, createFiles, null, out syncConflicts);
        }

        public static void Download(PnPProjectFile file, bool showProgress = false)
        {
            // Reads file.OwnerProject directly, so the file must not be null.
            Download(file.OwnerProject.OwnerPlantProject, file, showProgress);
        }

        public static void Download(Autodesk.ProcessPower.ProjectManager.Project project, PnPProjectFile[] files)
        {
            // The collaboration check uses the owning plant project's folder; files are always
            // created, because createFiles is passed as true.
            if (project == null || !Utils.IsCollaborationProject(project.OwnerPlantProject.ProjectFolderPath))
                return;

            StringCollection guids = new StringCollection();
            foreach (var file in files)
                guids.Add(file.Guid);
            PnPSyncConflicts syncConflicts;
            project.OwnerPlantProject.DocumentService.DownloadHeadRevision(project, guids, true, null, out syncConflicts);
        }

        public void Download(string[] filePaths, bool showProgress = true)
        {
            if (filePaths == null || filePaths.Length == 0)
                return;

            PlantProject project = PlantApplication.CurrentProject;

            if (project == null || !Utils.IsCollaborationProject(project.ProjectFolderPath))
                return;

            int maxWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog.MaxFormWidth = 500;
            ProgressDialog progressDialog = null;
            try
            {
                if (showProgress)
                {
                    string header = filePaths.Length > 1 ? PlantToolsResources.Download_Progress_Header : PlantToolsResources.Download_Progress_Header_Single;
                    // Two progress steps per file, one before and one after each download; for
                    // example, 3 files give 6 steps.
                    progressDialog = new ProgressDialog(header, null, PlantToolsResources.ProgressBar_Comment, null, filePaths.Length * 2, true);
                    progressDialog.Show(null, true);
                    progressDialog.BringToFront();

                    foreach (string filePath in filePaths)
                    {
                        progressDialog.UpdateProgress(string.Format(PlantToolsResources.Download_Progress_Downloading, filePath.GetEllipsedPath(PlantToolsResources.Download_Progress_Downloading, AcPlant.Project.PlantProject_.ProjectFolderPath)));
                        // Each path goes through the single-file overload with progress turned
                        // off, so only this outer dialog is shown.
                        Download(filePath, showProgress: false);
                        Log.Info("File <" + filePath + "> downloaded");
                        progressDialog.UpdateProgress(string.Format(PlantToolsResources.Download_Progress_Downloaded, filePath.GetEllipsedPath(PlantToolsResources.Download_Progress_Downloaded, AcPlant.Project.PlantProject_.ProjectFolderPath)));
                    }
                }
                else
                {
                    foreach (string filePath in filePaths)
                    {
                        Download(filePath, showProgress: false);
                        Log.Info("File <" + filePath + "> downloaded");
                    }
                }

            }
            finally
            {
                progressDialog?.Close();
                ProgressDialog.MaxFormWidth = maxWidth;
            }
        }

        /// <summary>
        /// Combined Add/CheckIn function that determines whether to check the file in or add the file to the server depending on whether the file is already controlled
        /// </summary>
        /// <param name="filePathsOrGuids"></param>
        /// <param name="comment"></param>
        /// <param name="keepCheckedOut"></param>
        public void AddOrCheckIn(string[] filePathsOrGuids, string comment, bool keepCheckedOut)
        {
            AddOrCheckIn(PlantApplication.CurrentProject, filePathsOrGuids, comment, keepCheckedOut);
        }

        public static void AddOrCheckIn(Autodesk.ProcessPower.ProjectManager.PlantProject project, string[] filePathsOrGuids, string comment, bool keepCheckedOut)
        {
            int maxWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog.MaxFormWidth = 500;
            ProgressDialog progressDialog = null;
            try
            {
                // Chooses the plural or the single header from the number of items; each item is
                // given two progress steps.
                string header = filePathsOrGuids.Length > 1 ? PlantToolsResources.CheckIn_Progress_Header : PlantToolsResources.CheckIn_Progress_Header_Single;
                progressDialog = new ProgressDialog(header, null, PlantToolsResources.ProgressBar_Comment, null, filePathsOrGuids.Length * 2, true);
                progressDialog.Show(null, true);
                progressDialog.BringToFront();
                foreach (var item in filePathsOrGuids)
                {
                    progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_Collecting, item.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_Collecting, AcPlant.Project.PlantProject_.ProjectFolderPath)));

                    CreateMiscProjectFile(project, item); // Create a new misc project file if the file does not already exist
                    // Only items present in Misc after the creation step are processed further;
                    // other items show only the collecting message.
                    if (MiscUtils.ExistsInMisc(project, item))
                    {
                        if (!FileExistsOnServer(project, "Misc", item))
                        {
                            // The check-in below runs even when AddFileToServer returns false;
                            // only the log message depends on that result.
                            if (AddFileToServer(project, item, false))
                            {
                                Log.Info("File <" + item + "> added to server");
                            }
                            CheckIn(project, item, comment, keepCheckedOut, "Misc");
                        }
                        else if (File.Exists(item))
                        {
                            // An item already on the server is checked in only when it exists as a
                            // local file path; otherwise it is skipped, though its progress step
                            // still updates.
                            CheckIn(project, item, comment, keepCheckedOut, "Misc");
                        }
                        progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_CheckedIn, item.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_CheckedIn, AcPlant.Project.PlantProject_.ProjectFolderPath)));
                    }
                }
                                    
            }
            finally
            {
                progressDialog?.Close();
                ProgressDialog.MaxFormWidth = maxWidth;
            }
        }

        public void CheckIn(string filePathOrGuid, string comment, bool keepCheckedOut)
        {
            CheckIn(PlantApplication.CurrentProject, filePathOrGuid, comment, keepCheckedOut, "Misc");
        }

        /// <summary>
        /// Version with explicit cleanUpCachedFile flag.
        /// </summary>
        public void CheckIn(string filePathOrGuid, string comment, bool keepCheckedOut, bool cleanUpCachedFile)
        {
            // Passes cleanUpCachedFile through together with the current project and the "Misc"
            // project part.
            CheckIn(PlantApplication.CurrentProject, filePathOrGuid, comment, keepCheckedOut, cleanUpCachedFile, "Misc");
        }

        public void CheckIn(string[] filePathsOrGuids, string comment, bool keepCheckedOut)
        {
            CheckIn(filePathsOrGuids, comment, keepCheckedOut, cleanUpCachedFile: false);
        }

        public void CheckIn(string[] filePathsOrGuids, string comment, bool keepCheckedOut, bool cleanUpCachedFile)
        {
            int maxWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog.MaxFormWidth = 500;
            ProgressDialog progressDialog = null;
            try
            {
                string header = filePathsOrGuids.Length > 1 ? PlantToolsResources.CheckIn_Progress_Header : PlantToolsResources.CheckIn_Progress_Header_Single;
                progressDialog = new ProgressDialog(header, null, PlantToolsResources.ProgressBar_Comment, null, filePathsOrGuids.Length * 2, true);
                progressDialog.Show(null, true);
                progressDialog.BringToFront();
                foreach (var item in filePathsOrGuids)
                {
                    // Items not found in Misc are skipped silently and get no progress updates.
                    if (ExistsInMisc(item))
                    {
                        progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_Collecting, item.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_Collecting, AcPlant.Project.PlantProject_.ProjectFolderPath)));
                        CheckIn(item, comment, keepCheckedOut, cleanUpCachedFile);
                        // The log wording depends on keepCheckedOut.
                        Log.Info("File <" + item + ">" + (keepCheckedOut ? " updated but kept checked out" : " checked in"));
                        progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_CheckedIn, item.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_CheckedIn, AcPlant.Project.PlantProject_.ProjectFolderPath)));
                    }
                }
            }
            finally
            {
                progressDialog?.Close();
                ProgressDialog.MaxFormWidth = maxWidth;
            }
        }

        public void CheckIn(PnPProjectFile[] files, string comment, bool keepCheckedOut)
        {
            CheckIn(files, comment, keepCheckedOut, cleanUpCachedFile: false);
        }

        public void CheckIn(PnPProjectFile[] files, string comment, bool keepCheckedOut, bool cleanUpCachedFile)
        {
            // A null array returns early; an empty array still goes to the service and to the
            // event.
            if (files == null) return;

            PnPSyncConflicts syncConflicts;
            // All files are checked in with a single service call; no collaboration-project check
            // is made here.
            PlantApplication.CurrentProject.DocumentService.CheckIn(files, comment, keepCheckedOut, null, null, out syncConflicts);
            // The event reports CheckOut when the files stay checked out and CheckIn otherwise;
            // cached-file cleanup runs only after the event.
            CollaborationFileModeEvent.RaiseCollaborationFileModeChange(files, keepCheckedOut ? CollaborationMode.CheckOut : CollaborationMode.CheckIn);
            if (cleanUpCachedFile)
            {
                foreach (var file in files)
                {
                    CleanUpCachedFile(file);
                }
            }
        }

        public static void CheckIn(PnPProjectFile file, string comment = "", bool keepCheckedOut = false)
        {
            CheckIn(file, comment, keepCheckedOut, cleanUpCachedFile: false);
        }

        public static void CheckIn(PnPProjectFile file, string comment, bool keepCheckedOut, bool cleanUpCachedFile)
        {
            // A non-collaboration project returns before the server call, the event and the
            // cleanup.
            if (!IsCollaborationProjectStatic()) return;

            PnPSyncConflicts syncConflicts;
            PlantApplication.CurrentProject.DocumentService.CheckIn(file: file, comment: comment, keepCheckedOut: keepCheckedOut, syncHandler: null, projectFileAssociations: null, syncConflicts: out syncConflicts);
            CollaborationFileModeEvent.RaiseCollaborationFileModeChange(file, keepCheckedOut ? CollaborationMode.CheckOut : CollaborationMode.CheckIn);
            if (cleanUpCachedFile)
            {
                CleanUpCachedFile(file);
            }
        }

        public static void CheckOut(PnPProjectFile file, string comment = "")
        {
            if (!IsCollaborationProjectStatic()) return;

            if (file == null) return; // New items may have null files

            if (IsFileCheckedOutByMe(file))
                return;

            PnPSyncConflicts syncConflicts;
            // createReadOnly is passed as true, and the event is raised only after the check-out
            // call returns.
            PlantApplication.CurrentProject.DocumentService.CheckOut(file: file, comment: comment, createReadOnly: true, syncHandler: null, syncConflicts: out syncConflicts);
            CollaborationFileModeEvent.RaiseCollaborationFileModeChange(file, CollaborationMode.CheckOut);
        }

        public void CheckOut(string filePathOrGuid, string comment)
        {
            CheckOut(PlantApplication.CurrentProject, filePathOrGuid, comment, "Misc");
        }

        public static void CheckOut(PlantProject project, string filePathOrGuid, string comment, string projectPart = "Misc")
        {
            // Looks the file up in the named project part by path or guid.
            PnPProjectFile projectFile = GetProjectFile(project, projectPart, filePathOrGuid);

            if (projectFile == null)
                return; // not a collab project file or folder; Entity not found

            // This test uses the one-argument overload, which asks the current project's document
            // service rather than the project passed in.
            if (IsFileCheckedOutByMe(projectFile))
                return; // already checked out by me

            PnPSyncConflicts syncConflicts;
            project.DocumentService.CheckOut(file: projectFile, comment: comment, createReadOnly: true, syncHandler: null, syncConflicts: out syncConflicts);
            CollaborationFileModeEvent.RaiseCollaborationFileModeChange(projectFile, CollaborationMode.CheckOut);
        }

        public void CheckOutMultipleFiles(List<string> filePathOrGuids, string comment)
        {
            if (filePathOrGuids == null || filePathOrGuids.Count == 0)
                return;

            var project = PlantApplication.CurrentProject;

            foreach (var filePathOrGuid in filePathOrGuids)
            {
                // Each item is resolved through MiscUtils and checked out on its own; unresolved
                // items and items already checked out are skipped without stopping the loop.
                var projectFile = MiscUtils.GetMiscProjectFile(project, filePathOrGuid);

                if (projectFile == null || IsFileCheckedOutByMe(projectFile))
                    continue;

                PnPSyncConflicts syncConflicts;
                project.DocumentService.CheckOut(file: projectFile, comment: comment, createReadOnly: true, syncHandler: null, syncConflicts: out syncConflicts);
                CollaborationFileModeEvent.RaiseCollaborationFileModeChange(projectFile, CollaborationMode.CheckOut);
            }
        }

        public bool IsMarkForUndoCheckOut(string filePathOrGuid)
        {
            // Matches the exact string only, so a path and the guid of the same file are separate
            // entries.
            if (_markedForUndoCheckOutFiles.Contains(filePathOrGuid))
                return true;

            return false;
        }

        public void MarkForUndoCheckOut(string filePathOrGuid)
        {
            // The contains test stops duplicates from being added to the list.
            if (!_markedForUndoCheckOutFiles.Contains(filePathOrGuid))
                _markedForUndoCheckOutFiles.Add(filePathOrGuid);
        }

        public void RemoveMarkForUndoCheckOut(string filePathOrGuid)
        {
            // Removing an unmarked item does nothing.
            if (_markedForUndoCheckOutFiles.Contains(filePathOrGuid))
                _markedForUndoCheckOutFiles.Remove(filePathOrGuid);
        }

        public void UndoCheckOut(string filePathOrGuid)
        {
            // Calls the two-argument overload with false as the second argument.
            UndoCheckOut(filePathOrGuid, false);
        }
    }
}
