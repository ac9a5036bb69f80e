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
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Combo box settings whose item list comes from the overridable CreateItems, so a subclass can
    /// supply its own collection type; its events go out with the owning editor as sender, or with
    /// these settings when no editor owns them.
    /// </summary>
    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public RepositoryItemComboBox() { Items = CreateItems(); Items.CollectionChanged += (s, e) => OnPropertiesChanged(); }
        protected virtual ComboBoxItemCollection CreateItems() => new ComboBoxItemCollection();
        public ComboBoxItemCollection Items { get; }
        public int DropDownRows { get; set; } = 7;
        public int DropDownItemHeight { get; set; }
        public bool Sorted { get; set; }
        public bool AutoComplete { get; set; } = true;
        public bool CaseSensitiveSearch { get; set; }
        public bool UseCtrlScroll { get; set; }
        public bool ImmediatePopup { get; set; }
        public HighlightedItemStyle HighlightedItemStyle { get; set; }
        public DevExpress.XtraEditors.Controls.BorderStyles ButtonsStyle { get; set; }
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;
        public event ListBoxDrawItemEventHandler DrawItem;
        public event CustomItemDisplayTextEventHandler CustomItemDisplayText;
        internal string RaiseCustomItemDisplayText(object item, object value, string text) { if (CustomItemDisplayText == null) return text; var e = new CustomItemDisplayTextEventArgs(item, value, text); CustomItemDisplayText(OwnerEdit ?? (object)this, e); return e.DisplayText; }
        internal bool HasDrawItem => DrawItem != null;
        internal void RaiseDrawItem(ListBoxDrawItemEventArgs e) => DrawItem?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaiseSelectedIndexChanged(EventArgs e) => SelectedIndexChanged?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaiseSelectedValueChanged(EventArgs e) => SelectedValueChanged?.Invoke(OwnerEdit ?? (object)this, e);
        public override BaseEdit CreateEditor() { var e = new ComboBoxEdit(); e.Properties.Assign(this); return e; }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemComboBox c) { Items.BeginUpdate(); Items.Clear(); foreach (var i in c.Items) Items.Add(i); Items.EndUpdate(); DropDownRows = c.DropDownRows; }
        }
    }
}
