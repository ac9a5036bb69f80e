// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraReports.UI
{
    public class XRControlStylePriority
    {
        public bool UseFont { get; set; } = true;
        public bool UseForeColor { get; set; } = true;
        public bool UseBackColor { get; set; } = true;
        public bool UseBorders { get; set; } = true;
        public bool UseBorderColor { get; set; } = true;
        public bool UseTextAlignment { get; set; } = true;
        public bool UsePadding { get; set; } = true;
    }
}
