/*
 * Evaluates one configured calculation expression against a plant object whose properties come
 * from a class definition plus extra, drawing and project properties. The constructor registers
 * every property on a PlantObjectDescriptor and then compiles the expression over that property
 * set. Evaluate binds the caller's property accessor to the descriptor before each run. If a run
 * throws, Evaluate either swallows exception types the expression itself lists as ignorable or
 * records diagnostic text and rethrows. GetUsedPropertiesValuesText renders the values of the
 * properties referenced in the expression as "[name] = value" pairs.
 */
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Enums;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.ComponentModel;

using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;

using DevExpress.Data.Filtering.Helpers;


namespace FenroNor.PluginUtils.Calculations
{
    /// <summary>
    /// Builds on the DevExpressUtils evaluator of the same name, which supplies ExceptionMessage,
    /// ExceptionsToIgnoreCheck, ExceptionsToIgnoreCheckKey and
    /// GetCategorizedPropertiesInExpression.
    /// </summary>
    public class CalculatedExpressionEvaluator : DevExpressUtils.CalculatedExpressionEvaluator
    {
        #region Private Fields

        /// <summary>
        /// Compiled once in the constructor and reused for every Evaluate call.
        /// </summary>
        private readonly ExpressionEvaluator _evaluator;
        /// <summary>
        /// Shared state between calls: it carries both the property definitions and the accessor
        /// that supplies values for the current object.
        /// </summary>
        private readonly PlantObjectDescriptor _plantObject;
        private readonly string _expression;

        private static log4net.ILog Log
        {
            get
            {
                return PlantToolLogger.LogHelper.Log();
            }
        }

        #endregion
        /// <summary>
        /// Properties are added in this order: enum extras first, then drawing properties, then
        /// project properties. All of them must be added before the ExpressionEvaluator is created,
        /// because the evaluator takes the property set as it is at that moment.
        /// </summary>
        public CalculatedExpressionEvaluator(
            IClassDefinition clsDef,
            List<CategorizedProperty> drawingProperties,
            List<CategorizedProperty> projectProperties,
            string expression)
            : base(expression)
        {
            _plantObject = new PlantObjectDescriptor(clsDef);
            _expression = expression;

            // Each value of the ExtraProperties enum becomes a property, using that value's name,
            // display name and data type.
            foreach (PlantProjectConfig.Configs.CalculationConfig.Enums.ExtraProperties prop in Enum.GetValues(typeof(PlantProjectConfig.Configs.CalculationConfig.Enums.ExtraProperties)))
            {
                _plantObject.AddProperty(
                    prop.Name(true),
                    prop.DisplayName(),
                    prop.DataType());
            }

            foreach (var property in drawingProperties)
            {
                _plantObject.AddProperty(
                    property.QualifiedName,
                    property.QualifiedDisplayName,
                    property.DataType);
            }

            foreach (var property in projectProperties)
            {
                _plantObject.AddProperty(
                    property.QualifiedName,
                    property.QualifiedDisplayName,
                    property.DataType);
            }

            // Any property added to _plantObject after this line is not known to the compiled
            // evaluator.
            _evaluator = new ExpressionEvaluator(_plantObject.GetProperties(), expression);
        }

