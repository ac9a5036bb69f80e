/*
 * Builds the project-wide data view shown as a tabbed grid, without narrowing it to particular
 * drawings. GetTreeRootInternal creates a ProjectDataView on its first call, caches it in
 * _dataView and exposes its root as a top-level tree node. Both constructions set
 * AddDrawingNumberColumnFlag to false, and the choice between them follows ShowAllObjects and the
 * changes manager.
 */
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantDataManager
{
    internal class ProjectPPViewHandler : TabbedViewHandler
    {
        private const string ViewName = "PP Project Data";

        private static ILog Log => LogHelper.Log();

        public ProjectPPViewHandler(ProjectPartManager prjPartMng)
            : base(prjPartMng, DataViewType.ProjectDataPP)
        {
        }
        
        internal override string Name => ViewName;

        internal override string DisplayName => PlantToolResources.Resources.PlantToolsResources.View_PPProjectData;

        internal override bool IsProjectScope => true;

        internal override DataViewControlType ControlType => DataViewControlType.TabbedGridView;

        protected override TreeListNode GetTreeRootInternal(bool refreshRoot, TreeList treeList)
        {
            TreeListNode result = null;

            if (PrjPartMng.Database != null)
            {
                // A view built during this call is already current, so refresh is kept only when
                // _dataView existed before.
                refreshRoot = refreshRoot && (_dataView != null);
                if (_dataView == null)
                {
                    // No drawing list is gathered, so once the database is present a view is
                    // always created here.
                    bool changedOnly = false;
                    if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects)
                    {
                        var changedIds = PrjPartMng.ChangesManager?.GetChangedObjectIds();
                        // A null or empty change set leaves changedOnly false and falls back to
                        // the full view below.
                        if ((changedIds != null) && (changedIds.Count > 0))
                        {
                            _dataView = new ProjectDataView(PrjPartMng.Database, false,
                                    changedIds, _viewObjectTypes,
                                    Manager.Instance.Settings.OthersSettings.GroupPLG,
                                    Manager.Instance.Settings.OthersSettings.DrawingNumberDelimiter,
                                    Manager.Instance.Settings.OthersSettings.GroupSymbols,
                                    Manager.Instance.Settings.OthersSettings.SymbolDrawingNumberDelimiter,
                                    NPOxUtils) { AddDrawingNumberColumnFlag = false };
                            changedOnly = true;
                        }
                    }
                    if (!changedOnly)
                    {
                        // Same settings as the filtered variant, minus the change list, so both
                        // variants group and delimit objects alike.
                        _dataView = new ProjectDataView(PrjPartMng.Database, false, _viewObjectTypes,
                            Manager.Instance.Settings.OthersSettings.GroupPLG,
                            Manager.Instance.Settings.OthersSettings.DrawingNumberDelimiter,
                            Manager.Instance.Settings.OthersSettings.GroupSymbols,
                            Manager.Instance.Settings.OthersSettings.SymbolDrawingNumberDelimiter,
                            NPOxUtils) { AddDrawingNumberColumnFlag = false };
                    }
                }
                // _dataView is dereferenced directly; this relies on it having been assigned in
                // this or an earlier call while the database is present.
                var rootNode = _dataView.GetRootNode();
                if (rootNode != null)
                {
                    if (refreshRoot)
                    {
                        rootNode.Refresh(false);
                    }

                    // The root is added without a parent, so it is top-level; its Tag wraps the
                    // node view for ExploreNode.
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
