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
    /// <summary>A table of rows of cells.</summary>
    public class XRTable : XRControl
    {
        public XRTableRowCollection Rows => new XRTableRowCollection(this);
        public void BeginInit() { }
        public void EndInit() { }
    }
}
