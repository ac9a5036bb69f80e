/*
 * Synchronizes the flat list of drawing history status names from the source P&ID project part to
 * the target. PreSyncInternal builds a single SyncItem, and each of its fields is one status name.
 * A field is marked not modified, deleted, new, or, when a status that should be removed is still
 * in use, kept with a warning. SynchronizeInternal reads that item from _items[0]. If any field is
 * deleted, the target's list is cleared and rebuilt from the names that survive; otherwise new
 * names are simply appended. Statuses are matched by exact name.
 */
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Generic;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantSyncCommon;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using System.Collections.Specialized;

namespace FenroNor.PlantSync
{
    internal class DrawingHistoryStatusSyncCategory : SyncCategory
    {
        private static ILog Log { get { return LogHelper.Log(); } }

        #region ctor

        internal DrawingHistoryStatusSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }
        #endregion

        #region Public Properties

        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.DrawingHistoryStatusText;
            }
        }

        /// <summary>
        /// Not hierarchical: all statuses sit as fields of one item rather than as separate items.
        /// </summary>
        public override bool IsHierarchical
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Pre-sync

        protected override void PreSyncInternal()
        {
            OptionsSyncInfo optionsSyncInfo = _syncInfo as OptionsSyncInfo;

            if (optionsSyncInfo == null) return;

            Project srcPrj = _prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtPrj = _prjSyncer.TargetProject.PnIdProjectPart;

            List<DrawingHistoryStatus> srcStatuses = srcPrj.DrawingHistoryStatuses;
            List<DrawingHistoryStatus> tgtStatuses = tgtPrj.DrawingHistoryStatuses;

            // The single item that SynchronizeInternal reads as _items[0].
            SyncItem syncItem = new SyncItem(PlantToolsResources.DrawingHistoryStatusText);
            _items.Add(syncItem);

            foreach (DrawingHistoryStatus tgtStatus in tgtStatuses)
            {
                if (PreSyncCancel)
                    throw new PreSyncCancelException("cancel from DrawingHistoryStatusSyncCategory");
                
				DrawingHistoryStatus syncStatus = FindStatus(srcStatuses, tgtStatus);
                // A target status missing from the source is a removal candidate only when
                // RemoveItemsNotInSource is set; otherwise it stays unchanged.
                if (syncStatus == null && optionsSyncInfo.RemoveItemsNotInSource)
                {
                    // A status still in use is kept and flagged with a warning instead of being
                    // marked deleted.
                    if (tgtPrj.IsDrawingHistoryStatusInUse(tgtStatus.Name))
                        syncItem.AddNotModifiedWarningField(PlantToolsResources.DrawingHistoryStatusText, tgtStatus.Name, null, PlantToolsResources.StatusInUse);
                    else
                        syncItem.AddDeletedField(PlantToolsResources.DrawingHistoryStatusText, tgtStatus.Name);
                }
                else
                    syncItem.AddNotModifiedField(PlantToolsResources.DrawingHistoryStatusText, tgtStatus.Name);
            }

            // Source statuses missing from the target are appended after the target's fields, so
            // in a rebuild they land at the end of the list.
            if (optionsSyncInfo.AddMissingItems)
            {
                foreach (DrawingHistoryStatus syncStatus in srcStatuses)
                {
                    if (PreSyncCancel)
                        throw new PreSyncCancelException("cancel from DrawingHistoryStatusSyncCategory");
                    
					if (FindStatus(tgtStatuses, syncStatus) == null)
                    {
                        syncItem.AddNewField(PlantToolsResources.DrawingHistoryStatusText, syncStatus.Name);
                    }
                }
            }
        }

        #endregion

        #region Sync

        protected override void SynchronizeInternal()
        {
            Project tgtPrj = _prjSyncer.TargetProject.PnIdProjectPart;
            // Requires the pre-sync to have added its single item; the method indexes it directly.
            SyncItem srcItem = _items[0];

            StringCollection statusNames = null;
            // A name collection is built only when something is to be deleted, which switches the
            // method from appending to clearing and rebuilding.
            if (srcItem.HasFieldsWithStatus(SyncStatus.Deleted))
                statusNames = new StringCollection();

            foreach (SyncItemField syncField in srcItem.Fields)
            {
                if (syncField.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncField.Name, syncField.DisabledFromPresnc);
                    // Disabled fields still keep their current names in a rebuild. Disabled new
                    // fields are skipped because those names are not in the target yet.
                    if (statusNames != null && syncField.Status != SyncStatus.New)
                        statusNames.Add(syncField.ActualValue);
                    continue;
                }
                switch (syncField.Status)
                {
                    case SyncStatus.Deleted:
                        // Deleted names are left out of the collection, so they disappear when the
                        // list is rebuilt.
                        continue;

                    case SyncStatus.New:
                        // In rebuild mode a new name is only collected; otherwise it is added to
                        // the target at once.
                        if (statusNames != null)
                            statusNames.Add(syncField.NewValue);
                        else
                        {
                            try
                            {
                                tgtPrj.AddDrawingHistoryStatus(syncField.NewValue);    
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotAddDrawingHistoryStatus, syncField.NewValue), ex);
                            }
                        }
                        break;

                    case SyncStatus.NotModified:
                        if (statusNames != null)
                            statusNames.Add(syncField.NewValue);
                        break;

                    default:
                        break;
                }
            }

            // Example: target {A, B, C}, source {A, C, D}, both options on, B not in use. B is
            // deleted, the collected names are A, C, D, and the target is cleared and refilled in
            // that order.
            if (statusNames != null)
            {
                tgtPrj.ClearDrawingHistoryStatuses();
                foreach (string statusName in statusNames)
                {
                    try
                    {
                        tgtPrj.AddDrawingHistoryStatus(statusName);
                    }
                    catch (Exception ex)
                    {
                        throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotAddDrawingHistoryStatus, statusName), ex);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns the first status in list whose Name equals dwgStatus.Name with case-sensitive
        /// string ==, or null.
        /// </summary>
        private DrawingHistoryStatus FindStatus(List<DrawingHistoryStatus> list, DrawingHistoryStatus dwgStatus)
        {
            foreach (DrawingHistoryStatus status in list)
            {
                if (status.Name == dwgStatus.Name)
                    return status;
            }
            return null;
        }
    }
}
