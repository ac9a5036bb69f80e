using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using FenroNor.PlantReporterCommon.Revisions;
using DevExpress.XtraReports.UI;


namespace FenroNor.PlantReporter.Revisions
{
	/// <summary>
	/// This class has static members used by Layout table generators and Compare table generators.
	/// </summary>
	public class LayoutTableCommon
	{
		#region Constants

		/// <summary>
		/// Name of the group level column in the generated layout tables.
		/// </summary>
		public const string GroupLevel = "GroupLevel";

		/// <summary>
		/// Name of the group index column in the generated layout tables.
		/// </summary>
		public const string GroupIndex = "GroupIndex";

		/// <summary>
		/// If a control's name starts with this prefix and the control contains a numeric value, the difference
		/// is calculated as (new_value - old_value) and shown in the layout.
		/// </summary>
		public const string PrefixSubtract = "PR_SUBTRACT";

		#endregion // Constants

		#region Member Variables

		private readonly List<GroupHeaderBand> _sortedGroupHeaderBands;

		#endregion // Member Variables

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="report">Report to check.</param>
		public LayoutTableCommon(XtraReport report)
		{
			if (report == null)
			{
				throw new Exception("The report is NULL");
			}

			// Group header bands are cached once here, so bands added to the report afterwards are
			// not seen by GetGroupingFieldsCurrentValues.
			_sortedGroupHeaderBands = ReportHandler.GetSortedGroupHeaderBands(report);
		}

