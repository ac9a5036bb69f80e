namespace FenroNor.PlantTools.AssemblyResolution;

/// <summary>
/// Kind of host the assembly resolver runs in.
/// </summary>
internal enum ResolverHostKind
{
    /// <summary>
    /// Unknown is last at 2 rather than the zero default.
    /// </summary>
    AutoCad = 0,
    Standalone = 1,
    Unknown = 2,
}
