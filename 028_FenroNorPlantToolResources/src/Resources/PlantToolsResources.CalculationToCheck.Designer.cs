namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string Calculation {
            get {
                return ResourceManager.GetString("Calculation", resourceCulture);
            }
        }
        
        public static string Calculation_Duplicate_Content0 {
            get {
                return ResourceManager.GetString("Calculation_Duplicate_Content0", resourceCulture);
            }
        }
        
        public static string Calculation_Duplicate_Content1 {
            get {
                return ResourceManager.GetString("Calculation_Duplicate_Content1", resourceCulture);
            }
        }
        
        public static string Calculation_Duplicate_Instruction {
            get {
                return ResourceManager.GetString("Calculation_Duplicate_Instruction", resourceCulture);
            }
        }
        
        public static string Calculation_InvalidConfigurationFile {
            get {
                return ResourceManager.GetString("Calculation_InvalidConfigurationFile", resourceCulture);
            }
        }
        
        public static string CalculationEditor_DefineCalculation {
            get {
                return ResourceManager.GetString("CalculationEditor_DefineCalculation", resourceCulture);
            }
        }
        
        public static string CalculationEditor_DefineCalculation_Description {
            get {
                return ResourceManager.GetString("CalculationEditor_DefineCalculation_Description", resourceCulture);
            }
        }
        
        public static string CalculationEditor_Expression {
            get {
                return ResourceManager.GetString("CalculationEditor_Expression", resourceCulture);
            }
        }
        
        public static string CalculationEditor_Property {
            get {
                return ResourceManager.GetString("CalculationEditor_Property", resourceCulture);
            }
        }
        
        public static string CalculationEditor_Property_NullText {
            get {
                return ResourceManager.GetString("CalculationEditor_Property_NullText", resourceCulture);
            }
        }
        
        public static string CalculationEditor_Title {
            get {
                return ResourceManager.GetString("CalculationEditor_Title", resourceCulture);
            }
        }
        
        public static string Calculations {
            get {
                return ResourceManager.GetString("Calculations", resourceCulture);
            }
        }
        
        public static string Calculations_AcadPropertiesCannotBeEdited {
            get {
                return ResourceManager.GetString("Calculations_AcadPropertiesCannotBeEdited", resourceCulture);
            }
        }
        
        public static string Calculations_AcadPropertiesNotSupported {
            get {
                return ResourceManager.GetString("Calculations_AcadPropertiesNotSupported", resourceCulture);
            }
        }
        
        public static string Calculations_ClassName {
            get {
                return ResourceManager.GetString("Calculations_ClassName", resourceCulture);
            }
        }
        
        public static string Calculations_CircularReference_MainInstruction {
            get {
                return ResourceManager.GetString("Calculations_CircularReference_MainInstruction", resourceCulture);
            }
        }
        
        public static string Calculations_CircularReference_Risk {
            get {
                return ResourceManager.GetString("Calculations_CircularReference_Risk", resourceCulture);
            }
        }
        
        public static string Calculations_CircularReference_SaveQuestion {
            get {
                return ResourceManager.GetString("Calculations_CircularReference_SaveQuestion", resourceCulture);
            }
        }
        
        public static string Calculations_CircularReference_Warning {
            get {
                return ResourceManager.GetString("Calculations_CircularReference_Warning", resourceCulture);
            }
        }
        
        public static string Calculations_ConfigNotValid_EmptyClass {
            get {
                return ResourceManager.GetString("Calculations_ConfigNotValid_EmptyClass", resourceCulture);
            }
        }
        
        public static string Calculations_ConfigNotValid_EmptyExpression {
            get {
                return ResourceManager.GetString("Calculations_ConfigNotValid_EmptyExpression", resourceCulture);
            }
        }
        
        public static string Calculations_ConfigNotValid_EmptyProperty {
            get {
                return ResourceManager.GetString("Calculations_ConfigNotValid_EmptyProperty", resourceCulture);
            }
        }
        
        public static string Calculations_ConfigNotValid_InvalidExpression {
            get {
                return ResourceManager.GetString("Calculations_ConfigNotValid_InvalidExpression", resourceCulture);
            }
        }
        
        public static string Calculations_DeleteConfirmation {
            get {
                return ResourceManager.GetString("Calculations_DeleteConfirmation", resourceCulture);
            }
        }
        
        public static string Calculations_DrawingPropertiesCannotBeEdited {
            get {
                return ResourceManager.GetString("Calculations_DrawingPropertiesCannotBeEdited", resourceCulture);
            }
        }
        
        public static string Calculations_EditCalculations {
            get {
                return ResourceManager.GetString("Calculations_EditCalculations", resourceCulture);
            }
        }
        
        public static string Calculations_ObjectUpdateFailed {
            get {
                return ResourceManager.GetString("Calculations_ObjectUpdateFailed", resourceCulture);
            }
        }
        
        public static string Calculations_PropertyName {
            get {
                return ResourceManager.GetString("Calculations_PropertyName", resourceCulture);
            }
        }
        
        public static string Calculations_UpdateCalculationsInProject {
            get {
                return ResourceManager.GetString("Calculations_UpdateCalculationsInProject", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CancelBtn {
            get {
                return ResourceManager.GetString("CancelBtn", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap CancelImage16x16 {
            get {
                object obj = ResourceManager.GetObject("CancelImage16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CancelMenu {
            get {
                return ResourceManager.GetString("CancelMenu", resourceCulture);
            }
        }
        
        public static string CancelProcessingText {
            get {
                return ResourceManager.GetString("CancelProcessingText", resourceCulture);
            }
        }
        
        public static string Cannot_Update_Bolts {
            get {
                return ResourceManager.GetString("Cannot_Update_Bolts", resourceCulture);
            }
        }
        
        public static string CannotCheckOut_ACProject_Content {
            get {
                return ResourceManager.GetString("CannotCheckOut_ACProject_Content", resourceCulture);
            }
        }

        public static string CannotCheckOut_ACProject_Details {
            get {
                return ResourceManager.GetString("CannotCheckOut_ACProject_Details", resourceCulture);
            }
        }

        public static string CannotCheckOut_ACProject_Header {
            get {
                return ResourceManager.GetString("CannotCheckOut_ACProject_Header", resourceCulture);
            }
        }

        public static string CannotCheckOutDwg_Content {
            get {
                return ResourceManager.GetString("CannotCheckOutDwg_Content", resourceCulture);
            }
        }
        
        public static string CannotCheckOutSpecDialog_Content00 {
            get {
                return ResourceManager.GetString("CannotCheckOutSpecDialog_Content00", resourceCulture);
            }
        }
        
        public static string CannotCheckOutSpecDialog_Content01 {
            get {
                return ResourceManager.GetString("CannotCheckOutSpecDialog_Content01", resourceCulture);
            }
        }
        
        public static string CannotCheckOutSpecDialog_Content1 {
            get {
                return ResourceManager.GetString("CannotCheckOutSpecDialog_Content1", resourceCulture);
            }
        }
        
        public static string CannotCheckOutSpecDialog_Main {
            get {
                return ResourceManager.GetString("CannotCheckOutSpecDialog_Main", resourceCulture);
            }
        }
        
        public static string CannotCheckOutSpecForEdit_Content {
            get {
                return ResourceManager.GetString("CannotCheckOutSpecForEdit_Content", resourceCulture);
            }
        }
        
        public static string CannotCheckOutSpecForEdit_Header {
            get {
                return ResourceManager.GetString("CannotCheckOutSpecForEdit_Header", resourceCulture);
            }
        }
        
        public static string CannotCheckOutTryLater_Content {
            get {
                return ResourceManager.GetString("CannotCheckOutTryLater_Content", resourceCulture);
            }
        }
        
        public static string CannotRemoveFile_Content {
            get {
                return ResourceManager.GetString("CannotRemoveFile_Content", resourceCulture);
            }
        }
        
        public static string CannotRemoveFile_Header {
            get {
                return ResourceManager.GetString("CannotRemoveFile_Header", resourceCulture);
            }
        }
        
        public static string CannotRemoveSpec_Content {
            get {
                return ResourceManager.GetString("CannotRemoveSpec_Content", resourceCulture);
            }
        }
        
        public static string CannotRemoveSpec_Header {
            get {
                return ResourceManager.GetString("CannotRemoveSpec_Header", resourceCulture);
            }
        }

        public static string CannotUseDataCacheDialog_Content0 {
            get {
                return ResourceManager.GetString("CannotUseDataCacheDialog_Content0", resourceCulture);
            }
        }

        public static string CannotUseDataCacheDialog_ExpandInfo {
            get {
                return ResourceManager.GetString("CannotUseDataCacheDialog_ExpandInfo", resourceCulture);
            }
        }

        public static global::System.Drawing.Bitmap Category_Hidden {
            get {
                object obj = ResourceManager.GetObject("Category_Hidden", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Category_Hidden_16x16 {
            get {
                object obj = ResourceManager.GetObject("Category_Hidden_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Category_VersionRevisionKey_Updated_Content {
            get {
                return ResourceManager.GetString("Category_VersionRevisionKey_Updated_Content", resourceCulture);
            }
        }
        
        public static string Category_VersionRevisionKey_Updated_Content_ChangedTo {
            get {
                return ResourceManager.GetString("Category_VersionRevisionKey_Updated_Content_ChangedTo", resourceCulture);
            }
        }
        
        public static string Category_VersionRevisionKey_Updated_Content_FinishKeyMultiple {
            get {
                return ResourceManager.GetString("Category_VersionRevisionKey_Updated_Content_FinishKeyMultiple", resourceCulture);
            }
        }
        
        public static string Category_VersionRevisionKey_Updated_Content_FinishKeySingle {
            get {
                return ResourceManager.GetString("Category_VersionRevisionKey_Updated_Content_FinishKeySingle", resourceCulture);
            }
        }
        
        public static string Category_VersionRevisionKey_Updated_Content_NotFound {
            get {
                return ResourceManager.GetString("Category_VersionRevisionKey_Updated_Content_NotFound", resourceCulture);
            }
        }
        
        public static string Category_VersionRevisionKey_Updated_Content_NotFound_MultiEndSeperator {
            get {
                return ResourceManager.GetString("Category_VersionRevisionKey_Updated_Content_NotFound_MultiEndSeperator", resourceCulture);
            }
        }
        
        public static string Category_VersionRevisionKey_Updated_Header {
            get {
                return ResourceManager.GetString("Category_VersionRevisionKey_Updated_Header", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap Category_Visible {
            get {
                object obj = ResourceManager.GetObject("Category_Visible", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Category_Visible_16x16 {
            get {
                object obj = ResourceManager.GetObject("Category_Visible_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Category_Warning {
            get {
                object obj = ResourceManager.GetObject("Category_Warning", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CategoryColon {
            get {
                return ResourceManager.GetString("CategoryColon", resourceCulture);
            }
        }
        
        public static string CategoryConfiguration {
            get {
                return ResourceManager.GetString("CategoryConfiguration", resourceCulture);
            }
        }
        
        public static string CategoryDisplayName_Created {
            get {
                return ResourceManager.GetString("CategoryDisplayName_Created", resourceCulture);
            }
        }
        
        public static string CategoryDisplayName_General {
            get {
                return ResourceManager.GetString("CategoryDisplayName_General", resourceCulture);
            }
        }
        
        public static string CategoryDisplayName_Locked {
            get {
                return ResourceManager.GetString("CategoryDisplayName_Locked", resourceCulture);
            }
        }
        
        public static string CategoryDisplayName_Modified {
            get {
                return ResourceManager.GetString("CategoryDisplayName_Modified", resourceCulture);
            }
        }
        
        public static string CategoryName {
            get {
                return ResourceManager.GetString("CategoryName", resourceCulture);
            }
        }
        
        public static string CategorySettings_RevisionTableConfig_Label {
            get {
                return ResourceManager.GetString("CategorySettings_RevisionTableConfig_Label", resourceCulture);
            }
        }
        
        public static string CategorySettings_VersionRevisionConfig_Label {
            get {
                return ResourceManager.GetString("CategorySettings_VersionRevisionConfig_Label", resourceCulture);
            }
        }
        
        public static string CategoryTree_MenuHint_DataManger_OpenNotPossible {
            get {
                return ResourceManager.GetString("CategoryTree_MenuHint_DataManger_OpenNotPossible", resourceCulture);
            }
        }
        
        public static string CategoryTree_MenuHint_DataManger_Show {
            get {
                return ResourceManager.GetString("CategoryTree_MenuHint_DataManger_Show", resourceCulture);
            }
        }
        
        public static string CategoryTree_MenuHint_SpecEditNotPossible {
            get {
                return ResourceManager.GetString("CategoryTree_MenuHint_SpecEditNotPossible", resourceCulture);
            }
        }
        
        public static string CategoryTree_MenuHint_SpecNewNotPossible {
            get {
                return ResourceManager.GetString("CategoryTree_MenuHint_SpecNewNotPossible", resourceCulture);
            }
        }
        
        public static string CategoryTreeResettingCaption {
            get {
                return ResourceManager.GetString("CategoryTreeResettingCaption", resourceCulture);
            }
        }
        
        public static string CategoryTreeResettingDescription {
            get {
                return ResourceManager.GetString("CategoryTreeResettingDescription", resourceCulture);
            }
        }
        
        public static string CategoryTreeTooltip_Drawing_Locked {
            get {
                return ResourceManager.GetString("CategoryTreeTooltip_Drawing_Locked", resourceCulture);
            }
        }
        
        public static string CategoryTreeTooltip_Drawing_Locked1 {
            get {
                return ResourceManager.GetString("CategoryTreeTooltip_Drawing_Locked1", resourceCulture);
            }
        }
        
        public static string CategoryTreeTooltip_Drawing_XRef_NotFound1 {
            get {
                return ResourceManager.GetString("CategoryTreeTooltip_Drawing_XRef_NotFound1", resourceCulture);
            }
        }
        
        public static string CategoryTreeTooltip_Drawing_XRef_NotFound2 {
            get {
                return ResourceManager.GetString("CategoryTreeTooltip_Drawing_XRef_NotFound2", resourceCulture);
            }
        }
        
        public static string CategoryTreeTooltip_Spec_ActiveSpec {
            get {
                return ResourceManager.GetString("CategoryTreeTooltip_Spec_ActiveSpec", resourceCulture);
            }
        }
        
        public static string CategoryTreeTooltip_Spec_NoSpec1 {
            get {
                return ResourceManager.GetString("CategoryTreeTooltip_Spec_NoSpec1", resourceCulture);
            }
        }
        
        public static string CategoryTreeTooltip_Spec_NoSpec2 {
            get {
                return ResourceManager.GetString("CategoryTreeTooltip_Spec_NoSpec2", resourceCulture);
            }
        }
        
        public static string CategoryTreeTooltip_Spec_NotFound1 {
            get {
                return ResourceManager.GetString("CategoryTreeTooltip_Spec_NotFound1", resourceCulture);
            }
        }
        
        public static string CategoryTreeTooltip_Spec_NotFound2 {
            get {
                return ResourceManager.GetString("CategoryTreeTooltip_Spec_NotFound2", resourceCulture);
            }
        }
        
        public static string CategoryTreeUpdatingCaption {
            get {
                return ResourceManager.GetString("CategoryTreeUpdatingCaption", resourceCulture);
            }
        }
        
        public static string CategoryTreeUpdatingDescription {
            get {
                return ResourceManager.GetString("CategoryTreeUpdatingDescription", resourceCulture);
            }
        }
        
        public static string ChangeColors {
            get {
                return ResourceManager.GetString("ChangeColors", resourceCulture);
            }
        }
        
        public static string ChangedData {
            get {
                return ResourceManager.GetString("ChangedData", resourceCulture);
            }
        }
        
        public static string ChangeLog_AcquisitionModeDialog_Content0Line0 {
            get {
                return ResourceManager.GetString("ChangeLog_AcquisitionModeDialog_Content0Line0", resourceCulture);
            }
        }
        
        public static string ChangeLog_AcquisitionModeDialog_Content0Line1 {
            get {
                return ResourceManager.GetString("ChangeLog_AcquisitionModeDialog_Content0Line1", resourceCulture);
            }
        }
        
        public static string ChangeLog_AcquisitionModeDialog_Content0Line2 {
            get {
                return ResourceManager.GetString("ChangeLog_AcquisitionModeDialog_Content0Line2", resourceCulture);
            }
        }
        
        public static string ChangeLog_AcquisitionModeDialog_Content0Line3 {
            get {
                return ResourceManager.GetString("ChangeLog_AcquisitionModeDialog_Content0Line3", resourceCulture);
            }
        }
        
        public static string ChangeLog_AcquisitionModeDialog_Content1Line0 {
            get {
                return ResourceManager.GetString("ChangeLog_AcquisitionModeDialog_Content1Line0", resourceCulture);
            }
        }
        
        public static string ChangeLog_AcquisitionModeDialog_Content1Line1 {
            get {
                return ResourceManager.GetString("ChangeLog_AcquisitionModeDialog_Content1Line1", resourceCulture);
            }
        }
        
        public static string ChangeLog_AcquisitionModeDialog_MainInstruction {
            get {
                return ResourceManager.GetString("ChangeLog_AcquisitionModeDialog_MainInstruction", resourceCulture);
            }
        }
        
        public static string ChangeLog_Error_Content0_PropertyExists {
            get {
                return ResourceManager.GetString("ChangeLog_Error_Content0_PropertyExists", resourceCulture);
            }
        }
        
        public static string ChangeLog_Error_Content1_PropertyExists {
            get {
                return ResourceManager.GetString("ChangeLog_Error_Content1_PropertyExists", resourceCulture);
            }
        }
        
        public static string ChangeLog_Error_Content2_PropertyExists {
            get {
                return ResourceManager.GetString("ChangeLog_Error_Content2_PropertyExists", resourceCulture);
            }
        }
        
        public static string ChangeLog_Error_Title_PropertyExists {
            get {
                return ResourceManager.GetString("ChangeLog_Error_Title_PropertyExists", resourceCulture);
            }
        }
        
        public static string ChangeLog_MenuCaption_StoreChanges {
            get {
                return ResourceManager.GetString("ChangeLog_MenuCaption_StoreChanges", resourceCulture);
            }
        }
        
        public static string ChangeLog_MenuHint_StoreChanges {
            get {
                return ResourceManager.GetString("ChangeLog_MenuHint_StoreChanges", resourceCulture);
            }
        }
        
        public static string ChangeLog_Message_ReadOnlyDrawings_Content {
            get {
                return ResourceManager.GetString("ChangeLog_Message_ReadOnlyDrawings_Content", resourceCulture);
            }
        }
        
        public static string ChangeLog_Message_ReadOnlyDrawings_Title {
            get {
                return ResourceManager.GetString("ChangeLog_Message_ReadOnlyDrawings_Title", resourceCulture);
            }
        }
        
        public static string ChangeLog_PP_AcquisitionMode {
            get {
                return ResourceManager.GetString("ChangeLog_PP_AcquisitionMode", resourceCulture);
            }
        }
        
        public static string ChangeLog_PP_DateTime {
            get {
                return ResourceManager.GetString("ChangeLog_PP_DateTime", resourceCulture);
            }
        }
        
        public static string ChangeLog_PP_HistoryTab {
            get {
                return ResourceManager.GetString("ChangeLog_PP_HistoryTab", resourceCulture);
            }
        }
        
        public static string ChangeLog_PP_HistoryText {
            get {
                return ResourceManager.GetString("ChangeLog_PP_HistoryText", resourceCulture);
            }
        }
        
        public static string ChangeLog_PP_HistoryText_NotLogged {
            get {
                return ResourceManager.GetString("ChangeLog_PP_HistoryText_NotLogged", resourceCulture);
            }
        }
        
        public static string ChangeLog_PP_RestoreValue {
            get {
                return ResourceManager.GetString("ChangeLog_PP_RestoreValue", resourceCulture);
            }
        }
        
        public static string ChangeLog_PP_User {
            get {
                return ResourceManager.GetString("ChangeLog_PP_User", resourceCulture);
            }
        }
        
        public static string ChangeLog_PP_Value {
            get {
                return ResourceManager.GetString("ChangeLog_PP_Value", resourceCulture);
            }
        }
        
        public static string ChangeLog_PP_Version {
            get {
                return ResourceManager.GetString("ChangeLog_PP_Version", resourceCulture);
            }
        }
        
        public static string ChangeLog_ShowObjectsWithChangeHistory {
            get {
                return ResourceManager.GetString("ChangeLog_ShowObjectsWithChangeHistory", resourceCulture);
            }
        }
        
        public static string ChangeLog_View {
            get {
                return ResourceManager.GetString("ChangeLog_View", resourceCulture);
            }
        }
        
        public static string ChangeLog_WaitForm_CreatingIndex_Title {
            get {
                return ResourceManager.GetString("ChangeLog_WaitForm_CreatingIndex_Title", resourceCulture);
            }
        }
        
        public static string ChangeLog_WaitForm_Description_GatheringChanges {
            get {
                return ResourceManager.GetString("ChangeLog_WaitForm_Description_GatheringChanges", resourceCulture);
            }
        }
        
        public static string ChangeLog_WaitForm_Description_WritingChanges {
            get {
                return ResourceManager.GetString("ChangeLog_WaitForm_Description_WritingChanges", resourceCulture);
            }
        }
        
        public static string ChangeLog_WaitForm_Title {
            get {
                return ResourceManager.GetString("ChangeLog_WaitForm_Title", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_Caption {
            get {
                return ResourceManager.GetString("ChangeLogSetup_Caption", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_DoNotLogReadOnlyProperties {
            get {
                return ResourceManager.GetString("ChangeLogSetup_DoNotLogReadOnlyProperties", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_DoNotStoreChanges {
            get {
                return ResourceManager.GetString("ChangeLogSetup_DoNotStoreChanges", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_EnableTriggers {
            get {
                return ResourceManager.GetString("ChangeLogSetup_EnableTriggers", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_General {
            get {
                return ResourceManager.GetString("ChangeLogSetup_General", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_HelpSource {
            get {
                return ResourceManager.GetString("ChangeLogSetup_HelpSource", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_HideHistoryIcon {
            get {
                return ResourceManager.GetString("ChangeLogSetup_HideHistoryIcon", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_InfoBox {
            get {
                return ResourceManager.GetString("ChangeLogSetup_InfoBox", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_InfoBox_Text {
            get {
                return ResourceManager.GetString("ChangeLogSetup_InfoBox_Text", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogManual_TT {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogManual_TT", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogOnClose_TT {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogOnClose_TT", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogOnRevision_TT {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogOnRevision_TT", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogOnSave_TT {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogOnSave_TT", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogOnVersion_TT {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogOnVersion_TT", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogWhenClosingDrawing {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogWhenClosingDrawing", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogWhenCreatingARevision {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogWhenCreatingARevision", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogWhenCreatingAVersion {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogWhenCreatingAVersion", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogWhenSavingDrawing {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogWhenSavingDrawing", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogWhenUserInitiates {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogWhenUserInitiates", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_OrderNewToOld {
            get {
                return ResourceManager.GetString("ChangeLogSetup_OrderNewToOld", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_OrderOldToNew {
            get {
                return ResourceManager.GetString("ChangeLogSetup_OrderOldToNew", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_ShowHistoryIcon {
            get {
                return ResourceManager.GetString("ChangeLogSetup_ShowHistoryIcon", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_ShowHistoryIcon_DataGrid {
            get {
                return ResourceManager.GetString("ChangeLogSetup_ShowHistoryIcon_DataGrid", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_ShowHistoryTab {
            get {
                return ResourceManager.GetString("ChangeLogSetup_ShowHistoryTab", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_ShowHistoryToggle {
            get {
                return ResourceManager.GetString("ChangeLogSetup_ShowHistoryToggle", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_StoreChangesOnly {
            get {
                return ResourceManager.GetString("ChangeLogSetup_StoreChangesOnly", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_Storing {
            get {
                return ResourceManager.GetString("ChangeLogSetup_Storing", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap CheckBox_Border_Checked {
            get {
                object obj = ResourceManager.GetObject("CheckBox_Border_Checked", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap CheckBox_Border_Indeterminate {
            get {
                object obj = ResourceManager.GetObject("CheckBox_Border_Indeterminate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap CheckBox_Border_None {
            get {
                object obj = ResourceManager.GetObject("CheckBox_Border_None", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap CheckBox_Border_Unchecked {
            get {
                object obj = ResourceManager.GetObject("CheckBox_Border_Unchecked", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap CheckBox_Checked {
            get {
                object obj = ResourceManager.GetObject("CheckBox_Checked", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap CheckBox_UnChecked {
            get {
                object obj = ResourceManager.GetObject("CheckBox_UnChecked", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Checked {
            get {
                object obj = ResourceManager.GetObject("Checked", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap CheckedBoxImage {
            get {
                object obj = ResourceManager.GetObject("CheckedBoxImage", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CheckForUpdates {
            get {
                return ResourceManager.GetString("CheckForUpdates", resourceCulture);
            }
        }
        
        public static string CheckForUpdatesMenuText {
            get {
                return ResourceManager.GetString("CheckForUpdatesMenuText", resourceCulture);
            }
        }
        
        public static string CheckIn_Progress_CheckedIn {
            get {
                return ResourceManager.GetString("CheckIn_Progress_CheckedIn", resourceCulture);
            }
        }
        
        public static string CheckIn_Progress_Collecting {
            get {
                return ResourceManager.GetString("CheckIn_Progress_Collecting", resourceCulture);
            }
        }

        public static string CheckIn_Progress_Header {
            get {
                return ResourceManager.GetString("CheckIn_Progress_Header", resourceCulture);
            }
        }

        public static string CheckIn_Progress_Header_Single {
            get {
                return ResourceManager.GetString("CheckIn_Progress_Header_Single", resourceCulture);
            }
        }

        public static string CheckingDatabasePropertiesProperties {
            get {
                return ResourceManager.GetString("CheckingDatabasePropertiesProperties", resourceCulture);
            }
        }
        
        public static string CheckingForUpdates {
            get {
                return ResourceManager.GetString("CheckingForUpdates", resourceCulture);
            }
        }
        
        public static string CheckNozzlesClose_button_Text {
            get {
                return ResourceManager.GetString("CheckNozzlesClose_button_Text", resourceCulture);
            }
        }
        
        public static string CheckNozzlesUpdate_button_Text {
            get {
                return ResourceManager.GetString("CheckNozzlesUpdate_button_Text", resourceCulture);
            }
        }
        
        public static string CheckOut_Action_CheckOut {
            get {
                return ResourceManager.GetString("CheckOut_Action_CheckOut", resourceCulture);
            }
        }
        
        public static string CheckOut_Action_Download {
            get {
                return ResourceManager.GetString("CheckOut_Action_Download", resourceCulture);
            }
        }

        public static string CheckOut_Comment_NullValuePrompt {
            get {
                return ResourceManager.GetString("CheckOut_Comment_NullValuePrompt", resourceCulture);
            }
        }

        public static string CheckOut_Dialog_Title {
            get {
                return ResourceManager.GetString("CheckOut_Dialog_Title", resourceCulture);
            }
        }

        public static string CheckOut_Group_Comment {
            get {
                return ResourceManager.GetString("CheckOut_Group_Comment", resourceCulture);
            }
        }

        public static string CheckOut_Group_Details {
            get {
                return ResourceManager.GetString("CheckOut_Group_Details", resourceCulture);
            }
        }

        public static string CheckOut_Group_Preview {
            get {
                return ResourceManager.GetString("CheckOut_Group_Preview", resourceCulture);
            }
        }

        public static string CheckOut_Group_SelectFiles {
            get {
                return ResourceManager.GetString("CheckOut_Group_SelectFiles", resourceCulture);
            }
        }

        public static string CheckOut_Info_Description {
            get {
                return ResourceManager.GetString("CheckOut_Info_Description", resourceCulture);
            }
        }

        public static string CheckOut_Info_Header {
            get {
                return ResourceManager.GetString("CheckOut_Info_Header", resourceCulture);
            }
        }

        public static string CheckOut_NoComment {
            get {
                return ResourceManager.GetString("CheckOut_NoComment", resourceCulture);
            }
        }
        
        public static string CheckOut_Progress_Downloaded {
            get {
                return ResourceManager.GetString("CheckOut_Progress_Downloaded", resourceCulture);
            }
        }
        
        public static string CheckOut_Progress_Downloading {
            get {
                return ResourceManager.GetString("CheckOut_Progress_Downloading", resourceCulture);
            }
        }
        
        public static string CheckOut_Progress_Header {
            get {
                return ResourceManager.GetString("CheckOut_Progress_Header", resourceCulture);
            }
        }
    }
}
