// Strings of the PlantSpecDriven plug-in (036) that the first commit's designer files lack; their
// .resx entries hold the key as text (see README).
namespace FenroNor.PlantToolResources.Resources {

    public partial class PlantToolsResources {

        public static string Msg_3DpropForPnPID_notDefined {
            get {
                return ResourceManager.GetString("Msg_3DpropForPnPID_notDefined", resourceCulture);
            }
        }

        public static string Msg_ActiveDocNotBelongToProjectPIDPart {
            get {
                return ResourceManager.GetString("Msg_ActiveDocNotBelongToProjectPIDPart", resourceCulture);
            }
        }

        public static string Msg_ActiveDrawingIsReadOnly {
            get {
                return ResourceManager.GetString("Msg_ActiveDrawingIsReadOnly", resourceCulture);
            }
        }

        public static string Msg_AllLinesPartofSameGroup {
            get {
                return ResourceManager.GetString("Msg_AllLinesPartofSameGroup", resourceCulture);
            }
        }

        public static string Msg_AttribFlow_DocIsReadOnly {
            get {
                return ResourceManager.GetString("Msg_AttribFlow_DocIsReadOnly", resourceCulture);
            }
        }

        public static string Msg_AttribFlow_NoTask_Content0 {
            get {
                return ResourceManager.GetString("Msg_AttribFlow_NoTask_Content0", resourceCulture);
            }
        }

        public static string Msg_AttribFlow_NoTask_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_AttribFlow_NoTask_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_AttributeFlowFailedDwg_Content0 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlowFailedDwg_Content0", resourceCulture);
            }
        }

        public static string Msg_AttributeFlowFailedDwg_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_AttributeFlowFailedDwg_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_AttributeFlow_DwgAlreadyOpened_content {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgAlreadyOpened_content", resourceCulture);
            }
        }

        public static string Msg_AttributeFlow_DwgAlreadyOpened_mainInstruction {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgAlreadyOpened_mainInstruction", resourceCulture);
            }
        }

        public static string Msg_AttributeFlow_DwgAlreadyOpened_taskButtons0_line0 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgAlreadyOpened_taskButtons0_line0", resourceCulture);
            }
        }

        public static string Msg_AttributeFlow_DwgAlreadyOpened_taskButtons0_line1 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgAlreadyOpened_taskButtons0_line1", resourceCulture);
            }
        }

        public static string Msg_AttributeFlow_DwgAlreadyOpened_taskButtons1_line0 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgAlreadyOpened_taskButtons1_line0", resourceCulture);
            }
        }

        public static string Msg_AttributeFlow_DwgAlreadyOpened_taskButtons1_line1 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgAlreadyOpened_taskButtons1_line1", resourceCulture);
            }
        }

        public static string Msg_AttributeFlow_DwgAlreadyOpened_taskButtons2_line0 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgAlreadyOpened_taskButtons2_line0", resourceCulture);
            }
        }

        public static string Msg_AttributeFlow_DwgAlreadyOpened_taskButtons2_line1 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgAlreadyOpened_taskButtons2_line1", resourceCulture);
            }
        }

        public static string Msg_AttributeFlow_DwgNotOpened_content {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgNotOpened_content", resourceCulture);
            }
        }

        public static string Msg_AttributeFlow_DwgNotOpened_mainInstruction {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgNotOpened_mainInstruction", resourceCulture);
            }
        }

        public static string Msg_AttributeFlow_DwgNotOpened_taskButtons0_line1 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgNotOpened_taskButtons0_line1", resourceCulture);
            }
        }

        public static string Msg_AttributeFlow_DwgNotOpened_taskButtons1_line1 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgNotOpened_taskButtons1_line1", resourceCulture);
            }
        }

        public static string Msg_AttributeFlow_DwgNotOpened_taskButtons2_line1 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgNotOpened_taskButtons2_line1", resourceCulture);
            }
        }

        public static string Msg_AutoPipeAllPLGDwg {
            get {
                return ResourceManager.GetString("Msg_AutoPipeAllPLGDwg", resourceCulture);
            }
        }

        public static string Msg_AutoPipeFlangeCannotBeInserted {
            get {
                return ResourceManager.GetString("Msg_AutoPipeFlangeCannotBeInserted", resourceCulture);
            }
        }

        public static string Msg_AutopipeNotEnabled_Content0 {
            get {
                return ResourceManager.GetString("Msg_AutopipeNotEnabled_Content0", resourceCulture);
            }
        }

        public static string Msg_AutopipeNotEnabled_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_AutopipeNotEnabled_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_CatalogDataNotConfiguredForClass {
            get {
                return ResourceManager.GetString("Msg_CatalogDataNotConfiguredForClass", resourceCulture);
            }
        }

        public static string Msg_CatalogDataNotConfiguredForClass_Content0_Base {
            get {
                return ResourceManager.GetString("Msg_CatalogDataNotConfiguredForClass_Content0_Base", resourceCulture);
            }
        }

        public static string Msg_CatalogDataNotConfiguredForClass_Content0_Or {
            get {
                return ResourceManager.GetString("Msg_CatalogDataNotConfiguredForClass_Content0_Or", resourceCulture);
            }
        }

        public static string Msg_CatalogDataNotConfiguredForClass_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_CatalogDataNotConfiguredForClass_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_CatalogDataNotEnabled_Content0 {
            get {
                return ResourceManager.GetString("Msg_CatalogDataNotEnabled_Content0", resourceCulture);
            }
        }

        public static string Msg_CatalogDataNotEnabled_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_CatalogDataNotEnabled_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_ClassDoesntExistInDB {
            get {
                return ResourceManager.GetString("Msg_ClassDoesntExistInDB", resourceCulture);
            }
        }

        public static string Msg_ColumnDoesNotExistInSpec {
            get {
                return ResourceManager.GetString("Msg_ColumnDoesNotExistInSpec", resourceCulture);
            }
        }

        public static string Msg_ConfigurationContainsErrors {
            get {
                return ResourceManager.GetString("Msg_ConfigurationContainsErrors", resourceCulture);
            }
        }

        public static string Msg_ConfigurationContainsErrors_Content0_Multiple {
            get {
                return ResourceManager.GetString("Msg_ConfigurationContainsErrors_Content0_Multiple", resourceCulture);
            }
        }

        public static string Msg_ConfigurationContainsErrors_Content0_Single {
            get {
                return ResourceManager.GetString("Msg_ConfigurationContainsErrors_Content0_Single", resourceCulture);
            }
        }

        public static string Msg_ConfigurationContainsErrors_Content1_0 {
            get {
                return ResourceManager.GetString("Msg_ConfigurationContainsErrors_Content1_0", resourceCulture);
            }
        }

        public static string Msg_ConfigurationContainsErrors_Content1_1 {
            get {
                return ResourceManager.GetString("Msg_ConfigurationContainsErrors_Content1_1", resourceCulture);
            }
        }

        public static string RemovePnPID {
            get {
                return ResourceManager.GetString("RemovePnPID", resourceCulture);
            }
        }
    }
}
