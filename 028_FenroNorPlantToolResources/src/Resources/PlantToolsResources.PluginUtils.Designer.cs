// Strings and images that FenroNor.PluginUtils (015) reads and no designer file of the first commit declared.
namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string Msg_AdvancedLinkExpressionInvalid {
            get {
                return ResourceManager.GetString("Msg_AdvancedLinkExpressionInvalid", resourceCulture);
            }
        }
        
        public static string Msg_AssignData_AdvancedNonEqual_AllValuesPresent_NoMatchingRecordsFound {
            get {
                return ResourceManager.GetString("Msg_AssignData_AdvancedNonEqual_AllValuesPresent_NoMatchingRecordsFound", resourceCulture);
            }
        }
        
        public static string Msg_AssignData_AdvancedNonEqual_ImportValuesDisabled {
            get {
                return ResourceManager.GetString("Msg_AssignData_AdvancedNonEqual_ImportValuesDisabled", resourceCulture);
            }
        }
        
        public static string Msg_AssignData_AdvancedNonEqual_ImportValuesDisabled_OneProp {
            get {
                return ResourceManager.GetString("Msg_AssignData_AdvancedNonEqual_ImportValuesDisabled_OneProp", resourceCulture);
            }
        }
        
        public static string Msg_AssignData_AdvancedNonEqual_LinkedFieldsNotFilled {
            get {
                return ResourceManager.GetString("Msg_AssignData_AdvancedNonEqual_LinkedFieldsNotFilled", resourceCulture);
            }
        }
        
        public static string Msg_AssignData_AdvancedNonEqual_NoMatchingRecordsFound {
            get {
                return ResourceManager.GetString("Msg_AssignData_AdvancedNonEqual_NoMatchingRecordsFound", resourceCulture);
            }
        }
        
        public static string Msg_AssignData_AdvancedNonEqual_NoMatchingRecordsFound_OneProp {
            get {
                return ResourceManager.GetString("Msg_AssignData_AdvancedNonEqual_NoMatchingRecordsFound_OneProp", resourceCulture);
            }
        }
        
        public static string Msg_AssignData_SimpleEqual_AllValuesPresent_NoMatchingRecordsFound {
            get {
                return ResourceManager.GetString("Msg_AssignData_SimpleEqual_AllValuesPresent_NoMatchingRecordsFound", resourceCulture);
            }
        }
        
        public static string Msg_AssignData_SimpleEqual_NoLinkedFieldsHaveValues {
            get {
                return ResourceManager.GetString("Msg_AssignData_SimpleEqual_NoLinkedFieldsHaveValues", resourceCulture);
            }
        }
        
        public static string Msg_AssignData_SimpleEqual_NoMatchingRecordsFound {
            get {
                return ResourceManager.GetString("Msg_AssignData_SimpleEqual_NoMatchingRecordsFound", resourceCulture);
            }
        }
        
        public static string Msg_AssignData_SimpleEqual_NoMatchingRecordsFound_OneProp {
            get {
                return ResourceManager.GetString("Msg_AssignData_SimpleEqual_NoMatchingRecordsFound_OneProp", resourceCulture);
            }
        }
        
        public static string Msg_CalculationAlreadyDefined {
            get {
                return ResourceManager.GetString("Msg_CalculationAlreadyDefined", resourceCulture);
            }
        }
        
        public static string Msg_ClassDoesNotExist {
            get {
                return ResourceManager.GetString("Msg_ClassDoesNotExist", resourceCulture);
            }
        }
        
        public static string RemoveMissingClassesAndPropertieCheck_Description {
            get {
                return ResourceManager.GetString("RemoveMissingClassesAndPropertieCheck_Description", resourceCulture);
            }
        }
        
        public static string RemoveMissingClassesAndPropertieCheck_Detail {
            get {
                return ResourceManager.GetString("RemoveMissingClassesAndPropertieCheck_Detail", resourceCulture);
            }
        }
        
        public static string RemoveMissingClassesAndPropertieCheck_MainInstruction {
            get {
                return ResourceManager.GetString("RemoveMissingClassesAndPropertieCheck_MainInstruction", resourceCulture);
            }
        }
        
        public static string RemoveMissingClassesAndPropertieCheck_VerificationText {
            get {
                return ResourceManager.GetString("RemoveMissingClassesAndPropertieCheck_VerificationText", resourceCulture);
            }
        }
        
        public static string RemoveProperty {
            get {
                return ResourceManager.GetString("RemoveProperty", resourceCulture);
            }
        }
        
        public static string RenameGroup {
            get {
                return ResourceManager.GetString("RenameGroup", resourceCulture);
            }
        }
        
        public static string RestrictValuesToSelectionList {
            get {
                return ResourceManager.GetString("RestrictValuesToSelectionList", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap MoveTabsDown {
            get {
                object obj = ResourceManager.GetObject("MoveTabsDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap MoveTabsUp {
            get {
                object obj = ResourceManager.GetObject("MoveTabsUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap reset_16x16 {
            get {
                object obj = ResourceManager.GetObject("reset_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
