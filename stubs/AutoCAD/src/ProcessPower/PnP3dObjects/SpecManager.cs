// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.IO;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>
    /// Reads parts from the spec sheets (.pspx files) of the current project: a spec's part
    /// classes are the tables of its database, its parts their rows.
    /// </summary>
    public class SpecManager
    {
        private SpecManager()
        {
        }

        public static SpecManager GetSpecManager() => new SpecManager();

        /// <summary>Whether the spec holds parts of the class.</summary>
        public bool HasType(string specName, string className)
        {
            string file = FindSpecFile(specName);
            if (file == null)
            {
                return false;
            }
            using (PnPDatabase database = PnPDatabase.Open(file))
            {
                return database.Tables.Contains(className);
            }
        }

        /// <summary>The parts of the class in the spec that match the criteria (a DataTable filter expression).</summary>
        public SpecPartReader SelectParts(string specName, string className, string criteria)
        {
            string file = FindSpecFile(specName) ?? throw new InvalidSpecPartException("Spec not found: " + specName);
            PnPDatabase database = PnPDatabase.Open(file);
            PnPTable table = database.Tables[className] ?? throw new InvalidSpecPartException("Class not in spec: " + className);
            return new SpecPartReader(database, table.Select(criteria));
        }

        /// <summary>The database of the spec sheet (the stand-in's part repository); null when the project has no such spec.</summary>
        public PnPDatabase GetRepository(string specName)
        {
            string file = FindSpecFile(specName);
            return file == null ? null : PnPDatabase.Open(file);
        }

        /// <summary>The part classes the spec holds parts of (the tables of its database that have rows).</summary>
        public string[] GetAvailablePartTypes(string specName)
        {
            string file = FindSpecFile(specName);
            if (file == null)
            {
                return new string[0];
            }
            using (PnPDatabase database = PnPDatabase.Open(file))
            {
                var types = new System.Collections.Generic.List<string>();
                foreach (PnPTable table in database.Tables)
                {
                    if (table.Select().Length > 0) types.Add(table.Name);
                }
                return types.ToArray();
            }
        }

        private static string FindSpecFile(string specName)
        {
            string folder = PlantApplication.CurrentProject?.ProjectFolderPath;
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return null;
            }
            string[] files = Directory.GetFiles(folder, specName + ".pspx", SearchOption.AllDirectories);
            return files.Length > 0 ? files[0] : null;
        }

        /// <summary>All parts of the class in the spec.</summary>
        public SpecPartReader SelectParts(string specName, string className) => SelectParts(specName, className, (string)null);

        /// <summary>The parts of the class in the spec whose properties have the given values (same order).</summary>
        public SpecPartReader SelectParts(string specName, string className, System.Collections.Specialized.StringCollection propertyNames, System.Collections.Specialized.StringCollection propertyValues)
        {
            var terms = new System.Collections.Generic.List<string>();
            for (int i = 0; i < propertyNames.Count; i++)
            {
                string value = i < propertyValues.Count ? propertyValues[i] : null;
                terms.Add(value == null ? "[" + propertyNames[i] + "] IS NULL" : "[" + propertyNames[i] + "] = '" + value.Replace("'", "''") + "'");
            }
            return SelectParts(specName, className, string.Join(" AND ", terms));
        }
    }
}
