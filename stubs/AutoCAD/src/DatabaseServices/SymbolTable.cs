// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A table of named records; names compare without case.</summary>
    public class SymbolTable : DBObject, IEnumerable<ObjectId>
    {
        private readonly List<ObjectId> _records = new List<ObjectId>();

        public ObjectId this[string key]
        {
            get
            {
                ObjectId id = Find(key);
                if (id.IsNull)
                {
                    throw new Runtime.Exception(Runtime.ErrorStatus.KeyNotFound, key);
                }

                return id;
            }
        }

        public bool Has(string key) => !Find(key).IsNull;

        public bool Has(ObjectId id) => _records.Contains(id) && !id.IsErased;

        /// <summary>Adds the record to the table's database and returns its id.</summary>
        public ObjectId Add(SymbolTableRecord record)
        {
            if (Has(record.Name))
            {
                throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Duplicate record name: " + record.Name);
            }

            ObjectId id = Database.AddObject(record, ObjectId);
            _records.Add(id);
            return id;
        }

        public IEnumerator<ObjectId> GetEnumerator() => _records.Where(id => !id.IsErased).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private ObjectId Find(string name) => _records.FirstOrDefault(id => !id.IsErased
            && string.Equals(((SymbolTableRecord)Database.Lookup(id)).Name, name, StringComparison.OrdinalIgnoreCase));
    }
}
