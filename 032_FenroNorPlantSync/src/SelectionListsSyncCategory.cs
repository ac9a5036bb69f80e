/*
 * Compares the selection lists of a source project's P&ID part with those of a target project,
 * then applies the chosen differences to the target. PreSyncInternal scans the target lists and
 * then the source lists, filling the inherited _items collection with one SyncItem per list. Each
 * item holds per-entry fields whose tags carry the entry value and description.
 * SynchronizeInternal later reads that same _items collection, skips anything flagged
 * DisabledFromPresnc, and adds, removes or updates lists, entries and their localized strings in
 * the target. The OptionsSyncInfo flags AddMissingItems and RemoveItemsNotInSource decide which
 * differences are recorded at all.
 */
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantSyncCommon;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Sync category for selection lists: each list becomes an item, each list entry a field, and
    /// each entry's description a subfield under that field.
    /// </summary>
    internal class SelectionListsSyncCategory : SyncCategory
    {
        /// <summary>
        /// Resolved through the shared logger helper on every access instead of being cached; used
        /// only for debug traces of skipped items and fields.
        /// </summary>
        private static log4net.ILog Log
        {
            get
            {
                return PlantToolLogger.LogHelper.Log();
            }
        }


        #region Constructor
        internal SelectionListsSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }
        #endregion


        #region Pre Sync
        public override string DisplayName
        {
            get
            {
                return PlantToolResources.Resources.PlantToolsResources.SelectionListsText;
            }
        }
        /// <summary>
        /// Returns true; the items built below nest entry fields under each list and a description
        /// subfield under each entry.
        /// </summary>
        public override bool IsHierarchical { get => true; }
        /// <summary>
        /// Fills _items for the later apply step and returns with no items when _syncInfo is not an
        /// OptionsSyncInfo. Every loop checks PreSyncCancel and throws PreSyncCancelException, so a
        /// cancel stops the scan part way; items already added stay in _items.
        /// </summary>
        protected override void PreSyncInternal()
        {
            OptionsSyncInfo syncInfo = _syncInfo as OptionsSyncInfo;
            if (syncInfo == null)
                return;

            // The source is read as a general Project and the target as a PnIdProject; both expose
            // their lists through Picklists, looked up by name.
            Project sourceProject = _prjSyncer.SourceProject.PnIdProjectPart;
            PnIdProject targetProject = _prjSyncer.TargetProject.PnIdProjectPart;

            PnPPicklistCollection sourcePickLists = sourceProject.Picklists;
            PnPPicklistCollection targetPickLists = targetProject.Picklists;

            foreach (PnPPicklist targetPickList in targetPickLists)
            {
                if (PreSyncCancel)
                    throw new PreSyncCancelException($"cancel from SelectionListsSyncCategory");

                // Only regular lists are compared, and the end-connection list is also skipped by
                // name.
                if (targetPickList.Type != Project.PicklistRegular)
                    continue;

                if (targetPickList.Name == Project.PicklistEndConnection)
                    continue;

                if (targetPickList.Type == Project.PicklistEndConnection)
                    continue;

                // A list present on both sides starts as NotModified, and its entries are matched
                // by Value, never by position.
                if (sourcePickLists.Contains(targetPickList.Name))
                {
                    PlantSyncCommon.SyncItem syncItem = new PlantSyncCommon.SyncItem(SyncStatus.NotModified, targetPickList.Name);
                    _items.Add(syncItem);

                    PnPPicklist sourcePickList = sourcePickLists[targetPickList.Name];

                    foreach (PnPPicklistItem targetPicklistItem in targetPickList)
                    {
                        if (PreSyncCancel)
                            throw new PreSyncCancelException($"cancel from SelectionListsSyncCategory");

                        // An entry on both sides is recorded as not modified, with a Description
                        // subfield marked Modified only when the texts differ. For example, target
                        // "Pump" and source "Pump unit" give Modified with old "Pump" and new
                        // "Pump unit". The != test is an ordinal comparison, so "pump" against
                        // "Pump" also counts as a change.
                        if (sourcePickList.Contains(targetPicklistItem.Value))
                        {
                            PnPPicklistItem sourcePicklistItem = sourcePickList[targetPicklistItem.Value];

                            PickListItemTag itemPickListItemTag = new PickListItemTag(targetPicklistItem.Value, targetPicklistItem.Description);

                            SyncItemField itmField = syncItem.AddNotModifiedField(PlantToolResources.Resources.PlantToolsResources.ValueText, targetPicklistItem.Value, itemPickListItemTag);
                            SyncStatus status = ((targetPicklistItem.Description != sourcePicklistItem.Description) ? SyncStatus.Modified : SyncStatus.NotModified);
                            itmField.AddSubField(PlantToolResources.Resources.PlantToolsResources.DescriptionText, targetPicklistItem.Description, sourcePicklistItem.Description, status);
                        }
                        else if (syncInfo.RemoveItemsNotInSource)
                        {
                            // The entry exists only in the target and removal is enabled, so it is
                            // recorded as deleted, with null as the new description.
                            PickListItemTag itemPickListItemTag = new PickListItemTag(targetPicklistItem.Value, targetPicklistItem.Description);

                            SyncItemField fieldItem = syncItem.AddDeletedField(PlantToolResources.Resources.PlantToolsResources.ValueText, targetPicklistItem.Value, itemPickListItemTag);
                            fieldItem.AddSubField(PlantToolResources.Resources.PlantToolsResources.DescriptionText, targetPicklistItem.Description, null, SyncStatus.Deleted);
                        }
                        else
                        {
                            // The entry exists only in the target and removal is off, so it is
                            // kept with identical old and new descriptions. It has no tag, so
                            // every case in SynchronizeInternal does nothing with it.
                            SyncItemField @field = syncItem.AddNotModifiedField(PlantToolResources.Resources.PlantToolsResources.ValueText, targetPicklistItem.Value);
                            @field.AddSubField(PlantToolResources.Resources.PlantToolsResources.DescriptionText, targetPicklistItem.Description, targetPicklistItem.Description, SyncStatus.NotModified);
                        }
                    }

                    // With AddMissingItems, entries found only in the source are appended to this
                    // list's item as new fields with a null old description.
                    if (syncInfo.AddMissingItems)
                    {
                        foreach (PnPPicklistItem sourcePicklistItem in sourcePickList)
                        {
                            if (PreSyncCancel)
                                throw new PreSyncCancelException($"cancel from SelectionListsSyncCategory");

                            if (!targetPickList.Contains(sourcePicklistItem.Value))
                            {
                                PickListItemTag itemPickListItemTag = new PickListItemTag(sourcePicklistItem.Value, sourcePicklistItem.Description);

                                SyncItemField @field = syncItem.AddNewField(PlantToolResources.Resources.PlantToolsResources.ValueText, sourcePicklistItem.Value, itemPickListItemTag);
                                @field.AddSubField(PlantToolResources.Resources.PlantToolsResources.DescriptionText, null, sourcePicklistItem.Description, SyncStatus.New);
                            }
                        }
                    }
                }
                else if (syncInfo.RemoveItemsNotInSource)
                {
                    // The whole list is missing from the source. A list still in use in the target
                    // is kept as NotModified with a warning, so it is never offered for deletion.
                    // Otherwise the list is marked Deleted.
                    bool isInUse = _prjSyncer.TargetProject.IsPickListInUse(targetPickList.Name);
                    if (isInUse)
                    {
                        PlantSyncCommon.SyncItem syncItem = new PlantSyncCommon.SyncItem(SyncStatus.NotModified, targetPickList.Name)
                        {
                            Warning = PlantToolResources.Resources.PlantToolsResources.SelectionListInUse
                        };
                        _items.Add(syncItem);
                    }
                    else
                    {
                        PlantSyncCommon.SyncItem syncItem = new PlantSyncCommon.SyncItem(SyncStatus.Deleted, targetPickList.Name);
                        _items.Add(syncItem);
                    }
                }
                else
                {
                    // The list is missing from the source and removal is off, so it is shown
                    // unchanged and has no fields.
                    PlantSyncCommon.SyncItem syncItem = new PlantSyncCommon.SyncItem(SyncStatus.NotModified, targetPickList.Name);
                    _items.Add(syncItem);
                }
            }

            // The second pass only finds lists the target lacks, so it is skipped entirely when
            // AddMissingItems is off.
            if (!syncInfo.AddMissingItems)
                return;

            foreach (PnPPicklist sourcePickList in sourcePickLists)
            {
                if (PreSyncCancel)
                    throw new PreSyncCancelException($"cancel from SelectionListsSyncCategory");

                // Same filter as the target pass, so both passes consider the same kinds of list.
                if (sourcePickList.Type != Project.PicklistRegular)
                    continue;

                if (sourcePickList.Name == Project.PicklistEndConnection)
                    continue;

                if (sourcePickList.Type == Project.PicklistEndConnection)
                    continue;

                // Lists present on both sides were already handled in the first pass.
                if (targetPickLists.Contains(sourcePickList.Name))
                    continue;

                // A list new to the target gets every source entry as a new field, each with a
                // null old description.
                PlantSyncCommon.SyncItem syncItem = new PlantSyncCommon.SyncItem(SyncStatus.New, sourcePickList.Name);
                _items.Add(syncItem);

                foreach (PnPPicklistItem sourcePicklistItem in sourcePickList)
                {
                    if (PreSyncCancel)
                        throw new PreSyncCancelException($"cancel from SelectionListsSyncCategory");

                    PickListItemTag itemPickListItemTag = new PickListItemTag(sourcePicklistItem.Value, sourcePicklistItem.Description);

                    SyncItemField @field = syncItem.AddNewField(PlantToolResources.Resources.PlantToolsResources.ValueText, sourcePicklistItem.Value, itemPickListItemTag);
                    @field.AddSubField(PlantToolResources.Resources.PlantToolsResources.DescriptionText, null, sourcePicklistItem.Description, SyncStatus.New);
                }
            }
        }
        #endregion


        #region Synchronize
        /// <summary>
        /// Applies _items to the target. Exclusive mode is requested before any change, and
        /// SetDatabaseModified runs only after the loop completes. A PlantSyncException from a
        /// failed add or remove leaves earlier changes in place and skips that final call.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            _prjSyncer.TargetProject.SetExclusiveMode(true);

            Project targetProject = _prjSyncer.TargetProject.PnIdProjectPart;
            PnPPicklistCollection picklistCollection = targetProject.Picklists;

            // Items are processed in the order PreSyncInternal added them; items with NotModified
            // status match no case and are left untouched.
            foreach (PlantSyncCommon.SyncItem item in _items)
            {

                // Items and fields deselected before the run are logged at debug level and
                // skipped.
                if (item.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItem: {0} - DisabledFromPresnc == {1}", item.Name, item.DisabledFromPresnc);
                    continue;
                }

                PnPPicklist targetPickList = null;
                switch (item.Status)
                {
                    case SyncStatus.Modified:
                        // Looked up by name; pre-sync only builds fields for lists it found in the
                        // target.
                        targetPickList = picklistCollection[item.Name];

                        foreach (SyncItemField fieldItem in item.Fields)
                        {
                            if (fieldItem.DisabledFromPresnc)
                            {
                                Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", fieldItem.Name, fieldItem.DisabledFromPresnc);
                                continue;

                            }
                            // The tag is null for fields recorded without one, and every case
                            // below then does nothing for that field.
                            PickListItemTag itemPickListItemTag = fieldItem.Tag as PickListItemTag;

                            switch (fieldItem.Status)
                            {
                                case SyncStatus.Modified:
                                    // SubFields[0] is the Description subfield added in pre-sync,
                                    // and its NewValue is the source description.
                                    if (itemPickListItemTag != null && fieldItem.SubFields.Count > 0)
                                    {
                                        // Update pickListItem
                                        targetPickList[itemPickListItemTag.Value].Description = fieldItem.SubFields[0].NewValue;
                                        // update string table
                                        var stt = targetProject.GetStringTableTypeForPickListDescription();
                                        // The localized description in the string table is updated
                                        // along with the entry, using the list name and entry
                                        // value; the call's result is discarded.
                                        _ = targetProject.OwnerPlantProject.GetStringTableReader().SetLocalizedString(stt, targetPickList.Name, itemPickListItemTag.Value, fieldItem.SubFields[0].NewValue);
                                    }
                                    break;

                                case SyncStatus.Deleted:
                                    // A failed removal aborts the whole synchronization with an
                                    // exception that names the entry and the list.
                                    if (itemPickListItemTag != null)
                                    {
                                        // Remove PickListItem 
                                        if (!targetPickList.Remove(itemPickListItemTag.Value))
                                            throw new PlantSyncException(string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotRemoveSelectionListEntry, itemPickListItemTag.Value, targetPickList.Name));


                                        // Remove localized strings
                                        var sttReaderPLDesc = targetProject.GetStringTableTypeForPickListDescription();
                                        // Both the description and the value string-table entries
                                        // are removed under the key "ListName-Value", so list
                                        // "Color" with entry "RED" gives "Color-RED". Results are
                                        // discarded, so a missing string does not stop the sync.
                                        _ = targetProject.OwnerPlantProject.GetStringTableReader().RemoveLocalizedString(sttReaderPLDesc, targetPickList.Name + "-" + itemPickListItemTag.Value);

                                        var sttReaderPL = targetProject.GetStringTableTypeForPickLisValue();
                                        _ = targetProject.OwnerPlantProject.GetStringTableReader().RemoveLocalizedString(sttReaderPL, targetPickList.Name + "-" + itemPickListItemTag.Value);
                                    }
                                    break;

                                case SyncStatus.New:
                                    // Add returns null on failure, which becomes an exception;
                                    // otherwise the source value and description are written into
                                    // the target list.
                                    if (itemPickListItemTag != null && targetPickList.Add(itemPickListItemTag.Value, itemPickListItemTag.Description) == null)
                                        throw new PlantSyncException(string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotAddSelectionListEntry, itemPickListItemTag.Value, targetPickList.Name));
                                    break;
                            }
                        }
                        break;

                    case SyncStatus.New:
                        // create new selectionlist
                        targetPickList = picklistCollection.Add(item.Name, item.Name, false);
                        // The new list is created with item.Name passed for both name arguments. A
                        // null result aborts the sync before any entries are added.
                        if (targetPickList == null)
                            throw new PlantSyncException(string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotAddSelectionList, item.Name));

                        // Add the items to the selectionlist
                        foreach (SyncItemField fieldItem in item.Fields)
                        {
                            if (fieldItem.DisabledFromPresnc)
                            {
                                Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", fieldItem.Name, fieldItem.DisabledFromPresnc);
                                continue;
                            }

                            PickListItemTag itemPickListItemTag = fieldItem.Tag as PickListItemTag;
                            // Entries are added in pre-sync order from their tags, and a null
                            // result from Add aborts with the entry and list names.
                            if (itemPickListItemTag != null && targetPickList.Add(itemPickListItemTag.Value, itemPickListItemTag.Description) == null)
                                throw new PlantSyncException(string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotAddSelectionListEntry, itemPickListItemTag.Value, targetPickList.Name));
                        }
                        break;

                    case SyncStatus.Deleted:
                        // Removes the whole list; pre-sync marks a list Deleted only when the
                        // target reports it as not in use.
                        if (!picklistCollection.Remove(item.Name))
                            throw new PlantSyncException(string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotRemoveSelectionList, item.Name));
                        break;
                }
            }

            // Flags the target database as changed once every item has been applied.
            _prjSyncer.TargetProject.SetDatabaseModified();
        }

        /// <summary>
        /// Fixed pair of entry value and description stored in a field's Tag, so the apply step can
        /// add, remove or update an entry without reading the source project again.
        /// </summary>
        private class PickListItemTag
        {
            private readonly string _value;
            private readonly string _description;

            public PickListItemTag(string value, string description)
            {
                this._value = value;
                this._description = description;
            }

            public string Value
            {
                get
                {
                    return this._value;
                }
            }

            public string Description
            {
                get
                {
                    return this._description;
                }
            }
        }
        #endregion
    }
}
