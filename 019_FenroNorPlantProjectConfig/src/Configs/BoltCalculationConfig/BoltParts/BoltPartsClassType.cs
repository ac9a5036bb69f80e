namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;

/// <summary>
///     xml node name and xml attribute name.
/// </summary>
public enum BoltPartsClassType
{
    /// <summary>
    ///     Not set.
    /// </summary>
    None = -1,

    /// <summary>
    ///     Spec class.
    /// </summary>
    Spec,

    /// <summary>
    ///     FlangeStandard class.
    /// </summary>
    FlangeStandard,

    /// <summary>
    ///     Joint class.
    /// </summary>
    Joint,

    /// <summary>
    ///     PressureClass class.
    /// </summary>
    PressureClass,

    /// <summary>
    ///     NominalDiameter class.
    /// </summary>
    NominalDiameter,

    /// <summary>
    ///     Part class.
    /// </summary>
    Part,

    /// <summary>
    ///     Base class.
    /// </summary>
    Base
}
