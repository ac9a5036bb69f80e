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
using DevExpress.XtraEditors.Popup;

namespace DevExpress.XtraEditors
{
    /// <summary>An editor that drops down a panel (Properties.PopupControl) in a popup form.</summary>
    public class PopupContainerEdit : PopupBaseEdit
    {
        private PopupBaseForm _form;
        public PopupContainerEdit() { Properties.TextEditStyle = TextEditStyles.DisableTextEditor; }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPopupContainerEdit();
        public override string EditorTypeName => "PopupContainerEdit";
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)base.Properties;
        public PopupBaseForm PopupForm => _form;
        /// <summary>The popup form, made when first asked for (before the first drop-down).</summary>
        public PopupBaseForm GetPopupEditForm() { if (_form == null || _form.IsDisposed) _form = CreatePopupForm(); return _form; }
        public event QueryDisplayTextEventHandler QueryDisplayText { add => Properties.QueryDisplayText += value; remove => Properties.QueryDisplayText -= value; }
        public event QueryResultValueEventHandler QueryResultValue { add => Properties.QueryResultValue += value; remove => Properties.QueryResultValue -= value; }
        protected virtual PopupBaseForm CreatePopupForm() => new PopupContainerForm(this);
        protected override void OpenPopupCore()
        {
            if (Properties.PopupControl != null) Properties.PopupControl.OwnerEdit = this;
            if (_form == null || _form.IsDisposed) _form = CreatePopupForm();
            _form.ShowPopupForm();
        }
        protected override object ClosePopupCore(PopupCloseMode mode)
        {
            _form?.HidePopupForm();
            return mode == PopupCloseMode.Cancel ? EditValue : Properties.RaiseQueryResultValue(this, EditValue);
        }
        protected override void Dispose(bool disposing) { if (disposing) _form?.Dispose(); base.Dispose(disposing); }
    }
}
