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
    public class SkinColor
    {
        public Color BackColor { get; set; } = SystemColors.Control;
        public Color BackColor2 { get; set; } = SystemColors.Control;
        public Color ForeColor { get; set; } = SystemColors.ControlText;
        public Color SolidImageCenterColor { get; set; } = SystemColors.Control;
        public Color GetBackColor() => BackColor;
        public Color GetForeColor() => ForeColor;
    }
}
