#region Using
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig;
using log4net;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Tag;
using DevExpress.XtraTreeList.Nodes;
#endregion

namespace FenroNor.PlantDataManager.DataImportExport
{
	/// <summary>
	/// The export to excel
	/// </summary>
	internal class ExportToExcel
	{
		#region Constructor
		/// <summary>
		/// Export to Excel constructor.
		/// </summary>
		/// <param name="exportProgressForm">The export progress form.</param>
		/// <param name="xlsFilePath">The XLS file path.</param>
		/// <param name="includeChildNode">The include child node.</param>
		public ExportToExcel(ExportProgressForm exportProgressForm, string xlsFilePath, bool includeChildNode)
		{
			_exportProgressForm = exportProgressForm;
			_xlsFilePath = xlsFilePath;
			_includeChildNode = includeChildNode;
		}
		#endregion

		#region Logger
		#region

		/// <summary>
		/// Gets the log.
		/// </summary>
		/// <value>The log.</value>
		private static ILog Log => LogHelper.Log();

		#endregion
		#endregion

		#region Excel Export
		/// <summary>
		/// Excel export.
		/// </summary>
		public void Export()
		{
			var mSpreadSheet = new SpreadSheetModel(_xlsFilePath);
			// The closing handler is attached only while the export runs and is always detached in
			// the finally block.
			_exportProgressForm.FormClosing += _exportProgressForm.OnWindowClosing;
			bool success = false;
			try
			{
				// Excel file generation
				if (_includeChildNode == false)
				{
					// Export only selected node data
					var dt = _exportProgressForm.ViewHandler.GetData(_exportProgressForm.ExportTreeNode).Table;
					// Create Work Sheet
					success = CreateWorkSheet(mSpreadSheet, _exportProgressForm.ExportTreeNode, dt, string.Empty, false, true);
				}
				else
				{
					// Export child node data also
					if (_exportProgressForm.ExportTreeNode.FirstNode == null)
					{	// In case last node is selected
						var dt = _exportProgressForm.ViewHandler.GetData(_exportProgressForm.ExportTreeNode).Table;
						// Create Work Sheet
						success = CreateWorkSheet(mSpreadSheet, _exportProgressForm.ExportTreeNode, dt, string.Empty, false, true);
					}
					else
					{	// In case inner node is selected
						// The caption of the first child node is passed as childSheet; a non-empty
						// value enables the parent-reference formulas in CreateWorkSheet.
						var firstNode = _exportProgressForm.ExportTreeNode.FirstNode[0].ToString();
						success = WriteExcelForAllChildNodes(mSpreadSheet, _exportProgressForm.ExportTreeNode, firstNode);
					}
				}
			}
			finally
			{
				_exportProgressForm.FormClosing -= _exportProgressForm.OnWindowClosing;

				// success also stays false when an exception is thrown. The dialog is shown and
				// the model closed, then the exception carries on.
				if (success == false)
				{
					string dialogTitle = PlantToolsResources.ExportDataFormTitle_MainInstruction;
					string dialogError = PlantToolsResources.MSG_FailedToExport;
					string dialogMsg = string.Join("|", new List<string> { dialogError });
					GenericDialog.ShowInfo(DialogErrorCode.GENERIC_ERROR_MESSAGES_DLG, dialogTitle, dialogMsg);
					_exportProgressForm.DialogResult = DialogResult.Cancel;
				}
				else
				{
					// Excel file is ready to export to the set path with success.
					_exportProgressForm.Step(PlantToolsResources.MSG_ExportComplete);
					_exportProgressForm.DialogResult = DialogResult.OK;
				}

				// Close model
				mSpreadSheet.Close();
			}
		}

