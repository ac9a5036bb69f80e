using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Builds and joins grid filter strings (the criteria language of the grid: [Field] = 'value',
    /// joined with AND / OR).
    /// </summary>
    internal static class FilterUtils
    {
        /// <summary>Joins two filters with AND; an empty one gives the other.</summary>
        public static string CombineFilters(string first, string second) => CombineFilters(first, second, "AND");

        /// <summary>Joins two filters with <paramref name="op"/> (AND / OR); an empty one gives the other.</summary>
        public static string CombineFilters(string first, string second, string op)
        {
            if (string.IsNullOrWhiteSpace(first)) return second ?? string.Empty;
            if (string.IsNullOrWhiteSpace(second)) return first;
            return "(" + first + ") " + op + " (" + second + ")";
        }

        /// <summary>
        /// The filter that keeps (<paramref name="include"/>) or drops the rows whose
        /// <paramref name="fieldName"/> holds <paramref name="value"/>; an empty value matches
        /// null or empty cells.
        /// </summary>
        public static string CreateFilterFromValueForDevExpress(Type columnType, string fieldName, object value, bool include)
        {
            string field = "[" + fieldName + "]";
            string filter;
            if (value == null || value == DBNull.Value || (value is string s && s.Length == 0))
            {
                filter = "IsNullOrEmpty(" + field + ")";
            }
            else if (IsNumeric(columnType))
            {
                filter = field + " = " + Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            else
            {
                filter = field + " = '" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
            }
            return include ? filter : "Not " + filter;
        }

        /// <summary>
        /// Rewrites comparisons of numeric columns against quoted text ([Size] = '10') into numeric
        /// comparisons ([Size] = 10), so that they compare by value.
        /// </summary>
        public static string MakeStringColumnComparisonsNumericAware(string filter, DataTable table)
        {
            if (string.IsNullOrEmpty(filter) || table == null) return filter;
            return Regex.Replace(filter, @"\[(?<col>[^\]]+)\]\s*(?<op>=|<>|>=|<=|>|<)\s*'(?<val>(?:[^']|'')*)'", m =>
            {
                DataColumn column = table.Columns[m.Groups["col"].Value];
                string text = m.Groups["val"].Value;
                if (column != null && IsNumeric(column.DataType)
                    && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                {
                    return "[" + m.Groups["col"].Value + "] " + m.Groups["op"].Value + " " + text;
                }
                return m.Value;
            });
        }

        private static bool IsNumeric(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
    }
}
