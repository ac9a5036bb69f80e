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
    /// <summary>A function call: Len([Name]), Iif(a, b, c), or a registered custom function (its name is the first operand).</summary>
    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator() { }
        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands) : this(type, (IEnumerable<CriteriaOperator>)operands) { }
        public FunctionOperator(FunctionOperatorType type, IEnumerable<CriteriaOperator> operands) { OperatorType = type; Operands.AddRange(operands); }
        public FunctionOperator(string customFunctionName, params CriteriaOperator[] operands) : this(customFunctionName, (IEnumerable<CriteriaOperator>)operands) { }
        public FunctionOperator(string customFunctionName, IEnumerable<CriteriaOperator> operands) { OperatorType = FunctionOperatorType.Custom; Operands.Add(new ConstantValue(customFunctionName)); Operands.AddRange(operands); }
        public FunctionOperatorType OperatorType { get; set; }
        public CriteriaOperatorCollection Operands { get; } = new CriteriaOperatorCollection();
        public override string ToString()
        {
            if (OperatorType == FunctionOperatorType.Custom || OperatorType == FunctionOperatorType.CustomNonDeterministic)
                return Convert.ToString((Operands.FirstOrDefault() as OperandValue)?.Value) + "(" + string.Join(", ", Operands.Skip(1).Select(o => o.ToString())) + ")";
            return OperatorType + "(" + string.Join(", ", Operands.Select(o => o.ToString())) + ")";
        }
    }
}