		/// <summary>
		/// Creates the work sheet.
		/// </summary>
		/// <param name="mSpreadSheet">The m spread sheet.</param>
		/// <param name="treeNode">The tree node.</param>
		/// <param name="dt">The dt.</param>
		/// <param name="childSheet"></param>
		/// <param name="includeChildNode"></param>
		/// <param name="stepProgressBar">To increment the progress bar</param>
		/// <returns>true or false</returns>
		private bool CreateWorkSheet(SpreadSheetModel mSpreadSheet, TreeListNode treeNode, DataTable dt, string childSheet, bool includeChildNode, bool stepProgressBar)
		{
			// A cancelled export returns true so that it is not reported as a failure; sheets
			// already built are still saved when Export closes the model.
			if (_exportProgressForm.IsCancellationRequested)
			{
				return true;
			}

			// Retrieve indices explicitly specified on saved view
			var rowIndices = GetRowIndices(dt);
			var colIndices = GetColumnIndices(treeNode, dt);

			if (rowIndices != null)
			{
				// Skip child sheets whose rows are all filtered out by the view.
				if (rowIndices.Values.Count == 0 && treeNode != _exportProgressForm.ExportTreeNode)
				{
					return true;
				}
			}

			// PT_ObjectType and PnPGuid are always appended after the mapped columns by
			// InitializeSheetHeader, so they are removed here to keep them from also taking a
			// mapped position.
			RemoveUnnecessaryColumns(colIndices);

			SheetModel mSheet = AddSheet(mSpreadSheet, treeNode);

			// Add header.
			uint lastColIndex = InitializeSheetHeader(dt, mSheet, colIndices, out ColumnModel objectTypeColumn, out ColumnModel guidColumn);

			// Optimize progress bar update (6/12/2018)
			var totalRows = dt.Rows.Count;
			var processedRowsPerStep = 0; // processed rows per step

			_exportProgressForm.SynchronizationContext.Post(delegate
		    {
			    if (stepProgressBar)
			    {
				    // Under 100 rows there is one step per row plus a final one. From 100 rows on
				    // there are 101 steps, one per percent. For example, 250 rows gives 2 rows per
				    // step.
				    _exportProgressForm.ProgressBar.Properties.Maximum = (totalRows < 100) ?
					    totalRows + 1 :
					    101;

					processedRowsPerStep = totalRows < 100 ? 1 : totalRows / 100;
				}
		    }, null);

			TagFormat[] tagFormats = new TagFormat[dt.Rows.Count];

			// Without a row map, rows are written one after another from row 3. With a map, each
			// row's position is taken from the view.
			int rowIndex = 3;
			string parentSheetName = string.Empty;
			int rowCounter = 0;
			int executedProgressSteps = 0;
			int processedRowCount = 0;
			int updatedUiCounter = 0;

			foreach (PelberaDataRow rowData in dt.Rows)
			{
				rowCounter++;
				updatedUiCounter++;
				
				if (rowIndices != null)
				{
					int rowIndx;
					if (!rowIndices.TryGetValue(rowData.RowId, out rowIndx))
					{
						continue;
					}

					// Add one for row 1=ColumnNames, 2=SourceColumnNames, 3=ValuesStart
					rowIndex = rowIndx + 3;
				}

				RowModel dataRow = mSheet.AddRow(rowIndex);

				if (stepProgressBar)
				{
					processedRowCount++;
					if (processedRowCount == processedRowsPerStep)
					{
						_exportProgressForm.Step($"{PlantToolsResources.MSG_Exporting} '{treeNode[0]}' ({rowCounter} of {totalRows})");
						processedRowCount = 0;
						executedProgressSteps++;
					}
				}
				else if (updatedUiCounter == 10) // step UI every 10th run.
				{
					_exportProgressForm.SynchronizationContext.Post(delegate
					{
						_exportProgressForm.StatusLbl.Text = $"{PlantToolsResources.MSG_Exporting} '{treeNode[0]}' ({rowCounter} of {totalRows})";
					}, null);

					updatedUiCounter = 0;
				}

				// Tag format exists only for plant objects.
				PlantObjectId plantObjId = rowData.PlantObjectId;
				if (!plantObjId.IsNull)
				{
					tagFormats[0] = ExportProgressForm.ActivePart.Database.GetObjectTagFormat(plantObjId);
				}

				// Get tags to calculate
				string[] searchStrings = new string[0];
				string[] tagValues = new string[0];
				TagFormat tagFormat = tagFormats[0];
				string[] separator = new string[0];

				if (tagFormat != null)
				{
					int partsCount = tagFormat.Parts.Count;
					searchStrings = new string[partsCount];
					tagValues = new string[partsCount];
					separator = new string[partsCount];
					object tagValObj = ExportProgressForm.ActivePart.ChangesManager.GetObjectProperty(plantObjId, "Tag");
					// Keeps the previous parent sheet name when the object's class has no sheet
					// yet.
					parentSheetName = GetParentSheetName(plantObjId) ?? parentSheetName;
					var tagValue = tagValObj != null ? tagValObj.ToString() : string.Empty;
					
					// The builder is cached per object RowId, so tag part values are resolved only
					// once even if the same object is exported again.
					if (!_tagValueBuilders.TryGetValue((int)plantObjId.RowId, out TagValueBuilder tagValueBuilder))
					{
						tagValueBuilder = new TagValueBuilder(
							plantObjId,
							tagFormat,
							tagValue,
							ExportProgressForm.ActivePart.TagPartValueProvider,
							ExportProgressForm.ActivePart.ProjectPart,
							ExportProgressForm.ActivePart.ObjectDataAccessor,
							(IAutogenPropertyProvider)null);
						
						_tagValueBuilders[(int)plantObjId.RowId] = tagValueBuilder;
					}
					
					for (int i = 0; i < partsCount; i++)
					{
						searchStrings[i] = tagFormat.Parts[i].Property;
						tagValues[i] = tagValueBuilder.GetTagPartValueAsString(i);
						separator[i] = tagFormat.Parts[i].Separator;
					}
				}

				// This may update parentSheetName, which the TAG column and reference formulas
				// below then use.
				var secondaryTagFormulas = BuildSecondaryTagFormulas(mSpreadSheet, mSheet, plantObjId, rowIndex, ref parentSheetName, includeChildNode);

				for (int colIndx = 0; colIndx < dt.Columns.Count; colIndx++)
				{
					PelberaDataColumn dataCol = (PelberaDataColumn)dt.Columns[colIndx];
					var colIndex = GetColIndex(dataCol, colIndx, colIndices);
					if (!colIndex.HasValue)
					{
						continue;
					}

					ColumnModel mColumn = mSheet.GetColumnByIndex(Convert.ToInt32(colIndex));
					var cellValue = rowData[colIndx].ToString();

					var cellFormula = string.Empty;
					// PnPID's column index, from InitializeSheetHeader; cells in that column get
					// style 4.
					bool concatPossible = colIndex == lastColIndex;
					bool isTagColumn = IsTagColumn(dt.Columns[colIndx]);
					if (isTagColumn)
					{
						if (tagFormat != null)
						{
							cellFormula = GetTagCell(mSpreadSheet, tagFormat, cellValue, searchStrings, tagValues, rowIndex, separator, parentSheetName, mSheet, rowData.PlantObjectId, includeChildNode);
						}
					}
					else
					{
						if (secondaryTagFormulas != null && secondaryTagFormulas.TryGetValue(dt.Columns[colIndx].ColumnName, out var secondaryFormula))
						{
							// Secondary tag: emit the same concatenated formula as the primary TAG column.
							cellFormula = secondaryFormula;
						}
						else if (!string.IsNullOrEmpty(childSheet) && searchStrings.Contains(dt.Columns[colIndx].ColumnName))
						{
							// Generate reference formula to parent worksheet based on objectId of parent/child rows
							var refColumnName = dt.Columns[colIndx].ColumnName;
							cellFormula = GetReferencedCell(mSpreadSheet, parentSheetName, refColumnName, rowData.PlantObjectId, false);
						}
					}
					
					if (cellFormula == string.Empty)
					{
						uint? style = default(uint?);
						if (concatPossible || isTagColumn || dataCol.IsRelatedColumn || dataCol.ReadOnly)
						{
							// Derived, related, read-only, TAG and PnPID cells get style 4, the
							// same style used for the object type and GUID cells. Header cells use
							// style 5.
							style = 4;
						}
						
						dataRow.AddCell(mColumn, cellValue, styleIndex: style, cellFormula: "");
					}
					else
					{
						dataRow.AddCell(mColumn, cellValue, cellFormula: cellFormula);
					}
				}

				var objType = rowData.PlantObjectId.ObjectType.ToDescStringFromType();
				dataRow.AddCell(objectTypeColumn, objType, styleIndex: 4, cellFormula: "");

				var guid = ExportProgressForm.CurrentProject.PlantProject.GetObjectGuid(rowData.PlantObjectId);
				dataRow.AddCell(guidColumn, guid, styleIndex: 4, cellFormula: "");

				rowIndex++;
			}

			_exportProgressForm.SynchronizationContext.Post(delegate
			{
				if (stepProgressBar)
				{
					// Issues any steps left over so the bar ends at the same place whatever the
					// row count. The loop stops one short of Maximum.
					for (var i = executedProgressSteps; i < _exportProgressForm.ProgressBar.Properties.Maximum - 1; i++)
					{
						_exportProgressForm.Step($"{PlantToolsResources.MSG_Exporting} '{treeNode[0]}' ({rowCounter} of {totalRows})");
					}
				}
			}, null);

			// Save sheet
			mSheet.Save();

			return true;
		}

