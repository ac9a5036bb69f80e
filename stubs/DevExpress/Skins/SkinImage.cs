// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Skins
{
    public class SkinImage
    {
        public Image Image { get; set; }
        /// <summary>The image's frames (the skins here have single-frame images, so each frame is the image).</summary>
        public DevExpress.Utils.ImageCollection GetImages() { var c = new DevExpress.Utils.ImageCollection(); if (Image != null) { c.Images.Add(Image); c.Images.Add(Image); } return c; }
    }
}
