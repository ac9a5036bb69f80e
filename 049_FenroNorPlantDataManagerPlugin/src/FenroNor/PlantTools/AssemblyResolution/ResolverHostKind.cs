/*
 * Names the host kinds an assembly resolver can tell apart: AutoCAD, standalone or unknown.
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
