/*
 * Names the modules with a ModuleKey enum and maps them to the short string codes in
 * ModuleKeyConstants. IsExe separates executables from the rest. AsStringKey turns an enum value
 * into its code, and AsAbbreviation does the same for a display name taken from
 * PlantToolsResources. The API and EXE forms of one module share one code.
 */
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantToolsAllModule {
    /// <summary>
    /// None and All stand for no single module: IsExe returns false for both and AsStringKey
    /// returns null.
    /// </summary>
    public enum ModuleKey {
        None,
        All,
        MigrationToolEXE,
        PlantDataManagerAPI,
        PlantDataManagerEXE,
        PlantExpressToolsAPI,
        PlantExpressToolsAPI_TELRERIX,
        PlantLinkAPI,
        PlantLinkAPI_TELRERIX,
        PlantBatchEXE,
        PlantProjectCreateEXE,
        PlantReporterEXE,
        PlantSyncAPI,
        PlantSpecDrivenAPI
    }

    public static class ModuleKeyExtension {
        public static bool IsExe(this ModuleKey moduleKey) {
            // Five values count as EXE: PlantBatchEXE, PlantDataManagerEXE, PlantReporterEXE,
            // MigrationToolEXE and PlantProjectCreateEXE. Every other value gives false.
            if (moduleKey == ModuleKey.PlantBatchEXE || moduleKey == ModuleKey.PlantDataManagerEXE || moduleKey == ModuleKey.PlantReporterEXE || moduleKey == ModuleKey.MigrationToolEXE || moduleKey == ModuleKey.PlantProjectCreateEXE) { return true; }
            return false;
        }
        /// <summary>
        /// API and EXE variants, and the TELRERIX variants, share one short code. None, All,
        /// MigrationToolEXE and PlantProjectCreateEXE have no case and return null, so callers must
        /// handle null.
        /// </summary>
        public static string AsStringKey(this ModuleKey moduleKey) {
            switch (moduleKey) {
            case ModuleKey.PlantDataManagerAPI:
            case ModuleKey.PlantDataManagerEXE:
                return ModuleKeyConstants.ModuleKey_PlantDataManager;
            case ModuleKey.PlantExpressToolsAPI:
            case ModuleKey.PlantExpressToolsAPI_TELRERIX:
                return ModuleKeyConstants.ModuleKey_PlantExpressTools;
            case ModuleKey.PlantLinkAPI:
            case ModuleKey.PlantLinkAPI_TELRERIX:
                return ModuleKeyConstants.ModuleKey_PlantLink;
            case ModuleKey.PlantBatchEXE:
                return ModuleKeyConstants.ModuleKey_PlantBatch;
            case ModuleKey.PlantReporterEXE:
                return ModuleKeyConstants.ModuleKey_PlantReporter;
            case ModuleKey.PlantSyncAPI:
                return ModuleKeyConstants.ModuleKey_PlantSync;
            case ModuleKey.PlantSpecDrivenAPI:
                return ModuleKeyConstants.ModuleKey_PlantSpecDriven;
            default:
                return null;
            };
        }
        /// <summary>
        /// Compares the name against resource names with string.Equals, which is ordinal and
        /// case-sensitive, and two names map to the PDM code. No name yields the PlantBatch code.
        /// Unknown names give null, and a null moduleName throws NullReferenceException because
        /// Equals is called on it.
        /// </summary>
        public static string AsAbbreviation(this string moduleName) {

            if (moduleName.Equals(PlantToolsResources.ApplicationPDM_Name) || moduleName.Equals(PlantToolsResources.ApplicationPDM_Plg_Name)) {
                return ModuleKeyConstants.ModuleKey_PlantDataManager;
            }

            if (moduleName.Equals(PlantToolsResources.ApplicationPET_Name)) {
                return ModuleKeyConstants.ModuleKey_PlantExpressTools;
            }

            if (moduleName.Equals(PlantToolsResources.ApplicationPL_Name)) {
                return ModuleKeyConstants.ModuleKey_PlantLink;
            }

            if (moduleName.Equals(PlantToolsResources.ApplicationPR_Name)) {
                return ModuleKeyConstants.ModuleKey_PlantReporter;
            }

            if (moduleName.Equals(PlantToolsResources.ApplicationPS_Name)) {
                return ModuleKeyConstants.ModuleKey_PlantSync;
            }

            if (moduleName.Equals(PlantToolsResources.ApplicationPSD_Name)) {
                return ModuleKeyConstants.ModuleKey_PlantSpecDriven;
            }
            return null;
        }
    }
}
