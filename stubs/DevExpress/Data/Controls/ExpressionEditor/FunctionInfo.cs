// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;

namespace DevExpress.Data.Controls.ExpressionEditor
{
    /// <summary>A function (or snippet) the expression editor offers.</summary>
    public class FunctionInfo
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string FunctionCategory { get; set; }
        public string UsageSample { get; set; }
        public int CaretOffset { get; set; }
        public Type[][] ArgumentTypes { get; set; }
        public ICustomFunctionOperator CustomFunctionOperator { get; set; }
        /// <summary>The text inserted into the expression.</summary>
        public string InsertText => !string.IsNullOrEmpty(DisplayName) ? DisplayName : Name + "()";
        public override string ToString() => Name;
    }
}
