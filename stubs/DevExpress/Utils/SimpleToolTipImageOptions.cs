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
    public class SimpleToolTipImageOptions
    {
        public Image Image { get; set; }
        public object SvgImage { get; set; }
        public Size SvgImageSize { get; set; }
        public Size ImageSize { get; set; }
        public int ImageIndex { get; set; } = -1;
        public object Images { get; set; }
    }
}
