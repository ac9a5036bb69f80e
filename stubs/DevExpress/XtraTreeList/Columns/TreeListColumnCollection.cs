// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumnCollection : System.Collections.ObjectModel.Collection<TreeListColumn>
    {
        private readonly TreeList _owner;
        public TreeListColumnCollection(TreeList owner) { _owner = owner; }
        public TreeList TreeList => _owner;
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }
        public TreeListColumn Add() { var c = new TreeListColumn(); Add(c); return c; }
        public TreeListColumn AddField(string fieldName) { var c = new TreeListColumn { FieldName = fieldName, Caption = fieldName }; Add(c); return c; }
        public TreeListColumn AddVisible(string fieldName) { var c = AddField(fieldName); c.Visible = true; return c; }
        public TreeListColumn AddVisible(string fieldName, string caption) { var c = AddField(fieldName); c.Caption = caption; c.Visible = true; return c; }
        public TreeListColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName) ?? this.FirstOrDefault(c => c.Name == fieldName);
        public TreeListColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);
        public TreeListColumn ColumnByName(string name) => this.FirstOrDefault(c => c.Name == name);
        public new void Remove(TreeListColumn column) => base.Remove(column);
        /// <summary>
        /// Empty in this stub, so each insert or remove still calls OnColumnsChanged at once;
        /// DevExpress holds such updates until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() => _owner?.OnColumnsChanged();
        protected override void InsertItem(int index, TreeListColumn item) { base.InsertItem(index, item); item.TreeList = _owner; _owner?.OnColumnsChanged(); }
        protected override void RemoveItem(int index) { var c = this[index]; base.RemoveItem(index); c.TreeList = null; _owner?.OnColumnsChanged(); }
        protected override void ClearItems() { foreach (var c in this) c.TreeList = null; base.ClearItems(); _owner?.OnColumnsChanged(); }
    }
}
