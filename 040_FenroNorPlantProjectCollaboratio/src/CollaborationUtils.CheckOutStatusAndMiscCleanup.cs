/*
 * Collects the plant project items and files that belong to a collaboration tree node. It also
 * answers whether drawings are checked out on the collaboration document server, and it cleans up
 * the Misc part. Node lookups start from the current plant project or from a given project part,
 * then recurse through folder children and filter by resolved path prefixes. Check-out queries
 * pass through a chain of IsFileCheckedOut overloads that ends in a DocumentServer lookup of the
 * drawing's DocFile. TryCheckOut combines these checks before it checks a file out under a
 * progress dialog. The cleanup methods remove ACPlantTools items and orphaned Misc database rows,
 * the first also removing server registrations in collaboration projects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.DevExpressUtils;
using FenroNor.DevExpressUtils.Selection;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.Docks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.PnP3dProjectParts;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using PnPDataObjects = Autodesk.ProcessPower.DataObjects;
using PlantInstance = Autodesk.ProcessPower.PlantInstance;

namespace FenroNor.PlantProjectCollaboration
{
    public partial class CollaborationUtils : ICollaborationUtils
    {
        /// <summary>
        /// Returns an empty list when no plant project is open. A project node gathers items from
        /// every part of the current plant project and ignores the project argument. Every other
        /// node type needs a non-null project and filters that part's ProjectItems; with a null
        /// project the empty list is returned.
        /// </summary>
        public static List<PnPProjectItem> GetProjectItemsForNode(Project project, CollaborationDataNodeBase dataNode)
        {
            List<PnPProjectItem> projectItemList = new List<PnPProjectItem>();
            if(PlantInstance.PlantApplication.CurrentProject != null)
            {
                DataNodeType dataNodeType = dataNode.NodeType;
                CategoryConfig.CategoryType dataNodeCategoryType = dataNode.CategoryType;

                projectItemList = new List<PnPProjectItem>();
                if(dataNodeType == DataNodeType.project)
                {
                    // A Misc part contributes only its items of type "MISC", while every other
                    // part contributes all of its ProjectFiles.
                    ProjectPartCollection allProjectParts = PlantInstance.PlantApplication.CurrentProject.ProjectParts;
                    if(allProjectParts != null)
                    {
                        foreach(Project projectPart in allProjectParts)
                        {
                            if(projectPart is MiscProject)
                            {
                                List<PnPProjectItem> itemList = projectPart.GetProjectItemsByType("MISC");
                                if(itemList != null)
                                {
                                    foreach(PnPProjectItem item in itemList)
                                    {
                                        projectItemList.Add(item as PnPProjectFile);
                                    }
                                }
                            }
                            else
                            {

                                List<PnPProjectFile> fileList  = projectPart.ProjectFiles;
                                projectItemList.AddRange(fileList);
                            }
                        }
                    }
                }
                else if(project != null)
                {
                    // A specifications node whose category is specification takes exactly the
                    // part's SPEC items, replacing the list created above.
                    if(dataNodeType == DataNodeType.specifications && dataNodeCategoryType == CategoryConfig.CategoryType.specification)
                    {
                        projectItemList = project.GetProjectItemsByType("SPEC");
                    }
                    else if(dataNodeType == DataNodeType.specifications)
                    {
                        // Specifications nodes of any other category take every item of the part
                        // that is not a PnPProjectSpecItem, just like the miscellaneous,
                        // annotation and general files nodes below.
                        foreach(PnPProjectItem pnpProjectItem in project.ProjectItems)
                        {
                            if(!IsSpecItem(pnpProjectItem))
                                projectItemList.Add(pnpProjectItem);
                        }
                    }
                    else if(dataNodeType == DataNodeType.miscellaneous || dataNodeType == DataNodeType.annotation || dataNodeType == DataNodeType.generalFiles)
                    {
                        foreach(PnPProjectItem pnpProjectItem in project.ProjectItems)
                        {
                            if(!IsSpecItem(pnpProjectItem))
                                projectItemList.Add(pnpProjectItem);
                        }
                    }
                    else
                    {
                        // Any remaining node type selects by identity: the non-spec item whose
                        // Guid equals the node Identifier, compared ordinally and ignoring case.
                        foreach(PnPProjectItem pnpProjectItem in project.ProjectItems)
                        {
                            if(!IsSpecItem(pnpProjectItem) && pnpProjectItem.Guid.Equals(dataNode.Identifier, StringComparison.OrdinalIgnoreCase))
                                projectItemList.Add(pnpProjectItem);
                        }
                    }
                }
            }

            return projectItemList;
        }

        /// <summary>
        /// A null item counts as not a spec item; otherwise this is a plain type test, so
        /// subclasses of PnPProjectSpecItem count as spec items too.
        /// </summary>
        public static bool IsSpecItem(PnPProjectItem pnpProjectItem)
        {
            if(pnpProjectItem == null)
                return false;

            return pnpProjectItem is PnPProjectSpecItem;
        }

        /// <summary>
        /// Returns the files that belong to the node. The out list receives the same files plus any
        /// subfolders picked up inside matching folders. Both lists start empty, so a node with no
        /// matching items yields two empty lists.
        /// </summary>
        public static List<PnPProjectFile> GetFilesInProject(Project project, CollaborationDataNodeBase dataNode, out List<PnPProjectItem> pnpProjectItemList)
        {
            List<PnPProjectFile> pnpProjectFileList = new List<PnPProjectFile>();
            pnpProjectItemList = new List<PnPProjectItem>();

            List<PnPProjectItem> itemsInNode;
            itemsInNode = GetItemsForNode(project, dataNode);

            foreach(PnPProjectItem pnpProjectItem in itemsInNode)
            {
                if(pnpProjectItem is PnPProjectFile)
                {
                    PnPProjectFile pnpProjectFile = (PnPProjectFile)(pnpProjectItem as PnPProjectFile);

                    bool addFile = false;
                    // Project nodes accept every file. Other nodes accept a file whose resolved
                    // path lies under the node's FilePath, except general files nodes, which never
                    // take a file at this level.
                    if(dataNode.NodeType == DataNodeType.project)
                    {
                        addFile = true;
                    }
                    else if(StringUtils.StartsWithFolder(pnpProjectFile.ResolvedFilePath, dataNode.FilePath))
                    {
                        addFile = true;
                        if(dataNode.NodeType == DataNodeType.generalFiles)
                            addFile = false;
                    }

                    if(addFile)
                    {
                        pnpProjectFileList.Add(pnpProjectFile);
                        pnpProjectItemList.Add(pnpProjectFile);

                    }
                }
                else if(pnpProjectItem is PnPProjectFolder)
                {
                    PnPProjectFolder pnpProjectFolder = (PnPProjectFolder)(pnpProjectItem as PnPProjectFolder);
                    // A folder is descended into when the node is in the annotation category or
                    // when the node's FilePath starts with the folder's resolved path. The
                    // recursive call then filters by the node path itself.
                    if(dataNode.CategoryType == CategoryConfig.CategoryType.annotation || StringUtils.StartsWithFolder(dataNode.FilePath, pnpProjectFolder.ResolvedFolderPath))
                    {

                        List<PnPProjectItem> tmpList = new List<PnPProjectItem>();

                        // Annotation nodes pass true for isRelatedFiles, which makes the recursion
                        // take every file and subfolder regardless of path.
                        List<PnPProjectFile> tmpFiles = GetFilesInFolder(pnpProjectFolder, dataNode.FilePath, tmpList, dataNode.CategoryType == CategoryConfig.CategoryType.annotation);
                        if(tmpFiles != null && tmpFiles.Count > 0)
                        {
                            pnpProjectFileList.AddRange(tmpFiles);
                        }

                        if(tmpList != null && tmpList.Count > 0)
                        {
                            pnpProjectItemList.AddRange(tmpList);
                        }
                    }
                }
            }

            return pnpProjectFileList;
        }

        /// <summary>
        /// Walks folder.Children depth first. A file is kept when isRelatedFiles is set or its path
        /// lies under folderPath. Subfolders are always recursed into, and they are appended to the
        /// caller's pnpProjectItemList when they pass the same test and are not folderPath itself.
        /// </summary>
        public static List<PnPProjectFile> GetFilesInFolder(PnPProjectFolder folder, string folderPath, List<PnPProjectItem> pnpProjectItemList,bool isRelatedFiles)
        {
            List<PnPProjectFile> pnpProjectFileList = new List<PnPProjectFile>();

            foreach(PnPProjectItem item in folder.Children)
            {
                if(item is PnPProjectFile)
                {
                    PnPProjectFile pnpProjectFile = (item as PnPProjectFile);
                    ////Fix for Spec system in RelatedFiles Folder
                    if(isRelatedFiles || StringUtils.StartsWithFolder(pnpProjectFile.ResolvedFilePath, folderPath))
                    {
                        pnpProjectFileList.Add(pnpProjectFile);
                    }
                }
                else if(item is PnPProjectFolder)
                {
                    PnPProjectFolder pnpSubProjectFolder = (item as PnPProjectFolder);
                    List<PnPProjectItem> tmpList = new List<PnPProjectItem>();
                    // Each subfolder gets a fresh item list, so what the recursion finds can be
                    // merged below with duplicate filtering.
                    List<PnPProjectFile> tmpFiles = GetFilesInFolder(pnpSubProjectFolder, folderPath, tmpList,isRelatedFiles);

                    string resolvedFolderPath = pnpSubProjectFolder.ResolvedFolderPath;
                    ////Fix for Spec system in RelatedFiles Folder
                    if(isRelatedFiles || StringUtils.StartsWithFolder(resolvedFolderPath, folderPath))
                    {
                        // The folder that equals folderPath is not recorded, so the node's own
                        // folder is not listed among the items found beneath it.
                        if(!StringUtils.EqualWithFolder(resolvedFolderPath, folderPath))
                        {
                            pnpProjectItemList.Add(pnpSubProjectFolder);
                        }
                    }

                    ////Filter out previously added items, for both Spec and PID folders
                    if(tmpFiles != null && tmpFiles.Count > 0)
                    {
                        // A file from the subfolder is added only if no file with the same RowGuid
                        // is already in the list. ToList materializes the filtered sequence before
                        // AddRange modifies the list that the filter reads.
                        pnpProjectFileList.AddRange(tmpFiles.Where(x => pnpProjectFileList.FirstOrDefault(y => y.RowGuid == x.RowGuid) == null).ToList());
                    }

                    if(tmpList != null && tmpList.Count > 0)
                    {
                        // Folders collected by the recursion are de-duplicated by RowGuid in the
                        // same way.
                        pnpProjectItemList.AddRange(tmpList.Where(x => pnpProjectItemList.FirstOrDefault(y => y.RowGuid == x.RowGuid) == null).ToList());
                    }
                }
            }

            return pnpProjectFileList;
        }




        /// <summary>
        /// Unfiltered variant that returns every file anywhere below the folder, depth first, with
        /// no path test and no de-duplication.
        /// </summary>
        public static List<PnPProjectFile> GetFilesInFolder(PnPProjectFolder folder)
        {
            List<PnPProjectFile> pnpProjectFileList = new List<PnPProjectFile>();

            foreach(PnPProjectItem item in folder.Children)
            {
                if(item is PnPProjectFile)
                {
                    PnPProjectFile pnpProjectFile = (item as PnPProjectFile);
                    pnpProjectFileList.Add(pnpProjectFile);
                }
                else if(item is PnPProjectFolder)
                {
                    List<PnPProjectFile> tmpFiles = GetFilesInFolder(item as PnPProjectFolder);
                    if(tmpFiles != null && tmpFiles.Count > 0)
                    {
                        pnpProjectFileList.AddRange(tmpFiles);
                    }
                }
            }

            return pnpProjectFileList;
        }



        /// <summary>
        /// Passes the current plant project, but the overload it calls decides by the file's own
        /// OwnerProject.
        /// </summary>
        public static bool IsFileCheckedOut(PnPProjectFile projectFile)
        {
            return IsFileCheckedOut(PlantInstance.PlantApplication.CurrentProject, projectFile);
        }
        /// <summary>
        /// Ensures that remote Misc files are available in the local folder.
        /// </summary>
        /// <param name="project">The plant project used to synchronize Misc files.</param>
        private static void DownloadMiscFiles(PlantProject project)
        {
            // Logs in and, when needed, signs in before any other server call. It then calls
            // SubscribePubnub and loads the project settings, so the per-part downloads below run
            // in a signed-in session.
            DocumentServer docServer = project.DocumentService;
            string url = docServer.SignInUrl;
            DocLogIn upi = docServer.LogIn();

            if (!docServer.SignedIn) // ShowPluginPrompt scenario, user already signed in, but docServer.SignedIn is false
            {
                docServer.SignIn(upi, url);
            }
            docServer.SubscribePubnub(null);

            project.GetSettingsFromDocumentServer(null);

            foreach (Project projectPart in project.ProjectParts)
            {
                // Only the part whose PartName is exactly "Misc" is processed; the comparison is
                // case-sensitive.
                if (projectPart.PartName != "Misc")
                    continue;

                // The head revision is fetched first. ClearCache runs before ProjectFiles is read,
                // so the copied file list passed to Download is taken after that download.
                docServer.DownloadHeadRevision(projectPart, false, false, null, out PnPSyncConflicts _, default);

                projectPart.ClearCache();
                List<PnPProjectFile> projectFileList = new List<PnPProjectFile>(projectPart.ProjectFiles);

                Download(projectPart, projectFileList.ToArray());
            }
        }


        /// <summary>
        /// A null file reports true here, as it does in the next overload. The project argument is
        /// not used, because the call goes through the file's OwnerProject.
        /// </summary>
        private static bool IsFileCheckedOut(PlantProject project, PnPProjectFile projectFile)
        {
            if(projectFile == null)
                return true;

            return IsFileCheckedOut(projectFile.OwnerProject, projectFile);
        }

        private static bool IsFileCheckedOut(Project project, PnPProjectFile projectFile)
        {
            if(projectFile == null)
                return true;

            // The string overload receives the file's local resolved path and looks it up as a
            // drawing.
            string localFilePath = projectFile.OwnerProject.GetLocalResolvedFilePath(projectFile);

            return IsFileCheckedOut(project, localFilePath);
        }



        /// <summary>
        /// Checks the path in the first project part whose FindProjectFileByPath knows it. A blank
        /// path, or a path that no part knows, returns false.
        /// </summary>
        public static bool IsFileCheckedOut(string filePath)
        {
            if(!string.IsNullOrWhiteSpace(filePath))
            {
                Project project = null;
                foreach(Project projPart in PlantInstance.PlantApplication.CurrentProject.ProjectParts)
                {
                    PnPProjectFile projectFile = projPart.FindProjectFileByPath(filePath);
                    if(projectFile != null)
                    {
                        project = projPart;
                        break;
                    }
                }

                if(project != null)
                    return IsFileCheckedOut(project, filePath);

            }
            return false;
        }

        public static bool IsFileCheckedOut(Project project, string filePath)
        {
            if(project != null && !string.IsNullOrWhiteSpace(filePath))
            {
                // Only drawings are checked, so the answer is false when GetDwgFileByName finds
                // nothing.
                PnPProjectDrawing projectFile = project.GetDwgFileByName(filePath);
                if(projectFile != null)
                {
                    return IsFileCheckedOut(project, projectFile);
                }
            }

            return false;
        }
        public static bool IsFileCheckedOut(Project project, PnPProjectDrawing dwg)
        {
            if(project != null && dwg != null)
            {
                // A missing document service and a file unknown to the server both give false,
                // because the null-conditional call then yields null.
                DocFile fileInfo = project.OwnerPlantProject.DocumentService?.GetDocFile(dwg);
                return fileInfo != null && fileInfo.CheckedOut;
            }

            return false;
        }
        /// <summary>
        /// Tells whether a Drawing (DWG) is checked out from collaboration, or is new (not registered in the project part or on the document server)
        /// </summary>
        public static bool IsFileCheckedOutOrNew(Project project, string filePath)
        {
            // Unlike IsFileCheckedOut, unknown drawings count as editable here. The result is true
            // for a drawing the part does not know and for one the server has no DocFile for,
            // including when DocumentService is null. It is false only for blank input, a null
            // project, or a registered drawing that is not checked out.
            if(project == null || string.IsNullOrWhiteSpace(filePath))
                return false;

            PnPProjectDrawing projectFile = project.GetDwgFileByName(filePath);
            if(projectFile == null)
            { //Not controlled by Collaboration - Assume that it is New and is not in collaboration
                Log.Info($"File <{filePath}> is not registered in project part <{project.PartName}> - treated as a new drawing");
                return true;
            }

            DocFile fileInfo = project.OwnerPlantProject.DocumentService?.GetDocFile(projectFile);
            if(fileInfo == null)
            { //controlled by Collaboration - but not registered in DB 
                Log.Info($"File <{filePath}> does not exist on the document server - treated as a new drawing");
                return true;
            }

            return fileInfo.CheckedOut;
        }



        /// <summary>
        /// Returns true when the caller may edit the file, and false when it may not or the path is
        /// empty. Non-collaboration projects, files not yet in Misc and files this user already
        /// holds all pass without a check-out. An available file is checked out under a progress
        /// dialog; any other file shows the cannot-check-out dialog naming its holder.
        /// </summary>
        public bool TryCheckOut(string filePath)
        {
            if(string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            // The progress dialog's static maximum width is widened to 500 only for this call. The
            // finally block restores the saved value on every exit, including the early returns
            // and exceptions.
            int origMaxFormWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog.MaxFormWidth = 500;

            ProgressDialog ExistingDownloadProgressDialog = null;
            try
            {
                if(!IsCollaborationProject())
                {
                    // Not a Collaboration project, allow the user to anything they want
                    return true;
                }

                if(!ExistsInMisc(filePath))
                {
                    // A Collaboration Project item from e.g. SpecFile or BaseFile, not yet in Misc --> the file is new in Misc and can be added freely
                    return true;
                }

                if(IsFileCheckedOutByMe(filePath))
                {
                    // Otherwise: File exists in Misc, ask if already checked out by me and allow freedom if this user has the file checked out
                    return true;
                }

                if (AvailableForCheckOut(filePath))
                {
                    // "Change status to Intent to Edit?" is now committed to here, inform the user through progress bar:

                    string progressHeader = PlantToolsResources.CheckOut_Progress_Header_Single;
                    string progressStatus = null;
                    string progressComment = PlantToolsResources.ProgressBar_Comment;// "Command is executing...";
                    string progressFootnote = null;
                    // The dialog is created in a using block so it is disposed even if CheckOut
                    // throws. The variable stays assigned so the finally block can also close it.
                    using(ExistingDownloadProgressDialog = new ProgressDialog(progressHeader, progressStatus, progressComment, progressFootnote, 2, true))
                    {
                        ExistingDownloadProgressDialog.Show(null, true);
                        ExistingDownloadProgressDialog.BringToFront();
                        ExistingDownloadProgressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckOut_Progress_Downloading, filePath.GetEllipsedPath(PlantToolsResources.CheckOut_Progress_Downloading, PlantProject_.ProjectFolderPath)));

                        // The success log line and the downloaded status are reached only if
                        // CheckOut returns normally. An exception skips them and propagates once
                        // the finally block has run.
                        CheckOut(filePath, "");

                        Log.Info($"File <{filePath}>  checked out");

                        ExistingDownloadProgressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckOut_Progress_Downloaded, filePath.GetEllipsedPath(PlantToolsResources.CheckOut_Progress_Downloaded, PlantProject_.ProjectFolderPath)));
                    }
                    
                    return true; // "File check was out successfully.";
                }

                // File is not available for CheckOut --> warn the user with a dialog
                string checkedOutBy = GetCheckedOutByUser(filePath);
                // Reached when the file is in Misc, is not held by this user and is not available.
                // The warning names the user returned by GetCheckedOutByUser.
                ShowCannotCheckOutDialog(filePath, checkedOutBy);

                return false; //"File check out failed.";
            }
            finally
            {
                ExistingDownloadProgressDialog?.Close();
                ProgressDialog.MaxFormWidth = origMaxFormWidth;
            }

        }

        /// <summary>
        /// Removes Misc items whose project-relative path starts with Related Files\ACPlantTools.
        /// In a collaboration project an item is removed only if the document server has a record
        /// of it, and only folder removals raise a Remove file-mode event. Otherwise every matching
        /// item is removed locally without any server lookup.
        /// </summary>
        public static void RemoveDuplicateACPlantToolsFolder()
        {
            PlantProject plantProject = PlantInstance.PlantApplication.CurrentProject;
            MiscProject miscProject = MiscUtils.GetMiscPart(plantProject);
            // The item list is fetched once, before any removal, and both branches walk that same
            // list.
            List<PnPProjectItem> itemList = miscProject.GetProjectItemsByType(null);
            string folderPath = "Related Files\\ACPlantTools";
            if(IsCollaborationProjectStatic())
            {
                DocumentServer docServer = plantProject.DocumentService;
                foreach(PnPProjectItem item in itemList)
                {
                    PnPProjectFolder projItemFolder = item as PnPProjectFolder;
                    if(projItemFolder != null)
                    {
                        string relativePath = projItemFolder.RelativeFolderPath;
                        // The prefix test is an ordinary case-sensitive StartsWith on the relative
                        // path.
                        if(!string.IsNullOrEmpty(relativePath) && relativePath.StartsWith(folderPath))
                        {
                            DocFolder docFolder = docServer.GetDocFolder(projItemFolder);
                            if(docFolder != null)
                            {
                                // The server registration is removed first, then the local item by
                                // its Guid, and then listeners are notified of the removal.
                                docServer.RemoveProjectItem(projItemFolder);
                                miscProject.RemoveProjectItem(item.Guid);
                                CollaborationFileModeEvent.RaiseCollaborationFileModeChange(item.Guid, CollaborationMode.Remove);
                            }
                        }
                    }
                    else
                    {
                        PnPProjectFile projItemFile = item as PnPProjectFile;
                        if(projItemFile != null)
                        {
                            string relativePath = projItemFile.RelativeFileName;
                            if(!string.IsNullOrEmpty(relativePath) && relativePath.StartsWith(folderPath))
                            {
                                DocFile docFile = docServer.GetDocFile(projItemFile);
                                if(docFile != null)
                                {
                                    docServer.RemoveProjectItem(projItemFile);
                                    miscProject.RemoveProjectItem(item.Guid);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach(PnPProjectItem item in itemList)
                {
                    PnPProjectFolder projItemFolder = item as PnPProjectFolder;
                    if(projItemFolder != null)
                    {
                        string relativePath = projItemFolder.RelativeFolderPath;
                        if(!string.IsNullOrEmpty(relativePath) && relativePath.StartsWith(folderPath))
                        {
                            miscProject.RemoveProjectItem(item.Guid);
                        }
                    }
                    else
                    {
                        PnPProjectFile projItemFile = item as PnPProjectFile;
                        if(projItemFile != null)
                        {
                            string relativePath = projItemFile.RelativeFileName;
                            if(!string.IsNullOrEmpty(relativePath) && relativePath.StartsWith(folderPath))
                            {
                                miscProject.RemoveProjectItem(item.Guid);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Finds the Misc drawing-table rows that FindOrphanedMiscRows reports, logs and lists
        /// them, and removes them only if the user confirms. It then scans again to report what
        /// remains. Any exception is logged and shown in an error dialog instead of propagating.
        /// </summary>
        public static void RemoveOrphanedMiscEntries()
        {
            try
            {
                PlantProject plantProject = PlantInstance.PlantApplication.CurrentProject;
                MiscProject miscProject = MiscUtils.GetMiscPart(plantProject);
                // Through the null-conditional chain, a missing Misc part, database or PnPDrawings
                // table all end in the same info message.
                PnPDatabase miscDatabase = miscProject?.DataLinksManager.GetPnPDatabase();
                PnPTable drawingsTable = miscDatabase?.Tables["PnPDrawings"];
                if(drawingsTable == null)
                {
                    GenericDialog.ShowInfo(1449, "Remove Orphaned Misc Entries", "No project with a Misc database is open.");
                    return;
                }

                List<PnPRow> orphanedRows = FindOrphanedMiscRows(drawingsTable);
                if(orphanedRows.Count == 0)
                {
                    Log.Info("RemoveOrphanedMiscEntries: every Misc row has an intact parent chain, nothing to remove.");
                    GenericDialog.ShowInfo(1449, "Remove Orphaned Misc Entries", "Every Misc entry has an intact parent chain - there is nothing to remove.");
                    return;
                }

                List<string> descriptions = new List<string>();
                foreach(PnPRow orphanedRow in orphanedRows)
                {
                    string description = DescribeMiscRow(orphanedRow);
                    descriptions.Add(description);
                    Log.Info($"RemoveOrphanedMiscEntries: orphaned row {description}, PnPDrawingGuid <{GetRowValueAsString(orphanedRow, "PnPDrawingGuid")}>, PnPParentGuid <{GetRowValueAsString(orphanedRow, "PnPParentGuid")}>, Path <{GetRowValueAsString(orphanedRow, "Path")}>");
                }

                // At most 15 descriptions are shown. With 20 orphans the dialog lists 15 and adds
                // "... and 5 more", while the log above keeps all 20.
                const int maxListed = 15;
                List<string> listedDescriptions = descriptions.Take(maxListed).ToList();
                if(descriptions.Count > maxListed)
                    listedDescriptions.Add($"... and {descriptions.Count - maxListed} more (see the PlantTools log)");

                string lineSeparator = "|";
                string summary = $"The Misc database contains {orphanedRows.Count} orphaned entries. Their parent folder rows are gone, so the Project Manager can neither show nor remove them:";
                string entries = string.Join("\n", listedDescriptions);
                string askLine = "Remove these entries from the Misc database? Files on disk are not touched.";

                // The summary, entry list and question are joined with "|", while entries within
                // the list are separated by newlines.
                string message = string.Join(lineSeparator, new List<string>() { summary, entries, askLine });

                // Starts as null, is passed by ref to both ChangeButtonText calls, and is then
                // handed to the dialog so its buttons read Remove and Cancel.
                Dictionary<GenericDialogButtonKey, string> dlgButtonText = null;
                GenericDialog.ChangeButtonText(GenericDialogButtonKey.YES, "&Remove", ref dlgButtonText);
                GenericDialog.ChangeButtonText(GenericDialogButtonKey.NO, "&Cancel", ref dlgButtonText);
                GenericDialogResult res = GenericDialog.ShowYNQuestion(1450, (short)650, null, "Remove Orphaned Misc Entries", message, false, dlgButtonText);
                // Any dialog result other than Yes cancels the operation and keeps every row.
                if(res.DlgResult != System.Windows.Forms.DialogResult.Yes)
                {
                    Log.Info($"RemoveOrphanedMiscEntries: cancelled by the user, {orphanedRows.Count} orphaned row(s) kept.");
                    return;
                }

                // RemoveMiscRows reports through out parameters how many rows went as project
                // items and how many directly from the table. It also reports how many server
                // calls succeeded or failed.
                RemoveMiscRows(miscProject, miscDatabase, drawingsTable, orphanedRows, out int removedAsItems, out int removedFromTable, out int serverCallsOk, out int serverCallsFailed);

                // The table is scanned again instead of trusting the counts, so rows the removal
                // did not clear are counted as remaining; for example, 10 found and 8 removed
                // leaves 2.
                int remaining = FindOrphanedMiscRows(drawingsTable).Count;
                string outcome = $"Removed {removedAsItems + removedFromTable} of {orphanedRows.Count} orphaned entries ({removedAsItems} as project items, {removedFromTable} as database rows). Orphaned entries left: {remaining}.";
                // Server call counts are added to the outcome only in collaboration projects.
                if(IsCollaborationProjectStatic())
                    outcome += $"\nServer-side registrations removed: {serverCallsOk}, failed: {serverCallsFailed}.";
                Log.Info($"RemoveOrphanedMiscEntries: {outcome}");

                // A warning is shown when any orphan remains or any server call failed; otherwise
                // a plain info message is shown.
                if(remaining > 0 || serverCallsFailed > 0)
                    GenericDialog.ShowWarning(1451, "Remove Orphaned Misc Entries", $"{outcome}\nSee the PlantTools log for details.", false);
                else
                    GenericDialog.ShowInfo(1451, "Remove Orphaned Misc Entries", outcome);
            }
            catch(Exception ex)
            {
                Log.Error("RemoveOrphanedMiscEntries: failed", ex);
                GenericDialog.ShowError(1452, "Remove Orphaned Misc Entries", ex.Message, ex);
            }
        }

    }
}
