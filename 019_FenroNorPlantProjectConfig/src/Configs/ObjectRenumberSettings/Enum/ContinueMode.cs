using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.ObjectRenumberSettings.Enum;

/// <summary>
/// Represents the continue mode.
/// </summary>
public enum ContinueMode
{
    /// <summary>
    /// All.
    /// </summary>
    All,

    /// <summary>
    /// Tag.
    /// </summary>
    Tag,

    /// <summary>
    /// Type.
    /// </summary>
    Type
}
