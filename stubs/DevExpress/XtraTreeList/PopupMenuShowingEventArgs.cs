// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraTreeList
{
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(TreeListHitInfo hitInfo, Point point) { HitInfo = hitInfo; Point = point; }
        public TreeListHitInfo HitInfo { get; }
        public Point Point { get; }
        public DXPopupMenu Menu { get; set; }
        public bool Allow { get; set; } = true;
        public TreeListMenuType MenuType { get; set; } = TreeListMenuType.Node;
    }
}
