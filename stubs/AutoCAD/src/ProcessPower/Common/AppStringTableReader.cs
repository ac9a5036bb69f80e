// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Common): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.ProcessPower.Common
{
    /// <summary>
    /// The localized names of a project (of classes, properties, pick list values …), by table
    /// kind, name and optional sub-name. Kept in StringTables.xml in the project folder: one
    /// String element a name, with Type, Key and Value attributes.
    /// </summary>
    public class AppStringTableReader
    {
        private readonly string _fileName;
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public AppStringTableReader(string projectFolder)
        {
            _fileName = Path.Combine(projectFolder, "StringTables.xml");
            if (File.Exists(_fileName))
            {
                foreach (XElement s in XDocument.Load(_fileName).Root.Elements("String"))
                {
                    _strings[(string)s.Attribute("Type") + "|" + (string)s.Attribute("Key")] = (string)s.Attribute("Value");
                }
            }
        }

        /// <summary>Kinds of string tables.</summary>
        public enum StringTableType
        {
            Unknown,
            Class,
            Classes,
            ClassP3D,
            P3DClass,
            PnIDClass,
            PipeClasses,
            InstrumentClasses,
            SystemCatalog,
            UserProject,
            DrawingProperties,
            DrawingPropertyName,
            GraphicalStyles,
            Notes,
            Part,
            ProjectCategory,
            ProjectCategoryName,
            ProjectProperties,
            ProjectProperty,
            ProjectPropertyGrouping,
            ProjectPropertyName,
            Report,
            ReportName,
            SheetProp,
            ST_PNID,
            ST_UI,
            Tags,
            Template,
            PicklistValue,
            PicklistDescription,
        }

        /// <summary>The localized string of the name; false (and the value unchanged) when there is none.</summary>
        public bool FindLocalizedString(StringTableType type, string name, ref string value) => Find(type, name, ref value);

        public bool FindLocalizedString(StringTableType type, string name, string subName, ref string value) => Find(type, name + "-" + subName, ref value);

        public bool SetLocalizedString(StringTableType type, string name, string subName, string value)
        {
            _strings[type + "|" + name + "-" + subName] = value;
            return true;
        }

        /// <summary>Adds the localized string of a name; false when the name has one already.</summary>
        public bool AddLocalizedString(StringTableType type, string name, string value)
        {
            string key = type + "|" + name;
            if (_strings.ContainsKey(key))
                return false;
            _strings[key] = value;
            return true;
        }

        public bool RemoveLocalizedString(StringTableType type, string key) => _strings.Remove(type + "|" + key);

        public void SaveStringTables()
        {
            new XDocument(new XElement("StringTables", _strings.Select(s => new XElement("String",
                new XAttribute("Type", s.Key.Substring(0, s.Key.IndexOf('|'))),
                new XAttribute("Key", s.Key.Substring(s.Key.IndexOf('|') + 1)),
                new XAttribute("Value", s.Value ?? string.Empty))))).Save(_fileName);
        }

        private bool Find(StringTableType type, string key, ref string value)
        {
            string found;
            if (!_strings.TryGetValue(type + "|" + key, out found))
            {
                return false;
            }

            value = found;
            return true;
        }
    }
}
