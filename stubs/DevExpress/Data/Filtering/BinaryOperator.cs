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
    /// <summary>A comparison or arithmetic: left op right.</summary>
    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator() { }
        public BinaryOperator(CriteriaOperator leftOperand, CriteriaOperator rightOperand, BinaryOperatorType type) { LeftOperand = leftOperand; RightOperand = rightOperand; OperatorType = type; }
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type) : this(new OperandProperty(propertyName), new OperandValue(value), type) { }
        public BinaryOperator(string propertyName, object value) : this(propertyName, value, BinaryOperatorType.Equal) { }
        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }
        /// <summary>
        /// Joins the operands with spaces and adds no brackets, so a nested operator of lower
        /// precedence prints as if it bound tighter: ([A] + 1) * 2 prints as [A] + 1 * 2.
        /// DevExpress brackets such operands in its text.
        /// </summary>
        public override string ToString() => LeftOperand + " " + Symbol(OperatorType) + " " + RightOperand;
        internal static string Symbol(BinaryOperatorType t)
        {
            switch (t)
            {
                case BinaryOperatorType.Equal: return "=";
                case BinaryOperatorType.NotEqual: return "<>";
                case BinaryOperatorType.Greater: return ">";
                case BinaryOperatorType.Less: return "<";
                case BinaryOperatorType.LessOrEqual: return "<=";
                case BinaryOperatorType.GreaterOrEqual: return ">=";
                case BinaryOperatorType.Like: return "Like";
                case BinaryOperatorType.BitwiseAnd: return "&";
                case BinaryOperatorType.BitwiseOr: return "|";
                case BinaryOperatorType.BitwiseXor: return "^";
                case BinaryOperatorType.Divide: return "/";
                case BinaryOperatorType.Modulo: return "%";
                case BinaryOperatorType.Multiply: return "*";
                case BinaryOperatorType.Plus: return "+";
                default: return "-";
            }
        }
    }
}
