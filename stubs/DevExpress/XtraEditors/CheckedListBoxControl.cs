// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>A list of check boxes over a WinForms checked list box.</summary>
    public class CheckedListBoxControl : CheckedListBox
    {
        public CheckedListBoxControl() { IntegralHeight = false; CheckOnClick = true; }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel(null);
        public int ItemCount => Items.Count;
        public DevExpress.Utils.ToolTipController ToolTipController { get; set; }
        public bool ItemAutoHeight { get; set; }
        /// <summary>
        /// SortOrder.Descending sorts ascending here, because the WinForms Sorted flag has only one
        /// order; DevExpress sorts the items descending.
        /// </summary>
        public SortOrder SortOrder { get => Sorted ? SortOrder.Ascending : SortOrder.None; set => Sorted = value != SortOrder.None; }
        public bool ShowFocusRect { get; set; } = true;
        public DevExpress.XtraEditors.ViewInfo.BaseControlViewInfo GetViewInfo() => new DevExpress.XtraEditors.ViewInfo.CheckedListBoxViewInfo(this);
        /// <summary>Raised after an item's check state has changed.</summary>
        public new event DevExpress.XtraEditors.Controls.ItemCheckEventHandler ItemCheck;
        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            if (BaseItems[ice.Index] is DevExpress.XtraEditors.Controls.CheckedListBoxItem item) item.CheckState = ice.NewValue;
            if (!_applyingCheckMember && !string.IsNullOrEmpty(_checkMember) && BaseItems[ice.Index] is System.Data.DataRowView row && row.Row.Table.Columns.Contains(_checkMember))
                row.Row[_checkMember] = ice.NewValue == CheckState.Checked;
            int index = ice.Index; var state = ice.NewValue;
            // Handlers get the event through BeginInvoke once the handle exists, so they run only
            // after pending messages; DevExpress raises ItemCheck right after the change, within
            // the same call.
            if (IsHandleCreated) BeginInvoke(new Action(() => ItemCheck?.Invoke(this, new DevExpress.XtraEditors.Controls.ItemCheckEventArgs(index, state))));
            else ItemCheck?.Invoke(this, new DevExpress.XtraEditors.Controls.ItemCheckEventArgs(index, state));
        }
        private string _checkMember;
        private bool _applyingCheckMember;
        /// <summary>The data source field that holds each item's check state (a bool); checking an item writes it back.</summary>
        public string CheckMember { get => _checkMember; set { _checkMember = value; ApplyCheckMember(); } }
        protected override void OnDataSourceChanged(EventArgs e) { base.OnDataSourceChanged(e); ApplyCheckMember(); }
        private void ApplyCheckMember()
        {
            if (string.IsNullOrEmpty(_checkMember) || DataSource == null) return;
            _applyingCheckMember = true;
            try { for (int i = 0; i < BaseItems.Count; i++) SetItemChecked(i, FilterItemOnProperty(BaseItems[i], _checkMember) is bool b && b); }
            finally { _applyingCheckMember = false; }
        }
        public new CheckedListBoxItemCollection Items => _items ?? (_items = new CheckedListBoxItemCollection(this));
        private CheckedListBoxItemCollection _items;
        public void CheckAll() { for (int i = 0; i < base.Items.Count; i++) SetItemChecked(i, true); }
        public void UnCheckAll() { for (int i = 0; i < base.Items.Count; i++) SetItemChecked(i, false); }
        public CheckState GetItemCheckState(object item) { int i = base.Items.IndexOf(item); return i >= 0 ? GetItemCheckState(i) : CheckState.Unchecked; }
        public object GetItemValue(int index) => base.Items[index] is CheckedListBoxItem c ? c.Value : base.Items[index];
        internal ObjectCollection BaseItems => base.Items;
    }
}
