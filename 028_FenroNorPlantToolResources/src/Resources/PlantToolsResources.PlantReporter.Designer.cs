// Strings, images and dialog ids that PlantReporter (039) reads and no designer file of the first commit declared.
namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static System.Drawing.Bitmap MoveDown_16x16 {
            get {
                object obj = ResourceManager.GetObject("MoveDown_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap MoveUp_16x16 {
            get {
                object obj = ResourceManager.GetObject("MoveUp_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Msg_AutoCADVersionNotSupportedContent1 {
            get {
                return ResourceManager.GetString("Msg_AutoCADVersionNotSupportedContent1", resourceCulture);
            }
        }
        
        public static string Msg_AutoCADVersionNotSupportedContent2 {
            get {
                return ResourceManager.GetString("Msg_AutoCADVersionNotSupportedContent2", resourceCulture);
            }
        }
        
        public static string Msg_AutoCADVersionNotSupportedMainInstruction {
            get {
                return ResourceManager.GetString("Msg_AutoCADVersionNotSupportedMainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_ColumnNotFound {
            get {
                return ResourceManager.GetString("Msg_ColumnNotFound", resourceCulture);
            }
        }
        
        public static string Msg_CommandLineDrawingNotFound {
            get {
                return ResourceManager.GetString("Msg_CommandLineDrawingNotFound", resourceCulture);
            }
        }
        
        public static string Msg_CommandLineFolderNotFound {
            get {
                return ResourceManager.GetString("Msg_CommandLineFolderNotFound", resourceCulture);
            }
        }
        
        /// <summary>Id of the GenericDialog that shows this message.</summary>
        public static int Msg_RepConfigDeleteConfirmation_ID => 1433;
        
        /// <summary>Id of the GenericDialog that shows this message.</summary>
        public static int Msg_RepConfigDeleteError_ID => 1434;
        
        public static string Msg_Unexpected_Error_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_Unexpected_Error_MainInstruction", resourceCulture);
            }
        }
        
        public static string RepConfigForm_EditQuery {
            get {
                return ResourceManager.GetString("RepConfigForm_EditQuery", resourceCulture);
            }
        }
        
        public static string RepConfigForm_EditReportLayout {
            get {
                return ResourceManager.GetString("RepConfigForm_EditReportLayout", resourceCulture);
            }
        }
        
        public static string RepConfigForm_EditRevisionTableLayout {
            get {
                return ResourceManager.GetString("RepConfigForm_EditRevisionTableLayout", resourceCulture);
            }
        }
        
        public static string RepConfigForm_ExportFile {
            get {
                return ResourceManager.GetString("RepConfigForm_ExportFile", resourceCulture);
            }
        }
        
        public static string RepConfigForm_ImportRevisionTableLayout {
            get {
                return ResourceManager.GetString("RepConfigForm_ImportRevisionTableLayout", resourceCulture);
            }
        }
        
        public static string RepConfigForm_ProjectQuery {
            get {
                return ResourceManager.GetString("RepConfigForm_ProjectQuery", resourceCulture);
            }
        }
        
        public static string RepConfigForm_ReportConfigLbl {
            get {
                return ResourceManager.GetString("RepConfigForm_ReportConfigLbl", resourceCulture);
            }
        }
        
        public static string RepConfigForm_StandardQuery {
            get {
                return ResourceManager.GetString("RepConfigForm_StandardQuery", resourceCulture);
            }
        }
        
        public static string RepConfigForm_Title {
            get {
                return ResourceManager.GetString("RepConfigForm_Title", resourceCulture);
            }
        }
        
        public static string RepConfig_AllInOneField {
            get {
                return ResourceManager.GetString("RepConfig_AllInOneField", resourceCulture);
            }
        }
        
        public static string RepConfig_CreateVersionRevisionField {
            get {
                return ResourceManager.GetString("RepConfig_CreateVersionRevisionField", resourceCulture);
            }
        }
        
        public static string RepConfig_IncludeRevisionTableField {
            get {
                return ResourceManager.GetString("RepConfig_IncludeRevisionTableField", resourceCulture);
            }
        }
        
        public static string RepConfig_IncludeVersionsField {
            get {
                return ResourceManager.GetString("RepConfig_IncludeVersionsField", resourceCulture);
            }
        }
        
        public static string RepConfig_OutputTypeField {
            get {
                return ResourceManager.GetString("RepConfig_OutputTypeField", resourceCulture);
            }
        }
        
        public static string RepConfig_OverwriteField {
            get {
                return ResourceManager.GetString("RepConfig_OverwriteField", resourceCulture);
            }
        }
        
        public static string RepConfig_ShowPrintOptionsField {
            get {
                return ResourceManager.GetString("RepConfig_ShowPrintOptionsField", resourceCulture);
            }
        }
        
        public static string RepConfig_TargetField {
            get {
                return ResourceManager.GetString("RepConfig_TargetField", resourceCulture);
            }
        }
        
        public static string RepConfig_VersioningField {
            get {
                return ResourceManager.GetString("RepConfig_VersioningField", resourceCulture);
            }
        }
        
        public static string RevisionCreationFailedMessage {
            get {
                return ResourceManager.GetString("RevisionCreationFailedMessage", resourceCulture);
            }
        }
        
        public static string RevisionCreationFailedTitle {
            get {
                return ResourceManager.GetString("RevisionCreationFailedTitle", resourceCulture);
            }
        }
        
        public static string RevisionCreationRolledBack {
            get {
                return ResourceManager.GetString("RevisionCreationRolledBack", resourceCulture);
            }
        }
    }
}
