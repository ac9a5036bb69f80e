namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;

/// <summary>
///     Configuration type.
/// </summary>
public enum ConfigurationType
{
    /// <summary>
    ///     Should be spec driven.
    /// </summary>
    SpecDriven,

    /// <summary>
    ///     Should not be spec driven.
    /// </summary>
    NonSpecDriven,

    /// <summary>
    ///     Acquisition (P&ID is acquired).
    /// </summary>
    None
}
