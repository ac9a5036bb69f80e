using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

/// <summary>
/// Represents the possible copy/paste mode state.
/// </summary>
public enum CopyPasteChangeMode
{
    /// <summary>
    /// Copy/paste off
    /// </summary>
    None,

    /// <summary>
    /// Copy/paste selection
    /// </summary>
    CopyPasteMode,

    /// <summary>
    /// Values are copied from object
    /// </summary>
    CopyValues,

    /// <summary>
    /// Values are pasted to object
    /// </summary>
    PasteValues,

    /// <summary>
    /// The paste processes has started to write new values.
    /// </summary>
    PasteValuesUpdateStarted,

    /// <summary>
    /// The paste processes has ended write new values.
    /// </summary>
    PasteValuesUpdateEnded
}
