// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Data.Filtering
{
    /// <summary>A constant value.</summary>
    public class OperandValue : CriteriaOperator
    {
        public OperandValue() { }
        public OperandValue(object value) { Value = value; }
        public virtual object Value { get; set; }
        public override string ToString() => Quote(Value);
    }
}
