// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The class tables of a <see cref="PnPDatabase"/>, by name (case-insensitive).</summary>
    public class PnPTables : IEnumerable<PnPTable>
    {
        private readonly PnPDatabase _database;
        private readonly Dictionary<string, PnPTable> _tables = new Dictionary<string, PnPTable>(StringComparer.OrdinalIgnoreCase);

        internal PnPTables(PnPDatabase database)
        {
            _database = database;
        }

        public int Count => _tables.Count;

        public PnPTable this[string name] => _tables.TryGetValue(name, out PnPTable table) ? table : null;

        public bool Contains(string name) => name != null && _tables.ContainsKey(name);

        /// <summary>Adds the table to the database: its data table takes the columns of its base chain.</summary>
        public void Add(PnPTable table)
        {
            if (Contains(table.Name))
            {
                throw new ArgumentException("Table already exists: " + table.Name);
            }

            table.Attach(_database);
            _tables[table.Name] = table;
        }

        /// <summary>Removes the table (its rows with it) from the database; false when there is none of that name.</summary>
        public bool Remove(string name)
        {
            PnPTable table = this[name];
            if (table == null)
            {
                return false;
            }

            _tables.Remove(table.Name);
            _database.DataSet.Tables.Remove(table.DataTable);
            _database.RebuildIndex();
            return true;
        }

        internal void Reload()
        {
            _tables.Clear();
            foreach (DataTable dataTable in _database.DataSet.Tables)
            {
                if (dataTable.ExtendedProperties.ContainsKey(PnPRelationshipType.RelationshipTableProperty))
                {
                    continue;
                }

                _tables[dataTable.TableName] = new PnPTable(_database, dataTable);
            }
        }

        public IEnumerator<PnPTable> GetEnumerator() => _tables.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
