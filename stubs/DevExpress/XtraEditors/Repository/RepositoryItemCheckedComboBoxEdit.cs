// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        public CheckedComboBoxItems Items { get; } = new CheckedComboBoxItems();
        public EditValueTypeCollection EditValueType { get; set; }
        public char SeparatorChar { get; set; } = ',';
        public bool SelectAllItemVisible { get; set; } = true;
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        /// <summary>The descriptions of the checked items, joined by the separator.</summary>
        public override string GetDisplayText(object editValue)
        {
            var values = editValue is IEnumerable<object> list ? list.ToList() : (Convert.ToString(editValue) ?? "").Split(new[] { SeparatorChar }, StringSplitOptions.RemoveEmptyEntries).Select(v => (object)v.Trim()).ToList();
            string text = string.Join(SeparatorChar + " ", values.Select(v => Items.FirstOrDefault(i => Equals(Convert.ToString(i.Value), Convert.ToString(v)))?.ToString() ?? Convert.ToString(v)));
            return base.GetDisplayText(text.Length == 0 && editValue == null ? null : text);
        }
    }
}
