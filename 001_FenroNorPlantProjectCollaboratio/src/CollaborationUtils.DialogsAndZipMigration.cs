/*
 * Holds the collaboration helpers for Plant projects. An interactive command lists Misc files
 * checked out on the server and undoes the chosen check-outs. Other helpers resolve local file and
 * folder paths, show check-out conflict dialogs, check out drawings and read check-out data. A
 * migration moves PlantTools XML files into PlantTools.zip on the server. It runs in a fixed
 * order: download the Misc files, make sure the zip holds every file, remove the files from the
 * server, delete the local copies, remove the now-empty folders and their backup files from the
 * server and then from disk, and finally drop the setup XML from the zip.
 */
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using SettingsManager = FenroNor.PlantProjectConfig.SettingsManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.PlantInstance;
using log4net;

namespace FenroNor.PlantProjectCollaboration
{
    /// <summary>
    /// Implementation of the ICollaborationUtils interface.
    /// </summary>
    public partial class CollaborationUtils : ICollaborationUtils
    {
        #region Undo Check-out of Misc Files
        /// <summary>
        /// Lists the checked-out Misc files of the current collaboration project and
        /// undoes the check-out of the selected ones on the server.
        /// Undoing the check-out discards the user's pending edit state on the server.
        /// </summary>
        public static void UndoCheckOutMiscFiles()
        {
            // The outer catch logs any unexpected exception and shows it in an error dialog, so
            // the command never throws to its caller. Failures of a single undo are caught
            // separately inside the loop.
            try
            {
                // A project that is not a collaboration project has no server-side check-outs, so
                // the command stops after an info dialog.
                if (!IsCollaborationProjectStatic())
                {
                    GenericDialog.ShowInfo(1453,
                        "Undo Check-out of Misc Files",
                        "The current project is not a collaboration project - there are no server-side check-outs.");
                    return;
                }

                PlantProject project = PlantApplication.CurrentProject;
                MiscProject miscPart = MiscUtils.GetMiscPart(project);
                // If the Misc part or its database is missing, the null-conditional chain yields
                // null, which is reported as no open Misc database.
                PnPTable miscDrawings = ((Project)miscPart)?.DataLinksManager.GetPnPDatabase()?.Tables["PnPDrawings"];
                if (miscDrawings == null)
                {
                    GenericDialog.ShowInfo(1453,
                        "Undo Check-out of Misc Files",
                        "No project with a Misc database is open.");
                    return;
                }

                // These two lists stay index-aligned: the user at index i holds the check-out of
                // the file at index i. The dialogs show the owner as read during this scan.
                var checkedOutFiles = new List<PnPProjectFile>();
                var checkedOutUsers = new List<string>();
                // Select() with no filter returns every row of PnPDrawings.
                foreach (PnPRow row in miscDrawings.Select())
                {
                    // Only rows whose PnPType equals MISC, ignoring case, are considered. Other
                    // drawing types are skipped.
                    if (!string.Equals(GetRowValueAsString(row, "PnPType"), "MISC",
                        StringComparison.OrdinalIgnoreCase))
                        continue;
                    string drawingGuid = GetRowValueAsString(row, "PnPDrawingGuid");
                    // A row with an empty GUID, or with a GUID that does not resolve to a
                    // PnPProjectFile, is skipped.
                    var pnpFile = string.IsNullOrEmpty(drawingGuid)
                        ? null
                        : ((Project)miscPart).FindProjectItem(drawingGuid) as PnPProjectFile;
                    if (pnpFile == null)
                        continue;
                    string checkedOutBy = GetCheckedOutByUser(pnpFile);
                    // An empty owner name means the file is not checked out, so it is not offered.
                    if (string.IsNullOrEmpty(checkedOutBy))
                        continue;
                    checkedOutFiles.Add(pnpFile);
                    checkedOutUsers.Add(checkedOutBy);
                    Log.Info($"UndoCheckOutMiscFiles: <{pnpFile.RelativeFileName}> is checked out by <{checkedOutBy}>.");
                }

                if (checkedOutFiles.Count == 0)
                {
                    Log.Info("UndoCheckOutMiscFiles: no checked-out Misc files found.");
                    GenericDialog.ShowInfo(1453,
                        "Undo Check-out of Misc Files",
                        "No Misc file of this project is checked out.");
                    return;
                }

                var documentServer = project.DocumentService;
                int undone = 0;
                int failed = 0;
                int skipped = 0;
                // Asks one question per file. With three checked-out files the titles end in
                // (1/3), (2/3) and (3/3).
                for (int i = 0; i < checkedOutFiles.Count; i++)
                {
                    PnPProjectFile pnpFile = checkedOutFiles[i];
                    string checkedOutBy = checkedOutUsers[i];
                    string question = $"{pnpFile.RelativeFileName}\nChecked out by: {checkedOutBy}";
                    string details = "Undoing the check-out discards this user's pending edit state on the server. " +
                                     "Only do this for check-outs that are genuinely stuck.";
                    // The pipe joins the question and the warning into the same multi-part text
                    // that the other GenericDialog calls in this file build.
                    string text = string.Join("|", new List<string> { question, details });
                    // Starts as null and is passed by ref to both ChangeButtonText calls, so both
                    // relabelled buttons end up in the one dictionary handed to the dialog.
                    Dictionary<GenericDialogButtonKey, string> dynamicTexts = null;
                    GenericDialog.ChangeButtonText(GenericDialogButtonKey.Yes, "&Undo check-out", ref dynamicTexts);
                    GenericDialog.ChangeButtonText(GenericDialogButtonKey.No, "&Skip", ref dynamicTexts);
                    var result = GenericDialog.ShowYNQuestion(
                        1454,
                        (short)650,
                        null,
                        $"{"Undo Check-out of Misc Files"} ({i + 1}/{checkedOutFiles.Count})",
                        text,
                        false,
                        dynamicTexts);
                    // Any answer other than Yes, including closing the dialog, counts as skipped,
                    // and the server is not touched for that file.
                    if (result.DlgResult != DialogResult.Yes)
                    {
                        skipped++;
                        Log.Info($"UndoCheckOutMiscFiles: skipped <{pnpFile.RelativeFileName}> (checked out by <{checkedOutBy}>).");
                        continue;
                    }
                    // A failure here is caught per file, so one failing undo does not stop the
                    // remaining files; it only raises the failed count.
                    try
                    {
                        // The conflict list returned by the server is discarded.
                        documentServer.UndoCheckOut(pnpFile, null, out PnPSyncConflicts _, true);
                        undone++;
                        Log.Info($"UndoCheckOutMiscFiles: undid the check-out of <{pnpFile.RelativeFileName}> (was checked out by <{checkedOutBy}>).");
                    }
                    catch (Exception ex)
                    {
                        failed++;
                        Log.Warn($"UndoCheckOutMiscFiles: undo check-out of <{pnpFile.RelativeFileName}> failed: {ex.Message}");
                    }
                }

                string summary = $"Check-outs undone: {undone}, skipped: {skipped}, failed: {failed}.";
                Log.Info($"UndoCheckOutMiscFiles: {summary}");
                // Any failure turns the summary into a warning. For example, 2 undone, 1 skipped
                // and 0 failed shows an info dialog reading "Check-outs undone: 2, skipped: 1,
                // failed: 0."
                if (failed > 0)
                    GenericDialog.ShowWarning(1455,
                        "Undo Check-out of Misc Files", $"{summary}\nSee the PlantTools log for details.", false);
                else
                    GenericDialog.ShowInfo(1455,
                        "Undo Check-out of Misc Files", summary);
            }
            catch (Exception ex)
            {
                Log.Error("UndoCheckOutMiscFiles: failed", ex);
                GenericDialog.ShowError(1456,
                    "Undo Check-out of Misc Files", ex.Message, ex);
            }
        }
        #endregion

