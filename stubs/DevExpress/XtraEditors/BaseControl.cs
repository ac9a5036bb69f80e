// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    /// <summary>Base of the editors: a WinForms container control.</summary>
    public class BaseControl : Control
    {
        public BaseControl() { LookAndFeel = new UserLookAndFeel(this); }
        public UserLookAndFeel LookAndFeel { get; }
        public string ToolTip { get; set; }
        public IStyleController StyleController { get; set; }
        public object MenuManager { get; set; }
        public string ToolTipTitle { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public ToolTipAnchor ToolTipAnchor { get; set; }
        public DefaultBoolean AllowHtmlTextInToolTip { get; set; }
    }
}
