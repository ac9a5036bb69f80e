/*
 * Holds the tree and data logic shared by the view handlers. Subclasses build a
 * HierarchicalDataView in GetTreeRootInternal and cache it in _dataView; GetTreeRoot keeps the
 * resulting root so the extension-columns event can walk it later. Every tree node carries a
 * TreeNodeTag: ExploreNode adds children lazily from its NodeView, RefreshNode reconciles them,
 * and GetData loads the node's table and binds it to a reused PelberaDataView. Find walks the tree
 * depth-first and loads each node's data along the way. Column settings are looked up by part
 * type, handler Name and node name, with fallback to ancestors.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Sort;
using FenroNor.PluginUtils.PlantLink;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantDataManager
{

    internal abstract class ViewHandler : ViewHandlerBase
    {
        /// <summary>
        /// Built by subclasses on demand. Null means the next GetTreeRoot builds a new view;
        /// CleanUp, Refresh and Dispose dispose and clear it.
        /// </summary>
        protected HierarchicalDataView _dataView;

        protected StringCollection _preferredStartupNodePath;

        internal const string ColumnSettingsSeparator = "\\";

        /// <summary>
        /// Last root returned by GetTreeRoot. OnLinksManager_ExtensionColumnsUpdated walks the tree
        /// from here, and the field is cleared together with _dataView.
        /// </summary>
        private TreeListNode _rootNode;

        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        protected bool _includeACPDatabaseData = true;

        protected DataViewObjectType _viewObjectTypes = DataViewObjectType.All | DataViewObjectType.All | DataViewObjectType.All;

        internal abstract bool IsProjectScope { get; }

        internal abstract bool SupportsFindAndReplace { get; }

        internal bool IsDrawingScope
        {
            get
            {
                return !IsProjectScope;
            }
        }

        protected abstract TreeListNode GetTreeRootInternal(bool refreshRoot, TreeList treeList);

        internal ProjectPartManager ProjectPartManager
        {
            get
            {
                return PrjPartMng;
            }
        }

        /// <summary>
        /// Subscribes to extension-column updates from the project's links manager; Dispose removes
        /// the handler.
        /// </summary>
        internal ViewHandler(ProjectPartManager prjPartMng, DataViewType viewType) : base(prjPartMng, viewType)
        {
            PrjPartMng.ProjectManager.LinksManager.ExtensionColumnsUpdated += OnLinksManager_ExtensionColumnsUpdated;
        }

        public override void Dispose()
        {
            if (_dataView == null)
            {
                return;
            }

            // Each step has its own try, so an exception while disposing the view does not stop
            // the unsubscribe below. Exceptions from either step are discarded.
            try
            {
                _dataView.Dispose();
                _dataView = null;
                _rootNode = null;
            }
            catch (Exception)
            {
            }

            try
            {
                PrjPartMng.ProjectManager.LinksManager.ExtensionColumnsUpdated -= OnLinksManager_ExtensionColumnsUpdated;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Climbs NodeView parents up to the topmost one, prepending each name. For example, root
        /// R, child A and grandchild B with separator "\" give "R\A\B". Returns null when the node
        /// or its NodeView is missing.
        /// </summary>
        internal static string GetNodePath(TreeListNode treeNode, string separator)
        {
            if (treeNode == null)
            {
                return null;
            }

            TreeNodeTag treeNodeTag = treeNode.Tag as TreeNodeTag;
            if (treeNodeTag?.NodeView == null)
            {
                return null;
            }

            NodeView nodeView = treeNodeTag.NodeView;
            string displayName = nodeView.Name;
            while (nodeView.ParentNode != null)
            {
                nodeView = nodeView.ParentNode;
                displayName = nodeView.Name + separator + displayName;
            }

            return displayName;
        }

        /// <summary>
        /// Unlike the string overload, the loop stops before the topmost NodeView, so its name is
        /// left out. For R &gt; A &gt; B the result is [A, B], while for R itself it is [R].
        /// Returns null for a missing node or NodeView.
        /// </summary>
        internal static StringCollection GetNodePath(TreeListNode treeNode)
        {
            StringCollection result = new StringCollection();
            if (treeNode == null)
            {
                return null;
            }

            TreeNodeTag treeNodeTag = treeNode.Tag as TreeNodeTag;
            if (treeNodeTag?.NodeView == null)
            {
                return null;
            }

            NodeView nodeView = treeNodeTag.NodeView;
            result.Insert(0, nodeView.Name);
            for (NodeView nodeView2 = nodeView.ParentNode; nodeView2 != null && nodeView2.ParentNode != null; nodeView2 = nodeView2.ParentNode)
            {
                result.Insert(0, nodeView2.Name);
            }

            return result;
        }

        internal static void SortNodeView(TreeListNode treeNode, SortInfo sortInfo)
        {
            TreeNodeTag treeNodeTag = treeNode.Tag as TreeNodeTag;
            if (treeNodeTag == null)
            {
                return;
            }

            List<KeyValuePair<string, ListSortDirection>> list = new List<KeyValuePair<string, ListSortDirection>>();
            foreach (SortLevel sortLevel in sortInfo.SortLevels)
            {
                // Any sort order other than Descending maps to Ascending.
                ListSortDirection value = (sortLevel.SortOrder != SortOrderType.Descending) ? ListSortDirection.Ascending : ListSortDirection.Descending;
                list.Add(new KeyValuePair<string, ListSortDirection>(sortLevel.Column, value));
            }

            // The sort info is stored even when the node has no data view yet, so GetNodeSortInfo
            // returns it later. It is applied now only if a data view exists.
            treeNodeTag.SortInfo = sortInfo;
            treeNodeTag.DataView?.ApplySort(list);
        }

        internal static SortInfo GetNodeSortInfo(TreeListNode treeNode)
        {
            // The direct cast throws if Tag holds something other than a TreeNodeTag. A missing
            // sort info is replaced by a default built from the data view's column names and
            // captions, or from no columns when no data view is loaded. One level is added to it
            // and it is cached on the tag.
            TreeNodeTag treeNodeTag = (TreeNodeTag)treeNode.Tag;
            if (treeNodeTag.SortInfo == null)
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                if (treeNodeTag.DataView != null)
                {
                    foreach (DataColumn dataColumn in treeNodeTag.DataView.Table.Columns)
                    {
                        dictionary.Add(dataColumn.ColumnName, dataColumn.Caption);
                    }
                }

                treeNodeTag.SortInfo = new SortInfo(dictionary);
                treeNodeTag.SortInfo.AddLevel();
            }

            return treeNodeTag.SortInfo;
        }

        internal static string GetNodeName(TreeListNode treeNode)
        {
            TreeNodeTag treeNodeTag = treeNode.Tag as TreeNodeTag;
            if (treeNodeTag?.NodeView != null)
            {
                return treeNodeTag.NodeView.Name;
            }

            return string.Empty;
        }

        /// <summary>
        /// Adds child tree nodes only when the node has none yet, so repeated calls do nothing.
        /// Children whose NodeView reports IsExplored are explored recursively and their parent is
        /// expanded, which reopens branches that were open before. AcPlantException is logged and
        /// rethrown as PDMException; a node outside any tree throws InvalidOperationException.
        /// </summary>
        internal static void ExploreNode(TreeListNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            TreeNodeTag treeNodeTag = node.Tag as TreeNodeTag;
            if (treeNodeTag == null)
            {
                return;
            }

            if (node.Nodes.Count != 0)
            {
                return;
            }

            if (node.TreeList == null)
            {
                throw new InvalidOperationException();
            }

            TreeList treeList = node.TreeList;
            try
            {
                foreach (NodeView childNode in treeNodeTag.NodeView.GetChildNodes())
                {
                    TreeListNode treeListNode = treeList.AppendNode(null, node);
                    treeListNode[0] = childNode.DisplayName;
                    treeListNode.Tag = new TreeNodeTag(childNode, null);
                    if (!childNode.IsExplored)
                    {
                        continue;
                    }

                    ExploreNode(treeListNode);
                    node.Expand();
                }
            }
            catch (FenroNor.PlantToolsCommon.AcPlantException ex)
            {
                Log.Error("[ExploreNode] - exception", ex);
                throw new PDMException(ex.Message, ex);
            }
        }

        internal override TreeListNode GetTreeRoot(bool refreshRoot, TreeList treeList)
        {
            // Keeps the root for the extension-columns handler before returning it.
            _rootNode = GetTreeRootInternal(refreshRoot, treeList);
            return _rootNode;
        }

        /// <summary>
        /// Disposes the cached view so the next GetTreeRoot rebuilds it; Refresh does nothing
        /// beyond this.
        /// </summary>
        internal void CleanUp()
        {
            if (_dataView == null)
            {
                return;
            }

            _dataView.Dispose();
            _dataView = null;
            _rootNode = null;
        }

        internal override void Refresh()
        {
            CleanUp();
        }

        /// <summary>
        /// Refreshes the node's NodeView, then reconciles the existing child tree nodes with its
        /// new children, matching them by NodeView hash code. A node outside a tree, or one with no
        /// child tree nodes yet, stops after the refresh, since ExploreNode builds its children
        /// later.
        /// </summary>
        internal void RefreshNode(TreeListNode node, bool forceRefresh)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            TreeNodeTag treeNodeTag = node.Tag as TreeNodeTag;
            if (treeNodeTag == null)
            {
                throw new ArgumentException();
            }

            treeNodeTag.NodeView.Refresh(forceRefresh);
            if (node.TreeList == null)
            {
                return;
            }

            if (node.Nodes.Count == 0)
            {
                return;
            }

            node.TreeList.SuspendLayout();
            NodeViewCollection childNodes = treeNodeTag.NodeView.GetChildNodes();
            HashSet<string> hashSet = new HashSet<string>();
            foreach (NodeView item in childNodes)
            {
                hashSet.Add(item.GetHashCode().ToString());
                // Children already shown for the same hash are kept as they are. New children are
                // appended and, under an expanded parent, explored at once.
                if (node.Nodes.Any((TreeListNode o) => o.Tag is TreeNodeTag && ((TreeNodeTag)o.Tag).NodeView.GetHashCode() == item.GetHashCode()))
                {
                    continue;
                }

                TreeListNode treeListNode = node.TreeList.AppendNode(null, node);
                treeListNode[0] = item.DisplayName;
                treeListNode.Tag = new TreeNodeTag(item, null);
                if (node.Expanded)
                {
                    ExploreNode(treeListNode);
                }
            }

            for (int num = 0; num < node.Nodes.Count; num++)
            {
                TreeListNode existingChild = node.Nodes[num];
                // A child without a tag yields a null key, which the set does not contain, so that
                // child is removed too.
                if (!hashSet.Contains((existingChild.Tag as TreeNodeTag)?.NodeView.GetHashCode().ToString()))
                {
                    node.Nodes.RemoveAt(num);
                    // Stepping back after RemoveAt keeps the node that shifted into this index
                    // from being skipped.
                    num--;
                }
            }

            node.TreeList.ResumeLayout();
        }

        /// <summary>
        /// Reloads the node's table on every call and applies pending changes to it; the existing
        /// PelberaDataView is kept and rebound so its sort survives.
        /// </summary>
        internal virtual PelberaDataView GetData(TreeListNode node)
        {
            TreeNodeTag treeNodeTag = null;
            try
            {
                if (node == null)
                {
                    throw new ArgumentNullException("node");
                }

                treeNodeTag = node.Tag as TreeNodeTag;
                if (treeNodeTag == null)
                {
                    throw new ArgumentException();
                }

                // BackupOriginalValuesForChangedRows is switched on before UpdateTableValues
                // writes pending values into the table; a null table skips both steps.
                PelberaDataTable table = treeNodeTag.NodeView.GetDataTable();
                if (table != null)
                {
                    table.BackupOriginalValuesForChangedRows = true;
                    PrjPartMng.ChangesManager.UpdateTableValues(table);
                }

                if (treeNodeTag.DataView == null)
                {
                    PelberaDataView aqaDataView = new PelberaDataView(table);
                    treeNodeTag.DataView = aqaDataView;
                }
                else
                {
                    treeNodeTag.DataView.Table = table;
                }

                return treeNodeTag.DataView;
            }
            catch (FenroNor.PlantToolsCommon.AcPlantException ex)
            {
                // Only AcPlantException is wrapped; the argument exceptions thrown above pass
                // through unchanged.
                Log.Error("[GetData] - exception", ex);
                throw new PDMException(ex.Message, ex);
            }
        }

        internal ChangeStatus GetNodeChangeStatus(TreeListNode node)
        {
            TreeNodeTag treeNodeTag = ((node != null) ? node.Tag : null) as TreeNodeTag;
            if (treeNodeTag == null)
            {
                return ChangeStatus.None;
            }

            // A null node or one without a tag gives None; otherwise the changes manager decides
            // from the NodeView.
            return PrjPartMng.ChangesManager.GetNodeViewChangeStatus(treeNodeTag.NodeView);
        }

        /// <summary>
        /// Searches in tree order from startContext: first that node and its subtree, then each
        /// following sibling with its subtree. After that it moves to the next sibling of the
        /// nearest ancestor that has one, and the recursive call continues the same walk upward.
        /// Reaching endContext's node without a match returns endContext itself. Null means the
        /// tree ran out first.
        /// </summary>
        internal FindContext Find(FindContext startContext, FindContext endContext, FindReplaceInfo findInfo, string searchField)
        {
            FindContext result;
            if ((result = SearchNodeAndSubtree(startContext, endContext, findInfo, searchField)) != null)
            {
                return result;
            }

            for (TreeListNode nextNode = startContext.TreeNode.NextNode; nextNode != null; nextNode = nextNode.NextNode)
            {
                if ((result = SearchNodeAndSubtree(new FindContext(nextNode), endContext, findInfo, searchField)) != null)
                {
                    return result;
                }
            }

            TreeListNode treeListNode = startContext.TreeNode.ParentNode;
            while (treeListNode != null)
            {
                TreeListNode nextNode2 = treeListNode.NextNode;
                if (nextNode2 == null)
                {
                    treeListNode = treeListNode.ParentNode;
                    continue;
                }

                // Clearing the cursor ends the climb after the first ancestor that has a next
                // sibling; the recursive Find handles the levels above it.
                treeListNode = null;
                if ((result = Find(new FindContext(nextNode2), endContext, findInfo, searchField)) != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// The base class reports no layout column order; subclasses may override this.
        /// </summary>
        internal virtual StringCollection GetLayoutColumnOrder(TreeListNode treeNode)
        {
            return null;
        }

        /// <summary>
        /// Settings are looked up under the part type name, this handler's Name and the node's own
        /// name. When none exist and includeParentNodes is true, each ancestor's name is tried in
        /// turn. For example, with no settings for B but some for A in R &gt; A &gt; B, A's
        /// settings are returned.
        /// </summary>
        internal ViewNodeSettings GetViewNodeColumnsSettings(TreeListNode treeNode, bool includeParentNodes = true)
        {
            TreeNodeTag treeNodeTag = ((treeNode != null) ? treeNode.Tag : null) as TreeNodeTag;
            if (treeNodeTag?.NodeView == null)
            {
                return null;
            }

            ProjectUserSettings projectUserSettings = PrjPartMng.ProjectUserSettings;
            NodeView nodeView = treeNodeTag.NodeView;
            ViewNodeSettings viewNodeColumnsSettings;
            if ((viewNodeColumnsSettings = projectUserSettings.GetViewNodeColumnsSettings(PrjPartMng.PartTypeName, Name, nodeView.Name)) != null || !includeParentNodes)
            {
                return viewNodeColumnsSettings;
            }

            while (viewNodeColumnsSettings == null && nodeView.ParentNode != null)
            {
                nodeView = nodeView.ParentNode;
                viewNodeColumnsSettings = projectUserSettings.GetViewNodeColumnsSettings(PrjPartMng.PartTypeName, Name, nodeView.Name);
            }

            return viewNodeColumnsSettings;
        }

        internal virtual bool UsesConfiguredColumnLayout
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the stored settings of this view, keyed by part type name and Name.
        /// </summary>
        internal void ResetAllColumnSettings()
        {
            PrjPartMng.ProjectUserSettings.RemoveViewSettings(PrjPartMng.PartTypeName, Name);
        }

        internal void ForceColumnSettingsToSubClasses(TreeListNode treeNode)
        {
            if (treeNode == null)
            {
                return;
            }

            TreeNodeTag treeNodeTag = treeNode.Tag as TreeNodeTag;
            if (treeNodeTag == null || treeNodeTag.NodeView == null)
            {
                return;
            }

            // The path passed here includes the root's name, for example "R\A" for node A under R.
            PrjPartMng.ProjectUserSettings.RemoveSubNodesSettings(PrjPartMng.PartTypeName, Name, GetNodePath(treeNode, "\\"));
        }

        /// <summary>
        /// This class only stores and returns the path; it stays null until set.
        /// </summary>
        internal void SetPreferredStartupNodePath(StringCollection nodePath)
        {
            _preferredStartupNodePath = nodePath;
        }

        internal StringCollection GetPreferredStartupNodePath()
        {
            return _preferredStartupNodePath;
        }

        /// <summary>
        /// Related columns always give None and extension columns always give Extension. Other
        /// columns are checked by their undecorated name against each link configuration whose
        /// status is Success and whose class is related to the column's table. The first
        /// configuration that links or maps the name decides, with Linked checked before Mapped; no
        /// match gives None.
        /// </summary>
        internal LinkTypeColumn GetColumnLinkType(PelberaDataColumn dataCol)
        {
            if (dataCol.IsRelatedColumn)
            {
                return LinkTypeColumn.None;
            }

            if (dataCol.IsExtensionColumn)
            {
                return LinkTypeColumn.Extension;
            }

            string undecoratedColumnName = StringUtils.GetUndecoratedColumnName(dataCol.ColumnName);
            LinkConfigurationsManager linksManager = PrjPartMng.ProjectManager.LinksManager;
            if (linksManager != null)
            {
                foreach (ILinkConfigurationHandler linkConfigurationHandler in linksManager.LinkConfigurationHandlers)
                {
                    if (linkConfigurationHandler.LinkStatus.Status == Status.Success && PrjPartMng.Database.AreClassesRelated(linkConfigurationHandler.ClassName, dataCol.Table.TableName))
                    {
                        if (linkConfigurationHandler.IsClassPropertyLinked(undecoratedColumnName))
                        {
                            return LinkTypeColumn.Linked;
                        }

                        if (linkConfigurationHandler.IsClassPropertyMapped(undecoratedColumnName))
                        {
                            return LinkTypeColumn.Mapped;
                        }
                    }
                }
            }

            return LinkTypeColumn.None;
        }

        /// <summary>
        /// Searches one node's rows, then its subtree depth-first. GetData reloads the node's
        /// table, and the column order derived from the node's settings is passed to the find.
        /// </summary>
        private FindContext SearchNodeAndSubtree(FindContext startContext, FindContext endContext, FindReplaceInfo findInfo, string searchField)
        {
            PelberaDataView data = GetData(startContext.TreeNode);
            if (data != null)
            {
                StringCollection dataColumnsOrder = GetColumnsOrder(data, GetViewNodeColumnsSettings(startContext.TreeNode));
                // When the end position lies in this node, the bounded overload also receives
                // endContext's row and property; otherwise only the start position is given.
                Pair<int, string> pair = ((endContext == null || endContext.TreeNode != startContext.TreeNode) ? data.Find(startContext.RowIndex, startContext.Property, findInfo, searchField, dataColumnsOrder) : data.Find(startContext.RowIndex, startContext.Property, endContext.RowIndex, endContext.Property, findInfo, searchField, dataColumnsOrder));
                if (pair != null)
                {
                    return new FindContext(startContext.TreeNode, pair.Key, pair.Value);
                }

                // Finishing the end node without a match returns endContext, which makes every
                // caller up the chain stop.
                if (endContext != null && endContext.TreeNode == startContext.TreeNode)
                {
                    return endContext;
                }
            }
            else if (endContext != null && startContext.TreeNode == endContext.TreeNode)
            {
                return endContext;
            }

            // Child tree nodes are created first, because an unexplored node has none to iterate.
            ExploreNode(startContext.TreeNode);
            foreach (TreeListNode node in startContext.TreeNode.Nodes)
            {
                FindContext result;
                if ((result = SearchNodeAndSubtree(new FindContext(node), endContext, findInfo, searchField)) != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Visits the node, then its subtree in pre-order, touching only nodes already present in
        /// the tree.
        /// </summary>
        private void UpdateTreeNode(TreeListNode node)
        {
            UpdateTreeNodeData(node);
            foreach (TreeListNode node2 in node.Nodes)
            {
                UpdateTreeNode(node2);
            }
        }

        private void UpdateTreeNodeData(TreeListNode node)
        {
            TreeNodeTag treeNodeTag = node.Tag as TreeNodeTag;
            if (treeNodeTag == null)
            {
                return;
            }

            // Nodes whose data has never been loaded through GetData have no data view and are
            // skipped.
            PelberaDataTable aqaDataTable = treeNodeTag.DataView?.Table;
            if (aqaDataTable == null)
            {
                return;
            }

            foreach (PelberaDataColumn item in aqaDataTable.Columns)
            {
                if (!item.IsExtensionColumn)
                {
                    continue;
                }

                // The column's read-only flag is lifted while each row receives the current
                // property value from the changes manager, then restored. A failing row is logged
                // and left as it was.
                bool readOnly = item.ReadOnly;
                item.ReadOnly = false;
                foreach (PelberaDataRow row in aqaDataTable.Rows)
                {
                    string undecoratedColumnName = StringUtils.GetUndecoratedColumnName(item.ColumnName);
                    try
                    {
                        ((DataRow)row)[item] = PrjPartMng.ChangesManager.GetObjectProperty(row.PlantObjectId, undecoratedColumnName);
                    }
                    catch (Exception ex)
                    {
                        Log.Warn("[UpdateExtensionColumns] - caught away ex", ex);
                    }
                }

                item.ReadOnly = readOnly;
            }
        }

        /// <summary>
        /// Puts the columns named in the node settings first, in their saved order and only where
        /// the table has them, then appends the remaining columns in table order. For example,
        /// saved [C, X, A] with table [A, B, C] gives [C, A, B]. Returns null when there are no
        /// settings or no table.
        /// </summary>
        private static StringCollection GetColumnsOrder(PelberaDataView dv, ViewNodeSettings nodeSettings)
        {
            if (nodeSettings == null || dv?.Table == null)
            {
                return null;
            }

            StringCollection stringCollection = new StringCollection();
            foreach (ColumnSettings columnsSetting in nodeSettings.ColumnsSettings)
            {
                if (columnsSetting != null && dv.Table.Columns.Contains(columnsSetting.Name))
                {
                    stringCollection.Add(columnsSetting.Name);
                }
            }

            foreach (DataColumn column in dv.Table.Columns)
            {
                if (!stringCollection.Contains(column.ColumnName))
                {
                    stringCollection.Add(column.ColumnName);
                }
            }

            return stringCollection;
        }

        /// <summary>
        /// Acts only after a tree has been built and its view is still cached, pushing updated
        /// extension values into every loaded node's table.
        /// </summary>
        private void OnLinksManager_ExtensionColumnsUpdated(object sender, EventArgs e)
        {
            if (_dataView == null)
            {
                return;
            }

            if (_rootNode == null)
            {
                return;
            }

            UpdateTreeNode(_rootNode);
        }
    }
}
