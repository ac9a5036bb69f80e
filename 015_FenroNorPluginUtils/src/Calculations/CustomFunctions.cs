/*
 * Adds extra functions to the DevExpress criteria language, so expressions in the expression
 * editor can call functions such as PTFormat or PTSwitchCase by name. The static CustomFunctions
 * class creates one instance of each function class and adds it to the process-wide
 * CriteriaOperator registry, or removes it again, and turns the editor's rich documentation off
 * while the functions are registered. Each function class implements
 * ICustomFunctionOperatorBrowsable. It reports its name, allowed operand counts and types, and
 * result type, then computes a value in Evaluate. Its help text is built from a format line and a
 * description taken from the resource strings.
 */
using System;
using System.Linq;
using FenroNor.PlantToolResources.Resources;
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.Data.Filtering;

namespace FenroNor.PluginUtils.Calculations
{
    public static class CustomFunctions
    {
        /// <summary>
        /// Hold the instances created during registration, so that unregistration can pass the same
        /// objects back to UnregisterCustomFunction. A field is set back to null only after its
        /// removal succeeds.
        /// </summary>
        private static ICustomFunctionOperatorBrowsable _longestStringFunction;
        private static ICustomFunctionOperatorBrowsable _switchCaseFunction;
        private static ICustomFunctionOperatorBrowsable _switchConditionFunction;
        private static ICustomFunctionOperatorBrowsable _formatFunction;
        private static ICustomFunctionOperatorBrowsable _formatDoubleFunction;
        private static ICustomFunctionOperatorBrowsable _createGuidFunction;
        private static ICustomFunctionOperatorBrowsable _getScriptParameterFunction;
        private static ICustomFunctionOperatorBrowsable _getAllScriptParametersFunction;
        private static ICustomFunctionOperatorBrowsable _nominalDiameterOperatorFunction;
        private static ICustomFunctionOperatorBrowsable _getScriptParameterNumberFunction;

        /// <summary>
        /// Switches between registering and unregistering with one flag, which suits a caller that
        /// reflects an on/off setting.
        /// </summary>
        public static void RegisterCustomFunctions(bool enable)
        {
            if (enable)
            {
                RegisterCustomFunctions();
            }
            else
            {
                UnRegisterCustomFunctions();
            }
        }

        /// <summary>
        /// Each function is looked up by name before it is added, so calling this twice, or finding
        /// the name already in the global registry, does not register a second function under the
        /// same name. Every function is handled in the same three steps: create the instance, check
        /// the name, register it.
        /// </summary>
        public static void RegisterCustomFunctions()
        {
            // Rich documentation is switched off while the functions are registered.
            // UnRegisterCustomFunctions turns it back on.
            ExpressionEditorContext.UseRichDocumentation = false;
            _longestStringFunction = new PTLongestStringFunction();
            if (CriteriaOperator.GetCustomFunction(_longestStringFunction.Name) == null)
            {
                CriteriaOperator.RegisterCustomFunction(_longestStringFunction);
            }
            _switchCaseFunction = new PTSwitchCaseFunction();
            if (CriteriaOperator.GetCustomFunction(_switchCaseFunction.Name) == null)
            {
                CriteriaOperator.RegisterCustomFunction(_switchCaseFunction);
            }
            _switchConditionFunction = new PTSwitchConditionFunction();
            if (CriteriaOperator.GetCustomFunction(_switchConditionFunction.Name) == null)
            {
                CriteriaOperator.RegisterCustomFunction(_switchConditionFunction);
            }

            _formatFunction = new PTFormatFunction();
            if (CriteriaOperator.GetCustomFunction(_formatFunction.Name) == null)
            {
                CriteriaOperator.RegisterCustomFunction(_formatFunction);
            }

            _formatDoubleFunction = new PTFormatDoubleFunction();
            if (CriteriaOperator.GetCustomFunction(_formatDoubleFunction.Name) == null)
            {
                CriteriaOperator.RegisterCustomFunction(_formatDoubleFunction);
            }

            _createGuidFunction = new PTCreateGUIDFunction();
            if (CriteriaOperator.GetCustomFunction(_createGuidFunction.Name) == null)
            {
                CriteriaOperator.RegisterCustomFunction(_createGuidFunction);
            }

            _getScriptParameterFunction = new PTGetScriptParameterFunction();
            if (CriteriaOperator.GetCustomFunction(_getScriptParameterFunction.Name) == null)
            {
                CriteriaOperator.RegisterCustomFunction(_getScriptParameterFunction);
            }

            _getAllScriptParametersFunction = new PTGetAllScriptParametersFunction();
            if (CriteriaOperator.GetCustomFunction(_getAllScriptParametersFunction.Name) == null)
            {
                CriteriaOperator.RegisterCustomFunction(_getAllScriptParametersFunction);
            }

            _getScriptParameterNumberFunction = new PTGetScriptParameterNumberFunction();
            if (CriteriaOperator.GetCustomFunction(_getScriptParameterNumberFunction.Name) == null)
            {
                CriteriaOperator.RegisterCustomFunction(_getScriptParameterNumberFunction);
            }

            _nominalDiameterOperatorFunction = new PTNominalDiameterOperatorFunction();
            if (CriteriaOperator.GetCustomFunction(_nominalDiameterOperatorFunction.Name) == null)
            {
                CriteriaOperator.RegisterCustomFunction(_nominalDiameterOperatorFunction);
            }
        }

