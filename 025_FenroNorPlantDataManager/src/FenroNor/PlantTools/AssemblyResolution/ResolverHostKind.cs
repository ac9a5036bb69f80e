/*
 * Enumerates the host kinds an assembly resolver can run in, including Unknown.
 */
namespace FenroNor.PlantTools.AssemblyResolution;

internal enum ResolverHostKind
{
    AutoCad,
    Standalone,
    Unknown
}
