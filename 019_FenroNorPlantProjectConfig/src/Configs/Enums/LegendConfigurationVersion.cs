namespace FenroNor.PlantProjectConfig.Configs.Enums;

/// <summary>
/// Represents the legend configuration version.
/// </summary>
public enum LegendConfigurationVersion
{
    /// <summary>
    /// Represents the legend configuration version 1.
    /// </summary>
    Version1 = 1,

    /// <summary>
    /// Represents the legend configuration version 2.
    /// </summary>
    Version2 = 2,

    /// <summary>
    /// Represents the legend configuration version 3.
    /// </summary>
    Version3 = 3,

    /// <summary>
    /// Current version of the legend configuration.
    /// </summary>
    CurrentVersion = 3
}
