namespace FenroNor.PlantToolResources.Resources {
    using System.Drawing;
    
    
    public partial class PlantToolsResources {

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Are {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Are", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Copied {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Copied", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Is {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Is", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Moved {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Moved", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Definitions_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Definitions_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Description_Caption {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Description_Caption", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_DisabledNode_AfterSetupChanges_Tooltip {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DisabledNode_AfterSetupChanges_Tooltip", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_DisabledNode_BoltCalcDisabled_Tooltip {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DisabledNode_BoltCalcDisabled_Tooltip", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_DisplayName_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DisplayName_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_EndCondition_Caption {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_EndCondition_Caption", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_DuplicateFlangeStandard {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_DuplicateFlangeStandard", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_DuplicateLength {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_DuplicateLength", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_DuplicatePartType {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_DuplicatePartType", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_DuplicatePressureClass {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_DuplicatePressureClass", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_DuplicateSizeKey {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_DuplicateSizeKey", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_DuplicateSpec {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_DuplicateSpec", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_DuplicateStandard {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_DuplicateStandard", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_EmptyClass {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_EmptyClass", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_EmptyFlangeStandardName {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_EmptyFlangeStandardName", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_EmptyJointName {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_EmptyJointName", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_EmptyPartTypeName {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_EmptyPartTypeName", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_EmptyPressureClassName {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_EmptyPressureClassName", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_EmptySizeKey {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_EmptySizeKey", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_EmptySpecName {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_EmptySpecName", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_EmptyStandardName {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_EmptyStandardName", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_PartsWithoutBolt {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_PartsWithoutBolt", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Error_ZeroLength {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Error_ZeroLength", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_FlangeStandard_Kay_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_FlangeStandard_Kay_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_FlangeStandard_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_FlangeStandard_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_FlangeStandardProperty_DoesntExist {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_FlangeStandardProperty_DoesntExist", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_FlangeStandardProperty_Empty {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_FlangeStandardProperty_Empty", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_FlangeStdPropName_NullValuePrompt {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_FlangeStdPropName_NullValuePrompt", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_FlangeStdPropName_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_FlangeStdPropName_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_IsBolt_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_IsBolt_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_IsLugCollection_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_IsLugCollection_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Joint_Kay_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Joint_Kay_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Joint_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Joint_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_LengthDefinition_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_LengthDefinition_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_LevelOfDetail_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_LevelOfDetail_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_LongDescription_ExpressionEditor_Error_Title {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_LongDescription_ExpressionEditor_Error_Title", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_NewPartClassDisplay {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_NewPartClassDisplay", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_NewPartClassName {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_NewPartClassName", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_NewPartType {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_NewPartType", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_NewSpec {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_NewSpec", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_NewStandard {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_NewStandard", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_NewStandardCopyFirst {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_NewStandardCopyFirst", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_NewStandardCopyMultiple {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_NewStandardCopyMultiple", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_NominalDiameter_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_NominalDiameter_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PartFamilyLongDescription_EditButton_Tooltip {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PartFamilyLongDescription_EditButton_Tooltip", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PartSizeLongDescription_EditButton_Tooltip {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PartSizeLongDescription_EditButton_Tooltip", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PartType_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PartType_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PartTypes_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PartTypes_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PressureClass_Caption {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PressureClass_Caption", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PressureClass_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PressureClass_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PrioritizedPartPropName_NullValuePrompt {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PrioritizedPartPropName_NullValuePrompt", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PrioritizedPartPropName_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PrioritizedPartPropName_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Property_DisplayName {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Property_DisplayName", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Property_MaxSize {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Property_MaxSize", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Property_Name {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Property_Name", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PropertyGroupLabel_FlangeStandard_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PropertyGroupLabel_FlangeStandard_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PropertyGroupLabel_Joint_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PropertyGroupLabel_Joint_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PropertyGroupLabel_NominalDiameter_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PropertyGroupLabel_NominalDiameter_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PropertyGroupLabel_Part_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PropertyGroupLabel_Part_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PropertyGroupLabel_PressureClass_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PropertyGroupLabel_PressureClass_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PropertyGroupLabel_SinglePart_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PropertyGroupLabel_SinglePart_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PropertyGroupLabel_Spec_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PropertyGroupLabel_Spec_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PropertyNoSpecLink_Tooltip {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PropertyNoSpecLink_Tooltip", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PropertySpecLink_Disabled_Tooltip {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PropertySpecLink_Disabled_Tooltip", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PropertySpecLink_Tooltip {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PropertySpecLink_Tooltip", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_PropertyValueCopyColumnEditor_Tooltip {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_PropertyValueCopyColumnEditor_Tooltip", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_RefCatFromSpecNotFound_Content {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_RefCatFromSpecNotFound_Content", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_RefCatFromSpecNotFound_Main {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_RefCatFromSpecNotFound_Main", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_ReferenceCatalog_DoesntExist {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_ReferenceCatalog_DoesntExist", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_ReferenceCatalog_Empty {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_ReferenceCatalog_Empty", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_ReferenceCatalog_Text_Button_Plus_Supertip_ToolTipContentsItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_ReferenceCatalog_Text_Button_Plus_Supertip_ToolTipContentsItem_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_ReferenceCatalog_Text_Button_Plus_Supertip_ToolTipTitleItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_ReferenceCatalog_Text_Button_Plus_Supertip_ToolTipTitleItem_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_ReferenceCatalog_Text_Button_Select_Supertip_ToolTipContentsItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_ReferenceCatalog_Text_Button_Select_Supertip_ToolTipContentsItem_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_ReferenceCatalog_Text_Button_Select_Supertip_ToolTipTitleItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_ReferenceCatalog_Text_Button_Select_Supertip_ToolTipTitleItem_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_ReferenceCatalog_Text_Button_Undo_Supertip_ToolTipContentsItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_ReferenceCatalog_Text_Button_Undo_Supertip_ToolTipContentsItem_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_ReferenceCatalog_Text_Button_Undo_Supertip_ToolTipTitleItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_ReferenceCatalog_Text_Button_Undo_Supertip_ToolTipTitleItem_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_ReferencePlant3DCatalog_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_ReferencePlant3DCatalog_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Select_BoltCatalog_NullValuePrompt {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Select_BoltCatalog_NullValuePrompt", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Select_ReferenceCatalog_NullValuePrompt {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Select_ReferenceCatalog_NullValuePrompt", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_SingleBolt_Caption {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_SingleBolt_Caption", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_SizeDefinition_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_SizeDefinition_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Spec_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Spec_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_SpecLink_Group_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_SpecLink_Group_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_SpecLink_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_SpecLink_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_SpecLinkCategoryPropName_NullValuePrompt {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_SpecLinkCategoryPropName_NullValuePrompt", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_SpecLinkCategoryPropName_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_SpecLinkCategoryPropName_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Standard_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Standard_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Standards_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Standards_Property", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_Undefined {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Undefined", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_UseNominalUnit_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_UseNominalUnit_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationSetup_UseNominalUnit_ToolTip {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_UseNominalUnit_ToolTip", resourceCulture);
            }
        }
        
        public static string BoltCalculationWorker_Description_Text {
            get {
                return ResourceManager.GetString("BoltCalculationWorker_Description_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationWorker_Dialog_Text {
            get {
                return ResourceManager.GetString("BoltCalculationWorker_Dialog_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationWorker_Header_Text {
            get {
                return ResourceManager.GetString("BoltCalculationWorker_Header_Text", resourceCulture);
            }
        }
        
        public static string BoltCalculationWorker_Status_Collect {
            get {
                return ResourceManager.GetString("BoltCalculationWorker_Status_Collect", resourceCulture);
            }
        }
        
        public static string BoltCalculationWorker_Status_Completed {
            get {
                return ResourceManager.GetString("BoltCalculationWorker_Status_Completed", resourceCulture);
            }
        }
        
        public static string BoltCalculationWorker_Status_Compute {
            get {
                return ResourceManager.GetString("BoltCalculationWorker_Status_Compute", resourceCulture);
            }
        }
        
        public static string BoltCalculationWorker_Status_Failed {
            get {
                return ResourceManager.GetString("BoltCalculationWorker_Status_Failed", resourceCulture);
            }
        }
        
        public static string BoltCalculationWorker_Status_InProgress {
            get {
                return ResourceManager.GetString("BoltCalculationWorker_Status_InProgress", resourceCulture);
            }
        }
        
        public static string BoltCalculationWorker_Status_NotStarted {
            get {
                return ResourceManager.GetString("BoltCalculationWorker_Status_NotStarted", resourceCulture);
            }
        }
        
        public static string BoltPartsClassTypeExtensions_Base_Multiple {
            get {
                return ResourceManager.GetString("BoltPartsClassTypeExtensions_Base_Multiple", resourceCulture);
            }
        }
        
        public static string BoltPartsClassTypeExtensions_Base_Single {
            get {
                return ResourceManager.GetString("BoltPartsClassTypeExtensions_Base_Single", resourceCulture);
            }
        }
        
        public static string BoltPartsClassTypeExtensions_FlangeStandard_Multiple {
            get {
                return ResourceManager.GetString("BoltPartsClassTypeExtensions_FlangeStandard_Multiple", resourceCulture);
            }
        }
        
        public static string BoltPartsClassTypeExtensions_FlangeStandard_Single {
            get {
                return ResourceManager.GetString("BoltPartsClassTypeExtensions_FlangeStandard_Single", resourceCulture);
            }
        }
        
        public static string BoltPartsClassTypeExtensions_Joint_Multiple {
            get {
                return ResourceManager.GetString("BoltPartsClassTypeExtensions_Joint_Multiple", resourceCulture);
            }
        }
        
        public static string BoltPartsClassTypeExtensions_Joint_Single {
            get {
                return ResourceManager.GetString("BoltPartsClassTypeExtensions_Joint_Single", resourceCulture);
            }
        }
        
        public static string BoltPartsClassTypeExtensions_NominalDiameter_Multiple {
            get {
                return ResourceManager.GetString("BoltPartsClassTypeExtensions_NominalDiameter_Multiple", resourceCulture);
            }
        }
        
        public static string BoltPartsClassTypeExtensions_NominalDiameter_Single {
            get {
                return ResourceManager.GetString("BoltPartsClassTypeExtensions_NominalDiameter_Single", resourceCulture);
            }
        }
        
        public static string BoltPartsClassTypeExtensions_Part_Multiple {
            get {
                return ResourceManager.GetString("BoltPartsClassTypeExtensions_Part_Multiple", resourceCulture);
            }
        }
        
        public static string BoltPartsClassTypeExtensions_Part_Single {
            get {
                return ResourceManager.GetString("BoltPartsClassTypeExtensions_Part_Single", resourceCulture);
            }
        }
        
        public static string BoltPartsClassTypeExtensions_PressureClass_Multiple {
            get {
                return ResourceManager.GetString("BoltPartsClassTypeExtensions_PressureClass_Multiple", resourceCulture);
            }
        }
        
        public static string BoltPartsClassTypeExtensions_PressureClass_Single {
            get {
                return ResourceManager.GetString("BoltPartsClassTypeExtensions_PressureClass_Single", resourceCulture);
            }
        }
        
        public static string BoltPartsClassTypeExtensions_Spec_Multiple {
            get {
                return ResourceManager.GetString("BoltPartsClassTypeExtensions_Spec_Multiple", resourceCulture);
            }
        }
        
        public static string BoltPartsClassTypeExtensions_Spec_Single {
            get {
                return ResourceManager.GetString("BoltPartsClassTypeExtensions_Spec_Single", resourceCulture);
            }
        }
        
        public static string BoltUpdateAfterSpecUpdateDialog_Content {
            get {
                return ResourceManager.GetString("BoltUpdateAfterSpecUpdateDialog_Content", resourceCulture);
            }
        }
        
        public static string BoltUpdateAfterSpecUpdateDialog_MainInstruction {
            get {
                return ResourceManager.GetString("BoltUpdateAfterSpecUpdateDialog_MainInstruction", resourceCulture);
            }
        }
        
        public static string BoltUpdateAfterSpecUpdateDialog_TaskButtons0_Line0 {
            get {
                return ResourceManager.GetString("BoltUpdateAfterSpecUpdateDialog_TaskButtons0_Line0", resourceCulture);
            }
        }
        
        public static string BoltUpdateAfterSpecUpdateDialog_TaskButtons0_Line1 {
            get {
                return ResourceManager.GetString("BoltUpdateAfterSpecUpdateDialog_TaskButtons0_Line1", resourceCulture);
            }
        }
        
        public static string BoltUpdateAfterSpecUpdateDialog_TaskButtons1_Line0 {
            get {
                return ResourceManager.GetString("BoltUpdateAfterSpecUpdateDialog_TaskButtons1_Line0", resourceCulture);
            }
        }
        
        public static string BoltUpdateAfterSpecUpdateDialog_TaskButtons1_Line1 {
            get {
                return ResourceManager.GetString("BoltUpdateAfterSpecUpdateDialog_TaskButtons1_Line1", resourceCulture);
            }
        }
        
        public static string BorrowedLicense {
            get {
                return ResourceManager.GetString("BorrowedLicense", resourceCulture);
            }
        }
        
        public static string BorrowedLicense_EndDate {
            get {
                return ResourceManager.GetString("BorrowedLicense_EndDate", resourceCulture);
            }
        }
        
        public static string BorrowedLicense_License {
            get {
                return ResourceManager.GetString("BorrowedLicense_License", resourceCulture);
            }
        }
        
        public static string BorrowedLicense_Machine {
            get {
                return ResourceManager.GetString("BorrowedLicense_Machine", resourceCulture);
            }
        }
        
        public static string BorrowedLicense_StartDate {
            get {
                return ResourceManager.GetString("BorrowedLicense_StartDate", resourceCulture);
            }
        }
        
        public static string BorrowedLicenses {
            get {
                return ResourceManager.GetString("BorrowedLicenses", resourceCulture);
            }
        }
        
        public static string BorrowLicense {
            get {
                return ResourceManager.GetString("BorrowLicense", resourceCulture);
            }
        }
        
        public static string BorrowLicenseForm_BorrowLicense {
            get {
                return ResourceManager.GetString("BorrowLicenseForm_BorrowLicense", resourceCulture);
            }
        }
        
        public static string BorrowLicenseForm_LicenseServerName {
            get {
                return ResourceManager.GetString("BorrowLicenseForm_LicenseServerName", resourceCulture);
            }
        }
        
        public static string BorrowLicenseForm_Title {
            get {
                return ResourceManager.GetString("BorrowLicenseForm_Title", resourceCulture);
            }
        }
        
        public static string BorrowLicenseMenuText {
            get {
                return ResourceManager.GetString("BorrowLicenseMenuText", resourceCulture);
            }
        }
        
        public static string BorrowPeriod {
            get {
                return ResourceManager.GetString("BorrowPeriod", resourceCulture);
            }
        }
        
        public static Bitmap Bouncing_Tools_Logo {
            get {
                object obj = ResourceManager.GetObject("Bouncing_Tools_Logo", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        public static string BrowseText {
            get {
                return ResourceManager.GetString("BrowseText", resourceCulture);
            }
        }
        
        public static string Btn_Info {
            get {
                return ResourceManager.GetString("Btn_Info", resourceCulture);
            }
        }

        public static Icon btn_navigate_home {
            get {
                object obj = ResourceManager.GetObject("btn_navigate_home", resourceCulture);
                return ((Icon)(obj));
            }
        }

        public static Icon btn_navigate_home_hover {
            get {
                object obj = ResourceManager.GetObject("btn_navigate_home_hover", resourceCulture);
                return ((Icon)(obj));
            }
        }

        public static Icon btn_navigate_next {
            get {
                object obj = ResourceManager.GetObject("btn_navigate_next", resourceCulture);
                return ((Icon)(obj));
            }
        }

        public static Icon btn_navigate_next_hover {
            get {
                object obj = ResourceManager.GetObject("btn_navigate_next_hover", resourceCulture);
                return ((Icon)(obj));
            }
        }

        public static Icon btn_navigate_prev {
            get {
                object obj = ResourceManager.GetObject("btn_navigate_prev", resourceCulture);
                return ((Icon)(obj));
            }
        }

        public static Icon btn_navigate_prev_hover {
            get {
                object obj = ResourceManager.GetObject("btn_navigate_prev_hover", resourceCulture);
                return ((Icon)(obj));
            }
        }
        
        public static string Btn_PresyncShowChanges_ShowAll {
            get {
                return ResourceManager.GetString("Btn_PresyncShowChanges_ShowAll", resourceCulture);
            }
        }
        
        public static string Btn_PresyncShowChanges_ShowOnlyChanges {
            get {
                return ResourceManager.GetString("Btn_PresyncShowChanges_ShowOnlyChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap btn_round_csv_16 {
            get {
                object obj = ResourceManager.GetObject("btn_round_csv_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap btn_round_xlsx_16 {
            get {
                object obj = ResourceManager.GetObject("btn_round_xlsx_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap btnCopy {
            get {
                object obj = ResourceManager.GetObject("btnCopy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap btnEdit {
            get {
                object obj = ResourceManager.GetObject("btnEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string BtnOpenRO {
            get {
                return ResourceManager.GetString("BtnOpenRO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap btnRename {
            get {
                object obj = ResourceManager.GetObject("btnRename", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ByBlock {
            get {
                object obj = ResourceManager.GetObject("ByBlock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ByLayer {
            get {
                object obj = ResourceManager.GetObject("ByLayer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
