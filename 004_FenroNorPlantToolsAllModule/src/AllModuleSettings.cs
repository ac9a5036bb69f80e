/*
 * Exposes settings and flags as static members so every module reads and writes the same values.
 * Most properties are thin get/set wrappers around AllModuleStaticVariableStorage, which holds the
 * actual state, and the wrappers add no checks of their own. The two dialog flags, the
 * schema-change delegate and the link event live in this class itself. Link configuration changes
 * and database schema changes are announced through Raise methods, which do nothing when no
 * handler is attached.
 */
using System;
using FenroNor.PlantToolResources;

namespace FenroNor.PlantToolsAllModule {
    /// <summary>
    /// This class is used for general settings, shared by all modules.
    /// </summary>
    public static class AllModuleSettings {

        #region properties
        /// <summary>
        /// This is a public delegate field rather than an event. Subscribe with +=, because
        /// assigning with = drops every handler already attached. Outside code can also invoke it
        /// directly instead of going through RaiseDatabaseSchemaChanged.
        /// </summary>
        public static EventHandler<SchemaChangedEventArgs> DatabaseSchemaChanged;

        /// <summary>
        /// Unlike the properties below, these two flags are plain fields of this class rather than
        /// values in AllModuleStaticVariableStorage. They start false and nothing here resets them.
        /// </summary>
        public static bool IsCollaborationNotSupportedDialogShown;
        public static bool IsServerUnreachableDialogShown;

        /// <summary>
        /// Like the wrappers below, this passes reads and writes straight through to
        /// AllModuleStaticVariableStorage with no check, so setting it here or in the storage class
        /// has the same effect.
        /// </summary>
        public static bool IsRibbonHelpPluginInitialised {
            get { return AllModuleStaticVariableStorage.IsRibbonHelpPluginInitialised; }
            set { AllModuleStaticVariableStorage.IsRibbonHelpPluginInitialised = value; }
        }

        public static object HelpViewerObject {
            get { return AllModuleStaticVariableStorage.HelpViewerObject; }
            set { AllModuleStaticVariableStorage.HelpViewerObject = value; }
        }

        #endregion properties

        #region LinkConfigurationChanged
        public static event EventHandler LinkConfigurationChanged;
        /// <summary>
        /// Passes a null sender and EventArgs.Empty, so handlers cannot tell which module raised
        /// the change.
        /// </summary>
        public static void RaiseLinkConfigurationChanged() {
            LinkConfigurationChanged?.Invoke(null, EventArgs.Empty);
        }
        #endregion LinkConfigurationChanged



        /// <summary>
        /// Passes the given sender to each handler. Because of the ?. operator, the
        /// SchemaChangedEventArgs is built only when at least one handler is attached.
        /// </summary>
        public static void RaiseDatabaseSchemaChanged(object sender, string databaseName, string tableName, string columnName, bool isExtensionColumn = false) {
            DatabaseSchemaChanged?.Invoke(sender, new SchemaChangedEventArgs(databaseName, tableName, columnName, isExtensionColumn));
        }

        #region IsModuleEventLoaded
        public static bool IsMigrationToolEXELoaded {
            get => AllModuleStaticVariableStorage.IsMigrationToolEXELoaded;
            set => AllModuleStaticVariableStorage.IsMigrationToolEXELoaded = value;
        }
        public static bool IsPlantDataManagerAPILoaded {
            get => AllModuleStaticVariableStorage.IsPlantDataManagerAPILoaded;
            set => AllModuleStaticVariableStorage.IsPlantDataManagerAPILoaded = value;
        }
        public static bool IsPlantDataManagerEXELoaded {
            get => AllModuleStaticVariableStorage.IsPlantDataManagerEXELoaded;
            set => AllModuleStaticVariableStorage.IsPlantDataManagerEXELoaded = value;
        }
        public static bool IsPlantExpressToolsAPILoaded {
            get => AllModuleStaticVariableStorage.IsPlantExpressToolsAPILoaded;
            set => AllModuleStaticVariableStorage.IsPlantExpressToolsAPILoaded = value;
        }
        public static bool IsPlantLinkAPILoaded {
            get => AllModuleStaticVariableStorage.IsPlantLinkAPILoaded;
            set => AllModuleStaticVariableStorage.IsPlantLinkAPILoaded = value;
        }
        public static bool IsPlantProjectCreateEXELoaded {
            get => AllModuleStaticVariableStorage.IsPlantProjectCreateEXELoaded;
            set => AllModuleStaticVariableStorage.IsPlantProjectCreateEXELoaded = value;
        }
        public static bool IsPlantReporterEXELoaded {
            get => AllModuleStaticVariableStorage.IsPlantReporterEXELoaded;
            set => AllModuleStaticVariableStorage.IsPlantReporterEXELoaded = value;
        }
        public static bool IsPlantBatchEXELoaded {
            get => AllModuleStaticVariableStorage.IsPlantBatchEXELoaded;
            set => AllModuleStaticVariableStorage.IsPlantBatchEXELoaded = value;
        }
        public static bool IsPlantSyncAPILoaded {
            get => AllModuleStaticVariableStorage.IsPlantSyncAPILoaded;
            set => AllModuleStaticVariableStorage.IsPlantSyncAPILoaded = value;
        }
        public static bool IsPlantSpecDrivenAPILoaded {
            get => AllModuleStaticVariableStorage.IsPlantSpecDrivenAPILoaded;
            set => AllModuleStaticVariableStorage.IsPlantSpecDrivenAPILoaded = value;
        }
        /// <summary>
        /// True when any of the five EXE flags is set. For example, only IsPlantReporterEXELoaded
        /// set gives true, while all API flags set with no EXE flag gives false.
        /// ModuleKeyExtension.IsExe lists the same five modules, so a new EXE module must be added
        /// in both places.
        /// </summary>
        public static bool IsInsideExe => IsMigrationToolEXELoaded || IsPlantBatchEXELoaded || IsPlantDataManagerEXELoaded || IsPlantProjectCreateEXELoaded || IsPlantReporterEXELoaded;

