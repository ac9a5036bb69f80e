// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    /// <summary>All pages of the tab control, the hidden ones included.</summary>
    public class XtraTabPageCollection : System.Collections.ObjectModel.Collection<XtraTabPage>
    {
        private readonly XtraTabControl _owner;
        internal XtraTabPageCollection(XtraTabControl owner) { _owner = owner; }
        public void AddRange(XtraTabPage[] pages) { foreach (var p in pages) Add(p); }
        public XtraTabPage Add(string text) { var p = new XtraTabPage(text); Add(p); return p; }
        public XtraTabPage this[string name] => this.FirstOrDefault(p => p.Name == name);
        /// <summary>Removes the page; with <paramref name="dispose"/> the page is disposed too.</summary>
        public bool Remove(XtraTabPage page, bool dispose) { bool removed = Remove(page); if (removed && dispose) page.Dispose(); return removed; }
        protected override void InsertItem(int index, XtraTabPage item) { base.InsertItem(index, item); item.OwnerControl = _owner; _owner.UpdateVisiblePages(); }
        protected override void RemoveItem(int index) { var p = this[index]; base.RemoveItem(index); p.OwnerControl = null; _owner.UpdateVisiblePages(); }
        protected override void ClearItems() { foreach (var p in this) p.OwnerControl = null; base.ClearItems(); _owner.UpdateVisiblePages(); }
    }
}
