/*
 * Event data for a check-state change on a grid column: Column is fixed at construction, while
 * handlers can still overwrite Checked.
 */
using System;
using DevExpress.XtraGrid.Columns;

namespace FenroNor.DevExpressUtils
{
    public class ColumnCheckedChangedEventArgs : EventArgs
    {
        public ColumnCheckedChangedEventArgs(GridColumn _col, bool _checked)
        {
            Column = _col;
            Checked = _checked;
        }
        public bool Checked { get; set; }
        public GridColumn Column { get; private set; }
    }
}
