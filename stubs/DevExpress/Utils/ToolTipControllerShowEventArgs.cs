// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public ToolTipControllerShowEventArgs() { }
        public ToolTipControllerShowEventArgs(Control control, object obj) { SelectedControl = control; SelectedObject = obj; }
        public Control SelectedControl { get; set; }
        public object SelectedObject { get; set; }
        public string ToolTip { get; set; }
        public string Title { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject { Font = Control.DefaultFont };
        public ToolTipType ToolTipType { get; set; }
        public ToolTipIconType IconType { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
        public bool AllowHtmlText { get; set; }
        public DefaultBoolean AllowHtmlTextValue { get; set; }
        public bool AutoHide { get; set; } = true;
        public bool Show { get; set; } = true;
        public int ShowTime { get; set; }
        public Point ToolTipPosition { get; set; }
        /// <summary>
        /// A super tip gives its items as plain lines of text here, where DevExpress draws them as
        /// formatted items.
        /// </summary>
        public string GetText() => SuperTip != null && !SuperTip.IsEmpty ? SuperTip.ToString() : ToolTip;
    }
}
