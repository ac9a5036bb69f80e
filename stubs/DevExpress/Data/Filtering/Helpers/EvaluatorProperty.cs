// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Data.Filtering.Helpers
{
    /// <summary>A property path the evaluator asks the descriptor for.</summary>
    public class EvaluatorProperty
    {
        public EvaluatorProperty(string propertyPath) { PropertyPath = propertyPath; }
        public string PropertyPath { get; }
        public static EvaluatorProperty Create(OperandProperty property) => new EvaluatorProperty(property.PropertyName);
        public override string ToString() => PropertyPath;
    }
}
