using System;

namespace FenroNor.PlantProjectConfig.Configs.Enums;

/// <summary>
/// It describes AcProperty.
/// </summary>
[Flags]
public enum AcProperty
{
    /// <summary>
    /// None property.
    /// </summary>
    None = 0,

    /// <summary>
    /// SlineType property.
    /// </summary>
    SlineType = 1,

    /// <summary>
    /// Layer property.
    /// </summary>
    Layer = 2,

    /// <summary>
    /// Layer_ColorIndex property.
    /// </summary>
    Layer_ColorIndex = 4,

    /// <summary>
    /// Layer_ColorRgb property.
    /// </summary>
    Layer_ColorRgb = 8,

    /// <summary>
    /// Layer_Linetype property.
    /// </summary>
    Layer_Linetype = 16,

    /// <summary>
    /// Layer_LineWeight property.
    /// </summary>
    Layer_LineWeight = 32,

    /// <summary>
    /// Layer_Transparency property.
    /// </summary>
    Layer_Transparency = 64,

    /// <summary>
    /// ColorIndex property.
    /// </summary>
    ColorIndex = 128,

    /// <summary>
    /// ColorRgb property.
    /// </summary>
    ColorRgb = 256,

    /// <summary>
    /// HyperlinkText property.
    /// </summary>
    HyperlinkText = 512,

    /// <summary>
    /// HyperlinkUrl property.
    /// </summary>
    HyperlinkUrl = 1024,

    /// <summary>
    /// Linetype property.
    /// </summary>
    Linetype = 2048,

    /// <summary>
    /// LineTypeScale property.
    /// </summary>
    LineTypeScale = 4096,

    /// <summary>
    /// LineWeight property.
    /// </summary>
    LineWeight = 8192,

    /// <summary>
    /// ScaleX property.
    /// </summary>
    ScaleX = 16384,

    /// <summary>
    /// ScaleY property.
    /// </summary>
    ScaleY = 32768,

    /// <summary>
    /// ScaleZ property.
    /// </summary>
    ScaleZ = 65536,

    /// <summary>
    /// Transparency property.
    /// </summary>
    Transparency = 131072,

    /// <summary>
    /// OIDNumber property (the object's id number).
    /// </summary>
    OIDNumber = 262144,

    /// <summary>
    /// PrimaryLength property (the length of a line part).
    /// </summary>
    PrimaryLength = 524288,

    /// <summary>
    /// HyperLinkCollection property (all hyperlinks of the object).
    /// </summary>
    HyperLinkCollection = 1048576,

    /// <summary>
    /// HyperLinkBase property (the base a hyperlink address is relative to).
    /// </summary>
    HyperLinkBase = 2097152
}
