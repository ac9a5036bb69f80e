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
    /// <summary>An editor that drops down a popup.</summary>
    public class PopupBaseEdit : ButtonEdit
    {
        private bool _popupOpen;
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPopupBase();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;

        public event CancelEventHandler QueryPopUp;
        public event EventHandler Popup;
        public event CloseUpEventHandler CloseUp;
        public event ClosedEventHandler Closed;
        public event CancelEventHandler QueryCloseUp;

        public bool IsPopupOpen => _popupOpen;
        /// <summary>Raised before the popup opens.</summary>
        public event EventHandler BeforePopup { add => Properties.BeforePopup += value; remove => Properties.BeforePopup -= value; }

        /// <summary>Opens the popup: raises BeforePopup and QueryPopUp (cancellable), then Popup.</summary>
        public virtual void ShowPopup()
        {
            if (_popupOpen || Properties.ReadOnly) return;
            Properties.RaiseBeforePopup(EventArgs.Empty);
            var e = new CancelEventArgs();
            QueryPopUp?.Invoke(this, e);
            Properties.RaiseQueryPopUp(e);
            if (e.Cancel) return;
            _popupOpen = true;
            OpenPopupCore();
            Popup?.Invoke(this, EventArgs.Empty);
            Properties.RaisePopup(EventArgs.Empty);
        }

        /// <summary>Closes the popup, keeping the value it shows.</summary>
        public virtual void ClosePopup() => ClosePopup(PopupCloseMode.Normal);
        public void CancelPopup() => ClosePopup(PopupCloseMode.Cancel);

        protected void ClosePopup(PopupCloseMode mode)
        {
            if (!_popupOpen) return;
            var q = new CancelEventArgs();
            QueryCloseUp?.Invoke(this, q);
            Properties.RaiseQueryCloseUp(q);
            if (q.Cancel) return;
            _popupOpen = false;
            object value = ClosePopupCore(mode);
            var e = new CloseUpEventArgs(value, mode != PopupCloseMode.Cancel, mode);
            CloseUp?.Invoke(this, e);
            Properties.RaiseCloseUp(e);
            if (e.AcceptValue && mode != PopupCloseMode.Cancel) EditValue = e.Value;
            var c = new ClosedEventArgs(mode);
            Closed?.Invoke(this, c);
            Properties.RaiseClosed(c);
        }

        /// <summary>Marks the popup closed when the inner control closed it itself.</summary>
        protected void OnPopupClosedByInner(object value, PopupCloseMode mode)
        {
            if (!_popupOpen) return;
            _popupOpen = false;
            var e = new CloseUpEventArgs(value, mode != PopupCloseMode.Cancel, mode);
            CloseUp?.Invoke(this, e);
            Properties.RaiseCloseUp(e);
            if (e.AcceptValue && !Equals(e.Value, value)) EditValue = e.Value;
            var c = new ClosedEventArgs(mode);
            Closed?.Invoke(this, c);
            Properties.RaiseClosed(c);
        }

        internal void ClosePopupFromForm(PopupCloseMode mode) => ClosePopup(mode);
        protected virtual void OpenPopupCore() { }
        protected virtual object ClosePopupCore(PopupCloseMode mode) => EditValue;

        public override void PerformClick(EditorButton button)
        {
            base.PerformClick(button);
            if (button != null && (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown) && Properties.ShowDropDown)
            {
                if (_popupOpen) ClosePopup(); else ShowPopup();
            }
        }
    }
}
