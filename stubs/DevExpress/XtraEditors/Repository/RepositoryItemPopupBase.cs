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
    /// Adds drop-down events to the button edit settings and turns the first button into a combo
    /// arrow; each Raise method sends the owning editor, or these settings when no editor owns
    /// them.
    /// </summary>
    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public RepositoryItemPopupBase() { Buttons[0].Kind = ButtonPredefines.Combo; }
        public event EventHandler BeforePopup;
        public event CancelEventHandler QueryPopUp;
        public event EventHandler Popup;
        public event CloseUpEventHandler CloseUp;
        public event ClosedEventHandler Closed;
        public event CancelEventHandler QueryCloseUp;
        public bool ShowDropDown { get; set; } = true;
        public ShowDropDown ShowDropDownMode { get; set; }
        public bool PopupSizeable { get; set; }
        public DevExpress.Utils.DefaultBoolean AllowDropDownWhenReadOnly { get; set; }
        public Size PopupFormSize { get; set; }
        public Size PopupFormMinSize { get; set; }
        public PopupCloseMode CloseUpKey { get; set; }
        public bool ShowPopupShadow { get; set; }
        public void RaiseBeforePopup(EventArgs e) => BeforePopup?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaiseQueryPopUp(CancelEventArgs e) => QueryPopUp?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaisePopup(EventArgs e) => Popup?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaiseCloseUp(CloseUpEventArgs e) => CloseUp?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaiseClosed(ClosedEventArgs e) => Closed?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaiseQueryCloseUp(CancelEventArgs e) => QueryCloseUp?.Invoke(OwnerEdit ?? (object)this, e);
    }
}
