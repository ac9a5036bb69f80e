// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// The property categories, property definitions and values of a project part, kept in the
    /// project file as the Properties element of the part's ProjectPart element: Category elements
    /// (Type, Name, DisplayName) holding Property elements (Name, DisplayName, Description, Value)
    /// holding, for drawing properties, Drawing elements (Guid, Value). Every change is written at once.
    /// </summary>
    internal class ProjectPropertyStore
    {
        private readonly Project _part;
        private readonly XElement _root;

        public ProjectPropertyStore(Project part)
        {
            _part = part;
            _root = new XElement(PartElement(XDocument.Load(part.ProjectXmlFile))?.Element("Properties") ?? new XElement("Properties"));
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

        /// <summary>Writes the properties into the project file (read again, as others write it too).</summary>
        private bool Save()
        {
            XDocument document = XDocument.Load(_part.ProjectXmlFile);
            XElement part = PartElement(document);
            if (part == null)
            {
                return false;
            }

            part.Elements("Properties").Remove();
            part.Add(new XElement(_root));
            document.Save(_part.ProjectXmlFile);
            return true;
        }

        private XElement PartElement(XDocument document) =>
            document.Root.Elements("ProjectPart").FirstOrDefault(p => Same((string)p.Attribute("Name"), _part.Name));

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
