// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>The header rectangles of the visible columns.</summary>
    public class GridColumnsInfo
    {
        private readonly GridView _view;
        public GridColumnsInfo(GridView view) { _view = view; }
        public GridColumnInfoArgs this[GridColumn column]
        {
            get
            {
                var g = _view.GridControl;
                var dc = g?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(d => d.Tag == column);
                return dc == null ? null : new GridColumnInfoArgs(column, g.GetCellDisplayRectangle(dc.Index, -1, false));
            }
        }
    }
}
