// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// Keeps a view's columns, setting each column's View on insert and clearing it on remove or
    /// clear, then calling the view's OnColumnsChanged after every change.
    /// </summary>
    public class GridColumnCollection : System.Collections.ObjectModel.Collection<GridColumn>
    {
        private readonly DevExpress.XtraGrid.Views.Base.ColumnView _view;
        public GridColumnCollection(DevExpress.XtraGrid.Views.Base.ColumnView view) { _view = view; }
        public DevExpress.XtraGrid.Views.Base.ColumnView View => _view;
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }
        public GridColumn Add() { var c = new GridColumn(); Add(c); return c; }
        public GridColumn AddField(string fieldName) { var c = new GridColumn { FieldName = fieldName }; Add(c); return c; }
        public GridColumn AddVisible(string fieldName) { var c = AddField(fieldName); c.Visible = true; return c; }
        public GridColumn AddVisible(string fieldName, string caption) { var c = AddField(fieldName); c.Caption = caption; c.Visible = true; return c; }
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName) ?? ColumnByName(fieldName);
        public GridColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.Ordinal));
        public GridColumn ColumnByName(string name) => this.FirstOrDefault(c => c.Name == name);
        public void BeginUpdate() => _view?.BeginUpdate();
        public void EndUpdate() => _view?.EndUpdate();
        protected override void InsertItem(int index, GridColumn item) { base.InsertItem(index, item); item.View = _view; _view?.OnColumnsChanged(); }
        protected override void RemoveItem(int index) { var c = this[index]; base.RemoveItem(index); c.View = null; _view?.OnColumnsChanged(); }
        protected override void ClearItems() { foreach (var c in this) c.View = null; base.ClearItems(); _view?.OnColumnsChanged(); }
    }
}
