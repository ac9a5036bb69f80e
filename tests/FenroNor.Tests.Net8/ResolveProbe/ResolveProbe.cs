namespace PlantToolsResolveProbe
{
    /// <summary>Test data: the type the Part018 tests load from a laid-out library folder.</summary>
    public static class ResolveProbe
    {
        public static string Name => "probe";
    }
}
