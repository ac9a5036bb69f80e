// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>One row of a query result: the row id of the query's first table and the selected values by name.</summary>
    public class PnPRowView
    {
        private readonly object[] _values;
        private readonly Dictionary<string, int> _index;

        internal PnPRowView(int rowId, object[] values, Dictionary<string, int> index)
        {
            RowId = rowId;
            _values = values;
            _index = index;
        }

        public int RowId { get; }

        public object this[string columnName] => _index.TryGetValue(columnName, out int i) ? _values[i] : throw new ArgumentException("Unknown column: " + columnName);

        public bool IsNull(string columnName) => this[columnName] == null || this[columnName] == DBNull.Value;
    }
}
