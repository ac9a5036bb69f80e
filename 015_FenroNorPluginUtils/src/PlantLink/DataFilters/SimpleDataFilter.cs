/*
 * Filters a DataTable in memory. For each row, it compares the value of every linked external
 * column with the value the property accessor gives for the paired class column, using that
 * column's operator. A row is kept only when every checked column matches. SelectRows drives the
 * loop and IsMatch picks the comparison. Equality tries a GUID comparison before falling back to
 * Utils.AreEqual, while ordering comparisons parse both sides as double.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PlantLink.DataFilters
{
    public class SimpleDataFilter : IDataFilter
    {
        private readonly List<LinkedColumnInfo> _linkedColumns;

        public SimpleDataFilter(List<LinkedColumnInfo> linkedColumns)
        {
            _linkedColumns = linkedColumns;
        }

        public bool RequiresAllLinkedValues => true;

        public DataRow[] SelectRows(DataTable dataTable, IPropertyAccessor parameterValueProvider, bool includeEmptyValuesInFilter = true)
        {
            var matchingRows = new List<DataRow>();

            foreach (DataRow row in dataTable.Rows)
            {
                var matchFound = true;

                foreach (var column in _linkedColumns)
                {
                    var externalTableColumnName = column.ExternalColumn;
                    var classColumnName = column.ClassColumn;
                    // With includeEmptyValuesInFilter true, a null or empty class value fails
                    // every row; with false, that column is skipped. Example: columns A and B with
                    // B empty return no rows in the first case and the rows matching A alone in
                    // the second. If all values are empty and the flag is false, every row is
                    // returned.
                    var classColumnValue = parameterValueProvider[classColumnName];

                    // If we think we need to include empty values in the filter...
                    if (includeEmptyValuesInFilter || (classColumnValue != null && !string.IsNullOrEmpty(classColumnValue.ToString())))
                    {
                        // ...then if the values do not match...
                        if (classColumnValue == null 
                            || string.IsNullOrEmpty(classColumnValue.ToString())
                            || !IsMatch(row[externalTableColumnName], classColumnValue, column.Condition))
                        {
                            // ...this row should not be included.
                            matchFound = false;
                            // One failing column rejects the row, so the remaining columns are not
                            // evaluated.
                            break;
                        }
                    }
                }

                if (matchFound) matchingRows.Add(row);
            }

            return matchingRows.ToArray();
        }

        /// <summary>
        /// obj1 is the row's external value and obj2 the class value, so Greater keeps rows whose
        /// external value exceeds the class value. An operator outside the six listed throws.
        /// </summary>
        private bool IsMatch(object obj1, object obj2, Operator op)
        {
            switch (op)
            {
                case Operator.Equal:
                    return AreValuesEqual(obj1, obj2);
                case Operator.NotEqual:
                    return !AreValuesEqual(obj1, obj2);
                case Operator.Greater:
                    return IsGreater(obj1, obj2);
                case Operator.GreaterOrEqual:
                    return IsGreaterOrEqual(obj1, obj2);
                case Operator.Less:
                    return IsLess(obj1, obj2);
                case Operator.LessOrEqual:
                    return IsLessOrEqual(obj1, obj2);
                default:
                    throw new ArgumentOutOfRangeException(nameof(op), op, null);
            }
        }

        private static bool AreValuesEqual(object obj1, object obj2)
        {
            // Two values that both parse as GUIDs compare as GUIDs, so a braced upper-case form
            // equals a plain lower-case form of the same GUID.
            if (TryParseGuid(obj1, out var guid1) &&
                TryParseGuid(obj2, out var guid2))
                return guid1 == guid2;

            return Utils.AreEqual(obj1, obj2);
        }

        private static bool TryParseGuid(object value, out Guid guid)
        {
            guid = Guid.Empty;
            // DBNull and empty strings give no usable text, so they never parse as GUIDs.
            var text = value?.ToString();
            if (string.IsNullOrWhiteSpace(text))
                return false;

            return Guid.TryParse(text.Trim(), out guid);
        }

        /// <summary>
        /// Both sides are parsed with double.TryParse under the current culture. If either side is
        /// null or not numeric, the result is false, so a non-numeric pair fails both Greater and
        /// LessOrEqual. A DBNull row value also fails, since its text is empty.
        /// </summary>
        private bool IsGreater(object obj1, object obj2)
        {
            if (obj1 != null && obj2 != null)
            {
                var parseResult1 = double.TryParse(obj1.ToString(), out var result1);
                var parseResult2 = double.TryParse(obj2.ToString(), out var result2);
                return parseResult1 && parseResult2 && result1 > result2;
            }

            return false;
        }

        /// <summary>
        /// Same null and parsing rules as IsGreater, using &gt;=.
        /// </summary>
        private bool IsGreaterOrEqual(object obj1, object obj2)
        {
            if (obj1 != null && obj2 != null)
            {
                var parseResult1 = double.TryParse(obj1.ToString(), out var result1);
                var parseResult2 = double.TryParse(obj2.ToString(), out var result2);
                return parseResult1 && parseResult2 && result1 >= result2;
            }

            return false;
        }


        /// <summary>
        /// Same null and parsing rules as IsGreater, using &lt;.
        /// </summary>
        private bool IsLess(object obj1, object obj2)
        {
            if (obj1 != null && obj2 != null)
            {
                var parseResult1 = double.TryParse(obj1.ToString(), out var result1);
                var parseResult2 = double.TryParse(obj2.ToString(), out var result2);
                return parseResult1 && parseResult2 && result1 < result2;
            }

            return false;
        }

        /// <summary>
        /// Same null and parsing rules as IsGreater, using &lt;=.
        /// </summary>
        private bool IsLessOrEqual(object obj1, object obj2)
        {
            if (obj1 != null && obj2 != null)
            {
                var parseResult1 = double.TryParse(obj1.ToString(), out var result1);
                var parseResult2 = double.TryParse(obj2.ToString(), out var result2);
                return parseResult1 && parseResult2 && result1 <= result2;
            }

            return false;
        }
    }
}
