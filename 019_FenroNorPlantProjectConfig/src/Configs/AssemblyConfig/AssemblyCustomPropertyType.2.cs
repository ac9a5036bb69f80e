namespace FenroNor.PlantProjectConfig.Configs.AssemblyConfig;

/// <summary>
/// Custom assembly property types.
/// </summary>
public enum AssemblyCustomPropertyType
{
    /// <summary>
    /// String custom property.
    /// </summary>
    String,

    /// <summary>
    /// Numberic custom property.
    /// </summary>
    Numberic,

    /// <summary>
    /// Numeric custom property.
    /// </summary>
    Numeric,

    /// <summary>
    /// Boolean custom property.
    /// </summary>
    Boolean
}
