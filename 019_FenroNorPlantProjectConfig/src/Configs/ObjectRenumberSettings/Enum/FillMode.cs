namespace FenroNor.PlantProjectConfig.Configs.ObjectRenumberSettings.Enum;

/// <summary>
/// Represents the fill mode.
/// </summary>
public enum FillMode
{
    /// <summary>
    /// Override is 0 and so is the default for an unset FillMode.
    /// </summary>
    Override,
    FillGaps
}
