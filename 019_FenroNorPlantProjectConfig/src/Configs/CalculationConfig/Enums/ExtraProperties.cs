namespace FenroNor.PlantProjectConfig.Configs.CalculationConfig.Enums;

/// <summary>
/// Represent information about extra properties.
/// </summary>
public enum ExtraProperties
{
    /// <summary>
    /// GraphicalStyleName property.
    /// </summary>
    GraphicalStyleName = 101,

    /// <summary>
    /// ColorIndex property.
    /// </summary>
    ColorIndex = 201,

    /// <summary>
    /// Layer property.
    /// </summary>
    Layer = 202,

    /// <summary>
    /// LayerIsVisible property.
    /// </summary>
    LayerIsVisible = 203,

    /// <summary>
    /// LayerIsOff property.
    /// </summary>
    LayerIsOff = 204,

    /// <summary>
    /// LayerIsFrozen property.
    /// </summary>
    LayerIsFrozen = 206,

    /// <summary>
    /// LayerIsLocked property.
    /// </summary>
    LayerIsLocked = 207,

    /// <summary>
    /// LineType property.
    /// </summary>
    LineType = 208,

    /// <summary>
    /// LineTypeScale property.
    /// </summary>
    LineTypeScale = 209,

    /// <summary>
    /// LineWeight property.
    /// </summary>
    LineWeight = 210,

    /// <summary>
    /// ScaleX property.
    /// </summary>
    ScaleX = 211,

    /// <summary>
    /// ScaleY property.
    /// </summary>
    ScaleY = 212,

    /// <summary>
    /// ScaleZ property.
    /// </summary>
    ScaleZ = 213,

    /// <summary>
    /// Transparency property.
    /// </summary>
    Transparency = 214,

    /// <summary>
    /// HyperlinkUrl property.
    /// </summary>
    HyperlinkUrl = 301,

    /// <summary>
    /// HyperlinkText property.
    /// </summary>
    HyperlinkText = 302,

    /// <summary>
    /// ColorIndex property.
    /// </summary>
    ObjectColorIndexDefaultValue = 401,

    /// <summary>
    /// Layer property.
    /// </summary>
    ObjectLayerDefaultValue = 402,

    /// <summary>
    /// LineType property.
    /// </summary>
    ObjectLineTypeDefaultValue = 403,

    /// <summary>
    /// LineWeight property.
    /// </summary>
    ObjectLineWeightDefaultValue = 404,

    /// <summary>
    /// ScaleFactor property.
    /// </summary>
    ObjectScaleFactorDefaultValue = 405,

    /// <summary>
    /// LineTypeScale property.
    /// </summary>
    ObjectLineTypeScaleDefaultValue = 406
}
