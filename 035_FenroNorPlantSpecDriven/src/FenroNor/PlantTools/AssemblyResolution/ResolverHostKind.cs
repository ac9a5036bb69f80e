/*
 * Host kinds for assembly resolution: AutoCad, Standalone or Unknown.
 */
using FenroNor.ElriTor;

namespace FenroNor.PlantTools.AssemblyResolution
{
    internal enum ResolverHostKind
    {
        AutoCad,
        Standalone,
        Unknown
    }
}
