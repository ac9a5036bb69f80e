namespace FenroNor.PlantProjectConfig.Configs.Enums;

/// <summary>
/// Represents types of AutoCAD spaces.
/// </summary>
public enum SpaceType
{
    /// <summary>
    /// Undefined space type.
    /// </summary>
    Undefined = -1,

    /// <summary>
    /// Model space.
    /// </summary>
    Model = 0,

    /// <summary>
    /// Paper space.
    /// </summary>
    Paper = 1
}
