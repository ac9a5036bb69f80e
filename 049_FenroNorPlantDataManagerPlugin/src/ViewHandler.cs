/*
 * Base class for the plant data view handlers that feed a tree list and its grid. It holds the
 * project part, the optional change manager and a lazily built hierarchical data view, which
 * subclasses create in CreateRootTreeNode. CleanUp disposes that view and clears a cache of
 * per-node change statuses, so the next CreateRootTreeNode builds fresh data. Tree nodes carry
 * NodeViewTag objects, which ExploreNode creates on demand, GetData fills with a table updated
 * from the change manager, and the sort and find methods work through. Find walks the tree in
 * order from a start position, searching each node's rows and then its subtree.
 */
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.AcPlant.Project;
using FenroNor.AcPlant.DataViews;
using FenroNor.PlantToolsCommon.Sort;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;

namespace FenroNor.PlantDataManagerPlugin
{
    internal abstract class ViewHandler : IDisposable
    {
        #region Data Members
        protected readonly DataViewType _dataViewType;

        protected readonly IProjectPart_ _prjPart;
        protected readonly IProjectPartChangesManager _changesMng;

        /// <summary>
        /// Built by the subclass on demand and disposed by CleanUp or Dispose; null means the next
        /// CreateRootTreeNode builds it again.
        /// </summary>
        protected HierarchicalDataView _dataView;

        /// <summary>
        /// Only stored and returned by the startup path methods; nothing else here reads it.
        /// </summary>
        protected StringCollection _prefferedStartupNodePath = null;
        protected DataViewObjectType _viewObjectTypes;

        /// <summary>
        /// Drawings the view is limited to, set through SelectedDrawingGuids.
        /// </summary>
        protected StringCollection _selectedDwgGuids = null;
        /// <summary>
        /// CleanUp leaves this set, so subclasses pick a default active node only while it is still
        /// null.
        /// </summary>
        protected NodeViewTag _activeNodeTag = null;

        /// <summary>
        /// Cache of change statuses per NodeView, filled by GetNodeViewChangeStatus and emptied by
        /// CleanUp.
        /// </summary>
        private readonly Dictionary<NodeView, ChangeStatus> _nodeViewsStatus = new Dictionary<NodeView, ChangeStatus>();
        #endregion

        public event EventHandler ActiveNodeViewChanged;

        internal abstract string Name { get; }
        internal abstract string DisplayName { get; }
        internal abstract bool IsProjectScope { get; }

        /// <summary>
        /// The initializer value is replaced in the constructor by AllModuleSettings.IsInsideExe.
        /// </summary>
        public bool UseNpoXmlData { get; } = true;

        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        protected ViewHandler(IProjectPart_ prjPart, IProjectPartChangesManager changesManager, DataViewType viewType, DataViewObjectType viewObjectTypes)
        {
            _prjPart = prjPart;
            _changesMng = changesManager;
            _dataViewType = viewType;
            _viewObjectTypes = viewObjectTypes;
            UseNpoXmlData = AllModuleSettings.IsInsideExe;
        }

