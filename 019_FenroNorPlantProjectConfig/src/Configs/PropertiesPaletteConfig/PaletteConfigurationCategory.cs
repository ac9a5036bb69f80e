namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

/// <summary>
///     It describes the PaletteConfigurationCategory type.
/// </summary>
public enum PaletteConfigurationCategory
{
    /// <summary>
    ///     Represents the PnId type.
    /// </summary>
    PnId = 0,

    /// <summary>
    ///     Represents the PlantModelVaults type.
    /// </summary>
    P3d = 1,

    /// <summary>
    ///     Represents the DrawingProject type.
    /// </summary>
    DrawingProject = 2,

    /// <summary>
    ///     Represents no type.
    /// </summary>
    None = 3
}
