// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Scrolling
{
    /// <summary>The scroll bars a grid view shows, read from its control.</summary>
    public class ScrollInfo
    {
        private readonly DevExpress.XtraGrid.Views.Grid.GridView _view;
        public ScrollInfo(DevExpress.XtraGrid.Views.Grid.GridView view) { _view = view; }
        private DataGridView Grid => _view.GridControl;
        private ScrollBar Bar(bool vertical) => Grid?.Controls.OfType<ScrollBar>().FirstOrDefault(b => vertical ? b is VScrollBar : b is HScrollBar);
        public bool VScrollVisible => Bar(true)?.Visible ?? false;
        public bool HScrollVisible => Bar(false)?.Visible ?? false;
        public int VScrollSize => SystemInformation.VerticalScrollBarWidth;
        public int HScrollSize => SystemInformation.HorizontalScrollBarHeight;
    }
}
