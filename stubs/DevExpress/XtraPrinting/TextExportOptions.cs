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
    public class TextExportOptions : ExportOptionsBase
    {
        public string Separator { get; set; } = "\t";
        public System.Text.Encoding Encoding { get; set; } = System.Text.Encoding.UTF8;
        public TextExportMode TextExportMode { get; set; } = TextExportMode.Text;
        public override void Assign(ExportOptionsBase source) { if (source is TextExportOptions t) { Separator = t.Separator; Encoding = t.Encoding; TextExportMode = t.TextExportMode; } }
    }
}
