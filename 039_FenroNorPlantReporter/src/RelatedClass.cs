using System.Xml.Serialization;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// A related class of a <see cref="Class"/> in RelatedProperties.xml.
    /// </summary>
    public class RelatedClass
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }
    }
}
