using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.Enums;

/// <summary>
/// It describes the legend orientation type.
/// </summary>
public enum LegendOrientationType
{
    /// <summary>
    /// Orientation from UpperRight to LowerLeft, column horizontal.
    /// </summary>
    UpperRightToLowerLeft_Horizontal,

    /// <summary>
    ///Orientation from UpperLeft to LowerRight, column horizontal.
    /// </summary>
    UpperLeftToLowerRight_Horizontal,

    /// <summary>
    /// Orientation from LowerRight to UpperLeft, column horizontal.
    /// </summary>
    LowerRightToUpperLeft_Horizontal,

    /// <summary>
    /// Orientation from LowerLeft to UpperRight, column horizontal.
    /// </summary>
    LowerLeftToUpperRight_Horizontal,

    /// <summary>
    /// Orientation from UpperRight to LowerLeft, column vertical.
    /// </summary>
    UpperRightToLowerLeft_Vertical,

    /// <summary>
    /// Orientation from UpperLeft to LowerRight, column vertical.
    /// </summary>
    UpperLeftToLowerRight_Vertical,

    /// <summary>
    /// Orientation from LowerRight to UpperLeft, column vertical.
    /// </summary>
    LowerRightToUpperLeft_Vartical,

    /// <summary>
    /// Orientation from LowerLeft to UpperRight, column vertical.
    /// </summary>
    LowerLeftToUpperRight_Vartical
}
