// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemColorEdit : RepositoryItemPopupBase
    {
        public bool StoreColorAsInteger { get; set; }
        public override string GetDisplayText(object editValue) => editValue is Color c ? (c.IsNamedColor ? c.Name : $"{c.R}, {c.G}, {c.B}") : editValue is int i ? GetDisplayText(Color.FromArgb(i)) : base.GetDisplayText(editValue);
        public override BaseEdit CreateEditor() { var e = new ColorEdit(); e.Properties.Assign(this); return e; }
    }
}
