// Strings that FenroNor.PlantSync (032) reads and no designer file of the first commit declared.
namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string ReportText {
            get {
                return ResourceManager.GetString("ReportText", resourceCulture);
            }
        }
        
        public static string ReportValidationText {
            get {
                return ResourceManager.GetString("ReportValidationText", resourceCulture);
            }
        }
        
        public static string RemoveViewsNotInSourceText {
            get {
                return ResourceManager.GetString("RemoveViewsNotInSourceText", resourceCulture);
            }
        }
        
        public static string ReportErrorText {
            get {
                return ResourceManager.GetString("ReportErrorText", resourceCulture);
            }
        }
        
        public static string RemoveReportsNotInSourceText {
            get {
                return ResourceManager.GetString("RemoveReportsNotInSourceText", resourceCulture);
            }
        }
        
        public static string RemoveProjectPropCategsNotInSourceText {
            get {
                return ResourceManager.GetString("RemoveProjectPropCategsNotInSourceText", resourceCulture);
            }
        }
        
        public static string Msg_BackupError {
            get {
                return ResourceManager.GetString("Msg_BackupError", resourceCulture);
            }
        }
        
        public static string RevertSyncDialog_Title {
            get {
                return ResourceManager.GetString("RevertSyncDialog_Title", resourceCulture);
            }
        }
        
        public static string RevertSyncDialog_ErrorMessage {
            get {
                return ResourceManager.GetString("RevertSyncDialog_ErrorMessage", resourceCulture);
            }
        }
        
        public static string RevertSyncDialog_RevertQuestion {
            get {
                return ResourceManager.GetString("RevertSyncDialog_RevertQuestion", resourceCulture);
            }
        }
        
        public static string RevertSyncDialog_WarningMessage {
            get {
                return ResourceManager.GetString("RevertSyncDialog_WarningMessage", resourceCulture);
            }
        }
        
        public static string RemoveProjectText {
            get {
                return ResourceManager.GetString("RemoveProjectText", resourceCulture);
            }
        }
    }
}
