using System.Drawing;
using System.Xml.Serialization;

namespace FenroNor.DevExpressUtils {
    /// <summary>
    /// A property interface reprsenting a CAD line type
    /// </summary>
    public interface IPropertyLineType {
        /// <summary>
        /// Name of the line type
        /// </summary>
        [XmlAttribute("name")]
        string Name { get; set; }
        /// <summary>
        /// Indicates whether this is the "Other" button or not
        /// </summary>
        [XmlIgnore]
        bool IsOther { get; set; }
        /// <summary>
        /// The size of the line type icon
        /// </summary>
        [XmlIgnore]
        Size ImageSize { get; set; }
        /// <summary>
        /// equal with the value of "Global linetype scale" from the CAD settings dialog
        /// </summary>
        [XmlIgnore]
        int ScaleFact { get; set; }
        /// <summary>
        /// The current index in the image list
        /// </summary>
        [XmlIgnore]
        int ImageListIndex { get; set; }
        /// <summary>
        /// The image in small size
        /// </summary>
        [XmlIgnore]
        Image SmallImage { get; set; }
        /// <summary>
        /// The image in large size
        /// </summary>
        [XmlIgnore]
        Image LargeImage { get; set; }
        /// <summary>
        /// The base image, which only contains the line, but neither the text nor the borders
        /// </summary>
        [XmlIgnore]
        Image OriginalImage { get; set; }
        /// <summary>
        /// The localized name of the line type
        /// </summary>
        [XmlIgnore]
        string LocalizedName { get; }
    }
}
