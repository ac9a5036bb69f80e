/*
 * Supplies the drawing-scoped area view. The IDs of the selected drawings feed an AreaDataView,
 * which is cached in the inherited _dataView. Its root node becomes the top node of the DevExpress
 * tree. The view is built only while _dataView is null and is reused afterwards until the base
 * class disposes it. When the settings hide unchanged objects and the changes manager has changed
 * object IDs, the view is limited to them.
 */
using System.Collections.Specialized;
using System.Collections.Generic;
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantDataManager
{

    internal class DrawingAreaViewHandler : ViewHandler
    {
        /// <summary>
        /// Fixed, culture-independent text returned by Name and used as the settings key.
        /// DisplayName returns the localized resource string instead.
        /// </summary>
        private const string DrawingDataAreaView = "Drawing Data - Area View";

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
                return DrawingDataAreaView;
            }
        }

        internal override string DisplayName
        {
            get
            {
                return PlantToolsResources.DrawingDataAreaView;
            }
        }

        internal override bool IsProjectScope
        {
            get
            {
                return false;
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

        public DrawingAreaViewHandler(ProjectPartManager prjPartMng): base(prjPartMng, DataViewType.DrawingAreaData)
        {
        }

        protected override TreeListNode GetTreeRootInternal(bool refreshRoot, TreeList treeList)
        {
            TreeListNode result = null;
            if (PrjPartMng.Database != null)
            {
                // A refresh applies only to a view that already existed before this call.
                refreshRoot = refreshRoot && _dataView != null;
                if (_dataView == null)
                {
                    StringCollection stringCollection = new StringCollection();
                    foreach (DrawingFileProjectItem selectedDrawing in PrjPartMng.SelectedDrawings)
                    {
                        stringCollection.Add(selectedDrawing.Id);
                    }

                    // With no selected drawings, _dataView stays null and the null-conditional
                    // below yields no root. The method then returns null and tries again on the
                    // next call.
                    if (stringCollection.Count > 0)
                    {
                        var useChangedOnly = false;
                        if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects)
                        {
                            var changesManager = PrjPartMng.ChangesManager;

                            List<PlantObjectId> changedObjectIds = null;
                            if (changesManager != null)
                            {
                                changedObjectIds = changesManager.GetChangedObjectIds();
                            }

                            // A missing or empty changed-ID list falls back to the unfiltered area
                            // view.
                            if (changedObjectIds != null && changedObjectIds.Count > 0)
                            {
                                _dataView = new AreaDataView(stringCollection, PrjPartMng.Database, false, changedObjectIds, _viewObjectTypes, NPOxUtils);
                                useChangedOnly = true;
                            }
                        }

                        if (!useChangedOnly)
                        {
                            _dataView = new AreaDataView(stringCollection, PrjPartMng.Database, false, _viewObjectTypes, NPOxUtils);
                        }
                    }
                }

                NodeView rootNode = _dataView?.GetRootNode();
                if (rootNode != null)
                {
                    if (refreshRoot)
                    {
                        rootNode.Refresh();
                    }

                    // Unlike the custom view, the root NodeView becomes the tree's top node
                    // directly; it is explored but not expanded.
                    result = treeList.AppendNode(null, null);
                    result[0] = rootNode.DisplayName;
                    result.Tag = new TreeNodeTag(rootNode, null);
                    ExploreNode(result);
                }
            }

            return result;
        }
    }
}
