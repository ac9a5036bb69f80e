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
    /// <summary>A sub-menu of bars and menus.</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem() { ItemLinks = new BarItemLinkCollection(this); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public BarSubItem(BarManager manager, string caption) : this() { Manager = manager; Caption = caption; manager?.Items.Add(this); }
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        /// <summary>
        /// MenuAppearance is stored but never applied to the drop-down in this stub, unlike
        /// DevExpress, which uses it to style the sub-menu.
        /// </summary>
        public BarMenuAppearance MenuAppearance { get; } = new BarMenuAppearance();
        public event EventHandler Popup;
        public event EventHandler CloseUp;
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }
        public void ClearLinks() => ItemLinks.Clear();
        protected override ToolStripItem CreateViewCore(BarItemLink link, bool inMenu)
        {
            var v = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            v.DropDownOpening += (s, e) =>
            {
                Popup?.Invoke(this, EventArgs.Empty);
                foreach (ToolStripItem old in v.DropDownItems.Cast<ToolStripItem>().ToList()) old.Dispose();
                v.DropDownItems.Clear();
                foreach (var l in ItemLinks) { if (l.BeginGroup && v.DropDownItems.Count > 0) v.DropDownItems.Add(new ToolStripSeparator()); v.DropDownItems.Add(l.Item.CreateView(l, true)); }
            };
            v.DropDownClosed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            v.DropDownItems.Add(new ToolStripMenuItem(" "));
            return v;
        }
    }
}
