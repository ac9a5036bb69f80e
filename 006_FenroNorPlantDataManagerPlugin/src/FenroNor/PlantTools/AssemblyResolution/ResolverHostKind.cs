namespace FenroNor.PlantTools.AssemblyResolution
{
   /// <summary>
   /// Enumerates known host kinds for assembly resolution.
   /// </summary>
   internal enum ResolverHostKind
   {
      AutoCad,
      Standalone,
      /// <summary>
      /// Used when the host is neither AutoCAD nor standalone.
      /// </summary>
      Unknown
   }
}
