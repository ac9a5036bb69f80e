/*
 * Synchronizes two P&ID pipe-spec settings from the source to the target project: whether the
 * project is spec driven, and the PIDToSpecClassMapping.xml file in the project folder.
 * PreSyncInternal records each difference it is asked to check as a field and adds the item only
 * when at least one field exists. SynchronizeInternal then applies every enabled Modified field
 * and marks the target database modified.
 */
using System.IO;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSync
{
    internal class PipeSpecsInPidSyncCategory : SyncCategory
    {
        internal PipeSpecsInPidSyncCategory(ProjectSynchronizer synchronizer, PipeSpecsInPidSyncInfo syncInfo)
            : base(synchronizer, syncInfo) { }

        public override string DisplayName =>
            PlantToolsResources.PipeSpecsInPIDText;

        public override bool IsHierarchical => false;

        protected override void PreSyncInternal()
        {
            // Both methods do nothing unless the info is of this type and Synchronize is set.
            if (_syncInfo is not PipeSpecsInPidSyncInfo info)
                return;
            if (!info.Synchronize)
                return;

            PnIdProject srcPrj = _prjSyncer.SourceProject.PnIdProjectPart;
            PnIdProject tgtPrj = _prjSyncer.TargetProject.PnIdProjectPart;
            SyncItem item = new(PlantToolsResources.PipeSpecsInPIDText);

            bool shouldAddItem = false; // only add item if there are modifications

            // Recorded only when the two projects' spec-driven flags differ, with both values
            // stored as text, e.g. True and False.
            if (info.SyncModeSettings && srcPrj.IsSpecDrivenProject() != tgtPrj.IsSpecDrivenProject())
            {
                item.AddField(
                    PlantToolsResources.SyncModeSettings,
                    srcPrj.IsSpecDrivenProject().ToString(), tgtPrj.IsSpecDrivenProject().ToString(), SyncStatus.Modified);
                shouldAddItem = true;
            }

            if (info.SyncMappingSettings)
            {
                string srcPath = Path.Combine(srcPrj.OwnerPlantProject.ProjectFolderPath, @"PIDToSpecClassMapping.xml");
                string tgtPath = Path.Combine(tgtPrj.OwnerPlantProject.ProjectFolderPath, @"PIDToSpecClassMapping.xml");

                // A field is recorded when the source file exists and the target's is missing or
                // has different content. If the source lacks the file, nothing is recorded, even
                // if the target has one.
                bool isMappingFileOnSourceAndTargetPresent = File.Exists(srcPath) && File.Exists(tgtPath);
                bool isNewMappingFileAvailable = File.Exists(srcPath) && !File.Exists(tgtPath);
                bool isMappingFileChanged = isMappingFileOnSourceAndTargetPresent
                    && !SyncCategoryBase.FilesHaveSameContent(srcPath, tgtPath);
                if (isNewMappingFileAvailable || isMappingFileChanged)
                {
                    item.AddField(
                        PlantToolsResources.SyncObjectMappingSettings,
                        @"PIDToSpecClassMapping.xml", @"PIDToSpecClassMapping.xml", SyncStatus.Modified);
                    shouldAddItem = true;
                }
            }

            if (shouldAddItem)
                _items.Add(item);
        }

        protected override void SynchronizeInternal()
        {
            const string specMapXmlFileName = @"PIDToSpecClassMapping.xml";

            if (_syncInfo is not PipeSpecsInPidSyncInfo info || !info.Synchronize)
                return;

            PnIdProject srcPrj = _prjSyncer.SourceProject.PnIdProjectPart;
            PnIdProject tgtPrj = _prjSyncer.TargetProject.PnIdProjectPart;

            foreach (SyncItem item in _items)
            {
                foreach (SyncItemField field in item.Fields)
                {
                    if (field.DisabledFromPresnc)
                        continue;

                    if (field.Status == SyncStatus.Modified)
                    {
                        if (field.Name == PlantToolsResources.SyncModeSettings)
                        {
                            // Copies the source's spec-driven flag, as read at this moment, to the
                            // target.
                            tgtPrj.SetIsSpecDrivenProject(srcPrj.IsSpecDrivenProject());
                        }
                        else if (field.Name == PlantToolsResources.SyncObjectMappingSettings)
                        {
                            string srcPath = Path.Combine(srcPrj.OwnerPlantProject.ProjectFolderPath, specMapXmlFileName);
                            string tgtPath = Path.Combine(tgtPrj.OwnerPlantProject.ProjectFolderPath, specMapXmlFileName);

                            // Skipped when the source file no longer exists; otherwise the
                            // target's copy is overwritten or created.
                            if (File.Exists(srcPath))
                            {
                                File.Copy(srcPath, tgtPath, true);
                            }
                        }
                    }
                }
            }

            // Runs after the loop whether or not any field was applied, as long as Synchronize is
            // set.
            _prjSyncer.TargetProject.SetDatabaseModified();
        }
    }
}
