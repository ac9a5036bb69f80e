namespace FenroNor.PlantProjectConfig.Configs.PRSettings.Enums;

/// <summary>
/// Reports location type.
/// </summary>
public enum LocationType
{
    /// <summary>
    /// General level.
    /// </summary>
    General,

    /// <summary>
    /// Current project level.
    /// </summary>
    Project,

    /// <summary>
    /// Custom level.
    /// </summary>
    Custom
}
