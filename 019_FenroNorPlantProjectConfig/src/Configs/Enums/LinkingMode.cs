namespace FenroNor.PlantProjectConfig.Configs.Enums;

/// <summary>
/// Describes the LinkingModeConfigType.
/// </summary>
public enum LinkingMode
{
    /// <summary>
    /// Simple linking.
    /// </summary>
    Simple,

    /// <summary>
    /// Complex linking.
    /// </summary>
    Complex
}
