/*
 * Writes one spreadsheet cell as a SpreadsheetML element through a streaming OpenXmlWriter. The
 * cell reference is built from the column letters and the row index, followed by an optional
 * formula child and a string value child. The element templates and the outer attribute list are
 * static and shared by every instance. Write clears and refills that list before each cell, so one
 * cell's attributes must be fully written before the next cell is prepared. A non-empty formula
 * forces the read-only style, and each cell gets either the read-only or the normal style and type
 * attributes.
 */
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

namespace FenroNor.PlantDataManager.DataImportExport
{
    internal sealed class CellModel
    {
        /// <summary>
        /// Compared with _styleIndex in PrepareCellAttributes; it matches the "4" written by
        /// _readonlyCellAttributes.
        /// </summary>
        private const uint ReadOnlyCellStyleIndex = 4u;

        /// <summary>
        /// Rebuilt for each cell by PrepareCellAttributes and then passed to WriteStartElement; it
        /// holds the "r" reference followed by the style and type pair.
        /// </summary>
        private static readonly List<OpenXmlAttribute> _cellAttributes = [];

        /// <summary>
        /// xml:space="preserve" keeps leading and trailing whitespace in the written value.
        /// </summary>
        private static readonly List<OpenXmlAttribute> _cellValueAttributes =
        [
            new OpenXmlAttribute("xml:space", null, "preserve")
        ];

        private static readonly List<OpenXmlAttribute> _normalCellAttributes =
        [
            new OpenXmlAttribute("s", null, "5"),
            new OpenXmlAttribute("t", null, "str")
        ];

        private static readonly List<OpenXmlAttribute> _readonlyCellAttributes =
        [
            new OpenXmlAttribute("s", null, "4"),
            new OpenXmlAttribute("t", null, "str")
        ];

        /// <summary>
        /// Empty element templates used only to tell the writer which element to start; the shown
        /// code never gives them content.
        /// </summary>
        private static readonly Cell _cell = new();
        private static readonly CellValue _cellValue = new();
        private static readonly CellFormula _cellFormula = new();

        private readonly RowModel _row;
        private readonly uint? _styleIndex;
        private readonly string _formula;
        private readonly bool _hasFormula;

        private string _reference;

        public CellModel(RowModel row, ColumnModel column, string value, uint? styleIndex, string cellFormula)
        {
            _row = row;
            _styleIndex = styleIndex;
            _formula = cellFormula;
            Column = column;
            Value = value;
            _hasFormula = HasFormula(_formula);
            // A formula cell always gets the read-only style, replacing any style index passed in.
            if (_hasFormula) { _styleIndex = ReadOnlyCellStyleIndex; }
        }

        public ColumnModel Column { get; }
        public string Value { get; }
        /// <summary>
        /// Computed on first use and cached; an empty result is not cached and is rebuilt on each
        /// access.
        /// </summary>
        public string Reference => string.IsNullOrEmpty(_reference) ? _reference = GetCellReference() : _reference;

        public void Write(OpenXmlWriter writer)
        {
            PrepareCellAttributes();
            writer.WriteStartElement(_cell, _cellAttributes);
            // The formula child comes before the value child, as SpreadsheetML orders f before v
            // inside a cell.
            WriteCellFormula(writer);
            WriteCellValue(writer);

            writer.WriteEndElement();
        }

        private void WriteCellValue(OpenXmlWriter writer)
        {
            writer.WriteStartElement(_cellValue, _cellValueAttributes);
            writer.WriteString(Value);
            writer.WriteEndElement();
        }

        private void WriteCellFormula(OpenXmlWriter writer)
        {
            if (!_hasFormula) { return; }

            writer.WriteStartElement(_cellFormula, null);
            writer.WriteString(_formula);
            writer.WriteEndElement();
        }

        private void PrepareCellAttributes()
        {
            _cellAttributes.Clear();
            var referenceAttribute = new OpenXmlAttribute("r", null, Reference ?? "");
            _cellAttributes.Add(referenceAttribute);

            // Only an index equal to 4 writes the read-only pair; any other index, including null,
            // writes style "5".
            if (_styleIndex == ReadOnlyCellStyleIndex)
            {
                foreach (var readonlyCellAttribute in _readonlyCellAttributes)
                {
                    _cellAttributes.Add(readonlyCellAttribute);
                }
            }
            else
            {
                foreach (var normalCellAttribute in _normalCellAttributes)
                {
                    _cellAttributes.Add(normalCellAttribute);
                }
            }
        }

        /// <summary>
        /// Column 3 on row 12 gives "C12".
        /// </summary>
        private string GetCellReference() => $"{Column.Reference}{_row.Index}";
        private static bool HasFormula(string formula) => !string.IsNullOrEmpty(formula);
    }
}
