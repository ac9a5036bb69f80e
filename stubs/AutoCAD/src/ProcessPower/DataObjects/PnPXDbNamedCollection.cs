// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>An ordered collection of XDb items found by their name (case-insensitive).</summary>
    public abstract class PnPXDbNamedCollection<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();
        private readonly Func<T, string> _name;

        protected PnPXDbNamedCollection(Func<T, string> name)
        {
            _name = name;
        }

        public int Count => _items.Count;

        public T this[string name] => _items.FirstOrDefault(i => string.Equals(_name(i), name, StringComparison.OrdinalIgnoreCase));

        public bool Contains(string name) => _items.Any(i => string.Equals(_name(i), name, StringComparison.OrdinalIgnoreCase));

        /// <summary>Adds the item; one of the same name is replaced.</summary>
        public virtual void Add(T item)
        {
            Remove(_name(item));
            _items.Add(item);
        }

        public bool Remove(string name) => _items.RemoveAll(i => string.Equals(_name(i), name, StringComparison.OrdinalIgnoreCase)) > 0;

        public bool Remove(T item) => _items.Remove(item);

        public IEnumerator<T> GetEnumerator() => _items.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
