using System;
using System.Collections.Generic;
using System.Data;

namespace FenroNor.PlantProjectConfig.Utilities
{
    /// <summary>
    /// Rows given as dictionaries (column name to value, as the enums sheet of an export is built
    /// by <see cref="ExcelXlsxUtility.GenerateEnumsSheet_MergeDefinitions"/>) turned into a table.
    /// </summary>
    public static class DictionaryListExtensions
    {
        /// <summary>
        /// One column per key, in the order the keys first occur; one row per dictionary.
        /// </summary>
        public static DataTable ToDataTable(this List<Dictionary<string, object>> rows, string tableName)
        {
            var table = new DataTable(tableName);
            foreach (var row in rows)
            {
                foreach (var key in row.Keys)
                {
                    if (!table.Columns.Contains(key))
                    {
                        table.Columns.Add(key, typeof(object));
                    }
                }
            }
            foreach (var row in rows)
            {
                DataRow dataRow = table.NewRow();
                foreach (var pair in row)
                {
                    dataRow[pair.Key] = pair.Value ?? DBNull.Value;
                }
                table.Rows.Add(dataRow);
            }
            return table;
        }
    }
}
