/*
 * Reads a delimited text file into a table of string cells and writes those cells into plant
 * objects of the current project as user changes, recording row and field problems in
 * DataImportResult. Import drives the progress form and calls ReadFromCsvFile. That method parses
 * the file, skipping its second line, and checks the three identifying columns. It asks the user
 * when ImportUtils reports data over the limit, then walks each row to find its object and update
 * each differing writable property. Drawing guids found on rows are gathered into the caller's
 * list, and callers judge the outcome from DataImportResult.HasErrors.
 */
using FenroNor.ElriTor;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using LogHelper = FenroNor.PlantToolLogger.LogHelper;

namespace FenroNor.PlantDataManager.DataImportExport
{
    /// <summary>
    /// Holds the progress form and file path given at construction, and collects every error raised
    /// while reading and applying the file in DataImportResult, which callers inspect after Import
    /// returns.
    /// </summary>
    internal class ImportFromCsv
    {
        /// <summary>
        /// The logger is fetched through LogHelper on each access instead of being stored in a
        /// field.
        /// </summary>
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// Receives the progress steps; the static ImportProgressForm.CurrentProject, not this
        /// instance, supplies the active part used for every object lookup and write.
        /// </summary>
        private ImportProgressForm _importProgressForm;
        private string _csvFilePath;

        /// <summary>
        /// Created with the instance and never replaced, so field, row and whole-file errors all
        /// accumulate in this one result object.
        /// </summary>
        public DataImportResult DataImportResult { get; } = new DataImportResult();

        public ImportFromCsv(ImportProgressForm importProgressForm, string csvFilePath)
        {
            _importProgressForm = importProgressForm;
            _csvFilePath = csvFilePath;
        }

        /// <summary>
        /// dwgGuids is passed by ref because a null list may be replaced with a new one during
        /// reading; entries already present are kept and new drawing guids are appended without
        /// duplicates.
        /// </summary>
        public void Import(ref List<string> dwgGuids)
        {
            // Two steps are used, one before reading and one after, so the bar reaches its maximum
            // whether the import succeeds or fails.
            _importProgressForm.ProgressBar.Properties.Maximum = 2;

            _importProgressForm.Step(PlantToolsResources.MSG_Importing + _csvFilePath);

            // Import from csv file
            ReadFromCsvFile(_csvFilePath, ref dwgGuids);
            // The choice between the two closing messages rests on HasErrors alone. An empty file,
            // or a cancel at the length-limit dialog, records no error and still ends with the
            // completion message.
            if (DataImportResult.HasErrors)
            {
                _importProgressForm.Step(PlantToolsResources.MSG_FailedToImport);
                return;
            }

            _importProgressForm.Step(PlantToolsResources.MSG_ImportComplete);
        }