        /// <summary>
        /// Works through the same functions in the same way. It skips a field that is null, skips a
        /// name the registry no longer knows, and clears the field only when
        /// UnregisterCustomFunction returns true. A failed removal therefore keeps the reference
        /// for a later attempt.
        /// </summary>
        public static void UnRegisterCustomFunctions()
        {
            if (_longestStringFunction != null)
            {
                if (CriteriaOperator.GetCustomFunction(_longestStringFunction.Name) != null)
                {
                    if (CriteriaOperator.UnregisterCustomFunction(_longestStringFunction))
                    {
                        _longestStringFunction = null;
                    }
                }
            }
            if (_switchCaseFunction != null)
            {
                if (CriteriaOperator.GetCustomFunction(_switchCaseFunction.Name) != null)
                {
                    if (CriteriaOperator.UnregisterCustomFunction(_switchCaseFunction))
                    {
                        _switchCaseFunction = null;
                    }
                }
            }
            if (_switchConditionFunction != null)
            {
                if (CriteriaOperator.GetCustomFunction(_switchConditionFunction.Name) != null)
                {
                    if (CriteriaOperator.UnregisterCustomFunction(_switchConditionFunction))
                    {
                        _switchConditionFunction = null;
                    }
                }
            }
            if (_formatFunction != null)
            {
                if (CriteriaOperator.GetCustomFunction(_formatFunction.Name) != null)
                {
                    if (CriteriaOperator.UnregisterCustomFunction(_formatFunction))
                    {
                        _formatFunction = null;
                    }
                }
            }
            if (_formatDoubleFunction != null)
            {
                if (CriteriaOperator.GetCustomFunction(_formatDoubleFunction.Name) != null)
                {
                    if (CriteriaOperator.UnregisterCustomFunction(_formatDoubleFunction))
                    {
                        _formatDoubleFunction = null;
                    }
                }
            }
            if (_createGuidFunction != null)
            {
                if (CriteriaOperator.GetCustomFunction(_createGuidFunction.Name) != null)
                {
                    if (CriteriaOperator.UnregisterCustomFunction(_createGuidFunction))
                    {
                        _createGuidFunction = null;
                    }
                }
            }
            if (_getScriptParameterFunction != null)
            {
                if (CriteriaOperator.GetCustomFunction(_getScriptParameterFunction.Name) != null)
                {
                    if (CriteriaOperator.UnregisterCustomFunction(_getScriptParameterFunction))
                    {
                        _getScriptParameterFunction = null;
                    }
                }
            }

            if (_getAllScriptParametersFunction != null)
            {
                if (CriteriaOperator.GetCustomFunction(_getAllScriptParametersFunction.Name) != null)
                {
                    if (CriteriaOperator.UnregisterCustomFunction(_getAllScriptParametersFunction))
                    {
                        _getAllScriptParametersFunction = null;
                    }
                }
            }
            if (_getScriptParameterNumberFunction !=null)
            { if
                (CriteriaOperator.GetCustomFunction(_getScriptParameterNumberFunction.Name)!=null)
                {
                    if(CriteriaOperator.UnregisterCustomFunction(_getScriptParameterNumberFunction))
                { _getScriptParameterNumberFunction = null; }
                }
                    }
            if(_nominalDiameterOperatorFunction != null)
            {
                if (CriteriaOperator.GetCustomFunction(_nominalDiameterOperatorFunction.Name) != null)
                {
                    if (CriteriaOperator.UnregisterCustomFunction(_nominalDiameterOperatorFunction))
                    { _nominalDiameterOperatorFunction = null; }
                }
            }

            // Restores the editor setting that registration turned off. This runs even if some of
            // the removals above failed.
            ExpressionEditorContext.UseRichDocumentation = true;


        }
    }

