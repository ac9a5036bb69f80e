/*
 * Compares miscellaneous piping settings between a source and a target project, then applies the
 * chosen differences to the target. PreSyncInternal builds one root item in _items with up to two
 * children: a pipe bend item, added only when the bend config files differ in content, and a spec
 * sheet item listing modified, deleted and new sheets. Each field carries a private tag holding
 * the full source and target paths. SynchronizeInternal must run after it. It reads _items[0],
 * picks the children by display name, and copies, registers or removes files on disk and in the
 * target project.
 */
using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Hierarchical category: its tree is one root item whose child items each hold their own
    /// fields.
    /// </summary>
    class P3DMiscellaneousSettingsSyncCategory : SyncCategory
    {
        /// <summary>
        /// Resolved through LogHelper on each access; in this class it only records fields skipped
        /// during synchronization.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Constructores
        /// </summary>
        internal P3DMiscellaneousSettingsSyncCategory(ProjectSynchronizer syncMng, P3DMiscellaneousSettingsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }
        
        /// <summary>
        /// Name that this category will be shown in the tree.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.MiscellaneousSettingsText;
            }
        }

        /// <summary>
        /// True because PreSyncInternal nests the pipe bend and spec sheet items under one root
        /// item instead of putting fields on the root itself.
        /// </summary>
        public override bool IsHierarchical
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// PreSync method that will be called internally in Synchronize() method
        /// </summary>
        protected override void PreSyncInternal()
        {
            // The flags read from these settings decide which of the two comparisons run and, for
            // spec sheets, whether overwrites, removals and additions are reported.
            P3DMiscellaneousSettingsSyncInfo syncInfo = _syncInfo as P3DMiscellaneousSettingsSyncInfo;
            
            // Write Status
            string statusMsg = string.Format(PlantToolsResources.MiscellaneousSettingsText, PlantToolsResources.MiscellaneousSettingsText);
            // The status is raised before any file is read or compared.
            RaiseStatusEvent(this, statusMsg, true);

            SyncPlantProject srcProject = _prjSyncer.SourceProject;
            SyncPlantProject tgtProject = _prjSyncer.TargetProject;

            // cast PRjPart
            var srcPipingPrj = (PipingProject)srcProject.P3DProjectPart;
            // Both project parts are cast to PipingProject to reach the bend config file and the
            // spec sheet names and directory.
            var tgtPipingPrj = (PipingProject)tgtProject.P3DProjectPart;

            var miscSyncItem = new SyncItem(PlantToolsResources.MiscellaneousSettingsText);
            // The root is added first and is the only entry in _items, which is why
            // SynchronizeInternal can read it as _items[0].
            _items.Add(miscSyncItem);

            // Pipe Bend Deafult setting
            if (syncInfo.PipeBendDefault.Synchronize)
            {
                var srcPipeBendConfigPath = srcPipingPrj.PipeBendConfigFile;  // source pipe bend files path 
                var tgtPipeBendConfigPath = tgtPipingPrj.PipeBendConfigFile;  // target pipe bend files path 

                // File content is compared, not paths, so two different paths holding identical
                // files produce no item. An unchanged bend setting therefore leaves no child under
                // the root.
                if (!SyncCategoryBase.FilesHaveSameContent(srcPipeBendConfigPath, tgtPipeBendConfigPath))
                {
                    SyncItem item = new SyncItem(PlantToolsResources.PipeBendDefalutText);
                    // The tag keeps the full paths because the field itself shows only the file
                    // names, and the copy in SynchronizeInternal needs the full paths.
                    MiscellaneousSettingsTag tag = new MiscellaneousSettingsTag(srcPipeBendConfigPath, tgtPipeBendConfigPath);
                    // using pipe bend config file name as current value and source value display in the UI.
                    item.AddModifiedField(PlantToolsResources.PipeBendDefalutText, Path.GetFileName(tgtPipeBendConfigPath), Path.GetFileName(srcPipeBendConfigPath), tag);
                    miscSyncItem.AddChild(item);
                }
            }

            // SpecSheets Option
            if (syncInfo.SpecSheets.Synchronize)
            {
                var srcSpecSheetFiles = srcPipingPrj.SpecSheetNames;
                var tgtSpecSheetFiles = tgtPipingPrj.SpecSheetNames;

                //SpecSheets
                var speecSheetSyncItem = new SyncItem(PlantToolsResources.SpecsText);
                // The spec sheet child is added whenever this option is on, even if no sheet
                // differs, so it can end up with no fields.
                miscSyncItem.AddChild(speecSheetSyncItem);

                // Loop through the SpecSheets thatexists in target and see that if they exist in source
                foreach (string specFile in tgtSpecSheetFiles)
                {
                    // Cancellation is polled once per sheet, and throwing aborts the whole
                    // pre-sync rather than returning a partial list.
                    if (SyncCategoryBase.PreSyncCancel)
                    {
                        throw new PreSyncCancelException("cancel from LayerColorSettingsSyncCategory");
                    }

                    // A name found on both sides can only be a modification, and a name found only
                    // in the target is a deletion candidate. The names carry no extension; it is
                    // appended where files are touched.
                    if (srcSpecSheetFiles.Contains(specFile))
                    {
                        // Sync MIscellaneousSettings
                        if (syncInfo.SpecSheets.OverwriteExistingItems)
                        {
                            // Paths are built as directory, backslash and name, with no extension,
                            // so one tag serves both the .pspx and the .pspc file. Example:
                            // directory D\Specs and sheet S give D\Specs\S, which is compared as
                            // D\Specs\S.pspx.
                            var tag = new MiscellaneousSettingsTag(
                                $"{srcPipingPrj.SpecSheetsDirectory}\\{specFile}",
                                $"{tgtPipingPrj.SpecSheetsDirectory}\\{specFile}");

                            // Only the .pspx files are compared, so a sheet whose .pspc alone
                            // differs is not reported. The sheet name is shown as both old and new
                            // value because only the content changes.
                            if (!FilesHaveSameContent($"{tag.SourcePath}.pspx", $"{tag.TargetPath}.pspx"))
                            {
                                // specfiles shoul be srcname, targetname.
                                speecSheetSyncItem.AddModifiedField(PlantToolsResources.SpecsText, specFile, specFile, tag);
                            }
                        }
                    }
                    else
                    {
                        // Remove
                        if (syncInfo.SpecSheets.RemoveItemsNotInSource)
                        {
                            // Delete specsheet and children
                            var tag = new MiscellaneousSettingsTag(
                                $"{srcPipingPrj.SpecSheetsDirectory}\\{specFile}",
                                $"{tgtPipingPrj.SpecSheetsDirectory}\\{specFile}");
                            // The deletion tag gets a source path too, although only its target
                            // path is used when deleting.
                            speecSheetSyncItem.AddDeletedField(PlantToolsResources.SpecsText, specFile, tag);
                        }
                    }
                }

                // Loop through the SpecSheets thatexists in source and see that if they exist in target
                if (syncInfo.SpecSheets.AddMissingItems)
                {
                    // This second pass runs over the source names. Names already present in the
                    // target were handled in the first loop, so only the missing ones become new
                    // fields.
                    foreach (string specFile in srcSpecSheetFiles)
                    {
                        if (SyncCategoryBase.PreSyncCancel)
                        {
                            throw new PreSyncCancelException("cancel from MiscellaneousSettingsSyncCategory");
                        }

                        //else New
                        if (!tgtSpecSheetFiles.Contains(specFile))
                        {
                            var tag = new MiscellaneousSettingsTag(
                                $"{srcPipingPrj.SpecSheetsDirectory}\\{specFile}",
                                $"{tgtPipingPrj.SpecSheetsDirectory}\\{specFile}");
                            speecSheetSyncItem.AddNewField(PlantToolsResources.SpecsText, specFile, tag);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Synchronize method that will be called internally in Synchronize() method
        /// </summary>
        protected override void SynchronizeInternal()
        {
            // cast to P3dProject
            var tgtPipingPrj = (PipingProject)_prjSyncer.TargetProject.P3DProjectPart;


            // Loop through the sync items and create tasks
            var syncItem = _items[0];
            var tgtProj = _prjSyncer.TargetProject;
            // Read once; it decides below whether a spec file is checked out and checked in, and
            // whether it is registered with or removed from the server.
            bool bCollabProj = tgtProj.IsCollaborationProject();


            // Children are matched by display name, so the names given in PreSyncInternal act as
            // keys here. A child with any other name is ignored.
            foreach (SyncItem item in syncItem.Items)
            {
                if (item.Name == PlantToolsResources.PipeBendDefalutText)
                {
                    foreach (SyncItemField field in item.Fields)
                    {
                        // Fields disabled from pre-sync are logged and skipped, leaving the target
                        // unchanged for them.
                        if (field.DisabledFromPresnc)
                        {
                            Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                            continue;
                        }
                        // Pipe bend fields are only created as Modified, so any other status falls
                        // through with nothing done.
                        if (field.Status == SyncStatus.Modified)
                        {
                            // Copy file from source to target
                            var tag = field.Tag as MiscellaneousSettingsTag;
                            // When both projects resolve to the same file, the copy is skipped,
                            // because a file cannot be copied onto itself.
                            if (!PathHelper.AreFilePathsEqual(tag.SourcePath, tag.TargetPath))
                            {
                                try
                                {
                                    // The copy overwrites the target in place, so if it fails
                                    // the existing target file is kept.
                                    File.Copy(tag.SourcePath, tag.TargetPath, true);
                                }
                                catch (Exception ex)
                                {
                                    // Every failure in the copy is wrapped, with both
                                    // paths in the message.
                                    throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, tag.SourcePath, tag.TargetPath), ex);
                                }
                            }
                        }
                        continue;
                    }
                    continue;
                }

                if (item.Name == PlantToolsResources.SpecsText)
                {
                    foreach (SyncItemField field in item.Fields)
                    {
                        if (field.DisabledFromPresnc)
                        {
                            Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                            continue;
                        }

                        // A field has one status, so at most one of the three branches below runs
                        // for it.
                        if (field.Status == SyncStatus.Modified)
                        {
                            // Copy file from source to target
                            var tag = field.Tag as MiscellaneousSettingsTag;
                            if (!PathHelper.AreFilePathsEqual(tag.SourcePath, tag.TargetPath))
                            {
                                try
                                {
                                    var tgtPspx = $"{tag.TargetPath}.pspx";

                                    bool checkedOut = false;
                                    // A check-out is attempted only in a collaboration project and
                                    // only when the target .pspx already exists. Its result is
                                    // kept so that the check-in below matches it.
                                    if (File.Exists(tgtPspx) && bCollabProj)
                                    {
                                        checkedOut = _prjSyncer.TargetProject.CheckOutFile(tgtPspx, "Piping");
                                    }

                                    // The overwrite flag is set because the target .pspx normally
                                    // already exists for a modified sheet. The .pspc is copied
                                    // along with it.
                                    File.Copy($"{tag.SourcePath}.pspx", tgtPspx, true);
                                    File.Copy($"{tag.SourcePath}.pspc", $"{tag.TargetPath}.pspc", true);

                                    if (File.Exists(tgtPspx))
                                    {
                                        // The check-in is reached only after both copies succeed,
                                        // and only if the check-out returned true.
                                        if (checkedOut)
                                        {
                                            _prjSyncer.TargetProject.CheckInFile(tgtPspx, "Piping");
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any failure in check-out, copy or check-in is wrapped, with
                                    // both extensionless paths in the message.
                                    throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, tag.SourcePath, tag.TargetPath), ex);
                                }
                            }
                        }

                        if (field.Status == SyncStatus.New)
                        {
                            // Copy file from source to target
                            var tag = field.Tag as MiscellaneousSettingsTag;
                            if (!PathHelper.AreFilePathsEqual(tag.SourcePath, tag.TargetPath))
                            {
                                try
                                {
                                    // No overwrite flag is set here, so if a file of that name
                                    // already exists in the target, File.Copy throws and the catch
                                    // wraps the exception. The .pspx is copied before the .pspc,
                                    // so a failure on the second leaves the first in place.
                                    File.Copy($"{tag.SourcePath}.pspx", $"{tag.TargetPath}.pspx");
                                    File.Copy($"{tag.SourcePath}.pspc", $"{tag.TargetPath}.pspc");

                                    var newpspx = $"{tag.TargetPath}.pspx";

                                    // Files are registered only after both copies. A collaboration
                                    // project additionally registers the file with the server.
                                    if (bCollabProj)
                                    {
                                        _prjSyncer.TargetProject.AddPnPSpecFileToProject(newpspx);
                                        _prjSyncer.TargetProject.AddPnPSpecFileToServer(newpspx);
                                    }
                                    else
                                    {
                                        _prjSyncer.TargetProject.AddPnPSpecFileToProject(newpspx);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, tag.SourcePath, tag.TargetPath), ex);
                                }
                            }
                        }

                        // Unlike the copy branches, deletion runs outside any try block, so
                        // failures here propagate unwrapped.
                        if (field.Status == SyncStatus.Deleted)
                        {
                            var tag = field.Tag as MiscellaneousSettingsTag;
                            var tgtPspx = $"{tag.TargetPath}.pspx";

                            // The collaboration branch calls only the server removal, and the
                            // other branch calls only the project removal.
                            if (bCollabProj)
                            {
                                _prjSyncer.TargetProject.RemovePnPSpecFileFromServer(tgtPspx);
                            }
                            else
                            {
                                _prjSyncer.TargetProject.RemovePnPSpecFileFromProject(tgtPspx);
                            }

                            // Each file is deleted only if it exists, so a missing .pspc does not
                            // stop the rest of the removal.
                            if (File.Exists($"{tag.TargetPath}.pspx"))
                            {
                                File.Delete($"{tag.TargetPath}.pspx");
                            }
                            if (File.Exists($"{tag.TargetPath}.pspc"))
                            {
                                File.Delete($"{tag.TargetPath}.pspc");
                            }

                            // Need to remove the file from target project.
                            tgtPipingPrj.SpecFileNames.Remove(field.NewValue);
                        }
                    }
                    continue;
                }
            }
        }

        /// <summary>
        /// An immutable pair of paths attached to each field in pre-sync. For spec sheets, both
        /// paths lack an extension.
        /// </summary>
        private class MiscellaneousSettingsTag
        {
            public MiscellaneousSettingsTag(string srcPath, string tgtPath)
            {
                SourcePath = srcPath;
                TargetPath = tgtPath;
            }

            public string SourcePath { get; }

            public string TargetPath { get; }
        }
    }
}
