/*
 * Builds the project-scoped area view over every drawing of the project part and hands its root to
 * a tree list. GetTreeRootInternal creates the AreaDataView on its first call and caches it in
 * _dataView; it is limited to changed objects when ShowAllObjects is off and the changes manager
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
    internal class ProjectAreaViewHandler : ViewHandler
    {
        private const string ProjectDataAreaView = "Project Data - Area View";

        private static ILog Log => LogHelper.Log();

        public ProjectAreaViewHandler(ProjectPartManager prjPartMng)
            : base(prjPartMng, DataViewType.ProjectAreaData)
        {
        }

        internal override string Name => ProjectDataAreaView;

        internal override string DisplayName => PlantToolResources.Resources.PlantToolsResources.ProjectDataAreaView;

        internal override bool IsProjectScope => true;

        internal override DataViewControlType ControlType => DataViewControlType.SimpleGridView;

        internal override bool SupportsFindAndReplace => true;

        protected override TreeListNode GetTreeRootInternal(bool refreshRoot, TreeList treeList)
        {
            TreeListNode result = null;

            if (PrjPartMng.Database  != null)
            {
                // Refresh is requested only for a view built on an earlier call, since a new view
                // is already current.
                refreshRoot = refreshRoot && (_dataView != null);
                if (_dataView == null)
                {
                    StringCollection drawingIds = new StringCollection();
                    // GetDrawings is used instead of the selection, so the view covers all
                    // drawings of the project part.
                    foreach (var drawing in PrjPartMng.GetDrawings())
                    {
                        drawingIds.Add(drawing.Id);
                    }
                    // A project part with no drawings gets no view, and the method returns null.
                    if (drawingIds.Count > 0)
                    {
                        bool changedOnly = false;
                        if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects)
                        {
                            var changedIds = PrjPartMng.ChangesManager?.GetChangedObjectIds();
                            // Example: 5 changed ids give the filtered view; a null or empty
                            // change set leaves changedOnly false and the full view is built.
                            if ((changedIds != null) && (changedIds.Count > 0))
                            {
                                _dataView = new AreaDataView(drawingIds, PrjPartMng.Database, false, changedIds,
                                    _viewObjectTypes, NPOxUtils);
                                changedOnly = true;
                            }
                        }
                        if (!changedOnly)
                        {
                            _dataView = new AreaDataView(drawingIds, PrjPartMng.Database, false, _viewObjectTypes, NPOxUtils);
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

                    // The root becomes a top-level node whose Tag wraps the node view for
                    // ExploreNode and later lookups.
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
