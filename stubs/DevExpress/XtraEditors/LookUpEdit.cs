// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A look-up editor over a WinForms combo box: shows DisplayMember of the data source rows, its EditValue is the ValueMember of the chosen row.</summary>
    public class LookUpEdit : LookUpEditBase, DevExpress.Utils.Win.IPopupControl
    {
        private bool _syncing;

        public LookUpEdit()
        {
            var cb = Combo;
            cb.SelectedIndexChanged += (s, e) =>
            {
                if (_syncing || UpdatingInner) return;
                var rows = Properties.GetRows();
                int i = cb.SelectedIndex;
                if (i >= 0 && i < rows.Count) SetEditValue(RepositoryItemLookUpEditBase.GetFieldValue(rows[i], Properties.ValueMember), true);
            };
            cb.DropDown += (s, e) => { if (!IsPopupOpen) ShowPopup(); };
            cb.DropDownClosed += (s, e) => OnPopupClosedByInner(EditValue, PopupCloseMode.Normal);
            cb.TextChanged += (s, e) => RaiseTextChanged();
        }

        protected ComboBox Combo => (ComboBox)InnerControl;
        /// <summary>
        /// The fixed drop-down list shows only DisplayMember text, so nothing can be typed or
        /// searched and no columns appear, unlike the DevExpress lookup, whose popup lists rows in
        /// columns and which can search as the user types.
        /// </summary>
        protected override Control CreateInnerControl() => new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, IntegralHeight = false };
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemLookUpEdit();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)base.Properties;
        protected override bool IsDrawnByInner(EditorButton button) => button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown;

        public event EventHandler DataSourceChanged;
        private DevExpress.XtraEditors.Popup.PopupLookUpEditForm _popupForm;
        /// <summary>The popup window (its width sets the drop-down width of the list).</summary>
        public Control PopupWindow => _popupForm ?? (_popupForm = new DevExpress.XtraEditors.Popup.PopupLookUpEditForm(this));
        /// <summary>The drop-down form of the editor.</summary>
        public DevExpress.XtraEditors.Popup.PopupLookUpEditForm GetPopupEditForm() => (DevExpress.XtraEditors.Popup.PopupLookUpEditForm)PopupWindow;
        public int ItemIndex { get => IndexOfValue(EditValue); set { var rows = Properties.GetRows(); EditValue = value >= 0 && value < rows.Count ? RepositoryItemLookUpEditBase.GetFieldValue(rows[value], Properties.ValueMember) : null; } }
        /// <summary>The data source row of the current value.</summary>
        public object GetSelectedDataRow() => Properties.GetDataSourceRowByKeyValue(EditValue);
        public object GetColumnValue(string fieldName) => RepositoryItemLookUpEditBase.GetFieldValue(GetSelectedDataRow(), fieldName);
        /// <summary>
        /// This stub gives the whole displayed text, whereas in DevExpress SelectedText is only the
        /// part of the text the user has selected.
        /// </summary>
        public new object SelectedText => Text;

        private int IndexOfValue(object value)
        {
            var rows = Properties.GetRows();
            for (int i = 0; i < rows.Count; i++) if (Equals(RepositoryItemLookUpEditBase.Norm(RepositoryItemLookUpEditBase.GetFieldValue(rows[i], Properties.ValueMember)), RepositoryItemLookUpEditBase.Norm(value))) return i;
            return -1;
        }

        protected override void OpenPopupCore() { if (!Combo.DroppedDown && IsHandleCreated) Combo.DroppedDown = true; }
        protected override object ClosePopupCore(PopupCloseMode mode) { if (Combo.DroppedDown) Combo.DroppedDown = false; return EditValue; }

        protected override void ShowValue(object value)
        {
            _syncing = true;
            try { int i = IndexOfValue(value); Combo.SelectedIndex = i < Combo.Items.Count ? i : -1; }
            finally { _syncing = false; }
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            _syncing = true;
            try
            {
                Combo.BeginUpdate();
                Combo.Items.Clear();
                foreach (var r in Properties.GetRows()) Combo.Items.Add(Convert.ToString(RepositoryItemLookUpEditBase.GetFieldValue(r, Properties.DisplayMember)) ?? "");
                Combo.EndUpdate();
                Combo.Enabled = Enabled && !Properties.ReadOnly;
            }
            finally { _syncing = false; }
            UpdateInnerFromValue();
        }
    }
}
