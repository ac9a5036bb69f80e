// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class HeaderButtonCustomDrawEventArgs : EventArgs
    {
        public HeaderButtonCustomDrawEventArgs() { }
        public HeaderButtonCustomDrawEventArgs(DevExpress.XtraTab.Buttons.CustomHeaderButton button, Graphics graphics, Rectangle bounds) { Button = button; Graphics = graphics; Bounds = bounds; }
        public bool Handled { get; set; }
        /// <summary>The header button being drawn.</summary>
        public DevExpress.XtraTab.Buttons.CustomHeaderButton Button { get; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
    }
}
