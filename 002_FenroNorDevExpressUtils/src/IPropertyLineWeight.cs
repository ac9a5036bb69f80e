using System.Drawing;
using System.Xml.Serialization;

namespace FenroNor.DevExpressUtils {
    /// <summary>
    /// A property interface representing a CAD line weight
    /// </summary>
    public interface IPropertyLineWeight {
        /// <summary>
        /// Key of the line weight
        /// </summary>
        [XmlAttribute("key")]
        int Key { get; set; }
        /// <summary>
        /// The size of the line weight icon
        /// </summary>
        [XmlIgnore]
        Size ImageSize { get; set; }
        /// <summary>
        /// The scale factor
        /// </summary>
        [XmlIgnore]
        int ScaleFact { get; set; }
        /// <summary>
        /// The current index of "By Line Weight Default" in the combobox
        /// </summary>
        [XmlIgnore]
        int ByLineWeightDefaultIndex { get; set; }
        /// <summary>
        /// The current key of "By Line Weight Default" in the combobox
        /// </summary>
        [XmlIgnore]
        int ByLineWeightDefaultKey { get; set; }
        /// <summary>
        /// The current index of "By Block" in the combobox
        /// </summary>
        [XmlIgnore]
        int ByBlockIndex { get; set; }
        /// <summary>
        /// The current index of "By Layer" in the combobox
        /// </summary>
        [XmlIgnore]
        int ByLayerIndex { get; set; }
        /// <summary>
        /// The line weight unit from the CAD settings dialog
        /// </summary>
        [XmlIgnore]
        int LineWeightUnit { get; set; }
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
        /// Returns a localized name of the line weight
        /// </summary>
        /// <param name="lineWeightUnit">Either LineWeightUnitMillimeter or LineWeightUnitInches, to determine the rounded number of digits</param>
        /// <returns>Localized name of the line weight</returns>
        string GetLocalizedName(int lineWeightUnit = -1);
        /// <summary>
        /// The localized name of the line weight
        /// </summary>
        [XmlIgnore]
        string LocalizedName { get; }
    }
}
