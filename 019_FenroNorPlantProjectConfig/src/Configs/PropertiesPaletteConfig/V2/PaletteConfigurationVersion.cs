namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.V2;

/// <summary>
/// Represents the serialization structure version.
/// </summary>
public enum PaletteConfigurationVersion
{
    /// <summary>
    /// Legacy representation
    /// </summary>
    Version2 = 2,

    /// <summary>
    /// Current representation
    /// </summary>
    CurrentVersion = Version2
}
