namespace FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum;

/// <summary>
/// Represents symbols sort mode.
/// </summary>
public enum SymbolsSortMode
{
    /// <summary>
    /// None type.
    /// </summary>
    None,

    /// <summary>
    /// Ascending type.
    /// </summary>
    Ascending,

    /// <summary>
    /// Descending type.
    /// </summary>
    Descending
}
