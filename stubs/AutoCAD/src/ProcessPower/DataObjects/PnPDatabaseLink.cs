// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>How a project part reaches its database: the engine and its connection parameters.</summary>
    public class PnPDatabaseLink : ICloneable
    {
        public const string UserIDParam = "User ID";
        public const string PasswordParam = "Password";

        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public PnPDatabaseLink(string databaseEngine)
        {
            DatabaseEngine = databaseEngine;
        }

        /// <summary>The engine class, e.g. <see cref="PnPDatabase.SQLiteEngineClass"/>.</summary>
        public string DatabaseEngine { get; }

        /// <summary>Sets (or replaces) a connection parameter.</summary>
        public void Add(string name, object value) => _parameters[name] = value;

        /// <summary>The value of a connection parameter, or null.</summary>
        public object GetParameter(string name) => _parameters.TryGetValue(name, out object value) ? value : null;

        public object Clone()
        {
            var clone = new PnPDatabaseLink(DatabaseEngine);
            foreach (KeyValuePair<string, object> parameter in _parameters)
            {
                clone._parameters[parameter.Key] = parameter.Value;
            }
            return clone;
        }
    

        /// <summary>Whether the link holds a connection parameter of that name.</summary>
        public bool Contains(string name) => _parameters.ContainsKey(name);

        /// <summary>A connection parameter as a name/value pair (a missing one has a null value).</summary>
        public System.Collections.DictionaryEntry this[string name] => new System.Collections.DictionaryEntry(name, GetParameter(name));

        /// <summary>
        /// Reads a link file: the root element's DatabaseEngine attribute and one child element a
        /// parameter (its Name attribute, else its element name; its Value attribute, else its text;
        /// "true"/"false" are read as booleans).
        /// </summary>
        public static PnPDatabaseLink FromXmlFile(string path)
        {
            var doc = System.Xml.Linq.XDocument.Load(path);
            var link = new PnPDatabaseLink((string)doc.Root.Attribute("DatabaseEngine"));
            foreach (var element in doc.Root.Elements())
            {
                string name = (string)element.Attribute("Name") ?? element.Name.LocalName;
                string text = (string)element.Attribute("Value") ?? element.Value;
                link.Add(name, bool.TryParse(text, out bool flag) ? (object)flag : text);
            }
            return link;
        }
}
}
