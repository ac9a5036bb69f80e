/*
 * Exposes PTGetScriptParameterNumber(name[, default]) as a DevExpress expression function
 * returning a double. It fetches the text through PTGetScriptParameterFunction, which reads that
 * class's static RowId, and converts it to a number. When the parameter is absent or not numeric,
 * it falls back to the optional default, which is itself 0 if omitted or not numeric.
 */
using FenroNor.PlantToolResources.Resources;
using System;
using System.Globalization;
using DevExpress.Data.Filtering;

namespace FenroNor.PluginUtils.Calculations
{
    public class PTGetScriptParameterNumberFunction : ICustomFunctionOperatorBrowsable
    {
        public const string ExpressionName = "PTGetScriptParameterNumber";

        public Type ResultType(params Type[] operands)
        {
            return typeof(double);
        }

        public object Evaluate(params object[] operands)
        {
            double defaultValue = 0;
            if (operands != null && operands.Length > 1)
            {
                // The default is converted with a fallback of 0, so
                // PTGetScriptParameterNumber("W", 'abc') uses 0 as its default.
                defaultValue = ToNumber(operands[1], 0);
            }

            if (operands == null || operands.Length == 0)
            {
                return defaultValue;
            }

            // A new instance is used only for its lookup. The row still comes from
            // PTGetScriptParameterFunction.RowId. Example: with "W=20",
            // PTGetScriptParameterNumber("W", 5) gives 20.0, and PTGetScriptParameterNumber("H",
            // 5) gives 5.0 because the lookup returns "".
            object value = new PTGetScriptParameterFunction().Evaluate(new object[] { operands[0] });
            return ToNumber(value, defaultValue);
        }

        /// <summary>
        /// Doubles and ints are returned directly. Every other type, including long and decimal,
        /// goes through ToString() and parsing.
        /// </summary>
        private static double ToNumber(object value, double defaultValue)
        {
            if (value == null || value == DBNull.Value)
            {
                return defaultValue;
            }

            if (value is double)
            {
                return (double)value;
            }

            if (value is int)
            {
                return (int)value;
            }

            string text = value.ToString().Trim();
            if (string.IsNullOrEmpty(text))
            {
                return defaultValue;
            }

            double parsed;
            // Parsing tries the current culture first, then the invariant culture. Example: under
            // a culture whose decimal separator is a comma, "2.5" fails the first parse
            // (NumberStyles.Float allows no group separators) and succeeds as 2.5 in the second.
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed) ||
                double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            {
                return parsed;
            }

            return defaultValue;
        }

        public string Name
        {
            get { return ExpressionName; }
        }

        public bool IsValidOperandCount(int count)
        {
            return count == 1 || count == 2;
        }

        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            return true;
        }

        public int MinOperandCount
        {
            get { return 1; }
        }

        public int MaxOperandCount
        {
            get { return 2; }
        }

        public string Description
        {
            get
            {
                return PlantToolsResources.CustomFunction_PTGetScriptParameterNumber_Format +
                    Environment.NewLine +
                    PlantToolsResources.CustomFunctions_PTGetScriptParameterNumber_Description;
            }
        }

        public FunctionCategory Category
        {
            get { return FunctionCategory.Generic; }
        }
    }
}
