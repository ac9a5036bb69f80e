/*
 * Maps column names and row ids to their positions in the lists passed to the constructor, for
 * lookup by name or id.
 */
using System.Collections.Generic;

namespace FenroNor.PlantDataManager
{
    internal sealed class ViewConfiguration
    {
        private readonly Dictionary<string, int> _columnIndices = new Dictionary<string, int>();
        private readonly Dictionary<int, int> _rowIndices = new Dictionary<int, int>();

        public ViewConfiguration(IReadOnlyList<string> columnNames, IReadOnlyList<int> rowIds)
        {
            for (var i = 0; i < columnNames.Count; i++)
            {
                var columnName = columnNames[i];
                // A duplicate name keeps the index of its last occurrence; for example, the list
                // a, b, a maps a to 2.
                _columnIndices[columnName] = i;
            }

            for (var i = 0; i < rowIds.Count; i++)
            {
                var rowId = rowIds[i];
                _rowIndices[rowId] = i;
            }
        }

        public int GetRowIndex(int rowId)
        {
            // An unknown id returns -1 instead of throwing.
            return _rowIndices.TryGetValue(rowId, out var index) ? index : -1;
        }

        public Dictionary<string, int> GetColumnIndices()
        {
            // Returns a copy, so changes the caller makes do not alter the stored map.
            return new Dictionary<string, int>(_columnIndices);
        }
    }
}
