using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.RevisionTablesConfig;

/// <summary>
/// Represents revision table header source type.
/// </summary>
public enum RevisionTableHeaderSourceType
{
    /// <summary>
    /// Represents no source selected type.
    /// </summary>
    None,

    /// <summary>
    /// Represents drawing definitions source type.
    /// </summary>
    FromDrawing,

    /// <summary>
    /// Represents block source type.
    /// </summary>
    FromBlock
}
