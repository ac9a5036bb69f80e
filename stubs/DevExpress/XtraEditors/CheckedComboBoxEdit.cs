// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;

namespace DevExpress.XtraEditors
{
    /// <summary>A combo box of check boxes: OK in its popup takes the checked items as the value (a list or separated text).</summary>
    public class CheckedComboBoxEdit : PopupBaseEdit, DevExpress.Utils.Win.IPopupControl
    {
        private CheckedPopupContainerForm _form;
        public CheckedComboBoxEdit() { Properties.TextEditStyle = TextEditStyles.DisableTextEditor; }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckedComboBoxEdit();
        public override string EditorTypeName => "CheckedComboBoxEdit";
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)base.Properties;
        public Control PopupWindow => GetPopupEditForm();
        public CheckedListBoxControl InternalListBox => GetPopupEditForm().ListBox;
        public CheckedPopupContainerForm GetPopupEditForm() => _form == null || _form.IsDisposed ? (_form = new CheckedPopupContainerForm(this)) : _form;
        public void CheckAll() { foreach (var i in Properties.Items) i.CheckState = CheckState.Checked; EditValue = Value(); }
        public void SetEditValue(object value) => EditValue = value;

        /// <summary>
        /// In this stub check states come only from Properties.Items, and setting EditValue checks
        /// no items. DevExpress checks the items whose values match EditValue.
        /// </summary>
        protected override void OpenPopupCore()
        {
            var form = GetPopupEditForm();
            form.ListBox.Items.Clear();
            foreach (var item in Properties.Items) form.ListBox.Items.Add(item);
            form.ShowPopupForm();
        }

        protected override object ClosePopupCore(PopupCloseMode mode)
        {
            _form?.HidePopupForm();
            return mode == PopupCloseMode.Cancel ? EditValue : Value();
        }

        private object Value()
        {
            var values = Properties.Items.GetCheckedValues();
            return Properties.EditValueType == EditValueTypeCollection.List ? (object)values : string.Join(Properties.SeparatorChar + " ", values.Select(v => Convert.ToString(v)));
        }
    }
}
