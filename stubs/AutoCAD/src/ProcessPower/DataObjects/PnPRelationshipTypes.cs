// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The relationship types of a database, by name (case-insensitive).</summary>
    public class PnPRelationshipTypes : IEnumerable<PnPRelationshipType>
    {
        private readonly Dictionary<string, PnPRelationshipType> _types = new Dictionary<string, PnPRelationshipType>(StringComparer.OrdinalIgnoreCase);

        internal PnPRelationshipTypes(PnPDatabase database)
        {
            Database = database;
            foreach (DataTable table in database.DataSet.Tables)
            {
                if (table.ExtendedProperties.ContainsKey(PnPRelationshipType.RelationshipTableProperty))
                {
                    _types[table.TableName] = PnPRelationshipType.FromTable(database, table);
                }
            }
        }

        public PnPDatabase Database { get; }

        public int Count => _types.Count;

        public PnPRelationshipType this[string name] => name != null && _types.TryGetValue(name, out PnPRelationshipType type) ? type : null;

        public bool Contains(string name) => this[name] != null;

        /// <summary>Adds the type (with its roles) and the table of its relationships.</summary>
        public void Add(PnPRelationshipType type)
        {
            if (Contains(type.Name) || Database.DataSet.Tables.Contains(type.Name))
            {
                throw new ArgumentException("Relationship type or table already exists: " + type.Name);
            }

            DataTable table = PnPRelationshipType.CreateTable(type);
            Database.DataSet.Tables.Add(table);
            type.Attach(Database, table);
            _types[type.Name] = type;
        }

        public bool Remove(PnPRelationshipType type)
        {
            if (type == null || !_types.Remove(type.Name))
            {
                return false;
            }

            Database.DataSet.Tables.Remove(type.Name);
            return true;
        }

        public IEnumerator<PnPRelationshipType> GetEnumerator() => _types.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
