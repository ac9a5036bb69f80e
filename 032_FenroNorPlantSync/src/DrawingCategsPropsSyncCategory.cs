/*
 * Compares the drawing categories and their drawing properties of the source and target P&ID
 * project parts, and applies the differences to the target. PreSyncInternal fills _items with one
 * SyncItem per category. Each item carries a category status and one field per property.
 * SynchronizeInternal then walks those items and adds or removes categories and properties in the
 * target, so it relies on the pre-sync having run. The category named by General is ignored on
 * both sides, and all matching is by exact name. Cancellation is checked inside every pre-sync
 * loop and ends the pre-sync with a PreSyncCancelException.
 */
using Autodesk.ProcessPower.ProjectManager;
using System.Collections.Generic;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantSyncCommon;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Hierarchical sync category: each SyncItem stands for one drawing category, and its fields
    /// stand for that category's drawing properties.
    /// </summary>
    internal class DrawingCategsPropsSyncCategory : SyncCategory
    {
        /// <summary>
        /// Resolved through LogHelper on every access rather than cached in a field.
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }
        /// <summary>
        /// Category name excluded from comparison in both directions, so it is never listed, added
        /// or deleted.
        /// </summary>
        private const string General = "General";

        #region ctor

        internal DrawingCategsPropsSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }
        #endregion

        #region Public Properties

        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.DrawingCategAndPropText;
            }
        }

        public override bool IsHierarchical
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region Pre-sync

        /// <summary>
        /// Carries a source property's name and description on a new field, so the sync step can
        /// build the property without reading the source project again.
        /// </summary>
        private class DrawingPropsTag
        {
            private readonly string _name;
            private readonly string _description;

            public DrawingPropsTag(string name, string description)
            {
                _name = name;
                _description = description;
            }

            public string Name
            {
                get { return _name; }
            }

            public string Description
            {
                get { return _description; }
            }
        }

        /// <summary>
        /// Two passes: first over target categories (kept, deleted or diffed by property), then
        /// over source categories missing from the target (new).
        /// </summary>
        protected override void PreSyncInternal()
        {
            OptionsSyncInfo optionsSyncInfo = _syncInfo as OptionsSyncInfo;

            // Without option settings no items are added, so the later sync step has nothing to
            // apply.
            if (optionsSyncInfo == null) return;

            Project srcPrj = _prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtPrj = _prjSyncer.TargetProject.PnIdProjectPart;

            List<DrawingCategory> srcCategories = srcPrj.GetDrawingCategoryMetadata();
            List<DrawingCategory> tgtCategories = tgtPrj.GetDrawingCategoryMetadata();

            foreach (DrawingCategory tgtCategory in tgtCategories)
            {
                if (PreSyncCancel)
                    throw new PreSyncCancelException("cancel from DrawingCategsPropsSyncCategory");

                if (tgtCategory.Name == General)
                    continue;

                // Read before the match test because both the matched and the unmatched branches
                // list the target's properties.
                List<DrawingProperty> tgtProperties = tgtPrj.GetDrawingPropertyMetadata(tgtCategory.Name);
                DrawingCategory syncCategory = FindCategory(tgtCategory.Name, srcCategories);

                if (syncCategory != null)
                {
                    // A category present in both projects is itself marked not modified; its
                    // differences are recorded as property fields beneath it.
                    SyncItem syncItem = new SyncItem(SyncStatus.NotModified, tgtCategory.Name);
                    _items.Add(syncItem);

                    List<DrawingProperty> sourceProperties = srcPrj.GetDrawingPropertyMetadata(syncCategory.Name);
                    foreach (DrawingProperty tgtProperty in tgtProperties)
                    {
                        if (PreSyncCancel)
                            throw new PreSyncCancelException("cancel from DrawingCategsPropsSyncCategory");
                        
						DrawingProperty syncProperty = FindProperty(tgtProperty.Name, sourceProperties);
                        // A target property absent from the source is marked deleted only when
                        // RemoveItemsNotInSource is set; otherwise it is listed as unchanged.
                        // Example: target {A, B}, source {A} gives A unchanged and B deleted, or
                        // both unchanged with the option off.
                        if (optionsSyncInfo.RemoveItemsNotInSource && syncProperty == null)
                            syncItem.AddDeletedField(PlantToolsResources.DrawingCategsProps_Property, tgtProperty.Name);
                        else
                            syncItem.AddNotModifiedField(PlantToolsResources.DrawingCategsProps_Property, tgtProperty.Name);
                    }

                    // Reverse direction: source properties with no same-named target property
                    // become new fields carrying a DrawingPropsTag.
                    if (optionsSyncInfo.AddMissingItems)
                    {
                        foreach (DrawingProperty syncProperty in sourceProperties)
                        {
                            if (PreSyncCancel)
                                throw new PreSyncCancelException("cancel from DrawingCategsPropsSyncCategory");
                            
							if (FindProperty(syncProperty.Name, tgtProperties) == null)
                            {
                                DrawingPropsTag tag = new DrawingPropsTag(syncProperty.Name, syncProperty.Description);
                                syncItem.AddNewField(PlantToolsResources.DrawingCategsProps_Property, syncProperty.Name, tag);
                            }
                        }
                    }
                }
                else
                {
                    // Category exists only in the target: the whole category and each of its
                    // properties are marked deleted, or all are kept when removal is off.
                    if (optionsSyncInfo.RemoveItemsNotInSource)
                    {
                        SyncItem syncItem = new SyncItem(SyncStatus.Deleted, tgtCategory.Name);
                        _items.Add(syncItem);
                        foreach (DrawingProperty tgtProperty in tgtProperties)
                        {
                            if (PreSyncCancel)
                                throw new PreSyncCancelException("cancel from DrawingCategsPropsSyncCategory");
                            
							syncItem.AddDeletedField(PlantToolsResources.DrawingCategsProps_Property, tgtProperty.Name);
                        }
                    }
                    else
                    {
                        SyncItem syncItem = new SyncItem(SyncStatus.NotModified, tgtCategory.Name);
                        _items.Add(syncItem);
                        foreach (DrawingProperty tgtProperty in tgtProperties)
                        {
                            if (PreSyncCancel)
                                throw new PreSyncCancelException("cancel from DrawingCategsPropsSyncCategory");
                            
							syncItem.AddNotModifiedField(PlantToolsResources.DrawingCategsProps_Property, tgtProperty.Name);
                        }
                    }
                }
            }

            // Second pass adds source categories that the target lacks, with every one of their
            // properties as a new field.
            if (optionsSyncInfo.AddMissingItems)
            {
                foreach (DrawingCategory syncCategory in srcCategories)
                {
                    if (PreSyncCancel)
                        throw new PreSyncCancelException("cancel from DrawingCategsPropsSyncCategory");
                    
					if (syncCategory.Name == General)
                        continue;

                    // Categories found in the target were already handled in the first pass, so
                    // only the missing ones are added here.
                    if (FindCategory(syncCategory.Name, tgtCategories) == null)
                    {
                        SyncItem syncItem = new SyncItem(SyncStatus.New, syncCategory.Name);
                        _items.Add(syncItem);
                        List<DrawingProperty> sourceProperties = srcPrj.GetDrawingPropertyMetadata(syncCategory.Name);
                        foreach (DrawingProperty syncProperty in sourceProperties)
                        {
                            if (PreSyncCancel)
                                throw new PreSyncCancelException("cancel from DrawingCategsPropsSyncCategory");
                            
							DrawingPropsTag tag = new DrawingPropsTag(syncProperty.Name, syncProperty.Description);
                            syncItem.AddNewField(PlantToolsResources.DrawingCategsProps_Property, syncProperty.Name, tag);
                        }
                    }
                }
            }
        }

        #endregion

        #region Sync

        /// <summary>
        /// Applies the statuses recorded by PreSyncInternal to the target project and stops at the
        /// first failed add or remove by throwing PlantSyncException.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            // Exclusive mode is switched on for the target before any metadata change; this method
            // does not switch it off again.
            _prjSyncer.TargetProject.SetExclusiveMode(true);
            Project tgtPrj = _prjSyncer.TargetProject.PnIdProjectPart;

            foreach (SyncItem syncItem in _items)
            {
                switch (syncItem.Status)
                {
                    // For a category kept in both projects, its fields drive individual property
                    // adds and removals; fields with other statuses fall through the inner switch
                    // untouched.
                    case SyncStatus.Modified:
                        foreach (SyncItemField syncField in syncItem.Fields)
                        {
                            if (syncField.DisabledFromPresnc)
                            {
                                Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncField.Name, syncField.DisabledFromPresnc);
                                continue;
                            }
                            switch (syncField.Status)
                            {
                                case SyncStatus.New:
                                    DrawingPropsTag dpt = syncField.Tag as DrawingPropsTag;
                                    // The tag's name is passed as both the property name and its
                                    // display name, together with the owning category name and the
                                    // description.
                                    DrawingProperty srcDP = new DrawingProperty(syncItem.Name, dpt.Name, dpt.Name, dpt.Description);
                                    bool added = tgtPrj.AddDrawingProperty(srcDP);
                                    if (!added)
                                        throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotAddDrawingProperty, srcDP.Name));
                                    break;

                                case SyncStatus.Deleted:
                                    // The target metadata is read again here to get the
                                    // DrawingProperty object that RemoveDrawingProperty expects,
                                    // looked up by the field's ActualValue.
                                    List<DrawingProperty> tgtDPs = tgtPrj.GetDrawingPropertyMetadata(syncItem.Name);
                                    DrawingProperty delDP = FindProperty(syncField.ActualValue, tgtDPs);
                                    bool removed = tgtPrj.RemoveDrawingProperty(delDP);
                                    if (!removed)
                                        throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotRemoveDrawingProperty, delDP.Name));
                                    break;
                            }
                        }
                        break;

                    // A new category is created with its name used twice, then each field's tag
                    // becomes a property of it; a failed category add stops before any property is
                    // added.
                    case SyncStatus.New:
                        DrawingCategory newCat = new DrawingCategory(syncItem.Name, syncItem.Name);
                        bool result1 = tgtPrj.AddDrawingCategory(newCat);
                        if (!result1)
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotAddDrawingCategory, newCat.Name));
                        foreach (SyncItemField syncField in syncItem.Fields)
                        {
                            DrawingPropsTag dpt = syncField.Tag as DrawingPropsTag;
                            DrawingProperty srcDP = new DrawingProperty(newCat.Name, dpt.Name, dpt.Name, dpt.Description);
                            bool added = tgtPrj.AddDrawingProperty(srcDP);
                            if (!added)
                                throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotAddDrawingProperty, srcDP.Name));
                        }
                        break;

                    // A deleted category is removed as a whole through RemoveDrawingCategory; its
                    // property fields are not processed one by one.
                    case SyncStatus.Deleted:
                        List<DrawingCategory> tgtCategories = tgtPrj.GetDrawingCategoryMetadata();
                        DrawingCategory delCat = FindCategory(syncItem.Name, tgtCategories);
                        if (!tgtPrj.RemoveDrawingCategory(delCat))
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotRemoveDrawingCategory, delCat.Name));
                        break;
                    default:
                        break;
                }
            }
            
            // Flags the target database as modified after all items have been applied.
            _prjSyncer.TargetProject.SetDatabaseModified();
        }

        #endregion

        /// <summary>
        /// Linear search with string ==, so the match is case-sensitive and ordinal; returns the
        /// first match or null.
        /// </summary>
        private DrawingCategory FindCategory(string name, List<DrawingCategory> list)
        {
            foreach (DrawingCategory category in list)
            {
                if (name == category.Name)
                    return category;
            }
            return null;
        }

        /// <summary>
        /// Same linear, case-sensitive search as FindCategory, over a property list.
        /// </summary>
        private DrawingProperty FindProperty(string name, List<DrawingProperty> list)
        {
            foreach (DrawingProperty property in list)
            {
                if (name == property.Name)
                    return property;
            }
            return null;
        }
    }
}
