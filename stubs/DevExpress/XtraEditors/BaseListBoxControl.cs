// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    /// <summary>A list box over a WinForms list box (items or a data source).</summary>
    public class BaseListBoxControl : ListBox, ISupportInitialize
    {
        public BaseListBoxControl() { IntegralHeight = false; LookAndFeel = new UserLookAndFeel(this); Appearance = new AppearanceObject(); Appearance.Changed += (s, e) => Appearance.ApplyTo(this); Format += OnFormatItem; }
        public UserLookAndFeel LookAndFeel { get; }
        public new AppearanceObject Appearance { get; }
        public ToolTipController ToolTipController { get; set; }
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public bool HotTrackItems { get; set; }
        public bool AllowHtmlDraw { get; set; }
        public int ItemCount => Items.Count;
        /// <summary>The selected item's index; an index outside the items selects none (the control it stands for doesn't throw, as the WinForms list box does).</summary>
        public override int SelectedIndex { get => base.SelectedIndex; set => base.SelectedIndex = value >= 0 && value < Items.Count ? value : -1; }
        public DevExpress.XtraEditors.ViewInfo.BaseControlViewInfo GetViewInfo() => new DevExpress.XtraEditors.ViewInfo.BaseListBoxViewInfo(this);
        public event CustomItemDisplayTextEventHandler CustomItemDisplayText;
        public event ListBoxDrawItemEventHandler DrawItemEx;
        private ListBoxDrawItemEventHandler _drawItem;
        /// <summary>Draws an item: attaching a handler makes the list owner-drawn; an item the handler leaves unhandled is drawn as usual.</summary>
        public new event ListBoxDrawItemEventHandler DrawItem
        {
            add { _drawItem += value; DrawMode = DrawMode.OwnerDrawFixed; }
            remove { _drawItem -= value; if (_drawItem == null) DrawMode = DrawMode.Normal; }
        }
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (_drawItem != null && e.Index >= 0 && e.Index < Items.Count)
            {
                var appearance = new AppearanceObject { Font = e.Font, ForeColor = e.ForeColor, BackColor = e.BackColor };
                var args = new ListBoxDrawItemEventArgs(new DevExpress.Utils.Drawing.GraphicsCache(e.Graphics), appearance, e.Bounds, Items[e.Index], e.Index, e.State);
                _drawItem(this, args);
                if (args.Handled) return;
                e.DrawBackground();
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
                e.DrawFocusRectangle();
                return;
            }
            base.OnDrawItem(e);
        }
        /// <summary>Makes the list take its items from the data source now (WinForms binds at once; nothing is left to do).</summary>
        public void ForceInitialize() { }
        public object GetItem(int index) => index >= 0 && index < Items.Count ? Items[index] : null;
        public object GetItemValue(int index) => GetItem(index) is DevExpress.XtraEditors.Controls.ListBoxItem li ? li.Value : GetItem(index);
        public string GetItemText(int index) => GetItemText(GetItem(index));
        public void UnSelectAll() => ClearSelected();
        public void SelectAll() { for (int i = 0; i < Items.Count; i++) SetSelected(i, true); }
        public void MakeItemVisible(int index) { if (index >= 0 && index < Items.Count) TopIndex = Math.Max(0, index); }
        private void OnFormatItem(object sender, ListControlConvertEventArgs e)
        {
            if (CustomItemDisplayText == null) return;
            var args = new CustomItemDisplayTextEventArgs(e.ListItem, e.ListItem is DevExpress.XtraEditors.Controls.ListBoxItem li ? li.Value : e.ListItem, Convert.ToString(e.Value));
            CustomItemDisplayText(this, args);
            e.Value = args.DisplayText;
        }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
