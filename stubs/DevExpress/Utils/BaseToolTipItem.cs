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
    public class BaseToolTipItem
    {
        public string Text { get; set; }
        public int LeftIndent { get; set; }
        public DefaultBoolean AllowHtmlText { get; set; }
        public DefaultBoolean AllowHtmlTextValue { get; set; }
        public SimpleToolTipImageOptions ImageOptions { get; } = new SimpleToolTipImageOptions();
        public Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public Image Icon { get; set; }
        public Appearance Appearance { get; } = new Appearance();
    }
}
