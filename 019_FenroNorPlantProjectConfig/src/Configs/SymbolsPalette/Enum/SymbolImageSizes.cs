namespace FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum;

/// <summary>
/// Represents the symbol image size.
/// </summary>
public enum SymbolImageSizes
{
    /// <summary>
    /// Represents 50x50px image.
    /// </summary>
    Size1 = 1,

    /// <summary>
    /// Represents 80x80px image.
    /// </summary>
    Size2 = 2,

    /// <summary>
    /// Represents 100x100px image.
    /// </summary>
    Size3 = 3,

    /// <summary>
    /// Represents 120x120px image.
    /// </summary>
    Size4 = 4,

    /// <summary>
    /// Represents 160x160px image.
    /// </summary>
    Size5 = 5,

    /// <summary>
    /// Represents 200x200px image.
    /// </summary>
    Size6 = 6
}