        /// <summary>
        /// Plant projects are copied and moved to a project folder
        /// this can lead to the pnpFile.ResolvedFilePath to returns wrong values,
        /// as the pnpFile location is a references to another project.
        /// This function detects the issue and return the correct file path for drawings and xrefs of another project.
        /// </summary>
        /// <param name="pfile"></param>
        /// <returns></returns>
        public static string GetResolvedFilePath(PnPProjectFile pfile)
        {
            // A default project returns ResolvedFilePath unchanged. A collaboration project asks
            // the document service for the local path instead.
            bool isCollaborationProj = !IsDefaultProject(pfile.OwnerProject);
            var documentService = pfile.OwnerProject.OwnerPlantProject.DocumentService;
            if (!isCollaborationProj)
                return pfile.ResolvedFilePath;

            return documentService.LocalResolvedFilePath(pfile);
        }

        /// <summary>
        /// Get the resolved folder path on the local machine.
        /// </summary>
        /// <param name="pnpProjectFolder"></param>
        /// <returns></returns>
        public static string GetResolvedFolderPath(PnPProjectFolder pnpProjectFolder)
        {
            // Delegates to the owning project, which maps the folder record to its folder on the
            // local disk.
            return pnpProjectFolder.OwnerProject.GetLocalResolvedFolderPath(pnpProjectFolder);
        }

