// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>Input mask of a text edit: a numeric mask turns the typed text into a number; a regular expression mask refuses text that does not match.</summary>
    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }
        public bool ShowPlaceHolders { get; set; } = true;
        public char PlaceHolder { get; set; } = '_';
        public bool IgnoreMaskBlank { get; set; } = true;
        public bool SaveLiteral { get; set; } = true;
        public bool BeepOnError { get; set; }
        public System.Globalization.CultureInfo Culture { get; set; }
        public AutoCompleteType AutoComplete { get; set; }
        /// <summary>The type a numeric mask gives its value (decimal when not set).</summary>
        public Type ValueType { get; set; }

        /// <summary>Whether text is acceptable for this mask.</summary>
        public bool IsValid(string text)
        {
            if (string.IsNullOrEmpty(text)) return true;
            switch (MaskType)
            {
                case MaskType.Numeric: return decimal.TryParse(text, System.Globalization.NumberStyles.Any, Culture ?? System.Globalization.CultureInfo.CurrentCulture, out _);
                case MaskType.RegEx: return string.IsNullOrEmpty(EditMask) || System.Text.RegularExpressions.Regex.IsMatch(text, "^(?:" + EditMask + ")$");
                default: return true;
            }
        }
    }
}
