/*
 * Holds process-wide state shared by all modules as static members: flags for which tools are
 * loaded, language and skin preferences, a default library folder, and a nesting counter for plant
 * data manager imports. Only the import counter uses Interlocked, so Begin and End calls may come
 * from different threads. Each Begin must be paired with one End.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace FenroNor.PlantToolResources
{
    public static class AllModuleStaticVariableStorage
    {
        public static Dictionary<string, DateTime> LastTimeConnectionSettingsChanged { get; } = new Dictionary<string, DateTime>();
        public static List<Guid> NonModalLocks { get; } = new List<Guid>();

        /// <summary>
        /// Null until it is read or set. The getter fills in the default lazily, so setting null or
        /// an empty string makes the next read return the default again.
        /// </summary>
        private static string _generalDllPath = null;
        public static string GeneralDllPath
        {
            get
            {
                if (string.IsNullOrEmpty(_generalDllPath))
                {
                    _generalDllPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "General", "Libraries");
                }
                return _generalDllPath;
            }
            set => _generalDllPath = value;
        }

        /// <summary>
        /// Number of imports currently open; it is read and written only through Interlocked.
        /// </summary>
        private static int _plantDataManagerImportDepth;

        public static bool IsRibbonHelpPluginInitialised { get; set; }
        public static object HelpViewerObject { get; set; }
        public static bool IsMigrationToolEXELoaded { get; set; }
        public static bool IsPlantBatchEXELoaded { get; set; }
        public static bool IsPlantDataManagerAPILoaded { get; set; }
        public static bool IsPlantDataManagerEXELoaded { get; set; }
        public static bool IsPlantExpressToolsAPILoaded { get; set; }
        public static bool IsPlantLinkAPILoaded { get; set; }
        public static bool IsPlantProjectCreateEXELoaded { get; set; }
        public static bool IsPlantReporterEXELoaded { get; set; }
        public static bool IsPlantSyncAPILoaded { get; set; }
        public static bool IsPlantSpecDrivenAPILoaded { get; set; }
        public static bool AreAllModuleEventsSet { get; set; } = false;
        public static bool IsModuleVersionChecked { get; set; }
        public static bool EditInPropertiesPaletteInProgress { get; set; } = false;
        public static bool HasLanguageRegistryWatcher { get; set; } = false;
        public static Language PreferredLanguage { get; set; }
        public static bool UseAcadLanguage { get; set; }
        public static bool UseAcadLanguageIsFromReg { get; set; }
        public static Language AcadLanguage { get; set; }
        public static string AcadLanguageKey { get; set; }
        public static string PreferredSkinStyle { get; set; }
        public static bool IsCustomerDevelopVersion { get; set; }
        public static bool IsSymbolInsertInProgress { get; set; } = false;
        /// <summary>
        /// CompareExchange with 0 and 0 never changes the value and acts as an atomic read, so the
        /// property is true while any Begin still lacks its End.
        /// </summary>
        public static bool IsPlantDataManagerImportInProgress => Interlocked.CompareExchange(ref _plantDataManagerImportDepth, 0, 0) > 0;

        public static void BeginPlantDataManagerImport()
        {
            Interlocked.Increment(ref _plantDataManagerImportDepth);
        }

        public static void EndPlantDataManagerImport()
        {
            // An End without a matching Begin would drive the count to -1; resetting it to 0 keeps
            // later pairs balanced. Example: End at 0 gives -1, which is reset to 0; a following
            // Begin gives 1, so the import reads as in progress.
            if (Interlocked.Decrement(ref _plantDataManagerImportDepth) < 0)
            {
                Interlocked.Exchange(ref _plantDataManagerImportDepth, 0);
            }
        }
    }
}
