// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>The popup of a checked combo box: its items in a checked list, with OK and Cancel.</summary>
    public class CheckedPopupContainerForm : PopupBaseForm
    {
        public CheckedPopupContainerForm(CheckedComboBoxEdit ownerEdit) : base(ownerEdit)
        {
            ListBox = new CheckedListBoxControl { Dock = DockStyle.Fill };
            Container = new PopupContainerControl { Dock = DockStyle.Fill, Visible = true };
            Container.Controls.Add(ListBox);
            OkButton = new SimpleButton { Text = "OK", Width = 70 };
            CloseButton = new SimpleButton { Text = "Cancel", Width = 70 };
            OkButton.Click += (s, e) => ClosePopup(DevExpress.XtraEditors.Controls.PopupCloseMode.Normal);
            CloseButton.Click += (s, e) => ClosePopup(DevExpress.XtraEditors.Controls.PopupCloseMode.Cancel);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(CloseButton); buttons.Controls.Add(OkButton);
            Controls.Add(Container);
            Controls.Add(buttons);
            ClientSize = new Size(Math.Max(ownerEdit.Width, 180), 180);
        }
        public CheckedListBoxControl ListBox { get; }
        public PopupContainerControl Container { get; }
        public SimpleButton OkButton { get; }
        public SimpleButton CloseButton { get; }
    }
}
