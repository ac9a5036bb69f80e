namespace FenroNor.PlantProjectConfig.Configs.Enums;

/// <summary>
/// Represents the source of title block data.
/// </summary>
public enum TitleBlockSource
{
    /// <summary>
    /// Represents no source selected.
    /// </summary>
    None,

    /// <summary>
    /// Represents drawing properties source.
    /// </summary>
    FromDrawing,

    /// <summary>
    /// Represents block source.
    /// </summary>
    FromBlock
}
