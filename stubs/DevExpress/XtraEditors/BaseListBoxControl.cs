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
        public DevExpress.XtraEditors.ViewInfo.BaseControlViewInfo GetViewInfo() => new DevExpress.XtraEditors.ViewInfo.BaseListBoxViewInfo(this);
        public event CustomItemDisplayTextEventHandler CustomItemDisplayText;
        public event ListBoxDrawItemEventHandler DrawItemEx;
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