        /// <summary>
        /// Returns true once every row has been processed. It returns false when the file yields no
        /// lines, when the user cancels, or when an exception escapes the per-field handling; only
        /// that last case also records an unspecified error.
        /// </summary>
        private bool ReadFromCsvFile(string csvFilePath, ref List<string> dwgGuids)
        {
            try
            {
                DataTable dt = null;

                // TextFieldParser keeps quoted cells intact, so a delimiter or line break inside
                // quotes stays part of one field instead of splitting it.
                using (TextFieldParser parser = new TextFieldParser(csvFilePath))
                {
                    parser.TextFieldType = FieldType.Delimited;

                    // The delimiter comes from the current culture's list separator, which is ","
                    // under en-US and ";" under many European cultures. The file must therefore
                    // use the separator of the regional settings in effect when it is imported.
                    parser.SetDelimiters(new string[] { CultureInfo.CurrentCulture.TextInfo.ListSeparator });
                    parser.HasFieldsEnclosedInQuotes = true;

                    // rowId marks the role of each non-null line: 0 for the header, 1 for the
                    // reference line that is dropped, and 2 for every data line after it. It stops
                    // growing at 2.
                    int rowId = 0;
                    string[] CsvHeader = null;
                    var indexesToExclude = new HashSet<int>();

                    while (!parser.EndOfData)
                    {
                        string[] fields = parser.ReadFields();

                        if (fields is null)
                            continue;

                        // The second line is discarded whatever it holds, so a file with a header
                        // but no reference line loses its first data row.
                        if (rowId == 1)
                        {
                            rowId++;
                            continue; // Skip reference row
                        }

                        if (rowId == 0) // header row 
                        {
                            rowId++;

                            // Create the DataTable to hold CSV data
                            dt = new DataTable();

                            // Blank header cells are excluded before columns are created. A data
                            // cell under a blank header is therefore never
                            // read.
                            CsvHeader = fields; // Keep every header cell so indexes match the data fields; blank cells are excluded below.

                            // Identify duplicate columns (Import excel file with two tables on first worksheet - for Weldolet plugin)
                            for (int i = 0; i < CsvHeader.Length; i++)
                            {
                                // A blank or whitespace-only header, and every occurrence of a
                                // repeated header except the last, is marked. For the header
                                // "A,,B,A", index 1 is blank and index 0 loses to index 3, so
                                // columns B and A are created and A takes its values from the
                                // fourth field.
                                if (string.IsNullOrWhiteSpace(CsvHeader[i]) || Array.LastIndexOf(CsvHeader, CsvHeader[i]) != i)
                                    indexesToExclude.Add(i);
                            }

                            // Add columns to dt DataTable object
                            for (int i = 0; i < CsvHeader.Length; i++)
                            {
                                if (indexesToExclude.Contains(i))
                                    continue; // Skip duplicate values

                                // Every column is a string column with an empty default;
                                // conversion to the property's real type happens later, cell by
                                // cell, when values are written.
                                DataColumn dc = new DataColumn(CsvHeader[i], typeof(System.String));
                                dc.DefaultValue = string.Empty;
                                dt.Columns.Add(dc);
                            }
                        }
                        else // Data row
                        {
                            if (dt != null)
                            {
                                // Add row to dt DataTable object
                                DataRow dr = dt.NewRow();

                                // The loop runs over the header length, so surplus cells are
                                // dropped. With a three-cell header, a five-cell row keeps only
                                // its first three fields.
                                for (int i = 0; i < CsvHeader.Length; i++)
                                {
                                    if (indexesToExclude.Contains(i))
                                        continue; // Skip values that is marked as duplicate column in header

                                    // Cells beyond the end of a short row, or null cells, become
                                    // empty strings, so every kept column has a value in every
                                    // row. Indexes follow the full header line, so each cell
                                    // lines up with the header cell above it.
                                    dr[CsvHeader[i]] = (i >= fields.Length || fields[i] == null) ? string.Empty : fields[i];
                                }

                                dt.Rows.Add(dr);
                            }
                        }
                    }
                }

                // dt stays null only when no header line was read, as with an empty file; this
                // returns false without recording an error.
                if (dt == null)
                    return false;

                // The identifying columns are checked after blank and duplicate headers are
                // removed. A missing one throws, and the outer catch records it as an unspecified
                // error before any object is touched.
                if (!dt.Columns.Contains("PnPID"))
                {
                    throw new Exception(string.Format(PlantToolsResources.DataImport_CSV_ObjectIdentifyingColumnMissing, "PnPID"));
                }
                if (!dt.Columns.Contains("PT_ObjectType"))
                {
                    throw new Exception(string.Format(PlantToolsResources.DataImport_CSV_ObjectIdentifyingColumnMissing, "PT_ObjectType"));
                }
                if (!dt.Columns.Contains("PnPGuid"))
                {
                    throw new Exception(string.Format(PlantToolsResources.DataImport_CSV_ObjectIdentifyingColumnMissing, "PnPGuid"));
                }

                // Check if new data exceeds db limit
                bool invalidDataFound = ImportUtils.IsInvalidDataToBeImported(dt);

                bool proceedWithImport = true;
                if (invalidDataFound)
                {
                    // Only Cancel stops the import; any other dialog result continues.
                    if (ImportUtils.ShowPropertyValueExceedsLengthLimitDialog() == DialogResult.Cancel)
                        proceedWithImport = false;
                }

                // Cancel
                if (!proceedWithImport)
                    return false;

                // Add two to row count to correspond to rows in Excel - one for header and one for one-based
                int rowIndex = 1 + 1;

                // rowIndex is raised before use, so the first table row is reported as 3 and the
                // second as 4, with the header and the skipped reference line counted as 1 and 2.
                foreach (DataRow row in dt.Rows)
                {
                    rowIndex++;
                    object pnpID = row["PnPID"];
                    object objTypeObj = row["PT_ObjectType"];

                    // Avoid error if something invalid - not exporting this value, but might be something else
                    string localObjType = (objTypeObj == null) ? string.Empty : objTypeObj.ToString();

                    PlantObjectId s;
                    string dwgGuid;
                    // The object is resolved from the PnPGuid cell together with the object type,
                    // and the same call hands back the drawing guid of the row through dwgGuid.
                    s = ImportUtils.GetPlantObjectId(row["PnPGuid"]?.ToString(), localObjType, out dwgGuid);

                    // Drawing guids are collected before the object is checked, so a row whose
                    // object is later rejected still adds its drawing. List.Contains compares
                    // strings ordinally, so guids that differ only in letter case are both kept.
                    if (!string.IsNullOrWhiteSpace(dwgGuid))
                    {
                        if (dwgGuids is null)
                            dwgGuids = new List<string>();

                        if (!dwgGuids.Contains(dwgGuid))
                            dwgGuids.Add(dwgGuid);
                    }

                    // Both the id and the changes manager must accept the object. Otherwise an
                    // invalid-object error with the row number is recorded and none of that row's
                    // cells are applied.
                    if (s.IsValid && ImportProgressForm.CurrentProject.ActivePart.ChangesManager.IsObjectValid(s))
                    {
                        IClassDefinition classDefinition = ImportProgressForm.CurrentProject.ActivePart.Database.GetObjectClass(s);

                        // A valid object with no class definition is passed over without recording
                        // any error.
                        if (classDefinition != null)
                        {
                            foreach (DataColumn column in dt.Columns)
                            {
                                string colName = column.ColumnName;
                                // These three columns only locate the object and are never written
                                // back as properties.
                                if (colName == "PnPID" || colName == "PT_ObjectType" || colName == "PnPGuid")
                                    continue;

                                // Columns are matched to properties by exact column name. Columns
                                // with no matching property, read-only properties and extension
                                // columns are skipped silently.
                                if (classDefinition.HasProperty(colName, false))
                                {
                                    IClassPropertyDefinition property = classDefinition.GetProperty(colName);
                                    if (property != null && !property.ReadOnly)
                                    {
                                        if (property.IsExtensionColumn)
                                            continue;

                                        if (property.Name == "Tag")
                                            continue; // Special case - tag is by default set up as Storing Excel, since if you export from pdm, then edit in Excel and then import the same tag back, the link to object would break. Since Storing value in pdm, then what you export can be imported as script, even if storing, then changes would not go the Excel file, but ok because this checking can be disabled.

                                        object value = row[column];

                                        object currentValueInPdl = ImportProgressForm.CurrentProject.ActivePart.ChangesManager.GetObjectProperty(s, colName);
                                        // A write is attempted only when ValueComparer finds the
                                        // cell different from the current value, so unchanged
                                        // cells cause no SetNewData call.
                                        if (!ValueComparer.AreValuesEqual(currentValueInPdl, value))
                                        {
                                            if (ImportProgressForm.CurrentProject.ActivePart.ChangesManager.GetAcquisitionMode(s, colName) == AcquisitionMode.None)
                                                ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetAcquisitionMode(s, colName, AcquisitionMode.None);

                                            // Each cell has its own try block, so one bad value
                                            // records a field error carrying the row number and
                                            // property display name, and the loop moves on to the
                                            // next column.
                                            try
                                            {
                                                // String properties receive the raw cell text, even
                                                // an empty one, whereas the typed branches below
                                                // turn an empty cell into DBNull.
                                                if (property.DataType == typeof(string))
                                                {
                                                    ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetNewData(s, colName, value, ChangeSource.User);
                                                }
                                                else if (property.DataType == typeof(double))
                                                {
                                                    // An empty cell clears a numeric property by writing
                                                    // DBNull instead of failing to parse.
                                                    if (value == null || string.IsNullOrEmpty(value.ToString()))
                                                    {
                                                        ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetNewData(s, colName, DBNull.Value, ChangeSource.User);
                                                    }
                                                    else
                                                    {
                                                        // double.TryParse uses the current culture and
                                                        // accepts group separators, so under en-US "1,5"
                                                        // reads as 15, while under a culture with a decimal
                                                        // comma it reads as 1.5.
                                                        if (double.TryParse(value.ToString(), out double res))
                                                        {
                                                            ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetNewData(s, colName, res, ChangeSource.User);
                                                        }
                                                        else
                                                        {
                                                            throw new PDMException(string.Format(PlantToolsResources.DataImport_NumericValueError, value));
                                                        }
                                                    }
                                                }
                                                else if (property.DataType == typeof(bool))
                                                {
                                                    if (value == null || string.IsNullOrEmpty(value.ToString()))
                                                    {
                                                        ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetNewData(s, colName, DBNull.Value, ChangeSource.User);
                                                    }
                                                    else
                                                    {
                                                        bool res = false;
                                                        bool boolParsed = false;

                                                        // The exact strings "1" and "0" are tested first.
                                                        // Because boolParsed short-circuits the TryParse
                                                        // below, res keeps the value set here. bool.TryParse
                                                        // then accepts "true" or "false" in any case, while
                                                        // "yes" or " 1" fails and records an error.
                                                        if (value.ToString() == "1")
                                                        {
                                                            res = true;
                                                            boolParsed = true;
                                                        }
                                                        else if (value.ToString() == "0")
                                                        {
                                                            res = false;
                                                            boolParsed = true;
                                                        }

                                                        if (boolParsed || bool.TryParse(value.ToString(), out res))
                                                        {
                                                            ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetNewData(s, colName, res, ChangeSource.User);
                                                        }
                                                        else
                                                        {
                                                            throw new PDMException(string.Format(PlantToolsResources.DataImport_BooleanValueError, value));
                                                        }
                                                    }
                                                }
                                                else if (property.DataType == typeof(Int16) ||
                                                         property.DataType == typeof(Int32) ||
                                                         property.DataType == typeof(Int64) ||
                                                         property.DataType == typeof(UInt16) ||
                                                         property.DataType == typeof(UInt32) ||
                                                         property.DataType == typeof(UInt64))
                                                {
                                                    // Each integer type parses with its own range and
                                                    // the integer number style. "70000" fails for Int16,
                                                    // whose maximum is 32767, "-1" fails for any
                                                    // unsigned type, and "3.0" fails for all of them.
                                                    if (value == null || string.IsNullOrEmpty(value.ToString()))
                                                    {
                                                        ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetNewData(s, colName, DBNull.Value, ChangeSource.User);
                                                    }
                                                    else
                                                    {
                                                        if (property.DataType == typeof(Int16))
                                                        {
                                                            if (Int16.TryParse(value.ToString(), out Int16 res))
                                                            {
                                                                ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetNewData(s, colName, res, ChangeSource.User);
                                                            }
                                                            else
                                                            {
                                                                throw new PDMException(string.Format(PlantToolsResources.DataImport_NumericValueError, value));
                                                            }
                                                        }
                                                        else if (property.DataType == typeof(Int32))
                                                        {
                                                            if (Int32.TryParse(value.ToString(), out Int32 res))
                                                            {
                                                                ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetNewData(s, colName, res, ChangeSource.User);
                                                            }
                                                            else
                                                            {
                                                                throw new PDMException(string.Format(PlantToolsResources.DataImport_NumericValueError, value));
                                                            }
                                                        }
                                                        else if (property.DataType == typeof(Int64))
                                                        {
                                                            if (Int64.TryParse(value.ToString(), out Int64 res))
                                                            {
                                                                ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetNewData(s, colName, res, ChangeSource.User);
                                                            }
                                                            else
                                                            {
                                                                throw new PDMException(string.Format(PlantToolsResources.DataImport_NumericValueError, value));
                                                            }
                                                        }
                                                        else if (property.DataType == typeof(UInt16))
                                                        {
                                                            if (UInt16.TryParse(value.ToString(), out UInt16 res))
                                                            {
                                                                ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetNewData(s, colName, res, ChangeSource.User);
                                                            }
                                                            else
                                                            {
                                                                throw new PDMException(string.Format(PlantToolsResources.DataImport_NumericValueError, value));
                                                            }
                                                        }
                                                        else if (property.DataType == typeof(UInt32))
                                                        {
                                                            if (UInt32.TryParse(value.ToString(), out UInt32 res))
                                                            {
                                                                ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetNewData(s, colName, res, ChangeSource.User);
                                                            }
                                                            else
                                                            {
                                                                throw new PDMException(string.Format(PlantToolsResources.DataImport_NumericValueError, value));
                                                            }
                                                        }
                                                        else if (property.DataType == typeof(UInt64))
                                                        {
                                                            if (UInt64.TryParse(value.ToString(), out UInt64 res))
                                                            {
                                                                ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetNewData(s, colName, res, ChangeSource.User);
                                                            }
                                                            else
                                                            {
                                                                throw new PDMException(string.Format(PlantToolsResources.DataImport_NumericValueError, value));
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // This includes DateOnly and DateTimeOffset
                                                    ImportProgressForm.CurrentProject.ActivePart.ChangesManager.SetNewData(s, colName, value, ChangeSource.User);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // The error is keyed by the property's display name
                                                // instead of the column name. Its text is the
                                                // exception message, which for parse failures is the
                                                // formatted resource message that includes the
                                                // rejected value.
                                                string logLine = DataImportResult.AddFieldError(_csvFilePath, rowIndex, property.LocalizedDisplayName, ex.Message, null);
                                                Log.Error(logLine, ex);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Log to Import result
                        string logLine = DataImportResult.AddInvalidObjectError(_csvFilePath, rowIndex, null);
                        // No exception exists here, so only the line built for the import result
                        // is logged.
                        Log.Error(logLine);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // This catches the missing-column exceptions, file access failures and parser
                // errors on malformed quoted lines. Each is recorded once with its message, and
                // the method reports failure through the return value and HasErrors.
                string logLine = DataImportResult.AddUnspecifiedError(_csvFilePath, ex.Message, null);
                Log.Error(logLine, ex);
                return false;
            }
        }
    }
}
