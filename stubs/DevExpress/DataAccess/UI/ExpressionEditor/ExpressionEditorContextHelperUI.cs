// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.Data.Filtering;

namespace DevExpress.DataAccess.UI.ExpressionEditor
{
    /// <summary>Makes the default editor context: the built-in functions, the registered custom functions, the operators and constants.</summary>
    public static class ExpressionEditorContextHelperUI
    {
        public static ExpressionEditorContext CreateContext()
        {
            var c = new ExpressionEditorContext();
            foreach (FunctionOperatorType t in Enum.GetValues(typeof(FunctionOperatorType)))
            {
                if (t == FunctionOperatorType.None || t == FunctionOperatorType.Custom || t == FunctionOperatorType.CustomNonDeterministic) continue;
                c.Functions.Add(new FunctionInfo { Name = t.ToString(), DisplayName = t + "()", Category = CategoryOf(t), FunctionCategory = CategoryOf(t), CaretOffset = t.ToString().Length + 1 });
            }
            foreach (var f in CriteriaOperator.GetCustomFunctions())
            {
                var b = f as ICustomFunctionOperatorBrowsable;
                c.Functions.Add(new FunctionInfo { Name = f.Name, DisplayName = f.Name + "()", Description = b?.Description, Category = b?.Category.ToString() ?? "Custom", FunctionCategory = b?.Category.ToString() ?? "Custom", CustomFunctionOperator = f, CaretOffset = f.Name.Length + 1 });
            }
            foreach (var op in new[] { "+", "-", "*", "/", "%", "=", "<>", "<", "<=", ">", ">=", "And", "Or", "Not", "Like", "In", "Between", "Is Null" })
                c.Operators.Add(new FunctionInfo { Name = op, DisplayName = " " + op + " ", Category = "Operators" });
            foreach (var k in new[] { "True", "False", "?" })
                c.Constants.Add(new FunctionInfo { Name = k, DisplayName = k, Category = "Constants" });
            return c;
        }

        private static string CategoryOf(FunctionOperatorType t)
        {
            string n = t.ToString();
            if (n.StartsWith("Get") || n.StartsWith("Add") || n.StartsWith("DateDiff") || t == FunctionOperatorType.Now || t == FunctionOperatorType.Today || t == FunctionOperatorType.UtcNow) return "Date-time";
            if (t == FunctionOperatorType.Iif || t == FunctionOperatorType.IsNull || t == FunctionOperatorType.IsNullOrEmpty) return "Logical";
            if (t <= FunctionOperatorType.Remove || t == FunctionOperatorType.PadLeft || t == FunctionOperatorType.PadRight || t == FunctionOperatorType.StartsWith || t == FunctionOperatorType.EndsWith || t == FunctionOperatorType.Contains) return "String";
            return "Math";
        }
    }
}
