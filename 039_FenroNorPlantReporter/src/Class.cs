using System.Xml.Serialization;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// A class of RelatedProperties.xml with its related classes and its query definition file.
    /// </summary>
    public class Class
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("QueryDefinitionFile")]
        public string QueryDefinitionFile { get; set; }

        [XmlElement("RelatedClass")]
        public RelatedClass[] RelatedClasses { get; set; }
    }
}
