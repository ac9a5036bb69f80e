// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A list box whose items may carry an image index.</summary>
    public class ImageListBoxControl : BaseListBoxControl
    {
        public object ImageList { get; set; }
        public string ImageIndexMember { get; set; }
    }
}
