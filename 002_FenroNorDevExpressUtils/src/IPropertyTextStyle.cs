using System.Xml.Serialization;

namespace FenroNor.DevExpressUtils {
    /// <summary>
    /// A property interface which is used for TextStyle
    /// </summary>
    public interface IPropertyTextStyle {
        /// <summary>
        /// Name of the text style
        /// </summary>
        [XmlAttribute("name")]
        string Name { get; set; }
        /// <summary>
        /// Defines whether this is the "Other" button or not
        /// </summary>
        [XmlIgnore]
        bool IsOther { get; set; }
        /// <summary>
        /// The localized name of the text style
        /// </summary>
        [XmlIgnore]
        string LocalizedName { get; }
    }
}
