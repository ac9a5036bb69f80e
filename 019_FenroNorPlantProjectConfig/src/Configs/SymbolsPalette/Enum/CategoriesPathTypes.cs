namespace FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum;

/// <summary>
/// Represents type of path to symbols configuration file.
/// </summary>
public enum CategoriesPathTypes
{
    /// <summary>
    /// General level path type.
    /// </summary>
    General,

    /// <summary>
    /// Current project level path type.
    /// </summary>
    Project,

    /// <summary>
    /// Custom level path type.
    /// </summary>
    Custom
}
