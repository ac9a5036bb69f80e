namespace FenroNor.PlantProjectConfig.Configs.Enums;

/// <summary>
/// Selected copy-paste mode.
/// </summary>
public enum CopyPasteMode
{
    /// <summary>
    /// Copy-paste mode is inactive.
    /// </summary>
    Inactive,

    /// <summary>
    /// Copy mode is active.
    /// </summary>
    Copy,

    /// <summary>
    /// Paste mode is active.
    /// </summary>
    Paste
}