    /// <summary>
    /// Takes no operands and returns a new random GUID as text on every evaluation. Two calls in
    /// the same expression give different values.
    /// </summary>
    public class PTCreateGUIDFunction : ICustomFunctionOperatorBrowsable
    {
        public System.Type ResultType(params Type[] operands)
        {
            return typeof(string);
        }
        public object Evaluate(params object[] operands)
        {
            // Guid.ToString() with no format gives the hyphenated 32-hex-digit form, 36 characters
            // long.
            return Guid.NewGuid().ToString();
        }
        public string Name => "PTCreateGUID";
        public bool IsValidOperandCount(int count)
        {
            return count == 0;
        }
        /// <summary>
        /// No operand is ever accepted, so the type check has nothing to reject.
        /// </summary>
        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            return true;
        }
        public int MinOperandCount => 0;
        public int MaxOperandCount => 0;

        public string Description
        {
            get
            {
                // The help text is the resource format line, then a line break, then the resource
                // description.
                return PlantToolsResources.CustomFunction_PTCreateGUID_Format + Environment.NewLine + PlantToolsResources.CustomFunction_PTCreateGUID_Description;
            }
        }

        public FunctionCategory Category
        {
            get
            {
                return FunctionCategory.Text;
            }
        }
    }

    /// <summary>
    /// Formats a number with a fixed count of decimal places and returns the result as text. It
    /// takes exactly two operands, the value and the number of decimals.
    /// </summary>
    public class PTFormatDoubleFunction : ICustomFunctionOperatorBrowsable
    {
        public System.Type ResultType(params Type[] operands)
        {
            return typeof(string);
        }
        public object Evaluate(params object[] operands)
        {
            // A null array or a count other than two gives null instead of a string.
            if (operands == null || operands.Length != 2)
            { return null; }

            // Both operands are turned into text and parsed again, so a number or a numeric string
            // works. double.Parse and int.Parse throw a FormatException on text they cannot parse,
            // and they use the current culture.
            double doub = double.Parse(operands[0].ToString());
            int args = int.Parse(operands[1].ToString());

            // Builds a custom .NET format string: "0." followed by one "0" for each requested
            // decimal. For example, 3.14159 with 2 gives the format "0.00" and the result "3.14",
            // with the current culture's decimal separator.
            string frmt = "0.";
            // The i < 100 bound stops adding zeros after 100, however large the count is. A zero
            // or negative count adds no zeros.
            for (int i = 0; i < args && i < 100; i++)
            { frmt += "0"; }

            return doub.ToString(frmt);
        }
        public string Name => "PTFormatDouble";
        public bool IsValidOperandCount(int count)
        {
            return count == 2;
        }
        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            return true;
        }

        public int MinOperandCount => 2;
        public int MaxOperandCount => 2;

        public string Description
        {
            get
            {
                return PlantToolsResources.CustomFunction_PTFormatDouble_Format + Environment.NewLine + PlantToolsResources.CustomFunction_PTFormatDouble_Description;
            }
        }

        public FunctionCategory Category
        {
            get
            {
                return FunctionCategory.Text;
            }
        }
    }

    /// <summary>
    /// Wraps string.Format. The first operand is the composite format string, and every later
    /// operand fills a placeholder in order.
    /// </summary>
    public class PTFormatFunction : ICustomFunctionOperatorBrowsable
    {
        public System.Type ResultType(params Type[] operands)
        {
            return typeof(string);
        }
        public object Evaluate(params object[] operands)
        {
            // Needs at least a format and one argument, and the format operand must not be null.
            // Otherwise the result is null.
            if (operands == null || operands.Length < 2 || operands[0] == null)
            { return null; }

            // Moves the operands after the format into their own array, shifted down by one,
            // because string.Format takes the arguments apart from the format. For example,
            // ("{0}-{1}", "A", 5) gives the arguments ["A", 5] and the result "A-5".
            object[] formatargs = new Object[operands.Length - 1];
            for (int i = 1; i < operands.Length; i++)
            { formatargs[i - 1] = operands[i]; }

            string frmt = operands[0].ToString();
            // A format that converts to an empty string also gives null, not an empty result.
            if (string.IsNullOrEmpty(frmt))
            { return null; }

            // string.Format throws a FormatException when a placeholder index is higher than the
            // number of arguments given.
            return string.Format(frmt, formatargs);
        }
        public string Name => "PTFormat";
        public bool IsValidOperandCount(int count)
        {
            return count >= 2;
        }
        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            return true;
        }

        public int MinOperandCount => 2;
        /// <summary>
        /// -1 marks no upper limit, which matches IsValidOperandCount, whose only bound is the
        /// lower one.
        /// </summary>
        public int MaxOperandCount => -1;

        public string Description
        {
            get
            {
                return PlantToolsResources.CustomFunction_PTFormat_Format + Environment.NewLine + PlantToolsResources.CustomFunction_PTFormat_Description;
            }
        }

        public FunctionCategory Category
        {
            get
            {
                return FunctionCategory.Text;
            }
        }
    }

    /// <summary>
    /// Returns the text form of the longest operand, ignoring null operands.
    /// </summary>
    public class PTLongestStringFunction : ICustomFunctionOperatorBrowsable
    {
        /// <summary>
        /// The result is declared as the type of the first operand. Evaluate, however, always
        /// returns a string or null.
        /// </summary>
        public System.Type ResultType(params Type[] operands)
        {
            if (operands == null)
            { return typeof(string); }

            return operands.First();
        }
        public object Evaluate(params object[] operands)
        {
            if (operands == null || operands.Length == 0)
            { return null; }

            // The first operand is the starting candidate, and it may be null. The loop replaces a
            // null candidate with the first non-null value it finds.
            string value = operands[0] != null ? operands[0].ToString() : null;
            for (int i = 1; i < operands.Length; i++)
            {
                string val = operands[i] != null ? operands[i].ToString() : null;
                if (val != null)
                {
                    if (value == null)
                    { value = val; }
                    else if (val.Length > value.Length)
                    { value = val; }
                }
            }

            // This is null only when every operand is null.
            return value;
        }
        public string Name => "PTLongestString";
        public bool IsValidOperandCount(int count)
        {
            return count > 0;
        }
        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            return true;
        }

        public int MinOperandCount => 1;
        public int MaxOperandCount => -1;

        public string Description
        {
            get
            {
                return PlantToolsResources.CustomFunction_PTLongestString_Format + Environment.NewLine + PlantToolsResources.CustomFunction_PTLongestString_Description;
            }
        }

        public FunctionCategory Category
        {
            get
            {
                return FunctionCategory.Text;
            }
        }
    }

    /// <summary>
    /// Compares two nominal diameters with an operator given as text and returns a boolean. The
    /// operands are the left value, the operator such as "&gt;=", and the right value.
    /// </summary>
    public class PTNominalDiameterOperatorFunction : ICustomFunctionOperatorBrowsable
    {
        private const int OperandCount = 3;

        private static log4net.ILog Log { get => PlantToolLogger.LogHelper.Log(); }
        public System.Type ResultType(params Type[] operands)
        {
            for (var i = 0; i < operands.Length; i++)
            {
            }
            return typeof(bool);
        }

        public object Evaluate(params object[] operands)
        {

            // The default result is false. It is also what comes back for too few operands, a
            // blank side or an operator the switch does not know.
            object result = false;
            if (operands == null || operands.Length < MinOperandCount)
            { return result; }


            // Only the text form of the sides is used, so a side given as a double is also read
            // through its display string.
            var scale1 = operands[0] ?.ToString();
            var scale2 = operands[2] ?.ToString();

            // A blank or whitespace-only side stops the comparison before any parsing.
            if (string.IsNullOrWhiteSpace(scale1) ||string.IsNullOrWhiteSpace(scale2))
            {
                return result;
            }

            // Both sides are parsed with the parts repository's NominalDiameter.FromDisplayString.
            // The comparison uses only their numeric Value once the units match.
            Autodesk.ProcessPower.PartsRepository.NominalDiameter ND1= Autodesk.ProcessPower.PartsRepository.NominalDiameter.FromDisplayString(null, scale1);
            Autodesk.ProcessPower.PartsRepository.NominalDiameter ND2 = Autodesk.ProcessPower.PartsRepository.NominalDiameter.FromDisplayString(null, scale2);
            // units must be the same to compare so convert if needed
            if (ND1.EUnits != ND2.EUnits)
            {
                // Only the right side is converted, so the comparison runs in the left side's
                // units.
                ND2 = ND2.GetAlternativeND(null);
            }
            double value1 = ND1.Value;
            double value2 = ND2.Value;
            // Every space is removed from the operator before matching, so "> =" is read as ">=".
            // The cast needs the middle operand to be a string.
            switch (((string)operands[1]).Trim().Replace(" ", string.Empty))
            {
                // The doubles are compared exactly. Equality holds only when the two values, after
                // any conversion, are the same.
                case "==":
                    result = value1 == value2;
                    break;
                case "!=":
                    result = value1 != value2;
                    break;
                case ">":
                    result = value1 > value2;
                    break;
                case "<":
                    result = value1 < value2;
                    break;
                case ">=":
                    result = value1 >= value2;
                    break;
                case "<=":
                    result = value1 <= value2;
                    break;
            }

            return result;
        }

        public string Name
        {
            get { return "PTNominalDiameterOperator"; }
        }

        public bool IsValidOperandCount(int count)
        {
            return count == OperandCount;
        }

        /// <summary>
        /// Index 0 and index 2 accept a string or a double, and index 1 accepts only a string. Any
        /// other index is rejected, which agrees with the fixed count of three.
        /// </summary>
        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            var result = false;
            switch (operandIndex)
            {
                case 0:
                case 2:
                    if (type == typeof(string) || type == typeof(double))
                    {
                        result = true;
                    }
                    break;
                case 1:
                    if (type == typeof(string))
                    {
                        result = true;
                    }
                    break;
            }

            return result;
        }

        public int MinOperandCount { get { return OperandCount; } }
        public int MaxOperandCount { get { return OperandCount; } }

        public string Description
        {
            get
            {
                // This description puts a blank line between the format line and the description,
                // where the other functions use a single line break.
                return PlantToolsResources.CustomFunction_PTNominalDiameterOperator_Format
                    + Environment.NewLine + Environment.NewLine + PlantToolsResources.CustomFunction_PTNominalDiameterOperator_Description;
            }
        }

        public FunctionCategory Category { get { return FunctionCategory.Logical; } }

    }

    /// <summary>
    /// Works like a switch statement. The first operand is the value to test, then come pairs of
    /// case value and result, and the last operand is the default. An even count of at least two is
    /// required.
    /// </summary>
    public class PTSwitchCaseFunction : ICustomFunctionOperatorBrowsable
    {
        /// <summary>
        /// The result is declared as the type of the tested value, that is, the first operand.
        /// </summary>
        public System.Type ResultType(params Type[] operands)
        {
            if (operands == null)
            { return typeof(string); }

            return operands.First();
        }
        public object Evaluate(params object[] operands)
        {
            if (operands == null || operands.Length < MinOperandCount)
            { return null; }

            object source = operands[0];
            // Walks the pairs starting at index 1 and stops before the default. For example, with
            // ("B", "A", 1, "B", 2, 0), index 1 does not match, index 3 does, and the result is 2.
            // With only two operands the loop does not run, and the second operand is returned as
            // the default.
            for (int i = 1; i < operands.Length - 1; i += 2)
            {
                if (AreEqual(source, operands[i]))
                { return operands[i + 1]; }
            }

            // When no case matches, the last operand is returned.
            return operands[operands.Length - 1];
        }
        public string Name => "PTSwitchCase";
        public bool IsValidOperandCount(int count)
        {
            // The count must be even: the tested value plus the default makes two, and each case
            // adds two more.
            return count > 1 && ((count % 2) == 0);
        }
        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            return true;
        }

        public int MinOperandCount => 2;
        public int MaxOperandCount => -1;

        public string Description
        {
            get
            {
                return PlantToolsResources.CustomFunction_PTSwitchCase_Format + Environment.NewLine + PlantToolsResources.CustomFunction_PTSwitchCase_Description;
            }
        }

        public FunctionCategory Category
        {
            get
            {
                return FunctionCategory.Logical;
            }
        }

        /// <summary>
        /// A loose equality test. It tries reference equality, then Equals in both directions, and
        /// then the special cases below.
        /// </summary>
        private bool AreEqual(object val1, object val2)
        {
            if (val1 == val2)
            { return true; }

            if (val1 != null && val1.Equals(val2))
            { return true; }

            if (val2 != null && val2.Equals(val1))
            { return true; }

            // A null or DBNull value is treated as equal to false, in either position, so a
            // missing value can select a false case.
            if (val1 is System.DBNull || val1 == null)
            {
                if (val2 is bool && ((bool)val2) == false)
                { return true; }
            }

            if (val2 is System.DBNull || val2 == null)
            {
                if (val1 is bool && ((bool)val1) == false)
                { return true; }
            }

            // DBNull is also treated as equal to a null or empty string.
            if (val1 is System.DBNull && val2 is string && string.IsNullOrEmpty((string)val2))
            { return true; }
            if (val2 is System.DBNull && val1 is string && string.IsNullOrEmpty((string)val1))
            { return true; }

            // As a last step the text forms are compared, so the int 5 and the string "5" match.
            // Culture-dependent ToString output decides numbers with decimals.
            if (val1 != null && val2 != null && val1.ToString() == val2.ToString())
            { return true; }

            return false;
        }
    }

    /// <summary>
    /// Works like a chain of if/else if. The operands are pairs of a boolean condition and its
    /// result, and a final operand is the default. The first true condition decides the result,
    /// which needs an odd count of at least three.
    /// </summary>
    public class PTSwitchConditionFunction : ICustomFunctionOperatorBrowsable
    {
        /// <summary>
        /// The result is declared as the type of the default, the last operand.
        /// </summary>
        public System.Type ResultType(params Type[] operands)
        {
            if (operands == null)
            { return typeof(string); }

            return operands.Last();
        }
        public object Evaluate(params object[] operands)
        {
            if (operands == null || operands.Length < MinOperandCount)
            { return null; }

            // Steps through the conditions at even indices, stopping before the default. For
            // example, (false, "a", true, "b", "c") skips index 0, finds true at index 2, and
            // returns "b".
            for (int i = 0; i < operands.Length - 1; i += 2)
            {
                // Only a real boolean true counts. A non-boolean condition, such as the string
                // "true", is passed over. For an odd count, the i + 1 bound always holds inside
                // this loop.
                if (operands[i] is bool && ((bool)operands[i]) == true && i + 1 < operands.Length - 1)
                { return operands[i + 1]; }
            }

            // When no condition is true, the last operand is returned as the default.
            return operands[operands.Length - 1];
        }
        public string Name => "PTSwitchCondition";
        public bool IsValidOperandCount(int count)
        {
            return count > 1 && ((count % 2) != 0);
        }
        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            // Value positions (odd indices) and the final default accept any type, and every other
            // position must be a boolean. For five operands, indices 0 and 2 must be bool, while
            // 1, 3 and 4 are free.
            return (operandIndex % 2) != 0 || operandIndex >= operandCount - 1 || type == typeof(bool);
        }

        public int MinOperandCount => 3;
        public int MaxOperandCount => -1;

        public string Description
        {
            get
            {
                return PlantToolsResources.CustomFunction_PTSwitchCondition_Format + Environment.NewLine + PlantToolsResources.CustomFunction_PTSwitchCondition_Description;
            }
        }

        public FunctionCategory Category
        {
            get
            {
                return FunctionCategory.Logical;
            }
        }
    }
}
