/*
 * Builds the project-wide data view shown in a simple grid and hands its root to a tree list.
 * GetTreeRootInternal creates a ProjectDataView on its first call and caches it in _dataView, so
 * later calls reuse it until that field is null again. The view is limited to changed objects when
 * ShowAllObjects is off and the changes manager reports at least one change.
 */
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantDataManager
{
    internal class ProjectViewHandler : ViewHandler
    {
        private const string ProjectData = "Project Data";

        private static ILog Log => LogHelper.Log();

        internal ProjectViewHandler(ProjectPartManager prjPartMng)
            : base(prjPartMng, DataViewType.ProjectData)
        {
        }

        internal override string Name => ProjectData;

        internal override string DisplayName => PlantToolResources.Resources.PlantToolsResources.ProjectData;

        internal override bool IsProjectScope => true;

        internal override DataViewControlType ControlType => DataViewControlType.SimpleGridView;

        internal override bool SupportsFindAndReplace => true;

        protected override TreeListNode GetTreeRootInternal(bool refreshRoot, TreeList treeList)
        {
            TreeListNode result = null;

            if (PrjPartMng.Database != null)
            {
                // A view built during this call needs no refresh, so the flag is kept only when
                // _dataView already existed.
                refreshRoot = refreshRoot && (_dataView != null);
                if (_dataView == null)
                {
                    // No drawing ids are collected; the view covers the project database as a
                    // whole and is always created once the database is present.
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
                                    NPOxUtils);
                            changedOnly = true;
                        }
                    }
                    if (!changedOnly)
                    {
                        // Takes the same grouping and delimiter settings as the filtered variant,
                        // minus the change list.
                        _dataView = new ProjectDataView(PrjPartMng.Database, false, _viewObjectTypes,
                            Manager.Instance.Settings.OthersSettings.GroupPLG,
                            Manager.Instance.Settings.OthersSettings.DrawingNumberDelimiter,
                            Manager.Instance.Settings.OthersSettings.GroupSymbols,
                            Manager.Instance.Settings.OthersSettings.SymbolDrawingNumberDelimiter,
                            NPOxUtils);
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

                    // The root becomes a top-level node whose first column shows the view caption
                    // and whose Tag wraps the node view for ExploreNode.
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
