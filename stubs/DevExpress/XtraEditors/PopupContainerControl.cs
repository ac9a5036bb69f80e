// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>The panel a popup container edit drops down.</summary>
    public class PopupContainerControl : PanelControl
    {
        public PopupContainerControl() { Visible = false; }
        public PopupContainerEdit OwnerEdit { get; internal set; }
    }
}
