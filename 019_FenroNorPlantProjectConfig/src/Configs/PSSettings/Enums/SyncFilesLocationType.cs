namespace FenroNor.PlantProjectConfig.Configs.PSSettings.Enums;

/// <summary>
/// Sync files location type.
/// </summary>
public enum SyncFilesLocationType
{
    /// <summary>
    /// Represent General level type.
    /// </summary>
    General,

    /// <summary>
    /// Represent Project current level type.
    /// </summary>
    Project,

    /// <summary>
    /// Represent Custom level type.
    /// </summary>
    Custom
}
