/*
 * Holds a tree-list node and, optionally, a row index (defaulting to -1) and a property name, all
 * set once by the constructor and read-only afterwards.
 */
using DevExpress.XtraTreeList.Nodes;

namespace FenroNor.PlantDataManager
{
    internal class FindContext
    {
        public FindContext(TreeListNode node, int index = -1, string property = null)
        {
            TreeNode = node;
            RowIndex = index;
            Property = property;
        }

        public TreeListNode TreeNode { get; private set; }

        public int RowIndex { get; private set; }

        public string Property { get; private set; }
    }
}
