// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows.ToolPalette): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.AutoCAD.Windows.ToolPalette
{
    /// <summary>An item of the tool palettes' catalog, read from its XML: a tool (a Tool element), with its name and description.</summary>
    public class CatalogItem : IDisposable
    {
        internal CatalogItem(XElement xml)
        {
            Xml = xml;
            Name = Value("Name");
            Description = Value("Description");
        }

        public string Name { get; set; }

        public string Description { get; set; }

        internal XElement Xml { get; }

        /// <summary>Reads an item from its XML file; a file whose XML holds a Tool element gives a Tool.</summary>
        public static CatalogItem FromFile(string fileName, bool createNewId, LoadFlags flags = default)
        {
            XElement root = XDocument.Load(fileName).Root;
            return root.DescendantsAndSelf("Tool").Any() ? new Tool(root) : new CatalogItem(root);
        }

        public string GetXml(SaveFlags flags) => Xml.ToString();

        public void Dispose()
        {
        }

        private string Value(string name)
        {
            XElement element = Xml.Descendants(name).FirstOrDefault();
            return element != null ? element.Value : (string)Xml.DescendantsAndSelf().Attributes(name).FirstOrDefault();
        }
    }
}
