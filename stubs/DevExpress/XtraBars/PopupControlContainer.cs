// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>A panel shown as a popup (in a WinForms tool strip drop-down) by a drop-down button.</summary>
    public class PopupControlContainer : DevExpress.XtraEditors.PanelControl
    {
        private ToolStripDropDown _dropDown;
        public PopupControlContainer() { Visible = false; }
        public PopupControlContainer(IContainer container) : this() { container?.Add(new ComponentHolder(this)); }
        public BarManager Manager { get; set; }
        public bool ShowSizeGrip { get; set; }
        /// <summary>
        /// ShowSizeGrip, ShowCloseButton and both CloseOn flags are only stored: the popup draws no
        /// grip or close button, and the tool strip drop-down alone decides when it closes, while
        /// DevExpress honours each flag.
        /// </summary>
        public bool ShowCloseButton { get; set; }
        public bool CloseOnOuterMouseClick { get; set; } = true;
        public bool CloseOnLostFocus { get; set; } = true;
        public DevExpress.XtraBars.Ribbon.RibbonControl Ribbon { get; set; }
        public event EventHandler Popup;
        public event EventHandler CloseUp;
        public bool IsPopupOpen => _dropDown != null && _dropDown.Visible;

        public void ShowPopup(Point screenPoint)
        {
            HidePopup();
            Popup?.Invoke(this, EventArgs.Empty);
            Visible = true;
            _dropDown = new ToolStripDropDown { AutoSize = true, Padding = System.Windows.Forms.Padding.Empty };
            _dropDown.Items.Add(new ToolStripControlHost(this) { AutoSize = false, Size = Size, Margin = System.Windows.Forms.Padding.Empty });
            _dropDown.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            _dropDown.Show(screenPoint);
        }
        public void ShowPopup(BarManager manager, Point screenPoint) => ShowPopup(screenPoint);
        public void HidePopup() { if (_dropDown != null) { _dropDown.Close(); _dropDown = null; } }

        private sealed class ComponentHolder : Component
        {
            private readonly Control _control;
            public ComponentHolder(Control control) { _control = control; }
            protected override void Dispose(bool disposing) { if (disposing) _control.Dispose(); base.Dispose(disposing); }
        }
    }
}
