using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.RevisionTablesConfig;

/// <summary>
/// Represents revision table AutoCAD layout.
/// </summary>
public enum RevisionTableSpaceType
{
    /// <summary>
    /// Represents AutoCAD model space.
    /// </summary>
    ModelSpace,

    /// <summary>
    /// Represents AutoCAD paper space.
    /// </summary>
    PaperSpace
}
