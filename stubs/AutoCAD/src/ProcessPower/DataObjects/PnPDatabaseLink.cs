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
    }
}
