// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>The sorted columns of a view, first key first.</summary>
    public class GridColumnSortInfoCollection : System.Collections.ObjectModel.Collection<GridColumnSortInfo>
    {
        /// <summary>
        /// Grouping is not modeled here: GroupCount is fixed at zero and the groupCount argument is
        /// ignored, whereas in DevExpress the first groupCount entries group the view's rows.
        /// </summary>
        private readonly DevExpress.XtraGrid.Views.Base.ColumnView _view;
        private int _lock;
        public GridColumnSortInfoCollection(DevExpress.XtraGrid.Views.Base.ColumnView view) { _view = view; }
        public void AddRange(GridColumnSortInfo[] infos) { _lock++; try { foreach (var i in infos) Add(i); } finally { _lock--; } Changed(); }
        public void ClearAndAddRange(GridColumnSortInfo[] infos) { _lock++; try { Clear(); foreach (var i in infos) Add(i); } finally { _lock--; } Changed(); }
        public void ClearAndAddRange(GridColumnSortInfo[] infos, int groupCount) => ClearAndAddRange(infos);
        public GridColumnSortInfo this[GridColumn column] => this.FirstOrDefault(s => s.Column == column);
        public int GroupCount => 0;
        protected override void InsertItem(int index, GridColumnSortInfo item)
        {
            var old = this.FirstOrDefault(s => s.Column == item.Column);
            if (old != null) { int i = IndexOf(old); base.RemoveItem(i); if (i < index) index--; }
            base.InsertItem(Math.Min(index, Count), item);
            item.Column.SetSortOrderSilently(item.SortOrder);
            Changed();
        }
        protected override void RemoveItem(int index) { var i = this[index]; base.RemoveItem(index); i.Column.SetSortOrderSilently(ColumnSortOrder.None); Changed(); }
        protected override void ClearItems() { foreach (var i in this) i.Column.SetSortOrderSilently(ColumnSortOrder.None); base.ClearItems(); Changed(); }
        private void Changed() { if (_lock == 0) _view?.OnSortChanged(); }
    }
}
