// Strings that the data manager program (025) reads and no designer file of the first commit declared.
namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string ReplaceText {
            get {
                return ResourceManager.GetString("ReplaceText", resourceCulture);
            }
        }
        
        public static string MorePropertiesTooltip {
            get {
                return ResourceManager.GetString("MorePropertiesTooltip", resourceCulture);
            }
        }
        
        public static string ResetAllColumnSetting {
            get {
                return ResourceManager.GetString("ResetAllColumnSetting", resourceCulture);
            }
        }
        
        public static string ReportDataEditor_Title {
            get {
                return ResourceManager.GetString("ReportDataEditor_Title", resourceCulture);
            }
        }
        
        public static string ReportDataEditor_Value {
            get {
                return ResourceManager.GetString("ReportDataEditor_Value", resourceCulture);
            }
        }
        
        public static string Msg_AddRelationshipConfirmation_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_AddRelationshipConfirmation_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_AddRelationshipConfirmation_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_AddRelationshipConfirmation_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_AddRelationshipConfirmation_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_AddRelationshipConfirmation_Content0_Line1", resourceCulture);
            }
        }
        
        public static string Msg_2017NotSupportedOn32BitMainInstruction {
            get {
                return ResourceManager.GetString("Msg_2017NotSupportedOn32BitMainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_2017NotSupportedOn32BitContent1 {
            get {
                return ResourceManager.GetString("Msg_2017NotSupportedOn32BitContent1", resourceCulture);
            }
        }
    }
}
