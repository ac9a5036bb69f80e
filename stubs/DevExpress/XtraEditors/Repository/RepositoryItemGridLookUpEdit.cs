// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>A look-up whose drop-down is a grid view; here the drop-down is the look-up's list of display values, and PopupView keeps the columns.</summary>
    public class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEdit
    {
        private GridView _view;
        public GridView PopupView { get => _view ?? (_view = new GridView()); set => _view = value; }
        public GridView View => PopupView;
        public bool ValidateOnEnterKey { get; set; }
        public override string EditorTypeName => "GridLookUpEdit";
        /// <summary>A view column for each field of the data source rows.</summary>
        public void PopulateViewColumns()
        {
            View.Columns.Clear();
            var rows = GetRows();
            var props = rows.Count > 0 || rows is ITypedList ? ListBindingHelper.GetListItemProperties(rows) : null;
            int i = 0;
            if (props != null) foreach (PropertyDescriptor p in props) View.Columns.Add(new GridColumn { FieldName = p.Name, Caption = p.DisplayName, Name = "col" + p.Name, Visible = true, VisibleIndex = i++ });
        }
        public override DevExpress.XtraEditors.BaseEdit CreateEditor() { var e = new DevExpress.XtraEditors.GridLookUpEdit(); e.Properties.Assign(this); return e; }
    }
}
