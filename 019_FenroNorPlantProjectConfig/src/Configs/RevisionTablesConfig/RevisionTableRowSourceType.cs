using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.RevisionTablesConfig;

/// <summary>
/// Represents revision table row source type.
/// </summary>
public enum RevisionTableRowSourceType
{
    /// <summary>
    /// Represents drawing definitions source type.
    /// </summary>
    FromDrawing,

    /// <summary>
    /// Represents block source type.
    /// </summary>
    FromBlock
}
