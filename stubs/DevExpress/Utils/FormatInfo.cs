// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>Format of a displayed value.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
        public IFormatProvider Format { get; set; }
        public string GetDisplayText(object value)
        {
            if (value == null || value == DBNull.Value) return "";
            if (string.IsNullOrEmpty(FormatString)) return Convert.ToString(value);
            try { return FormatString.Contains("{") ? string.Format(Format, FormatString, value) : value is IFormattable f ? f.ToString(FormatString, Format) : value.ToString(); }
            catch (FormatException) { return Convert.ToString(value); }
        }
    }
}
