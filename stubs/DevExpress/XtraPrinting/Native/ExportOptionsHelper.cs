// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Native
{
    public static class ExportOptionsHelper
    {
        /// <summary>A copy of the options that can be edited without touching the original.</summary>
        public static ExportOptionsBase CloneOptions(ExportOptionsBase options) => options?.CloneOptions();
    }
}