        /// <summary>
        /// Do not use base.Evaluate because cannot return values as they are (int will be double, etc).
        /// </summary>
        public object Evaluate(IPropertyAccessor propAccessor, bool nullConvert = false)
        {
            // Stays null unless the evaluator returns. That is why the ignored-exception path
            // returns null.
            object value = null;
            try
            {
                // NullConvert is applied only for this call; the finally block always resets it to
                // false.
                propAccessor.NullConvert = nullConvert;
                // The descriptor reads property values through this accessor, so it has to be
                // bound before evaluation.
                _plantObject.SetCurrentPropertyAccessor(propAccessor);
                // Clearing both messages keeps text from an earlier failed call from surviving a
                // successful one.
                ExceptionMessage = null;
                ExceptionMessageProperties = null;
                value = _evaluator.Evaluate(_plantObject);
                return value;
            }
            catch (Exception exc)
            {
                string excTypeFullName = exc.GetType().FullName;

                // Example: "System.DivideByZeroException: Attempted to divide by zero." This text
                // stays set even when the exception is ignored below.
                ExceptionMessage = excTypeFullName + ": " + exc.Message;

                string exceptionsToIgnore = null;
                // Walks every match of the base class's ExceptionsToIgnoreCheck pattern in the
                // expression text. The named group of each match holds a comma-separated list of
                // full exception type names.
                for (Match match = ExceptionsToIgnoreCheck.Match(_expression); match.Success; match = match.NextMatch())
                {
                    Group groupException = match.Groups[ExceptionsToIgnoreCheckKey];
                    if (groupException.Success)
                    {
                        exceptionsToIgnore = groupException.Value;
                        if (!string.IsNullOrEmpty(exceptionsToIgnore))
                        {
                            foreach (string exception in exceptionsToIgnore.Split(','))
                            {
                                // Each name is trimmed and compared case-insensitively with the
                                // full type name. For example, " system.dividebyzeroexception"
                                // matches System.DivideByZeroException.
                                if (exception.Trim().Equals(excTypeFullName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // The exception is swallowed and the result is null.
                                    return value;
                                }
                            }
                        }
                    }
                }

                {
                    // Builds a diagnostic block for the caller: the expression, then one line per
                    // referenced property giving its value and declared type.
                    ExceptionMessageProperties = "\n" + "Expression" + ":\n" + "   " + _expression;
                    List<string> categorizedPropertiesInExpression = GetCategorizedPropertiesInExpression(_expression);
                    if (categorizedPropertiesInExpression != null && categorizedPropertiesInExpression.Count > 0)
                    {
                        ExceptionMessageProperties += "\n" + "Properties" + ":";
                        foreach (string propName in categorizedPropertiesInExpression)
                        {
                            try
                            {
                                PlantObjectPropertyDescriptor prop = _plantObject[propName];
                                object v = propAccessor[propName];
                                // Null and DBNull are both shown as " NULL ", so they cannot be
                                // told apart in the message.
                                string nn = v == null || v == DBNull.Value ? " " + "NULL" + " " : string.Format("{0}", v);
                                string nt = prop.PropertyType.FullName;
                                ExceptionMessageProperties += "\n   " + propName + ": <" + nn + "> (" + nt + ")";
                            }
                            catch (Exception)
                            {
                                // A property that fails to resolve or read is marked unknown, so
                                // the rest of the diagnostic is still built.
                                ExceptionMessageProperties += "\n   " + propName + ": ...Unknown...";
                            }
                        }
                    }
                }

                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
            finally
            {
                propAccessor.NullConvert = false;
            }
        }

        /// <summary>
        /// Returns, for example, "[A] = 5, [B] = 'x', [C] = TRUE". It returns an empty string when
        /// the accessor is null or the expression references no properties.
        /// </summary>
        public string GetUsedPropertiesValuesText(IPropertyAccessor propAccessor)
        {
            if (propAccessor == null)
            {
                return string.Empty;
            }

            List<string> categorizedPropertiesInExpression = GetCategorizedPropertiesInExpression(_expression);
            if (categorizedPropertiesInExpression == null || categorizedPropertiesInExpression.Count == 0)
            {
                return string.Empty;
            }

            var parts = new List<string>();
            // Names that differ only in case are listed once, under the spelling that appears
            // first.
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string propName in categorizedPropertiesInExpression)
            {
                if (!seen.Add(propName))
                {
                    continue;
                }

                string text;
                try
                {
                    PropertyDescriptor prop = _plantObject[propName];
                    object v = propAccessor[propName];
                    Type propertyType = prop == null ? null : prop.PropertyType;
                    text = FormatPropertyValueText(propertyType, v);
                }
                catch (Exception)
                {
                    // Lookup or read failures are shown the same way as an empty value.
                    text = "EMPTY";
                }

                parts.Add("[" + propName + "] = " + text);
            }

            return string.Join(", ", parts);
        }

        /// <summary>
        /// Null, DBNull and an empty ToString() give "EMPTY". Booleans give TRUE or FALSE. Numbers
        /// are shown unquoted. Everything else is put in single quotes, as is an unknown type.
        /// </summary>
        private static string FormatPropertyValueText(Type propertyType, object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return "EMPTY";
            }

            string text = value.ToString();
            if (string.IsNullOrEmpty(text))
            {
                return "EMPTY";
            }

            if (propertyType != null)
            {
                // Nullable types are unwrapped, so an int? value is formatted like an int.
                Type type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
                if (type == typeof(bool))
                {
                    bool flag;
                    if (bool.TryParse(text, out flag))
                    {
                        return flag ? "TRUE" : "FALSE";
                    }

                    // Besides "True"/"False", a boolean property whose value prints as "1" or "0"
                    // is mapped. Any other text, such as "yes", falls through and comes out quoted
                    // as 'yes'.
                    if (text == "1")
                    {
                        return "TRUE";
                    }

                    if (text == "0")
                    {
                        return "FALSE";
                    }
                }

                if (IsNumericType(type))
                {
                    return text;
                }
            }

            return "'" + text + "'";
        }

        /// <summary>
        /// Covers the eleven built-in integer and floating-point types plus decimal; char and bool
        /// are not counted as numeric.
        /// </summary>
        private static bool IsNumericType(Type type)
        {
            return type == typeof(byte)
                || type == typeof(sbyte)
                || type == typeof(short)
                || type == typeof(ushort)
                || type == typeof(int)
                || type == typeof(uint)
                || type == typeof(long)
                || type == typeof(ulong)
                || type == typeof(float)
                || type == typeof(double)
                || type == typeof(decimal);
        }

        /// <summary>
        /// Filled by Evaluate only when it rethrows an exception; it is reset to null at the start
        /// of each call.
        /// </summary>
        public string ExceptionMessageProperties { get; set; }


    }
}
