// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>The links of a bar, sub-menu or popup menu.</summary>
    public class BarItemLinkCollection : System.Collections.ObjectModel.Collection<BarItemLink>
    {
        public BarItemLinkCollection(object owner) { Owner = owner; }
        public object Owner { get; }
        public Bar OwnerBar => Owner as Bar;
        public event EventHandler Changed;
        public BarItemLink Add(BarItem item) => Add(item, false);
        public BarItemLink Add(BarItem item, bool beginGroup) { var l = new BarItemLink(item, this) { BeginGroup = beginGroup }; Add(l); return l; }
        public BarItemLink Insert(int index, BarItem item) { var l = new BarItemLink(item, this); Insert(index, l); return l; }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        public void Remove(BarItem item) { foreach (var l in this.Where(x => x.Item == item).ToList()) Remove(l); }
        public BarItemLink this[BarItem item] => this.FirstOrDefault(l => l.Item == item);
        protected override void InsertItem(int index, BarItemLink item) { base.InsertItem(index, item); item.Item.Links.AddSilently(item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
        internal void AddSilently(BarItemLink link) { if (!Contains(link)) Items.Add(link); }
    }
}
