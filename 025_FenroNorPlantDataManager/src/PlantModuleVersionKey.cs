namespace FenroNor.PlantDataManager
{
    /// <summary>The keys under which the installed modules are checked; the name is the key.</summary>
    internal enum PlantModuleVersionKey
    {
        PDM,
    }
}
