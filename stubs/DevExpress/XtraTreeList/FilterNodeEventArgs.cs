// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>A node being filtered: a handler that sets Handled decides the node's visibility itself.</summary>
    public class FilterNodeEventArgs : NodeEventArgs
    {
        public FilterNodeEventArgs(TreeListNode node) : base(node) { }
        public bool Handled { get; set; }
    }
}
