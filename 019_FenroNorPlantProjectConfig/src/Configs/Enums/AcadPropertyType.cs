namespace FenroNor.PlantProjectConfig.Configs.Enums;

/// <summary>
/// It describes AcadPropertyType.
/// </summary>
public enum AcadPropertyType
{
    /// <summary>
    /// Color property type.
    /// </summary>
    Color = 0,

    /// <summary>
    /// Layer property type.
    /// </summary>
    Layer = 1,

    /// <summary>
    /// LineType property type.
    /// </summary>
    LineType = 2,

    /// <summary>
    /// LineType scale property type.
    /// </summary>
    LineTypeScale = 3,

    /// <summary>
    /// PlotStyle property type.
    /// </summary>
    PlotStyle = 4,

    /// <summary>
    /// LineWeight property type.
    /// </summary>
    LineWeight = 5,

    /// <summary>
    /// EntityTransparency property type.
    /// </summary>
    EntityTransparency = 6,

    /// <summary>
    /// Hyperlink property type.
    /// </summary>
    Hyperlink = 7
}
