namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {

        public static string AutoSaveText {
            get {
                return ResourceManager.GetString("AutoSaveText", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una risorsa localizzata di tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap welriria_Logo {
            get {
                object obj = ResourceManager.GetObject("welriria_Logo", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static string welririaServerConnection {
            get {
                return ResourceManager.GetString("welririaServerConnection", resourceCulture);
            }
        }

        public static string AvailableChangesDialog_Accept {
            get {
                return ResourceManager.GetString("AvailableChangesDialog_Accept", resourceCulture);
            }
        }

        public static string AvailableChangesDialog_Accept_Description {
            get {
                return ResourceManager.GetString("AvailableChangesDialog_Accept_Description", resourceCulture);
            }
        }

        public static string AvailableChangesDialog_Content_Drawing {
            get {
                return ResourceManager.GetString("AvailableChangesDialog_Content_Drawing", resourceCulture);
            }
        }

        public static string AvailableChangesDialog_Content_Project {
            get {
                return ResourceManager.GetString("AvailableChangesDialog_Content_Project", resourceCulture);
            }
        }

        public static string AvailableChangesDialog_DoNotShowAgain_Drawing {
            get {
                return ResourceManager.GetString("AvailableChangesDialog_DoNotShowAgain_Drawing", resourceCulture);
            }
        }

        public static string AvailableChangesDialog_DoNotShowAgain_Project {
            get {
                return ResourceManager.GetString("AvailableChangesDialog_DoNotShowAgain_Project", resourceCulture);
            }
        }

        public static string AvailableChangesDialog_ExpandInfo_Formated {
            get {
                return ResourceManager.GetString("AvailableChangesDialog_ExpandInfo_Formated", resourceCulture);
            }
        }

        public static string AvailableChangesDialog_Ignore {
            get {
                return ResourceManager.GetString("AvailableChangesDialog_Ignore", resourceCulture);
            }
        }

        public static string AvailableChangesDialog_Ignore_Description {
            get {
                return ResourceManager.GetString("AvailableChangesDialog_Ignore_Description", resourceCulture);
            }
        }

        public static string AvailableChangesDialog_Review {
            get {
                return ResourceManager.GetString("AvailableChangesDialog_Review", resourceCulture);
            }
        }

        public static string AvailableChangesDialog_Review_Description {
            get {
                return ResourceManager.GetString("AvailableChangesDialog_Review_Description", resourceCulture);
            }
        }

        public static string AvailableChangesDialog_Title {
            get {
                return ResourceManager.GetString("AvailableChangesDialog_Title", resourceCulture);
            }
        }

        public static string AvailablePropertiesColon {
            get {
                return ResourceManager.GetString("AvailablePropertiesColon", resourceCulture);
            }
        }

        public static string BackupBeforeSynchronizeText {
            get {
                return ResourceManager.GetString("BackupBeforeSynchronizeText", resourceCulture);
            }
        }

        public static string BackupFilesText {
            get {
                return ResourceManager.GetString("BackupFilesText", resourceCulture);
            }
        }

        public static string BaseTableNotFound {
            get {
                return ResourceManager.GetString("BaseTableNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una risorsa localizzata di tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Bim360_CheckIn {
            get {
                object obj = ResourceManager.GetObject("Bim360_CheckIn", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Cerca una risorsa localizzata di tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Bim360_CheckOut {
            get {
                object obj = ResourceManager.GetObject("Bim360_CheckOut", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Cerca una risorsa localizzata di tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Bim360_Download {
            get {
                object obj = ResourceManager.GetObject("Bim360_Download", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Cerca una risorsa localizzata di tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Bim360_Options {
            get {
                object obj = ResourceManager.GetObject("Bim360_Options", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Cerca una risorsa localizzata di tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Bim360_UndoCheckOut {
            get {
                object obj = ResourceManager.GetObject("Bim360_UndoCheckOut", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static string Binding_ProgressBar {
            get {
                return ResourceManager.GetString("Binding_ProgressBar", resourceCulture);
            }
        }

        public static string Binding_ProgressBar1 {
            get {
                return ResourceManager.GetString("Binding_ProgressBar1", resourceCulture);
            }
        }

        public static string BindingNavigatorCountItem_Text {
            get {
                return ResourceManager.GetString("BindingNavigatorCountItem_Text", resourceCulture);
            }
        }

        public static string BindingNavigatorCountItem_ToolTipText {
            get {
                return ResourceManager.GetString("BindingNavigatorCountItem_ToolTipText", resourceCulture);
            }
        }

        public static string BindingNavigatorMoveFirstItem_Text {
            get {
                return ResourceManager.GetString("BindingNavigatorMoveFirstItem_Text", resourceCulture);
            }
        }

        public static string BindingNavigatorMoveLastItem_Text {
            get {
                return ResourceManager.GetString("BindingNavigatorMoveLastItem_Text", resourceCulture);
            }
        }

        public static string BindingNavigatorMoveNextItem_Text {
            get {
                return ResourceManager.GetString("BindingNavigatorMoveNextItem_Text", resourceCulture);
            }
        }

        public static string BindingNavigatorMovePreviousItem_Text {
            get {
                return ResourceManager.GetString("BindingNavigatorMovePreviousItem_Text", resourceCulture);
            }
        }

        public static string BindingNavigatorPositionItem_ToolTipText {
            get {
                return ResourceManager.GetString("BindingNavigatorPositionItem_ToolTipText", resourceCulture);
            }
        }

        public static string BindXrefOption {
            get {
                return ResourceManager.GetString("BindXrefOption", resourceCulture);
            }
        }

        public static string BlankReportDefaultName {
            get {
                return ResourceManager.GetString("BlankReportDefaultName", resourceCulture);
            }
        }

        public static string BlocksText {
            get {
                return ResourceManager.GetString("BlocksText", resourceCulture);
            }
        }

        public static string BlockText {
            get {
                return ResourceManager.GetString("BlockText", resourceCulture);
            }
        }

        public static string BodyActuatorForm_SelectActuator {
            get {
                return ResourceManager.GetString("BodyActuatorForm_SelectActuator", resourceCulture);
            }
        }

        public static string BodyActuatorForm_SelectBody {
            get {
                return ResourceManager.GetString("BodyActuatorForm_SelectBody", resourceCulture);
            }
        }

        public static string BodyActuatorForm_Title {
            get {
                return ResourceManager.GetString("BodyActuatorForm_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una risorsa localizzata di tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BoltCalc {
            get {
                object obj = ResourceManager.GetObject("BoltCalc", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static string BoltCalculation_PossibleDiscrepancies_Content0_Line0 {
            get {
                return ResourceManager.GetString("BoltCalculation_PossibleDiscrepancies_Content0_Line0", resourceCulture);
            }
        }

        public static string BoltCalculation_PossibleDiscrepancies_Content0_Line1 {
            get {
                return ResourceManager.GetString("BoltCalculation_PossibleDiscrepancies_Content0_Line1", resourceCulture);
            }
        }

        public static string BoltCalculation_PossibleDiscrepancies_Content0_Line2 {
            get {
                return ResourceManager.GetString("BoltCalculation_PossibleDiscrepancies_Content0_Line2", resourceCulture);
            }
        }

        public static string BoltCalculation_PossibleDiscrepancies_Content1 {
            get {
                return ResourceManager.GetString("BoltCalculation_PossibleDiscrepancies_Content1", resourceCulture);
            }
        }

        public static string BoltCalculation_PossibleDiscrepancies_MainInstruction {
            get {
                return ResourceManager.GetString("BoltCalculation_PossibleDiscrepancies_MainInstruction", resourceCulture);
            }
        }

        public static string BoltCalculation_UpdateBolts_ContentGeometryError {
            get {
                return ResourceManager.GetString("BoltCalculation_UpdateBolts_ContentGeometryError", resourceCulture);
            }
        }

        public static string BoltCalculationData_GetBoltParts_ConnectionGroupNotValid {
            get {
                return ResourceManager.GetString("BoltCalculationData_GetBoltParts_ConnectionGroupNotValid", resourceCulture);
            }
        }

        public static string BoltCalculationData_GetBoltParts_DbNotValid {
            get {
                return ResourceManager.GetString("BoltCalculationData_GetBoltParts_DbNotValid", resourceCulture);
            }
        }

        public static string BoltCalculationData_GetBoltParts_Error1 {
            get {
                return ResourceManager.GetString("BoltCalculationData_GetBoltParts_Error1", resourceCulture);
            }
        }

        public static string BoltCalculationData_GetBoltParts_Error1_MultiND {
            get {
                return ResourceManager.GetString("BoltCalculationData_GetBoltParts_Error1_MultiND", resourceCulture);
            }
        }

        public static string BoltCalculationData_GetBoltParts_Error2 {
            get {
                return ResourceManager.GetString("BoltCalculationData_GetBoltParts_Error2", resourceCulture);
            }
        }

        public static string BoltCalculationData_GetBoltParts_Error3 {
            get {
                return ResourceManager.GetString("BoltCalculationData_GetBoltParts_Error3", resourceCulture);
            }
        }

        public static string BoltCalculationData_GetBoltParts_Error4 {
            get {
                return ResourceManager.GetString("BoltCalculationData_GetBoltParts_Error4", resourceCulture);
            }
        }

        public static string BoltCalculationData_GetBoltParts_Error5 {
            get {
                return ResourceManager.GetString("BoltCalculationData_GetBoltParts_Error5", resourceCulture);
            }
        }

        public static string BoltCalculationData_GetBoltParts_Error5_larger {
            get {
                return ResourceManager.GetString("BoltCalculationData_GetBoltParts_Error5_larger", resourceCulture);
            }
        }

        public static string BoltCalculationData_GetBoltParts_Error5_shorter {
            get {
                return ResourceManager.GetString("BoltCalculationData_GetBoltParts_Error5_shorter", resourceCulture);
            }
        }

        public static string BoltCalculationPrioritizedBoltDefinitionPart_TypeClear {
            get {
                return ResourceManager.GetString("BoltCalculationPrioritizedBoltDefinitionPart_TypeClear", resourceCulture);
            }
        }

        public static string BoltCalculationPrioritizedBoltDefinitionPart_TypeSetPrioritized {
            get {
                return ResourceManager.GetString("BoltCalculationPrioritizedBoltDefinitionPart_TypeSetPrioritized", resourceCulture);
            }
        }

        public static string BoltCalculationPrioritizedBoltDefinitionPartDlg_Description {
            get {
                return ResourceManager.GetString("BoltCalculationPrioritizedBoltDefinitionPartDlg_Description", resourceCulture);
            }
        }

        public static string BoltCalculationPrioritizedBoltDefinitionPartDlg_Text {
            get {
                return ResourceManager.GetString("BoltCalculationPrioritizedBoltDefinitionPartDlg_Text", resourceCulture);
            }
        }

        public static string BoltCalculationPrioritizedPart_SelectBase {
            get {
                return ResourceManager.GetString("BoltCalculationPrioritizedPart_SelectBase", resourceCulture);
            }
        }

        public static string BoltCalculationPrioritizedPart_SelectedNone {
            get {
                return ResourceManager.GetString("BoltCalculationPrioritizedPart_SelectedNone", resourceCulture);
            }
        }

        public static string BoltCalculationPrioritizedPart_SelectRemove {
            get {
                return ResourceManager.GetString("BoltCalculationPrioritizedPart_SelectRemove", resourceCulture);
            }
        }

        public static string BoltCalculationPrioritizedPart_SelectResult {
            get {
                return ResourceManager.GetString("BoltCalculationPrioritizedPart_SelectResult", resourceCulture);
            }
        }

        public static string BoltCalculationPrioritizedPart_SelectResult_Multiple {
            get {
                return ResourceManager.GetString("BoltCalculationPrioritizedPart_SelectResult_Multiple", resourceCulture);
            }
        }

        public static string BoltCalculationPrioritizedPart_SelectResult_Single {
            get {
                return ResourceManager.GetString("BoltCalculationPrioritizedPart_SelectResult_Single", resourceCulture);
            }
        }

        public static string BoltCalculationPrioritizedPart_SelectSet {
            get {
                return ResourceManager.GetString("BoltCalculationPrioritizedPart_SelectSet", resourceCulture);
            }
        }

        public static string BoltCalculationSettings_BoltCatalogDlg_Content00 {
            get {
                return ResourceManager.GetString("BoltCalculationSettings_BoltCatalogDlg_Content00", resourceCulture);
            }
        }

        public static string BoltCalculationSettings_BoltCatalogDlg_Content10 {
            get {
                return ResourceManager.GetString("BoltCalculationSettings_BoltCatalogDlg_Content10", resourceCulture);
            }
        }

        public static string BoltCalculationSettings_BoltCatalogDlg_Content11 {
            get {
                return ResourceManager.GetString("BoltCalculationSettings_BoltCatalogDlg_Content11", resourceCulture);
            }
        }

        public static string BoltCalculationSettings_BoltCatalogDlg_MainInstruction {
            get {
                return ResourceManager.GetString("BoltCalculationSettings_BoltCatalogDlg_MainInstruction", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_BoltCalcMethod_DisplayName {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_BoltCalcMethod_DisplayName", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_BoltCalcMethod_Label {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_BoltCalcMethod_Label", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_BoltCalcMethod_Tooltip {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_BoltCalcMethod_Tooltip", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_UserAddedLength_DisplayName {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_UserAddedLength_DisplayName", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_UserAddedLength_Label {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_UserAddedLength_Label", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_UserAddedLength_Tooltip {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_UserAddedLength_Tooltip", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_UserDefinedBoltsPercentLengthAdd_DisplayName {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_UserDefinedBoltsPercentLengthAdd_DisplayName", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_UserDefinedBoltsPercentLengthAdd_Label {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_UserDefinedBoltsPercentLengthAdd_Label", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_UserDefinedBoltsPercentLengthAdd_Tooltip {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_UserDefinedBoltsPercentLengthAdd_Tooltip", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_UserDefinedLength_DisplayName {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_UserDefinedLength_DisplayName", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_UserDefinedLength_Label {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_UserDefinedLength_Label", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_UserDefinedLength_Tooltip {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_UserDefinedLength_Tooltip", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_WeightTotal_DisplayName {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_WeightTotal_DisplayName", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_WeightTotal_Label {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_WeightTotal_Label", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsAdvancedProperties_WeightTotal_Tooltip {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsAdvancedProperties_WeightTotal_Tooltip", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsBoltPartType_Bolt {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsBoltPartType_Bolt", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsBoltPartType_BoltSet {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsBoltPartType_BoltSet", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsBoltPartType_Nut {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsBoltPartType_Nut", resourceCulture);
            }
        }

        public static string BoltCalculationSettingsBoltPartType_Washer {
            get {
                return ResourceManager.GetString("BoltCalculationSettingsBoltPartType_Washer", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_ActivateBoltCalc_Caption {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_ActivateBoltCalc_Caption", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_AdvancedBoltSetProperties_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_AdvancedBoltSetProperties_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_AdvancedSettings_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_AdvancedSettings_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltCatalog_DoesntExist {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltCatalog_DoesntExist", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltCatalog_Empty {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltCatalog_Empty", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltCatalog_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltCatalog_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltCatalog_Text_Button_Copy_Supertip_ToolTipContentsItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltCatalog_Text_Button_Copy_Supertip_ToolTipContentsItem_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltCatalog_Text_Button_Copy_Supertip_ToolTipTitleItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltCatalog_Text_Button_Copy_Supertip_ToolTipTitleItem_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltCatalog_Text_Button_Select_Supertip_ToolTipContentsItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltCatalog_Text_Button_Select_Supertip_ToolTipContentsItem_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltCatalog_Text_Button_Select_Supertip_ToolTipTitleItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltCatalog_Text_Button_Select_Supertip_ToolTipTitleItem_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltCatalog_Text_Button_Udl_Supertip_ToolTipContentsItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltCatalog_Text_Button_Udl_Supertip_ToolTipContentsItem_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltCatalog_Text_Button_Udl_Supertip_ToolTipTitleItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltCatalog_Text_Button_Udl_Supertip_ToolTipTitleItem_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltCatalog_Text_Button_Undo_Supertip_ToolTipContentsItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltCatalog_Text_Button_Undo_Supertip_ToolTipContentsItem_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltCatalog_Text_Button_Undo_Supertip_ToolTipTitleItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltCatalog_Text_Button_Undo_Supertip_ToolTipTitleItem_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltLanguage_Caption {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltLanguage_Caption", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltLanguage_Column_Language_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltLanguage_Column_Language_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltLanguage_Column_LanguageCode_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltLanguage_Column_LanguageCode_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltLanguage_Column_RegionCode_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltLanguage_Column_RegionCode_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltLanguage_NullValuePrompt {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltLanguage_NullValuePrompt", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltLanguage_Supertip_ToolTipContentsItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltLanguage_Supertip_ToolTipContentsItem_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltLanguage_Supertip_ToolTipTitleItem_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltLanguage_Supertip_ToolTipTitleItem_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltLanguage_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltLanguage_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltPart_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltPart_Property", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltParts_InvalidSelection_Info {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltParts_InvalidSelection_Info", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_BoltSet_Caption {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_BoltSet_Caption", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_Button_CleanSync_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Button_CleanSync_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_Button_CleanSync_ToolTip {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Button_CleanSync_ToolTip", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_Catalogs_Text {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Catalogs_Text", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_Class_Property {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_Class_Property", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_Content_Line0 {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_Content_Line0", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_Content_Line0_Are {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_Content_Line0_Are", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_Content_Line0_Copied {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_Content_Line0_Copied", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_Content_Line0_Is {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_Content_Line0_Is", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_Content_Line0_Moved {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_Content_Line0_Moved", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_Content_Line1 {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_Content_Line1", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_Content_Line1_Are {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_Content_Line1_Are", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_Content_Line1_Is {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_Content_Line1_Is", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_MainInstruction {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_MainInstruction", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line0 {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line0", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1 {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Are {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Are", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Coping {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Coping", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Is {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Is", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Moving {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Moving", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2 {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Are {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Are", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Copied {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Copied", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Is {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Is", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Moved {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Moved", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line0 {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line0", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1 {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_Coping {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_Coping", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_Moving {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_Moving", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_WillMulti {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_WillMulti", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_WillSingle {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_WillSingle", resourceCulture);
            }
        }

        public static string BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2 {
            get {
                return ResourceManager.GetString("BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2", resourceCulture);
            }
        }

    }
}
