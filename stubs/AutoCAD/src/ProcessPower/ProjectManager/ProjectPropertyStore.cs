// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// The property categories, property definitions and values of a project part, kept in
    /// <c>&lt;part&gt;.properties.xml</c> in the project folder: Category elements (Type, Name,
    /// DisplayName) holding Property elements (Name, DisplayName, Description, Value) holding, for
    /// drawing properties, Drawing elements (Guid, Value). Every change is written at once.
    /// </summary>
    internal class ProjectPropertyStore
    {
        private readonly string _fileName;
        private readonly XElement _root;

        public ProjectPropertyStore(Project part)
        {
            _fileName = Path.Combine(part.ProjectFolderPath, part.Name + ".properties.xml");
            _root = File.Exists(_fileName) ? XDocument.Load(_fileName).Root : new XElement("Properties");
        }

        public IEnumerable<XElement> Categories(CategoryType type) =>
            _root.Elements("Category").Where(c => (string)c.Attribute("Type") == type.ToString());

        public XElement Category(CategoryType type, string name) =>
            Categories(type).FirstOrDefault(c => Same((string)c.Attribute("Name"), name));

        public XElement Property(CategoryType type, string category, string name) =>
            Category(type, category)?.Elements("Property").FirstOrDefault(p => Same((string)p.Attribute("Name"), name));

        public bool AddCategory(CategoryType type, string name, string displayName)
        {
            if (Category(type, name) != null)
            {
                return false;
            }

            _root.Add(new XElement("Category", new XAttribute("Type", type), new XAttribute("Name", name), new XAttribute("DisplayName", displayName ?? name)));
            return Save();
        }

        public bool RemoveCategory(CategoryType type, string name)
        {
            XElement category = Category(type, name);
            category?.Remove();
            return category != null && Save();
        }

        /// <summary>Adds the property to its category (made when missing); false when the category has it already.</summary>
        public bool AddProperty(CategoryType type, PropertyMetadata property)
        {
            if (Property(type, property.Category, property.Name) != null)
            {
                return false;
            }

            if (Category(type, property.Category) == null)
            {
                AddCategory(type, property.Category, property.Category);
            }

            Category(type, property.Category).Add(new XElement("Property",
                new XAttribute("Name", property.Name),
                new XAttribute("DisplayName", property.DisplayName ?? property.Name),
                new XAttribute("Description", property.Description ?? string.Empty)));
            return Save();
        }

        public bool RemoveProperty(CategoryType type, PropertyMetadata property)
        {
            XElement element = property == null ? null : Property(type, property.Category, property.Name);
            element?.Remove();
            return element != null && Save();
        }

        private bool Save()
        {
            new XDocument(_root).Save(_fileName);
            return true;
        }

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
