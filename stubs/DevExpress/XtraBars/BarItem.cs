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
    /// <summary>A command of bars and menus; each link of it is a WinForms tool strip item.</summary>
    public class BarItem : Component
    {
        private string _caption;
        private bool _enabled = true;
        private BarItemVisibility _visibility;
        private readonly List<ToolStripItem> _views = new List<ToolStripItem>();

        public BarItem() { ImageOptions = new BarItemImageOptions(); ImageOptions.Changed += (s, e) => Update(); }

        public event ItemClickEventHandler ItemClick;
        public event ItemClickEventHandler ItemDoubleClick;
        public event ItemClickEventHandler ItemPress;

        public string Caption { get => _caption; set { _caption = value; Update(); } }
        public string Name { get; set; }
        public int Id { get; set; }
        public bool Enabled { get => _enabled; set { _enabled = value; Update(); } }
        public BarItemVisibility Visibility { get => _visibility; set { _visibility = value; Update(); } }
        public BarItemImageOptions ImageOptions { get; }
        public Image Glyph { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public Image LargeGlyph { get => ImageOptions.LargeImage; set => ImageOptions.LargeImage = value; }
        public int ImageIndex { get => ImageOptions.ImageIndex; set => ImageOptions.ImageIndex = value; }
        public string Hint { get; set; }
        public string Description { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public DevExpress.XtraEditors.Controls.BorderStyles Border { get; set; }
        public BarShortcut ItemShortcut { get; set; } = BarShortcut.Empty;
        public object Tag { get; set; }
        public BarManager Manager { get; set; }
        public int Width { get; set; }
        /// <summary>
        /// The stored HTML-text settings have no effect: captions show their tags as plain text in
        /// this stub, unlike DevExpress, which formats them when HTML text is allowed.
        /// </summary>
        public bool AllowHtmlText { get; set; }
        public DefaultBoolean AllowHtmlTextValue { get; set; }
        public AppearanceObject ItemAppearance { get; } = new AppearanceObject();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BarItemLinkCollection Links { get; } = new BarItemLinkCollection(null);

        /// <summary>Clicks the item, as the user does.</summary>
        public void PerformClick() => OnClick(Links.FirstOrDefault());
        internal void OnClick(BarItemLink link)
        {
            if (!_enabled) return;
            var e = new ItemClickEventArgs(this, link);
            OnItemClickCore(e);
            ItemClick?.Invoke(this, e);
            // ItemPress is raised here just after ItemClick, on the click itself, unlike
            // DevExpress, which raises it when the item is pressed, before the click.
            ItemPress?.Invoke(this, e);
            Manager?.RaiseItemClick(e);
        }
        protected virtual void OnItemClickCore(ItemClickEventArgs e) { }

        /// <summary>A new WinForms tool strip item showing this item (for a toolbar or for a menu).</summary>
        internal ToolStripItem CreateView(BarItemLink link, bool inMenu)
        {
            var v = CreateViewCore(link, inMenu);
            v.Tag = link;
            _views.Add(v);
            v.Disposed += (s, e) => _views.Remove(v);
            UpdateView(v);
            return v;
        }
        protected virtual ToolStripItem CreateViewCore(BarItemLink link, bool inMenu)
        {
            ToolStripItem v = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            v.Click += (s, e) => OnClick(link);
            v.DoubleClick += (s, e) => ItemDoubleClick?.Invoke(this, new ItemClickEventArgs(this, link));
            return v;
        }
        protected void Update() { foreach (var v in _views.ToList()) UpdateView(v); }
        protected virtual void UpdateView(ToolStripItem v)
        {
            v.Text = Caption;
            // Only Image is shown in this stub; ImageIndex and LargeGlyph never choose a picture.
            v.Image = ImageOptions.Image;
            v.Enabled = _enabled;
            v.Visible = _visibility != BarItemVisibility.Never && _visibility != BarItemVisibility.OnlyInCustomizing;
            v.ToolTipText = Hint ?? SuperTip?.ToString();
            v.DisplayStyle = PaintStyle == BarItemPaintStyle.Standard && v.Image != null && !(v is ToolStripMenuItem) ? ToolStripItemDisplayStyle.Image : PaintStyle == BarItemPaintStyle.Caption ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            // ItemShortcut only acts through a menu view in this stub, so a toolbar-only item
            // ignores its keys, unlike DevExpress, where the bar manager handles the shortcut.
            if (v is ToolStripMenuItem mi && ItemShortcut.IsExist) { try { mi.ShortcutKeys = ItemShortcut.Key; } catch (System.ComponentModel.InvalidEnumArgumentException) { } }
        }
        internal IEnumerable<ToolStripItem> Views => _views;
    }
}
