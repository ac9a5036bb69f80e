namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.V9;

/// <summary>
/// Represents a spec driven link version.
/// </summary>
public enum SpecDrivenLinkConfigurationVersion
{
    /// <summary>
    /// First version of the serialization structure.
    /// </summary>
    Version1 = 1,

    /// <summary>
    /// Second version.
    /// </summary>
    Version2 = 2,

    /// <summary>
    /// Third version.
    /// </summary>
    Version3 = 3,

    /// <summary>
    /// Fourth version.
    /// </summary>
    Version4 = 4,

    /// <summary>
    /// Fifth version.
    /// </summary>
    Version5 = 5,

    /// <summary>
    /// Sixth version.
    /// </summary>
    Version6 = 6,

    /// <summary>
    /// Seventh version.
    /// </summary>
    Version7 = 7,

    /// <summary>
    /// Eighth version.
    /// </summary>
    Version8 = 8,

    /// <summary>
    /// Ninth version.
    /// </summary>
    Version9 = 9,

    /// <summary>
    /// Current version.
    /// </summary>
    CurrentVersion = Version9
}
