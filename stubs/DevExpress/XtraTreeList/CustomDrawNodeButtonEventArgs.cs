// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraTreeList
{
    public class CustomDrawNodeButtonEventArgs : NodeEventArgs
    {
        public CustomDrawNodeButtonEventArgs(GraphicsCache cache, Rectangle bounds, TreeListNode node, bool expanded) : base(node) { Cache = cache; Bounds = bounds; Expanded = expanded; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
        public bool Expanded { get; }
        public bool Handled { get; set; }
    }
}
