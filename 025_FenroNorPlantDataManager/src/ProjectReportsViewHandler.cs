/*
 * Lists the report files registered in the project part and shows them as a project-scoped grid
 * view under a tree list. GetTreeRootInternal builds a ProjectReportsDataView once from the
 * reports whose definition files exist, caches it in _dataView, and places its root beneath an
 * empty top-level node. Whether only changed objects are shown follows ShowAllObjects and the
 * changes manager.
 */
using System.Collections.ObjectModel;
using System.IO;
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantDataManager
{
    internal class ProjectReportsViewHandler : ViewHandler
    {
        private const string ProjectReports = "Project Reports";

        private static ILog Log => LogHelper.Log();

        internal ProjectReportsViewHandler(ProjectPartManager prjPartMng)
            : base(prjPartMng, DataViewType.ProjectReports)
        {
        }

        internal override string Name => ProjectReports;

        internal override string DisplayName => PlantToolResources.Resources.PlantToolsResources.ProjectReports;

        internal override bool IsProjectScope => true;

        internal override DataViewControlType ControlType => DataViewControlType.SimpleGridView;

        internal override bool SupportsFindAndReplace => true;

        protected override TreeListNode GetTreeRootInternal(bool refreshRoot, TreeList treeList)
        {
            TreeListNode result = null;

            if (PrjPartMng.Database != null)
            {
                // Refresh is kept only for a view that existed before this call; a new one is
                // already current.
                refreshRoot = refreshRoot && (_dataView != null);
                if (_dataView == null)
                {
                    var prjReports = PrjPartMng.GetReports();
                    // A null or empty report list builds no view, and the method returns null.
                    if (prjReports != null && prjReports.Count > 0)
                    {
                        Collection<ProjectReportsDataView.ReportInfo> reports = new Collection<ProjectReportsDataView.ReportInfo>();
                        foreach (ReportFileProjectItem report in prjReports)
                        {
                            // Only reports whose resolved definition file exists on disk are kept;
                            // others are logged as warnings and skipped, so the view can receive
                            // an empty collection when every file is missing.
                            if (File.Exists(report.ResolvedFileName))
                            {
                                ProjectReportsDataView.ReportInfo info
                                    = new ProjectReportsDataView.ReportInfo(report.Name, report.ResolvedFileName);
                                reports.Add(info);
                            }
                            else
                            {
                                Log.Warn($"Report \"{report.Name}\" is not valid because definition \"{report.ResolvedFileName}\" does not exist. Report not added to \"Project Reports\" list.");
                            }
                        }
                        bool changedOnly = false;
                        if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects)
                        {
                            var changedIds = PrjPartMng.ChangesManager?.GetChangedObjectIds();
                            // Example: with ShowAllObjects off and 2 changed ids the filtered view
                            // is built; with none, or no changes manager, the full view is built.
                            if ((changedIds != null) && (changedIds.Count > 0))
                            {
                                _dataView = new ProjectReportsDataView(PrjPartMng.Database, false, reports, 
                                    changedIds, _viewObjectTypes, NPOxUtils);
                                changedOnly = true;
                            }
                        }
                        if (!changedOnly)
                        {
                            _dataView = new ProjectReportsDataView(PrjPartMng.Database, false, reports, _viewObjectTypes, NPOxUtils);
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

                    // The returned node is an empty top-level placeholder; the report root is its
                    // child, which is explored and then expanded.
                    result = treeList.AppendNode(null, null);
                    var firstNode = treeList.AppendNode(null, result);
                    firstNode[0] = rootNode.DisplayName;
                    firstNode.Tag = new TreeNodeTag(rootNode);
                    ExploreNode(firstNode);
                    firstNode.Expand(false);
                }
            }

            return result;
        }
    }
}
