// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.ButtonPanel;

namespace DevExpress.XtraEditors.ButtonsPanelControl
{
    public class BaseButtonProperties : IButtonProperties
    {
        public string Caption { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool Checked { get; set; }
        public bool UseCaption { get; set; } = true;
        public int GroupIndex { get; set; } = -1;
        public DevExpress.XtraBars.Docking2010.ButtonStyle Style { get; set; }
        public ButtonImageOptions ImageOptions { get; set; } = new ButtonImageOptions();
        public Image Image => ImageOptions?.Image;
    }
}
