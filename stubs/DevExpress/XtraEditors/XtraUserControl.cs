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
    /// <summary>A skinnable user control: a WinForms user control.</summary>
    public class XtraUserControl : UserControl
    {
        public XtraUserControl() { LookAndFeel = new UserLookAndFeel(this); Appearance = new DevExpress.Utils.AppearanceObject(); }
        public UserLookAndFeel LookAndFeel { get; }
        public DevExpress.Utils.AppearanceObject Appearance { get; }
    }
}
