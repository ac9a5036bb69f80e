/*
 * Copies the source project's work history prompt setting onto the target. PreSyncInternal records
 * one item with one field showing the target and source settings as text, and SynchronizeInternal
 * copies the enum value only when that item is Modified.
 */
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace FenroNor.PlantSync {
    class WorkHistoryPromptsSyncCategory : SyncCategory {
        private static ILog Log => LogHelper.Log();

        internal WorkHistoryPromptsSyncCategory(ProjectSynchronizer syncMng, SimpleSyncInfo syncInfo) : base(syncMng, syncInfo) {}

        public override string DisplayName {
            get {
                return PlantToolsResources.WorkHistoryPromptsText;
            }
        }

        public override bool IsHierarchical => false;

        /// <summary>
        /// Nothing is added when the options are not SimpleSyncInfo or Synchronize is off, and
        /// SynchronizeInternal then returns at once. The status compares enum values, not texts, so
        /// NotSet against GlobalOverride is Modified although both show as empty.
        /// </summary>
        protected override void PreSyncInternal() {
            var syncInfo = this._syncInfo as SimpleSyncInfo;
            if (syncInfo == null) {
                return;
            }

            PnIdProject srcPrj = _prjSyncer.SourceProject.PnIdProjectPart;
            PnIdProject tgtPrj = _prjSyncer.TargetProject.PnIdProjectPart;

            if (syncInfo.Synchronize) {
                SyncItem itm = new SyncItem(PlantToolsResources.WorkHistoryPromptsText);
                var status = tgtPrj.WorkHistoryPromptType != srcPrj.WorkHistoryPromptType ? SyncStatus.Modified : SyncStatus.NotModified;
                itm.AddField(PlantToolsResources.WorkHistoryPromptsText, GetWorkHistoryPromptDescription(tgtPrj.WorkHistoryPromptType), GetWorkHistoryPromptDescription(srcPrj.WorkHistoryPromptType), status);
                _items.Add(itm);
            }
        }

        protected override void SynchronizeInternal() {
            if (_items.Count == 0)
                return;

            // Only the first item is read, since PreSyncInternal adds at most one.
            if (_items[0].Status == SyncStatus.Modified) {
                PnIdProject srcPrj = _prjSyncer.SourceProject.PnIdProjectPart;
                PnIdProject tgtPrj = _prjSyncer.TargetProject.PnIdProjectPart;
                tgtPrj.WorkHistoryPromptType = srcPrj.WorkHistoryPromptType;
            }
        }

        /// <summary>
        /// NotSet, GlobalOverride and any value not listed fall through to an empty string.
        /// </summary>
        private static string GetWorkHistoryPromptDescription(WorkHistoryPromptType promptType) {
            switch (promptType) {
                case WorkHistoryPromptType.NotSet:
                case WorkHistoryPromptType.GlobalOverride:
                    break;
                case WorkHistoryPromptType.OnPrjDwgsOpen:
                    return PlantToolsResources.OpeningProjectDrawingsHistoryPromptText;
                case WorkHistoryPromptType.OnPrjDwgsClose:
                    return PlantToolsResources.ClosingProjectDrawingsHistoryPromptText;
                case WorkHistoryPromptType.Never:
                    return PlantToolsResources.NeverHistoryPromptText;
            }
            return string.Empty;
        }
    }
}
