using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.DataObjects;
using System.IO;
using System.Linq;
using FenroNor.PlantToolsCommon;
using System.Collections.Generic;
using PlantInstance = Autodesk.ProcessPower.PlantInstance;


#if _N2016_
#else
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.DataLinksManager;

#endif


namespace FenroNor.PlantProjectCollaboration
{
    public partial class CollaborationUtils : ICollaborationUtils
    {
        #region Methods

        /// <summary>
        /// Returns the drawing-database rows that can no longer be reached from a
        /// root document. A row is reachable if it has no PnPParentGuid or if
        /// another reachable row references it via PnPDrawingGuid as its
        /// PnPParentGuid; everything else is an orphan.
        /// </summary>
        private static List<PnPRow> FindOrphanedMiscRows(PnPTable drawingsTable)
        {
            List<PnPRow> rows = drawingsTable.Select().ToList();

            // index the rows below a root document by their parent GUID
            Dictionary<string, List<PnPRow>> childrenByParentGuid = new Dictionary<string, List<PnPRow>>(
                System.StringComparer.OrdinalIgnoreCase);
            Queue<PnPRow> reachableQueue = new Queue<PnPRow>();
            foreach (PnPRow row in rows)
            {
                string parentGuid = GetRowValueAsString(row, "PnPParentGuid");
                if (string.IsNullOrEmpty(parentGuid))
                {
                    reachableQueue.Enqueue(row);  // root document
                }
                else
                {
                    if (!childrenByParentGuid.TryGetValue(parentGuid, out List<PnPRow> children))
                    {
                        children = new List<PnPRow>();
                        childrenByParentGuid[parentGuid] = children;
                    }

                    children.Add(row);
                }
            }

            // walk down from the root documents along the PnPDrawingGuid <-> PnPParentGuid links
            HashSet<PnPRow> reachableRows = new HashSet<PnPRow>();
            while (reachableQueue.Count > 0)
            {
                PnPRow row = reachableQueue.Dequeue();
                if (!reachableRows.Add(row)) continue;

                string drawingGuid = GetRowValueAsString(row, "PnPDrawingGuid");
                if (!string.IsNullOrEmpty(drawingGuid) && childrenByParentGuid.TryGetValue(drawingGuid, out List<PnPRow> children))
                {
                    foreach (PnPRow child in children)
                    {
                        reachableQueue.Enqueue(child);
                    }
                }
            }

            return rows.Where(row => !reachableRows.Contains(row)).ToList();
        }

        /// <summary>
        /// Removes the given drawing rows from the misc database. Rows with a
        /// project item are removed as project items - in a collaboration project
        /// also on the document server; all other rows are removed as database rows.
        /// </summary>
        private static void RemoveMiscRows(MiscProject miscProject, PnPDatabase miscDb, PnPTable drawingsTable, List<PnPRow> rowsToRemove,
            out int removedViaProjectItem, out int removedViaTableRow, out int removedOnServer, out int serverRemovalFailures)
        {
            removedViaProjectItem = 0;
            removedViaTableRow = 0;
            removedOnServer = 0;
            serverRemovalFailures = 0;

            DocumentServer documentServer = IsCollaborationProjectStatic() ? PlantInstance.PlantApplication.CurrentProject.DocumentService : null;

            List<PnPRow> rowsWithoutProjectItem = new List<PnPRow>();
            foreach (PnPRow row in rowsToRemove)
            {
                string description = DescribeMiscRow(row);
                bool viaProjectItem = false;
                try
                {
                    string drawingGuid = GetRowValueAsString(row, "PnPDrawingGuid");
                    PnPProjectItem projectItem = string.IsNullOrEmpty(drawingGuid) ? null : miscProject.FindProjectItem(drawingGuid);
                    if (projectItem != null)
                    {
                        if (documentServer != null)
                        {
                            try
                            {
                                documentServer.RemoveProjectItem(projectItem, false);
                                removedOnServer++;
                                if (projectItem is PnPProjectFolder)
                                {
                                    CollaborationFileModeEvent.RaiseCollaborationFileModeChange(projectItem.Guid, CollaborationMode.Remove);
                                }

                                Log.Info($"RemoveOrphanedMiscEntries: removed {description} on the document server.");
                            }
                            catch (System.Exception ex)
                            {
                                serverRemovalFailures++;
                                Log.Warn($"RemoveOrphanedMiscEntries: document server removal of {description} failed: {ex.Message}");
                            }
                        }

                        viaProjectItem = miscProject.RemoveProjectItem(drawingGuid);
                    }
                }
                catch (System.Exception ex)  // last resort: database row only
                {
                    Log.Warn($"RemoveOrphanedMiscEntries: removing {description} as a project item failed, falling back to the database row: {ex.Message}");
                }

                if (viaProjectItem)
                {
                    removedViaProjectItem++;
                    Log.Info($"RemoveOrphanedMiscEntries: removed {description} as a project item.");
                }
                else
                {
                    rowsWithoutProjectItem.Add(row);
                }
            }

            if (rowsWithoutProjectItem.Count == 0)
            {
                return;
            }

            miscDb.BeginEdits();
            foreach (PnPRow row in rowsWithoutProjectItem)
            {
                Log.Info($"RemoveOrphanedMiscEntries: removing {DescribeMiscRow(row)} as a database row.");
                drawingsTable.Rows.Remove(row);
            }

            miscDb.EndEdits();
            miscDb.AcceptChanges();
            removedViaTableRow = rowsWithoutProjectItem.Count;
        }

