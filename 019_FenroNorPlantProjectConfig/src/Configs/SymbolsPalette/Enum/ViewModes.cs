namespace FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum;

/// <summary>
/// Represents view modes.
/// </summary>
public enum ViewModes
{
    /// <summary>
    /// View icon only.
    /// </summary>
    IconOnly,

    /// <summary>
    /// View icon with text.
    /// </summary>
    IconWithText,

    /// <summary>
    /// View list view.
    /// </summary>
    ListView
}