        /// <summary>
        /// Find a drawing (PnPProjectDrawing) inside the plant project specified by the absolute file path.
        /// </summary>
        /// <param name="prj">The project to search inside.</param>
        /// <param name="absoluteFilePath">The absolute system file path of the drawing.</param>
        /// <returns>(File) content of the project item or null if not found.</returns>
        public static PnPProjectDrawing FindDrawingByAbsolutePath(Project prj, string absoluteFilePath)
        {
            PnPProjectDrawing pfile;
            if (!IsDefaultProject())
            {
                // Example: for a project XML at C:\P\Project.xml the folder is C:\P (length 4), so
                // cutting starts at index 5. C:\P\Dwg\A.dwg becomes Dwg\A.dwg. Math.Min stops
                // Substring from running past the end of a shorter path, which then gives an empty
                // string.
                string prjFileFolder = Path.GetDirectoryName(prj.ProjectXmlFile);
                int sNum = Math.Min(prjFileFolder.Length + 1, absoluteFilePath.Length);
                // the path relative to the project folder is looked up
                string relPrjFileName = absoluteFilePath.Substring(sNum);
                // Only the length of the folder prefix is cut off; the prefix text itself is not
                // compared. The "as" cast returns null for items that are not drawings.
                pfile = prj.FindProjectFileByPath(relPrjFileName) as PnPProjectDrawing;
            }
            else
            {
                // In a default project the drawing is looked up by the full path through
                // GetDwgFileByName.
                pfile = prj.GetDwgFileByName(absoluteFilePath);
            }
            return pfile;
        }

        #region ICollaborationUtils Members

        /// <summary>
        /// See base class.
        /// </summary>
        /// <param name="filename">name of the fileh</param>
        /// <param name="checkedOutByUser">Username from PTServer, i.e. cloud account username</param>
        public void ShowCannotCheckedOutSettingsDialog(string filename, string checkedOutByUser)
        {
            // The formatted line with file and user and the fixed second line are joined by a
            // newline into a single dialog section.
            string message = PlantToolsResources.SettingsCannotBeCheckedOut_Main;
            var line1 = string.Format(PlantToolsResources.SettingsCannotBeCheckedOut_Content0,
                filename,
                checkedOutByUser);
            string line2 = PlantToolsResources.SettingsCannotBeCheckedOut_Content1;
            string fullMessage = string.Join(Environment.NewLine, new List<string> { line1, line2 });
            string text = string.Join("|", new List<string> { fullMessage });
            // Passing true offers the do-not-show-again option. Here the dialog result is ignored,
            // unlike the NPOXml variant.
            const bool doNotShowAgain = true;
            GenericDialog.ShowInfo(1249, null, message, text, doNotShowAgain);
        }

        /// <summary>
        /// See base class.
        /// </summary>
        /// <param name="filename">name of the fileh</param>
        /// <param name="checkedOutByUser">Username from PTServer, i.e. cloud account username</param>
        public void ShowCannotCheckOutDialog(string filename, string checkedOutByUser)
        {
            string message = PlantToolsResources.PlantCloud_Dialog_CannotCheckOut_Main;
            string line1 = PlantToolsResources.PlantCloud_Dialog_CannotCheckOut_Line0;
            // The user name is wrapped in bold tags inside the dialog text, after the file name.
            string line3 = $"{filename} - <b>{checkedOutByUser}</b>";
            string fullMessage1 = string.Join(Environment.NewLine, new List<string> { line1, line3 });
            string line2 = string.Format(PlantToolsResources.PlantCloud_Dialog_CannotCheckOut_Content,
                filename,
                checkedOutByUser);
            // Two sections: the file and owner block, then the formatted explanation.
            string text = string.Join("|", new List<string> { fullMessage1, line2 });
            GenericDialog.ShowInfo(1193, null, message, text);
        }
        
        public void ShowCannotCheckOutDialogNPO(string filename, string checkedOutByUser)
        {
            // Uses the NPO resources, and the formatted first line names both the file and the
            // user holding it.
            string message = PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Main;
            string line3 = string.Format(PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Line0,
            filename,
            checkedOutByUser);
            string line4 = PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Line1;
            string fullMessage1 = string.Join(Environment.NewLine, new List<string> { line3, line4});
            string text = string.Join("|", new List<string> { fullMessage1 });
            GenericDialog.ShowInfo(1206, null, message, text);
        }

