// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class CheckObjectInfoArgs
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public string Caption { get; set; }
        public Rectangle CaptionRect { get; set; }
        public Rectangle GlyphRect { get; set; }
        public Rectangle Bounds { get; set; }
        public CheckState CheckState { get; set; }
        public DevExpress.Utils.Drawing.ObjectState State { get; set; }
    }
}
