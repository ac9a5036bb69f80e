/*
 * Exposes PTGetAllScriptParameters() as a DevExpress expression function with no operands. It
 * returns the dimensions string for the row held in the static RowId, and an empty string when
 * retrieving it throws.
 */
using FenroNor.PlantToolResources.Resources;
using System;
using DevExpress.Data.Filtering;
using FenroNor.AcPlant;

namespace FenroNor.PluginUtils.Calculations
{
    public class PTGetAllScriptParametersFunction : ICustomFunctionOperatorBrowsable
    {
        public const string ExpressionName = "PTGetAllScriptParameters";

        /// <summary>
        /// Static, so it is shared by every instance and every expression, and must be set to the
        /// current row before evaluation.
        /// </summary>
        public static int RowId { get; set; }

        public Type ResultType(params Type[] operands)
        {
            return typeof(string);
        }

        public object Evaluate(params object[] operands)
        {
            try
            {
                return Utils.GetDimensionsString(PTGetAllScriptParametersFunction.RowId);
            }
            catch (Exception)
            {
                // Any failure, for example an unknown row, is turned into an empty string rather
                // than an expression error.
                return "";
            }
        }

        public string Name
        {
            get { return ExpressionName; }
        }

        public bool IsValidOperandCount(int count)
        {
            // Only the zero-operand form is accepted, matching MinOperandCount and
            // MaxOperandCount.
            return count == 0;
        }

        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            return true;
        }

        public int MinOperandCount
        {
            get { return 0; }
        }

        public int MaxOperandCount
        {
            get { return 0; }
        }

        public string Description
        {
            get
            {
                return PlantToolsResources.CustomFunctions_PTGetAllScriptParameters_Description;
            }
        }

        public FunctionCategory Category
        {
            get { return FunctionCategory.Generic; }
        }
    }
}
