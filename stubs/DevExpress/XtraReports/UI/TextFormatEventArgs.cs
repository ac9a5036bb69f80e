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
    /// <summary>The value and text of a control once its summary is calculated.</summary>
    public class TextFormatEventArgs : EventArgs
    {
        public TextFormatEventArgs(string format, object value) { Format = format; Value = value; Text = value == null ? "" : string.IsNullOrEmpty(format) ? Convert.ToString(value) : string.Format(format, value); }
        public string Format { get; }
        public object Value { get; }
        public string Text { get; set; }
    }
}
