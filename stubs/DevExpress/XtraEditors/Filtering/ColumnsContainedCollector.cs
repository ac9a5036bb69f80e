// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;

namespace DevExpress.XtraEditors.Filtering
{
    /// <summary>Finds the columns (property operands) a filter criteria names.</summary>
    public static class ColumnsContainedCollector
    {
        /// <summary>Every property operand of the criteria, each name once.</summary>
        public static ICollection CollectColumns(CriteriaOperator criteria)
        {
            var result = new List<OperandProperty>();
            foreach (OperandProperty operand in Collect(criteria))
            {
                if (!result.Any(o => o.PropertyName == operand.PropertyName))
                {
                    result.Add(operand);
                }
            }
            return result;
        }

        private static IEnumerable<OperandProperty> Collect(CriteriaOperator op)
        {
            switch (op)
            {
                case OperandProperty p: return new[] { p };
                case BinaryOperator b: return Collect(b.LeftOperand).Concat(Collect(b.RightOperand));
                case UnaryOperator u: return Collect(u.Operand);
                case GroupOperator g: return g.Operands.SelectMany(Collect);
                case FunctionOperator f: return f.Operands.SelectMany(Collect);
                case InOperator i: return Collect(i.LeftOperand).Concat(i.Operands.SelectMany(Collect));
                case BetweenOperator bt: return Collect(bt.TestExpression).Concat(Collect(bt.BeginExpression)).Concat(Collect(bt.EndExpression));
                default: return Enumerable.Empty<OperandProperty>();
            }
        }
    }
}
