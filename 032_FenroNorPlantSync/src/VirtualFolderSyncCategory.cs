/*
 * Compares the virtual folder trees of the source and target P&ID project parts and applies the
 * result to the target. PreSyncInternal walks both trees level by level, pairs folders by name and
 * stores a SyncItem tree in _items, with statuses and fields set by the OptionsSyncInfo switches.
 * SynchronizeInternal then walks that tree top down, creating, updating or removing target
 * folders, so it only acts on what PreSyncInternal recorded. Folder paths are carried across by
 * swapping a drawings-directory or project-directory prefix.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using log4net;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

using PPM = Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantSync {
    internal class VirtualFolderSyncCategory : SyncCategory {
        private static ILog Log => LogHelper.Log();

        internal VirtualFolderSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo) {
        }

        public override string DisplayName {
            get {
                return PlantToolsResources.ProjectFolderStructureText;
            }
        }

        /// <summary>
        /// True because each folder's SyncItem holds the items for its subfolders.
        /// </summary>
        public override bool IsHierarchical => true;

        /// <summary>
        /// A null parent makes GetChildVirtualFolders read each project's top-level items, and a
        /// null parent SyncItem puts the folders found there straight into _items.
        /// </summary>
        protected override void PreSyncInternal() {
            var srcProject = _prjSyncer.SourceProject.PnIdProjectPart;
            var tgtProject = _prjSyncer.TargetProject.PnIdProjectPart;

            var srcLevels = GetChildVirtualFolders(srcProject, null);
            var tgtLevels = GetChildVirtualFolders(tgtProject, null);

            PresyncLevels(srcLevels, tgtLevels, null);
        }

        /// <summary>
        /// Each root item carries its whole subtree, so a skipped root also skips every folder
        /// below it; the others start with an empty path and an empty parent Guid.
        /// </summary>
        protected override void SynchronizeInternal() {
            foreach (var rootItem in _items) {
                if (rootItem.DisabledFromPresnc) {
                    Log.DebugFormat("SyncItem: {0} - DisabledFromPresnc == {1}", rootItem.Name, rootItem.DisabledFromPresnc);
                    // Only the disabled root item is skipped; the remaining root items are still
                    // applied.
                    continue;
                }

                SynchronizeItem(string.Empty, string.Empty, rootItem);               
            }
        }

        /// <summary>
        /// Builds the SyncItem tree for one level, then recurses into each folder's children.
        /// Either level may be null, which GetChildVirtualFolders returns for a level without
        /// folders, and the recursion passes null for the side a subtree lacks. Folders are paired
        /// by case-sensitive name with ==, and the first match wins: a second target folder with
        /// the same name gets no item at all. Every loop checks PreSyncCancel and throws
        /// PreSyncCancelException to end the whole walk.
        /// </summary>
        private void PresyncLevels(IEnumerable<PPM.PnPProjectFolder> sourceLevel, IEnumerable<PPM.PnPProjectFolder> targetLevel, SyncItem parentSyncItem) {
            var opts = _syncInfo as OptionsSyncInfo;
            if (opts == null) return;

            var srcProject = _prjSyncer.SourceProject.PnIdProjectPart;
            var tgtProject = _prjSyncer.TargetProject.PnIdProjectPart;

            if (sourceLevel != null) {
                foreach (var srcFolder in sourceLevel) {
                    if (PreSyncCancel) {
                        throw new PreSyncCancelException("cancel from VirtualFolderSyncCategory");
                    }

                    var tgtExists = false;
                    PPM.PnPProjectFolder tgtFolder = null;

                    if (targetLevel != null) {
                        foreach (var folder in targetLevel) {
                            if (PreSyncCancel) {
                                throw new PreSyncCancelException("cancel from VirtualFolderSyncCategory");
                            }

                            if (srcFolder.Name == folder.Name) {
                                tgtFolder = folder;
                                tgtExists = true;
                                break;
                            }
                        }
                    }
                   
                    // With no same-named target, the folder becomes a New item tagged with the
                    // source folder, and its subtree is recursed with a null target level, so
                    // every descendant is New too. With AddMissingItems off, the folder and all
                    // its descendants are left out.
                    if (!tgtExists) {
                        if (opts.AddMissingItems) {
                            var itm = new SyncItem(SyncStatus.New, srcFolder.Name, SyncItemType.VirtualFolder, srcFolder);
                            AddNewFields(itm, srcFolder);
                            AddChildItem(parentSyncItem, itm);
                            var childSrc = GetChildVirtualFolders(srcProject, srcFolder);

                            PresyncLevels(childSrc, null, itm);
                        }
                    }
                    else {
                        // A matched pair is tagged with the target folder, which SynchronizeItem
                        // edits in place; only CheckAddFields records differing values, while
                        // AddNotModifiedFields just shows the target's current ones.
                        SyncItem itm;

                        if (opts.OverwriteExistingItems) {
                            itm = new SyncItem(SyncStatus.NotModified, srcFolder.Name, SyncItemType.VirtualFolder, tgtFolder);
                            CheckAddFields(itm, srcFolder, tgtFolder);
                            AddChildItem(parentSyncItem, itm);
                        }
                        else {
                            itm = new SyncItem(SyncStatus.NotModified, srcFolder.Name, SyncItemType.VirtualFolder, tgtFolder);
                            AddNotModifiedFields(itm, tgtFolder);
                            AddChildItem(parentSyncItem, itm);
                        }

                        // Children are compared at the next level whichever option handled this
                        // folder's own fields.
                        var childSrc = GetChildVirtualFolders(srcProject, srcFolder);
                        var childTgt = GetChildVirtualFolders(tgtProject, tgtFolder);

                        PresyncLevels(childSrc, childTgt, itm);
                    }
                }
            }

            // With no target level there is nothing left over to mark; this also ends the walk for
            // source-only subtrees.
            if (targetLevel == null) return;

            // Verify if we have additional target level items not
            // in the source at the same level of hierarchy...
            //
            foreach (var tgtFolder in targetLevel) {
                if (PreSyncCancel) {
                    throw new PreSyncCancelException("cancel from VirtualFolderSyncCategory");
                }

                var srcExists = false;

                if (sourceLevel != null) {
                    foreach (var srcFolder in sourceLevel) {
                        if (PreSyncCancel) {
                            throw new PreSyncCancelException("cancel from VirtualFolderSyncCategory");
                        }

                        if (tgtFolder.Name == srcFolder.Name) {
                            srcExists = true;
                            break;
                        }
                    }
                }

                // A target folder with no same-named source folder becomes Deleted when
                // RemoveItemsNotInSource is set, otherwise NotModified. Its subtree is recursed
                // with a null source level, so every descendant follows the same rule and, with
                // the option on, the whole subtree is Deleted.
                if (!srcExists) {
                    SyncItem itm;

                    if (opts.RemoveItemsNotInSource) {
                        itm = new SyncItem(SyncStatus.Deleted, tgtFolder.Name, SyncItemType.VirtualFolder, tgtFolder);
                        AddChildItem(parentSyncItem, itm);
                    }
                    else {
                        itm = new SyncItem(SyncStatus.NotModified, tgtFolder.Name, SyncItemType.VirtualFolder, tgtFolder);
                        AddNotModifiedFields(itm, tgtFolder);
                        AddChildItem(parentSyncItem, itm);
                    }

                    var childTgt = GetChildVirtualFolders(tgtProject, tgtFolder);

                    PresyncLevels(null, childTgt, itm);
                }
            }
        }

        /// <summary>
        /// Applies one SyncItem to the target project and then recurses into its children with the
        /// folder it resolved or created, so a parent is always handled before its children and new
        /// child folders get their parent's Guid. currentPath joins names with slashes: root Area1
        /// then child Pumps gives Area1/Pumps, the path named in the error if creation fails.
        /// </summary>
        private void SynchronizeItem(string currentPath, string parentFolderGuid, SyncItem syncItem) {
            var opts = _syncInfo as OptionsSyncInfo;
            if (opts == null) return;

            var tgtProjectPath = _prjSyncer.GetTargetProjectPath();
            PPM.PnPProjectFolder folder = null;
            var tgtProject = _prjSyncer.TargetProject.PnIdProjectPart;

            var currFolderPath = currentPath == string.Empty ? syncItem.Name : currentPath + "/" + syncItem.Name;

            // Tag holds the target folder for NotModified, Modified and Deleted items; New items
            // ignore Tag and create a folder.
            switch (syncItem.Status) {
                case SyncStatus.NotModified:
                    folder = (syncItem.Tag as PPM.PnPProjectFolder);
                    break;
                case SyncStatus.Modified:
                    folder = (PPM.PnPProjectFolder)syncItem.Tag;

                    // Only fields marked Modified and not disabled are written, and UpdateFolder
                    // runs only if at least one was.
                    var bModified = false;
                    foreach (SyncItemField fld in syncItem.Fields) {
                        if (fld.DisabledFromPresnc) {
                            Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", fld.Name, fld.DisabledFromPresnc);
                            continue;
                        }
                        if (fld.Status == SyncStatus.Modified) {
                            bModified = true;
                            // One value sets three properties: FileHelper resolves NewValue
                            // against the target project path into relative and UNC forms, and the
                            // raw value becomes the absolute path.
                            if (fld.Name == PlantToolsResources.NewDwgFilesLocation) {
                                var fHlpr = new PPM.FileHelper(tgtProjectPath, fld.NewValue);
                                folder.RelativeFolderPath = fHlpr.RelativeFileName;
                                folder.UniversalFileName = fHlpr.UNCFileName;
                                folder.AbsoluteFolderPath = fld.NewValue;
                            }
                            else if (fld.Name == PlantToolsResources.DwgCreationTemplate) {
                                var fHlpr = new PPM.FileHelper(tgtProjectPath, fld.NewValue);
                                folder.TemplateFile = fld.NewValue;
                                folder.TemplateRelativePath = fHlpr.RelativeFileName;
                                folder.TemplateUniversalPath = fHlpr.UNCFileName;
                            }
                            else if (fld.Name == PlantToolsResources.PromptForTemplate) {
                                folder.PromptForTemplate = fld.NewValue;
                            }
                        }
                    }
                    if (bModified) {
                        tgtProject.UpdateFolder(GetFolderGuid(folder), folder);
                    }
                    break;
                case SyncStatus.New:
                    // The folder is created with just its name; the New fields then fill in its
                    // settings and one UpdateFolder stores them.
                    folder = AddFolder(tgtProject, parentFolderGuid, currFolderPath, syncItem.Name);
                    if (folder == null)
                        throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCreateFolder, currFolderPath));

                    foreach (var fld in syncItem.Fields) {
                        if (fld.DisabledFromPresnc) {
                            Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", fld.Name, fld.DisabledFromPresnc);
                            continue;
                        }
                        if (fld.Status == SyncStatus.New) {
                            if (fld.Name == PlantToolsResources.NewDwgFilesLocation) {
                                var fHlpr = new PPM.FileHelper(tgtProjectPath, fld.NewValue);
                                folder.RelativeFolderPath = fHlpr.RelativeFileName;
                                folder.UniversalFileName = fHlpr.UNCFileName;
                                folder.AbsoluteFolderPath = fld.NewValue;
                                // Unlike the Modified branch, the absolute path is also handed to
                                // PathHelper.AssurePathExist.
                                PathHelper.AssurePathExist(folder.AbsoluteFolderPath);
                            }
                            else if (fld.Name == PlantToolsResources.DwgCreationTemplate) {
                                var fHlpr = new PPM.FileHelper(tgtProjectPath, fld.NewValue);
                                folder.TemplateFile = fld.NewValue;
                                folder.TemplateRelativePath = fHlpr.RelativeFileName;
                                folder.TemplateUniversalPath = fHlpr.UNCFileName;
                            }
                            else if (fld.Name == PlantToolsResources.PromptForTemplate) {
                                folder.PromptForTemplate = fld.NewValue;
                            }
                        }
                    }
                    tgtProject.UpdateFolder(GetFolderGuid(folder), folder);
                    break;
                case SyncStatus.Deleted:
                    // Move any drawings in the folder to be deleted to the root
                    folder = (syncItem.Tag as PPM.PnPProjectFolder);
                    MoveDrawingsToRoot(folder);

                    // And then remove the folder
                    tgtProject.RemoveFolder(GetFolderGuid(folder));
                    break;
            }

            foreach (var subItem in syncItem.Items) {
                SynchronizeItem(currFolderPath, GetFolderGuid(folder), subItem);
            }
        }


        /// <summary>
        /// Records a matched pair's fields as modified where they differ, holding the target's
        /// current value and the source-derived new one. The drawing location is compared after
        /// mapping the source path into the target project, so folders at the same relative place
        /// count as equal; templates are compared as exact strings; the prompt flag goes to
        /// AddField with both values and no explicit status.
        /// </summary>
        private void CheckAddFields(SyncItem syncItem, PPM.PnPProjectFolder src, PPM.PnPProjectFolder tgt) {
            string newPath;
            var pathsAreEqual = AreVirtualFolderPathsEquivalent(src.ResolvedFolderPath, tgt.ResolvedFolderPath, out newPath);
            if (pathsAreEqual) { 
                syncItem.AddNotModifiedField(PlantToolsResources.NewDwgFilesLocation, tgt.ResolvedFolderPath);
            }
            else {
                syncItem.AddModifiedField(PlantToolsResources.NewDwgFilesLocation, tgt.ResolvedFolderPath, newPath);
            }
            if (tgt.TemplateFile == src.TemplateFile) {
                syncItem.AddNotModifiedField(PlantToolsResources.DwgCreationTemplate, tgt.TemplateFile);
            }
            else {
                syncItem.AddModifiedField(PlantToolsResources.DwgCreationTemplate, tgt.TemplateFile, src.TemplateFile);
            }
            syncItem.AddField(PlantToolsResources.PromptForTemplate, tgt.PromptForTemplate, src.PromptForTemplate);
        }

        private void AddNewFields(SyncItem syncItem, PPM.PnPProjectFolder src) {
            // The drawing location is mapped into the target project, while the template path is
            // copied unmapped.
            syncItem.AddNewField(PlantToolsResources.NewDwgFilesLocation, GetTargetEquivalentPath(src.ResolvedFolderPath));
            syncItem.AddNewField(PlantToolsResources.DwgCreationTemplate, src.TemplateFile);
            syncItem.AddNewField(PlantToolsResources.PromptForTemplate, src.PromptForTemplate);
        }

        /// <summary>
        /// Scans every drawing in the target project and moves those whose Folder equals this
        /// folder's Guid; the first failed move throws, leaving earlier moves done and the folder
        /// not yet removed.
        /// </summary>
        private void MoveDrawingsToRoot(PPM.PnPProjectFolder folder) {
            var tgtProject = _prjSyncer.TargetProject.PnIdProjectPart;

            // First, determine if there are any dwgs in the folder...
            var dwgs = tgtProject.GetPnPDrawingFiles();
            foreach (var drawing in dwgs) {
                // File located in target folder that's about to be deleted
                // Move to project root...
                if (IsDrawingFromFolder(drawing, folder)) {
                    if (!MoveDrawingItemToRoot(tgtProject, drawing))
                        throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotMoveDrawingToRoot, drawing.Name));
                }
            }
        }

        /// <summary>
        /// newTgtVFPath stays null when the mapped source path and the target path are equal by
        /// PathHelper.ArePathsEqual, and holds the mapped path otherwise.
        /// </summary>
        private bool AreVirtualFolderPathsEquivalent(string srcVFPath, string tgtVFPath, out string newTgtVFPath) {
            newTgtVFPath = null;

            // We need to resolve target virtual folder path against the target or the source project location,
            // depending.
            var newVPPath = GetTargetEquivalentPath(srcVFPath);

            if (PathHelper.ArePathsEqual(tgtVFPath, newVPPath)) {
                return true;
            }

            newTgtVFPath = newVPPath;
            return false;
        }

        /// <summary>
        /// The drawings directory is tried before the project directory, so a folder under it
        /// follows the target's drawings directory even if that lies elsewhere. For example, with
        /// drawings directories S\Dwg and T\Dwg, S\Dwg\Area1 becomes T\Dwg\Area1; a path under
        /// neither is returned unchanged.
        /// </summary>
        private string GetTargetEquivalentPath(string srcPath) {
            var srcDrawingsPath = _prjSyncer.SourceProject.PnIdProjectPart.ProjectDwgDirectory;
            var tgtDrawingsPath = _prjSyncer.TargetProject.PnIdProjectPart.ProjectDwgDirectory;

            var srcProjectPath = _prjSyncer.GetSourceProjectPath();
            var tgtProjectPath = _prjSyncer.GetTargetProjectPath();

            if (PathHelper.CheckStartsWithPath(srcPath, srcDrawingsPath)) {
                return PathHelper.ReplacePathFirstPart(srcPath, srcDrawingsPath, tgtDrawingsPath);
            }

            if (PathHelper.CheckStartsWithPath(srcPath, srcProjectPath)) {
                return PathHelper.ReplacePathFirstPart(srcPath, srcProjectPath, tgtProjectPath);
            }

            return srcPath;
        }

        /// <summary>
        /// A null parent marks a top-level folder, which goes straight into _items.
        /// </summary>
        private void AddChildItem(SyncItem parentItem, SyncItem childItem) {
            if (parentItem != null) {
                parentItem.AddChild(childItem);
            }
            else {
                _items.Add(childItem);
            }
        }

        private static void AddNotModifiedFields(SyncItem syncItem, PPM.PnPProjectFolder tgt) {
            syncItem.AddNotModifiedField(PlantToolsResources.NewDwgFilesLocation, tgt.ResolvedFolderPath);
            syncItem.AddNotModifiedField(PlantToolsResources.DwgCreationTemplate, tgt.TemplateFile);
            syncItem.AddNotModifiedField(PlantToolsResources.PromptForTemplate, tgt.PromptForTemplate);
        }

        /// <summary>
        /// Reads the project's top-level items for a null parent, otherwise the parent's children,
        /// and keeps only folders. It returns null rather than an empty list when none are found,
        /// which PresyncLevels treats as an absent level.
        /// </summary>
        private static IEnumerable<PPM.PnPProjectFolder> GetChildVirtualFolders(PPM.Project prj, PPM.PnPProjectFolder parent) {
            var coll = parent == null ? prj.ProjectItems : parent.Children;
            var tgtFolders = new List<PPM.PnPProjectFolder>();

            foreach (var itm in coll) {
                if (itm.ItemType == PPM.PnPProjectItemType.PnPProjectFolder) {
                    tgtFolders.Add(itm as PPM.PnPProjectFolder);
                }
            }

            return tgtFolders.Count == 0 ? null : tgtFolders;
        }

        /// <summary>
        /// CreateFolder returns the new Guid and the folder is fetched again through
        /// FindProjectItem; null comes back if the lookup fails or the item is not a folder.
        /// </summary>
        private static PPM.PnPProjectFolder AddFolder(PPM.Project prj, string parentFolderGuid, string folderPath, string folderName) {
            var tgtFolder = new PPM.PnPProjectFolder();
            tgtFolder.Name = folderName;
            var newFolder = tgtFolder;

            var guid = prj.CreateFolder(parentFolderGuid, newFolder);
            return prj.FindProjectItem(guid) as PPM.PnPProjectFolder;
        }

        private static bool IsDrawingFromFolder(PPM.PnPProjectDrawing drawing, PPM.PnPProjectFolder folder) {
            return drawing.Folder != null && drawing.Folder == folder.Guid;
        }

        /// <summary>
        /// A false result makes MoveDrawingsToRoot throw PlantSyncException.
        /// </summary>
        private static bool MoveDrawingItemToRoot(PPM.Project project, PPM.PnPProjectDrawing drawing) {
            return project.MoveProjectFile(drawing.Id, 0, null, false, true);
        }

        private static string GetFolderGuid(PPM.PnPProjectFolder folder) {
            return folder != null ? folder.Guid : string.Empty;
        }
    }
}
