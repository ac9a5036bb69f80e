// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    /// <summary>A button in a dock panel's caption.</summary>
    public class CustomHeaderButton : DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton
    {
        public bool UseImage { get; set; } = true;
        public bool UseCaption { get => Properties.UseCaption; set => Properties.UseCaption = value; }
    }
}
