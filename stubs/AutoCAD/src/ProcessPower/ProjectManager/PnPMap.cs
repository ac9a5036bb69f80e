// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.IO;
using System.Xml;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>An import/export mapping of a project part, kept in its own XML file.</summary>
    public class PnPMap
    {
        public string Name { get; set; }
        public string XmlFileName { get; set; }

        /// <summary>Reads a map from its file: the Name attribute of the root element, else the file name.</summary>
        public static PnPMap FromXmlFile(string path)
        {
            var doc = new XmlDocument();
            doc.Load(path);
            string name = doc.DocumentElement?.GetAttribute("Name");
            return new PnPMap { Name = string.IsNullOrEmpty(name) ? Path.GetFileNameWithoutExtension(path) : name, XmlFileName = path };
        }
    }
}
