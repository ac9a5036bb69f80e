// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>Steps through the parts a spec query found.</summary>
    public class SpecPartReader : IDisposable
    {
        private readonly PnPDatabase _database;
        private readonly PnPRow[] _rows;
        private int _index = -1;

        internal SpecPartReader(PnPDatabase database, PnPRow[] rows)
        {
            _database = database;
            _rows = rows;
        }

        /// <summary>Moves to the next part; false after the last one.</summary>
        public bool Next() => ++_index < _rows.Length;

        public SpecPart Current => _index >= 0 && _index < _rows.Length ? new SpecPart(_rows[_index]) : null;

        public void Dispose() => _database.Dispose();
    }
}
