// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>Raised when nodes are about to be dragged; CanDrag false stops the drag.</summary>
    public class BeforeDragNodeEventArgs : EventArgs
    {
        public BeforeDragNodeEventArgs(TreeListNode node, IList<TreeListNode> nodes) { Node = node; Nodes = nodes; }
        public TreeListNode Node { get; }
        public IList<TreeListNode> Nodes { get; }
        public bool CanDrag { get; set; } = true;
    }
}
