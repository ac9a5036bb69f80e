// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>The pick lists of a project part, by name (case-insensitive).</summary>
    public class PnPPicklistCollection : IEnumerable<PnPPicklist>
    {
        private readonly List<PnPPicklist> _lists = new List<PnPPicklist>();

        public int Count => _lists.Count;

        /// <summary>The pick list with this name, or null.</summary>
        public PnPPicklist this[string name] => _lists.Find(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));

        public bool Contains(string name) => this[name] != null;

        /// <summary>Adds a regular pick list (or a symbol pick list); the one already there when the name is taken.</summary>
        public PnPPicklist Add(string name, string displayName, bool isSymbolPicklist)
        {
            PnPPicklist list = this[name];
            if (list == null)
            {
                list = new PnPPicklist(name, displayName, isSymbolPicklist ? Project.PicklistSymbol : Project.PicklistRegular);
                _lists.Add(list);
            }

            return list;
        }

        /// <summary>Adds the symbol pick list of a class's column (named by <see cref="SymbolPicklists.PnPSymbolPicklistHelper.GetPicklistName"/>); the one already there when the name is taken.</summary>
        public PnPSymbolPicklist Add(string className, string columnName, string style)
        {
            string name = SymbolPicklists.PnPSymbolPicklistHelper.GetPicklistName(className, columnName);
            if (this[name] is PnPSymbolPicklist existing)
                return existing;
            var list = new PnPSymbolPicklist(name, style);
            _lists.Add(list);
            return list;
        }

        public bool Remove(string name) => _lists.Remove(this[name]);

        public IEnumerator<PnPPicklist> GetEnumerator() => _lists.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
