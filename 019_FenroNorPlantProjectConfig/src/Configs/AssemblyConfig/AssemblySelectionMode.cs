namespace FenroNor.PlantProjectConfig.Configs.AssemblyConfig;

/// <summary>
/// Represents the assembly selection mode.
/// </summary>
public enum AssemblySelectionMode
{
    /// <summary>
    /// Polygon selection variants; values follow declaration order starting at 0.
    /// </summary>
    PolyWindow,
    PolyCross
}
