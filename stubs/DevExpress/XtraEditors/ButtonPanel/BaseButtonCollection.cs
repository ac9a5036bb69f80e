// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.ButtonPanel
{
    /// <summary>Header buttons of a group control or panel.</summary>
    public class BaseButtonCollection : System.Collections.ObjectModel.Collection<IBaseButton>
    {
        public event EventHandler CollectionChanged;
        public void AddRange(IBaseButton[] buttons) { foreach (var b in buttons) Items.Add(b); CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void InsertItem(int index, IBaseButton item) { base.InsertItem(index, item); CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { base.ClearItems(); CollectionChanged?.Invoke(this, EventArgs.Empty); }
    }
}
