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
    public class GetSelectImageEventArgs : GetStateImageEventArgs
    {
        public GetSelectImageEventArgs(TreeListNode node, int nodeImageIndex, bool focusedNode) : base(node, nodeImageIndex) { FocusedNode = focusedNode; }
        public bool FocusedNode { get; }
    }
}
