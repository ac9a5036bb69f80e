// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public class EditorButtonCollection : System.Collections.ObjectModel.Collection<EditorButton>
    {
        public event CollectionChangeEventHandler CollectionChanged;
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
        public int VisibleCount => this.Count(b => b.Visible);
        protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); item.Collection = this; item.Changed += OnButtonChanged; Fire(item, CollectionChangeAction.Add); }
        protected override void RemoveItem(int index) { var b = this[index]; base.RemoveItem(index); b.Changed -= OnButtonChanged; b.Collection = null; Fire(b, CollectionChangeAction.Remove); }
        protected override void ClearItems() { foreach (var b in this) { b.Changed -= OnButtonChanged; b.Collection = null; } base.ClearItems(); Fire(null, CollectionChangeAction.Refresh); }
        private void OnButtonChanged(object sender, EventArgs e) => Fire(sender, CollectionChangeAction.Refresh);
        private void Fire(object element, CollectionChangeAction action) => CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(action, element));
    }
}
