/*
 * Holds the cells of one worksheet row, keyed by column index, and streams them as a SpreadsheetML
 * row element through an OpenXmlWriter. SheetModel creates rows with AddRow, fills them with
 * AddCell and calls Write in row order when saving. GetRowIdCell lets SheetModel match a row by
 * the value in its PnPID column.
 */
using FenroNor.PlantDataManager;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Linq;
using System.Collections.Generic;
using System;

namespace FenroNor.PlantDataManager.DataImportExport
{
    sealed class RowModel
    {
        #region Private Fields

        /// <summary>
        /// Shared by every instance and used only as the element passed to WriteStartElement; no
        /// row data is stored in it.
        /// </summary>
        private static readonly Row _row = new();
        private static readonly OpenXmlAttribute _hiddenRowAttribute = new("hidden", default, "1");

        private readonly Dictionary<int, CellModel> _cells;

        /// <summary>
        /// Starts at 0, so until a PnPID cell is added, GetRowIdCell returns the cell at column
        /// index 0 if there is one.
        /// </summary>
        private int _rowIdColumnIndex;

        #endregion Private Fields

        #region Public Constructors

        public RowModel(int index)
        {
            Index = index;
            _cells = new Dictionary<int, CellModel>();
        }

        #endregion Public Constructors

        #region Public Properties

        public int Index { get; }

        #endregion Public Properties

        #region Public Methods

        public void AddCell(ColumnModel column,
                            string value,
                            uint? styleIndex = 5u,
                            string cellFormula = "")
        {
            var cell = new CellModel(this, column, value, styleIndex, cellFormula);

            // A second cell for the same column index replaces the first.
            _cells[column.Index] = cell;

            if (column.Name == "PnPID")
            {
                _rowIdColumnIndex = column.Index;
            }
        }

        public CellModel GetRowIdCell()
        {
            return _cells.TryGetValue(_rowIdColumnIndex, out var cell) ? cell : null;
        }

        public CellModel GetCellByColumn(ColumnModel column)
        {
            return _cells.TryGetValue(column.Index, out var cell) ? cell : null;
        }

        public void Write(OpenXmlWriter writer)
        {
            // The r attribute carries the row number; row 1 also gets hidden set to 1.
            var attributes = new List<OpenXmlAttribute> { new("r", default, $"{Index}") };
            if (Index == 1)
            {
                attributes.Add(_hiddenRowAttribute);
            }

            writer.WriteStartElement(_row, attributes);
            {
                WriteCells(writer);
            }
            writer.WriteEndElement();
        }

        private void WriteCells(OpenXmlWriter writer)
        {
            var cells = GetCells();

            foreach (var cell in cells)
            {
                cell.Write(writer);
            }
        }

        /// <summary>
        /// Sorted by column index because SpreadsheetML expects the cells of a row in column order,
        /// whatever order AddCell was called in.
        /// </summary>
        private List<CellModel> GetCells()
        {
            return new List<CellModel>(_cells.Values.OrderBy(o => o.Column.Index));
        }

        #endregion Public Methods
    }
}
