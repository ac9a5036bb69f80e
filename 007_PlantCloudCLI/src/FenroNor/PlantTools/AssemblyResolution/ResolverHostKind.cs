/*
 * Lists three host kinds for the resolver, numbered 0 to 2.
 */
namespace FenroNor.PlantTools.AssemblyResolution
{
    internal enum ResolverHostKind
    {
        AutoCad = 0,
        Standalone = 1,
        Unknown = 2,
    }
}
