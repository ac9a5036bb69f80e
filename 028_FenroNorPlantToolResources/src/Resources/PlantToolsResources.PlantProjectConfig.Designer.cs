// Strings that FenroNor.PlantProjectConfig (019) reads and no designer file of the first commit declared.
namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string Msg_AttributeFlowTaskList_Delete_Content0 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlowTaskList_Delete_Content0", resourceCulture);
            }
        }
        
        public static string Msg_AttributeFlowTaskList_Delete_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_AttributeFlowTaskList_Delete_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_AttributeFlowTaskList_ObsoleteFile_Content00 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlowTaskList_ObsoleteFile_Content00", resourceCulture);
            }
        }
        
        public static string Msg_AttributeFlowTaskList_ObsoleteFile_Content01 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlowTaskList_ObsoleteFile_Content01", resourceCulture);
            }
        }
        
        public static string Msg_AttributeFlowTaskList_ObsoleteFile_Content10 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlowTaskList_ObsoleteFile_Content10", resourceCulture);
            }
        }
        
        public static string Msg_AttributeFlowTaskList_ObsoleteFile_Content11 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlowTaskList_ObsoleteFile_Content11", resourceCulture);
            }
        }
        
        public static string Msg_AttributeFlowTaskList_ObsoleteFile_Content12 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlowTaskList_ObsoleteFile_Content12", resourceCulture);
            }
        }
        
        public static string Msg_AttributeFlowTaskList_ObsoleteFile_Main {
            get {
                return ResourceManager.GetString("Msg_AttributeFlowTaskList_ObsoleteFile_Main", resourceCulture);
            }
        }
        
        public static string Msg_AttributeFlowTaskList_Save_Content0 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlowTaskList_Save_Content0", resourceCulture);
            }
        }
        
        public static string Msg_AttributeFlowTaskList_Save_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_AttributeFlowTaskList_Save_MainInstruction", resourceCulture);
            }
        }
        
        public static string RepConfig_ExportFilePathField {
            get {
                return ResourceManager.GetString("RepConfig_ExportFilePathField", resourceCulture);
            }
        }
        
        public static string RepConfig_QueryField {
            get {
                return ResourceManager.GetString("RepConfig_QueryField", resourceCulture);
            }
        }
        
        public static string RepConfig_ReportLayout {
            get {
                return ResourceManager.GetString("RepConfig_ReportLayout", resourceCulture);
            }
        }
        
        public static string ReportConfiguration_IncompatibleVersion_Content {
            get {
                return ResourceManager.GetString("ReportConfiguration_IncompatibleVersion_Content", resourceCulture);
            }
        }
        
        public static string ReportConfiguration_IncompatibleVersion_MainInstruction {
            get {
                return ResourceManager.GetString("ReportConfiguration_IncompatibleVersion_MainInstruction", resourceCulture);
            }
        }
        
        public static string ReportRevision {
            get {
                return ResourceManager.GetString("ReportRevision", resourceCulture);
            }
        }
        
        public static string ReportVersion {
            get {
                return ResourceManager.GetString("ReportVersion", resourceCulture);
            }
        }
        
        public static string Report_Layout_Migration_Description {
            get {
                return ResourceManager.GetString("Report_Layout_Migration_Description", resourceCulture);
            }
        }
        
        public static string Report_Layout_Migration_Detail {
            get {
                return ResourceManager.GetString("Report_Layout_Migration_Detail", resourceCulture);
            }
        }
        
        public static string Report_Layout_Migration_Header {
            get {
                return ResourceManager.GetString("Report_Layout_Migration_Header", resourceCulture);
            }
        }
        
        public static string Report_Layout_Migration_Progress_Description {
            get {
                return ResourceManager.GetString("Report_Layout_Migration_Progress_Description", resourceCulture);
            }
        }
        
        public static string Report_Layout_Migration_Progress_Header {
            get {
                return ResourceManager.GetString("Report_Layout_Migration_Progress_Header", resourceCulture);
            }
        }
        
        public static string Report_Layout_Migration_SaveFailed_Content {
            get {
                return ResourceManager.GetString("Report_Layout_Migration_SaveFailed_Content", resourceCulture);
            }
        }
        
        public static string Report_Layout_Migration_SaveFailed_Header {
            get {
                return ResourceManager.GetString("Report_Layout_Migration_SaveFailed_Header", resourceCulture);
            }
        }
        
        public static string Revision_Key {
            get {
                return ResourceManager.GetString("Revision_Key", resourceCulture);
            }
        }
    }
}
