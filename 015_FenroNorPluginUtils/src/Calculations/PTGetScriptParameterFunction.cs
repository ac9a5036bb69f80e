/*
 * Exposes PTGetScriptParameter(name) as a DevExpress expression function. It returns the value of
 * one "name=value" entry from the comma-separated dimensions string of the row in the static
 * RowId. A missing operand, a missing entry or any exception yields an empty string.
 */
using FenroNor.PlantToolResources.Resources;
using System;
using DevExpress.Data.Filtering;
using FenroNor.AcPlant;

namespace FenroNor.PluginUtils.Calculations
{
    public class PTGetScriptParameterFunction : ICustomFunctionOperatorBrowsable
    {
        public const string ExpressionName = "PTGetScriptParameter";

        /// <summary>
        /// Static and shared across all instances. PTGetScriptParameterNumberFunction reads it too.
        /// </summary>
        public static int RowId { get; set; }

        public Type ResultType(params Type[] operands)
        {
            return typeof(string);
        }

        public object Evaluate(params object[] operands)
        {
            if (operands == null || operands.Length == 0)
            {
                return "";
            }

            try
            {
                string dims = Utils.GetDimensionsString(PTGetScriptParameterFunction.RowId);
                if (!string.IsNullOrEmpty(dims))
                {
                    // Entries are not trimmed, and the prefix check is case-sensitive. Example:
                    // with "L=100,W=20" and operand "W", the second entry matches and "20" is
                    // returned. With "L=100, W=20", the entry " W=20" would not match.
                    foreach (string s in dims.Split(','))
                    {
                        if (s.StartsWith(string.Format("{0}=", operands[0])))
                        {
                            // Removes every occurrence of "name=" in the entry, not only the
                            // leading one.
                            return s.Replace(string.Format("{0}=", operands[0]), "");
                        }
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }

            return "";
        }

        public string Name
        {
            get { return ExpressionName; }
        }

        public bool IsValidOperandCount(int count)
        {
            return count == 1;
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
            get { return 1; }
        }

        public string Description
        {
            get { return PlantToolsResources.CustomFunctions_PTGetScriptParameter_Description; }
        }

        public FunctionCategory Category
        {
            get { return FunctionCategory.Generic; }
        }
    }
}
