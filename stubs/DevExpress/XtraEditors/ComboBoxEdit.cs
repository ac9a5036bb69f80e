// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors
{
    /// <summary>A combo box editor over a WinForms combo box; its items are Properties.Items.</summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        /// <summary>
        /// Mirrors Properties.Items into a WinForms combo box, and _syncing keeps that combo box's
        /// own events from writing back to EditValue while the stub updates it; DevExpress instead
        /// draws its own text box and shows the items in its own popup list form.
        /// </summary>
        private bool _syncing;

        public ComboBoxEdit()
        {
            var cb = Combo;
            cb.SelectedIndexChanged += (s, e) => OnComboSelectedIndexChanged();
            cb.TextChanged += (s, e) => { if (!_syncing && !UpdatingInner && cb.DropDownStyle == ComboBoxStyle.DropDown && cb.SelectedIndex < 0) SetEditValue(ParseText(cb.Text), true); RaiseTextChanged(); };
            cb.DropDown += (s, e) => { if (!IsPopupOpen) ShowPopupFromInner(); };
            cb.DropDownClosed += (s, e) => OnPopupClosedByInner(EditValue, PopupCloseMode.Normal);
            cb.DrawItem += OnComboDrawItem;
            cb.Format += (s, e) => e.Value = Properties.RaiseCustomItemDisplayText(e.ListItem, ItemValue(e.ListItem), ItemText(e.ListItem));
            SyncItems();
        }

        protected ComboBox Combo => (ComboBox)InnerControl;
        protected override Control CreateInnerControl() => new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, FormattingEnabled = true, IntegralHeight = false };
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemComboBox();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;
        /// <summary>Draws an item of the list (the Properties' event).</summary>
        public event ListBoxDrawItemEventHandler DrawItem { add => Properties.DrawItem += value; remove => Properties.DrawItem -= value; }
        protected override bool IsDrawnByInner(EditorButton button) => button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown;

        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;

        public int SelectedIndex { get => IndexOfValue(EditValue); set => EditValue = value >= 0 && value < Properties.Items.Count ? ItemValue(Properties.Items[value]) : null; }
        public object SelectedItem { get { int i = SelectedIndex; return i >= 0 ? Properties.Items[i] : null; } set => EditValue = ItemValue(value); }

        /// <summary>The value an item stands for (a ComboBoxItem stands for its Value).</summary>
        protected virtual object ItemValue(object item) => item is DevExpress.XtraEditors.Controls.ComboBoxItem ci ? ci.Value : item;
        protected virtual string ItemText(object item) => item == null ? "" : Convert.ToString(item);
        protected virtual int IndexOfValue(object value) { for (int i = 0; i < Properties.Items.Count; i++) if (Equals(ItemValue(Properties.Items[i]), value)) return i; return -1; }

        private void ShowPopupFromInner()
        {
            ShowPopup();
            if (!IsPopupOpen) BeginInvoke(new Action(() => Combo.DroppedDown = false));
        }

        protected override void OpenPopupCore() { SyncItems(); if (!Combo.DroppedDown && IsHandleCreated) Combo.DroppedDown = true; }

        private DevExpress.XtraEditors.Popup.PopupBaseForm _popupForm;
        /// <summary>The drop-down's form; the list shown is the WinForms combo box's own, filled from Properties.Items when it opens.</summary>
        protected virtual DevExpress.XtraEditors.Popup.PopupBaseForm CreatePopupForm() => new DevExpress.XtraEditors.Popup.ComboBoxPopupListBoxForm(this);
        public DevExpress.XtraEditors.Popup.PopupListBoxForm GetPopupEditForm()
        {
            if (_popupForm == null || _popupForm.IsDisposed) _popupForm = CreatePopupForm();
            return _popupForm as DevExpress.XtraEditors.Popup.PopupListBoxForm;
        }
        protected override object ClosePopupCore(PopupCloseMode mode) { if (Combo.DroppedDown) Combo.DroppedDown = false; return EditValue; }

        private void OnComboSelectedIndexChanged()
        {
            if (_syncing || UpdatingInner) return;
            int i = Combo.SelectedIndex;
            if (i >= 0 && i < Properties.Items.Count) SetEditValue(ItemValue(Properties.Items[i]), true);
        }

        /// <summary>
        /// Both selection events follow every EditValue change, so text typed that matches no item
        /// raises SelectedIndexChanged on each change while SelectedIndex stays -1; DevExpress
        /// raises SelectedIndexChanged only when the index changes.
        /// </summary>
        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseSelectedIndexChanged(EventArgs.Empty);
            SelectedValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseSelectedValueChanged(EventArgs.Empty);
        }

        protected override void ShowValue(object value)
        {
            _syncing = true;
            try
            {
                int i = IndexOfValue(value);
                if (i >= 0 && i < Combo.Items.Count) Combo.SelectedIndex = i;
                else { Combo.SelectedIndex = -1; Combo.Text = value == null || value == DBNull.Value ? "" : GetDisplayText(value); }
            }
            finally { _syncing = false; }
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            SyncItems();
            var p = Properties;
            Combo.DropDownStyle = p.TextEditStyle == TextEditStyles.Standard && !p.ReadOnly ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            Combo.Enabled = Enabled;
            Combo.MaxDropDownItems = Math.Max(1, p.DropDownRows);
            Combo.DrawMode = p.HasDrawItem ? DrawMode.OwnerDrawFixed : DrawMode.Normal;
        }

        /// <summary>Mirrors Properties.Items into the WinForms combo box.</summary>
        private void SyncItems()
        {
            if (Combo == null) return;
            _syncing = true;
            try
            {
                Combo.BeginUpdate();
                Combo.Items.Clear();
                foreach (var item in Properties.Items) Combo.Items.Add(item ?? "");
                Combo.EndUpdate();
                int i = IndexOfValue(EditValue);
                Combo.SelectedIndex = i >= 0 && i < Combo.Items.Count ? i : -1;
                if (i < 0) Combo.Text = EditValue == null ? "" : GetDisplayText(EditValue);
            }
            finally { _syncing = false; }
        }

        private void OnComboDrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0) return;
            var item = Combo.Items[e.Index];
            var args = new ListBoxDrawItemEventArgs(new GraphicsCache(e.Graphics), new AppearanceObject { Font = e.Font, ForeColor = e.ForeColor, BackColor = e.BackColor }, e.Bounds, item, e.Index, e.State);
            Properties.RaiseDrawItem(args);
            if (!args.Handled) TextRenderer.DrawText(e.Graphics, ItemText(item), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            e.DrawFocusRectangle();
        }
    }
}