        #endregion IsModuleEventLoaded

        /// <summary> Set to true with the first call that will actually set the module events.
        /// Prevents setting the same event repetitively. </summary>
        public static bool AreAllModuleEventsSet {
            get => AllModuleStaticVariableStorage.AreAllModuleEventsSet;
            set => AllModuleStaticVariableStorage.AreAllModuleEventsSet = value;
        }

        /// <summary> Set to true on the first check. Anything but the first check will do nothing.
        /// This is neccessary, because each module (core + the different versions) must check every
        /// other module to fully warn their users. It is quite a big hazzle to check which combinations
        /// have already been checked, so I check at the first possible time and never do it again.
        /// </summary>
        public static bool IsModuleVersionChecked {
            get => AllModuleStaticVariableStorage.IsModuleVersionChecked;
            set => AllModuleStaticVariableStorage.IsModuleVersionChecked = value;
        }

        public static bool HasLanguageRegistryWatcher {
            get => AllModuleStaticVariableStorage.HasLanguageRegistryWatcher;
            set => AllModuleStaticVariableStorage.HasLanguageRegistryWatcher = value;
        }
        /// <summary>
        /// Both PreferredLanguage and AcadLanguage are stored here, but this class never chooses
        /// between them or consults UseAcadLanguage. That decision lies with the code reading these
        /// values.
        /// </summary>
        public static Language PreferredLanguage {
            get => AllModuleStaticVariableStorage.PreferredLanguage;
            set => AllModuleStaticVariableStorage.PreferredLanguage = value;
        }

        public static bool UseAcadLanguage {
            get => AllModuleStaticVariableStorage.UseAcadLanguage;
            set => AllModuleStaticVariableStorage.UseAcadLanguage = value;
        }
        public static bool UseAcadLanguageIsFromReg {
            get => AllModuleStaticVariableStorage.UseAcadLanguageIsFromReg;
            set => AllModuleStaticVariableStorage.UseAcadLanguageIsFromReg = value;
        }
        public static Language AcadLanguage {
            get => AllModuleStaticVariableStorage.AcadLanguage;
            set => AllModuleStaticVariableStorage.AcadLanguage = value;
        }
        public static string AcadLanguageKey {
            get => AllModuleStaticVariableStorage.AcadLanguageKey;
            set => AllModuleStaticVariableStorage.AcadLanguageKey = value;
        }
        public static string PreferredSkinStyle {
            get => AllModuleStaticVariableStorage.PreferredSkinStyle;
            set => AllModuleStaticVariableStorage.PreferredSkinStyle = value;
        }

        public static bool IsCustomerDevelopVersion {
            get => AllModuleStaticVariableStorage.IsCustomerDevelopVersion;
            set => AllModuleStaticVariableStorage.IsCustomerDevelopVersion = value;
        }

        /// <summary>
        /// This property is get-only, so callers cannot swap the dictionary through this class.
        /// They can only read or change the entries of the instance the storage returns, which map
        /// string keys to DateTime values.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, DateTime> LastTimeConnectionSettingsChanged {
            get => AllModuleStaticVariableStorage.LastTimeConnectionSettingsChanged;
        }

        #region NonModalLocks
        /// <summary>
        /// Also get-only, so lock Guids are added and removed on the returned list itself. A List
        /// accepts the same Guid twice, and nothing here prevents duplicates.
        /// </summary>
        public static System.Collections.Generic.List<Guid> NonModalLocks {
            get => AllModuleStaticVariableStorage.NonModalLocks;
        }
        #endregion NonModalLocks
    }
}
