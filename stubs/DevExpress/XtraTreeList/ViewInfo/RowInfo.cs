// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo
{
    /// <summary>Geometry of one node row.</summary>
    public class RowInfo
    {
        public RowInfo(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
        public int SelectImageIndex { get; set; } = -1;
        public int StateImageIndex { get; set; } = -1;
        public Rectangle SelectImageBounds { get; set; }
        public Rectangle StateImageBounds { get; set; }
        public Rectangle Bounds { get; set; }
    }
}
