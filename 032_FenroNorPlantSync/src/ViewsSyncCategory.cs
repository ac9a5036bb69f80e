/*
 * Lines up the data views of the source and target P&ID project parts by exact name and turns the
 * differences into fields of a single SyncItem, filtered by the options in OptionsSyncInfo. Each
 * field that needs work carries a ViewInfoTag with the matching source and target views, and null
 * on the side where the view is absent. SynchronizeInternal then walks those fields and acts on
 * each field's status: it copies levels and scope into the existing target view, adds a clone of
 * the source view, or removes the target view.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using log4net;

using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;

using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantSync
{
    internal class ViewsSyncCategory : SyncCategory
    {
        #region private
        
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        #endregion private

        #region internal types

        /// <summary>
        /// Pairs the two views behind one field. Modified fields set both sides, Deleted fields
        /// only the target and New fields only the source, which is exactly the side
        /// SynchronizeInternal reads for each status.
        /// </summary>
        private class ViewInfoTag
        {
            private readonly ProjectDataView _srcDataView;
            private readonly ProjectDataView _tgtDataView;

            public ViewInfoTag(ProjectDataView srcDataView, ProjectDataView tgtDataView)
            {
                _srcDataView = srcDataView;
                _tgtDataView = tgtDataView;
            }

            public ProjectDataView SourceDataView
            {
                get { return _srcDataView; }
            }

            public ProjectDataView TargetDataView
            {
                get { return _tgtDataView; }
            }
        }

        #endregion internal types

        internal ViewsSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
          : base(syncMng, syncInfo)
        {
        }

        public override string DisplayName
        {
            get { return PlantToolsResources.DataManagerConfigText; }
        }

        public override bool IsHierarchical
        {
            get { return false; }
        }

        /// <summary>
        /// Target views are handled first, so every target view gets one field. Source-only views
        /// are appended afterwards as new fields, and only when AddMissingItems is set.
        /// </summary>
        protected override void PreSyncInternal()
        {
            // get opions
            OptionsSyncInfo scOpt = _syncInfo as OptionsSyncInfo;
            if (scOpt == null) return;
            
            Project srcProj = _prjSyncer.SourceProject.PnIdProjectPart;
            
            PnIdProject tgtProj = _prjSyncer.TargetProject.PnIdProjectPart;

            List<ProjectDataView> srcDataViews = srcProj.Views;
            List<ProjectDataView> tgtDataViews = tgtProj.Views;

            SyncItem definItem = new SyncItem(PlantToolsResources.ViewText);
            _items.Add(definItem);

            // Records target view names that already got a modified or deleted field, so the
            // not-modified fallback below skips them. Names are compared exactly, and a repeated
            // name is simply kept once.
            HashSet<string> processed = new HashSet<string>(StringComparer.Ordinal);

            // pass over all views of target project
            foreach (ProjectDataView tgtDataView in tgtDataViews)
            {
                // throw PreSyncCancelException if user aborted
                if (SyncCategoryBase.PreSyncCancel)
                    throw new PreSyncCancelException("cancel from SelectionListsSyncCategory");

                // Takes the first source view with exactly the same name.
                ProjectDataView item = SearchView(srcDataViews, tgtDataView.Name);
                if (item != null) // DataView exists in source -> check for necessary updates
                {
                    if (scOpt.OverwriteExistingItems)
                    {
                        ViewInfoTag tag = new ViewInfoTag(item, tgtDataView);
                        definItem.AddModifiedField(PlantToolsResources.ViewText, tgtDataView.Name, tgtDataView.Name, tag);
                        processed.Add(tgtDataView.Name);
                    }
                }
                else // DataView exists ONLY in target -> takes mark for removal
                {
                    if (scOpt.RemoveItemsNotInSource)
                    {
                        ViewInfoTag tag = new ViewInfoTag(null, tgtDataView);
                        definItem.AddDeletedField(PlantToolsResources.ViewText, tgtDataView.Name, tag);
                        processed.Add(tgtDataView.Name);
                    }
                }
                // Example: a target view named Piping that also exists in the source, with
                // OverwriteExistingItems false, never reaches processed and is listed as not
                // modified. A target-only view with RemoveItemsNotInSource false ends up the same
                // way.
                if (!processed.Contains(tgtDataView.Name))
                {
                    // Added without a tag, so SynchronizeInternal skips it at the tag check.
                    definItem.AddNotModifiedField(PlantToolsResources.ViewText, tgtDataView.Name);
                }
            }

            // add missing DataViews

            if (!scOpt.AddMissingItems) return;

            // pass over all views of source project
            foreach (ProjectDataView srcDataView in srcDataViews)
            {
                // throw PreSyncCancelException if user aborted
                if (SyncCategoryBase.PreSyncCancel)
                    throw new PreSyncCancelException("cancel from SelectionListsSyncCategory");

                // Only source views with no same-named target view become New fields, and the
                // target side of their tag is null.
                if (SearchView(tgtDataViews, srcDataView.Name) == null) // DataView exists ONLY in source -> mark for adding
                {
                    ViewInfoTag tag = new ViewInfoTag(srcDataView, null);
                    definItem.AddNewField(PlantToolsResources.ViewText, srcDataView.Name, tag);
                }
            }
        }

        protected override void SynchronizeInternal()
        {
            Project tgtProj = _prjSyncer.TargetProject.PnIdProjectPart;

            // Reads only the first item, the one PreSyncInternal adds.
            foreach (SyncItemField field in this._items[0].Fields)
            {
                // Fields switched off before sync are logged at debug level and left untouched.
                if (field.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                    continue;
                }

                ViewInfoTag viewTag = field.Tag as ViewInfoTag;
                // Fields without a ViewInfoTag, such as the not-modified ones, carry nothing to
                // apply.
                if (viewTag == null) continue;

                switch (field.Status)
                {
                    case SyncStatus.NotModified: // unchanged DataView -> nothing to do
                        break;

                    case SyncStatus.Modified: // update DataView in target
                        {
                            // Only Levels and Scope are taken from the source clone; the target
                            // view keeps its own name and any other properties.
                            ProjectDataView cloned = (ProjectDataView)viewTag.SourceDataView.Clone();

                            viewTag.TargetDataView.Levels = cloned.Levels;
                            viewTag.TargetDataView.Scope = cloned.Scope;
                        }
                        break;

                    case SyncStatus.New: // add DataView to target
                        {
                            ProjectDataView cloned = (ProjectDataView)viewTag.SourceDataView.Clone();
                            // A null clone is skipped instead of being added to the list.
                            if (cloned == null) break;
                            tgtProj.Views.Add(cloned);
                        }
                        break;

                    case SyncStatus.Deleted: // remove DataView in target
                        // Removes the exact target view object stored in the tag from the list
                        // returned by Views.
                        tgtProj.Views.Remove(viewTag.TargetDataView);
                        break;
                }
            }
        }

        #region private

        /// <summary>
        /// A linear scan that returns the first view whose Name equals viewName under ordinal
        /// string equality, or null when none matches or the list is empty.
        /// </summary>
        private static ProjectDataView SearchView(List<ProjectDataView> views, string viewName)
        {
            foreach (ProjectDataView view in views)
            {
                if (viewName == view.Name)
                    return view;
            }
            return null;
        }

        #endregion private helpers
    }
}
