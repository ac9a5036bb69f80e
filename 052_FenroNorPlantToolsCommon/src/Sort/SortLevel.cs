using System.Xml.Serialization;

namespace FenroNor.PlantToolsCommon.Sort
{
    /// <summary>
    /// One level of a multi-column sort: the column and its direction. Stored in the users'
    /// view settings.
    /// </summary>
    public class SortLevel
    {
        /// <summary>The name of the column sorted by.</summary>
        public string Column { get; set; }

        /// <summary>The direction; None leaves the level out.</summary>
        public SortOrderType SortOrder { get; set; }

        /// <summary>True when the level names a column and a direction.</summary>
        [XmlIgnore]
        public bool IsValid => !string.IsNullOrEmpty(Column) && SortOrder != SortOrderType.None;
    }
}
