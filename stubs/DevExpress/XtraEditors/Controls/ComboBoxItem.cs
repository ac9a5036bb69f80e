// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>An item of a combo box: a value.</summary>
    public class ComboBoxItem
    {
        public ComboBoxItem() { }
        public ComboBoxItem(object value) { Value = value; }
        public virtual object Value { get; set; }
        public override string ToString() => Convert.ToString(Value);
    }
}
