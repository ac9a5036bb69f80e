// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// MaxValue starts at 100 in this stub, so an untouched item limits a spin edit to 0 through
    /// 100; in DevExpress both MinValue and MaxValue default to 0, which leaves the value
    /// unlimited.
    /// </summary>
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal _min, _max = 100, _inc = 1;
        private bool _isFloat = true;
        public decimal MinValue { get => _min; set { _min = value; OnPropertiesChanged(); } }
        public decimal MaxValue { get => _max; set { _max = value; OnPropertiesChanged(); } }
        public decimal Increment { get => _inc; set { _inc = value; OnPropertiesChanged(); } }
        public bool IsFloatValue { get => _isFloat; set { _isFloat = value; OnPropertiesChanged(); } }
        public SpinStyles SpinStyle { get; set; }
        public override BaseEdit CreateEditor() { var e = new SpinEdit(); e.Properties.Assign(this); return e; }
        public override void Assign(RepositoryItem item) { base.Assign(item); if (item is RepositoryItemSpinEdit s) { _min = s._min; _max = s._max; _inc = s._inc; _isFloat = s._isFloat; } }
    }
}
