/*
 * Declares three resolver host kinds: AutoCad, Standalone and Unknown.
 */
namespace FenroNor.PlantTools.AssemblyResolution
{
    internal enum ResolverHostKind
    {
        AutoCad,
        Standalone,
        Unknown
    }
}
