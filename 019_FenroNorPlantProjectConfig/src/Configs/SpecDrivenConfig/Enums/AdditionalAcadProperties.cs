namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;

/// <summary>
///     Additional AutoCAD properties.
/// </summary>
public enum AdditionalAcadProperties
{
    /// <summary>
    ///     Represents additional AutoCAD property ColorIndex.
    /// </summary>
    ColorIndex,

    /// <summary>
    ///     Represents additional AutoCAD property Layer.
    /// </summary>
    Layer,

    /// <summary>
    ///     Represents additional AutoCAD property LineType.
    /// </summary>
    LineType,

    /// <summary>
    ///     Represents additional AutoCAD property LineWeight.
    /// </summary>
    LineWeight,

    /// <summary>
    ///     Represents additional AutoCAD property LineTypeScale.
    /// </summary>
    LineTypeScale
}
