/*
 * Lists the PlantReporter report configurations available to the project as a report-viewer tree
 * and resolves the configuration behind a selected tree node. GetReportConfiguration and
 * GetTreeRootInternal both go through the shared ReportConfigurationCollection in SettingsManager,
 * keyed by full file path, so a configuration loaded by one is reused by the other.
 * GetTreeRootInternal builds the PlantReporterDataView once, caches it in _dataView, and places
 * its root under an empty top-level node.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantDataManager.Reports;
using log4net;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;

namespace FenroNor.PlantDataManager
{
    internal class PlantReporterViewHandler : ViewHandler
    {
        private const string ViewName = "PlantReporter Reports";

        private static ILog Log => LogHelper.Log();

        internal PlantReporterViewHandler(ProjectPartManager prjPartMng)
            : base(prjPartMng, DataViewType.PlantReporter)
        {
        }

        internal override string Name => ViewName;

        internal override string DisplayName => PlantToolResources.Resources.PlantToolsResources.View_PlantReporter;

        internal override bool IsProjectScope => true;

        internal override DataViewControlType ControlType => DataViewControlType.ReportViewer;

        internal override bool SupportsFindAndReplace => false;

        /// <summary>
        /// Returns null when the node is null, has no TreeNodeTag, or its node view is not a
        /// PlantReporterNodeView carrying ReportInfo.
        /// </summary>
        internal ReportConfiguration GetReportConfiguration(TreeListNode node)
        {
            ReportConfiguration result = null;

            if (node != null)
            {
                var nodeView = node.Tag as TreeNodeTag;
                if (nodeView?.NodeView is PlantReporterNodeView plantReporterNode && plantReporterNode.ReportInfo != null)
                {
                    var reportConfigurations = SettingsManager.Instance.ReportConfigurationCollection;
                    result = reportConfigurations[plantReporterNode.ReportInfo.FullFilePath];
                    // A configuration not yet cached is loaded from its file and stored under the
                    // same full path, so the next lookup finds it instead of loading again.
                    if (result == null)
                    {
                        result = ReportConfiguration.Instance.Load(plantReporterNode.ReportInfo.FullFilePath, true);
                        reportConfigurations.Add(plantReporterNode.ReportInfo.FullFilePath, result);
                    }
                    else if (result != null && result.LayoutLoadIsIgnored)
                    {
                        // A cached configuration whose layout load was skipped has its layout
                        // template updated before it is handed out.
                        result.UpdateReportLayoutTemplate(false);
                    }

                    // Runs for cached and freshly loaded configurations alike; result is passed by
                    // ref, so this call can replace the object returned, and the main form is
                    // passed in alongside it.
                    reportConfigurations.UpdateLayoutIfNeeded(ref result, out _, Manager.Instance.MainForm, true);
                }
            }
            return result;
        }
        
        protected override TreeListNode GetTreeRootInternal(bool refreshRoot, TreeList treeList)
        {
            TreeListNode result = null;

            // No Database check guards this method; the view is built from the report
            // configurations the project manager lists.
            if (_dataView == null)
            {
                StringCollection reportConfigNames = PrjPartMng.ProjectManager.GetAvailableReportConfigs();
                // With no configuration names no view is built and the method returns null.
                if (reportConfigNames != null && reportConfigNames.Count > 0)
                {
                    Collection<PlantReporterDataView.ReportInfo> reports = new Collection<PlantReporterDataView.ReportInfo>();
                    foreach (string item in reportConfigNames)
                    {
                        var fullPath = PrjPartMng.ProjectManager.GetReportConfigFullPath(item);
                        var reportConfigurations = SettingsManager.Instance.ReportConfigurationCollection;
                        // Each name is resolved to a full path first, since the shared cache is
                        // keyed by full path rather than by name.
                        ReportConfiguration reportConfig = reportConfigurations[fullPath];
                        if (reportConfig == null)
                        {
                            reportConfig = ReportConfiguration.Instance.Load(fullPath, true);
                            reportConfigurations.Add(fullPath, reportConfig);
                        }
                        // Configurations that are null or fail IsValid are left out of the report
                        // list.
                        if ((reportConfig != null) && reportConfig.IsValid())
                        {
                            var queryType = reportConfig.Query?.QueryType;
                            if (queryType.HasValue)
                            {
                                // A report is listed only when its query type is AreaCentric or
                                // PPCentric and the project part type is Unknown; a configuration
                                // without a query type is skipped. Example: a PPCentric report in
                                // a part of type Unknown is added, while the same report in a part
                                // of any other type is not.
                                if (((queryType.Value == QueryType.AreaCentric) && (PrjPartMng.PartType == ProjectPartType.Unknown)) ||
                                    ((queryType.Value == QueryType.PPCentric) && (PrjPartMng.PartType == ProjectPartType.Unknown)))
                                {
                                    PlantReporterDataView.ReportInfo reportInfo = new PlantReporterDataView.ReportInfo(reportConfig);
                                    reports.Add(reportInfo);
                                }
                            }
                        }
                    }

                    // The view is still built when reports ends up empty, as long as at least one
                    // configuration name was listed.
                    bool changedOnly = false;
                    if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects)
                    {
                        var changedIds = PrjPartMng.ChangesManager?.GetChangedObjectIds();
                        if ((changedIds != null) && (changedIds.Count > 0))
                        {
                            _dataView = new PlantReporterDataView(PrjPartMng, PrjPartMng.Database, false, reports,
                                changedIds, _viewObjectTypes, NPOxUtils);
                            changedOnly = true;
                        }
                    }
                    if (!changedOnly)
                    {
                        _dataView = new PlantReporterDataView(PrjPartMng, PrjPartMng.Database, false, reports, _viewObjectTypes, NPOxUtils);
                    }
                }
            }

            var rootNode = _dataView?.GetRootNode();
            if (rootNode != null)
            {
                // refreshRoot is not narrowed here, so a view built in this same call is also
                // refreshed when the caller asks for it.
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

            return result;
        }
    }
}
