using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs;

/// <summary>
/// Data node type. Represent the type of data in tree view.
/// </summary>
[XmlRoot("DataNodeType")]
public enum DataNodeType
{
    /// <summary>
    /// Represent an item as None type. Used as default.
    /// </summary>
    None,

    /// <summary>
    /// Represent an item as Project type.
    /// </summary>
    Project,

    /// <summary>
    /// Represent an item as Category type.
    /// </summary>
    Category,

    /// <summary>
    /// Represent an item as Drawing type.
    /// </summary>
    Drawing,

    /// <summary>
    /// Represent an item as Folder type.
    /// </summary>
    Folder,

    /// <summary>
    /// Represent an item as MiscFile type.
    /// </summary>
    MiscFile,

    /// <summary>
    /// Represent an item as SpecFile type.
    /// </summary>
    SpecFile,

    /// <summary>
    /// Represent an item as IsoStyle type.
    /// </summary>
    IsoStyle,

    /// <summary>
    /// Represent an item as LineGroup type.
    /// </summary>
    LineGroup,

    /// <summary>
    /// Represent an item as ViewItem type.
    /// </summary>
    ViewItem,

    // The collaboration tree's (001) other kinds of nodes.
    Plant,

    PlantProjectRoot,

    ProjectFolder,

    PipingXRef,

    Cache,

    ToolSetting,

    Setting,

    DocFile,

    OutputDWFFile,

    StructuralDB,

    WCSDoc,

    PCFSpl,

    LinkedDgnCategory,

    LinkedDgnRealModel,

    AutoCadEntity
}
