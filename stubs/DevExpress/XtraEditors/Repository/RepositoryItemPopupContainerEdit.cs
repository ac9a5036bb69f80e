// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// GetDisplayText passes the base text through QueryDisplayText handlers with OwnerEdit as
    /// sender, which is null when no editor owns these settings; Assign adds the popup control and
    /// three of its flags to what the base copies.
    /// </summary>
    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        public PopupContainerControl PopupControl { get; set; }
        public bool ShowPopupCloseButton { get; set; } = true;
        public bool CloseOnOuterMouseClick { get; set; } = true;
        public bool CloseOnLostFocus { get; set; } = true;
        public bool ShowOkButton { get; set; }
        public event DevExpress.XtraEditors.Controls.QueryResultValueEventHandler QueryResultValue;
        public event DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler QueryDisplayText;
        internal object RaiseQueryResultValue(object sender, object value) { var e = new DevExpress.XtraEditors.Controls.QueryResultValueEventArgs(value); QueryResultValue?.Invoke(sender, e); return e.Value; }
        internal string RaiseQueryDisplayText(object sender, object value, string text) { var e = new DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs(value, text); QueryDisplayText?.Invoke(sender, e); return e.DisplayText; }
        public override string GetDisplayText(object editValue) => RaiseQueryDisplayText(OwnerEdit, editValue, base.GetDisplayText(editValue));
        public override BaseEdit CreateEditor() { var e = new PopupContainerEdit(); e.Properties.Assign(this); return e; }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemPopupContainerEdit p) { PopupControl = p.PopupControl; ShowPopupCloseButton = p.ShowPopupCloseButton; ShowOkButton = p.ShowOkButton; CloseOnOuterMouseClick = p.CloseOnOuterMouseClick; }
        }
    }
}
