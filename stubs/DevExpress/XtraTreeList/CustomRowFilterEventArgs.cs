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
    public class CustomRowFilterEventArgs : NodeEventArgs
    {
        public CustomRowFilterEventArgs(TreeListNode node, bool visible) : base(node) { Visible = visible; IsFitDefaultFilter = visible; }
        /// <summary>Whether the node passes the tree's own (find) filter.</summary>
        public bool IsFitDefaultFilter { get; }
        public bool Visible { get; set; }
        public bool Handled { get; set; }
    }
}
