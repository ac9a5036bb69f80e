// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.ButtonPanel
{
    public interface IButtonProperties
    {
        string Caption { get; set; }
        string ToolTip { get; set; }
        object Tag { get; set; }
        bool Visible { get; set; }
        bool Enabled { get; set; }
        bool Checked { get; set; }
        Image Image { get; }
    }
}
