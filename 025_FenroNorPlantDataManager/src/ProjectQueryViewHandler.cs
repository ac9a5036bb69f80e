/*
 * Supplies the tree root and column layout for a grid view of configured project queries in a
 * project part. On its first successful call, GetTreeRootInternal builds a ProjectQueryDataView
 * from the queries that GetMatchingQueries picks out of the shared query settings, and later calls
 * reuse that cached _dataView. It places the data view's root under an empty top node and stores
 * the NodeView in the child's Tag, so GetLayoutColumnOrder can later recover the query's columns
 * from a tree node.
 */
using System;
using System.Collections.Generic;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using log4net;

using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.PlantDataManager.Reports;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantDataManager
{
  internal class ProjectQueryViewHandler : ViewHandler
  {
    private const String ViewName = "Project Queries";

    private static ILog Log => LogHelper.Log();

    internal ProjectQueryViewHandler(ProjectPartManager prjPartMng)
        : base(prjPartMng, DataViewType.ProjectQuery)
    {
    }

    internal override String Name => ViewName;

    internal override String DisplayName => PlantToolsResources.ProjectQueriesViewDisplayName;

    internal override bool IsProjectScope => true;

    internal override DataViewControlType ControlType => DataViewControlType.SimpleGridView;

    internal override bool SupportsFindAndReplace => true;

    internal override bool UsesConfiguredColumnLayout => true;

    /// <summary>
    /// Returns the query's column field names in configured order and skips null columns. For
    /// example, columns [null, "Tag", "Size"] give ["Tag", "Size"]. The result is null when the
    /// node carries no project query view or when no names remain.
    /// </summary>
    internal override System.Collections.Specialized.StringCollection GetLayoutColumnOrder(TreeListNode treeNode)
    {
      TreeNodeTag nodeTag = treeNode?.Tag as TreeNodeTag;
      if (nodeTag is null) {
        return null;
      }

      ProjectQueryNodeView nodeView = nodeTag.NodeView as ProjectQueryNodeView;
      if (nodeView?.Query?.Columns?.Columns is null) {
        return null;
      }

      var orderedColumns = new System.Collections.Specialized.StringCollection();
      foreach (ViewColumn column in nodeView.Query.Columns.Columns) {
        if (column is null) {
          continue;
        }

        orderedColumns.Add(column.FieldName);
      }

      return (orderedColumns.Count > 0) ? orderedColumns : null;
    }

    /// <summary>
    /// Get the root node for the project query view.
    /// </summary>
    protected override TreeListNode GetTreeRootInternal(bool refreshRoot, TreeList treeList)
    {
      TreeListNode rootNode = null;

      try {
        // The data view is built only once and then kept. If no query matches, _dataView stays
        // null, nothing is appended, and the next call tries again.
        if (_dataView is null) {
          List<ProjectQuery> matchingQueries = GetMatchingQueries();
          if (matchingQueries.Count > 0) {
            bool createQueryDataView = false;
            // When only changed objects are shown and the changes manager reports at least one id,
            // the view is limited to those ids. A missing or empty list falls through to the
            // unfiltered constructor below.
            if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects) {
              List<PlantObjectId> changedObjectIds = PrjPartMng.ChangesManager?.GetChangedObjectIds();
              if (changedObjectIds is not null && changedObjectIds.Count > 0) {
                _dataView = new ProjectQueryDataView(
                  PrjPartMng, PrjPartMng.Database, readOnlyMode: false,
                  matchingQueries, changedObjectIds, _viewObjectTypes, NPOxUtils);
                createQueryDataView = true;
              }
            }

            if (!createQueryDataView) {
              _dataView = new ProjectQueryDataView(
                PrjPartMng, PrjPartMng.Database, readOnlyMode: false,
                matchingQueries, _viewObjectTypes, NPOxUtils);
            }
          }
        }

        NodeView nodeView = _dataView?.GetRootNode();
        if (nodeView is not null) {
          if (refreshRoot) {
            // Only the root NodeView is refreshed, not its descendants.
            nodeView.Refresh(descendants: false);
          }

          // Adding empty node. Needed for just the root node to render on the Form.
          rootNode = treeList.AppendNode(nodeData: null, parentNode: null);

          TreeListNode dataViewRoot = treeList.AppendNode(nodeData: null, parentNode: rootNode);
          // Column 0 shows the name, and the Tag carries the NodeView that GetLayoutColumnOrder
          // reads back.
          dataViewRoot[0] = nodeView!.DisplayName;
          dataViewRoot.Tag = new TreeNodeTag(nodeView, null);

          ExploreNode(dataViewRoot);
          dataViewRoot.Expand();
        }

        return rootNode;
      } catch (Exception ex) {
        Log.Error(ex.Message, ex);
        return rootNode;
      }
    }

    /// <summary>
    /// Registered Data Views applicable to this project part: a Plant part shows Plant Data Views,
    /// a Steelwork part shows Steel Data Views.
    /// </summary>
    private List<ProjectQuery> GetMatchingQueries()
    {
      var result = new List<ProjectQuery>();
      QueriesSettings queriesSettings = SettingsManager.Instance.Queries;
      if (queriesSettings?.Configs is null) {
        return result;
      }

      foreach (ProjectQuery query in queriesSettings.Configs) {
        if (query is not null && MatchesProjectPart(query)) {
          result.Add(query);
        }
      }

      return result;
    }

    /// <summary>
    /// Returns true only when the query's mode is P3d and this part's type is Piping. Every other
    /// combination returns false.
    /// </summary>
    private bool MatchesProjectPart(ProjectQuery query)
    {
      return (query.Mode == ProjectQueryClassMode.P3d && PrjPartMng.PartType == ProjectPartType.Piping) ||
        (query.Mode == ProjectQueryClassMode.P3d && PrjPartMng.PartType == ProjectPartType.Piping);
    }
  }
}
