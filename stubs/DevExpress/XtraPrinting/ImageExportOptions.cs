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
    public class ImageExportOptions : PageByPageExportOptionsBase
    {
        public System.Drawing.Imaging.ImageFormat Format { get; set; } = System.Drawing.Imaging.ImageFormat.Png;
        public int Resolution { get; set; } = 96;
        public override void Assign(ExportOptionsBase source) { if (source is ImageExportOptions i) { Format = i.Format; Resolution = i.Resolution; } }
    }
}
