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
    public class XRLabel : XRControl
    {
        public bool Multiline { get; set; }
        public XRSummary Summary { get; set; }
        /// <summary>Raised when the report has calculated the label's summary; a handler may change the printed Text.</summary>
        public event TextFormatEventHandler SummaryCalculated;
        internal void RaiseSummaryCalculated(TextFormatEventArgs e) => SummaryCalculated?.Invoke(this, e);
    }
}