		/// <summary>
		/// Create a new sheet.
		/// </summary>
		/// <returns></returns>
		private SheetModel AddSheet(SpreadSheetModel mSpreadSheet, TreeListNode treeNode)
		{
			string sheetName = NormalizeWorksheetName(treeNode[0].ToString());

			// Ensure sheet name is unique, e.g. when the max number of characters in sheet names was exceeded and sheet name is clipped.
			sheetName = mSpreadSheet.CreateUniqueSheetName(sheetName);

			// Map class name to sheet name is used for generating references in spreadsheet formulas
			_classLocalizedNameToWorksheetNameDict[treeNode[0].ToString()] = sheetName;

			return mSpreadSheet.AddSheet(sheetName);
		}

		/// <summary>
		/// Gets the name of the parent sheet.
		/// </summary>
		/// <param name="objId">The object identifier.</param>
		/// <returns></returns>
		private string GetParentSheetName(PlantObjectId objId)
		{
			IClassDefinition cDef = ExportProgressForm.ActivePart.Database.GetObjectClass(objId);
			if (_classLocalizedNameToWorksheetNameDict.ContainsKey(cDef.LocalizedDisplayName))
			{
				return _classLocalizedNameToWorksheetNameDict[cDef.LocalizedDisplayName];
			}
			return null;
		}

