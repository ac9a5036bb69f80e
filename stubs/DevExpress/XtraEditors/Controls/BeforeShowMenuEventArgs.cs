// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Raised before an editor's context menu opens; handlers may add items to Menu.</summary>
    public class BeforeShowMenuEventArgs : EventArgs
    {
        public BeforeShowMenuEventArgs(DXPopupMenu menu, Point location) { Menu = menu; Location = location; }
        public DXPopupMenu Menu { get; }
        public Point Location { get; }
        public bool RestoreMenu { get; set; }
    }
}
