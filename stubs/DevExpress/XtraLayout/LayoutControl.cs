// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraLayout
{
    /// <summary>Places its controls where their layout items say: x and width follow the control's width, the tall items (grids, lists, memos) take the extra height and the others move down; a visible item caption becomes a label at the item's left.</summary>
    public class LayoutControl : Panel, ISupportInitialize, IStyleController
    {
        private LayoutControlGroup _root;
        private int _init;
        public LayoutControl() { Root = new LayoutControlGroup { Name = "Root", GroupBordersVisible = false, TextVisible = false }; }
        public LayoutControlGroup Root { get => _root; set { if (_root != null) _root.OwnerControl = null; _root = value; if (value != null) value.OwnerControl = this; RequestLayout(); } }
        public bool AllowCustomization { get; set; } = true;
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public void BeginInit() => _init++;
        public void EndInit() { if (--_init <= 0) { _init = 0; RequestLayout(); } }
        public void BeginUpdate() => _init++;
        public void EndUpdate() => EndInit();
        public LayoutControlItem GetItemByControl(Control control) => AllItems(_root).OfType<LayoutControlItem>().FirstOrDefault(i => i.Control == control);
        public IEnumerable<BaseLayoutItem> Items => AllItems(_root);

        private static IEnumerable<BaseLayoutItem> AllItems(LayoutControlGroup g)
        {
            if (g == null) yield break;
            foreach (var i in g.Items) { yield return i; if (i is LayoutControlGroup sub) foreach (var c in AllItems(sub)) yield return c; }
        }

        internal void RequestLayout() { if (_init == 0 && IsHandleCreated) PerformLayout(); }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); PerformLayout(); }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (_root == null || _init > 0) return;
            var designed = _root.Size;
            float sx = designed.Width > 0 ? (float)ClientSize.Width / designed.Width : 1f;
            // The extra height goes to the tall items (grids, lists, memos); the others keep their height and move down.
            _tallBands = MergedTallBands(_root, Point.Empty);
            int tall = _tallBands.Sum(b => b.Item2 - b.Item1);
            // Tall items may shrink to a tenth of their designed height here, whatever their
            // MinSize says; DevExpress keeps items within their size constraints.
            _factor = tall > 0 && designed.Height > 0 ? Math.Max(-0.9f, (float)(ClientSize.Height - designed.Height) / tall) : 0f;
            Place(_root, Point.Empty, sx, true);
        }

        private List<Tuple<int, int>> _tallBands = new List<Tuple<int, int>>();
        private float _factor;
        private const int TallHeight = 60;

        private static List<Tuple<int, int>> MergedTallBands(LayoutControlGroup group, Point origin)
        {
            var bands = new List<Tuple<int, int>>();
            void Collect(LayoutControlGroup g, Point o)
            {
                foreach (var i in g.Items)
                {
                    var y = o.Y + i.Location.Y + g.CaptionHeight;
                    if (i is LayoutControlGroup sub) { Collect(sub, new Point(o.X + i.Location.X, y)); continue; }
                    if (i.Visible && i.Size.Height >= TallHeight) bands.Add(Tuple.Create(y, y + i.Size.Height));
                }
            }
            Collect(group, origin);
            var merged = new List<Tuple<int, int>>();
            foreach (var b in bands.OrderBy(b => b.Item1))
            {
                if (merged.Count > 0 && b.Item1 < merged[merged.Count - 1].Item2) { var last = merged[merged.Count - 1]; merged[merged.Count - 1] = Tuple.Create(last.Item1, Math.Max(last.Item2, b.Item2)); }
                else merged.Add(b);
            }
            return merged;
        }

        /// <summary>The designed y moved down by the extra height of the tall bands above it.</summary>
        private int MapY(int y) => y + (int)(_factor * _tallBands.Sum(b => Math.Max(0, Math.Min(y, b.Item2) - b.Item1)));

        private void Place(LayoutControlGroup group, Point origin, float sx, bool visible)
        {
            foreach (var item in group.Items)
            {
                bool shown = visible && item.Visible;
                var loc = new Point(origin.X + item.Location.X, origin.Y + item.Location.Y + group.CaptionHeight);
                int x = (int)(loc.X * sx), w = (int)(item.Size.Width * sx);
                bool tall = item.Size.Height >= TallHeight;
                int y = MapY(loc.Y), h = tall ? MapY(loc.Y + item.Size.Height) - y : item.Size.Height;
                if (item is LayoutControlGroup sub) { Place(sub, loc, sx, shown); continue; }
                if (!(item is LayoutControlItem li) || li.Control == null) continue;
                var p = li.Padding;
                var inner = new Rectangle(x + p.Left, y + p.Top, Math.Max(0, w - p.Width), Math.Max(0, h - p.Height));
                if (li.TextVisible && !string.IsNullOrEmpty(li.Text))
                {
                    // Captions here are Label children added to Controls, unlike DevExpress, which
                    // paints item captions itself.
                    if (li.CaptionLabel == null) { li.CaptionLabel = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft }; Controls.Add(li.CaptionLabel); }
                    int tw = li.TextSize.Width > 0 ? li.TextSize.Width : TextRenderer.MeasureText(li.Text, Font).Width;
                    bool top = li.TextLocation == DevExpress.XtraLayout.Utils.Locations.Top;
                    var textRect = top ? new Rectangle(inner.X, inner.Y, inner.Width, Font.Height + 2) : new Rectangle(inner.X, inner.Y, tw, Math.Min(inner.Height, Font.Height + 6));
                    li.CaptionLabel.Text = li.Text;
                    li.CaptionLabel.Bounds = textRect;
                    li.CaptionLabel.Visible = shown;
                    inner = top ? new Rectangle(inner.X, textRect.Bottom + 2, inner.Width, Math.Max(0, inner.Height - textRect.Height - 2)) : new Rectangle(textRect.Right + 4, inner.Y, Math.Max(0, inner.Width - textRect.Width - 4), inner.Height);
                }
                else if (li.CaptionLabel != null) li.CaptionLabel.Visible = false;
                if (li.Control.Parent != this) Controls.Add(li.Control);
                li.Control.Dock = DockStyle.None;
                if (li.ContentHorzAlignment == HorzAlignment.Center && li.Control.Width < inner.Width) inner = new Rectangle(inner.X + (inner.Width - li.Control.Width) / 2, inner.Y, li.Control.Width, inner.Height);
                li.Control.Bounds = inner;
                li.Control.Visible = shown;
            }
        }
    }
}
