/*
 * Merges a list of DataTables into one whose columns are the union by name of all input columns,
 * copying every row into the matching columns.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace FenroNor.PlantReporterCommon.Revisions
{
    public static class RevisionDatabaseUtil
    {
        //return merged table
        public static DataTable MergeDataTables(List<DataTable> tables)
        {
            // A null or empty list returns null, and null entries are skipped in both passes.
            if (tables == null || tables.Count == 0)
                return null;
            DataTable unionTable = new DataTable();
            foreach (var table in tables)
            {
                if (table == null)
                    continue;

                foreach (DataColumn column in table.Columns)
                {
                    // The first table that has a column name fixes that column's type. Values from
                    // later tables with the same name must be convertible to it when the row is
                    // added.
                    if (!unionTable.Columns.Contains(column.ColumnName))
                    {
                        unionTable.Columns.Add(column.ColumnName, column.DataType);
                    }
                }
            }

            int unionColumnCount = unionTable.Columns.Count;
            // BeginLoadData suspends notifications, index upkeep and constraint checks during the
            // bulk add. The finally block restores them even if a row fails.
            unionTable.BeginLoadData();
            try
            {
                foreach (var table in tables)
                {
                    if (table == null)
                        continue;
                    int tableColumnCount = table.Columns.Count;
                    // Maps each source column to its union ordinal once per table. Union columns
                    // A, B, C and a table with C, A give the map {2, 0}, so its row (c1, a1)
                    // becomes (a1, null, c1). Unfilled slots end up as DBNull.
                    var columnMap = new int[tableColumnCount];
                    for (int i = 0; i < tableColumnCount; ++i)
                        columnMap[i] = unionTable.Columns.IndexOf(table.Columns[i].ColumnName);
                    foreach (DataRow row in table.Rows)
                    {
                        var sourceItems = row.ItemArray;
                        var newItems = new object[unionColumnCount];
                        for (int i = 0; i < tableColumnCount; ++i)
                        {
                            int dest = columnMap[i];
                            if (dest >= 0)
                                newItems[dest] = sourceItems[i];
                        }
                        unionTable.Rows.Add(newItems);
                    }
                }
            }
            finally
            {
                unionTable.EndLoadData();
            }
            return unionTable;
        }
    }
}
