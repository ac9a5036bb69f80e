// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Localization
{
    public static class PreviewLocalizer
    {
        /// <summary>The English text of a preview string.</summary>
        public static string GetString(PreviewStringId id)
        {
            string n = id.ToString();
            if (n.StartsWith("ExportOption_") && n.EndsWith("Caption")) return n.Substring(13, n.Length - 20).ToUpperInvariant() + " Export Options";
            return n.StartsWith("Button_") ? n.Substring(7) : n;
        }
    }
}