        public void ShowCannotCheckOutDialogNPOXml(string filename, string checkedOutByUser)
        {
            // The instance field remembers the do-not-show-again choice for dialog 1265. Once it
            // is set, later calls on this instance show nothing.
            if (!_doNotShowAgain001265Flag)
            {
                string line1 = PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOXml_Main;
                string line2 = string.Format(PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOXml_Content, filename, checkedOutByUser);
                string line3 = PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOXml_Details;
                const bool doNotShowAgain = true;
                string text = string.Join("|", new List<string> { line2, line3 });
                // The dialog's DoNotShowAgainFlag is written back, so a ticked box suppresses
                // every later call.
                _doNotShowAgain001265Flag = GenericDialog.ShowInfo(1265, null, line1, text, doNotShowAgain).DoNotShowAgainFlag;
            }
        }

        public void ShowCannotCheckOutDialogNPOSameUser(string filename)
        {
            // The same-user variant names only the file, because the blocking check-out belongs to
            // the current user.
            string message = PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Main;
            string line3 = string.Format(PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOSameUser_Line0, filename);
            string line4 = PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOSameUser_Line1;
            string fullMessage1 = string.Join(Environment.NewLine, new List<string> { line3, line4 });
            string text = string.Join("|", new List<string> { fullMessage1 });
            GenericDialog.ShowInfo(1207, null, message, text);
        }

        private static void ShowCannotCheckOutDrawingDialog(string filename, string checkedOutByUser)
        {
            // Reuses the NPO heading and first line but ends with a try-later message.
            // CheckOutDrawing shows it when no custom dialog is given.
            string message = PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Main;
            string line3 = string.Format(PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Line0,
                filename,
                checkedOutByUser);
            string line4 = PlantToolsResources.CannotCheckOutTryLater_Content;
            string fullMessage1 = string.Join(Environment.NewLine, new List<string> { line3, line4 });
            string text = string.Join("|", new List<string> { fullMessage1 });
            GenericDialog.ShowInfo(1245, null, message, text);
        }

        public static bool CheckOutDrawing(PnPProjectFile dwg,
            bool showWarningDialog = true, 
            Action<string, string> dialog = null)
        {
            // Steps run in order: a file already checked out by this user returns true with no
            // server call. An available file is checked out with an empty string argument.
            // Otherwise the owner is looked up and false is returned.
            if (IsFileCheckedOutByMe(dwg)) return true;

            if (AvailableForCheckOut(dwg))
            {
                CheckOut(dwg, "");
                return true;
            }

            // The owner is read before the showWarningDialog check, so the lookup happens even
            // when no dialog follows.
            string checkedOutByUser = GetCheckedOutByUser(dwg);
            if (!showWarningDialog) return false;

            // A caller-supplied callback replaces the default dialog and receives the drawing
            // title and the owner name.
            if (dialog == null)
            {
                ShowCannotCheckOutDrawingDialog(dwg.Title, checkedOutByUser);
            }
            else
            {
                dialog(dwg.Title, checkedOutByUser);
            }

            return false;
        }

        /// <summary>
        /// Empty: this implementation does no start-up work.
        /// </summary>
        public void Start(AutoCADVersion autoCADVersion)
        {
        }

        /// <summary>
        /// Empty: this implementation does no shutdown work.
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// Retrieves information about a doc file.
        /// </summary>
        /// <param name="filePathOrGuid"></param>
        /// <returns></returns>
        public DocFileInfo GetDocFileInfo(string filePathOrGuid)
        {
            PlantProject prj = PlantApplication.CurrentProject;            
            // Returns a DocFileInfo with no values set when the project is not a collaboration
            // project, the Misc file is unknown, or the server has no DocFile for it.
            if (!IsCollaborationProject())
                return new DocFileInfo();
            PnPProjectFile miscPnPFile = MiscUtils.GetMiscProjectFile(prj, filePathOrGuid);
            if (miscPnPFile == null)
                return new DocFileInfo();                
            DocFile docFile = prj.DocumentService.GetDocFile(miscPnPFile);
            if (docFile == null)
                return new DocFileInfo();
            var result = new DocFileInfo
            {
                CheckedOutTime = docFile.CheckedOutTime.HasValue
                    ? StringUtils.FormatDateTimeByCurrentCulture(docFile.CheckedOutTime.Value, true, true)
                    : string.Empty,
                CheckOutMachine = docFile.CheckOutMachine ?? string.Empty,
                CheckedInTime = StringUtils.FormatDateTimeByCurrentCulture(docFile.CheckedInTime, true, true),
                CheckedInBy = docFile.CheckedInBy ?? string.Empty,
                CheckedOutBy = docFile.CheckedOutBy ?? string.Empty
            };
            return result;
        }

