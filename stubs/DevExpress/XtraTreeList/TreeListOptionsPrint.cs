// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList
{
    /// <summary>Option settings the view reads.</summary>
    public class TreeListOptionsPrint
    {
        public bool PrintCheckBoxes { get; set; }
        public bool PrintTree { get; set; } = true;
        public bool PrintImages { get; set; } = true;
        public bool PrintHorzLines { get; set; } = true;
        public bool PrintVertLines { get; set; } = true;
    }
}
