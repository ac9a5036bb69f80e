// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo
{
    /// <summary>The object a tooltip is shown for: one cell of a tree list (equal for the same node and column).</summary>
    public class TreeListCellToolTipInfo
    {
        public TreeListCellToolTipInfo(TreeListNode node, TreeListColumn column, object data) { Node = node; Column = column; Data = data; }
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public object Data { get; }
        public override bool Equals(object obj) => obj is TreeListCellToolTipInfo other && ReferenceEquals(other.Node, Node) && ReferenceEquals(other.Column, Column);
        public override int GetHashCode() => (Node?.GetHashCode() ?? 0) ^ (Column?.GetHashCode() ?? 0);
    }
}
