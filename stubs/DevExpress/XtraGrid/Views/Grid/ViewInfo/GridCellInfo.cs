// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>A displayed cell: its column, bounds and the editor that shows it.</summary>
    public class GridCellInfo
    {
        public GridCellInfo(GridColumn column, int rowHandle, Rectangle bounds, RepositoryItem editor) { Column = column; RowHandle = rowHandle; Bounds = bounds; Editor = editor; }
        public GridColumn Column { get; }
        public int RowHandle { get; }
        public Rectangle Bounds { get; }
        public RepositoryItem Editor { get; }
        private DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo _viewInfo;
        public DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo ViewInfo => _viewInfo ?? (_viewInfo = new DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo(Editor ?? new RepositoryItemTextEdit()));
    }
}
