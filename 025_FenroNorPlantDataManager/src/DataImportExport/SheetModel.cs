/*
 * Builds one worksheet in memory as columns and rows and writes it into the shared
 * SpreadsheetDocument on Save. Columns can be looked up by index or name, and rows by index or
 * PnPID value. Save adds a new worksheet part through Excels and streams the columns, the sheet
 * data and the sheet protection element in that order. Rows and columns are written sorted by
 * index, so they may be added in any order. The name and row-id maps act as caches filled on
 * lookup.
 */
using FenroNor.PlantDataManager;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Linq;
using System.Collections.Generic;

namespace FenroNor.PlantDataManager.DataImportExport
{
    sealed class SheetModel
    {
        #region Private Fields

        /// <summary>
        /// Static templates shared by all sheets. They serve only as element names, except sheet
        /// protection, which is written as is.
        /// </summary>
        private static readonly Worksheet _worksheet = new();
        private static readonly SheetData _sheetData = new();
        private static readonly SheetProtection _sheetProtection = new() { Sheet = false, Objects = false, Scenarios = false };
        private static readonly Columns _columns = new();

        private readonly Dictionary<int, ColumnModel> _mapIndicesToColumns;
        private readonly Dictionary<int, RowModel> _mapIndicesToRows;

        /// <summary>
        /// Caches for name and row-id lookups, filled on demand as well as by AddColumn.
        /// </summary>
        private readonly Dictionary<string, ColumnModel> _mapColumnNamesToColumns;
        private readonly Dictionary<int, RowModel> _mapRowIdsToRows;

        private readonly string _name;
        private readonly SpreadsheetDocument _spreadsheet;

        #endregion Private Fields

        #region Public Constructors

        public SheetModel(string name, SpreadsheetDocument spreadsheet)
        {
            _name = name;
            _spreadsheet = spreadsheet;

            _mapIndicesToColumns = new Dictionary<int, ColumnModel>();
            _mapIndicesToRows = new Dictionary<int, RowModel>();
            _mapColumnNamesToColumns = new Dictionary<string, ColumnModel>();
            _mapRowIdsToRows = new Dictionary<int, RowModel>();
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Registers the column under both its index and its name; adding the same index or name
        /// again replaces that map's entry.
        /// </summary>
        public ColumnModel AddColumn(int index, string name, int width)
        {
            var column = new ColumnModel(index, name, width);

            _mapIndicesToColumns[index] = column;
            _mapColumnNamesToColumns[name] = column;

            return column;
        }

        public RowModel AddRow(int index)
        {
            var row = new RowModel(index);

            _mapIndicesToRows[index] = row;

            return row;
        }

        public ColumnModel GetColumnByIndex(int index)
        {
            return _mapIndicesToColumns.TryGetValue(index, out var column) ? column : null;
        }

        /// <summary>
        /// Checks the name cache first, then scans all columns for an exact name match and caches
        /// the result. A miss stores null, which a later AddColumn with that name overwrites.
        /// </summary>
        public ColumnModel GetColumnByName(string name)
        {
            if (_mapColumnNamesToColumns.TryGetValue(name, out var runtimeColumn))
            {
                return runtimeColumn;
            }

            ColumnModel column = _mapIndicesToColumns.Values.FirstOrDefault(o => o.Name == name);

            _mapColumnNamesToColumns[name] = column;

            return column;
        }

        public RowModel GetRowByIndex(int index)
        {
            return _mapIndicesToRows.TryGetValue(index, out var row) ? row : null;
        }

        /// <summary>
        /// On a cache miss, scans every row and compares its PnPID cell text with the decimal form
        /// of rowId, so 42 matches a cell holding "42" but not "042". Only hits are cached, so a
        /// missing id rescans all rows on each call.
        /// </summary>
        public RowModel GetRowByRowId(int rowId)
        {
            if (_mapRowIdsToRows.TryGetValue(rowId, out var row))
            {
                return row;
            }

            var strRowId = $"{rowId}";

            foreach (var item in _mapIndicesToRows.Values)
            {
                var rowCell = item.GetRowIdCell();
                if (rowCell is { } && rowCell.Value == strRowId)
                {
                    _mapRowIdsToRows[rowId] = item;

                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Each call adds a new worksheet named _name and writes the whole sheet into its part;
        /// closing the writer finishes that part's XML.
        /// </summary>
        public void Save()
        {
            Excels.AddWorksheet(_spreadsheet, _name, out var worksheet);

            var writer = OpenXmlWriter.Create(worksheet.WorksheetPart);

            WriteWorksheet(writer);

            writer.Close();
        }

        private void WriteWorksheet(OpenXmlWriter writer)
        {
            // This order follows the worksheet schema, in which cols comes before sheetData and
            // sheetProtection comes after it.
            writer.WriteStartElement(_worksheet);
            WriteColumns(writer);
            WriteSheetData(writer);
            WriteSheetProtection(writer);
            writer.WriteEndElement();
        }

        private static void WriteSheetProtection(OpenXmlWriter writer)
        {
            writer.WriteElement(_sheetProtection);
        }

        private void WriteSheetData(OpenXmlWriter writer)
        {
            writer.WriteStartElement(_sheetData);
            WriteRows(writer);
            writer.WriteEndElement();
        }

        private void WriteRows(OpenXmlWriter writer)
        {
            var rows = GetRows();

            foreach (var row in rows)
            {
                row.Write(writer);
            }
        }

        private void WriteColumns(OpenXmlWriter writer)
        {
            writer.WriteStartElement(_columns);
            var columns = GetColumns();

            foreach (var column in columns)
            {
                column.Write(writer);
            }

            writer.WriteEndElement();
        }

        private List<ColumnModel> GetColumns()
        {
            return new List<ColumnModel>(_mapIndicesToColumns.Values.OrderBy(o => o.Index));
        }

        private List<RowModel> GetRows()
        {
            return new List<RowModel>(_mapIndicesToRows.Values.OrderBy(o => o.Index));
        }

        #endregion Public Methods
    }
}
