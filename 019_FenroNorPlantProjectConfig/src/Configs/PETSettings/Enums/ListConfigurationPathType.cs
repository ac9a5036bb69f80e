namespace FenroNor.PlantProjectConfig.Configs.PETSettings.Enums;

/// <summary>
/// Represents type of list configuration file path.
/// </summary>
internal enum ListConfigurationPathType
{
    /// <summary>
    ///     General level path.
    /// </summary>
    General,

    /// <summary>
    ///     Current project level path.
    /// </summary>
    Project,

    /// <summary>
    ///     Custom level path.
    /// </summary>
    Custom
}
