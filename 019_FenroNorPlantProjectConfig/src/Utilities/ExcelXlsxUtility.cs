/*
 * Moves data between .xlsx workbooks and DataTables through the OpenXml SDK. Every reading method
 * opens the workbook at the constructor's path read-only, walks its sheets, and turns each sheet's
 * cells into rows of strings with ReadRows and CellText. ToDataTable then names the columns and
 * converts each string to its column's type. Column names come from the first row when a header
 * row is declared, with column letters filling any blank header; GetAANotationVsName builds the
 * same mapping on its own. Writing ignores the constructor's path: SaveDataTablesToExcel creates a
 * new workbook, saves a style sheet first to get a bold and a default style, then writes one
 * worksheet per table with inline-string and numeric cells.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using FenroNor.PlantToolLogger;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

namespace FenroNor.PlantProjectConfig.Utilities
{
    /// <summary>
    /// Reads and writes workbooks (.xlsx) through OpenXml. A sheet is read into a DataTable: with
    /// a header row its cells name the columns, without one the columns are named by their
    /// letters (A, B, ...). Writing puts each DataTable on its own sheet, named after the table,
    /// with a bold header row.
    /// </summary>
    public class ExcelXlsxUtility
    {
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// The workbook every reading method opens; SaveDataTablesToExcel writes to the path it is
        /// given instead.
        /// </summary>
        private readonly string _filePath;

        public ExcelXlsxUtility(string filePath)
        {
            _filePath = filePath;
        }

        /// <summary>The names of the workbook's sheets, in workbook order.</summary>
        public List<string> GetSheetNames()
        {
            // The false argument opens the file read-only, and the document is disposed before
            // returning so the file is released.
            using (SpreadsheetDocument document = SpreadsheetDocument.Open(_filePath, false))
            {
                return document.WorkbookPart.Workbook.Sheets.Elements<Sheet>().Select(o => o.Name.Value).ToList();
            }
        }

        /// <summary>
        /// Reads a sheet (or, for a null name, every sheet) into tables. When
        /// <paramref name="tableTemplates"/> holds a table for the sheet, the rows are read into a
        /// copy of it, so its columns and their types apply. With <paramref name="skipEmptyRows"/>
        /// rows without any value are left out.
        /// </summary>
        public DataTable[] Read(string sheetName, bool hasHeaderRow, bool skipEmptyRows, Dictionary<string, DataTable> tableTemplates)
        {
            var tables = new List<DataTable>();
            using (SpreadsheetDocument document = SpreadsheetDocument.Open(_filePath, false))
            {
                WorkbookPart workbookPart = document.WorkbookPart;
                foreach (Sheet sheet in workbookPart.Workbook.Sheets.Elements<Sheet>())
                {
                    // A null sheet name reads every sheet; otherwise names match without case, so
                    // "Lines" also selects a sheet named "LINES".
                    if (sheetName != null && !string.Equals(sheet.Name.Value, sheetName, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    List<List<string>> rows = ReadRows(workbookPart, sheet);
                    DataTable template = null;
                    // The template is looked up by the sheet's own name under the dictionary's
                    // comparer; with no dictionary or no entry it stays null and a plain string
                    // table is built.
                    tableTemplates?.TryGetValue(sheet.Name.Value, out template);
                    tables.Add(ToDataTable(sheet.Name.Value, rows, hasHeaderRow, skipEmptyRows, template));
                }
            }
            return tables.ToArray();
        }

        /// <summary>The column names of a sheet: its header cells, or the column letters.</summary>
        public List<string> GetHeader(string sheetName, bool hasHeaderRow)
        {
            return GetAANotationVsName(sheetName, hasHeaderRow).Values.ToList();
        }

        /// <summary>Column letter to column name.</summary>
        public Dictionary<string, string> GetAANotationVsName(string sheetName, bool hasHeaderRow)
        {
            var result = new Dictionary<string, string>();
            using (SpreadsheetDocument document = SpreadsheetDocument.Open(_filePath, false))
            {
                WorkbookPart workbookPart = document.WorkbookPart;
                Sheet sheet = workbookPart.Workbook.Sheets.Elements<Sheet>()
                    .FirstOrDefault(o => string.Equals(o.Name.Value, sheetName, StringComparison.OrdinalIgnoreCase));
                if (sheet == null)
                {
                    return result;
                }
                List<List<string>> rows = ReadRows(workbookPart, sheet);
                // The widest row sets the column count, so a header row shorter than the data
                // still yields letters for the extra columns.
                int columnCount = rows.Count == 0 ? 0 : rows.Max(o => o.Count);
                for (int i = 0; i < columnCount; i++)
                {
                    string letters = i.ToAANotation();
                    string header = hasHeaderRow && rows.Count > 0 && i < rows[0].Count ? rows[0][i] : null;
                    // Blank headers fall back to the letters: a header row of "Tag", "", "Size"
                    // gives A to Tag, B to B and C to Size.
                    result[letters] = string.IsNullOrEmpty(header) ? letters : header;
                }
            }
            return result;
        }

        /// <summary>Column name to column letter.</summary>
        public Dictionary<string, string> GetNameVsAANotation(string sheetName, bool hasHeaderRow)
        {
            var result = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in GetAANotationVsName(sheetName, hasHeaderRow))
            {
                // When two columns share a name, the pair enumerated first keeps it: headers "Tag"
                // in A and in C give Tag to A, and C cannot be reached by name.
                if (!result.ContainsKey(pair.Value))
                {
                    result[pair.Value] = pair.Key;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the tables to a new workbook at <paramref name="filePath"/>, one sheet each.
        /// Columns listed in the definitions as hidden are hidden, those with decimal places are
        /// written as numbers.
        /// </summary>
        public void SaveDataTablesToExcel(IEnumerable<DataTable> tables, string filePath, ExportDataSetDefinitions exportDataSetDefinitions)
        {
            using (SpreadsheetDocument document = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Workbook();
                var styleSheet = new ExcelXlsxUtilityWriteStyleSheet(workbookPart);
                // The style ids come from the style sheet helper, and the style sheet is saved
                // before any cell refers to them.
                uint headerStyleId = styleSheet.CellFormatsUtility.BoldCellStyleId;
                uint defaultStyleId = styleSheet.CellFormatsUtility.DefaultCellStyleId;
                styleSheet.StylesPart.Stylesheet.Save();

                Sheets sheets = workbookPart.Workbook.AppendChild(new Sheets());
                uint sheetId = 1;
                foreach (DataTable table in tables)
                {
                    // Definitions are looked up by table name; without a definitions object every
                    // column stays visible.
                    ExportDataSheetSetDefinitions definitions = exportDataSetDefinitions?[table.TableName];
                    WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    var sheetData = new SheetData();
                    var worksheet = new Worksheet();
                    Columns columns = HiddenColumns(table, definitions);
                    if (columns != null)
                    {
                        // The cols element must come before sheetData in the worksheet schema, so
                        // it is appended first.
                        worksheet.Append(columns);
                    }
                    worksheet.Append(sheetData);
                    worksheetPart.Worksheet = worksheet;

                    // The header always takes row 1, so data rows start at row 2.
                    uint rowIndex = 1;
                    var header = new Row { RowIndex = rowIndex };
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        header.Append(TextCell(i, rowIndex, table.Columns[i].ColumnName, headerStyleId));
                    }
                    sheetData.Append(header);

                    foreach (DataRow dataRow in table.Rows)
                    {
                        // Deleted rows are skipped without using a row number, so they leave no
                        // gaps in the sheet.
                        if (dataRow.RowState == DataRowState.Deleted)
                        {
                            continue;
                        }
                        rowIndex++;
                        var row = new Row { RowIndex = rowIndex };
                        for (int i = 0; i < table.Columns.Count; i++)
                        {
                            object value = dataRow[i];
                            if (value == null || value == DBNull.Value)
                            {
                                // Null and DBNull values get no cell at all, which shows as an
                                // empty cell.
                                continue;
                            }
                            // Only the boxed numeric types IsNumber lists become numeric cells;
                            // strings holding digits, dates and other types are written as
                            // invariant-culture text.
                            row.Append(IsNumber(value)
                                ? NumberCell(i, rowIndex, Convert.ToDouble(value, CultureInfo.InvariantCulture), defaultStyleId)
                                : TextCell(i, rowIndex, Convert.ToString(value, CultureInfo.InvariantCulture), defaultStyleId));
                        }
                        sheetData.Append(row);
                    }
                    worksheetPart.Worksheet.Save();

                    // A table without a name becomes "Sheet" plus its running id, so the third
                    // table gives Sheet3; sheetId advances once per table.
                    string name = string.IsNullOrEmpty(table.TableName) ? "Sheet" + sheetId : table.TableName;
                    sheets.Append(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = sheetId++, Name = name });
                }
                workbookPart.Workbook.Save();
            }
        }

        /// <summary>
        /// Adds one pop-up definition (a column and its allowed values) to the rows of the enums
        /// sheet: value i goes to row i under the column.
        /// </summary>
        public static void GenerateEnumsSheet_MergeDefinitions(List<Dictionary<string, object>> enumDefinitions, KeyValuePair<string, string[]> definition)
        {
            // A null value array adds nothing, and a key already present in a row is overwritten.
            string[] values = definition.Value ?? new string[0];
            for (int i = 0; i < values.Length; i++)
            {
                if (enumDefinitions.Count <= i)
                {
                    // Rows grow as needed: merging Size with 1, 2 and then Rating with A, B, C
                    // yields {Size 1, Rating A}, {Size 2, Rating B}, {Rating C}.
                    enumDefinitions.Add(new Dictionary<string, object>());
                }
                enumDefinitions[i][definition.Key] = values[i];
            }
        }

        private static bool IsNumber(object value)
        {
            // Numeric types not listed here, such as byte or uint, are written as text.
            return value is int || value is long || value is short || value is double || value is float || value is decimal;
        }

        private static Columns HiddenColumns(DataTable table, ExportDataSheetSetDefinitions definitions)
        {
            if (definitions?.HideColumns == null || definitions.HideColumns.Count == 0)
            {
                return null;
            }
            var columns = new Columns();
            for (int i = 0; i < table.Columns.Count; i++)
            {
                if (definitions.HideColumns.Contains(table.Columns[i].ColumnName))
                {
                    // Column numbers in cols are 1-based, so table column 0 becomes Min = Max = 1;
                    // a hidden column still gets a custom width of 10.
                    columns.Append(new Column { Min = (uint)(i + 1), Max = (uint)(i + 1), Hidden = true, Width = 10, CustomWidth = true });
                }
            }
            // Null when no column matched, so no empty cols element is written.
            return columns.HasChildren ? columns : null;
        }

        private static Cell TextCell(int column, uint row, string text, uint styleId)
        {
            // An inline string keeps its text in the cell itself, so no shared string table is
            // needed; Space = Preserve keeps leading and trailing blanks.
            return new Cell
            {
                CellReference = column.ToAANotation() + row,
                DataType = CellValues.InlineString,
                StyleIndex = styleId,
                InlineString = new InlineString(new Text(text) { Space = SpaceProcessingModeValues.Preserve })
            };
        }

        private static Cell NumberCell(int column, uint row, double number, uint styleId)
        {
            // The "R" format gives text that parses back to the same double, and the invariant
            // culture keeps the period as the decimal separator.
            return new Cell
            {
                CellReference = column.ToAANotation() + row,
                StyleIndex = styleId,
                CellValue = new CellValue(number.ToString("R", CultureInfo.InvariantCulture))
            };
        }

        /// <summary>The cell texts of a sheet, row by row, placed by their cell references.</summary>
        private static List<List<string>> ReadRows(WorkbookPart workbookPart, Sheet sheet)
        {
            var rows = new List<List<string>>();
            // sheet.Id is the relationship id from the workbook to this worksheet part.
            var worksheetPart = (WorksheetPart)workbookPart.GetPartById(sheet.Id);
            SharedStringTable sharedStrings = workbookPart.SharedStringTablePart?.SharedStringTable;
            // Rows come in document order; a row the sheet XML omits leaves no entry, so the next
            // stored row takes its place in the list.
            foreach (Row row in worksheetPart.Worksheet.Descendants<Row>())
            {
                var values = new List<string>();
                foreach (Cell cell in row.Elements<Cell>())
                {
                    // Without a cell reference the cell takes the next position; with one, the
                    // letters of the reference (the "C" of "C7") give the column.
                    int column = cell.CellReference?.Value == null
                        ? values.Count
                        : new string(cell.CellReference.Value.TakeWhile(char.IsLetter).ToArray()).FromAANotation();
                    // Missing cells before this one are filled with nulls so that each value sits
                    // at its column's index.
                    while (values.Count < column)
                    {
                        values.Add(null);
                    }
                    values.Add(CellText(cell, sharedStrings));
                }
                rows.Add(values);
            }
            return rows;
        }

        private static string CellText(Cell cell, SharedStringTable sharedStrings)
        {
            if (cell.DataType?.Value == CellValues.InlineString)
            {
                // An inline string carries its text in the cell rather than in CellValue.
                return cell.InlineString?.InnerText;
            }
            string text = cell.CellValue?.Text;
            if (cell.DataType?.Value == CellValues.SharedString && sharedStrings != null && int.TryParse(text, out int index))
            {
                // A shared string cell stores an index into the workbook's table; ElementAt picks
                // that item, and an index past the end throws.
                return sharedStrings.ElementAt(index).InnerText;
            }
            if (cell.DataType?.Value == CellValues.Boolean)
            {
                // Booleans are stored as 1 or 0 and come back as True or False.
                return text == "1" ? bool.TrueString : bool.FalseString;
            }
            // Numbers, and dates stored as serial numbers, come back as the raw stored text.
            return text;
        }

        private static DataTable ToDataTable(string name, List<List<string>> rows, bool hasHeaderRow, bool skipEmptyRows, DataTable template)
        {
            // Clone copies only the template's columns, not its rows, and the result keeps the
            // template's table name rather than the sheet's.
            DataTable table = template != null ? template.Clone() : new DataTable(name);
            int columnCount = rows.Count == 0 ? 0 : rows.Max(o => o.Count);
            var columnNames = new List<string>();
            for (int i = 0; i < columnCount; i++)
            {
                string header = hasHeaderRow && rows.Count > 0 && i < rows[0].Count ? rows[0][i] : null;
                string columnName = string.IsNullOrEmpty(header) ? i.ToAANotation() : header;
                columnNames.Add(columnName);
                // An existing column, from the template or from an earlier equal header, is
                // reused, so two "Tag" headers write into one column and the later cell wins.
                if (!table.Columns.Contains(columnName))
                {
                    table.Columns.Add(columnName, typeof(string));
                }
            }

            // With a header row, the first row is used only for the names.
            foreach (List<string> values in rows.Skip(hasHeaderRow ? 1 : 0))
            {
                if (skipEmptyRows && values.All(string.IsNullOrEmpty))
                {
                    continue;
                }
                DataRow dataRow = table.NewRow();
                for (int i = 0; i < values.Count; i++)
                {
                    // Empty cells are left unset, so the column's default value remains, which is
                    // DBNull unless the template sets one.
                    if (string.IsNullOrEmpty(values[i]))
                    {
                        continue;
                    }
                    DataColumn column = table.Columns[columnNames[i]];
                    // Strings pass through, Guid columns use Guid.Parse, and other types go
                    // through Convert.ChangeType with the invariant culture: "3.5" into a double
                    // column gives 3.5, while text that does not parse throws.
                    dataRow[column] = column.DataType == typeof(string)
                        ? values[i]
                        : column.DataType == typeof(Guid)
                            ? Guid.Parse(values[i])
                            : Convert.ChangeType(values[i], column.DataType, CultureInfo.InvariantCulture);
                }
                table.Rows.Add(dataRow);
            }
            return table;
        }
    }
}
