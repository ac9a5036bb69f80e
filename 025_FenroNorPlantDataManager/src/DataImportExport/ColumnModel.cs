/*
 * Describes one worksheet column by its 1-based index, header name and width. It writes the column
 * as a col element whose Min and Max both equal the index, and it turns the index into its letter
 * reference.
 */
using System;
using DocumentFormat.OpenXml;

namespace FenroNor.PlantDataManager.DataImportExport
{
    internal sealed class ColumnModel
    {
        private const int LettersCount = 26;

        private readonly int _width;

        private string _reference;

        public ColumnModel(int index, string name, int width)
        {
            Index = index;
            Name = name;
            _width = width;
        }

        public int Index { get; }
        public string Name { get; }
        /// <summary>
        /// Cached on first use; an index of 0 or below yields an empty reference, which is rebuilt
        /// on every access.
        /// </summary>
        public string Reference => string.IsNullOrEmpty(_reference) ? _reference = GetColumnName(Index) : _reference;

        public void Write(OpenXmlWriter writer)
        {
            writer.WriteElement(new DocumentFormat.OpenXml.Spreadsheet.Column
            {
                Min = (uint)Index,
                Max = (uint)Index,
                CustomWidth = true,
                Width = _width
            });
        }

        /// <summary>
        /// Converts a 1-based index to letters in base 26 with no zero digit, prepending one letter
        /// per step: 28 gives remainder 1 ("B") and index 1, then remainder 0 ("A") and index 0, so
        /// the result is "AB".
        /// </summary>
        private static string GetColumnName(int index)
        {
            var columnName = string.Empty;
            while (index > 0)
            {
                var remainder = (index - 1) % LettersCount;
                columnName = Convert.ToChar('A' + remainder) + columnName;
                index = ((index - remainder) / LettersCount);
            }

            return columnName;
        }
    }
}
