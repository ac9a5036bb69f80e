// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridViewRects
    {
        private readonly GridView _view;
        public GridViewRects(GridView view) { _view = view; }
        public Rectangle Bounds => _view.GridControl?.ClientRectangle ?? Rectangle.Empty;
        public Rectangle Rows { get { var g = _view.GridControl; return g == null ? Rectangle.Empty : new Rectangle(0, g.ColumnHeadersHeight, g.ClientSize.Width, Math.Max(0, g.ClientSize.Height - g.ColumnHeadersHeight)); } }
        public Rectangle ColumnPanel { get { var g = _view.GridControl; return g == null ? Rectangle.Empty : new Rectangle(0, 0, g.ClientSize.Width, g.ColumnHeadersHeight); } }
        public Rectangle Client => Bounds;
        public int ColumnPanelWidth => ColumnPanel.Width;
        public int IndicatorWidth => _view.GridControl?.RowHeadersVisible == true ? _view.GridControl.RowHeadersWidth : 0;
    }
}
