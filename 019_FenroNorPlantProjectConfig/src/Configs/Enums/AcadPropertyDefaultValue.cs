namespace FenroNor.PlantProjectConfig.Configs.Enums;

/// <summary>
///     It describes AcadPropertyDefaultValue.
/// </summary>
public enum AcadPropertyDefaultValue
{
    /// <summary>
    ///     None value type.
    /// </summary>
    None = 0,

    /// <summary>
    ///     Represents ClassSymbol value type.
    /// </summary>
    ClassSymbol = 1
}
