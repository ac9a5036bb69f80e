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

namespace DevExpress.DataAccess.Native.ExpressionEditor
{
    /// <summary>Checks an expression: it must parse, and each [column] must be one of the context's columns (when it has any).</summary>
    public class ExpressionEditorController
    {
        public event EventHandler<ExpressionValidatedEventArgs> ExpressionValidated;
        public List<string> Errors { get; } = new List<string>();

        public bool Validate(string expression, ExpressionEditorContext context)
        {
            Errors.Clear();
            try
            {
                var criteria = CriteriaOperator.Parse(expression);
                if (context != null && context.Columns.Count > 0)
                    foreach (var name in PropertyNames(criteria))
                        if (!context.Columns.Any(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)))
                            Errors.Add("The column '" + name + "' doesn't exist.");
            }
            catch (CriteriaParserException ex) { Errors.Add(ex.Message); }
            ExpressionValidated?.Invoke(this, new ExpressionValidatedEventArgs(expression, Errors.ToList()));
            return Errors.Count == 0;
        }

        private static IEnumerable<string> PropertyNames(CriteriaOperator op)
        {
            switch (op)
            {
                case null: yield break;
                case OperandProperty p: yield return p.PropertyName; break;
                case BinaryOperator b: foreach (var n in PropertyNames(b.LeftOperand).Concat(PropertyNames(b.RightOperand))) yield return n; break;
                case UnaryOperator u: foreach (var n in PropertyNames(u.Operand)) yield return n; break;
                case GroupOperator g: foreach (var n in g.Operands.SelectMany(PropertyNames)) yield return n; break;
                case FunctionOperator f: foreach (var n in f.Operands.SelectMany(PropertyNames)) yield return n; break;
                case InOperator i: foreach (var n in PropertyNames(i.LeftOperand).Concat(i.Operands.SelectMany(PropertyNames))) yield return n; break;
                case BetweenOperator bt: foreach (var n in PropertyNames(bt.TestExpression).Concat(PropertyNames(bt.BeginExpression)).Concat(PropertyNames(bt.EndExpression))) yield return n; break;
            }
        }
    }
}
