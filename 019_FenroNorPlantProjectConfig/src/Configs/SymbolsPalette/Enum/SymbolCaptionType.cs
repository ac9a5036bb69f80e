namespace FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum;

/// <summary>
/// Symbol caption type.
/// </summary>
public enum SymbolCaptionType
{
    /// <summary>
    /// Class display name.
    /// </summary>
    ClassDisplayName,

    /// <summary>
    /// Symbol name.
    /// </summary>
    SymbolName,

    /// <summary>
    /// Custom symbol text or class display name.
    /// </summary>
    CustomOrClassDisplayName,

    /// <summary>
    /// Custom symbol text or symbol name.
    /// </summary>
    CustomOrSymbolName,

    /// <summary>
    /// No caption chosen: the palette shows its default.
    /// </summary>
    None
}