        /// <summary>
        /// Human-readable description of a misc database row (type, name and
        /// relative path), used in dialogs and log messages.
        /// </summary>
        private static string DescribeMiscRow(PnPRow row)
        {
            string type = GetRowValueAsString(row, "PnPType");
            string name = GetRowValueAsString(row, "Dwg Name");
            string path = GetRowValueAsString(row, "PnPRelativePath");
            if (string.IsNullOrEmpty(path))
            {
                path = GetRowValueAsString(row, "Path");
            }

            return $"<{type}> <{name}> ({path})";
        }

        private static string GetRowValueAsString(PnPRow row, string columnName)
        {
            object value = row[columnName];
            return value == null || value == System.DBNull.Value ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Recovery for checked-out Misc files: undoes the server-side check-out
        /// of every Misc file that is still checked out. Shows a dialog with the
        /// name and the checked-out-by user per file and lets the user undo or
        /// skip each check-out.
        /// </summary>
        public static void UndoCheckOutMiscFiles()
        {
            try
            {
                if (!IsCollaborationProjectStatic())
                {
                    GenericDialog.ShowInfo(1453, "Undo Check-out of Misc Files",
                        "The current project is not a collaboration project - there are no server-side check-outs.");
                    return;
                }

                PlantProject project = PlantInstance.PlantApplication.CurrentProject;
                MiscProject miscProject = MiscUtils.GetMiscPart(project);
                PnPTable drawingsTable = miscProject?.DataLinksManager.GetPnPDatabase()?.Tables["PnPDrawings"];
                if (drawingsTable == null)
                {
                    GenericDialog.ShowInfo(1453, "Undo Check-out of Misc Files",
                        "No project with a Misc database is open.");
                    return;
                }

                List<PnPProjectFile> checkedOutFiles = new List<PnPProjectFile>();
                List<string> checkedOutByUsers = new List<string>();
                foreach (PnPRow row in drawingsTable.Select())
                {
                    if (!string.Equals(GetRowValueAsString(row, "PnPType"), "MISC", System.StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    string drawingGuid = GetRowValueAsString(row, "PnPDrawingGuid");
                    PnPProjectFile miscFile = string.IsNullOrEmpty(drawingGuid) ? null : miscProject.FindProjectItem(drawingGuid) as PnPProjectFile;
                    if (miscFile == null) continue;

                    string checkedOutBy = GetCheckedOutByUser(miscFile);
                    if (string.IsNullOrEmpty(checkedOutBy)) continue;

                    checkedOutFiles.Add(miscFile);
                    checkedOutByUsers.Add(checkedOutBy);
                    Log.Info($"UndoCheckOutMiscFiles: <{miscFile.RelativeFileName}> is checked out by <{checkedOutBy}>.");
                }

                if (checkedOutFiles.Count == 0)
                {
                    Log.Info("UndoCheckOutMiscFiles: no checked-out Misc files found.");
                    GenericDialog.ShowInfo(1453, "Undo Check-out of Misc Files",
                        "No Misc file of this project is checked out.");
                    return;
                }

                DocumentServer documentService = project.DocumentService;
                int undone = 0;
                int skipped = 0;
                int failed = 0;
                for (int i = 0; i < checkedOutFiles.Count; i++)
                {
                    PnPProjectFile miscFile = checkedOutFiles[i];
                    string checkedOutBy = checkedOutByUsers[i];
                    string question = miscFile.RelativeFileName + "\nChecked out by: " + checkedOutBy;
                    string warning = "Undoing the check-out discards this user's pending edit state on the server. Only do this for check-outs that are genuinely stuck.";
                    string dialogContent = string.Join("|",
                        new List<string>
                        {
                            question,
                            warning
                        });

                    Dictionary<GenericDialogButtonKey, string> labels = null;
                    GenericDialog.ChangeButtonText(GenericDialogButtonKey.Button1, "&Undo check-out", ref labels);
                    GenericDialog.ChangeButtonText(GenericDialogButtonKey.Button2, "&Skip", ref labels);
                    GenericDialogResult answer = GenericDialog.ShowYNQuestion(1454, 650, null,
                        $"Undo Check-out of Misc Files ({i + 1}/{checkedOutFiles.Count})",
                        dialogContent, false, labels);
                    if (answer.DlgResult != System.Windows.Forms.DialogResult.Yes)
                    {
                        skipped++;
                        Log.Info($"UndoCheckOutMiscFiles: skipped <{miscFile.RelativeFileName}> (checked out by <{checkedOutBy}>).");
                        continue;
                    }

                    try
                    {
                        documentService.UndoCheckOut(miscFile, null, out _, true);
                        undone++;
                        Log.Info($"UndoCheckOutMiscFiles: undid the check-out of <{miscFile.RelativeFileName}> (was checked out by <{checkedOutBy}>).");
                    }
                    catch (System.Exception ex)
                    {
                        failed++;
                        Log.Warn($"UndoCheckOutMiscFiles: undo check-out of <{miscFile.RelativeFileName}> failed: {ex.Message}");
                    }
                }

                string summary = $"Check-outs undone: {undone}, skipped: {skipped}, failed: {failed}.";
                Log.Info("UndoCheckOutMiscFiles: " + summary);
                if (failed > 0)
                {
                    GenericDialog.ShowWarning(1455, "Undo Check-out of Misc Files",
                        summary + "\nSee the PlantTools log for details.",
                        false);
                }
                else
                {
                    GenericDialog.ShowInfo(1455, "Undo Check-out of Misc Files", summary);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("UndoCheckOutMiscFiles: failed", ex);
                GenericDialog.ShowError(1456, "Undo Check-out of Misc Files", ex.Message, ex);
            }
        }

        public static string GetResolvedFilePath(PnPProjectFile pfile)
        {
            bool isCollaborationProject = !IsDefaultProject(pfile.OwnerProject);

            DocumentServer documentService = pfile.OwnerProject.OwnerPlantProject.DocumentService;
            if (isCollaborationProject)
            {
                return documentService.LocalResolvedFilePath(pfile);
            }
            else
            {
                return pfile.ResolvedFilePath;
            }
        }

        public static string GetResolvedFolderPath(PnPProjectFolder pnpProjectFolder)
        {
            return pnpProjectFolder.OwnerProject.GetLocalResolvedFolderPath(pnpProjectFolder);
        }


        public static PnPProjectDrawing FindDrawingByAbsolutePath(Project prj, string absoluteFilePath)
        {
            PnPProjectDrawing result = null;
            if (IsDefaultProject())
            {
                result = prj.GetDwgFileByName(absoluteFilePath) as PnPProjectDrawing;
            }
            else
            {
                string projectFolderAbsolutePath = Path.GetDirectoryName(prj.ProjectXmlFile);
                int startIndex = System.Math.Min(projectFolderAbsolutePath.Length + 1, absoluteFilePath.Length);
                string path = absoluteFilePath.Substring(startIndex);
                result = prj.FindProjectFileByPath(path) as PnPProjectDrawing;
            }


            return result;
        }

        #region Dialogs

        public void ShowCannotCheckedOutSettingsDialog(string filename, string checkedOutByUser)
        {
            string dialogTitle = PlantToolsResources.SettingsCannotBeCheckedOut_Main;
            string dialogContentLine0 = string.Format(
                PlantToolsResources.SettingsCannotBeCheckedOut_Content0,
                filename,
                checkedOutByUser);
            string dialogContentLine1 = PlantToolsResources.SettingsCannotBeCheckedOut_Content1;
            string groupContent = string.Join(System.Environment.NewLine, new List<string>
            {
                dialogContentLine0,
                dialogContentLine1
            });

            string dialogContent = string.Join("|", new List<string>
            {
                groupContent
            });

            bool showDoNotShowAgain = true;

            GenericDialog.ShowInfo(1249, null, dialogTitle, dialogContent, showDoNotShowAgain);
        }

        public void ShowCannotCheckOutDialog(string filename, string checkedOutByUser)
        {
            string dialogTitle = PlantToolsResources.PlantCloud_Dialog_CannotCheckOut_Main;
            string dialogContentLine0 = PlantToolsResources.PlantCloud_Dialog_CannotCheckOut_Line0;
            string dialogContentLine1 = filename + " - <b>" + checkedOutByUser + "</b>";
            string vwGroup = string.Join(System.Environment.NewLine, new List<string>
            {
                dialogContentLine0,
                dialogContentLine1
            });

            string dialogVwGroup2 = string.Format(
                PlantToolsResources.PlantCloud_Dialog_CannotCheckOut_Content,
                filename,
                checkedOutByUser);

            string dialogContent = string.Join("|", new List<string>
            {
                vwGroup,
                dialogVwGroup2
            });

            GenericDialog.ShowInfo(1193,
                null, dialogTitle, dialogContent);

        }

        public void ShowCannotCheckOutDialogNPO(string filename, string checkedOutByUser)
        {
            string dialogTitle = PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Main;
            string dialogContentLine0 = string.Format(
                PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Line0,
                filename,
                checkedOutByUser);
            string dialogContentLine1 = PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Line1;
            string groupContent = string.Join(System.Environment.NewLine, new List<string>
            {
                dialogContentLine0,
                dialogContentLine1
            });

            string dialogContent = string.Join("|", new List<string>
            {
                groupContent
            });

            GenericDialog.ShowInfo(1206,
                null, dialogTitle, dialogContent);
        }

        public void ShowCannotCheckOutDialogNPOXml(string filename, string checkedOutByUser)
        {
            if (!_doNotShowAgain001265Flag)
            {
                string dialogTitle = PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOXml_Main;
                string dialogContentLine0 = string.Format(
                    PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOXml_Content,
                    filename,
                    checkedOutByUser);
                string dialogContentLine1 = PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOXml_Details;
                string all = string.Join("|", new List<string>
                {
                    dialogContentLine0,
                    dialogContentLine1
                });

                bool showDoNotShowAgain = true;
                _doNotShowAgain001265Flag = GenericDialog.ShowInfo(1265,
                    null, dialogTitle, all, showDoNotShowAgain).DoNotShowAgainFlag;
            }
        }
        public void ShowCannotCheckOutDialogNPOSameUser(string filename)
        {
            string dialogTitle = PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Main;
            string dialogContentLine0 = string.Format(
                PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOSameUser_Line0,
                filename);
            string dialogContentLine1 = PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOSameUser_Line1;
            string groupContent = string.Join(System.Environment.NewLine, new List<string>
            {
                dialogContentLine0,
                dialogContentLine1
            });

            string dialogContent = string.Join("|", new List<string>
            {
                groupContent
            });

            GenericDialog.ShowInfo(1207,
                null, dialogTitle, dialogContent);
        }

        private static void ShowCannotCheckOutDrawingDialog(string filename, string checkedOutByUser)
        {
            string dialogTitle = PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Main;
            string dialogContentLine0 = string.Format(
            PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Line0,
            filename,
            checkedOutByUser);

            string dialogContentLine1 = PlantToolsResources.CannotCheckOutTryLater_Content;
            string groupContent = string.Join(System.Environment.NewLine, new List<string>
            {
                dialogContentLine0,
                dialogContentLine1
            });

            string dialogContent = string.Join("|", new List<string>
            {
                groupContent
            });

            GenericDialog.ShowInfo(
                1245, null, dialogTitle, dialogContent);
        }
        #endregion

        /// <summary>
        /// Checks out a drawing file in the database and server
        /// </summary>
        public static bool CheckOutDrawing(PnPProjectFile dwg, bool showWarningDialog = true, System.Action<string, string> dialog = null)
        {
            if (IsFileCheckedOutByMe(dwg)) return true;
            else if (AvailableForCheckOut(dwg))
            {
                CheckOut(dwg, "");
                return true;
            }

            string user = GetCheckedOutByUser(dwg);

            if (!showWarningDialog) return false;

            if (dialog == null)
            {
                ShowCannotCheckOutDrawingDialog(dwg.Title, user);
            }
            else
            {
                dialog?.Invoke(dwg.Title, user);
            }

            return false;
        }

        #endregion

        #region ICollaborationUtils

        public void Start(AutoCADVersion autoCADVersion)
        {
            
        }

        public void Close() { }


        public DocFileInfo GetDocFileInfo(string filePathOrGuid)
        {
            PlantProject prj = PlantInstance.PlantApplication.CurrentProject;

            if (!this.IsCollaborationProject())
            {
                return new DocFileInfo();
            }

            PnPProjectFile pFile =
                  MiscUtils.GetMiscProjectFile(prj, filePathOrGuid);

            if (pFile == null)
            {
                return new DocFileInfo();
            }

            DocFile docFile = prj.DocumentService.GetDocFile(pFile);

            if(docFile == null)
            {
                return new DocFileInfo();
            }

            DocFileInfo docFileInfo = new DocFileInfo()
            {
                CheckedOut = docFile.CheckedOut,
                CheckedOutTime = docFile.CheckedOutTime?.FormatDateTimeByCurrentCulture(true, true) ?? string.Empty,
                CheckOutMachine = docFile.CheckOutMachine ?? string.Empty,                
                CheckedInTime = docFile.CheckedInTime.FormatDateTimeByCurrentCulture(true, true),
                CheckedInBy = docFile.CheckedInBy ?? string.Empty,
                CheckedOutBy = docFile.CheckedOutBy ?? string.Empty
            };

            

            return docFileInfo;
        }

        /// <summary>
        /// Moves the loose .pt files of the current project into PlantTools.zip,
        /// then removes the migrated files and the emptied folders from the
        /// server and from disk.
        /// </summary>
        public void MigrateToZip()
        {
            PlantProject project = PlantInstance.PlantApplication.CurrentProject;
            if (project == null)
            {
                return;
            }

            ReportMigrationProgress(PlantToolsResources.ZipMigration_Phase_DownloadingData, 0, 0, null);
            Log.Info("MigrateToZip: downloading project data from the server...");
            DownloadMiscFiles(project);

            PTZipFileManager zipManager = new PTZipFileManager(project.ProjectFolderPath);
            string[] ptFiles = zipManager.CollectPTFiles();

            ReportMigrationProgress(PlantToolsResources.ZipMigration_Phase_UpdatingZip, 0, 0, null);
            Log.Info($"MigrateToZip: updating PlantTools.zip with {ptFiles.Length} file(s)...");
            string zipFilePath = zipManager.GetZipFilePath();
            bool filesInZip;
            if (MiscUtils.ExistsInMisc(project, zipFilePath))
            {
                filesInZip = AddMissingFilePathsToZip(zipManager);
            }
            else
            {
                zipManager.CreateZipFile();
                CreateProjectFile(zipFilePath);
                AddFileToServer(project, zipFilePath, false);
                filesInZip = true;
            }

            if (!filesInZip)
            {
                Log.Error("MigrateToZip: aborted before removing the loose files, because they are not in PlantTools.zip. The project stays un-migrated.");
                return;
            }

            Log.Info($"MigrateToZip: removing {ptFiles.Length} migrated file(s) from the server...");
            HashSet<string> filesKeptOnServer = new HashSet<string>(
                this.RemoveFilesFromServer(ptFiles, new System.Action<int, int, string>((current, total, name) =>
                {
                    ReportMigrationProgress(PlantToolsResources.ZipMigration_Phase_RemovingFiles, current, total, name);
                    Log.Info($"MigrateToZip: removing file {current}/{total} from server: {name}");
                })),
                System.StringComparer.OrdinalIgnoreCase);
            if (filesKeptOnServer.Count > 0)
            {
                Log.Warn($"MigrateToZip: {filesKeptOnServer.Count} of {ptFiles.Length} migrated file(s) stayed on the server and keep their loose copy on disk; the project stays partly un-migrated and the migration is offered again on the next open.");
            }

            List<string> emptyFolders = new List<string>();
            List<string> leftoverFiles = new List<string>();
            HashSet<string> visitedFolders = new HashSet<string>();
            int deleteFailures = 0;
            foreach (string ptFile in ptFiles)
            {
                if (filesKeptOnServer.Contains(ptFile)) continue;

                string folder = Path.GetDirectoryName(ptFile);
                if (!PTZipFileManager.TryDeleteFileClearingReadOnly(ptFile, "migrated file"))
                {
                    deleteFailures++;
                }

                emptyFolders.AddRange(CollectEmptyFolders(project, folder, leftoverFiles, visitedFolders));
            }

            if (deleteFailures > 0)
            {
                Log.Warn($"MigrateToZip: {deleteFailures} of {ptFiles.Length} migrated file(s) could not be deleted from disk; their content is inside PlantTools.zip, the loose copies stay behind.");
            }

            emptyFolders = emptyFolders.Distinct().ToList();
            leftoverFiles = leftoverFiles.Distinct().ToList();
            this.RemoveFilesFromServer(leftoverFiles.ToArray());

            int folderCount = emptyFolders.Count;
            if (folderCount > 0)
            {
                Log.Info($"MigrateToZip: removing {folderCount} empty folder(s) from the server...");
            }

            int folderIndex = 0;
            foreach (string folder in emptyFolders)
            {
                folderIndex++;
                string folderName = Path.GetFileName(folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                ReportMigrationProgress(PlantToolsResources.ZipMigration_Phase_CleaningFolders, folderIndex, folderCount, folderName);
                Log.Info($"MigrateToZip: removing folder {folderIndex}/{folderCount}: {folderName}");
                RemoveEmptyFolderFromDatabase(project, folder);
            }

            foreach (string folder in emptyFolders)
            {
                DeleteBakFilesOnDisk(folder);
                if (Directory.Exists(folder) && IsDirectoryEmpty(folder))
                {
                    try
                    {
                        Directory.Delete(folder);
                    }
                    catch (System.Exception ex)
                    {
                        Log.Warn("Could not delete empty directory " + folder + ": " + ex.Message);
                    }
                }
            }

            zipManager.SweepLeftoverBackupsAndEmptyFolders(
                bakPath => this.RemoveFilesFromServer(new string[] { bakPath }),
                folderPath => RemoveEmptyFolderFromDatabase(project, folderPath));

            string setupFilePath = Path.Combine(project.ProjectFolderPath, "ACPlantTools", "PlantToolsSetup.xml");
            if (zipManager.FileExists(setupFilePath) && SettingsManager.Instance.OpenZipFile())
            {
                try
                {
                    zipManager.RemoveFileFromZip(setupFilePath, false);
                }
                finally
                {
                    SettingsManager.Instance.CloseZipFile();
                }
            }
        }

        /// <summary>
        /// Passes the progress of the migration to the CLI console, if one listens.
        /// </summary>
        private static void ReportMigrationProgress(string phase, int current = 0, int total = 0, string name = null)
        {
            System.Action<string> progressHandler = CloudCliConsole.CliProgressHandler;
            if (progressHandler == null)
            {
                return;
            }

            string progressText = new CloudCliProgress()
            {
                Phase = phase,
                Current = current,
                Total = total,
                Name = name
            }.ToDisplayText();
            progressHandler.Invoke(progressText);
        }

        /// <summary>
        /// Returns true if the server database of the collaboration project holds
        /// PlantTools files that belong into the zip and are not deleted.
        /// </summary>
        public bool HasPTFilesOnServer()
        {
            PlantProject project = PlantInstance.PlantApplication.CurrentProject;
            if (project == null || !this.IsCollaborationProject())
            {
                return false;
            }

            try
            {
                DownloadMiscDatabase(project);
                return ServerHasPTFiles(project);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                return false;
            }
        }

        private static void DownloadMiscDatabase(PlantProject project)
        {
            DocumentServer service = project.DocumentService;

            // make sure the session is signed in
            string signInUrl = service.SignInUrl;
            DocLogIn logIn = service.LogIn();
            if (!service.SignedIn)
            {
                service.SignIn(logIn, signInUrl);
            }

            foreach (Project prj in project.ProjectParts)
            {
                if (prj.PartName != "Misc")
                    continue;

                service.DownloadHeadRevision(prj, false, false, null, out PnPSyncConflicts conflicts);
                prj.ClearCache();
            }
        }

        private static bool ServerHasPTFiles(PlantProject project)
        {
            PTZipFileManager zipManager = new PTZipFileManager(project.ProjectFolderPath);
            DocumentServer service = project.DocumentService;
            foreach (Project prj in project.ProjectParts)
            {
                if (prj.PartName != "Misc")
                    continue;

                foreach (PnPProjectFile pfile in prj.ProjectFiles)
                {
                    string filePath = pfile.AbsoluteFileName;
                    if (zipManager.IsPathInZip(filePath) && PTZipFileManager.IsPTFile(filePath) && !service.IsHeadRevisionDeleted(pfile))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

    }


}