		/// <summary>
		/// Determines whether [is tag column] [the specified data col].
		/// </summary>
		/// <param name="dataCol">The data col.</param>
		/// <returns>
		///   <c>true</c> if [is tag column] [the specified data col]; otherwise, <c>false</c>.
		/// </returns>
		private static bool IsTagColumn(DataColumn dataCol)
		{
			return string.Equals(dataCol.ColumnName, "TAG", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Gets the col index.
		/// </summary>
		/// <param name="aqaCol">The aqa col.</param>
		/// <param name="colNumber">The col number.</param>
		/// <param name="colIndexMap">The col index map.</param>
		/// <returns></returns>
		private static uint? GetColIndex(DataColumn aqaCol, int colNumber, IReadOnlyDictionary<string, int> colIndexMap)
		{
			if (colIndexMap == null)
			{
				// Default: Include every column
				return Convert.ToUInt32(colNumber) + 1;
			}

			if (!colIndexMap.TryGetValue(aqaCol.ColumnName, out int index))
			{
				// Skip hidden column
				return null;
			}

			// Sheet columns are 1-based, and the map is 0-based.
			return Convert.ToUInt32(index) + 1;
		}

		/// <summary>
		/// Initialize header.
		/// </summary>
		/// <param name="dt">The dt.</param>
		/// <param name="mSheet">The mSheet.</param>
		/// <returns>lastColIndex</returns>
		private static uint InitializeSheetHeader(DataTable dt, SheetModel mSheet, Dictionary<string, int> columnIndices, out ColumnModel objectTypeColumn, out ColumnModel guidColumn)
		{
			uint colIndex = 0, lastColIndex = 0;
			var headerRow = mSheet.AddRow(1);
			var columnSourceRow = mSheet.AddRow(2);
			foreach (PelberaDataColumn col in dt.Columns)
			{
				var skipColumn = IsExcludedColumn(col.ColumnName);
				if (!skipColumn)
				{
					colIndex++;
					if (columnIndices != null)
					{
						// Skip hidden column
						int mappedColIndex;
						if (!columnIndices.TryGetValue(col.ColumnName, out mappedColIndex))
						{
							continue;
						}

						// With a view map, the column goes to its mapped position instead of the
						// running count.
						colIndex = (uint)mappedColIndex + 1;
					}

					var column = mSheet.AddColumn(Convert.ToInt32(colIndex), col.ColumnName, 15);
					headerRow.AddCell(column, col.ColumnName, styleIndex: 5, cellFormula: "");
					columnSourceRow.AddCell(column, col.Caption, styleIndex: 5, cellFormula: "");

					if (col.ColumnName == "PnPID")
					{
						// Only the PnPID column is recorded; the result is 0 if there is no such
						// column.
						lastColIndex = colIndex;
					}
				}
			}

			if (columnIndices != null)
			{
				// The two fixed columns go after the highest mapped index. For example, with a
				// maximum index of 4 the object type goes in column 6 and the GUID in column 7.
				colIndex = (uint)(columnIndices.Values.Max() + 1);
			}

			colIndex++;
			objectTypeColumn = mSheet.AddColumn(Convert.ToInt32(colIndex), "PT_ObjectType", 15);
			headerRow.AddCell(objectTypeColumn, "PT_ObjectType", styleIndex: 5, cellFormula: "");
			columnSourceRow.AddCell(objectTypeColumn, "PT_ObjectType", styleIndex: 5, cellFormula: "");
			colIndex++;
			guidColumn = mSheet.AddColumn(Convert.ToInt32(colIndex), "PnPGuid", 40);
			headerRow.AddCell(guidColumn, "PnPGuid", styleIndex: 5, cellFormula: "");
			columnSourceRow.AddCell(guidColumn, "PnPGuid", styleIndex: 5, cellFormula: "");
			return lastColIndex;
		}

		/// <summary>
		/// Determines whether [is excluded column] [the specified column name].
		/// </summary>
		/// <param name="columnName">Name of the column.</param>
		/// <returns>
		///   <c>true</c> if [is excluded column] [the specified column name]; otherwise, <c>false</c>.
		/// </returns>
		private static bool IsExcludedColumn(string columnName)
		{
			return columnName == "PT_ObjectType" || columnName == "PnPGuid";
		}

		/// <summary>
		/// Remove unnecessary columns.
		/// </summary>
		/// <param name="columnIndices">The columnIndices.</param>
		private static void RemoveUnnecessaryColumns(IDictionary<string, int> columnIndices) 
		{
			if (columnIndices != null)
			{
				columnIndices.Remove("PT_ObjectType");
				columnIndices.Remove("PnPGuid");
			}
		}

		/// <summary>
		/// Resolves explicitly imported column ordering and filtering from the Export Options
		/// and includes every column when none are specified.
		/// </summary>
		/// <param name="treeNode">The selected treeNode</param>
		/// <param name="dt">The data table whose column order will be overridden per the saved view configuration</param>
		/// <returns>Mapping of column index by column names from saved view or null to include all columns in the exported data.</returns>
		private Dictionary<string, int> GetColumnIndices(TreeListNode treeNode, DataTable dt)
		{
			if (_exportProgressForm.ViewConfiguration == null)
			{
				return null;
			}
			
			var newColumnIndices = new Dictionary<string, int>();
			// The selected node takes its column layout straight from the view configuration.
			// Child nodes use their own per-node settings below.
			if (treeNode == _exportProgressForm.ExportTreeNode)
            {
				// If export through context menu, then get column from exportTreeNode
				return _exportProgressForm.ViewConfiguration.GetColumnIndices();
			}

			// Get column order management from recursive node
			ViewNodeSettings viewNodeColumnsSettings = _exportProgressForm.ViewHandler.GetViewNodeColumnsSettings(treeNode, false);
			if (viewNodeColumnsSettings == null)
			{
				return null;
			}
			
			foreach (var columnIndex in Enumerable.Range(0, viewNodeColumnsSettings.ColumnsSettings.Count))
			{
				var columnSetting = viewNodeColumnsSettings.ColumnsSettings[columnIndex];
				if (columnSetting != null)
				{
					var columnName = columnSetting.Name;
					newColumnIndices[columnName] = columnIndex;
				}
			} 

			if (Manager.Instance.Settings.ViewOptions.HideEmptyColumns)
			{
				var colNamesNeedToRemove = new List<string>();
				foreach (var key in newColumnIndices.Keys)
				{
					var allEmpty = true;
					foreach (var row in dt.Rows)
					{
						var val = ((DataRow)row)[key];
						if ((val != null) && (String.IsNullOrEmpty(val.ToString()) == false))
						{
							allEmpty = false;
							break;
						}
					}

					if (allEmpty)
					{
						colNamesNeedToRemove.Add(key);
					}
				}

				//remove the empty columns
				foreach (var colName in colNamesNeedToRemove)
				{
					newColumnIndices.Remove(colName);
				}
				
				// Renumbers the columns that are left so there are no gaps. For example, {A:0,
				// B:2, C:3} with B removed becomes {A:0, C:1}.
				var orderedfinalColNames = newColumnIndices.OrderBy(o => o.Value).Select(o => o.Key).ToList();
				
				// Create a new ColumnIndices to prevent missing columns(gap in column order)
				newColumnIndices = new Dictionary<string, int>();
				
				for (var i = 0; i < orderedfinalColNames.Count; i++)
				{
					newColumnIndices[orderedfinalColNames[i]] = i;
				}
			}

			return newColumnIndices;
		}

		/// <summary>
		/// Resolves explicitly filtered data rows that should be exported.
		/// </summary>
		/// <param name="dt">The data table whose rows should be filtered.</param>
		/// <returns>Mapping of row index for row ObjIndexId or null to include every rows in the exported data.</returns>
		private Dictionary<int, int> GetRowIndices(DataTable dt)
		{
			if (_exportProgressForm.ViewConfiguration == null)
			{
				return null;
			}
			
			var allRowIndices = new Dictionary<int, int>();
			var finalIndices = new Dictionary<int, int>();
			foreach (PelberaDataRow row in dt.Rows)
			{
				var rowId = row.RowId;
				int rowIndex = _exportProgressForm.ViewConfiguration.GetRowIndex(rowId);

				// A negative index means the row is not part of the view and is left out.
				if (rowIndex >= 0)
				{
					allRowIndices[rowId] = rowIndex;
				}
			}

			// Keeps view order but packs the indices. For example, view indices 5, 9 and 12 become
			// 0, 1 and 2.
			var orderedPlantObjectIds = allRowIndices.OrderBy(o => o.Value).Select(o => o.Key).ToList();
			for (int i = 0; i < orderedPlantObjectIds.Count; i++)
			{
				finalIndices[orderedPlantObjectIds[i]] = i;
			}
			
			return finalIndices;
		}

		/// <summary>
		/// The NormalizeWorksheetName for normalize name
		/// </summary>
		/// <returns></returns>
		private static string NormalizeWorksheetName(string name)
		{
			// Clips to the 31-character sheet-name limit first, then replaces the characters sheet
			// names cannot contain.
			var sb = (name.Length > MaxWorksheetNameLength)
				? new StringBuilder(name, 0, MaxWorksheetNameLength, MaxWorksheetNameLength)
				: new StringBuilder(name);

			// Replace characters that are illegal in sheet names.
			for (var i = 0; i < sb.Length; i++)
			{
				if (sb[i] == ':' ||
					sb[i] == '\\' ||
					sb[i] == '/' ||
					sb[i] == '?' ||
					sb[i] == '*' ||
					sb[i] == '[' ||
					sb[i] == ']')
				{
					sb[i] = '_';
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Gets the referenced cell required to calculate the sub-formula in child sheet
		/// </summary>
		/// <param name="mSpreadSheet">The m spread sheet.</param>
		/// <param name="parentSheetName">Name of the parent sheet.</param>
		/// <param name="tagPartCell">The tag part cell.</param>
		/// <param name="objId"></param>
		/// <param name="isTagPart">flag to differentiate tag columns and non tag columns</param>
		/// <returns>Formula Cell</returns>
		private static string GetReferencedCell(SpreadSheetModel mSpreadSheet, string parentSheetName, string tagPartCell, PlantObjectId objId, bool isTagPart)
		{
			string formulaCell = "";
			// Get ParentSheet
			SheetModel mRefSheet = mSpreadSheet.GetSheetByName(parentSheetName);
			if (mRefSheet == null)
			{
				return formulaCell;
			}

			// Get the given row
			RowModel refRow = mRefSheet.GetRowByRowId((int)objId.RowId);
			if (refRow != null)
			{
				// To get the given column index
				ColumnModel refCol = mRefSheet.GetColumnByName(tagPartCell);
				if (refCol != null)
				{
					// To get the referenced cell for the given sub-formula
					CellModel refCellModel = refRow.GetCellByColumn(refCol);
					if (refCellModel != null)
					{
						formulaCell = $"'{parentSheetName}'!{refCellModel.Reference}";
					}
				}
			}

			if (!string.IsNullOrEmpty(formulaCell) && !isTagPart)
			{
				// Get referenced cell only if short tag has been identified
				formulaCell = $"=IF({formulaCell}=\"\",\"\",{formulaCell})";
			}

			return formulaCell;
		}

		/// <summary>
		/// Gets the tag cell
		/// </summary>
		/// <param name="mSpreadSheet">The m spread sheet.</param>
		/// <param name="tagFormat">The tag format.</param>
		/// <param name="tag">The tag.</param>
		/// <param name="searchStrings">The search strings.</param>
		/// <param name="tagValues">The tag values.</param>
		/// <param name="rowNum">The row num.</param>
		/// <param name="separator">The separator.</param>
		/// <param name="parentSheetName">Name of the parent sheet.</param>
		/// <param name="mSheet">The mSheet.</param>
		/// <param name="objId"></param>
		/// <param name="includeChildNode"></param>
		/// <returns>Tag Cell</returns>
		private static string GetTagCell(SpreadSheetModel mSpreadSheet, TagFormat tagFormat, string tag, string[] searchStrings, string[] tagValues, int rowNum, string[] separator, string parentSheetName, SheetModel mSheet, PlantObjectId objId, bool includeChildNode)
		{
			var formula = "=CONCATENATE(";
			var lastDelLength = 0;
			bool endsWithQuestionMark = false;

			// For symbols with no tag, edited tags do not end with ?
			if (!string.IsNullOrEmpty(tag) && tagValues.Length > 0)
			{
				// A trailing "?" is appended again only when the stored tag ends with one and the
				// last tag part has a value.
				endsWithQuestionMark = tag.EndsWith("?") && !string.IsNullOrEmpty(tagValues[tagValues.Length - 1]);
			}

			for (int part = 0; part < searchStrings.Length; part++)
			{
				var isSubFormula = false;
				if (!string.IsNullOrEmpty(tagFormat.Parts[part].ClassOrCategory))
				{
					// Add tag part calculated from db, with double quotes escaped for Excel
					var strToAppend = tagValues[part];
					if (strToAppend.Contains("\""))
					{
						// Excel escapes a quote inside a string literal by doubling it.
						strToAppend = strToAppend.Replace("\"", "\"\"");
					}

					formula = $"{formula}\"{strToAppend}\",\"{separator[part]}\",";
					lastDelLength = separator[part].Length;
					isSubFormula = true;
				}
				else
				{
					// Check if the current worksheet has the column name specified in search string, if available use it instead.
					var baseRow = mSheet.GetRowByIndex(1);
					if (baseRow != null)
					{
						var tagPartColumn = mSheet.GetColumnByName(searchStrings[part]);
						if (tagPartColumn != null)
						{
							//get the referenced cell to replace from tagValue
							var tagPartCell = baseRow.GetCellByColumn(tagPartColumn);
							if (tagPartCell != null)
							{
								var searchText = tagPartCell.Reference;
                                        // Get row num from excel
                                        var sub = searchText.Substring(0, searchText.LastIndexOf("1", StringComparison.CurrentCulture));
								// Turns the header cell reference into the same column on this
								// row; for example, "C1" with row 7 gives "C7". Column letters
								// hold no digits, so the last "1" is the header row number.
								var replaceText = sub + rowNum;
								// An empty tag part cell shows as "?" in the tag.
								var tagPartValue = $"IF(LEN({replaceText})=0, \"?\", {replaceText})";
								formula = $"{formula}{tagPartValue},\"{separator[part]}\",";
								lastDelLength = separator[part].Length;
								isSubFormula = true;
							}
						}
					}
				}
				
				if (!isSubFormula)
				{
					// if sub formula can not be formed
					string referencedRowValue = null;
					if (includeChildNode)
					{
						// Only in a recursive export can the value come from a parent sheet;
						// otherwise it is written as a literal.
						referencedRowValue = GetReferencedCell(mSpreadSheet, parentSheetName, searchStrings[part], objId, true);
					}

					if (string.IsNullOrEmpty(referencedRowValue))
					{
						// add tag part calculated from tag formula
						formula = $"{formula}\"{tagValues[part]}\",\"{separator[part]}\",";
						lastDelLength = separator[part].Length;
					}
					else
					{
						var tagPartValue = $"IF(LEN({referencedRowValue})=0, \"?\", {referencedRowValue})";
						formula = $"{formula}{tagPartValue},\"{separator[part]}\",";
						lastDelLength = separator[part].Length;
					}
				}
			}

			// Each part ends in ,"sep", and the final separator is cut off. For example, with
			// separator "-" the last 5 characters ,"-", are removed.
			var cropLength = lastDelLength + 4; // separator plus its quotes and surrounding commas

			// remove last symbol of concatenated tag value
			formula = formula.Substring(0, formula.Length - cropLength);

			// Add question mark only if defined in the tag and not in formula
			if (endsWithQuestionMark)
			{
				formula += ",\"?\"";
			}

			formula += ")"; // close main bracket

			return formula;
		}

		/// <summary>
		/// Builds secondary tag formulas for the row.
		/// Returns a map of Excel column name (property name) -> CONCATENATE formula.
		/// </summary>
		private Dictionary<string, string> BuildSecondaryTagFormulas(SpreadSheetModel mSpreadSheet, SheetModel mSheet, PlantObjectId objId, int rowNumber, ref string parentSheetName, bool includeChildNode)
		{
			if (objId.IsNull)
			{
				return null;
			}

			var cDef = ExportProgressForm.ActivePart.Database.GetObjectClass(objId);
			var secondary = cDef != null ? GetSecondaryTagsForClass(cDef.Name) : null;
			if (secondary == null)
			{
				return null;
			}

			parentSheetName = GetParentSheetName(objId) ?? parentSheetName;
			var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (var info in secondary)
			{
				var format = info.Format;
				var partsCount = format.Parts.Count;
				var searchStrings = new string[partsCount];
				var tagValues = new string[partsCount];
				var separators = new string[partsCount];
				var tagValObj = ExportProgressForm.ActivePart.ChangesManager.GetObjectProperty(objId, info.PropertyName);
				var tagValue = tagValObj != null ? tagValObj.ToString() : string.Empty;
				// RowId and property name together form the key, so one object can have a builder
				// for each secondary tag property.
				var cacheKey = objId.RowId + "|" + info.PropertyName;
				if (!_secondaryTagValueBuilders.TryGetValue(cacheKey, out var builder))
				{
					builder = new TagValueBuilder(objId, format, tagValue, ExportProgressForm.ActivePart.TagPartValueProvider, ExportProgressForm.ActivePart.ProjectPart, ExportProgressForm.ActivePart.ObjectDataAccessor, (IAutogenPropertyProvider)null);
					_secondaryTagValueBuilders[cacheKey] = builder;
				}
				for (int i = 0; i < partsCount; i++)
				{
					searchStrings[i] = format.Parts[i].Property;
					tagValues[i] = builder.GetTagPartValueAsString(i);
					separators[i] = format.Parts[i].Separator;
				}
				result[info.PropertyName] = GetTagCell(mSpreadSheet, format, tagValue, searchStrings, tagValues, rowNumber, separators, parentSheetName, mSheet, objId, includeChildNode);
			}
			return result.Count > 0 ? result : null;
		}

		/// <summary>
		/// Gets secondary tag info for an object class from the configured Assign Tag option values. Cached per export.
		/// </summary>
		private List<SecondaryTagInfo> GetSecondaryTagsForClass(string className)
		{
			if (string.IsNullOrEmpty(className))
			{
				return null;
			}
			if (_secondaryTagsByClass.TryGetValue(className, out var cached))
			{
				return cached;
			}
			var info = BuildSecondaryTags(className);
			// A null result is cached too, so classes without secondary tags are looked up only
			// once.
			_secondaryTagsByClass[className] = info;
			return info;
		}

		private List<SecondaryTagInfo> BuildSecondaryTags(string className)
		{
			var assignConfig = PlantProjectConfig.SettingsManager.Instance?.AssignTagPropertiesConfiguration;
			if (assignConfig == null || !assignConfig.OverrideStandardDialog)
			{
				return null;
			}
			var database = ExportProgressForm.ActivePart.Database;
			// P3D parts read the P3D class list; every other part type uses the P&ID list.
			var usedClasses = ExportProgressForm.ActivePart.PartType == ProjectPartType.Piping ? assignConfig.P3dClasses : assignConfig.PnIdClasses;
			if (usedClasses == null || usedClasses.Count == 0)
			{
				return null;
			}
			var classDef = database.GetClassDefinition(className);
			if (classDef == null)
			{
				return null;
			}
			var result = new List<SecondaryTagInfo>();
			var seenFormulaNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			// Exclude the standard tag format.
			var tagFormatName = classDef.TagFormatName;
			if (!string.IsNullOrEmpty(tagFormatName))
			{
				// Adding the standard tag format name first means a property configured with it is
				// never emitted again as a secondary tag.
				seenFormulaNames.Add(tagFormatName);
			}
			// Walk the class + its base classes so inherited configured properties are honoured.
			for (var cd = classDef; cd != null; cd = cd.BaseClass)
			{
				foreach (var classCfg in usedClasses)
				{
					if (!string.Equals(classCfg.Name, cd.Name, StringComparison.OrdinalIgnoreCase) || classCfg.Properties == null)
					{
						continue;
					}
					foreach (var propCfg in classCfg.Properties)
					{
						var formulaName = propCfg?.AdditionalTagFormat;
						// HashSet.Add returns false for a name already taken, so each formula name
						// yields one secondary tag at most.
						if (string.IsNullOrEmpty(formulaName) || !seenFormulaNames.Add(formulaName))
						{
							continue;
						}
						var format = database.GetTagFormatByName(formulaName);
						if (format != null)
						{
							result.Add(new SecondaryTagInfo { PropertyName = propCfg.Name, Format = format });
						}
					}
				}
			}
			return result.Count > 0 ? result : null;
		}

		private sealed class SecondaryTagInfo
		{
			public string PropertyName;
			public TagFormat Format;
		}

		/// <summary>
		/// Gets the row.
		/// </summary>
		/// <param name="wsData">The ws data.</param>
		/// <param name="rowIndex">Index of the row.</param>
		/// <returns></returns>
		private DocumentFormat.OpenXml.Spreadsheet.Row GetRow(DocumentFormat.OpenXml.Spreadsheet.SheetData wsData, uint rowIndex)
		{
			var row = wsData.Elements<DocumentFormat.OpenXml.Spreadsheet.Row>().FirstOrDefault(
				r => r.RowIndex.Value == rowIndex);
			if (row == null)
			{
				row = new DocumentFormat.OpenXml.Spreadsheet.Row { RowIndex = rowIndex };
				wsData.Append(row);
			}
			return row;
		}

		/// <summary>
		/// Read through all tree nodes and generate all worksheets.
		/// </summary>
		/// <param name="mSpreadSheet">The mSpreadSheet.</param>
		/// <param name="treeNode">The treeNode.</param>
		/// <param name="childNodeName">The childNodeName.</param>
		/// <returns>Success/Failure</returns>
		private bool WriteExcelForAllChildNodes(SpreadSheetModel mSpreadSheet, TreeListNode treeNode, string childNodeName)
		{
			if (_exportProgressForm.IsCancellationRequested)
			{
				return true;
			}

			// Sheets are made depth-first: every child's subtree is written before the node's own
			// sheet.
			foreach (TreeListNode node in treeNode.Nodes)
			{
				// Expands the node so its children are loaded before FirstNode and Nodes are read.
				ViewHandler.ExploreNode(node);

				if (node.FirstNode == null)
				{
					// Read all child nodes and excel work sheet will be created in recursive call
					WriteExcelForAllChildNodes(mSpreadSheet, node, string.Empty);
				}
				else
				{
					var firstNode = node.FirstNode[0].ToString();

					// Read all child nodes and excel work sheet will be created in recursive call
					WriteExcelForAllChildNodes(mSpreadSheet, node, firstNode);
				}
			}

			var dt = _exportProgressForm.ViewHandler.GetData(treeNode).Table;
			_exportProgressForm.Step($"{PlantToolsResources.MSG_Exporting} '{treeNode[0]}'");

			// Create Work Sheet
			return CreateWorkSheet(mSpreadSheet, treeNode, dt, childNodeName, true, false);
		}

		#endregion
		#region Members
		/// <summary>
		/// The maximum number of characters in worksheet name allowed by MS Excel.
		/// </summary>
		private const int MaxWorksheetNameLength = 31;

		/// <summary>
		/// The export progress form
		/// </summary>
		private readonly ExportProgressForm _exportProgressForm;

		/// <summary>
		/// Sets/Gets the filepath of the XLS to write.
		/// </summary>
		private readonly string _xlsFilePath;

		/// <summary>
		/// The include child node
		/// </summary>
		private readonly bool _includeChildNode;

		/// <summary>
		/// Maintain a map of localized class names to exported worksheet names.
		/// This is used to generate reference formulas to the parent worksheet for the child class.
		/// E.g. having Position of a connector reference the northing value of the parent point. 
		/// </summary>
		private readonly Dictionary<string, string> _classLocalizedNameToWorksheetNameDict = new Dictionary<string, string>();

		/// <summary>
		/// Caches <see cref="TagValueBuilder"/> instances per plant-object row so tag part values are resolved once per object.
		/// </summary>
		private readonly Dictionary<int, TagValueBuilder> _tagValueBuilders = new Dictionary<int, TagValueBuilder>();

		/// <summary>
		/// Caches secondary tag metadata per object class, resolved from configured Assign Tag option values.
		/// </summary>
		private readonly Dictionary<string, List<SecondaryTagInfo>> _secondaryTagsByClass = new Dictionary<string, List<SecondaryTagInfo>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Caches secondary tag value builders per (object, property).
		/// </summary>
		private readonly Dictionary<string, TagValueBuilder> _secondaryTagValueBuilders = new Dictionary<string, TagValueBuilder>();
		#endregion
	}
}
