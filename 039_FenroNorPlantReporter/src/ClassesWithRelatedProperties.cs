using System.Xml.Serialization;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// Root of RelatedProperties.xml (ProgramData\FenroNor\PlantTools\PlantReporter): the classes
    /// whose related classes are queried through a predefined query definition file.
    /// </summary>
    [XmlRoot("ClassesWithRelatedProperties")]
    public class ClassesWithRelatedProperties
    {
        [XmlElement("Class")]
        public Class[] Classes { get; set; }
    }
}
