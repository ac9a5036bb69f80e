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
    public class XRTableRow : XRControl
    {
        /// <summary>The table that holds the row.</summary>
        public XRTable Table => Parent as XRTable;
        public XRTableCellCollection Cells => new XRTableCellCollection(this);
        public double Weight { get; set; } = 1;
    }
}
