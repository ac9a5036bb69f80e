/*
 * Combines DataTables with differing column sets into one table in two passes: first it builds the
 * union of columns, then it copies each source's rows through an index map from source ordinal to
 * merged ordinal. Null entries in the list are skipped in both passes.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace FenroNor.PlantReporterCommon.Revisions
{
    public static class RevisionDatabaseUtil
    {
        /// <summary>
        /// Merges a list of DataTables into one, taking the union of their columns in order of first appearance.
        /// The resulting rows stay in the exact order of the sources.
        /// Returns null when the list is null or empty.
        /// </summary>
        public static DataTable MergeDataTables(List<DataTable> tables)
        {
            if (tables == null || tables.Count == 0)
            {
                return null;
            }

            var merged = new DataTable();
            foreach (DataTable source in tables)
            {
                if (source == null)
                {
                    continue;
                }

                foreach (DataColumn column in source.Columns)
                {
                    if (!merged.Columns.Contains(column.ColumnName))
                    {
                        // The first table that has a column name fixes that column's type in the
                        // result.
                        merged.Columns.Add(column.ColumnName, column.DataType);
                    }
                }
            }

            int mergedColumnsCount = merged.Columns.Count;
            // BeginLoadData turns off notifications, index maintenance and constraints while rows
            // are added; the finally block turns them back on even if an add throws.
            merged.BeginLoadData();
            try
            {
                foreach (DataTable source in tables)
                {
                    if (source == null)
                    {
                        continue;
                    }

                    int sourceColumnsCount = source.Columns.Count;
                    // Computed once per source: with merged columns A, B, C and source columns C,
                    // A, the map is [2, 0].
                    int[] targetIndex = new int[sourceColumnsCount];
                    for (int i = 0; i < sourceColumnsCount; i++)
                    {
                        targetIndex[i] = merged.Columns.IndexOf(source.Columns[i].ColumnName);
                    }

                    foreach (DataRow row in source.Rows)
                    {
                        object[] values = row.ItemArray;
                        // Columns the source lacks stay null in this array, and Rows.Add stores
                        // the column default for them, which is DBNull here.
                        object[] mergedValues = new object[mergedColumnsCount];
                        for (int i = 0; i < sourceColumnsCount; i++)
                        {
                            int target = targetIndex[i];
                            if (target >= 0)
                            {
                                mergedValues[target] = values[i];
                            }
                        }

                        merged.Rows.Add(mergedValues);
                    }
                }
            }
            finally
            {
                merged.EndLoadData();
            }

            return merged;
        }

    }

}
