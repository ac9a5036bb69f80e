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
    public class RadioGroupItemCollection : System.Collections.ObjectModel.Collection<RadioGroupItem>
    {
        public event EventHandler Changed;
        public void AddRange(RadioGroupItem[] items) { foreach (var i in items) Items.Add(i); Changed?.Invoke(this, EventArgs.Empty); }
        public RadioGroupItem Add(object value, string description) { var i = new RadioGroupItem(value, description); Add(i); return i; }
        public int GetItemIndexByValue(object value) { for (int i = 0; i < Count; i++) if (Equals(this[i].Value, value)) return i; return -1; }
        protected override void InsertItem(int index, RadioGroupItem item) { base.InsertItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
    }
}