		/// <summary>
		/// Get the current value of group fields in a report. We simply concatenate values with underscore.
		/// </summary>
		public string GetGroupingFieldsCurrentValues(XtraReport report, int minBandLevel = 0)
		{
			// Each group field adds "_" and then its value, with null and DBNull written as
			// "NULL". For example, fields Area=A1 and Unit=null give "_A1_NULL". An empty string
			// yields "_" alone, so it stays distinct from null.
			StringBuilder sb = new StringBuilder();
			foreach (GroupHeaderBand band in _sortedGroupHeaderBands)
			{
				// Bands below minBandLevel are skipped. A header at level 2 therefore keys on its
				// own grouping fields and the outer ones, never on inner levels.
				if (band.Level >= minBandLevel)
				{
					foreach (GroupField groupField in band.GroupFields)
					{
						string fieldName = groupField.FieldName;
						object value = report.GetCurrentColumnValue(fieldName);
						sb.Append("_");
						if (value == null || Convert.IsDBNull(value))
						{
							sb.Append("NULL");
						}
						else
						{
							sb.Append(value);
						}
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Get band description from the band kind.
		/// </summary>
		public static string GetBandDescription(BandKind bandKind)
		{
			if (bandKind == BandKind.BottomMargin)
			{
				return "BOTTOM_MARGIN";
			}
			else if (bandKind == BandKind.Detail)
			{
				return "DETAIL";
			}
			else if (bandKind == BandKind.DetailReport)
			{
				return "DETAIL_REPORT";
			}
			else if (bandKind == BandKind.GroupFooter)
			{
				return "GROUP_FOOTER";
			}
			else if (bandKind == BandKind.GroupHeader)
			{
				return "GROUP_HEADER";
			}
			else if (bandKind == BandKind.PageFooter)
			{
				return "PAGE_FOOTER";
			}
			else if (bandKind == BandKind.PageHeader)
			{
				return "PAGE_HEADER";
			}
			else if (bandKind == BandKind.ReportFooter)
			{
				return "REPORT_FOOTER";
			}
			else if (bandKind == BandKind.ReportHeader)
			{
				return "REPORT_HEADER";
			}
			else if (bandKind == BandKind.TopMargin)
			{
				return "TOP_MARGIN";
			}

			// Any band kind not listed above gives an empty description, so rows from such bands
			// differ only in the suffix that callers append.
			return string.Empty;
		}

		/// <summary>
		/// Search for a row in the table by matching all given column names and values.
		/// </summary>
		public static DataRow GetRowInTable(List<Tuple<string, string>> columnValuePairs, DataTable table)
		{
			// This is a linear scan returning the first row where every pair matches, so a lookup
			// into a table of n rows costs O(n). With an empty pair list the first row always
			// matches, and an empty table always returns null.
			foreach (DataRow row in table.Rows)
			{
				bool match = true;
				for (int i = 0; i < columnValuePairs.Count; i++)
				{
					string columnName = columnValuePairs[i].Item1;
					string value = columnValuePairs[i].Item2;
					// Cell values compare as strings with ordinal rules. A DBNull cell becomes an
					// empty string, not null, so a null search value never matches it.
					if (!string.Equals(ValueToString(row[columnName]), value))
					{
						match = false;
						break;
					}
				}

				if (match)
				{
					return row;
				}
			}

			return null;
		}

		/// <summary>
		/// Set Text and BackColor for a control. If a value has changed we show a descriptive text.
		/// </summary>
		public static void SetChangedControlTextAndColor(XRControl control, string oldValue, string newValue, FormattingOptions formatting)
		{
			string controlText = null;
			// Changed is the default colour. Only a PR_SUBTRACT control with two parseable numbers
			// can switch to the positive or negative colour.
			Color controlBackColor = formatting.ColorChanged;

			// If the name of the report control starts with the prefix "PR_SUBTRACT" we subtract the values.
			if (control.Name.StartsWith(PrefixSubtract))
			{
				// The values are parsed with the current culture. If either side is not numeric,
				// the control falls through to the show-mode text below.
				if (double.TryParse(oldValue, out var oldValueDouble) && double.TryParse(newValue, out var newValueDouble))
				{
					double diffValue = newValueDouble - oldValueDouble;
					CultureInfo currentCulture = CultureInfo.CurrentCulture;
					// A difference that equals its int cast counts as whole. For example, 12.0 -
					// 7.0 = 5 shows "5", while 7.5 - 7.0 = 0.5 uses TextFormatString or rounds to
					// the culture's decimal digits.
					if ((int)diffValue == diffValue)
					{
						// Whole numbers are formatted without decimals.
						controlText = string.Format(currentCulture, "{0:0}", (int)diffValue);
					}
					else
					{
						string format = control.TextFormatString;
						if (string.IsNullOrWhiteSpace(format))
						{
							controlText = string.Format(currentCulture, "{0}", Math.Round(diffValue, currentCulture.NumberFormat.NumberDecimalDigits));
						}
						else
						{
							controlText = string.Format(currentCulture, format, diffValue);
						}
					}

					// Only positive differences get a '+' sign. Negative ones already carry '-'
					// from formatting, and zero keeps ColorChanged.
					if (diffValue > 0)
					{
						controlText = '+' + controlText;
						controlBackColor = formatting.ColorPositive;
					}
					else if (diffValue < 0)
					{
						controlBackColor = formatting.ColorNegative;
					}
				}
			}

			// If nothing done then we set the control value according to the option selected.
			if (controlText == null)
			{
				ShowValueParameters valueParameters = formatting.Parameters;
				if (valueParameters.Mode == ValuesShowModes.ShowOldAndNew)
				{
					controlText = valueParameters.PrefixOldValue + oldValue + valueParameters.SuffixOldValue +
						valueParameters.Delimiter +
						valueParameters.PrefixNewValue + newValue + valueParameters.SuffixNewValue;
				}
				else if (valueParameters.Mode == ValuesShowModes.ShowOnlyOld)
				{
					controlText = oldValue;
				}
				else if (valueParameters.Mode == ValuesShowModes.ShowOnlyNew)
				{
					controlText = newValue;
				}
			}

			control.Text = controlText;
			ReportHandler.SetControlBackColor(control, controlBackColor);
		}

		/// <summary>
		/// Set Text and BackColor for a control. This overload is used when only the new value is present in the
		/// compare table and the old one is not shown.
		/// </summary>
		public static void SetChangedControlTextAndColor(XRControl control, string value, System.Drawing.Color color)
		{
			string controlText = null;

			// Special handling for values with name starting the prefix "PR_SUBTRACT".
			if (control.Name.StartsWith(PrefixSubtract))
			{
				// This overload shows the value itself rather than a difference, and the caller's
				// colour is always applied whether or not parsing succeeds.
				if (double.TryParse(value, out var doubleValue))
				{
					var currentCulture = CultureInfo.CurrentCulture;
					if ((int)doubleValue == doubleValue)
					{
						// Whole numbers are formatted without decimals.
						controlText = string.Format(currentCulture, "{0:0}", (int)doubleValue);
					}
					else
					{
						string format = control.TextFormatString;
						if (string.IsNullOrWhiteSpace(format))
						{
							controlText = string.Format(currentCulture, "{0}",
								Math.Round(doubleValue, currentCulture.NumberFormat.NumberDecimalDigits));
						}
						else
						{
							controlText = string.Format(currentCulture, format, doubleValue);
						}
					}
				}
			}

			// If nothing done then we set the control value according to the option selected.
			if (controlText == null)
			{
				controlText = value;
			}

			control.Text = controlText;
			ReportHandler.SetControlBackColor(control, color);
		}

		/// <summary>
		/// Convert a value to a string.
		/// </summary>
		public static string ValueToString(object value)
		{
			if (value == null)
			{
				// A null input returns null. DBNull is not null and goes through ToString.
				return null;
			}

			return value.ToString();
		}

		/// <summary>
		/// Concatenate a list of primary key values to a string. We add a four character hexadecimal
		/// prefix with the length of each string.
		/// </summary>
		public static string GetConcatenatedString(List<string> primaryKeyValues)
		{
			if (primaryKeyValues == null)
			{
				return null;
			}

			StringBuilder sb = new StringBuilder();
			foreach (string s in primaryKeyValues)
			{
				if (s == null)
				{
					sb.Append("FFFF");
				}
				else
				{
					string hexLength = s.Length.ToString("X4");
					sb.Append(hexLength);
					sb.Append(s);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Remove the table name from a data member. This assumes that the field's table name
		/// is explicitly defined in the data member like "TableName.FieldName".
		/// </summary>
		public static void RemoveTableNameFromDataMember(ref string dataMember, string tableName)
		{
			if (dataMember == null || tableName == null)
			{
				return;
			}

			int lenTable = tableName.Length;
			int lenDataMember = dataMember.Length;

			// The length guard must come before dataMember[lenTable], which would otherwise go out
			// of range. For example, "Pipe.Size" with table "Pipe" becomes "Size". A member
			// without the "Table." prefix is left unchanged.
			if (lenDataMember > lenTable)
			{
				if (dataMember[lenTable] == '.')
				{
					if (dataMember.StartsWith(tableName))
					{
						dataMember = dataMember.Substring(lenTable + 1, lenDataMember - lenTable - 1);
					}
				}
			}
		}

		#region GetComparisonTable overloads

		/// <summary>
		/// Get a compare table where the records of the two old and new tables are put on separate, alternating rows.
		/// Only supported when the the structure of the old and the new tables is the same.
		/// </summary>
		/// <param name="oldTable">Old data table.</param>
		/// <param name="newTable">New data table.</param>
		/// <param name="primaryKeyColumns">Primary key columns.</param>
		/// <param name="datasetsShowMode">How rows of the old table are shown in the compare table.</param>
		public static DataTable GetComparisonTable(DataTable oldTable, DataTable newTable,
			List<string> primaryKeyColumns, DatasetsShowModes datasetsShowMode)
		{
			if (primaryKeyColumns == null || primaryKeyColumns.Count == 0)
			{
				throw new Exception("No primary key columns defined.");
			}

			List<int> primaryKeyIndexes = new List<int>();
			foreach (string primaryKeyColumn in primaryKeyColumns)
			{
				// Key columns are resolved against the old table only. Rows from the new table are
				// read by the same indexes, so both tables need the same column order.
				int index = oldTable.Columns.IndexOf(primaryKeyColumn);
				if (index < 0)
				{
					throw new Exception("Primary key column " + primaryKeyColumn + " not found.");
				}

				primaryKeyIndexes.Add(index);
			}

			DataTable compareTable = null;
			if (datasetsShowMode == DatasetsShowModes.ShowAll)
			{
				// UnionAll copies every row of both tables. Rows are not paired here, and Merge
				// may combine rows if the table has a primary key.
				compareTable = oldTable.Copy();
				compareTable.Merge(newTable);
			}
			else
			{
				// Get the union of the two data tables.
				compareTable = oldTable.Clone();
				DataTable table1 = oldTable;
				DataTable table2 = newTable;
				// This mode swaps the roles, so new rows drive the outer loop and old rows are
				// searched.
				if (datasetsShowMode == DatasetsShowModes.ShowOnlyChanges)
				{
					table1 = newTable;
					table2 = oldTable;
				}

				foreach (DataRow row1 in table1.Rows)
				{
					bool noMatch = false;
					foreach (DataRow row2 in table2.Rows)
					{
						// Check if the primary key values match.
						// If there are at least two matching rows, it is an error, but
						// not signalled here, we use the first one that matches.
						bool allEqual = true;
						foreach(int index in primaryKeyIndexes)
						{
							// object.Equals compares cell values by type and value, so 1 (int) and
							// 1L (long) do not match.
							if (!object.Equals(row1[index], row2[index]))
							{
								allEqual = false;
								break;
							}
						}

						if (allEqual)
						{
							if (datasetsShowMode == DatasetsShowModes.ShowOnlyChanges)
							{
								// When only new values are shown, only check changed values.
								bool changed = false;
								// A row pair is added only in this mode, and only when some column
								// differs. table1's row comes first, then table2's.
								for (int i = 0; i < oldTable.Columns.Count; i++)
								{
									if (!object.Equals(row1[i], row2[i]))
									{
										changed = true;
										break;
									}
								}

								if (changed)
								{
									compareTable.Rows.Add(row1.ItemArray);
									compareTable.Rows.Add(row2.ItemArray);
								}
							}
							// Despite its name, noMatch is set when a key match is found. It ends
							// the inner search at the first matching row.
							noMatch = true;
							break;
						}
					}

					// An unmatched table1 row is added in the modes other than
					// OnlyNewValuesPlusChangedOld. table2 rows without a partner are never added
					// here.
					if (!noMatch && datasetsShowMode != DatasetsShowModes.ShowOnlyChanges)
					{
						// In cases of no match records from the old table are shown
						// in all modes.
						compareTable.Rows.Add(row1.ItemArray);
					}
				}
			}

			compareTable.TableName = "Comparison";
			return compareTable;
		}

		/// <summary>
		/// Get a compare table where the records of the two old and new tables are put on the same row.
		/// The structure of the old and the new tables need not be the same since only columns of the old table are used.
		/// Also this compare mode handles changed and inserted/deleted records separately.
		/// </summary>
		/// <param name="oldTable">Old data table.</param>
		/// <param name="newTable">New data table.</param>
		/// <param name="primaryKeyColumns">Columns that belong to each table's primary key.</param>
		/// <param name="compareMode">Define which operations to show e.g. changed, inserted or deleted values.</param>
		/// <param name="fieldsToCompare">Columns to compare if given otherwise all.</param>
		public static DataTable GetComparisonTable(DataTable oldTable, DataTable newTable,
			List<string> primaryKeyColumns, CompareMode compareMode, HashSet<string> fieldsToCompare)
		{
			if (primaryKeyColumns == null || primaryKeyColumns.Count == 0)
			{
				throw new Exception("No primary key columns defined.");
			}

			List<int> primaryKeyIndexes = new List<int>();

			//Can't use this method before initializing the above list
			List<string> KeyValues(DataRow row)
			{
				List<string> result = new List<string>(primaryKeyIndexes.Count);
				foreach (int index in primaryKeyIndexes)
				{
					object v = row[index];
					// DBNull and null keys both become null, which GetConcatenatedString writes as
					// "FFFF".
					result.Add(v == null || v == DBNull.Value ? null : v.ToString());
				}

				return result;
			}

			foreach (string primaryKeyColumn in primaryKeyColumns)
			{
				int index = oldTable.Columns.IndexOf(primaryKeyColumn);
				if (index < 0)
				{
					throw new Exception("Primary key column " + primaryKeyColumn + " not found.");
				}

				primaryKeyIndexes.Add(index);
			}

			DataTable compareTable = null;

			// Create a table that has only columns from the old table.
			compareTable = oldTable.Clone();

			// Create a dictionary of records in the new table mapping the primary key
			// value string to the DataRow value.
			Dictionary<string, DataRow> newTableRecords = new Dictionary<string, DataRow>();
			foreach (DataRow row in newTable.Rows)
			{
				string key = GetConcatenatedString(KeyValues(row));

				// When new rows share a key, only the first is kept and the later ones are never
				// compared.
				if (!newTableRecords.ContainsKey(key))
				{
					newTableRecords.Add(key, row);
				}
			}

			// Create a list of indexes to comparable columns in the old table.
			List<int> comparableColumns = new List<int>();
			for (int oldTableColumnIndex = 0; oldTableColumnIndex < oldTable.Columns.Count; oldTableColumnIndex++)
			{
				string oldTableColumnName = oldTable.Columns[oldTableColumnIndex].ColumnName;

				// Skip always the PnPTimestampGuid column inside a PnPDrawings table.
				if (string.Equals(oldTableColumnName, "PnPDrawings_PnPTimestampGuid", StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}

				if (fieldsToCompare == null || fieldsToCompare.Contains(oldTableColumnName))
				{
					comparableColumns.Add(oldTableColumnIndex);
				}
			}

			// BeginLoadData suspends notifications and index maintenance while rows are added. The
			// finally block restores them even if an add throws.
			compareTable.BeginLoadData();

			try
			{
				foreach (DataRow oldRow in oldTable.Rows)
				{
					string key = GetConcatenatedString(KeyValues(oldRow));
					if (newTableRecords.TryGetValue(key, out var newRow))
					{
						// Check if any comparable field has changed.
						bool hasChanged = false;
						foreach (int oldTableColumnIndex in comparableColumns)
						{
							if (!object.Equals(oldRow[oldTableColumnIndex], newRow[oldTableColumnIndex]))
							{
								hasChanged = true;
								break;
							}
						}

						// Add the row if conditions are satisfied.
						// Note that a row may be changed but not changed in the
						// comparable fields. In this case we don't add the row to the comparison
						// table when the mode is CompareMode.Changes.
						bool addedChangedRows = false;
						if ((compareMode & CompareMode.Changes) != 0 && hasChanged)
						{
							addedChangedRows = true;
						}
						if ((compareMode & CompareMode.NoChanges) != 0 && !hasChanged)
						{
							addedChangedRows = true;
						}

						if (addedChangedRows)
						{
							// A matched pair is added as two consecutive rows, old first and then
							// new.
							compareTable.Rows.Add(oldRow.ItemArray);
							compareTable.Rows.Add(newRow.ItemArray);
						}
					}
					else if ((compareMode & CompareMode.Deletions) != 0)
					{
						// Old record not found in new table.
						compareTable.Rows.Add(oldRow.ItemArray);
					}
				}

				// Inserted rows are added after all old-table rows, in new-table order. A second
				// dictionary is built because newTableRecords cannot detect keys that exist only
				// in the new table.
				if ((compareMode & CompareMode.Additions) != 0)
				{
					// Make a dictionary of records in the old table mapping the primary key
					// value string to the DataRow value.
					Dictionary<string, DataRow> oldTableRecords = new Dictionary<string, DataRow>();
					foreach (DataRow row in oldTable.Rows)
					{
						string key = GetConcatenatedString(KeyValues(row));
						if (!oldTableRecords.ContainsKey(key))
						{
							oldTableRecords.Add(key, row);
						}
					}

					foreach (DataRow newRow in newTable.Rows)
					{
						string key = GetConcatenatedString(KeyValues(newRow));
						if (!oldTableRecords.ContainsKey(key))
						{
							// New records not found in old table.
							compareTable.Rows.Add(newRow.ItemArray);
						}
					}
				}
			}
			finally
			{
				compareTable.EndLoadData();
			}

			compareTable.TableName = "Comparison";
			return compareTable;
		}

		#endregion // GetComparisonTable overloads
	}

}
