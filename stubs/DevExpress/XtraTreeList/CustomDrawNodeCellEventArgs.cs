// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraTreeList
{
    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public CustomDrawNodeCellEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node, TreeListColumn column, object cellValue, string cellText)
        { Cache = cache; Bounds = bounds; Appearance = appearance; Node = node; Column = column; CellValue = cellValue; CellText = cellText; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public object CellValue { get; }
        public string CellText { get; set; }
        public bool Handled { get; set; }
        public bool Focused { get; set; }
        public bool Selected { get; set; }
        public void DefaultDraw() { }
        /// <summary>Geometry of the cell's editor: where the cell text is drawn (the cell bounds until changed).</summary>
        public DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo EditViewInfo => _editViewInfo ?? (_editViewInfo = new DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo(Column?.ColumnEdit ?? new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit()) { Bounds = Bounds, EditValue = CellValue });
        private DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo _editViewInfo;
    }
}
