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
    /// <summary>What lies under a point of a grid view.</summary>
    public class GridHitInfo
    {
        public GridHitTest HitTest { get; internal set; }
        public int RowHandle { get; internal set; } = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
        public GridColumn Column { get; internal set; }
        public Point HitPoint { get; internal set; }
        public DevExpress.XtraGrid.Views.Base.BaseView View { get; internal set; }
        public bool InRow => RowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle && (HitTest == GridHitTest.Row || HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator);
        public bool InRowCell => HitTest == GridHitTest.RowCell;
        public bool InColumn => HitTest == GridHitTest.Column || HitTest == GridHitTest.ColumnEdge;
        public bool InColumnPanel => InColumn;
        public bool InGroupPanel => false;
        public bool InFilterPanel => false;
        public bool IsValid => true;
        public bool InDataRow => InRow;
        public bool InGroupRow => false;
        /// <summary>The displayed row under the point (data rows only here).</summary>
        public GridRowInfo RowInfo => InRow && View is DevExpress.XtraGrid.Views.Grid.GridView v ? v.GetViewInfo().RowsInfo.GetInfoByHandle(RowHandle) : null;
    }
}
