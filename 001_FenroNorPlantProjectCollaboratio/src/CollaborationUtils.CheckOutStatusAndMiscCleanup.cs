/*
 * Walks Plant project folder trees to collect files, answers whether a project file is checked out
 * on the collaboration document server, checks out a single file behind a progress dialog, and
 * cleans up Misc database entries. The check-out queries form a chain of overloads: a file object
 * or a path is resolved to a project part and a drawing, and the drawing's DocFile on the owning
 * project's document service supplies the CheckedOut flag. The cleanup methods work on the Misc
 * part of the current project, and in collaboration projects they remove items on the document
 * server as well as locally. RemoveOrphanedMiscEntries scans for unreachable rows, asks the user,
 * removes them, and then scans again to report what is left.
 */
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.P360.Data;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PlantInstance = Autodesk.ProcessPower.PlantInstance;


namespace FenroNor.PlantProjectCollaboration
{
    public partial class CollaborationUtils : ICollaborationUtils
    {
        /// <summary>
        /// Recursively gathers the files under folder that pass the folderPath filter, and also
        /// fills pnpProjectItemList with the subfolders that pass the same filter. Each recursion
        /// level gets its own item list, which is merged upward afterwards, so the caller's list
        /// ends up holding matching folders from every depth. When isRelatedFiles is true the path
        /// filter is skipped and every file and subfolder is taken, except a folder whose path
        /// equals folderPath.
        /// </summary>
        public static List<PnPProjectFile> GetFilesInFolder(PnPProjectFolder folder, string folderPath, List<PnPProjectItem> pnpProjectItemList, bool isRelatedFiles)
        {
            List<PnPProjectFile> pnpProjectFileList = new List<PnPProjectFile>();
            foreach (var child in folder.Children)
            {
                if (child is PnPProjectFile)
                {
                    PnPProjectFile pnpFolder = child as PnPProjectFile;
                    // Files are kept only when StringUtils.StartsWithFolder accepts their resolved
                    // path against folderPath, unless isRelatedFiles bypasses the check.
                    if (isRelatedFiles || StringUtils.StartsWithFolder(pnpFolder.ResolvedFilePath, folderPath, StringComparison.CurrentCultureIgnoreCase))
                    {
                        pnpProjectFileList.Add(pnpFolder);
                    }
                }
                else if (child is PnPProjectFolder)
                {
                    PnPProjectFolder pnpFolder = child as PnPProjectFolder;
                    List<PnPProjectItem> pnpProjectItemList2 = new List<PnPProjectItem>();
                    // The recursion runs before this folder's own path test, so a subfolder that
                    // is itself outside folderPath is still searched and matching files deeper
                    // down are not lost.
                    List<PnPProjectFile> tempFileList = GetFilesInFolder(pnpFolder, folderPath, pnpProjectItemList2, isRelatedFiles);

                    string curFolder = pnpFolder.ResolvedFolderPath;
                    if (isRelatedFiles || StringUtils.StartsWithFolder(curFolder, folderPath, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The folder equal to folderPath is the starting point itself and is kept
                        // out of the item list, so only folders below it are reported.
                        if (!StringUtils.EqualWithFolder(curFolder, folderPath))
                        {
                            pnpProjectItemList.Add(pnpFolder);
                        }
                    }

                    if (tempFileList != null && tempFileList.Count > 0)
                    {
                        // Merges the subtree's files but skips any whose RowGuid is already in the
                        // list, so a file reached twice appears once.
                        pnpProjectFileList.AddRange(tempFileList.Where(x => pnpProjectFileList.FirstOrDefault(y => y.RowGuid == x.RowGuid) == null).ToList());
                    }

                    if (pnpProjectItemList2 != null && pnpProjectItemList2.Count > 0)
                    {
                        // Applies the same RowGuid de-duplication to the folders collected by the
                        // recursive call before they join the caller's list.
                        pnpProjectItemList.AddRange(pnpProjectItemList2.Where(x => pnpProjectItemList.FirstOrDefault(y => y.RowGuid == x.RowGuid) == null).ToList());
                    }
                }                
            }

            return pnpProjectFileList;
        }

        /// <summary>
        /// Unfiltered variant that returns every file at any depth under folder, in child order,
        /// with no de-duplication and no folder list.
        /// </summary>
        public static List<PnPProjectFile> GetFilesInFolder(PnPProjectFolder folder)
        {
            List<PnPProjectFile> pnpProjectFileList = new List<PnPProjectFile>();
            foreach (var child in folder.Children)
            {
                if (child is PnPProjectFile)
                {
                    PnPProjectFile pnpFolder = child as PnPProjectFile;
                    pnpProjectFileList.Add(pnpFolder);
                }
                else if (child is PnPProjectFolder)
                {
                    var tempFileList = GetFilesInFolder(child as PnPProjectFolder);
                    if (tempFileList != null && tempFileList.Count > 0)
                    {
                        pnpProjectFileList.AddRange(tempFileList);
                    }
                }
            }

            return pnpProjectFileList;
        }

        /// <summary>
        /// Resolves against the application's current project.
        /// </summary>
        public static bool IsFileCheckedOut(PnPProjectFile projectFile)
        {
            return IsFileCheckedOut(PlantInstance.PlantApplication.CurrentProject, projectFile);
        }

        /// <summary>
        /// Makes sure a document server session exists and then refreshes the part named Misc from
        /// the server. Sign-in happens only when the service is not already signed in. The
        /// notification subscription and the project settings fetch both run before any download.
        /// For the Misc part the head revision is fetched first and then all of its project files
        /// are downloaded.
        /// </summary>
        private static void DownloadMiscFiles(PlantProject project)
        {
            DocumentServer ds = project.DocumentService;
            string url = ds.SignInUrl;
            DocLogIn logIn = ds.LogIn();
            if (!ds.SignedIn)
            {
                ds.SignIn(logIn, url);
            }

            ds.SubscribePubnub();
            project.GetSettingsFromDocumentServer(null);
            
            foreach (var projectPart in project.ProjectParts)
            {
                if (projectPart.PartName == "Misc")
                {
                    PnPSyncConflicts syncConflicts;
                    ds.DownloadHeadRevision(projectPart, false, false, null, out syncConflicts);
                    // The cache is cleared after the head revision download and before
                    // ProjectFiles is copied, so the file list is read after the refresh.
                    projectPart.ClearCache();
                    List<PnPProjectFile> fileList = new List<PnPProjectFile>(projectPart.ProjectFiles);
                    // Hands over a copy of the part's files as an array, so the download works on
                    // a snapshot of the list.
                    Download(projectPart, fileList.ToArray());
                }
            }
        }

        private static bool IsFileCheckedOut(PlantProject project, PnPProjectFile projectFile)
        {
            // A null file counts as checked out. Otherwise the query goes to the file's own
            // OwnerProject part, not to the PlantProject argument.
            if (projectFile == null)
            {
                return true;
            }

            return IsFileCheckedOut(projectFile.OwnerProject, projectFile);
        }

        private static bool IsFileCheckedOut(Project project, PnPProjectFile projectFile)
        {
            // This overload also returns true for a null file. For a real file, the local resolved
            // path is computed and looked up again by name through the path overload, which
            // recognizes only drawings.
            if (projectFile == null)
            {
                return true;
            }

            string filePath = projectFile.OwnerProject.GetLocalResolvedFilePath(projectFile);
            return IsFileCheckedOut(project, filePath);
        }
        public static bool IsFileCheckedOut(string filePath)
        {
            // Blank or whitespace paths return false at once. The loop then asks each part of the
            // current project for filePath and stops at the first part that knows it. If no part
            // knows the path, project stays null and the next call returns false, so unknown files
            // count as not checked out.
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            Project project = null;
            foreach (var curProject in PlantInstance.PlantApplication.CurrentProject.ProjectParts)
            {
                PnPProjectFile projectFile = curProject.FindProjectFileByPath(filePath);
                if (projectFile != null)
                {
                    project = curProject;
                    break;
                }
            }

            return IsFileCheckedOut(project, filePath);
        }

        public static bool IsFileCheckedOut(Project project, string filePath)
        {
            // Only a path that GetDwgFileByName resolves to a drawing can be reported as checked
            // out. Any other path, a null project or a blank path yields false.
            if (project == null || string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            PnPProjectDrawing projectFile = project.GetDwgFileByName(filePath);
            if (projectFile != null)
            {
                return IsFileCheckedOut(project, projectFile);
            }
            return false;
        }

        public static bool IsFileCheckedOut(Project project, PnPProjectDrawing dwg)
        {
            if (project == null || dwg == null)
            {
                return false;
            }

            // CheckedOut is read from the DocFile that the owning PlantProject's document service
            // holds for the drawing. With no document service, or no DocFile for the drawing, the
            // result is false.
            var docFile = project.OwnerPlantProject.DocumentService?.GetDocFile(dwg);
            return docFile != null && docFile.CheckedOut;
        }

        /// <summary>
        /// Checks whether a target file may be overwritten by "Get New Drawing" or "Load Viewport Data".
        /// The file may be overwritten if it is the one checked out by the current user or if it is a new,
        /// not yet registered drawing which is being generated in place.
        /// </summary>
        public static bool IsFileCheckedOutOrNew(Project project, string filePath)
        {
            if (project == null || string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            PnPProjectDrawing projectFile = project.GetDwgFileByName(filePath);
            if (projectFile == null)
            {
                // No project file object exists yet - the target is a brand new drawing, there is nothing to conflict with
                Log.Info("File <" + filePath + "> is not registered in project part <" + project.PartName + "> - treated as a new drawing");
                return true;
            }

            // Because of the null-conditional, a missing document service also gives a null
            // DocFile, which takes the new-drawing branch below and returns true. IsFileCheckedOut
            // returns false in that case.
            DocFile docFile = project.OwnerPlantProject.DocumentService?.GetDocFile(projectFile);
            if (docFile == null)
            {
                // The file object exists from a previous get but does not exist on the document server (yet) - it is a new drawing in progress
                Log.Info("File <" + filePath + "> does not exist on the document server - treated as a new drawing");
                return true;
            }

            // Only a file known to the server reaches this point, and it may be overwritten only
            // while it is checked out.
            return docFile.CheckedOut;
        }

        /// <summary>
        /// Returns true when the caller may go on and edit filePath: the project is not a
        /// collaboration project, the file is not part of Misc, the current user already has it
        /// checked out, or the check-out succeeds now. Returns false for an empty path, or after
        /// telling the user who holds the file when it is not available.
        /// </summary>
        public bool TryCheckOut(string filePath)
        {            
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            //make this progressdialog more narrow
            int MaxFormWidth = ProgressDialog.MaxFormWidth;
            // The previous width is saved above and restored in finally, so every exit path,
            // including the early returns, puts back the value for other progress dialogs.
            ProgressDialog.MaxFormWidth = 500;
            // Declared outside the try so finally can reach it. It stays null on the early
            // returns, hence the null-conditional Close.
            ProgressDialog pd = null;

            try
            {
                if (!IsCollaborationProject())
                {
                    return true;
                }

                if (!ExistsInMisc(filePath))
                {
                    return true;
                }

                if (IsFileCheckedOutByMe(filePath))
                {
                    return true;
                }

                if (AvailableForCheckOut(filePath))
                {
                    string progressDialogTitle = PlantToolsResources.CheckOut_Progress_Header_Single;
                    string progressDialogMessage = null;
                    string progressDialogUpdateLabel = PlantToolsResources.ProgressBar_Comment;
                    // The two steps are the downloading message before CheckOut and the downloaded
                    // message after it.
                    int totalSteps = 2;
                    // The using block disposes the dialog and finally also closes it, so the
                    // dialog goes away on the normal path and when CheckOut throws.
                    using (pd = new ProgressDialog(progressDialogTitle, progressDialogMessage, progressDialogUpdateLabel, null, totalSteps, true))
                    {
                        pd.Show(null, true);
                        pd.BringToFront();
                        pd.UpdateProgress(string.Format(PlantToolsResources.CheckOut_Progress_Downloading, filePath.GetEllipsedPath(PlantToolsResources.CheckOut_Progress_Downloading, PlantProject_.ProjectFolderPath)));

                        //Step 1 CheckOut
                        CheckOut(filePath);
                        Log.Info("File <" + filePath + ">  checked out");

                        pd.UpdateProgress(string.Format(PlantToolsResources.CheckOut_Progress_Downloaded, filePath.GetEllipsedPath(PlantToolsResources.CheckOut_Progress_Downloaded, PlantProject_.ProjectFolderPath)));
                    }

                    return true;
                }
                else
                {
                    // The holder's name is looked up only on this branch, for the message shown to
                    // the user.
                    string userName = GetCheckedOutByUser(filePath);

                    //show corespondig dialog to user
                    ShowCannotCheckOutDialog(filePath, userName);
                    return false;
                }
            }
            finally
            {
                pd?.Close();

                //make this progressdialog more narrow
                ProgressDialog.MaxFormWidth = MaxFormWidth;
            }
        }

        /// <summary>
        /// Adjusts all related Misc database entries from the "Related Files\ACPlantTools" folder
        /// </summary>
        public static void RemoveDuplicateACPlantToolsFolder()
        {
            // Every Misc item of the current project whose relative path starts with the Related
            // Files\ACPlantTools name is removed, using a case-sensitive StartsWith. In a
            // collaboration project an item is removed only if the document server has a DocFolder
            // or DocFile for it. The server removal comes first, then the local one. Items the
            // server does not know are left in place. Outside collaboration every matching item is
            // removed locally.
            PlantProject currentProject = PlantInstance.PlantApplication.CurrentProject;
            MiscProject miscProject = MiscUtils.GetMiscPart(currentProject);

            // The items are fetched once up front. The loops below remove from miscProject by Guid
            // while walking this list.
            List<PnPProjectItem> itemList = miscProject.GetProjectItemsByType(null);
            string folderName = "Related Files\\ACPlantTools";
            // Collaboration
            if (IsCollaborationProjectStatic())
            {
                DocumentServer documentService = currentProject.DocumentService;
                foreach (PnPProjectItem item in itemList)
                {
                    PnPProjectFolder folder = item as PnPProjectFolder;
                    // The as-cast result is what gets tested, so any item that is not a folder
                    // falls through to the file branch, and an item that is neither is ignored.
                    if (folder is PnPProjectFolder)
                    {
                        string relativeFolderPath = folder.RelativeFolderPath;
                        if (!string.IsNullOrEmpty(relativeFolderPath) && relativeFolderPath.StartsWith(folderName))
                        {
                            // A folder with no DocFolder on the server is skipped entirely, so in
                            // collaboration only server-registered entries are removed.
                            DocFolder docFolder = documentService.GetDocFolder(folder);
                            if (docFolder != null)
                            {
                                documentService.RemoveProjectItem(folder);
                                miscProject.RemoveProjectItem(item.Guid);
                                // Only folder removals raise this event. File removals in the
                                // branch below do not.
                                CollaborationFileModeEvent.RaiseCollaborationFileModeChange(item.Guid, CollaborationMode.Remove);
                            }
                        }
                    }
                    else
                    {
                        PnPProjectFile file = item as PnPProjectFile;
                        if (file is PnPProjectFile)
                        {
                            string relativeFileName = file.RelativeFileName;
                            if (!string.IsNullOrEmpty(relativeFileName) && relativeFileName.StartsWith(folderName))
                            {
                                DocFile docFile = documentService.GetDocFile(file);
                                if (docFile != null)
                                {
                                    documentService.RemoveProjectItem(file);
                                    miscProject.RemoveProjectItem(item.Guid);
                                }
                            }
                        }
                    }
                }
            }
            // Non-Collaboration
            else
            {
                // Without a document server the same prefix test removes items from Misc directly,
                // and no event is raised.
                foreach (var item in itemList)
                {
                    PnPProjectFolder folder = item as PnPProjectFolder;
                    if (folder is PnPProjectFolder)
                    {
                        string relativeFolderPath = folder.RelativeFolderPath;
                        if (!string.IsNullOrEmpty(relativeFolderPath) && relativeFolderPath.StartsWith(folderName))
                        {
                            miscProject.RemoveProjectItem(item.Guid);
                        }
                    }
                    else
                    {
                        PnPProjectFile file = item as PnPProjectFile;
                        if (file is PnPProjectFile)
                        {
                            string relativeFileName = file.RelativeFileName;
                            if (!string.IsNullOrEmpty(relativeFileName) && relativeFileName.StartsWith(folderName))
                            {
                                miscProject.RemoveProjectItem(item.Guid);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes orphaned entries from the Misc database of the current project.
        /// An entry is orphaned if its parent <c>PnPProjectFolder</c> row no longer exists; such
        /// entries can not be shown or removed in the Project Manager.
        /// </summary>
        public static void RemoveOrphanedMiscEntries()
        {
            // The whole procedure is wrapped, so any exception is logged and shown in an error
            // dialog instead of propagating.
            try
            {
                // Uses the Misc project of the CURRENT project - the selection of the Project Manager
                // may belong to a different project (same situation as in RemoveDuplicateACPlantToolsFolder)
                MiscProject miscProject = MiscUtils.GetMiscPart(PlantInstance.PlantApplication.CurrentProject);
                // Each step is null-conditional, so a missing Misc part, a missing database or a
                // missing PnPDrawings table all end in the one info message below.
                PnPDatabase miscDb = miscProject?.DataLinksManager.GetPnPDatabase();
                PnPTable drawingsTable = miscDb?.Tables["PnPDrawings"];
                if (drawingsTable == null)
                {
                    // A logged warning is not enough: without a message to the user nothing appears to have happened
                    GenericDialog.ShowInfo(1449,
                                           "Remove Orphaned Misc Entries",
                                           "No project with a Misc database is open.");
                    return;
                }

                // This is the first scan. The same function runs again after removal to count what
                // is left.
                List<PnPRow> orphanedRows = FindOrphanedMiscRows(drawingsTable);
                if (orphanedRows.Count == 0)
                {
                    Log.Info("RemoveOrphanedMiscEntries: every Misc row has an intact parent chain, nothing to remove.");
                    GenericDialog.ShowInfo(1449,
                                           "Remove Orphaned Misc Entries",
                                           "Every Misc entry has an intact parent chain - there is nothing to remove.");
                    return;
                }

                List<string> orphanDescriptions = new List<string>();
                foreach (PnPRow orphanRow in orphanedRows)
                {
                    string rowDescription = DescribeMiscRow(orphanRow);
                    orphanDescriptions.Add(rowDescription);
                    Log.Info("RemoveOrphanedMiscEntries: orphaned row " + rowDescription
                             + ", PnPDrawingGuid <" + GetRowValueAsString(orphanRow, "PnPDrawingGuid")
                             + ">, PnPParentGuid <" + GetRowValueAsString(orphanRow, "PnPParentGuid")
                             + ">, Path <" + GetRowValueAsString(orphanRow, "Path") + ">");
                }

                //show just the first entries in the dialog, write them all to the log
                List<string> shownDescriptions = orphanDescriptions.Take(15).ToList();
                // Example: with 20 orphans the dialog lists the first 15 plus the line "... and 5
                // more", while all 20 were already logged above.
                if (orphanDescriptions.Count > 15)
                {
                    shownDescriptions.Add(string.Format("... and {0} more (see the PlantTools log)", orphanDescriptions.Count - 15));
                }

                string orphanInfo = string.Format("The Misc database contains {0} orphaned entries. Their parent folder rows are gone, so the Project Manager can neither show nor remove them:", orphanedRows.Count);
                string orphanList = string.Join("\n", shownDescriptions);
                string orphanPrompt = "Remove these entries from the Misc database? Files on disk are not touched.";
                // The three parts are joined with '|' into a single message string for the dialog.
                string infoMessage = string.Join("|", new List<string>() { orphanInfo, orphanList, orphanPrompt });
                Dictionary<GenericDialogButtonKey, string> userButtonNames = null;
                // userButtonNames starts null, is passed by ref to both calls, and is then handed
                // to the dialog with Yes and No relabelled as Remove and Cancel.
                GenericDialog.ChangeButtonText(GenericDialogButtonKey.Yes, "&Remove", ref userButtonNames);
                GenericDialog.ChangeButtonText(GenericDialogButtonKey.No, "&Cancel", ref userButtonNames);
                DialogResult userAnswer = GenericDialog.ShowYNQuestion(1450,
                                                                       650,
                                                                       null,
                                                                       "Remove Orphaned Misc Entries",
                                                                       infoMessage,
                                                                       false,
                                                                       userButtonNames).DlgResult;
                // Any answer other than Yes cancels without changing anything.
                if (userAnswer != DialogResult.Yes)
                {
                    Log.Info("RemoveOrphanedMiscEntries: cancelled by the user, "
                             + orphanedRows.Count + " orphaned row(s) kept.");
                    return;
                }

                RemoveMiscRows(miscProject, miscDb, drawingsTable, orphanedRows,
                               out int removedViaProjectItem, out int removedViaTableRow,
                               out int removedOnServer, out int serverRemovalFailures);

                // The count comes from a fresh scan of the table, not from the counters, so a row
                // that survived removal shows up as left.
                int remainingOrphansCount = FindOrphanedMiscRows(drawingsTable).Count;
                // Example: with 10 orphans, 6 removed as project items, 3 removed as rows and 1
                // surviving, the text reads "Removed 9 of 10 orphaned entries (6 as project items,
                // 3 as database rows). Orphaned entries left: 1."
                string result = string.Format("Removed {0} of {1} orphaned entries ({2} as project items, {3} as database rows). Orphaned entries left: {4}.",
                                              (removedViaProjectItem + removedViaTableRow), orphanedRows.Count,
                                              removedViaProjectItem, removedViaTableRow, remainingOrphansCount);
                if (IsCollaborationProjectStatic())
                {
                    result += string.Format("\nServer-side registrations removed: {0}, failed: {1}.",
                                            removedOnServer, serverRemovalFailures);
                }
                Log.Info("RemoveOrphanedMiscEntries: " + result);

                // A warning is shown if any orphan survived or any server removal failed.
                // Otherwise a plain info dialog is shown.
                if (remainingOrphansCount > 0 || serverRemovalFailures > 0)
                {
                    GenericDialog.ShowWarning(1451,
                                              "Remove Orphaned Misc Entries",
                                              result + "\nSee the PlantTools log for details.");
                }
                else
                {
                    GenericDialog.ShowInfo(1451,
                                           "Remove Orphaned Misc Entries",
                                           result);
                }
            }
            catch (Exception ex)
            {
                Log.Error("RemoveOrphanedMiscEntries: failed", ex);
                GenericDialog.ShowError(1452,
                                        "Remove Orphaned Misc Entries",
                                        ex.Message, ex);
            }
        }

        /// <summary>
        /// Finds all Misc rows in the "PnPDrawings" table whose parent chain is broken.
        /// Starting from the roots (rows without <c>PnPParentGuid</c>), all reachable rows of the
        /// parent/child graph are collected via a breadth first approach. Every row which could not
        /// be reached is orphaned; rows already visited are skipped, this avoids endless loops in case of cyclic references.
        /// </summary>
        private static List<PnPRow> FindOrphanedMiscRows(PnPTable drawingsTable)
        {
            // Rows with a parent are grouped by PnPParentGuid, compared case-insensitively, and
            // rows with no parent seed the queue. The walk then follows each row's PnPDrawingGuid
            // into the group of its children. Example: root R, A under R, B under A, and C under a
            // guid that no row has. R, A and B are reached, so only C is returned.
            List<PnPRow> allRows = drawingsTable.Select().ToList();

            Dictionary<string, List<PnPRow>> rowsByParentGuid = new Dictionary<string, List<PnPRow>>(StringComparer.OrdinalIgnoreCase);
            Queue<PnPRow> processingQueue = new Queue<PnPRow>();
            foreach (PnPRow row in allRows)
            {
                string parentGuid = GetRowValueAsString(row, "PnPParentGuid");
                if (string.IsNullOrEmpty(parentGuid))
                {
                    // Root of the tree, e.g. the project its Misc folder itself
                    processingQueue.Enqueue(row);
                    continue;
                }

                List<PnPRow> siblingRows;
                if (!rowsByParentGuid.TryGetValue(parentGuid, out siblingRows))
                {
                    siblingRows = new List<PnPRow>();
                    rowsByParentGuid[parentGuid] = siblingRows;
                }
                siblingRows.Add(row);
            }

            HashSet<PnPRow> reachableRows = new HashSet<PnPRow>();
            while (processingQueue.Count > 0)
            {
                PnPRow row = processingQueue.Dequeue();
                // HashSet.Add returns false for a row already visited, which stops the same row
                // from being expanded twice when it is enqueued more than once.
                if (!reachableRows.Add(row))
                {
                    continue;
                }

                string rowGuid = GetRowValueAsString(row, "PnPDrawingGuid");
                List<PnPRow> childRows;
                // A row without its own guid cannot be anyone's parent, so the child lookup is
                // skipped.
                if (!string.IsNullOrEmpty(rowGuid) && rowsByParentGuid.TryGetValue(rowGuid, out childRows))
                {
                    foreach (PnPRow childRow in childRows)
                    {
                        processingQueue.Enqueue(childRow);
                    }
                }
            }

            // The result keeps the table's own row order, not the traversal order.
            return allRows.Where(row => !reachableRows.Contains(row)).ToList();
        }

        /// <summary>
        /// Removes the given orphaned rows from the Misc database. Project items always are removed
        /// via <c>Project.RemoveProjectItem</c> - this removes the item and all its descendants from
        /// the database, the respective files on disk are NOT deleted. Values, assemblies and similar
        /// structures are no project items, they are removed as database rows. Return values are
        /// deliberately not trusted: What is not gone in the end is counted as still orphaned.
        /// </summary>
        private static void RemoveMiscRows(MiscProject miscProject, PnPDatabase miscDb, PnPTable drawingsTable,
                                           List<PnPRow> rowsToRemove,
                                           out int removedViaProjectItem, out int removedViaTableRow,
                                           out int removedOnServer, out int serverRemovalFailures)
        {
            // All out counters start at zero, so the early return below still reports consistent
            // values.
            removedViaProjectItem = 0;
            removedViaTableRow = 0;
            removedOnServer = 0;
            serverRemovalFailures = 0;

            // Collaboration project: the item must be removed from the document server, too -
            // otherwise the next synchronization restores the locally removed item (see also RemoveDuplicateACPlantToolsFolder)
            DocumentServer documentService = IsCollaborationProjectStatic()
                                             ? PlantInstance.PlantApplication.CurrentProject.DocumentService
                                             : null;

            List<PnPRow> rowsPendingTableRemoval = new List<PnPRow>();
            foreach (PnPRow orphanRow in rowsToRemove)
            {
                string rowDescription = DescribeMiscRow(orphanRow);
                bool removedByThisStep = false;
                try
                {
                    string itemGuid = GetRowValueAsString(orphanRow, "PnPDrawingGuid");
                    // Only rows whose guid resolves to a project item in Misc take the project
                    // item route. All other rows, including those with an empty guid, go to table
                    // removal.
                    PnPProjectItem projectItem = string.IsNullOrEmpty(itemGuid) ? null : miscProject.FindProjectItem(itemGuid);
                    if (projectItem != null)
                    {
                        if (documentService != null)
                        {
                            try
                            {
                                // Server first: the database entries of a project item acting as container are pulled in recursively
                                documentService.RemoveProjectItem(projectItem, false);
                                // This counts a server removal even if the local removal below
                                // then fails, so it may exceed removedViaProjectItem.
                                removedOnServer++;
                                if (projectItem is PnPProjectFolder)
                                {
                                    CollaborationFileModeEvent.RaiseCollaborationFileModeChange(projectItem.Guid, CollaborationMode.Remove);
                                }
                                Log.Info("RemoveOrphanedMiscEntries: removed " + rowDescription + " on the document server.");
                            }
                            catch (Exception serverException)
                            {
                                // A server failure is counted and logged, but the local removal of
                                // the same item still goes ahead.
                                serverRemovalFailures++;
                                Log.Warn("RemoveOrphanedMiscEntries: document server removal of " + rowDescription + " failed: " + serverException.Message);
                            }
                        }

                        // The boolean from RemoveProjectItem decides the route: false sends the
                        // row on to table removal below.
                        removedByThisStep = miscProject.RemoveProjectItem(itemGuid);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception here, including one from FindProjectItem, leaves
                    // removedByThisStep false, so the row is retried as a plain table row.
                    Log.Warn("RemoveOrphanedMiscEntries: removing " + rowDescription + " as a project item failed, falling back to the database row: " + ex.Message);
                }

                if (removedByThisStep)
                {
                    removedViaProjectItem++;
                    Log.Info("RemoveOrphanedMiscEntries: removed " + rowDescription + " as a project item.");
                    continue;
                }

                rowsPendingTableRemoval.Add(orphanRow);
            }

            // When every row was removed as a project item, no edit block is opened on the
            // database.
            if (rowsPendingTableRemoval.Count == 0)
            {
                return;
            }

            // EndEdits runs in finally, so the edit block is closed even if something escapes the
            // per-row catch. AcceptChanges sits outside the finally and runs only when the loop
            // completes normally.
            miscDb.BeginEdits();
            try
            {
                foreach (PnPRow orphanRow in rowsPendingTableRemoval)
                {
                    // Rows that could not be removed as project items are deleted straight from the
                    // table inside one edit block; AcceptChanges commits them so the second orphan
                    // scan sees them gone. A row may already be gone together with its removed
                    // parent folder, so a failure here only skips that row.
                    try
                    {
                        Log.Info("RemoveOrphanedMiscEntries: removing " + DescribeMiscRow(orphanRow) + " as a database row.");
                        drawingsTable.Rows.Remove(orphanRow);
                        removedViaTableRow++;
                    }
                    catch (Exception ex)
                    {
                        Log.Warn("RemoveOrphanedMiscEntries: database row not removed, it may already be gone with its parent: " + ex.Message);
                    }
                }
            }
            finally
            {
                miscDb.EndEdits();
            }
            miscDb.AcceptChanges();
        }

        /// <summary>
        /// Builds a short human readable description of a Misc row for the dialog and the log.
        /// </summary>
        private static string DescribeMiscRow(PnPRow row)
        {
            // Empty values stay visible as empty brackets. Example: a row with only a Path value
            // prints as "<> <> (path)".
            string type = GetRowValueAsString(row, "PnPType");
            string name = GetRowValueAsString(row, "Dwg Name");
            string location = GetRowValueAsString(row, "PnPRelativePath");
            if (string.IsNullOrEmpty(location))
            {
                location = GetRowValueAsString(row, "Path");
            }
            return "<" + type + "> <" + name + "> (" + location + ")";
        }

        /// <summary>
        /// Reads a column of a Misc row as string, <c>null</c> and <c>DBNull</c> become an empty string.
        /// </summary>
        private static string GetRowValueAsString(PnPRow row, string columnName)
        {
            object value = row[columnName];
            // Both null and DBNull map to string.Empty, and the callers rely on this when they use
            // string.IsNullOrEmpty to spot roots and rows without a guid.
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }

            return value.ToString();
        }
    }
}
