/*
 * Helpers for the tree and grid controls of the data manager. They locate a tree node by a path of
 * view names or by a drawing guid, hide grid columns that have no content, and keep parent check
 * boxes in line with their children. The TreeList path search explores nodes through the given
 * ViewHandler as it descends, so children are created on demand.
 */
using System.Collections.Specialized;
using System.Windows.Forms;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace FenroNor.PlantDataManagerPlugin
{
    internal class UIUtils
    {
        #region TreeList

        /// <summary>
        /// Find the tree node specified by its nodePath.
        /// </summary>
        /// <param name="treeView"></param>
        /// <param name="nodePath"></param>
        /// <returns></returns>
        internal static TreeListNode FindTreeNode(ViewHandler viewHandler,
                                                  TreeList treeView,
                                                  StringCollection nodePath)
        {
            // A null or empty path finds nothing.
            if (nodePath == null || nodePath.Count == 0)
                return null;

            TreeListNode node = null;

            if (nodePath.Count > 0)
            {
                if (treeView.Nodes.Count == 0)
                    return null;

                // Skip the root node.
                TreeListNodes nodes = treeView.Nodes[0].Nodes;
                TreeListNode prevNode = null;
                // Each path segment is matched against the NodeView names of the current level's
                // children, and the first match is explored so its children exist for the next
                // segment. Example: for the path A, B, the child named A is explored, then B is
                // looked for among A's children.
                for (int i = 0; i < nodePath.Count; i++)
                {
                    string nodeName = nodePath[i];

                    bool found = false;
                    foreach (TreeListNode chidNode in nodes)
                    {
                        // Every child tag is cast to NodeViewTag, so every node at these levels
                        // must carry one.
                        if (((NodeViewTag)chidNode.Tag).NodeView.Name == nodeName)
                        {
                            viewHandler.ExploreNode(chidNode);
                            nodes = chidNode.Nodes;
                            
                            prevNode = chidNode;
                            found = true;
                            break;
                        }
                    }

                    // A missing segment stops the walk and leaves the result null, so a partial
                    // match returns nothing rather than the deepest node found.
                    if (!found)
                        break;

                    // The node is returned only when the last segment has matched.
                    if (i == nodePath.Count - 1)
                        node = prevNode;
                }
            }

            return node;
        }

        #endregion

        #region Show Empty Columns

        /// <summary>
        /// Show or hide the empty columns of the specified data grid.
        /// </summary>
        /// <param name="dataGridView"></param>
        /// <param name="hideEmptyColumns"></param>
        internal static void UpdateVisibleColumns(DataGridView dataGridView, bool hideEmptyColumns)
        {
            foreach (DataGridViewColumn col in dataGridView.Columns)
            {
                // With hiding off, every column is made visible; with it on, a column is shown
                // only if at least one row has content in it.
                col.Visible = hideEmptyColumns == false || !IsColumnEmpty(dataGridView, col.Name);
            }
        }

        /// <summary>
        /// Show or hide the empty columns of the specified data grid.
        /// </summary>
        /// <param name="dataGridView"></param>
        /// <param name="hideEmptyColumns"></param>
        internal static void UpdateVisibleColumns(GridView dataGridView, bool hideEmptyColumns)
        {
            foreach (DevExpress.XtraGrid.Columns.GridColumn col in dataGridView.Columns)
            {
                col.Visible = hideEmptyColumns == false || !IsColumnEmpty(dataGridView, col.FieldName);
            }
        }

        /// <summary>
        /// Return true if all the values of the column are empty or null.
        /// </summary>
        /// <param name="dataGridView"></param>
        /// <param name="colName"></param>
        /// <returns></returns>
        internal static bool IsColumnEmpty(GridView dataGridView, string colName)
        {
            // Data rows are read one after another, and the first value with non-empty text ends
            // the scan.
            for (int rowIx = 0; rowIx < dataGridView.DataRowCount; rowIx++)
            {
                object cellValue = dataGridView.GetRowCellValue(rowIx, colName);
                // A value counts as content when its ToString result is not empty: null and an
                // empty string are empty, while 0 gives "0" and counts.
                if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Return true if all the values of the column are empty or null.
        /// </summary>
        /// <param name="dataGridView"></param>
        /// <param name="colName"></param>
        /// <returns></returns>
        internal static bool IsColumnEmpty(DataGridView dataGridView, string colName)
        {
            // Same rule as the GridView overload, reading the cell of the named column in every
            // row of the grid.
            foreach (DataGridViewRow rowView in dataGridView.Rows)
            {
                object cellValue = rowView.Cells[colName].Value;
                if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                    return false;
            }

            return true;
        }

        #endregion

        #region Navigate

        /// <summary>
        /// Find a project item tree node.
        /// </summary>
        /// <param name="treeView"></param>
        /// <param name="parentNode"></param>
        /// <param name="dwgGuid"></param>
        /// <returns></returns>
        internal static TreeListNode FindProjectItemTreeNode(TreeList treeView, TreeListNode parentNode, string dwgGuid)
        {
            // With no parent and no top node there is nothing to search; a null parent means the
            // search starts below the first top node, which is skipped as the root.
            if (parentNode == null && treeView.Nodes.FirstNode == null)
                return null;
            var nodes = (parentNode != null) ? parentNode.Nodes : treeView.Nodes.FirstNode.Nodes;
            foreach (TreeListNode node in nodes)
            {
                // Drawing nodes are compared by guid and never searched further, folder nodes are
                // searched depth first, and nodes with other tags are ignored.
                var prjDwg = node.Tag as PnPProjectDrawing;
                if (prjDwg != null)
                {
                    // The first matching drawing in depth-first order is returned.
                    if (StringUtils.AreGuidsEqual(ProjectUtils.GetDrawingGuid(prjDwg), dwgGuid))
                        return node;
                    continue;
                }

                var prjFolder = node.Tag as PnPProjectFolder;
                if (prjFolder != null)
                {
                    var nestedNode = FindProjectItemTreeNode(treeView, node, dwgGuid);
                    if (nestedNode != null)
                        return nestedNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Find a project item tree node.
        /// </summary>
        /// <param name="treeView"></param>
        /// <param name="parentNode"></param>
        /// <param name="dwgGuid"></param>
        /// <returns></returns>
        internal static TreeNode FindProjectItemTreeNode(TreeView treeView, TreeNode parentNode, string dwgGuid)
        {
            // Unlike the TreeList overload, a null parent starts the search from all top-level
            // nodes.
            var nodes = (parentNode != null) ? parentNode.Nodes : treeView.Nodes;
            foreach (TreeNode node in nodes)
            {
                var prjDwg = node.Tag as PnPProjectDrawing;
                if (prjDwg != null)
                {
                    if (StringUtils.AreGuidsEqual(ProjectUtils.GetDrawingGuid(prjDwg), dwgGuid))
                        return node;
                    continue;
                }

                var prjFolder = node.Tag as PnPProjectFolder;
                if (prjFolder != null)
                {
                    var nestedNode = FindProjectItemTreeNode(treeView, node, dwgGuid);
                    if (nestedNode != null)
                        return nestedNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Update the check state of the parent of the specified node recursively up to root.
        /// </summary>
        /// <param name="node"></param>
        static internal void UpdateParentNodeCheckState(TreeNode node)
        {
            // A node without a parent is the root, and the update stops there.
            if (node.Parent != null)
            {
                bool equalCheck = true;

                // The loop includes the node itself and stops at the first sibling whose check
                // state differs.
                foreach (TreeNode n in node.Parent.Nodes)
                {
                    if (n.Checked != node.Checked)
                    {
                        equalCheck = false;
                        break;
                    }
                }

                // Only when all siblings agree does the parent take their state, and the same
                // check then runs one level up; a mixed level leaves the parent and everything
                // above it unchanged. Example: checking the last unchecked of three siblings
                // checks the parent.
                if (equalCheck)
                {
                    node.Parent.Checked = node.Checked;
                    UpdateParentNodeCheckState(node.Parent);
                }
            }
        }

        #endregion
    }
}
