// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    /// <summary>A context menu of bar items, shown through a WinForms context menu strip.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        private ContextMenuStrip _strip;
        public PopupMenu() { ItemLinks = new BarItemLinkCollection(this); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public PopupMenu(IContainer container) : this() { container?.Add(this); }
        public PopupMenu(BarManager manager) : this() { Manager = manager; }
        public void BeginInit() { }
        public void EndInit() { }
        public BarManager Manager { get; set; }
        public string Name { get; set; }
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public BarMenuAppearance MenuAppearance { get; } = new BarMenuAppearance();
        public string MenuCaption { get; set; }
        /// <summary>
        /// MenuCaption and ShowCaption are only stored and the strip shows no header, unlike
        /// DevExpress, which draws MenuCaption atop the menu when ShowCaption is true.
        /// </summary>
        public bool ShowCaption { get; set; }
        public DevExpress.XtraBars.Ribbon.RibbonControl Ribbon { get; set; }
        public bool Visible => _strip != null && _strip.Visible;
        public event CancelEventHandler BeforePopup;
        public event CancelEventHandler Popup;
        public event EventHandler CloseUp;
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }
        public void ClearLinks() => ItemLinks.Clear();
        public void ShowPopup(Point screenPoint) => ShowPopup(Manager, screenPoint);
        /// <summary>
        /// The manager argument is ignored here, whereas DevExpress shows the menu through the
        /// given manager.
        /// </summary>
        public void ShowPopup(BarManager manager, Point screenPoint)
        {
            var before = new CancelEventArgs();
            BeforePopup?.Invoke(this, before);
            if (before.Cancel) return;
            var e = new CancelEventArgs();
            Popup?.Invoke(this, e);
            if (e.Cancel) return;
            HidePopup();
            _strip = new ContextMenuStrip();
            foreach (var l in ItemLinks) { if (l.BeginGroup && _strip.Items.Count > 0) _strip.Items.Add(new ToolStripSeparator()); _strip.Items.Add(l.Item.CreateView(l, true)); }
            _strip.Closed += (s, a) => CloseUp?.Invoke(this, EventArgs.Empty);
            _strip.Show(screenPoint);
        }
        public void HidePopup() { if (_strip != null) { _strip.Close(); _strip.Dispose(); _strip = null; } }
        protected override void Dispose(bool disposing) { if (disposing) HidePopup(); base.Dispose(disposing); }
    }
}
