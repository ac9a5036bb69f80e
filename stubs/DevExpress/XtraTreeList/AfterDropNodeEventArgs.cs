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
    /// <summary>Raised after a dragged node was placed under the destination (Node is the moved node or its copy).</summary>
    public class AfterDropNodeEventArgs : EventArgs
    {
        public AfterDropNodeEventArgs(TreeListNode node, TreeListNode destinationNode, bool isCopy) { Node = node; DestinationNode = destinationNode; IsCopy = isCopy; }
        public TreeListNode Node { get; }
        public TreeListNode DestinationNode { get; }
        public bool IsCopy { get; }
    }
}
