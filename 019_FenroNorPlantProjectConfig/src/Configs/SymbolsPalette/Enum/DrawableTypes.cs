namespace FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum;

/// <summary>
/// Represents type of control.
/// </summary>
public enum DrawableTypes
{
    /// <summary>
    /// Symbol type.
    /// </summary>
    Symbol,

    /// <summary>
    /// Text type.
    /// </summary>
    Text,

    /// <summary>
    /// Separator type.
    /// </summary>
    Separator
}
