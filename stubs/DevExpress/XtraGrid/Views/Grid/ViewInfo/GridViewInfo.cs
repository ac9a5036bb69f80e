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
    /// <summary>Geometry of a grid view, from its control.</summary>
    public class GridViewInfo
    {
        private readonly GridView _view;
        public GridViewInfo(GridView view) { _view = view; }
        public GridView View => _view;
        public Rectangle Bounds => _view.GridControl?.ClientRectangle ?? Rectangle.Empty;
        public GridViewRects ViewRects => new GridViewRects(_view);
        public GridColumnsInfo ColumnsInfo => new GridColumnsInfo(_view);
        /// <summary>The rows on screen with their bounds.</summary>
        public GridRowInfoCollection RowsInfo
        {
            // Unlike DevExpress, which fills this collection during layout calculation, this stub
            // rebuilds it on every get from the displayed rows of the DataGridView, with the row
            // index as the handle.
            get
            {
                var rows = new GridRowInfoCollection();
                var g = _view.GridControl;
                if (g == null) return rows;
                foreach (DataGridViewRow r in g.Rows)
                {
                    if (!r.Displayed) continue;
                    var info = new GridDataRowInfo(r.Index, g.GetRowDisplayRectangle(r.Index, false));
                    foreach (DataGridViewColumn dc in g.Columns)
                        if (dc.Tag is DevExpress.XtraGrid.Columns.GridColumn c) info.Cells.Add(new GridCellInfo(c, r.Index, g.GetCellDisplayRectangle(dc.Index, r.Index, false), _view.GetRowCellEditor(r.Index, c)));
                    rows.Add(info);
                }
                return rows;
            }
        }
        /// <summary>
        /// This stub ignores useMinHeight. The height is the header height plus RowCount times the
        /// template row height plus 2, so 25 + 10 × 22 + 2 = 247.
        /// </summary>
        public int CalcRealViewHeight(Rectangle viewRect, bool useMinHeight) => CalcRealViewHeight(viewRect);
        public int CalcRealViewHeight(Rectangle viewRect) => (_view.GridControl?.ColumnHeadersHeight ?? 0) + _view.RowCount * (_view.GridControl?.RowTemplate.Height ?? 22) + 2;
        public GridHitInfo CalcHitInfo(Point pt) => _view.CalcHitInfo(pt);
        public int GetColumnLeftCoord(DevExpress.XtraGrid.Columns.GridColumn column) { var g = _view.GridControl; var dc = g?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(d => d.Tag == column); return dc == null ? 0 : g.GetColumnDisplayRectangle(dc.Index, false).Left; }
    }
}
