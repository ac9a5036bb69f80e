/*
 * Builds the simple-grid data view for the drawings selected in the project part and hands its
 * root to a tree list. GetTreeRootInternal creates the DrawingDataView once and caches it in the
 * inherited _dataView, so selection or option changes only apply once that field is null again.
 * The view is limited to changed objects when ShowAllObjects is off and the changes manager
 * reports at least one change.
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
    internal class DrawingViewHandler : ViewHandler
    {
        /// <summary>
        /// Internal view name returned by Name, kept apart from the resource-based DisplayName.
        /// </summary>
        private const string DrawingData = "DrawingData";

        private static ILog Log => LogHelper.Log();

        internal DrawingViewHandler(ProjectPartManager prjPartMng)
            : base(prjPartMng, DataViewType.DrawingData)
        {
        }

        internal override string Name => DrawingData;

        internal override string DisplayName => PlantToolResources.Resources.PlantToolsResources.DrawingData;

        internal override bool IsProjectScope => false;

        internal override DataViewControlType ControlType => DataViewControlType.SimpleGridView;

        internal override bool SupportsFindAndReplace => true;

        protected override TreeListNode GetTreeRootInternal(bool refreshRoot, TreeList treeList)
        {
            TreeListNode result = null;

            if (PrjPartMng.Database != null)
            {
                // Refresh is requested only for a view that already existed; a view built in this
                // call is current and needs none.
                refreshRoot = refreshRoot && (_dataView != null);
                if (_dataView == null)
                {
                    // Only the ids of the selected drawings reach the view, not every drawing in
                    // the project part.
                    StringCollection drawingIds = new StringCollection();
                    foreach (var drawing in PrjPartMng.SelectedDrawings)
                    {
                        drawingIds.Add(drawing.Id);
                    }

                    if (drawingIds.Count > 0)
                    {
                        bool changedOnly = false;
                        if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects)
                        {
                            var changedIds = PrjPartMng.ChangesManager?.GetChangedObjectIds();
                            // A missing changes manager gives null and an empty set has Count 0;
                            // in both cases changedOnly stays false and the full view is built, so
                            // hiding unchanged objects only applies when changes exist.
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

                // When no drawing was selected no view exists, rootNode is null and the method
                // returns null.
                var rootNode = _dataView?.GetRootNode();
                if (rootNode != null)
                {
                    if (refreshRoot)
                    {
                        rootNode.Refresh(false);
                    }

                    // The root becomes a top-level node; its Tag wraps the node view so
                    // ExploreNode and later handlers can reach the underlying data.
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
