// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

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

        /// <summary>Key of the database's data set property that holds the pick lists.</summary>
        private const string DataProperty = "Picklists";

        /// <summary>
        /// The pick lists kept in the part's database: a Picklists element (the data set's Picklists
        /// property) of Picklist elements (Name, DisplayName, Type, and Style for a symbol pick list)
        /// with their Item elements (Value, Description).
        /// </summary>
        internal static PnPPicklistCollection Read(DataObjects.PnPDatabase database)
        {
            var collection = new PnPPicklistCollection();
            if (database.DataSet.ExtendedProperties[DataProperty] is string xml)
            {
                foreach (XElement element in XElement.Parse(xml).Elements("Picklist"))
                {
                    string name = (string)element.Attribute("Name");
                    PnPPicklist list = element.Attribute("Style") != null
                        ? new PnPSymbolPicklist(name, (string)element.Attribute("Style"))
                        : new PnPPicklist(name, (string)element.Attribute("DisplayName"), (string)element.Attribute("Type"));
                    foreach (XElement item in element.Elements("Item"))
                    {
                        list.Add((string)item.Attribute("Value"), (string)item.Attribute("Description"));
                    }

                    collection._lists.Add(list);
                }
            }

            return collection;
        }

        /// <summary>Puts the pick lists into the database (in the form <see cref="Read"/> takes), to be written with it.</summary>
        internal void Write(DataObjects.PnPDatabase database)
        {
            database.DataSet.ExtendedProperties[DataProperty] = new XElement(DataProperty, _lists.Select(list => new XElement("Picklist",
                new XAttribute("Name", list.Name),
                list.DisplayName == null ? null : new XAttribute("DisplayName", list.DisplayName),
                list.Type == null ? null : new XAttribute("Type", list.Type),
                list is PnPSymbolPicklist symbols ? new XAttribute("Style", symbols.Style ?? string.Empty) : null,
                list.Select(item => new XElement("Item", new XAttribute("Value", item.Value), item.Description == null ? null : new XAttribute("Description", item.Description))))))
                .ToString(SaveOptions.DisableFormatting);
        }

        public IEnumerator<PnPPicklist> GetEnumerator() => _lists.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
