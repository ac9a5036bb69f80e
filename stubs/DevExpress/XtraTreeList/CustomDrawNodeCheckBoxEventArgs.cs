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
    /// <summary>How a node's check box is drawn; a Disabled state makes the node not checkable by the user.</summary>
    public class CustomDrawNodeCheckBoxEventArgs : NodeEventArgs
    {
        public CustomDrawNodeCheckBoxEventArgs(TreeListNode node) : base(node) { }
        public DevExpress.XtraEditors.ViewInfo.CheckObjectInfoArgs ObjectArgs { get; } = new DevExpress.XtraEditors.ViewInfo.CheckObjectInfoArgs();
        public bool Handled { get; set; }
    }
}
