// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A named list of values (values compare without case); its type is one of Project.Picklist*.</summary>
    public class PnPPicklist : IEnumerable<PnPPicklistItem>
    {
        private readonly List<PnPPicklistItem> _items = new List<PnPPicklistItem>();

        public PnPPicklist(string name, string displayName, string type)
        {
            Name = name;
            DisplayName = displayName;
            Type = type;
        }

        public string Name { get; }

        public string DisplayName { get; set; }

        public string Type { get; set; }

        public int Count => _items.Count;

        public PnPPicklistItem this[int index] => _items[index];

        public bool Contains(string value) => Find(value) != null;

        /// <summary>The item of that value, or null.</summary>
        public PnPPicklistItem this[string value] => Find(value);

        /// <summary>Adds the value; null when the list already has it.</summary>
        public PnPPicklistItem Add(string value, string description)
        {
            if (Contains(value))
            {
                return null;
            }

            var item = CreateItem(value, description);
            _items.Add(item);
            return item;
        }

        /// <summary>The item that <see cref="Add"/> puts in the list.</summary>
        protected virtual PnPPicklistItem CreateItem(string value, string description) => new PnPPicklistItem(value, description);

        public bool Remove(string value) => _items.Remove(Find(value));

        public bool Remove(PnPPicklistItem item) => _items.Remove(item);

        public IEnumerator<PnPPicklistItem> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private PnPPicklistItem Find(string value) => _items.Find(i => string.Equals(i.Value, value, StringComparison.OrdinalIgnoreCase));
    }
}
