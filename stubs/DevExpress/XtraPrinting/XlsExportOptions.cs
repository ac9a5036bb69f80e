// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting
{
    public class XlsExportOptions : PageByPageExportOptionsBase
    {
        public TextExportMode TextExportMode { get; set; } = TextExportMode.Value;
        public string SheetName { get; set; } = "Sheet";
        public override void Assign(ExportOptionsBase source) { if (source is XlsExportOptions x) { TextExportMode = x.TextExportMode; SheetName = x.SheetName; } }
    }
}