        public void Dispose()
        {
            if (_dataView != null)
            {
                _dataView.Dispose();
                _dataView = null;
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }

        internal abstract TreeListNode CreateRootTreeNode(TreeList treeList);

        internal DataViewType ViewType
        {
            get { return _dataViewType; }
        }

        internal bool IsDrawingScope
        {
            get { return !IsProjectScope; }
        }

        internal StringCollection SelectedDrawingGuids
        {
            set 
            {
                // Drawing-scope views are refreshed because their content depends on the
                // selection; project-scope views keep their data view.
                _selectedDwgGuids = value;
                if (IsDrawingScope)
                {
                    Refresh();
                }
            }
        }

        internal NodeViewTag ActiveNodeView
        {
            get { return _activeNodeTag; }
            set
            {
                // The event fires only when a different tag object is set; setting the same one
                // again does nothing.
                if (_activeNodeTag != value)
                {
                    _activeNodeTag = value;
                    ActiveNodeViewChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        internal INPOUtils NPOxUtils
        {
            get
            {
                return _prjPart.NPOxUtils;
            }
        }

        #region View Cache

        /// <summary>
        /// Sort the view of the given node using the specify configuration.
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="sortInfo"></param>
        internal static void SortNodeView(TreeListNode treeNode, SortInfo sortInfo)
        {
            // Check if it is a view node
            var nodetag = treeNode.Tag as NodeViewTag;
            if (nodetag == null)
                return;

            // Generate new sorting information
            var nodeSortInfo = new List<KeyValuePair<string, ListSortDirection>>();
            // Each level maps to a column and a direction; any order other than Descending is
            // sorted ascending.
            foreach (SortLevel level in sortInfo.SortLevels)
            {
                ListSortDirection order =
                    (level.SortOrder == SortOrderType.Descending) ?
                        ListSortDirection.Descending :
                        ListSortDirection.Ascending;

                nodeSortInfo.Add(new KeyValuePair<string, ListSortDirection>(level.Column, order));
            }

            // The SortInfo is kept on the tag even when there is no data view, so GetNodeSortInfo
            // returns it later.
            nodetag.SortInfo = sortInfo;
            if (nodetag.DataView != null)
                nodetag.DataView.ApplySort(nodeSortInfo);
        }

        internal static SortInfo GetNodeSortInfo(TreeListNode treeNode)
        {
            // The tag is cast directly, so the node must carry a NodeViewTag.
            var nodeTag = (NodeViewTag)treeNode.Tag;

            // Lazy initialization of the sort information.
            if (nodeTag.SortInfo == null)
            {
                // Column names map to their captions; a node with no data view gets a SortInfo
                // with no columns, and one level is added after creation.
                var columns = new Dictionary<string, string>();
                if (nodeTag.DataView != null)
                {
                    foreach (DataColumn col in nodeTag.DataView.Table.Columns)
                    {
                        columns.Add(col.ColumnName, col.Caption);
                    }
                }

                nodeTag.SortInfo = new SortInfo(columns);
                nodeTag.SortInfo.AddLevel();
            }

            return nodeTag.SortInfo;
        }

        /// <summary>
        /// Create and adds the children nodes for the given node.
        /// </summary>
        /// <param name="node"></param>
        internal void ExploreNode(TreeListNode node)
        {
            // If this node already has children, skip
            if (node.Nodes.Count != 0)
                return;

            // Children come from the tag's NodeView, and each child gets its own NodeViewTag with
            // its display name in column 0.
            var nodeView = ((NodeViewTag)node.Tag).NodeView;
            var childNodes = nodeView.GetChildNodes();
            foreach (NodeView child in childNodes)
            {
                // Add a child node and configure data
                var childNode = node.TreeList.AppendNode(null, node);
                childNode[0] = child.DisplayName;
                childNode.Tag = new NodeViewTag(child);

                // Children that the NodeView reports as explored are filled in at once and the
                // parent node is expanded, so branches already explored in the data view appear
                // open.
                if (child.IsExplored)
                {
                    ExploreNode(childNode);

                    // Expand the node
                    node.Expand(false);
                }
            }
        }

        /// <summary>
        /// Refresh the view.
        /// </summary>
        internal void Refresh()
        {
            // Refreshing only clears state; the tree is rebuilt when CreateRootTreeNode is next
            // called.
            CleanUp();
        }

        internal void CleanUp()
        {
            if (_dataView != null)
            {
                _dataView.Dispose();
                _dataView = null;
            }

            // Cached statuses are dropped along with the data view, because they were computed
            // from the disposed data.
            _nodeViewsStatus.Clear();
        }

        internal PelberaDataView GetData(TreeListNode node)
        {
            NodeViewTag nodeInfo = null;
            try
            {
                nodeInfo = (NodeViewTag)node.Tag;
                var aqaDataTable = nodeInfo.NodeView.GetDataTable();
                if (aqaDataTable != null)
                {
                    // Original values of changed rows are kept before the change manager writes
                    // its values into the table.
                    aqaDataTable.BackupOriginalValuesForChangedRows = true;
                    if (_changesMng != null)
                    {
                        _changesMng.UpdateTableValues(aqaDataTable);
                    }
                }
                // Refresh the data table
                if (nodeInfo.DataView == null)
                {
                    // The first call creates the view for the node; later calls keep the same view
                    // object and only swap its table.
                    var dataView = new PelberaDataView(aqaDataTable);
                    nodeInfo.DataView = dataView;
                }
                else
                {
                    nodeInfo.DataView.Table = aqaDataTable;
                }
                return nodeInfo.DataView;
            }
            catch (Exception ex)
            {
                // Any failure is logged and rethrown as PDMException with the same message,
                // keeping the original as the inner exception.
                Log.Error("[GetData] - exception", ex);
                throw new PDMException(ex.Message, ex);
            }
        }

        internal ChangeStatus GetNodeChangeStatus(TreeListNode node)
        {
            // Without a data view, a NodeViewTag, a NodeView or a change manager, the status is
            // None.
            if (_dataView != null)
            {
                var nodeInfo = node?.Tag as NodeViewTag;
                if (nodeInfo == null)
                {
                    return ChangeStatus.None;
                }

                var nodeView = nodeInfo.NodeView;
                if (nodeView == null)
                {
                    return ChangeStatus.None;
                }

                if (_changesMng != null)
                {
                    return GetNodeViewChangeStatus(nodeView);
                }
            }

            return ChangeStatus.None;
        }

        private ChangeStatus GetNodeViewChangeStatus(NodeView nodeView)
        {
            if (_changesMng == null)
                return ChangeStatus.None;

            try
            {
                // Try look for already resolved value in cache
                if (_nodeViewsStatus.ContainsKey(nodeView))
                    return _nodeViewsStatus[nodeView];

                // The status is initially unchanged.
                var nodeStatus = ChangeStatus.None;

                // If the node has ids, compute the merged status of them.
                var ids = nodeView.GetRowIds();
                // A node's own row ids give the highest status found among them.
                if (ids != null)
                {
                    nodeStatus = MergeObjectsStatus(ids);
                }

                // If the node doesn't have its own items calculated it based
                // on the status of internal nodes.
                if (nodeStatus != ChangeStatus.CurrentAndOtherUsersDifferentValues && !nodeView.HasHierarchicalData)
                {
                    // Children are consulted only for nodes without hierarchical data of their
                    // own, and only while the status is below CurrentAndOtherUsersDifferentValues;
                    // the recursion also fills the cache for each child.
                    var childrenNodes = nodeView.GetChildNodes();
                    foreach (NodeView childNode in childrenNodes)
                    {
                        var childrenStatus = GetNodeViewChangeStatus(childNode);
                        nodeStatus = ChangeStatusUtils.MergeStatuses(nodeStatus, childrenStatus);
                        // The loop stops once the highest status is reached, since no further
                        // child can raise it.
                        if (nodeStatus == ChangeStatus.CurrentAndOtherUsersDifferentValues)
                        {
                            break;
                        }
                    }
                }

                // Save resolved status to cache
                _nodeViewsStatus.Add(nodeView, nodeStatus);

                return nodeStatus;
            }
            catch (Exception ex)
            {
                // An exception is logged and None is returned without caching, so the next call
                // tries again.
                Log.Error($"[GetNodeViewChangeStatus] - caught away ex", ex);
            }

            return ChangeStatus.None;
        }

        private ChangeStatus MergeObjectsStatus(List<PlantObjectId> objectIds)
        {
            if (_changesMng == null)
                return ChangeStatus.None;

            if (objectIds == null)
                return ChangeStatus.None;

            // The status is initially unchanged.
            var status = ChangeStatus.None;

            foreach (var objId in objectIds)
            {
                var idStatus = _changesMng.GetObjectChangeStatus(objId);
                // Statuses are ranked by their integer value and the highest wins. Example: None,
                // then a higher status, then None again leaves the higher one.
                if ((int)status < (int)idStatus)
                    status = idStatus;

                // If some item is inserted no need to continue.
                if (status == ChangeStatus.CurrentAndOtherUsersDifferentValues)
                    break;
            }

            return status;
        }

        internal FindContext Find(FindContext startContext, FindContext endContext, FindReplaceInfo findInfo, string searchField)
        {
            // Search in the data of the start node that is at the specified row index and start again
            FindContext context = SearchNodeAndSubtree(startContext, endContext, findInfo, searchField);
            if (context != null)
                return context;

            // Search neighbour nodes of the start node
            TreeListNode nextNode = startContext.TreeNode.NextNode;
            {
                // Siblings after the start node are searched from their first row, each together
                // with its whole subtree.
                while (nextNode != null)
                {
                    context = SearchNodeAndSubtree(new FindContext(nextNode, 0, null), endContext, findInfo, searchField);
                    if (context != null)
                        return context;

                    nextNode = nextNode.NextNode;
                }
            }

            // Search next nodes of the tree starting from the parent node
            TreeListNode node = startContext.TreeNode.ParentNode;
            // Walking up, the first ancestor with a next sibling starts a new Find from that
            // sibling, which covers everything after it; node is set to null first, so this loop
            // ends after that call.
            while (node != null)
            {
                // Check the next node of the tree.
                TreeListNode nextBranchNode = node.NextNode;
                if (nextBranchNode != null)
                {
                    node = null;
                    context = Find(new FindContext(nextBranchNode, 0, null), endContext, findInfo, searchField);
                    if (context != null)
                        return context;
                }
                else
                {
                    node = node.ParentNode;
                }
            }

            // Null means nothing was found between the start position and the end of the tree.
            return null;
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Set the startup node path.
        /// </summary>
        /// <param name="nodePath"></param>
        internal void SetPreferredStartupNodePath(StringCollection nodePath)
        {
            _prefferedStartupNodePath = nodePath;
        }

        /// <summary>
        /// Get the startup node path.
        /// </summary>
        internal StringCollection GetPreferredStartupNodePath()
        {
            return _prefferedStartupNodePath;
        }

        private FindContext SearchNodeAndSubtree(FindContext startContext, FindContext endContext, FindReplaceInfo findInfo, string searchField)
        {
            // GetData refreshes the node's table from the change manager before each search.
            var aqaDataView = GetData(startContext.TreeNode);
            if (aqaDataView != null)
            {
                Pair<int, string> location = null;
                // When the end position lies in this node, the search is bounded by it; otherwise
                // it runs from the start row to the end of the node's data.
                if (endContext != null && endContext.TreeNode == startContext.TreeNode)
                {
                    location = aqaDataView.Find(startContext.RowIndex, startContext.Property, endContext.RowIndex, endContext.Property, findInfo, searchField);
                }
                else
                {
                    location = aqaDataView.Find(startContext.RowIndex, startContext.Property, findInfo, searchField);
                }

                if (location != null)
                {
                    return new FindContext(startContext.TreeNode, location.Key, location.Value);
                }
                else if (endContext != null && endContext.TreeNode == startContext.TreeNode)
                {
                    // Reaching the end node without a match returns endContext itself, so callers
                    // stop there instead of searching further.
                    return endContext;
                }
            }
            else if (endContext != null && startContext.TreeNode == endContext.TreeNode)
            {
                return endContext;
            }

            // The node is explored so its children exist, then each child subtree is searched from
            // its first row in tree order.
            ExploreNode(startContext.TreeNode);
            foreach (TreeListNode node in startContext.TreeNode.Nodes)
            {
                var context = SearchNodeAndSubtree(new FindContext(node, 0, null), endContext, findInfo, searchField);
                if (context != null)
                    return context;
            }

            return null;
        }

        #endregion
    }
}
