/*
 * Reads selection-list values from a worksheet through an OLE DB connection. Values come from the
 * first column and optional descriptions from the second. When no sheet name was given, the first
 * sheet listed in the connection's table schema is used and kept in the instance for later calls.
 * Rows whose first cell gives empty text are skipped. A workbook with no readable sheet name
 * raises an error, while a sheet with no rows returns an empty list.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using ValidationException = FenroNor.PlantToolsCommon.ValidationException;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings
{
	class SLExcelReader : ISLReader
	{
		private readonly string _fileName;
		private string _sheetName;

		public SLExcelReader(string fileName)
		{
			_fileName = fileName;
		}

		public SLExcelReader(string fileName, string sheetName)
			: this(fileName)
		{
			_sheetName = sheetName;
		}

		public List<SLValue> ReadValues(bool hasHeaderRow)
		{
			// HDR tells the provider whether the first row holds column names instead of data.
			// IMEX=1 makes it read columns of mixed types as text.
			string hdr = hasHeaderRow ? "YES" : "NO";

			var connectionStringBuilder = new OleDbConnectionStringBuilder { Provider = "Microsoft.ACE.OleDb.12.0", DataSource = _fileName };
			connectionStringBuilder["Extended Properties"] = $"Excel 12.0;HDR={hdr};IMEX=1";
			string connectionString = connectionStringBuilder.ConnectionString;

			using (var excelConnection = new OleDbConnection(connectionString))
			{
				excelConnection.Open();

				var values = new List<SLValue>();

				if (string.IsNullOrEmpty(_sheetName))
				{
					// The found name is stored in _sheetName, so every later ReadValues call on
					// this instance reads that same sheet.
					_sheetName = GetFirstSheetName(excelConnection);
				}

				if (!string.IsNullOrEmpty(_sheetName))
				{
					DataTable sheetTable;
					// The "$" suffix addresses the whole worksheet; GetFirstSheetName returns the
					// name without it.
					using (var adapter = new OleDbDataAdapter($"select * from [{_sheetName}$]", connectionString))
					{
						sheetTable = new DataTable(_sheetName);
						adapter.Fill(sheetTable);
					}

					if (sheetTable.Rows.Count > 0)
					{
						if (sheetTable.Columns.Count < 1)
							throw new PTException(PlantToolsResources.Msg_SL_ExcelInvalidColumnCount);

						foreach (DataRow row in sheetTable.Rows)
						{
							// Empty cells come back as DBNull rather than null. Its ToString is an
							// empty string, so such rows fail the emptiness check below and are
							// skipped.
							var value = row[0];
							object description = null;
							if (sheetTable.Columns.Count > 1) description = row[1];
							if (value != null)
							{
								var valueText = value.ToString();
								if (!string.IsNullOrEmpty(valueText))
								{
									var descriptionText = description?.ToString();
									values.Add(new SLValue { Value = valueText, Description = descriptionText });
								}
							}
						}
					}
				}
				else
				{
					throw new PTException(PlantToolsResources.Msg_SL_InvalidExcelFile);
				}

				return values;
			}
		}

		private static string GetFirstSheetName(OleDbConnection conn)
		{
			var schemaTable = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
			if (schemaTable == null || schemaTable.Rows.Count == 0) return null;
			if (schemaTable.Columns.Contains("TABLE_NAME"))
			{
				var value = schemaTable.Rows[0]["TABLE_NAME"];
				if (value != null)
				{
					var name = value.ToString();
					// Sheet names containing special characters are listed quoted, with embedded
					// quotes doubled, for example 'My Sheet$'. The outer quotes are stripped and
					// doubled quotes reduced first; then the trailing $ is removed, giving My
					// Sheet.
					if (name.Length > 1 && name.StartsWith("'") && name.EndsWith("'"))
						name = name.Substring(1, name.Length - 2).Replace("''", "'");
					return name.EndsWith("$") ? name.Substring(0, name.Length - 1) : name;
				}
			}
			return null;
		}
	}
}
