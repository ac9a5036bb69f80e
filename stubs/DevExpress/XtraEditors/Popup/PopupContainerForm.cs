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
    /// <summary>Drops down the PopupControl of a popup container edit, with OK / close buttons below it.</summary>
    public class PopupContainerForm : PopupBaseForm
    {
        protected bool fShowOkButton;
        protected BlobCloseButtonStyle fCloseButtonStyle = BlobCloseButtonStyle.Glyph;
        private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };

        public PopupContainerForm(PopupContainerEdit ownerEdit) : base(ownerEdit) { }
        public new PopupContainerEdit OwnerEdit => (PopupContainerEdit)base.OwnerEdit;

        protected virtual void SetupButtons()
        {
            var p = OwnerEdit?.Properties;
            if (p == null) return;
            fShowOkButton = p.ShowOkButton;
            fCloseButtonStyle = p.ShowPopupCloseButton ? (p.ShowOkButton ? BlobCloseButtonStyle.Caption : BlobCloseButtonStyle.Glyph) : BlobCloseButtonStyle.None;
            // AllowSizing is only stored here. This borderless form has no size grip, so the user
            // cannot resize the popup, whereas a DevExpress popup with PopupSizeable set shows a
            // grip that can be dragged.
            AllowSizing = p.PopupSizeable;
        }

        public override void ShowPopupForm()
        {
            SetupButtons();
            Controls.Clear();
            _buttons.Controls.Clear();
            if (fCloseButtonStyle != BlobCloseButtonStyle.None)
            {
                var close = new Button { Text = fCloseButtonStyle == BlobCloseButtonStyle.Caption ? "Cancel" : "×", AutoSize = true };
                close.Click += (s, e) => ClosePopup(DevExpress.XtraEditors.Controls.PopupCloseMode.Cancel);
                _buttons.Controls.Add(close);
            }
            if (fShowOkButton)
            {
                var ok = new Button { Text = "OK", AutoSize = true };
                ok.Click += (s, e) => ClosePopup(DevExpress.XtraEditors.Controls.PopupCloseMode.Normal);
                _buttons.Controls.Add(ok);
            }
            var content = OwnerEdit.Properties.PopupControl;
            int w = Math.Max(OwnerEdit.Width, content?.Width ?? 0), h = content?.Height ?? 100;
            if (content != null) { content.Dock = DockStyle.Fill; content.Visible = true; Controls.Add(content); }
            if (_buttons.Controls.Count > 0) Controls.Add(_buttons);
            ClientSize = new Size(w, h + (_buttons.Controls.Count > 0 ? _buttons.PreferredSize.Height : 0));
            base.ShowPopupForm();
        }

        public override void HidePopupForm()
        {
            var content = OwnerEdit.Properties.PopupControl;
            if (content != null && Controls.Contains(content)) { Controls.Remove(content); content.Visible = false; }
            base.HidePopupForm();
        }
    }
}
