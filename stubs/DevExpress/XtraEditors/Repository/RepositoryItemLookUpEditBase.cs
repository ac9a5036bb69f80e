// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Look-up settings that read rows from DataSource: the list of an IListSource, an IList, any
    /// other enumerable copied to a list, or else an empty list. Fields are found by name on a
    /// DataRowView, a DataRow or an object's properties. Key comparisons treat DBNull as null, so a
    /// DBNull key matches a null edit value.
    /// </summary>
    public class RepositoryItemLookUpEditBase : RepositoryItemPopupBase
    {
        private object _dataSource;
        private string _displayMember = "", _valueMember = "";
        public object DataSource { get => _dataSource; set { _dataSource = value; OnPropertiesChanged(); } }
        public string DisplayMember { get => _displayMember; set { _displayMember = value ?? ""; OnPropertiesChanged(); } }
        public string ValueMember { get => _valueMember; set { _valueMember = value ?? ""; OnPropertiesChanged(); } }
        public bool ShowFooter { get; set; }
        public DevExpress.Utils.DefaultBoolean AcceptEditorTextAsNewValue { get; set; }
        public PopupWidthMode PopupWidthMode { get; set; }
        public bool ShowHeader { get; set; } = true;
        public int DropDownRows { get; set; } = 7;
        public DevExpress.XtraEditors.Controls.TextEditStyles TextStyle { get; set; }
        public event DevExpress.XtraEditors.Controls.ProcessNewValueEventHandler ProcessNewValue;

        /// <summary>The rows of the data source, in order.</summary>
        public IList GetRows()
        {
            object ds = _dataSource;
            if (ds is IListSource ls) ds = ls.GetList();
            if (ds is IList l) return l;
            if (ds is IEnumerable en) return en.Cast<object>().ToList();
            return new List<object>();
        }

        /// <summary>The value of a field of a data source row.</summary>
        public static object GetFieldValue(object row, string member)
        {
            if (row == null) return null;
            if (string.IsNullOrEmpty(member)) return row;
            if (row is DataRowView drv) return drv.Row.Table.Columns.Contains(member) ? drv[member] : null;
            if (row is DataRow dr) return dr.Table.Columns.Contains(member) ? dr[member] : null;
            var p = TypeDescriptor.GetProperties(row)[member];
            return p?.GetValue(row);
        }

        public object GetDataSourceRowByKeyValue(object keyValue) => GetRows().Cast<object>().FirstOrDefault(r => Equals(Norm(GetFieldValue(r, ValueMember)), Norm(keyValue)));
        public object GetDataSourceValue(string fieldName, int rowIndex) { var rows = GetRows(); return rowIndex >= 0 && rowIndex < rows.Count ? GetFieldValue(rows[rowIndex], fieldName) : null; }
        public object GetKeyValueByDisplayValue(object displayValue) { var r = GetRows().Cast<object>().FirstOrDefault(x => Equals(Convert.ToString(GetFieldValue(x, DisplayMember)), Convert.ToString(displayValue))); return r == null ? null : GetFieldValue(r, ValueMember); }
        public object GetDisplayValueByKeyValue(object keyValue) { var r = GetDataSourceRowByKeyValue(keyValue); return r == null ? null : GetFieldValue(r, DisplayMember); }
        public override string GetDisplayText(object editValue) { var d = GetDisplayValueByKeyValue(editValue); return d != null ? Convert.ToString(d) : base.GetDisplayText(editValue); }
        internal static object Norm(object v) => v == DBNull.Value ? null : v;
        internal void RaiseProcessNewValue(DevExpress.XtraEditors.Controls.ProcessNewValueEventArgs e) => ProcessNewValue?.Invoke(OwnerEdit ?? (object)this, e);
    }
}
