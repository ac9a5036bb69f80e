using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FenroNor.PlantSpecDriven.Tree
{
    /// <summary>
    /// Compares two node for sorting the TreeView.Note in Microsoft MSDN documentation the code use just string
    /// values, but in this plant tool it must implement a more complicate sorting algorithm.
    /// </summary>
    internal class TreeNodeSorter : IComparer {
        /// <summary>
        /// Compare two given tree nodes that represent
        /// <para>a) drawings,</para>
        /// <para>b) directories/folders</para>
        /// <para>or c) any other items.</para>
        /// <para>The directories/folders are always located before the drawings.</para>
        /// <para>Equipment groups are always located after all other items.</para>
        /// <para>The other items are at alphabetical sorting. </para>
        /// </summary>
        /// <param name="x">The first tree node.</param>
        /// <param name="y">The second tree node.</param>
        /// <returns>Return negative/0/positive integer if X is less/equal/greater than Y.</returns>
        public int Compare(object x, object y) {
            // Anything that is not a TreeNode is treated as null.
            TreeNode t1 = x as TreeNode;
            TreeNode t2 = y as TreeNode;
            // Nulls sort before real nodes, and two nulls are equal, so the order stays
            // consistent.
            if (t1 == null && t2 == null) {
                return 0;
            }
            if (t1 != null && t2 == null) {
                return 1;
            }
            if ((t1 == null) && (t2 != null)) {
                return -1;
            }

            // The type rules apply only when both tags are DataNodes. Otherwise the nodes are
            // ordered by text alone.
            DataNode dNode1 = t1.Tag as DataNode;
            DataNode dNode2 = t2.Tag as DataNode;

            if (dNode1 != null && dNode2 != null) {
                // Folder against drawing is checked before the equipment group rules. Neither of
                // those types is an equipment group, so the checks never conflict.
                if (dNode1.NodeType == DataNodeType.Drawing &&
                    dNode2.NodeType == DataNodeType.Folder) {
                    return 1;
                }

                if (dNode1.NodeType == DataNodeType.Folder &&
                    dNode2.NodeType == DataNodeType.Drawing) {
                    return -1;
                }

                // Equipment groups sort after every other type. Two equipment groups fall through
                // to the text comparison.
                if (dNode1.NodeType == DataNodeType.EquipmentGroup &&
                    dNode2.NodeType != DataNodeType.EquipmentGroup) {
                    return 1;
                }

                if (dNode1.NodeType != DataNodeType.EquipmentGroup &&
                    dNode2.NodeType == DataNodeType.EquipmentGroup) {
                    return -1;
                }
            }

            // Uses the current culture, so the order can change with the user's locale. The
            // comparison is case-sensitive, with culture rules.
            return String.Compare(t1.Text, t2.Text, StringComparison.CurrentCulture);
        }
    }
}
