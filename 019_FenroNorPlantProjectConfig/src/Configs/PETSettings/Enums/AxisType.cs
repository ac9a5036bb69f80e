namespace FenroNor.PlantProjectConfig.Configs.PETSettings.Enums;

/// <summary>
/// Axis type.
/// </summary>
public enum AxisType
{
    /// <summary>
    /// None type.
    /// </summary>
    None = 0,

    /// <summary>
    /// Numerical type.
    /// </summary>
    Numerical = 1,

    /// <summary>
    /// Literal type.
    /// </summary>
    Literal = 2
}
