// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The columns of a class table (its own and those of its base chain).</summary>
    public class PnPColumns : IEnumerable<PnPColumn>
    {
        private readonly PnPTable _table;

        internal PnPColumns(PnPTable table)
        {
            _table = table;
        }

        public int Count => _table.DataTable.Columns.Count;

        public PnPColumn this[string name]
        {
            get
            {
                DataColumn column = _table.DataTable.Columns[name];
                return column == null ? null : new PnPColumn(column) { Table = _table };
            }
        }

        public bool Contains(string name) => name != null && _table.DataTable.Columns.Contains(name);

        /// <summary>Adds the column to the table and to the tables derived from it.</summary>
        public void Add(PnPColumn column) => _table.AddColumn(column);

        /// <summary>Removes the column, with its values, from the table and the tables derived from it.</summary>
        public void Remove(PnPColumn column)
        {
            foreach (PnPTable table in new[] { _table }.Concat(_table.Descendants))
            {
                if (column != null && table.DataTable.Columns.Contains(column.Name))
                {
                    table.DataTable.Columns.Remove(column.Name);
                }
            }

            if (column != null)
            {
                _table.Database?.RaiseSchemaChanged(new PnPSchemaChangedEventArgs(PnPDatabaseAction.Modify, PnPTableAction.RemoveColumn, _table, column));
            }
        }

        public IEnumerator<PnPColumn> GetEnumerator()
        {
            foreach (DataColumn column in _table.DataTable.Columns)
            {
                yield return new PnPColumn(column) { Table = _table };
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
