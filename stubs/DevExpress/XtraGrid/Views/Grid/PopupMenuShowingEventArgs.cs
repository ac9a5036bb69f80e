// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridMenuType menuType, DevExpress.XtraGrid.Menu.GridViewMenu menu, GridHitInfo hitInfo, Point point) { MenuType = menuType; Menu = menu; HitInfo = hitInfo; Point = point; }
        public GridMenuType MenuType { get; }
        public DevExpress.XtraGrid.Menu.GridViewMenu Menu { get; set; }
        public GridHitInfo HitInfo { get; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
    }
}
