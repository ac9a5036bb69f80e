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
    /// <summary>A node of a criteria expression (the filter and calculated-column language: [Field] = 'x' And Len([Name]) > 3 …).</summary>
    public abstract class CriteriaOperator
    {
        private static readonly Dictionary<string, ICustomFunctionOperator> _customFunctions = new Dictionary<string, ICustomFunctionOperator>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Parses criteria text; '?' takes the next of the parameters. Throws CriteriaParserException on bad text.</summary>
        public static CriteriaOperator Parse(string criteria, params object[] parameters) => string.IsNullOrWhiteSpace(criteria) ? null : new CriteriaParser(criteria, parameters).ParseAll();
        /// <summary>Parses criteria text and hands out its named parameters (?Name), whose values can be set before each evaluation.</summary>
        public static CriteriaOperator Parse(string criteria, out OperandValue[] criteriaParametersList)
        {
            criteriaParametersList = new OperandValue[0];
            if (string.IsNullOrWhiteSpace(criteria)) return null;
            var parser = new CriteriaParser(criteria, null);
            CriteriaOperator result = parser.ParseAll();
            criteriaParametersList = parser.NamedParameters.ToArray();
            return result;
        }
        /// <summary>Parses criteria text; null when it is not valid.</summary>
        public static CriteriaOperator TryParse(string criteria, params object[] parameters) { try { return Parse(criteria, parameters); } catch (CriteriaParserException) { return null; } }

        public static void RegisterCustomFunction(ICustomFunctionOperator function) { lock (_customFunctions) _customFunctions[function.Name] = function; }
        public static void RegisterCustomFunctions(IEnumerable<ICustomFunctionOperator> functions) { foreach (var f in functions) RegisterCustomFunction(f); }
        public static bool UnregisterCustomFunction(ICustomFunctionOperator function) => function != null && UnregisterCustomFunction(function.Name);
        public static bool UnregisterCustomFunction(string functionName) { lock (_customFunctions) return functionName != null && _customFunctions.Remove(functionName); }
        public static ICustomFunctionOperator GetCustomFunction(string functionName) { lock (_customFunctions) return functionName != null && _customFunctions.TryGetValue(functionName, out var f) ? f : null; }
        public static ICustomFunctionOperator[] GetCustomFunctions() { lock (_customFunctions) return _customFunctions.Values.ToArray(); }

        public static string ToString(CriteriaOperator criteria) => criteria?.ToString() ?? "";
        public static CriteriaOperator And(params CriteriaOperator[] operands) => GroupOperator.And(operands);
        public static CriteriaOperator Or(params CriteriaOperator[] operands) => GroupOperator.Or(operands);
        public static bool ReferenceEqualsNull(CriteriaOperator criteria) => ReferenceEquals(criteria, null);

        /// <summary>
        /// Two operators are equal here when they have the same type and print the same text, and
        /// the hash comes from that text too. DevExpress compares the operands node by node
        /// instead.
        /// </summary>
        public override bool Equals(object obj) => obj is CriteriaOperator c && c.GetType() == GetType() && c.ToString() == ToString();
        public override int GetHashCode() => ToString().GetHashCode();

        internal static string Quote(object value)
        {
            switch (value)
            {
                case null: return "null";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case bool b: return b ? "True" : "False";
                case DateTime d: return "#" + d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "#";
                case Guid g: return "{" + g + "}";
                case char c: return "'" + c + "'c";
                case double dbl: return dbl.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
                case float f: return f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + "f";
                case decimal m: return m.ToString(System.Globalization.CultureInfo.InvariantCulture) + "m";
                case long l: return l.ToString(System.Globalization.CultureInfo.InvariantCulture) + "L";
                case IFormattable fm: return fm.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
                default: return "'" + value.ToString().Replace("'", "''") + "'";
            }
        }
    }
}
