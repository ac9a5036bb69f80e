// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>The icon of a form.</summary>
    public class FormIconOptions
    {
        private readonly Form _owner;
        public FormIconOptions(Form owner) { _owner = owner; }
        public Icon Icon { get => _owner.Icon; set => _owner.Icon = value; }
        public Image Image { get; set; }
        public object SvgImage { get; set; }
        public bool ShowIcon { get => _owner.ShowIcon; set => _owner.ShowIcon = value; }
    }
}
