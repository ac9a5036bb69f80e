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
    /// <summary>Raised before dragged nodes are moved (or copied) under the destination; Cancel keeps them where they are.</summary>
    public class BeforeDropNodeEventArgs : CancelEventArgs
    {
        public BeforeDropNodeEventArgs(TreeListNode sourceNode, TreeListNode destinationNode, bool isCopy) { SourceNode = sourceNode; DestinationNode = destinationNode; IsCopy = isCopy; }
        public TreeListNode SourceNode { get; }
        public TreeListNode DestinationNode { get; set; }
        public bool IsCopy { get; set; }
    }
}
