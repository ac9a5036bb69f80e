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
    /// <summary>A toolbar, main menu or status bar: a WinForms tool strip in the bar manager's dock control.</summary>
    public class Bar : Component
    {
        private string _text;
        private bool _visible = true;
        public Bar() { ItemLinks = new BarItemLinkCollection(this); ItemLinks.Changed += (s, e) => Rebuild(); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public Bar(BarManager manager) : this() { Manager = manager; manager?.Bars.Add(this); }
        public Bar(BarManager manager, string name) : this(manager) { BarName = name; Text = name; }
        public string BarName { get; set; }
        public string Text { get => _text; set { _text = value; if (Strip != null) Strip.Text = value; } }
        public BarManager Manager { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public int DockRow { get; set; }
        public int DockCol { get; set; }
        public Point FloatLocation { get; set; }
        public Size FloatSize { get; set; }
        public int BarItemHorzIndent { get; set; }
        public int BarItemVertIndent { get; set; }
        public bool Visible { get => _visible; set { _visible = value; if (Strip != null) Strip.Visible = value; } }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public BarAppearance BarAppearance { get; } = new BarAppearance();
        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }
        public bool IsMainMenu => Manager?.MainMenu == this;
        public bool IsStatusBar => Manager?.StatusBar == this;
        /// <summary>The WinForms tool strip that shows this bar.</summary>
        public ToolStrip Strip { get; private set; }

        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }
        public void ClearLinks() => ItemLinks.Clear();
        /// <summary>
        /// The body is empty here; DevExpress moves the bar to its DockRow and DockCol.
        /// </summary>
        public void ApplyDockRowCol() { }

        internal ToolStrip CreateStrip()
        {
            Strip = IsMainMenu ? new MenuStrip() : IsStatusBar ? new StatusStrip() : new ToolStrip();
            Strip.Text = _text;
            Strip.Visible = _visible;
            Strip.GripStyle = ToolStripGripStyle.Hidden;
            // Every strip docks at the top, even a status bar, whatever DockStyle says, whereas
            // DevExpress docks each bar by its DockStyle.
            Strip.Dock = System.Windows.Forms.DockStyle.Top;
            Rebuild();
            return Strip;
        }

        private void Rebuild()
        {
            if (Strip == null) return;
            Strip.SuspendLayout();
            foreach (ToolStripItem old in Strip.Items.Cast<ToolStripItem>().ToList()) old.Dispose();
            Strip.Items.Clear();
            foreach (var l in ItemLinks)
            {
                if (l.BeginGroup && Strip.Items.Count > 0) Strip.Items.Add(new ToolStripSeparator());
                var v = l.Item.CreateView(l, IsMainMenu);
                if (l.Item.Alignment == BarItemLinkAlignment.Right) v.Alignment = ToolStripItemAlignment.Right;
                Strip.Items.Add(v);
            }
            Strip.ResumeLayout();
        }
    }
}
