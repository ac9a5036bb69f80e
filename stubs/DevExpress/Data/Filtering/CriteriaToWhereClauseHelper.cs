// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Globalization;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    /// <summary>Writes criteria as a filter expression of System.Data (DataTable.Select, DataView.RowFilter).</summary>
    public static class CriteriaToWhereClauseHelper
    {
        public static string GetDataSetWhere(CriteriaOperator criteria)
        {
            return ReferenceEquals(criteria, null) ? string.Empty : Write(criteria);
        }

        private static string Write(CriteriaOperator op)
        {
            switch (op)
            {
                case OperandProperty p:
                    return "[" + p.PropertyName.Replace("]", "\\]") + "]";
                case OperandValue v:
                    return Literal(v.Value);
                case GroupOperator g:
                    return g.Operands.Count == 0 ? "true" : string.Join(g.OperatorType == GroupOperatorType.And ? " AND " : " OR ", g.Operands.Select(o => "(" + Write(o) + ")"));
                case BinaryOperator b:
                    return Write(b.LeftOperand) + " " + Symbol(b.OperatorType) + " " + Write(b.RightOperand);
                case UnaryOperator u:
                    switch (u.OperatorType)
                    {
                        case UnaryOperatorType.Not: return "NOT (" + Write(u.Operand) + ")";
                        case UnaryOperatorType.IsNull: return Write(u.Operand) + " IS NULL";
                        case UnaryOperatorType.Minus: return "-(" + Write(u.Operand) + ")";
                        case UnaryOperatorType.Plus: return Write(u.Operand);
                    }
                    break;
                case InOperator i:
                    return Write(i.LeftOperand) + " IN (" + string.Join(", ", i.Operands.Select(Write)) + ")";
                case BetweenOperator bt:
                    return "(" + Write(bt.TestExpression) + " >= " + Write(bt.BeginExpression) + " AND " + Write(bt.TestExpression) + " <= " + Write(bt.EndExpression) + ")";
                case FunctionOperator f when f.OperatorType == FunctionOperatorType.IsNullOrEmpty:
                    return "(" + Write(f.Operands[0]) + " IS NULL OR " + Write(f.Operands[0]) + " = '')";
                case FunctionOperator f when f.OperatorType == FunctionOperatorType.IsNull && f.Operands.Count == 1:
                    return Write(f.Operands[0]) + " IS NULL";
                case FunctionOperator f when f.OperatorType == FunctionOperatorType.Len:
                    return "LEN(" + Write(f.Operands[0]) + ")";
                case FunctionOperator f when f.OperatorType == FunctionOperatorType.Trim:
                    return "TRIM(" + Write(f.Operands[0]) + ")";
            }

            throw new NotSupportedException("The criteria can't be written as a DataSet filter: " + op);
        }

        private static string Symbol(BinaryOperatorType type)
        {
            switch (type)
            {
                case BinaryOperatorType.Equal: return "=";
                case BinaryOperatorType.NotEqual: return "<>";
                case BinaryOperatorType.Greater: return ">";
                case BinaryOperatorType.Less: return "<";
                case BinaryOperatorType.LessOrEqual: return "<=";
                case BinaryOperatorType.GreaterOrEqual: return ">=";
                case BinaryOperatorType.Like: return "LIKE";
                case BinaryOperatorType.Plus: return "+";
                case BinaryOperatorType.Minus: return "-";
                case BinaryOperatorType.Multiply: return "*";
                case BinaryOperatorType.Divide: return "/";
                case BinaryOperatorType.Modulo: return "%";
                default: throw new NotSupportedException("The operator can't be written as a DataSet filter: " + type);
            }
        }

        private static string Literal(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return "NULL";
                case string s:
                    return "'" + s.Replace("'", "''") + "'";
                case bool b:
                    return b ? "true" : "false";
                case DateTime d:
                    return "#" + d.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
                case IFormattable f:
                    return f.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return "'" + value.ToString().Replace("'", "''") + "'";
            }
        }
    }
}
