namespace FenroNor.PlantProjectConfig.Utilities
{
    /// <summary>
    /// Names of the project part types as the database helpers receive them.
    /// </summary>
    public static class AcSettings
    {
        /// <summary>The P&amp;ID project part.</summary>
        public const string TYPE_PNID = "PnId";

        /// <summary>The tools' own database, used when a helper is called from the tools rather than a host part.</summary>
        public const string TYPE_PLANTTOOLS = "PlantTools";
    }
}