        /// <summary>
        /// Migrates all PlantTools XML files of the current project to PlantTools.zip.
        /// The files are collected from the server, added to PlantTools.zip on the server,
        /// removed from the server, and their local copies are deleted.
        /// </summary>
        public void MigrateToZip()
        {
            PlantProject project = PlantApplication.CurrentProject;
            // With no open project the migration does nothing.
            if (project == null) return;

            ReportMigrationProgress(PlantToolsResources.ZipMigration_Phase_DownloadingData);
            Log.Info("MigrateToZip: downloading project data from the server...");

            // Get all PT files from the server.
            DownloadMiscFiles(project);
            var zipManager = new PTZipFileManager(project.ProjectFolderPath);
            // This array drives both the removal from the server and the deletion of the local
            // copies below.
            string[] files = zipManager.CollectPTFiles();
            ReportMigrationProgress(PlantToolsResources.ZipMigration_Phase_UpdatingZip);
            Log.Info($"MigrateToZip: updating PlantTools.zip with {files.Length} file(s)...");

            // Add each file to the zip file on the server,
            // then remove each file from the server.
            string serverZipPath = zipManager.GetZipFilePath();
            bool zipLocallyCommitted;
            // If the zip is already tracked in the Misc database, only the missing files are
            // added. Otherwise the zip is created locally and added to the server.
            if (MiscUtils.ExistsInMisc(project, serverZipPath))
            {
                // The zip is already tracked on the server: add the missing XMLs to it.
                zipLocallyCommitted = AddMissingFilePathsToZip(zipManager);
            }
            else
            {
                // The zip is not in the server database yet: create it locally and
                // add it to the server.
                zipManager.CreateZipFile();
                CreateProjectFile(serverZipPath);
                AddFileToServer(project, serverZipPath, false);
                // A freshly created zip counts as committed only when no XML file is missing from it.
                zipLocallyCommitted = zipManager.GetFilesMissingInZip().Length == 0;
            }
            if (!zipLocallyCommitted)
            {
                // The files are not safely inside the zip, so they must not be removed
                // from the server or from the disk.
                Log.Error("MigrateToZip: aborted before removing the loose files, because they are not in PlantTools.zip. The project stays un-migrated.");
                return;
            }
            // Find out which migrated files stayed on the server, because
            // only the others may delete their local copy afterwards.
            Log.Info($"MigrateToZip: removing {files.Length} migrated file(s) from the server...");
            // RemoveFilesFromServer returns the files that stayed on the server. The set compares
            // paths ignoring case, so a change in letter case does not mark a file as removed. The
            // callback reports progress for each file.
            var filesStillOnServer = new HashSet<string>(
                RemoveFilesFromServer(files, (current, total, name) =>
                {
                    ReportMigrationProgress(PlantToolsResources.ZipMigration_Phase_RemovingFiles, current, total, name);
                    Log.Info($"MigrateToZip: removing file {current}/{total} from server: {name}");
                }),
                StringComparer.OrdinalIgnoreCase);
            if (filesStillOnServer.Count > 0)
                Log.Warn($"MigrateToZip: {filesStillOnServer.Count} of {files.Length} migrated file(s) stayed on the server and keep their loose copy on disk; the project stays partly un-migrated and the migration is offered again on the next open.");
            
            List<string> emptyFolders = new List<string>();
            List<string> bakFilePathsForFinalRemoval = new List<string>();
            var collectedFolderGuids = new HashSet<string>();
            int keptMigratedFiles = 0;
            // Only files that left the server are deleted locally and have their folders checked
            // for cleanup.
            foreach (string file in files)
            {
                // A file that stayed on the server keeps its loose copy on disk.
                if (!filesStillOnServer.Contains(file))
                {
                    string folderPath = Path.GetDirectoryName(file);
                    // A false result means the file stayed on disk. It is counted for the warning
                    // below, and its folder is still passed on for checking.
                    if (!PTZipFileManager.TryDeleteFileClearingReadOnly(file, "migrated file"))
                        keptMigratedFiles++;

                    // Collect empty folders for later removal
                    emptyFolders.AddRange(CollectEmptyFolders(project, folderPath, bakFilePathsForFinalRemoval, collectedFolderGuids));
                }
            }
            if (keptMigratedFiles > 0)
                Log.Warn($"MigrateToZip: {keptMigratedFiles} of {files.Length} migrated file(s) could not be deleted from disk; their content is inside PlantTools.zip, the loose copies stay behind.");

            // Several files in one folder, and the upward recursion, collect the same paths
            // repeatedly, so duplicates are removed before any removal.
            emptyFolders = emptyFolders.Distinct().ToList();
            bakFilePathsForFinalRemoval = bakFilePathsForFinalRemoval.Distinct().ToList();

            // Backup files inside the collected folders are removed from the server before their
            // folders are removed from the database.
            RemoveFilesFromServer(bakFilePathsForFinalRemoval.ToArray());

            int totalEmpty = emptyFolders.Count;
            if (totalEmpty > 0)
                Log.Info($"MigrateToZip: removing {totalEmpty} empty folder(s) from the server...");
            int folderIndex = 0;
            foreach (string folderPath in emptyFolders)
            {
                folderIndex++;
                // Trimming trailing separators keeps the name from coming out empty, so C:\P\Sub\
                // reports "Sub".
                string folderName = Path.GetFileName(folderPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                ReportMigrationProgress(PlantToolsResources.ZipMigration_Phase_CleaningFolders, folderIndex, totalEmpty, folderName);
                Log.Info($"MigrateToZip: removing folder {folderIndex}/{totalEmpty}: {folderName}");
                RemoveEmptyFolderFromDatabase(project, folderPath);
            }

            // The disk pass runs only after every database removal has finished.
            foreach (string folderPath in emptyFolders)
            {
                // Backup files are deleted first because they would otherwise keep the directory
                // non-empty.
                DeleteBakFilesOnDisk(folderPath);
                // Only a directory that is empty on disk is deleted. Directory.Delete without
                // recursion throws on a non-empty directory, and that case is logged as a warning.
                if (Directory.Exists(folderPath) && IsDirectoryEmpty(folderPath))
                {
                    try
                    {
                        Directory.Delete(folderPath);
                    }
                    catch (Exception ex)
                    {
                        Log.Warn("Could not delete empty directory " + folderPath + ": " + ex.Message);
                    }
                }
            }

            // Leftover '.bak' files and the now empty folders left behind are cleaned up afterwards.
            zipManager.SweepLeftoverBackupsAndEmptyFolders(
                bakPath => RemoveFilesFromServer(new[] { bakPath }),
                folderPath => RemoveEmptyFolderFromDatabase(project, folderPath));

            // The PlantToolsSetup.xml is dropped again after the migration, so that the
            // project has no stale setup content left in PlantTools.zip.
            string setupXml = Path.Combine(project.ProjectFolderPath, "ACPlantTools", "PlantToolsSetup.xml");
            // The && short-circuits, so the zip is opened only when the setup file is in it, and
            // CloseZipFile runs only after a successful OpenZipFile.
            if (zipManager.FileExists(setupXml) && SettingsManager.Instance.OpenZipFile())
            {
                try
                {
                    zipManager.RemoveFileFromZip(setupXml, false);
                }
                finally
                {
                    SettingsManager.Instance.CloseZipFile();
                }
            }
        }

        /// <summary>Pushes the current migration phase to the CLI progress indicator - a no-op in the GUI.</summary>
        private static void ReportMigrationProgress(string phase, int current = 0, int total = 0, string name = null)
        {
            // The handler is read once into a local, so the null check and the call use the same
            // delegate. Without a handler the call does nothing.
            Action<string> reporter = CloudCliConsole.CliProgressHandler;
            if (reporter != null)
                reporter(new CloudCliProgress { Phase = phase, Current = current, Total = total, Name = name }.ToDisplayText());
        }

        /// <summary>
        /// Returns whether the collaboration project still has PlantTools XML files,
        /// which MigrateToZip has to move into PlantTools.zip.
        /// </summary>
        public bool HasPTFilesOnServer()
        {
            PlantProject project = PlantApplication.CurrentProject;
            // With no project or no collaboration project there is nothing to migrate.
            if (project == null || !IsCollaborationProject())
                return false;
            try
            {
                // The Misc database is downloaded first so that the check below sees the server's
                // head revision. Any exception is logged and reported as false, meaning nothing to
                // migrate.
                DownloadMiscDatabase(project);
                return ServerHasPTFiles(project);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                return false;
            }
        }

        private static void DownloadMiscDatabase(PlantProject project)
        {
            var documentServer = project.DocumentService;
            string url = documentServer.SignInUrl;
            // LogIn runs every time; SignIn follows only when the server reports no active
            // session.
            DocLogIn docln = documentServer.LogIn();
            if (!documentServer.SignedIn)
            {
                documentServer.SignIn(docln, url);
            }

            // The Misc database holds the project file records.
            foreach (Project pp in project.ProjectParts)
            {
                // The Misc part is matched by the exact, case-sensitive name "Misc".
                if (pp.PartName == "Misc")
                {
                    documentServer.DownloadHeadRevision(pp, false, false, null, out PnPSyncConflicts _);
                    // The cache is cleared so that later reads of ProjectFiles reflect the
                    // downloaded database.
                    pp.ClearCache();
                }
            }
        }

        private static bool ServerHasPTFiles(PlantProject project)
        {
            var manager = new PTZipFileManager(project.ProjectFolderPath);
            var documentServer = project.DocumentService;
            foreach (Project pp in project.ProjectParts)
            {
                if (pp.PartName == "Misc")
                {
                    foreach (PnPProjectFile pnpProjectFile in pp.ProjectFiles)
                    {
                        string file = pnpProjectFile.AbsoluteFileName;
                        // A file counts only if its path falls under the zip's scope, it is a PT
                        // file, and its head revision is not deleted. The first match returns
                        // true.
                        if (manager.IsPathInZip(file) && PTZipFileManager.IsPTFile(file) && !documentServer.IsHeadRevisionDeleted(pnpProjectFile))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks out the PlantTools.zip on the server and adds all missing PlantTools XML files.
        /// This is how files are added to the PlantTools.zip on the server.
        /// </summary>
        private static bool AddMissingFilePathsToZip(PTZipFileManager manager)
        {
            // With nothing missing the zip already holds every file and success is returned
            // without opening it.
            string[] missingFiles = manager.GetFilesMissingInZip();
            if (missingFiles.Length == 0)
                return true;

            // Only report success when the copies really ended up inside the zip,
            // otherwise the migration would delete the source files.
            if (!SettingsManager.Instance.OpenZipFile())
            {
                Log.Error($"MigrateToZip: PlantTools.zip is not available for check-out; {missingFiles.Length} file(s) were NOT migrated and are kept on disk.");
                return false;
            }

            bool committed = false;
            try
            {
                manager.AddMissingFilesToZip(missingFiles);
                // zip content was modified -> the PTServer needs to be informed
                SettingsManager.Instance.NotifyZipContentModified();
                committed = true;
            }
            catch (Exception ex)
            {
                Log.Error($"MigrateToZip: writing {missingFiles.Length} file(s) into PlantTools.zip failed; they are kept on disk. {ex.Message}", ex);
            }
            finally
            {
                // The zip is closed whether or not the write succeeded.
                SettingsManager.Instance.CloseZipFile();
            }

            if (!committed)
                return false;

            // After closing, the zip is queried again. Success is reported only if no file is
            // still missing.
            string[] stillMissing = manager.GetFilesMissingInZip();
            if (stillMissing.Length != 0)
            {
                Log.Error($"MigrateToZip: {stillMissing.Length} of {missingFiles.Length} file(s) are still missing from PlantTools.zip after the check-in; they are kept on disk.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects empty folders that should be removed after migration.
        /// </summary>
        private List<string> CollectEmptyFolders(PlantProject project, string folderPath, List<string> bakFilePaths, HashSet<string> collectedFolderGuids)
        {
            var emptyFolders = new List<string>();
            
            // The upward walk stops at an empty path, at the project root, at a path with no
            // folder record, or at a folder holding anything besides backups and already collected
            // sub-folders.
            if (string.IsNullOrEmpty(folderPath))
                return emptyFolders;
            
            string projectFolderPath = project.ProjectFolderPath;
            // The root check uses plain, case-sensitive string equality with no path
            // normalization.
            if (folderPath == projectFolderPath)
                return emptyFolders;

            var projectFolder = GetProjectFolder(project, folderPath);
            if (projectFolder == null)
                return emptyFolders;

            if (!TryGetRemovableFolderBakFiles(projectFolder, collectedFolderGuids, out List<string> folderBakFiles))
                return emptyFolders;

            // The folder's backup files are queued for removal from the server along with the
            // folder.
            bakFilePaths.AddRange(folderBakFiles);
            emptyFolders.Add(folderPath);
            // The GUID is recorded so that the parent's check accepts this folder as a removable
            // child.
            collectedFolderGuids.Add(projectFolder.Guid);

            // Recursively check parent folders
            string parentFolderPath = Path.GetDirectoryName(folderPath);
            // Example: a file in P\ACPlantTools\Sub collects Sub. Its parent ACPlantTools follows
            // if it holds only backups and Sub, and the walk ends at P.
            emptyFolders.AddRange(CollectEmptyFolders(project, parentFolderPath, bakFilePaths, collectedFolderGuids));
            return emptyFolders;
        }

        /// <summary>
        /// Removes an empty folder from the database.
        /// </summary>
        private void RemoveEmptyFolderFromDatabase(PlantProject project, string folderPath)
        {
            if (project == null || string.IsNullOrEmpty(folderPath))
                return;
            
            // A path with no folder record in the project is ignored.
            var projectFolder = GetProjectFolder(project, folderPath);
            if (projectFolder == null)
                return;
            
            var documentServer = project.DocumentService;
            var docFolder = documentServer.GetDocFolder(projectFolder);
            // The server-side removal runs only when the server knows the folder. The local Misc
            // part record is removed in either case.
            if (docFolder != null)
            {
                documentServer.RemoveProjectItem(projectFolder);
            }

            project.ProjectParts["Misc"].RemoveProjectItem(projectFolder.Guid);
        }

        /// <summary>
        /// Checks whether a folder can be removed after migration. Only cached backup files
        /// and already collected sub folders are allowed inside.
        /// </summary>
        private bool TryGetRemovableFolderBakFiles(PnPProjectFolder projectFolder, HashSet<string> collectedFolderGuids, out List<string> bakFilePaths)
        {
            // The out list is always non-null and is cleared on every false result, so callers
            // never receive a partial list.
            bakFilePaths = new List<string>();
            if (projectFolder == null)
                return false;

            try
            {
                List<PnPProjectItem> children = projectFolder.Children;
                // A folder with no children is removable with no backup files to remove.
                if (children == null || children.Count == 0)
                    return true;

                foreach (PnPProjectItem child in children)
                {
                    if (child is PnPProjectFolder childFolder)
                    {
                        // A sub-folder already collected earlier is treated as going away with
                        // this folder.
                        if (collectedFolderGuids.Contains(childFolder.Guid))
                            continue;

                        bakFilePaths.Clear();
                        return false;
                    }

                    // Any child that is not a project file, or any file that is not a backup,
                    // makes the folder non-removable.
                    if (!(child is PnPProjectFile pnpFile) || !PTZipFileManager.IsBackupFile(pnpFile.Name))
                    {
                        bakFilePaths.Clear();
                        return false;
                    }

                    bakFilePaths.Add(pnpFile.AbsoluteFileName);
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("Error checking if folder is empty in database: " + ex.Message, ex);
                bakFilePaths.Clear();
                return false;
            }
        }

        private static bool IsDirectoryEmpty(string path)
        {
            try
            {
                // Any() stops at the first entry. An exception, such as a missing path or denied
                // access, returns false, which keeps the directory.
                return !Directory.EnumerateFileSystemEntries(path).Any();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Top-level .bak files are cached backups accompanying loose files. Since the
        /// referenced source files no longer exist, the backups become part of the removable path.
        /// </summary>
        private static void DeleteBakFilesOnDisk(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath) || !Directory.Exists(folderPath))
                return;

            // Only the top level is scanned. ToList materialises the matches before any deletion.
            foreach (string bakPath in Directory.EnumerateFiles(folderPath, "*", SearchOption.TopDirectoryOnly)
                .Where(PTZipFileManager.IsBackupFile)
                .ToList())
            {
                try
                {
                    FileAttributes attributes = File.GetAttributes(bakPath);
                    // The ReadOnly attribute is cleared first because File.Delete throws on
                    // read-only files. A failed delete is only logged and the next file is tried.
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        File.SetAttributes(bakPath, attributes & ~FileAttributes.ReadOnly);
                    File.Delete(bakPath);
                }
                catch (Exception ex)
                {
                    Log.Warn("Could not delete backup file " + bakPath + ": " + ex.Message);
                }
            }
        }
        #endregion
    }
}
