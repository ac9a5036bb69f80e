/*
 * Loads a synchronization configuration from an XML file path, creates a new one in the directory
 * Manager.Instance reports as current, or returns a new editor.
 */
using FenroNor.PlantSyncCommon;

namespace FenroNor.PlantSync {
    /// <summary>
    /// Provides type specific information for the project synchronization feature
    /// </summary>
    static class SyncConfigFactory {
        internal static SyncConfigurationBase LoadSyncConfiguration(string syncConfigFullPath) {
            return SyncConfiguration.FromXmlFile(syncConfigFullPath);
        }

        internal static SyncConfigurationBase CreateNewSyncConfiguration() {
            return SyncConfiguration.CreateNewSyncConfig(Manager.Instance.GetCurrentConfigFilesDirectory());
        }

        internal static SyncConfigEditorBase GetSyncConfigEditor() {
            return new SyncConfigEditor();
        }
    }
}
