// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A dictionary of named objects (names compare without case), itself an object of the drawing.</summary>
    public class DBDictionary : DBObject, IEnumerable<DBDictionaryEntry>
    {
        private readonly Dictionary<string, ObjectId> _entries = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public int Count => _entries.Count;

        public bool Contains(string key) => _entries.ContainsKey(key);

        public bool Contains(ObjectId id) => _entries.ContainsValue(id);

        public ObjectId GetAt(string key)
        {
            ObjectId id;
            if (!_entries.TryGetValue(key, out id))
            {
                throw new Runtime.Exception(Runtime.ErrorStatus.KeyNotFound, key);
            }

            return id;
        }

        /// <summary>Stores the object under the key, adding it to the database when it has no id yet.</summary>
        public ObjectId SetAt(string searchKey, DBObject newValue)
        {
            ObjectId id = newValue.ObjectId.IsNull ? Database.AddObject(newValue, ObjectId) : newValue.ObjectId;
            _entries[searchKey] = id;
            return id;
        }

        public void Remove(string key)
        {
            _entries.Remove(key);
        }

        public IEnumerator<DBDictionaryEntry> GetEnumerator() => _entries.Select(e => new DBDictionaryEntry(e.Key, e.Value)).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
