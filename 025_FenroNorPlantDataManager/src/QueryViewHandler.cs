/*
 * Supplies the tree root and column layout for a grid view of PlantReporter report configurations
 * in a project part. On the first call, GetTreeRootInternal turns each available report config
 * file into a ReportConfiguration, reusing or caching it in the shared settings collection. It
 * keeps the configurations that are valid and pass BelongsToThisProjectPart, then wraps them in a
 * PlantReporterQueryDataView. That view is limited to changed object ids when show-all is off and
 * changes exist. Project-mode reports are tied by name to a registered project query through
 * ResolveProjectQuery, which both the part check and the column layout use. GetLayoutColumnOrder
 * reads the NodeView stored in a tree node's Tag to choose between the project query's columns and
 * the order PlantReporterQueryLayout derives.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Specialized;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using log4net;

using FenroNor.ElriTor;
using FenroNor.AcPlant.DataViews;
using FenroNor.PlantToolLogger;

using FenroNor.PlantDataManager.Reports;

using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantDataManager
{
  /// <summary>
  /// Handler for Report (query)s 
  /// </summary>
  internal class QueryViewHandler : ViewHandler
  {

    private const String ViewName = "PlantReporter Report Queries";

    private static ILog Log => LogHelper.Log();

    internal QueryViewHandler(ProjectPartManager prjPartMng)
        : base(prjPartMng, DataViewType.QueryView)
    {
    }

    internal override String Name => ViewName;

    internal override String DisplayName => PlantToolsResources.PlantReporterReportQueries;

    internal override bool IsProjectScope => true;

    internal override DataViewControlType ControlType => DataViewControlType.SimpleGridView;

    internal override bool SupportsFindAndReplace => true;

    /// <summary>
    /// Returns null for nodes without a reporter view or report info. Project-mode reports use the
    /// referenced query's columns, while other reports use the layout order, with an empty
    /// collection turned into null.
    /// </summary>
    internal override System.Collections.Specialized.StringCollection GetLayoutColumnOrder(TreeListNode treeNode)
    {
      TreeNodeTag nodeTag = treeNode?.Tag as TreeNodeTag;
      if (nodeTag is null) {
        return null;
      }

      PlantReporterQueryNodeView nodeView = nodeTag.NodeView as PlantReporterQueryNodeView;
      if (nodeView is null || nodeView.ReportInfo is null) {
        return null;
      }

      // A report based on a project query takes its columns from that query.
      if (nodeView.ReportInfo.ReportConfiguration?.QueryMode == QuerySourceMode.Project) {
        return GetProjectQueryColumnOrder(nodeView.ReportInfo.ReportConfiguration);
      }

      StringCollection orderedColumns = PlantReporterQueryLayout.GetOrderedColumns(
        nodeView.ReportInfo.ReportConfiguration);

      return (orderedColumns != null && orderedColumns.Count > 0) ? orderedColumns : null;
    }

    /// <summary>
    /// The columns a project query names, in configuration order.
    /// Null when the query is not a resolvable project query or names no columns.
    /// </summary>
    private static StringCollection GetProjectQueryColumnOrder(ReportConfiguration reportConfiguration)
    {
      var query = ResolveProjectQuery(reportConfiguration);
      if (query?.Columns?.Columns is null) {
        return null;
      }

      var orderedColumns = new StringCollection();
      // Null columns are skipped, so a query listing [null, "Tag"] gives ["Tag"], and one listing
      // only nulls gives null.
      foreach (ViewColumn column in query.Columns.Columns) {
        if (column is null) {
          continue;
        }

        orderedColumns.Add(column.FieldName);
      }

      return (orderedColumns.Count > 0) ? orderedColumns : null;
    }

    /// <summary>
    /// Returns null for a null configuration, a non-project mode, or a blank or whitespace query
    /// name. Otherwise it returns the by-name lookup in the shared query settings, or null when
    /// those settings are null.
    /// </summary>
    private static ProjectQuery ResolveProjectQuery(ReportConfiguration reportConfiguration)
    {
      if (reportConfiguration is null || reportConfiguration.QueryMode != QuerySourceMode.Project
        || string.IsNullOrWhiteSpace(reportConfiguration.ProjectQueryName)) {
        return null;
      }

      return SettingsManager.Instance.Queries?.Get(reportConfiguration.ProjectQueryName);
    }

    /// <summary>
    /// Checks whether a given <see cref="ReportConfiguration"/> belongs to this project part manager.
    /// </summary>
    /// <remarks>
    /// A project report is decided by the mode of the registered project query it references; a standard report
    /// by its query type. A project report whose query is unknown belongs to no part and is skipped.
    /// </remarks>
    /// <param name="reportConfiguration">The report configuration to check.</param>
    /// <returns><c>true</c> if the report configuration belongs to this project part, otherwise <c>false</c>.</returns>
    private bool BelongsToThisProjectPart(ReportConfiguration reportConfiguration)
    {
      if (reportConfiguration.QueryMode == QuerySourceMode.Project) {
        ProjectQuery query = ResolveProjectQuery(reportConfiguration);
        if (query is null) {
          Log.Warn($"[BelongsToThisProjectPart] report \"{reportConfiguration.Name}\" references the unknown Data View \"{reportConfiguration.ProjectQueryName}\"");
          return false;
        }

        // Returns true only for a query in mode P3d on a Piping part. A resolved query in any
        // other combination excludes the report.
        return (query.Mode == ProjectQueryClassMode.P3d && PrjPartMng.PartType == ProjectPartType.Piping) ||
          (query.Mode == ProjectQueryClassMode.P3d && PrjPartMng.PartType == ProjectPartType.Piping);
      } else {
        return BelongsToThisProjectPartByQueryType(reportConfiguration);
      }
    }

    private bool BelongsToThisProjectPartByQueryType(ReportConfiguration reportConfiguration)
    {
      // A report with no query or no query type never belongs. Both Plant and Steelwork types
      // match only when this part is Piping, and any other type returns false.
      QueryType? queryType = reportConfiguration.Query?.QueryType;
      if (queryType is null) {
        return false;
      }

      return queryType switch
      {
        QueryType.Plant => PrjPartMng.PartType == ProjectPartType.Piping,
        QueryType.Steelwork => PrjPartMng.PartType == ProjectPartType.Piping,
        _ => false
      };
    }

    /// <summary>
    /// Get the root node for the query view.
    /// </summary>
    protected override TreeListNode GetTreeRootInternal(bool refreshRoot, TreeList treeList)
    {
      TreeListNode rootNode = null;

      // The report list is built only while _dataView is null. With no available config files,
      // _dataView stays null and the method returns null.
      if (_dataView is null) {
        StringCollection availableReportConfigs = PrjPartMng.ProjectManager.GetAvailableReportConfigs();
        if (availableReportConfigs != null && availableReportConfigs.Count > 0) {
          var reportInfoColl = new Collection<PlantReporterDataView.ReportInfo>();
          foreach (string fileName in availableReportConfigs) {
            String reportConfigFullPath = PrjPartMng.ProjectManager.GetReportConfigFullPath(fileName);
            // A configuration missing from the shared collection is loaded from its full path and
            // added under that path, so later lookups reuse it. The Add also runs when Load
            // returns null, and the null check below then skips it.
            ReportConfigurationCollection configurations = SettingsManager.Instance.ReportConfigurationCollection;
            ReportConfiguration reportConfiguration = configurations[reportConfigFullPath];
            if (reportConfiguration is null) {
              reportConfiguration = ReportConfiguration.Instance.Load(reportConfigFullPath, true);
              configurations.Add(reportConfigFullPath, reportConfiguration);
            }

            // Invalid or unloadable configurations and those for other parts are skipped. Even if
            // every one is skipped, the empty reportInfoColl still produces a data view.
            if (reportConfiguration is null || !reportConfiguration.IsValid()) {
              continue;
            }

            if (!BelongsToThisProjectPart(reportConfiguration)) {
              continue;
            }

            var reportInfo = new PlantReporterDataView.ReportInfo(reportConfiguration);
            reportInfoColl.Add(reportInfo);
          }

          bool createQueryDataView = false;
          // When only changed objects are shown, the view is restricted to the ids the changes
          // manager reports. A missing manager or an empty list leads to the unfiltered
          // constructor.
          if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects) {
            ProjectPartChangesManager changesManager = PrjPartMng.ChangesManager;
            List<PlantObjectId> changedObjectIds = null;
            if (changesManager != null) {
              changedObjectIds = changesManager.GetChangedObjectIds();
            }

            if (changedObjectIds is not null && changedObjectIds.Count > 0) {
              _dataView = new PlantReporterQueryDataView(
                PrjPartMng, PrjPartMng.Database, readOnlyMode: false,
                reportInfoColl, changedObjectIds, _viewObjectTypes, NPOxUtils);
              createQueryDataView = true;
            }
          }

          if (!createQueryDataView) {
            _dataView = new PlantReporterQueryDataView(
              PrjPartMng, PrjPartMng.Database, readOnlyMode: false,
              reportInfoColl, _viewObjectTypes, NPOxUtils);
          }
        }
      }

      // Nothing is appended when no data view exists. Here refreshRoot refreshes only the root
      // NodeView, not its descendants.
      NodeView nodeView = _dataView?.GetRootNode();
      if (nodeView is not null) {
        if (refreshRoot) {
          nodeView.Refresh(descendants: false);
        }

        //Adding empty node. Needed for just the root node to render on the Form.
        rootNode = treeList.AppendNode(nodeData: null, parentNode: null);

        TreeListNode dataViewRoot = treeList.AppendNode(nodeData: null, parentNode: rootNode);
        dataViewRoot[0] = nodeView!.DisplayName;
        // The Tag carries the PlantReporterQueryNodeView that GetLayoutColumnOrder reads back to
        // find the report's columns.
        dataViewRoot.Tag = new TreeNodeTag(nodeView, null);
        // Explore the first level of nodes
        ExploreNode(dataViewRoot);
        // Expand root and first level nodes (default collapsed)
        dataViewRoot.Expand();
      }

      return rootNode;
    }
  }
}
