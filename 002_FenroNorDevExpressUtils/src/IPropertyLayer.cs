using System.Xml.Serialization;

namespace FenroNor.DevExpressUtils {
    /// <summary>
    /// A property interface representing a CAD layer
    /// </summary>
    public interface IPropertyLayer {
        /// <summary>
        /// Name of the layer
        /// </summary>
        [XmlAttribute("name")]
        string Name { get; set; }
        /// <summary>
        /// The localized name of the layer
        /// </summary>
        [XmlIgnore]
        string LocalizedName { get; }
    }
}
