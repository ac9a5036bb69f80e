// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The rows a query found, read one after the other.</summary>
    public class PnPQueryResults : IDisposable
    {
        private readonly PnPDatabase _database;
        private readonly List<int> _rowIds;
        private int _index = -1;

        internal PnPQueryResults(PnPDatabase database, List<int> rowIds)
        {
            _database = database;
            _rowIds = rowIds;
        }

        /// <summary>Moves to the next row; false after the last.</summary>
        public bool Next() => ++_index < _rowIds.Count;

        public PnPRow CurrentRow => _index >= 0 && _index < _rowIds.Count ? _database.GetRow(_rowIds[_index]) : null;

        public void Dispose()
        {
        }
    }
}
