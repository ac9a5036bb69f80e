/*
 * Reads edited plant property values from an opened Open XML workbook and writes the values that
 * differ back through the active project part's changes manager, reporting progress on an
 * ImportProgressForm. Import checks the sheet selection and hands over to ImportFromSpreadsheet.
 * That method first reads every chosen sheet with ReadFromWorksheet, then asks for confirmation if
 * needed, and only then writes each sheet's change list with ImportData. Reading identifies each
 * row's object from its type and GUID columns, and ProcessRowForChanges converts each editable
 * cell to the property's type before AddValueChange records it. One dictionary keyed by object and
 * column is shared across all sheets, so a value set by an earlier row or sheet becomes the
 * baseline for later ones, and errors are gathered in DataImportResult instead of stopping the
 * run.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using FenroNor.ElriTor;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantDataManagerCommon;
using log4net;
using FenroNor.DataCacheLibrary;

namespace FenroNor.PlantDataManager.DataImportExport
{
    /// <summary>
    /// Class that performs Excel imports.
    /// </summary>
    class ImportFromExcel
    {
        /// <summary>
        /// Resolved through the shared logger helper on every access instead of being stored in a
        /// field.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();
        private readonly ImportProgressForm _importProgressForm;
        private readonly string _importFilePath;
        private readonly SpreadsheetDocument _spreadsheet;
        private readonly List<string> _selectedSheets;
        /// <summary>
        /// This default and the one on _sheetCount are always replaced, because the only
        /// constructor assigns every field.
        /// </summary>
        private readonly bool _importAllSheets = true;
        private readonly int _sheetCount = -1;

        /// <summary>
        /// Data import result.
        /// </summary>
        public DataImportResult DataImportResult { get; } = new DataImportResult();

        /// <summary>
        /// Constructor for ImportFromExcel
        /// </summary>
        /// <param name="importProgressForm">Reference to ImportProgressForm Dialog this uses for displaying progress.</param>
        /// <param name="importFilePath">Path of Excel file.</param>
        /// <param name="spreadsheet">SpreadsheetDocument that is loaded.</param>
        /// <param name="selectedSheets">The selected sheets to import.</param>
        /// <param name="importAllSheets">Indicator to import all worksheets.</param>
        /// <param name="sheetCount">Number for all worksheets.</param>
        public ImportFromExcel(
            ImportProgressForm importProgressForm,
            string importFilePath,
            SpreadsheetDocument spreadsheet,
            List<string> selectedSheets,
            bool importAllSheets,
            int sheetCount)
        {
            // The spreadsheet arrives already opened; ImportFromSpreadsheet disposes it once its
            // work ends, whether it succeeds or fails.
            _importProgressForm = importProgressForm;
            _importFilePath = importFilePath;
            _spreadsheet = spreadsheet;
            _selectedSheets = selectedSheets;
            _importAllSheets = importAllSheets;
            _sheetCount = sheetCount;
        }

        /// <summary>
        /// Imports worksheet data from already opened Excel file.
        /// </summary>
        /// <param name="dwgGuids">List of drawings related to the underlying P&amp;ID objects.</param>
        public void Import(ref List<string> dwgGuids)
        {
            // If there is no document, or if the import is partial and no sheet is chosen, nothing
            // is read and the progress form is left as it is.
            if (_spreadsheet != null)
            {
                if (_importAllSheets || (_selectedSheets != null && _selectedSheets.Count > 0))
                {
                    // dwgGuids is passed by ref so that a list created during reading, when the
                    // caller passed null, reaches the caller.
                    ImportFromSpreadsheet(_spreadsheet, _selectedSheets, _importAllSheets, _sheetCount, ref dwgGuids);
                }
            }
        }

        /// <summary>
        /// Imports worksheet data from already opened Excel file.
        /// </summary>
        /// <param name="spreadsheet">The spreadhseet object.</param>
        /// <param name="selectedSheets">All worksheets to import.</param>
        /// <param name="importAllSheets">Indicates if we are importing all column from all sheets.</param>
        /// <param name="sheetCount">Total count of sheets in Excel file.</param>
        /// <param name="dwgGuids">List of drawings related to the underlying P&amp;ID objects.</param>
        private void ImportFromSpreadsheet(SpreadsheetDocument spreadsheet, List<string> selectedSheets, bool importAllSheets, int sheetCount, ref List<string> dwgGuids)
        {
            // Records whether the document was disposed on the normal path, so that the finally
            // block disposes it and closes the form only after an early exit or a caught
            // exception.
            bool excelClosed = false;
            try
            {
                // A selection list that exists but is empty, or a sheet count of zero, ends the
                // run before any sheet is read. A null selection passes this check and is only
                // tested for a partial import, inside the posted callback.
                if (spreadsheet == null || selectedSheets?.Count == 0 || sheetCount == 0)
                {
                    _importProgressForm.Close();
                    return;
                }

                // Post queues the maximum update on the form's synchronization context without
                // waiting, so the reading below starts at once.
                _importProgressForm.SynchronizationContext.Post(
                    _ =>
                    {
                        if (importAllSheets)
                        {
                            // Each sheet takes one step to read and one to import, plus one step
                            // for the closing message; with 3 sheets the maximum is 3 * 2 + 1 = 7.
                            _importProgressForm.ProgressBar.Properties.Maximum = sheetCount * 2 + 1; // Reading + Importing + 1 (to import)
                        }
                        else
                        {
                            if (selectedSheets == null) throw new Exception(PlantToolsResources.DataImport_Excel_NoWorksheetSelected);

                            _importProgressForm.ProgressBar.Properties.Maximum = selectedSheets.Count * 2 + 1; // Reading + Importing + 1 (to import)
                        }
                    },
                    null);

                // Shared by every sheet read in this run: for each object it maps a property
                // column to the latest change recorded for it, so later rows compare against
                // earlier edits instead of the stored value.
                Dictionary<PlantObjectId, Dictionary<string, ExcelCellInfo>> objIdColumnChanges = new Dictionary<PlantObjectId, Dictionary<string, ExcelCellInfo>>();
                // Holds the change list of each sheet, keyed by sheet name. Because the lists are
                // kept here, all reading finishes before any value is written.
                List<KeyValuePair<string, List<ExcelCellInfo>>> allImportData = new List<KeyValuePair<string, List<ExcelCellInfo>>>();

                // Sheets are visited in the workbook's own order. The selection only filters them
                // by name, so the order of the selection has no effect.
                foreach (var sheet in spreadsheet.WorkbookPart.Workbook.Descendants<Sheet>())
                {
                    if (importAllSheets || selectedSheets.Contains(sheet.Name))
                    {
                        // Each sheet read advances the bar by one step and shows the sheet name.
                        _importProgressForm.Step(string.Format(PlantToolsResources.DataImport_Excel_Reading, sheet.Name));
                        var importData = ReadFromWorksheet(spreadsheet, sheet, objIdColumnChanges, ref dwgGuids);
                        // A sheet that failed to read still adds its partial or empty list, so it
                        // also receives an import step later.
                        allImportData.Add(new KeyValuePair<string, List<ExcelCellInfo>>(sheet.Name, importData));
                    }
                }

                // All sheets are checked together, so at most one confirmation dialog appears for
                // the whole file.
                bool showDialogToContinueOrStop = ImportUtils.IsInvalidDataToBeImported(allImportData);
                bool doImport = true;
                if (showDialogToContinueOrStop)
                {
                    // Cancel skips writing for every sheet. Errors recorded while reading remain,
                    // and a closing message is still stepped.
                    if (ImportUtils.ShowPropertyValueExceedsLengthLimitDialog() == System.Windows.Forms.DialogResult.Cancel)
                    {
                        doImport = false;
                    }
                }

                if (doImport)
                {
                    foreach (var importData in allImportData)
                    {
                        _importProgressForm.Step(string.Format(PlantToolsResources.DataImport_Excel_Importing, importData.Key));

                        // ImportData records the failure of a single item and carries on, so one
                        // bad value does not stop the remaining items or sheets.
                        ImportData(importData.Value);
                    }
                }

                // On the normal path the document is disposed here. Setting excelClosed stops the
                // finally block from disposing it again and from closing the progress form, which
                // stays open to show the closing message.
                spreadsheet.Dispose();
                excelClosed = true;

                if (DataImportResult.HasErrors)
                {
                    _importProgressForm.Step(PlantToolsResources.MSG_FailedToImport);
                }
                else
                {
                    // The closing message uses the last step of the progress maximum.
                    _importProgressForm.Step(PlantToolsResources.MSG_ImportComplete);
                }
            }
            catch (NullReferenceException nullRefError)
            {
                // A null reference, such as a workbook without a workbook part, shows the failure
                // text without the exception message; the finally block then disposes the document
                // and closes the form.
                GenericDialog.ShowError(114, _importProgressForm, PlantToolsResources.ErrorText, PlantToolsResources.MSG_FailedToImport, nullRefError);
                Log.Error(nullRefError.Message, nullRefError);
            }
            catch (Exception ex)
            {
                // Any other exception appends its message to the failure text shown to the user
                // before it is logged.
                GenericDialog.ShowError(115, _importProgressForm, PlantToolsResources.ErrorText, PlantToolsResources.MSG_FailedToImport + ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                // A failure while disposing or closing is logged and swallowed, so the finally
                // block itself never throws.
                try
                {
                    if (!excelClosed)
                    {
                        spreadsheet?.Dispose();
                        _importProgressForm?.Close();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Reads from spreadhseet and composes cell content for those that has changed.
        /// </summary>
        /// <param name="spreadsheet">Document to read.</param>
        /// <param name="sheet">Worksheet to read.</param>
        /// <param name="objIdColumnChanges">Objects and their changed properties.</param>
        /// <param name="dwgGuids">List of drawings related to the underlying P&amp;ID objects.</param>
        /// <returns>List of modified cells for this worksheet.</returns>
        private List<ExcelCellInfo> ReadFromWorksheet(SpreadsheetDocument spreadsheet, Sheet sheet, Dictionary<PlantObjectId, Dictionary<string, ExcelCellInfo>> objIdColumnChanges, ref List<string> dwgGuids)
        {
            // This list is returned even when an error occurs, so a sheet that fails midway still
            // contributes the changes collected before the failure.
            List<ExcelCellInfo> changes = new List<ExcelCellInfo>();

            try
            {
                // The sheet's relationship id resolves to its WorksheetPart. A part of another
                // type gives null and fails here, which lands in the catch below as an unspecified
                // error for this sheet.
                IEnumerable<Row> rows = ((((spreadsheet.WorkbookPart.GetPartById(sheet.Id)) as WorksheetPart).Worksheet).GetFirstChild<SheetData>()).Descendants<Row>().ToList();
                // Row 1 holds the column names, and only cells present in that row are listed. An
                // empty sheet makes ElementAt(0) throw into the same catch.
                List<string> columns = rows.ElementAt(0).Cast<Cell>().Select(cell => GetCellValue(spreadsheet, cell)).ToList();

                // PnPID takes the first matching header, while the type and GUID columns take the
                // last one. When headers are duplicated, the rightmost type and GUID columns
                // identify the object.
                int pidColIndex = columns.IndexOf("PnPID");
                int objTypeColIndex = columns.LastIndexOf("PT_ObjectType");
                int guidColIndex = columns.LastIndexOf("PnPGuid");

                // A missing identifying column throws. The catch records it as an unspecified
                // error for this sheet, and the sheet yields no changes.
                EnsureColumnExists(pidColIndex, "PnPID");
                EnsureColumnExists(objTypeColIndex, "PT_ObjectType");
                EnsureColumnExists(guidColIndex, "PnPGuid");

                int rowCount = 0;
                foreach (var row in rows)
                {
                    // rowCount counts Row elements in file order, starting at 1, and is the row
                    // number stored with errors and changes.
                    rowCount++;
                    if (rowCount > 2) // Headers / meta data is in row 1 and 2
                    {
                        // values has one entry per header column, keyed by zero-based index, and
                        // each entry holds the cell text and a hidden flag.
                        Dictionary<int, KeyValuePair<string, bool>> values = ExtractRowValues(spreadsheet, row, columns.Count);

                        // A row whose type or GUID lookup throws is skipped silently; no error is
                        // recorded for it.
                        if (values.Any() &&
                            TryExtractObjectAttributes(values, objTypeColIndex, guidColIndex, out string objType, out string objGuid))
                        {
                            // The lookup also yields the GUID of the drawing the object belongs
                            // to; a blank drawing GUID is not collected.
                            PlantObjectId objId = ImportUtils.GetPlantObjectId(objGuid, objType, out string dwgGuid);
                            if (!string.IsNullOrWhiteSpace(dwgGuid))
                            {
                                // A null list from the caller is created on first use, and
                                // duplicates are filtered so that each drawing GUID appears once.
                                if (dwgGuids == null)
                                {
                                    dwgGuids = new List<string>();
                                }

                                if (!dwgGuids.Contains(dwgGuid))
                                {
                                    dwgGuids.Add(dwgGuid);
                                }
                            }

                            // Both the id itself and the changes manager must accept the object.
                            // Otherwise the row is recorded as an invalid object with its row
                            // number and skipped.
                            if (objId.IsValid && ImportProgressForm.CurrentProject.ActivePart.ChangesManager.IsObjectValid(objId))
                            {
                                // Changes for this row are appended to changes and registered in
                                // objIdColumnChanges, where they become the baseline for later
                                // rows.
                                ProcessRowForChanges(columns, values, objId, sheet.Name, rowCount, pidColIndex, objTypeColIndex, changes, objIdColumnChanges);
                            }
                            else
                            {
                                // Invalid Object
                                string message = DataImportResult.AddInvalidObjectError(_importFilePath, rowCount, sheet.Name);
                                Log.Error(message);
                            }
                        }
                    }
                }

                return changes;
            }
            catch (Exception ex)
            {
                // Unspecified error
                string message = DataImportResult.AddUnspecifiedError(_importFilePath, ex.Message, sheet.Name);
                Log.Error(message, ex);

                return changes;
            }
        }

        /// <summary>
        /// Finds value of a cell.
        /// </summary>
        /// <param name="document">Document holding the cell.</param>
        /// <param name="cell">Cell to check.</param>
        /// <returns>The string value of the cell.</returns>
        private static string GetCellValue(SpreadsheetDocument document, Cell cell)
        {
            // The shared string part is fetched before any check, but it is only used for
            // shared-string cells.
            SharedStringTablePart stringTablePart = document.WorkbookPart.SharedStringTablePart;

            // A cell without a value element yields an empty string, which ProcessRowForChanges
            // treats as clearing the property.
            if (cell.CellValue == null)
            {
                return string.Empty;
            }

            string value = cell.CellValue.InnerText;

            // A shared-string cell stores an index into the workbook's shared string table; for
            // example, a stored 3 returns the text of the fourth entry. Other cells return their
            // raw stored text, which for numbers is the invariant form such as 1.5 and for
            // booleans is 1 or 0.
            if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
            {
                return stringTablePart.SharedStringTable.ChildElements[Int32.Parse(cell.CellValue.InnerText)].InnerText;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Ensures that a column exists in the Excel file.
        /// </summary>
        /// <param name="colIndex">The colIndex value.</param>
        /// <param name="colName">The colName value.</param>
        private static void EnsureColumnExists(int colIndex, string colName)
        {
            // IndexOf and LastIndexOf return -1 when the header is absent; the thrown message
            // names the missing column.
            if (colIndex == -1)
            {
                throw new Exception(string.Format(PlantToolsResources.DataImport_Excel_ObjectIdentifyingColumnMissing, colName));
            }
        }

        /// <summary>
        /// Extracts all values from a row.
        /// </summary>
        /// <param name="spreadsheet">The spreadsheet value.</param>
        /// <param name="row">The row value.</param>
        /// <param name="maxColIndex">The maxColIndex value.</param>
        /// <returns>The resulting Dictionary&lt;int, KeyValuePair&lt;string, bool&gt;&gt;.</returns>
        private static Dictionary<int, KeyValuePair<string, bool>> ExtractRowValues(SpreadsheetDocument spreadsheet, Row row, int maxColIndex)
        {
            Dictionary<int, KeyValuePair<string, bool>> values = new Dictionary<int, KeyValuePair<string, bool>>();
            // Every header column is pre-filled, so a cell that is absent from the row reads as an
            // empty, visible value. Clearing a cell in Excel can therefore clear the property.
            for (int i = 0; i < maxColIndex; i++)
            {
                values.Add(i, new KeyValuePair<string, bool>(String.Empty, false)); // Init with empty values
            }

            // Only cells actually present in the row are visited, in file order.
            foreach (Cell cell in row.Descendants<Cell>())
            {
                string value = GetCellValue(spreadsheet, cell);
                bool isHiddenColumn = false;
                if (cell.StyleIndex != null)
                {
                    // A style index of exactly 4 marks the cell as hidden; ProcessRowForChanges
                    // skips such cells.
                    isHiddenColumn = cell.StyleIndex == 4;
                }
                // The letters of CellReference give a one-based column number, which is turned
                // here into the zero-based header index; for example, C7 gives 3 and so index 2.
                int columnIndex = ColumnIndex(cell.CellReference) - 1;

                // The indexer overwrites the pre-filled entry, or adds a new key when a cell lies
                // to the right of the last header column.
                values[columnIndex] = new KeyValuePair<string, bool>(value, isHiddenColumn);
            }

            return values;
        }

        /// <summary>
        /// Returns column index for a certain spreadsheet reference.
        /// </summary>
        /// <param name="reference">Cell reference i.e. "B1".</param>
        /// <returns>Column index i.e. 2.</returns>
        private static int ColumnIndex(string reference)
        {
            // Letters are read as base-26 digits from A=1 to Z=26. For AB12, A gives 1, then B
            // gives 1*26+2=28, and the digit 1 (code 49) stops the loop.
            int index = 0;
            reference = reference.ToUpper();
            // Characters with codes of 65 and above count as letters, so the first digit ends the
            // column part; ToUpper lets lower-case references give the same result.
            for (int i = 0; i < reference.Length && reference[i] >= 65; i++)
                index = index * 26 + ((int)reference[i] - 64);
            return index;
        }

        /// <summary>
        /// Tests to see if object can be identified and changes set.
        /// </summary>
        /// <param name="values">Spreadsheet row to use for values.</param>
        /// <param name="objTypeColIndex">Index of column containing object type.</param>
        /// <param name="objGuidColIndex">Index of column containing object guid.</param>
        /// <param name="objType">Object Type extracted from spreadsheet.</param>
        /// <param name="objGuid">Object Guid extracted from spreadsheet.</param>
        /// <returns>Indicates if object can be identified.</returns>
        private static bool TryExtractObjectAttributes(Dictionary<int, KeyValuePair<string, bool>> values, int objTypeColIndex, int objGuidColIndex, out string objType, out string objGuid)
        {
            // The outputs are set first, so the out parameters hold empty strings when the lookup
            // throws.
            objType = string.Empty;
            objGuid = string.Empty;

            try
            {
                // Both indices come from the header row, so they lie inside the pre-filled range;
                // any exception still becomes a false result instead of propagating.
                objType = values[objTypeColIndex].Key;
                objGuid = values[objGuidColIndex].Key;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Processes row and checks for differences.
        /// </summary>
        /// <param name="columns">Columns to iterate on.</param>
        /// <param name="values">Values for this row.</param>
        /// <param name="objId">Found Object ID.</param>
        /// <param name="sheetName">Excel sheet Name.</param>
        /// <param name="rowCount">Excel row number. Used for descriptive exceptions only.</param>
        /// <param name="pidColIndex">Index of column containing PID id.</param>
        /// <param name="objTypeColIndex">Index of column containing object type.</param>
        /// <param name="changes">All changes.</param>
        /// <param name="objIdColumnChanges">Dictionary of List of Tuples (propertyname, changed value)</param>
        private void ProcessRowForChanges(List<string> columns, Dictionary<int, KeyValuePair<string, bool>> values, PlantObjectId objId, string sheetName, int rowCount, int pidColIndex, int objTypeColIndex, List<ExcelCellInfo> changes, Dictionary<PlantObjectId, Dictionary<string, ExcelCellInfo>> objIdColumnChanges)
        {
            // Import data
            for (int i = 0; i < columns.Count; i++)
            {
                // The loop covers header columns only, so cells to the right of the last header
                // are ignored.
                string columnName = columns[i];
                // The PnPID and object type columns are never written. The GUID column is not
                // excluded here and goes through the property checks below like any other column.
                if (i != pidColIndex && i != objTypeColIndex && values.ContainsKey(i))  // Ignore uneditable columns
                {
                    // The bool in each entry is the hidden flag taken from the cell style.
                    if (!values[i].Value)   // Don't import hidden columns
                    {
                        // The class definition is fetched again for each column of the row.
                        IClassDefinition classDef = ImportProgressForm.CurrentProject.ActivePart.Database.GetObjectClass(objId);
                        // From here on the undecorated name is used for the property check, the
                        // current-value lookup and the recorded change.
                        columnName = columnName.GetUndecoratedColumnName();

                        // A header with no matching property on the object's class is ignored for
                        // this row.
                        if (classDef.HasProperty(columnName, false))
                        {
                            IClassPropertyDefinition prop = classDef.GetProperty(columnName);

                            // Read-only and extension-column properties are skipped. The single &
                            // evaluates both operands and gives the same result as && would.
                            if (prop != null && !prop.ReadOnly & !prop.IsExtensionColumn)
                            {
                                // PT Tag not allowed to be modified
                                if (prop.Name == "Tag")
                                {
                                    continue;
                                }

                                // The cell text is kept as an object, and every branch below casts
                                // it back to string.
                                object newValue = values[i].Key;
                                // The baseline is the latest change recorded for this object and
                                // column in this run, or the stored value when there is none.
                                object currentValue = GetCurrentValue(objId, columnName, objIdColumnChanges);

                                // Equal values produce no change, so unchanged cells never reach
                                // the changes manager.
                                if (!ValueComparer.AreValuesEqual(currentValue, newValue))
                                {
                                    try
                                    {
                                        // Conversion follows the property's declared type. In the
                                        // numeric and boolean branches an empty cell becomes
                                        // DBNull.Value.
                                        if (prop.DataType == typeof(System.String))
                                        {
                                            // String properties take the cell text exactly as it
                                            // is, including an empty string.
                                            AddValueChange(objId, columnName, (string)newValue, currentValue, sheetName, rowCount, prop.LocalizedDisplayName, changes, objIdColumnChanges);
                                        }
                                        else if (prop.DataType == typeof(Double))
                                        {
                                            // Example: 1.5 parses in the invariant culture. 1,5
                                            // fails there because NumberStyles.Float allows no
                                            // group separator, and then parses as 1.5 under a
                                            // current culture that uses a decimal comma.
                                            if (string.IsNullOrEmpty((string)newValue))
                                            {
                                                AddValueChange(objId, columnName, DBNull.Value, currentValue, sheetName, rowCount, prop.LocalizedDisplayName, changes, objIdColumnChanges);
                                            }
                                            else
                                            {
                                                // A number cell holds its invariant form ("1.5");
                                                // text that is no such number, as the export
                                                // writes it, is read in the current culture.
                                                if (double.TryParse((string)newValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double doubleValue) || double.TryParse((string)newValue, out doubleValue))
                                                {
                                                    AddValueChange(objId, columnName, doubleValue, currentValue, sheetName, rowCount, prop.LocalizedDisplayName, changes, objIdColumnChanges);
                                                }
                                                else
                                                {
                                                    // The exception is caught below and recorded as a
                                                    // field error for this row and property; the loop
                                                    // then continues with the next column.
                                                    throw new PDMException(string.Format(PlantToolsResources.DataImport_NumericValueError, (string)newValue));
                                                }
                                            }
                                        }
                                        else if (prop.DataType == typeof(Boolean))
                                        {
                                            if (string.IsNullOrEmpty((string)newValue))
                                            {
                                                AddValueChange(objId, columnName, DBNull.Value, currentValue, sheetName, rowCount, prop.LocalizedDisplayName, changes, objIdColumnChanges);
                                            }
                                            else
                                            {
                                                bool boolValue = false;
                                                bool valueIsSet = false;
                                                // 1 and 0 are checked first because boolean cells
                                                // store those values. Other text goes to
                                                // bool.TryParse, which accepts True or False in any
                                                // letter case.
                                                if ((string)newValue == "1")
                                                {
                                                    boolValue = true;
                                                    valueIsSet = true;
                                                }
                                                else if ((string)newValue == "0")
                                                {
                                                    boolValue = false;
                                                    valueIsSet = true;
                                                }

                                                // valueIsSet short-circuits TryParse, so a boolValue
                                                // taken from 1 or 0 is not overwritten.
                                                if (valueIsSet || bool.TryParse((string)newValue, out boolValue))
                                                {
                                                    AddValueChange(objId, columnName, boolValue, currentValue, sheetName, rowCount, prop.LocalizedDisplayName, changes, objIdColumnChanges);
                                                }
                                                else
                                                {
                                                    throw new PDMException(string.Format(PlantToolsResources.DataImport_BooleanValueError, (string)newValue));
                                                }
                                            }
                                        }
                                        else if (prop.DataType == typeof(Int16) || prop.DataType == typeof(Int32) || prop.DataType == typeof(Int64) ||
                                                 prop.DataType == typeof(UInt16) || prop.DataType == typeof(UInt32) || prop.DataType == typeof(UInt64))
                                        {
                                            // Each integer type is parsed with its own TryParse in
                                            // the current culture. Text outside the type's range,
                                            // such as 70000 for Int16 or -1 for an unsigned type,
                                            // or text with a decimal part such as 2.0, fails and
                                            // becomes a field error.
                                            if (string.IsNullOrEmpty((string)newValue))
                                            {
                                                AddValueChange(objId, columnName, DBNull.Value, currentValue, sheetName, rowCount, prop.LocalizedDisplayName, changes, objIdColumnChanges);
                                            }
                                            else
                                            {
                                                if (prop.DataType == typeof(Int16))
                                                {
                                                    if (Int16.TryParse((string)newValue, out Int16 value))
                                                    {
                                                        AddValueChange(objId, columnName, value, currentValue, sheetName, rowCount, prop.LocalizedDisplayName, changes, objIdColumnChanges);
                                                    }
                                                    else
                                                    {
                                                        throw new PDMException(string.Format(PlantToolsResources.DataImport_NumericValueError, (string)newValue));
                                                    }
                                                }
                                                else if (prop.DataType == typeof(Int32))
                                                {
                                                    if (Int32.TryParse((string)newValue, out Int32 value))
                                                    {
                                                        AddValueChange(objId, columnName, value, currentValue, sheetName, rowCount, prop.LocalizedDisplayName, changes, objIdColumnChanges);
                                                    }
                                                    else
                                                    {
                                                        throw new PDMException(string.Format(PlantToolsResources.DataImport_NumericValueError, (string)newValue));
                                                    }
                                                }
                                                else if (prop.DataType == typeof(Int64))
                                                {
                                                    if (Int64.TryParse((string)newValue, out Int64 value))
                                                    {
                                                        AddValueChange(objId, columnName, value, currentValue, sheetName, rowCount, prop.LocalizedDisplayName, changes, objIdColumnChanges);
                                                    }
                                                    else
                                                    {
                                                        throw new PDMException(string.Format(PlantToolsResources.DataImport_NumericValueError, (string)newValue));
                                                    }
                                                }
                                                else if (prop.DataType == typeof(UInt16))
                                                {
                                                    if (UInt16.TryParse((string)newValue, out UInt16 value))
                                                    {
                                                        AddValueChange(objId, columnName, value, currentValue, sheetName, rowCount, prop.LocalizedDisplayName, changes, objIdColumnChanges);
                                                    }
                                                    else
                                                    {
                                                        throw new PDMException(string.Format(PlantToolsResources.DataImport_NumericValueError, (string)newValue));
                                                    }
                                                }
                                                else if (prop.DataType == typeof(UInt32))
                                                {
                                                    if (UInt32.TryParse((string)newValue, out UInt32 value))
                                                    {
                                                        AddValueChange(objId, columnName, value, currentValue, sheetName, rowCount, prop.LocalizedDisplayName, changes, objIdColumnChanges);
                                                    }
                                                    else
                                                    {
                                                        throw new PDMException(string.Format(PlantToolsResources.DataImport_NumericValueError, (string)newValue));
                                                    }
                                                }
                                                else if (prop.DataType == typeof(UInt64))
                                                {
                                                    if (UInt64.TryParse((string)newValue, out UInt64 value))
                                                    {
                                                        AddValueChange(objId, columnName, value, currentValue, sheetName, rowCount, prop.LocalizedDisplayName, changes, objIdColumnChanges);
                                                    }
                                                    else
                                                    {
                                                        throw new PDMException(string.Format(PlantToolsResources.DataImport_NumericValueError, (string)newValue));
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Just add it!
                                            AddValueChange(objId, columnName, (string)newValue, currentValue, sheetName, rowCount, prop.LocalizedDisplayName, changes, objIdColumnChanges);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Conversion error
                                        string message = DataImportResult.AddFieldError(_importFilePath, rowCount, prop.LocalizedDisplayName, ex.Message, sheetName);
                                        Log.Error(message, ex);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets current ExcelCellInfo
        /// </summary>
        /// <param name="objId">Object id.</param>
        /// <param name="columnName">Column name.</param>
        /// <param name="objIdColumnChanges">Changes Dictionary.</param>
        /// <returns>ExcelCellInfo if found, otherwise null.</returns>
        private ExcelCellInfo GetCurrentExcelCellInfo(PlantObjectId objId, string columnName, Dictionary<PlantObjectId, Dictionary<string, ExcelCellInfo>> objIdColumnChanges)
        {
            // Looks up by object and then by column; a null dictionary, an unknown object or an
            // unknown column all give null.
            ExcelCellInfo cellInfo = null;

            Dictionary<string, ExcelCellInfo> columnChanges = null;
            if (objIdColumnChanges != null && objIdColumnChanges.ContainsKey(objId))
            {
                columnChanges = objIdColumnChanges[objId];
            }

            if (columnChanges != null)
            {
                if (columnChanges.ContainsKey(columnName))
                {
                    cellInfo = columnChanges[columnName];
                }
            }

            return cellInfo;
        }

        /// <summary>
        /// Gets currentm value, checks if there is a newer value first.
        /// </summary>
        /// <param name="objId">Object id.</param>
        /// <param name="columnName">Column name.</param>
        /// <param name="objIdColumnChanges">Changes Dictionary.</param>
        /// <returns>Current value if found, otherwise null.</returns>
        private object GetCurrentValue(PlantObjectId objId, string columnName, Dictionary<PlantObjectId, Dictionary<string, ExcelCellInfo>> objIdColumnChanges)
        {
            object currentValue = null;

            // A change already recorded in this run takes precedence, so a second row for the same
            // object and column compares against the first row's new value and not the stored one.
            ExcelCellInfo cellInfo = GetCurrentExcelCellInfo(objId, columnName, objIdColumnChanges);
            if (cellInfo != null)
            {
                currentValue = cellInfo.NewValue;
            }
            else
            {
                // Without a recorded change, the value is read through the changes manager.
                currentValue = ImportProgressForm.CurrentProject.ActivePart.ChangesManager.GetObjectProperty(objId, columnName);
            }

            return currentValue;
        }

        /// <summary>
        /// Adds a field value change. Accumulates multiple changes if any.
        /// </summary>
        /// <param name="objId">The objId value.</param>
        /// <param name="columnName">The columnName value.</param>
        /// <param name="newValue">The newValue value.</param>
        /// <param name="currentValue">The currentValue value.</param>
        /// <param name="sheetName">The sheetName value.</param>
        /// <param name="rowCount">The rowCount value.</param>
        /// <param name="localizedDisplayName">The localized display name value.</param>
        /// <param name="changes">The changes value.</param>
        /// <param name="objIdColumnChanges">The objId column changes value.</param>
        private void AddValueChange(FenroNor.ElriTor.PlantObjectId objId, string columnName, object newValue, object currentValue, string sheetName, int rowCount, string localizedDisplayName, List<ExcelCellInfo> changes, Dictionary<FenroNor.ElriTor.PlantObjectId, Dictionary<string, ExcelCellInfo>> objIdColumnChanges)
        {
            // A new entry is added unless an existing entry for this object and column makes it
            // redundant.
            bool doAdd = true;

            ExcelCellInfo cellInfo = GetCurrentExcelCellInfo(objId, columnName, objIdColumnChanges);
            if (cellInfo != null)
            {
                // There are several entries for this object and column (PT_TagNo for example), repeating columns, etc.
                // Check if changes are already made (from a previous row)
                object nv = cellInfo.NewValue;
                object cv = cellInfo.CurrentValue;
                // With an existing entry, nv is that entry's new value and cv the value it started
                // from. The change is dropped only when the incoming value equals cv and the
                // passed current value equals nv.
                doAdd = (!ValueComparer.AreValuesEqual(cv, newValue) || !ValueComparer.AreValuesEqual(nv, currentValue));

                if (doAdd)
                {
                    // Modify captured value (since we are not using a new list entry for this value change)
                    cellInfo.NewValue = newValue;
                    // The earlier entry, which may sit in another sheet's list, is updated in
                    // place to the newest value, and the new entry inherits its starting value.
                    // Example: stored A, row 3 sets B, giving an entry B from A. Row 5 then sets
                    // C, so the first entry now holds C and a new entry C from A is added.
                    currentValue = cv;
                }
            }

            if (doAdd)
            {
                ExcelCellInfo change = new ExcelCellInfo(objId, columnName, newValue, currentValue, sheetName, rowCount, localizedDisplayName);
                // changes is the list for the sheet being read, while objIdColumnChanges spans
                // every sheet of the run.
                changes.Add(change);

                Dictionary<string, ExcelCellInfo> columnChanges = null;
                if (objIdColumnChanges.ContainsKey(objId))
                {
                    columnChanges = objIdColumnChanges[objId];
                }
                else
                {
                    // The inner dictionary is created on the first change for an object. The
                    // column slot always points at the newest entry, which later rows use as their
                    // baseline.
                    objIdColumnChanges[objId] = columnChanges = new Dictionary<string, ExcelCellInfo>();
                }

                columnChanges[columnName] = change;
            }
        }

        /// <summary>
        /// Imports a value data.
        /// </summary>
        /// <param name="list">The list value.</param>
        private void ImportData(List<ExcelCellInfo> list)
        {
            // Entries are written in the order they were recorded within the given sheet's list.
            foreach (ExcelCellInfo item in list)
            {
                // A failure for one entry is recorded with its worksheet and row, and the loop
                // moves on to the next entry.
                try
                {
                    // A property with no acquisition mode is switched to Override before writing;
                    // a mode that is already set is left unchanged.
                    if (ImportProgressForm.CurrentProject.ActivePart.ChangesManager.GetAcquisitionMode(item.ObjectId, item.PropertyName) == AcquisitionMode.None)
                    {
                        ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetAcquisitionMode(item.ObjectId, item.PropertyName, AcquisitionMode.Override);
                    }

                    // Each value goes to the changes manager tagged with
                    // ChangeSource.ExtensionLink.
                    ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetNewData(item.ObjectId, item.PropertyName, item.NewValue, ChangeSource.ExtensionLink, null);
                }
                catch (Exception ex)
                {
                    // Import error
                    string message = DataImportResult.AddFieldError(_importFilePath, item.ExcelRow, item.ExcelColumn, ex.Message, item.Worksheet);
                    Log.Error(message, ex);
                }
            }
        }
    }
}
