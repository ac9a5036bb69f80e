/*
 * Builds the grid data view for the drawings currently selected in the project part, shown as
 * tabs, and exposes it as one root node of a tree list. GetTreeRootInternal creates the
 * DrawingDataView on its first call and keeps it in the inherited _dataView field, so later calls
 * reuse it. Whether the view holds every object or only changed ones depends on the ShowAllObjects
 * option and on the ids the changes manager reports.
 */
using System.Collections.Specialized;
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantDataManager
{
    internal class DrawingPPViewHandler : TabbedViewHandler
    {
        /// <summary>
        /// Fixed internal identifier returned by Name; the caption users see comes from the
        /// localized DisplayName.
        /// </summary>
        private const string ViewName = "PP Drawing Data";
        
        private static ILog Log => LogHelper.Log();

        public DrawingPPViewHandler(ProjectPartManager prjPartMng)
            : base(prjPartMng, DataViewType.DrawingDataPP)
        {
        }

        internal override string Name => ViewName;
        
        internal override string DisplayName => PlantToolResources.Resources.PlantToolsResources.View_PPDrawingData;
        
        /// <summary>
        /// False ties this view to the drawing selection rather than to the whole project.
        /// </summary>
        internal override bool IsProjectScope => false;

        internal override DataViewControlType ControlType => DataViewControlType.TabbedGridView;

        protected override TreeListNode GetTreeRootInternal(bool refreshRoot, TreeList treeList)
        {
            TreeListNode result = null;

            if (PrjPartMng.Database != null)
            {
                // A refresh is only honoured for a view built on an earlier call; a view created
                // below is already current, so the flag is dropped while _dataView is null.
                refreshRoot = refreshRoot && (_dataView != null);
                if (_dataView == null)
                {
                    StringCollection drawingIds = new StringCollection();
                    foreach (var drawing in PrjPartMng.SelectedDrawings)
                    {
                        drawingIds.Add(drawing.Id);
                    }

                    // With no selected drawings no view is built, _dataView stays null and the
                    // method returns null.
                    if (drawingIds.Count > 0)
                    {
                        bool changedOnly = false;
                        // Example: with ShowAllObjects off and the changes manager reporting 3
                        // changed ids, the filtered constructor is used; with 0 ids or no changes
                        // manager, changedOnly stays false and the unfiltered view below is built.
                        if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects)
                        {
                            var changedIds = PrjPartMng.ChangesManager?.GetChangedObjectIds();
                            if ((changedIds != null) && (changedIds.Count > 0))
                            {
                                _dataView = new DrawingDataView(PrjPartMng.Database, false,
                                        drawingIds,
                                        changedIds, _viewObjectTypes,
                                        Manager.Instance.Settings.OthersSettings.GroupPLG,
                                        Manager.Instance.Settings.OthersSettings.DrawingNumberDelimiter,
                                        Manager.Instance.Settings.OthersSettings.GroupSymbols,
                                        Manager.Instance.Settings.OthersSettings.SymbolDrawingNumberDelimiter,
                                        NPOxUtils);
                                changedOnly = true;
                            }
                        }
                        if (!changedOnly)
                        {
                            _dataView = new DrawingDataView(PrjPartMng.Database, false,
                                drawingIds, _viewObjectTypes,
                                Manager.Instance.Settings.OthersSettings.GroupPLG,
                                Manager.Instance.Settings.OthersSettings.DrawingNumberDelimiter,
                                Manager.Instance.Settings.OthersSettings.GroupSymbols,
                                Manager.Instance.Settings.OthersSettings.SymbolDrawingNumberDelimiter,
                                NPOxUtils);
                        }
                    }
                }

                var rootNode = _dataView?.GetRootNode();
                if (rootNode != null)
                {
                    if (refreshRoot)
                    {
                        rootNode.Refresh(false);
                    }

                    // The node is appended without a parent, so it becomes top-level; its first
                    // column shows the view caption and its Tag carries the node view for later
                    // lookups and for ExploreNode.
                    result = treeList.AppendNode(null, null);
                    result[0] = rootNode.DisplayName;
                    result.Tag = new TreeNodeTag(rootNode);
                    ExploreNode(result);
                }
            }

            return result;
        }
    }
}
