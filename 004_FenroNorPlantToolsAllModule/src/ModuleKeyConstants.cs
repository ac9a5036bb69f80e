/*
 * Defines the short string codes that identify modules, as returned by ModuleKeyExtension.
 */
namespace FenroNor.PlantToolsAllModule {
    public static class ModuleKeyConstants {
        /// <summary>
        /// Const values are copied into calling assemblies at build time, so changing one means
        /// rebuilding those callers. This code and ModuleKey_PlantTools are not returned by either
        /// ModuleKeyExtension mapping.
        /// </summary>
        public const string ModuleKey_welririaLicenseManager = "ALM";
        public const string ModuleKey_PlantDataManager = "PDM";
        public const string ModuleKey_PlantExpressTools = "PET";
        public const string ModuleKey_PlantLink = "PL";
        public const string ModuleKey_PlantReporter = "PR";
        public const string ModuleKey_PlantSpecDriven = "PSD";
        public const string ModuleKey_PlantBatch = "PB";
        public const string ModuleKey_PlantSync = "PS";
        public const string ModuleKey_PlantTools = "PT";
    }
}
