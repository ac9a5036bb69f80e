/*
 * Synchronizes three groups of P&ID line settings: crossing style with gap width, manual gap
 * symbol, and standoff distance. Each group is included only when its option flag is set.
 * PreSyncInternal adds one SyncItem per enabled group, listing the target value before the source
 * value. SynchronizeInternal reads the same flags and copies the source values onto the target
 * project.
 */
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSync
{
    internal class LineSettingsSyncCategory : SyncCategory
    {
        private static ILog Log => LogHelper.Log();

        internal LineSettingsSyncCategory(ProjectSynchronizer syncMng, LineSettingsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        #region ISyncCategory Members

        public override string DisplayName
        {
            get { return PlantToolsResources.LineSettingsText; }
        }

        public override bool IsHierarchical
        {
            // Settings are shown grouped under one item per enabled option.
            get { return true; }
        }

        #endregion

        #region SyncCategory Members

        protected override void PreSyncInternal()
        {
            var syncInfo = this._syncInfo as LineSettingsSyncInfo;
            if (syncInfo == null)
                return;

            var sourcePV = this._prjSyncer.SourceProject.PnIdProjectPart;
            var targetV = this._prjSyncer.TargetProject.PnIdProjectPart;

            if (syncInfo.LineCrossingStyle)
            {
                var item = new SyncItem(PlantToolsResources.LineCrossingStyleText);
                this._items.Add(item);

                // IsGap is read from the project itself, while the gap width comes from the P&ID
                // project part.
                var targetIsGap = this._prjSyncer.TargetProject.IsGap;
                var sourceIsGap = this._prjSyncer.SourceProject.IsGap;

                // The boolean is shown as the Gap or Loop resource text.
                item.AddField(PlantToolsResources.LineCrossingStyleText,
                    targetIsGap ? PlantToolsResources.Gap : PlantToolsResources.Loop,
                    sourceIsGap ? PlantToolsResources.Gap : PlantToolsResources.Loop);

                // Numeric values are compared as strings produced by ToString.
                item.AddField(PlantToolsResources.GapLoopWidth,
                    targetV.GapWidth.ToString(), sourcePV.GapWidth.ToString());
            }

            if (syncInfo.ManualGapSymbol)
            {
                var item = new SyncItem(PlantToolsResources.ManualGapSymbolText);
                this._items.Add(item);

                item.AddField(PlantToolsResources.SymbolText, targetV.GapSymbolName, sourcePV.GapSymbolName);
            }

            if (syncInfo.StandoffDistance)
            {
                var item = new SyncItem(PlantToolsResources.StandoffDistanceText);
                this._items.Add(item);

                item.AddField(PlantToolsResources.StandoffXText, targetV.StandOffDistance.ToString(),
                    sourcePV.StandOffDistance.ToString());
            }
        }

        /// <summary>
        /// Changes are applied from the option flags alone, without reading the preview items or
        /// their statuses. Every enabled group is therefore copied, even when the values already
        /// match.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            var syncInfo = this._syncInfo as LineSettingsSyncInfo;
            if (syncInfo == null)
                return;

            var sourceV = this._prjSyncer.SourceProject.PnIdProjectPart;
            var targetV = this._prjSyncer.TargetProject.PnIdProjectPart;

            if (syncInfo.LineCrossingStyle)
            {
                // The crossing style and the gap width are copied together, mirroring the two
                // fields shown in the preview.
                this._prjSyncer.TargetProject.IsGap = this._prjSyncer.SourceProject.IsGap;

                targetV.GapWidth = sourceV.GapWidth;
            }

            if (syncInfo.ManualGapSymbol)
            {
                targetV.GapSymbolName = sourceV.GapSymbolName;
            }

            if (syncInfo.StandoffDistance)
            {
                targetV.StandOffDistance = sourceV.StandOffDistance;
            }
        }

        #endregion
    }
}
