/*
 * Names the kinds of host a resolver can run in, with an Unknown fallback.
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
