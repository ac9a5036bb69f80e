/*
 * Orders TreeView nodes: non-TreeNode values sort before nodes, folders come before drawings,
 * equipment groups come after every other type, and all remaining ties are broken by
 * culture-sensitive text.
 */
using System.Collections;
using System.Windows.Forms;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal class TreeNodeSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            var tnX = x as TreeNode;
            var tnY = y as TreeNode;

            if (tnX == null && tnY == null)
                return 0;

            if (tnX != null && tnY == null)
                return 1;

            if (tnX == null && tnY != null)
                return -1;

            var contextX = tnX.Tag as DataNode;
            var contextY = tnY.Tag as DataNode;
            // The type rules apply only when both tags are DataNode; otherwise only the text is
            // compared.
            if (contextX != null && contextY != null)
            {
                if (contextX.NodeType == DataNodeType.Drawing &&
                    contextY.NodeType == DataNodeType.Folder)
                    return 1;

                if (contextX.NodeType == DataNodeType.Folder &&
                    contextY.NodeType == DataNodeType.Drawing)
                    return -1;

                // Two equipment groups fall through to the text comparison, so groups are ordered
                // by name among themselves.
                if (contextX.NodeType == DataNodeType.EquipmentGroup &&
                    contextY.NodeType != DataNodeType.EquipmentGroup)
                    return 1;

                if (contextX.NodeType != DataNodeType.EquipmentGroup &&
                    contextY.NodeType == DataNodeType.EquipmentGroup)
                    return -1;
            }

            // The comparison follows the current culture, so the order can change with the user's
            // locale settings.
            return string.Compare(tnX.Text, tnY.Text, System.StringComparison.CurrentCulture);
        }
    }
}
