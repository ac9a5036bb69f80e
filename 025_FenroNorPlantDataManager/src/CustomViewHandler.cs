/*
 * Builds the tree for a user-defined custom view. A hierarchical data view is assembled from the
 * view definition's scope, name and levels and cached in the inherited _dataView. Its root node is
 * then placed under an extra blank top node in the DevExpress tree. The data view is built only
 * while _dataView is null, so later calls reuse it until the base class disposes it in Refresh or
 * CleanUp. When the settings hide unchanged objects and the changes manager reports changed object
 * IDs, the view is limited to those IDs; otherwise it covers all objects.
 */
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Sort;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantDataManager
{
    internal class CustomViewHandler : ViewHandler
    {
        /// <summary>
        /// Supplies the name, scope flag and ordered object/property levels. Name and DisplayName
        /// both return its name, so the same text keys stored column settings and appears in the
        /// UI.
        /// </summary>
        private readonly CustomViewItem _customViewDefinition;

        /// <summary>
        /// Passed unchanged to whichever CustomDataView constructor is chosen.
        /// </summary>
        private readonly bool _is2009;

        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        internal override string Name
        {
            get
            {
                return _customViewDefinition.Name;
            }
        }

        internal override string DisplayName
        {
            get
            {
                return _customViewDefinition.Name;
            }
        }

        internal override bool IsProjectScope
        {
            get
            {
                return !_customViewDefinition.IsDrawingScope;
            }
        }

        internal override DataViewControlType ControlType
        {
            get
            {
                return DataViewControlType.SimpleGridView;
            }
        }

        internal override bool SupportsFindAndReplace
        {
            get
            {
                return true;
            }
        }

        internal CustomViewHandler(ProjectPartManager prjPartMng, CustomViewItem customView, bool is2009): base(prjPartMng, DataViewType.CustomView)
        {
            _customViewDefinition = customView ?? throw new System.ArgumentNullException("customView");
            _is2009 = is2009;
        }

        protected override TreeListNode GetTreeRootInternal(bool refreshRoot, TreeList treeList)
        {
            TreeListNode result = null;
            if (PrjPartMng.Database != null)
            {
                // A refresh applies only to a view that already existed before this call; a view
                // built below is not refreshed.
                refreshRoot = refreshRoot && _dataView != null;
                if (_dataView == null)
                {
                    if (_customViewDefinition.IsDrawingScope)
                    {
                        // A drawing-scope view with no selected drawings produces no tree and
                        // leaves _dataView null, so the next call tries again.
                        if (PrjPartMng.SelectedDrawings == null || PrjPartMng.SelectedDrawings.Count == 0)
                        {
                            return result;
                        }
                    }

                    // Project-scope views also receive the selected drawing IDs when there are
                    // any; the collection may stay empty.
                    StringCollection stringCollection = new StringCollection();
                    if (PrjPartMng.SelectedDrawings != null)
                    {
                        foreach (DrawingFileProjectItem selectedDrawing in PrjPartMng.SelectedDrawings)
                        {
                            stringCollection.Add(selectedDrawing.Id);
                        }
                    }

                    CustomDataView.CustomViewInfo customViewInfo =
                        new CustomDataView.CustomViewInfo(
                        _customViewDefinition.IsDrawingScope ? DataViewScope.Drawing : DataViewScope.Project,
                        _customViewDefinition.Name);
                    // Levels are handed over in the definition's order.
                    foreach (CustomViewItem.Level level in _customViewDefinition.Levels)
                    {
                        customViewInfo.AddLevel(level.Object, level.Property);
                    }

                    var useChangedOnly = false;
                    if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects)
                    {
                        var changesManager = PrjPartMng.ChangesManager;
                        List<PlantObjectId> changedObjectIds = null;
                        if (changesManager != null)
                        {
                            changedObjectIds = changesManager.GetChangedObjectIds();
                        }
                        // A missing or empty changed-ID list falls through to the unfiltered view.
                        // For example, with ShowAllObjects off and zero changes, the full view is
                        // built.
                        if (changedObjectIds != null && changedObjectIds.Count > 0)
                        {
                            _dataView = new CustomDataView(PrjPartMng.Database, false, customViewInfo, stringCollection,
                                _is2009, changedObjectIds, _viewObjectTypes, NPOxUtils);
                            useChangedOnly = true;
                        }
                    }

                    if (!useChangedOnly)
                    {
                        _dataView = new CustomDataView(PrjPartMng.Database, false, customViewInfo, stringCollection,
                            _is2009, _viewObjectTypes, NPOxUtils);
                    }
                }

                // _dataView is non-null here, because the early return above covers the only case
                // that skips construction.
                NodeView rootNode = _dataView.GetRootNode();
                if (rootNode != null)
                {
                    if (refreshRoot)
                    {
                        rootNode.Refresh();
                    }

                    // The blank top node is what GetTreeRoot returns and stores. The real root
                    // sits one level below it and is explored and expanded so that its first level
                    // is visible.
                    result = treeList.AppendNode(null, null);
                    TreeListNode treeListNode = treeList.AppendNode(null, result);
                    treeListNode[0] = rootNode.DisplayName;
                    treeListNode.Tag = new TreeNodeTag(rootNode, null);
                    ExploreNode(treeListNode);
                    treeListNode.Expand();
                }
            }

            return result;
        }
    }
}
