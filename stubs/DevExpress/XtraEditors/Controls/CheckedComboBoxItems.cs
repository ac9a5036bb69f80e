// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The items of a checked combo box, with their check states.</summary>
    public class CheckedComboBoxItems : System.Collections.ObjectModel.Collection<CheckedListBoxItem>
    {
        public CheckedListBoxItem Add(object value, string description, CheckState checkState, bool enabled) { var i = new CheckedListBoxItem(value, description, checkState, enabled); Add(i); return i; }
        public CheckedListBoxItem Add(object value, string description) { var i = new CheckedListBoxItem(value, description); Add(i); return i; }
        public CheckedListBoxItem Add(object value, bool isChecked) { var i = new CheckedListBoxItem(value, isChecked); Add(i); return i; }
        public void AddRange(CheckedListBoxItem[] items) { foreach (var i in items) Add(i); }
        public List<object> GetCheckedValues() => this.Where(i => i.CheckState == CheckState.Checked).Select(i => i.Value).ToList();
        public CheckedListBoxItem this[object value] => this.FirstOrDefault(i => Equals(i.Value, value));
    }
}
