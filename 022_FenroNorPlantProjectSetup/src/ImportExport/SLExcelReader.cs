/*
 * Reads selection list values from an Excel workbook through the ACE OLE DB provider. The first
 * column is the value and the second column, when present, the description. The sheet is either
 * given to the constructor or, when none is given, taken as the first table the provider reports;
 * the found name is stored and reused by later reads. GetFirstSheetName strips the trailing "$",
 * and ReadValues adds it back when building the query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectSetup.ImportExport
{
    /// <summary>
    /// Provides means of importing selection lists from an Excel file.
    /// </summary>
    internal class SLExcelReader : ISLReader
    {
        readonly string m_fileName;
        /// <summary>
        /// Sheet name without its trailing "$". It is filled on the first ReadValues call when none
        /// was supplied.
        /// </summary>
        private string _sheetName = null;
        
        public SLExcelReader(string fileName)
        {
            m_fileName = fileName;
        }

        public SLExcelReader(string fileName, string sheetName) : this(fileName)
        {
            _sheetName = sheetName;
        }

        public List<SLValue> ReadValues(bool hasHeaderRow)
        {
            // HDR tells the provider whether the first row holds column names. IMEX=1 makes it
            // read mixed-type columns as text.
            string connectionString = string.Format("Provider=Microsoft.ACE.OleDb.12.0;Data Source={0};Extended Properties='Excel 12.0;HDR={1};IMEX=1'", m_fileName, hasHeaderRow ? "YES" : "NO");

            using (OleDbConnection conn = new OleDbConnection(connectionString))
            {
                conn.Open();

                var result = new List<SLValue>();


                if (string.IsNullOrEmpty(_sheetName))
                {
                    _sheetName = GetFirstSheetName(conn);
                }
                if (!string.IsNullOrEmpty(_sheetName))
                {
                    DataTable selectionListValues;
                    // Doubling "]" keeps a sheet name that contains it inside the bracketed
                    // identifier. The adapter opens its own connection from the same connection
                    // string.
                    using (OleDbDataAdapter dataAdapter = new OleDbDataAdapter(string.Format("select * from [{0}$]", _sheetName.Replace("]", "]]")), connectionString))
                    {
                        selectionListValues = new DataTable(_sheetName);
                        dataAdapter.Fill(selectionListValues);
                    }
                    if (selectionListValues.Rows.Count > 0)
                    {
                        // A sheet with no rows returns an empty list, while a table with rows but
                        // no columns is reported as an error.
                        if (selectionListValues.Columns.Count < 1)
                        {
                            throw new System.Exception(PlantToolsResources.Msg_SL_ExcelInvalidColumnCount);
                        }

                        foreach (DataRow row in selectionListValues.Rows)
                        {
                            object value = row[0];
                            object description = null;

                            if (selectionListValues.Columns.Count > 1)
                            {
                                description = row[1];
                            }

                            // Rows whose first cell is null or turns into empty text are skipped.
                            // Empty cells normally arrive as DBNull, whose text is empty, so they
                            // are dropped too, and a DBNull description becomes an empty string.
                            if (value != null)
                            {
                                string valueName = value.ToString();
                                if (!string.IsNullOrEmpty(valueName))
                                {
                                    string valueDescription = description != null ? description.ToString() : null;

                                    result.Add(
                                        new SLValue()
                                        {
                                            Value = valueName,
                                            Description = valueDescription
                                        });
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No sheet name means the provider reported no tables, and the workbook is
                    // treated as invalid.
                    throw new System.Exception(PlantToolsResources.Msg_SL_InvalidExcelFile);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the TABLE_NAME of the first row in the provider's table schema. It returns null
        /// when the schema is missing, empty or has no TABLE_NAME column.
        /// </summary>
        private static string GetFirstSheetName(OleDbConnection conn)
        {
            DataTable dt = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

            if (dt == null || dt.Rows.Count == 0)
            {
                return null;
            }

            // Gets the first table name in the Excel file.
            if (dt.Columns.Contains("TABLE_NAME"))
            {
                object sheetObject = dt.Rows[0]["TABLE_NAME"];
                if (sheetObject != null)
                {
                    // Names returned here usually already end with "$", which is removed because
                    // the caller appends it.
                    string sheetName = sheetObject.ToString();
                    return sheetName.EndsWith("$") ? sheetName.Substring(0, sheetName.Length - 1) : sheetName;
                }
            }
            return null;
        }
    }
}
