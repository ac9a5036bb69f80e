// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>The window a popup edit drops down: a borderless WinForms form under the edit; it closes when it loses activation.</summary>
    public class PopupBaseForm : Form
    {
        public PopupBaseForm(PopupBaseEdit ownerEdit)
        {
            OwnerEdit = ownerEdit;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;
            ViewInfo = new PopupBaseFormViewInfo();
        }
        public PopupBaseEdit OwnerEdit { get; }
        public PopupBaseFormViewInfo ViewInfo { get; }
        public bool AllowSizing { get; set; }
        /// <summary>Set when OK (or Cancel) closed the popup.</summary>
        public DevExpress.XtraEditors.Controls.PopupCloseMode CloseMode { get; protected set; } = DevExpress.XtraEditors.Controls.PopupCloseMode.Normal;
        public virtual object ResultValue => OwnerEdit?.EditValue;
        public virtual void ShowPopupForm()
        {
            var edit = OwnerEdit;
            var p = edit.PointToScreen(new Point(0, edit.Height));
            Location = p;
            Show(edit.FindForm());
        }
        public virtual void HidePopupForm() { Hide(); }
        protected void ClosePopup(DevExpress.XtraEditors.Controls.PopupCloseMode mode) { CloseMode = mode; OwnerEdit?.ClosePopupFromForm(mode); }
        protected override void OnDeactivate(EventArgs e) { base.OnDeactivate(e); if (Visible) ClosePopup(DevExpress.XtraEditors.Controls.PopupCloseMode.Normal); }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape) { ClosePopup(DevExpress.XtraEditors.Controls.PopupCloseMode.Cancel); e.Handled = true; }
        }
    }
}
