// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>A click on a row; the location is in grid control coordinates.</summary>
    public class RowClickEventArgs : MouseEventArgs
    {
        public RowClickEventArgs(MouseEventArgs e, int rowHandle, GridHitInfo hitInfo) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { RowHandle = rowHandle; HitInfo = hitInfo; }
        public int RowHandle { get; }
        public GridHitInfo HitInfo { get; }
        public bool Handled { get; set; }
    }
}
