namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string ShowOnlyNewValues {
            get {
                return ResourceManager.GetString("ShowOnlyNewValues", resourceCulture);
            }
        }
        
        public static string ShowOnlyOldValues {
            get {
                return ResourceManager.GetString("ShowOnlyOldValues", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap ShowPLSInTreeImage {
            get {
                object obj = ResourceManager.GetObject("ShowPLSInTreeImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ShowPLSTool {
            get {
                return ResourceManager.GetString("ShowPLSTool", resourceCulture);
            }
        }
        
        public static string SilentRun {
            get {
                return ResourceManager.GetString("SilentRun", resourceCulture);
            }
        }
        
        public static string SilentRun_Tooltip {
            get {
                return ResourceManager.GetString("SilentRun_Tooltip", resourceCulture);
            }
        }
        
        public static string SimpleJointText {
            get {
                return ResourceManager.GetString("SimpleJointText", resourceCulture);
            }
        }
        
        public static string SingIn {
            get {
                return ResourceManager.GetString("SingIn", resourceCulture);
            }
        }
        
        public static string SingleFolderExport {
            get {
                return ResourceManager.GetString("SingleFolderExport", resourceCulture);
            }
        }
        
        public static string SingleLicense {
            get {
                return ResourceManager.GetString("SingleLicense", resourceCulture);
            }
        }
        
        public static string SizaeMappedFields_Description {
            get {
                return ResourceManager.GetString("SizaeMappedFields_Description", resourceCulture);
            }
        }

        public static string SizeColumn {
            get {
                return ResourceManager.GetString("SizeColumn", resourceCulture);
            }
        }
        
        public static string sizeColumn_AutoPipeWizard {
            get {
                return ResourceManager.GetString("sizeColumn_AutoPipeWizard", resourceCulture);
            }
        }
        
        public static string SizeMappedFields_lbl {
            get {
                return ResourceManager.GetString("SizeMappedFields_lbl", resourceCulture);
            }
        }
        
        public static string SizeMappedFields_PageName {
            get {
                return ResourceManager.GetString("SizeMappedFields_PageName", resourceCulture);
            }
        }
        
        public static string SizeMismatchesText {
            get {
                return ResourceManager.GetString("SizeMismatchesText", resourceCulture);
            }
        }
        
        public static string SkinStyle {
            get {
                return ResourceManager.GetString("SkinStyle", resourceCulture);
            }
        }
        
        public static string SkipReminder {
            get {
                return ResourceManager.GetString("SkipReminder", resourceCulture);
            }
        }
        
        public static string SkipReminder_1Day {
            get {
                return ResourceManager.GetString("SkipReminder_1Day", resourceCulture);
            }
        }
        
        public static string SkipReminder_1Week {
            get {
                return ResourceManager.GetString("SkipReminder_1Week", resourceCulture);
            }
        }
        
        public static string SkipReminder_1Weeks {
            get {
                return ResourceManager.GetString("SkipReminder_1Weeks", resourceCulture);
            }
        }
        
        public static string SkipReminder_2Days {
            get {
                return ResourceManager.GetString("SkipReminder_2Days", resourceCulture);
            }
        }
        
        public static string SkipReminder_3Days {
            get {
                return ResourceManager.GetString("SkipReminder_3Days", resourceCulture);
            }
        }
        
        public static string SkipReminder_4Days {
            get {
                return ResourceManager.GetString("SkipReminder_4Days", resourceCulture);
            }
        }
        
        public static string SL_copyPipeSpecFromP3DtoPID {
            get {
                return ResourceManager.GetString("SL_copyPipeSpecFromP3DtoPID", resourceCulture);
            }
        }
        
        public static string SL_CopyPipeSpecsWizardPageDescr {
            get {
                return ResourceManager.GetString("SL_CopyPipeSpecsWizardPageDescr", resourceCulture);
            }
        }
        
        public static string SL_CopyPipeSpecsWizardPageName {
            get {
                return ResourceManager.GetString("SL_CopyPipeSpecsWizardPageName", resourceCulture);
            }
        }
        
        public static string SL_CopySelectionLists {
            get {
                return ResourceManager.GetString("SL_CopySelectionLists", resourceCulture);
            }
        }
        
        public static string SL_CopyWizardPageDescr {
            get {
                return ResourceManager.GetString("SL_CopyWizardPageDescr", resourceCulture);
            }
        }
        
        public static string SL_CopyWizardPageName {
            get {
                return ResourceManager.GetString("SL_CopyWizardPageName", resourceCulture);
            }
        }
        
        public static string SL_ExportSelectionList {
            get {
                return ResourceManager.GetString("SL_ExportSelectionList", resourceCulture);
            }
        }
        
        public static string SL_ExportWizardPageDescr {
            get {
                return ResourceManager.GetString("SL_ExportWizardPageDescr", resourceCulture);
            }
        }
        
        public static string SL_ExportWizardPageName {
            get {
                return ResourceManager.GetString("SL_ExportWizardPageName", resourceCulture);
            }
        }
        
        public static string SL_ImportExportWizardPageDescr {
            get {
                return ResourceManager.GetString("SL_ImportExportWizardPageDescr", resourceCulture);
            }
        }
        
        public static string SL_ImportExportWizardPageName {
            get {
                return ResourceManager.GetString("SL_ImportExportWizardPageName", resourceCulture);
            }
        }
        
        public static string SL_ImportSelectionList {
            get {
                return ResourceManager.GetString("SL_ImportSelectionList", resourceCulture);
            }
        }
        
        public static string SL_ImportWizardPageDescr {
            get {
                return ResourceManager.GetString("SL_ImportWizardPageDescr", resourceCulture);
            }
        }
        
        public static string SL_ImportWizardPageName {
            get {
                return ResourceManager.GetString("SL_ImportWizardPageName", resourceCulture);
            }
        }
        
        public static string SLForm_AddUpdateImportMode {
            get {
                return ResourceManager.GetString("SLForm_AddUpdateImportMode", resourceCulture);
            }
        }
        
        public static string SLForm_ClearImportMode {
            get {
                return ResourceManager.GetString("SLForm_ClearImportMode", resourceCulture);
            }
        }
        
        public static string SLForm_FileHasHeader {
            get {
                return ResourceManager.GetString("SLForm_FileHasHeader", resourceCulture);
            }
        }
        
        public static string SLForm_P3DPart {
            get {
                return ResourceManager.GetString("SLForm_P3DPart", resourceCulture);
            }
        }
        
        public static string SLForm_PIDPart {
            get {
                return ResourceManager.GetString("SLForm_PIDPart", resourceCulture);
            }
        }
        
        public static string SLForm_ProjectPart {
            get {
                return ResourceManager.GetString("SLForm_ProjectPart", resourceCulture);
            }
        }
        
        public static string SLForm_SelectionList {
            get {
                return ResourceManager.GetString("SLForm_SelectionList", resourceCulture);
            }
        }
        
        public static string SLSettings_Error_CSVSeparatorNotSet {
            get {
                return ResourceManager.GetString("SLSettings_Error_CSVSeparatorNotSet", resourceCulture);
            }
        }
        
        public static string SLSettings_Error_DataColumnNameNotSet {
            get {
                return ResourceManager.GetString("SLSettings_Error_DataColumnNameNotSet", resourceCulture);
            }
        }
        
        public static string SLSettings_Error_DescriptionColumnNameNotSet {
            get {
                return ResourceManager.GetString("SLSettings_Error_DescriptionColumnNameNotSet", resourceCulture);
            }
        }
        
        public static string SLSettings_Error_FileDoesNotExist {
            get {
                return ResourceManager.GetString("SLSettings_Error_FileDoesNotExist", resourceCulture);
            }
        }
        
        public static string SLSettings_Error_SheetNameNotSet {
            get {
                return ResourceManager.GetString("SLSettings_Error_SheetNameNotSet", resourceCulture);
            }
        }
        
        public static string SLSettings_Error_TableOrViewNameNotSet {
            get {
                return ResourceManager.GetString("SLSettings_Error_TableOrViewNameNotSet", resourceCulture);
            }
        }
        
        public static string SLSettings_Error_ValueColumnNameNotSet {
            get {
                return ResourceManager.GetString("SLSettings_Error_ValueColumnNameNotSet", resourceCulture);
            }
        }
        
        public static string SmartLineTypeText {
            get {
                return ResourceManager.GetString("SmartLineTypeText", resourceCulture);
            }
        }
        
        public static string Sort {
            get {
                return ResourceManager.GetString("Sort", resourceCulture);
            }
        }
        
        public static string SortOrder_Ascending {
            get {
                return ResourceManager.GetString("SortOrder_Ascending", resourceCulture);
            }
        }
        
        public static string SortOrder_Descending {
            get {
                return ResourceManager.GetString("SortOrder_Descending", resourceCulture);
            }
        }
        
        public static string SortOrder_None {
            get {
                return ResourceManager.GetString("SortOrder_None", resourceCulture);
            }
        }
        
        public static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }
        
        public static string SourceClassList_InsertAnnotation_Failed {
            get {
                return ResourceManager.GetString("SourceClassList_InsertAnnotation_Failed", resourceCulture);
            }
        }
        
        public static string SourceClassList_InsertAnnotation_NoClass {
            get {
                return ResourceManager.GetString("SourceClassList_InsertAnnotation_NoClass", resourceCulture);
            }
        }
        
        public static string SpaceType_Model {
            get {
                return ResourceManager.GetString("SpaceType_Model", resourceCulture);
            }
        }
        
        public static string SpaceType_ModelTypeDescription {
            get {
                return ResourceManager.GetString("SpaceType_ModelTypeDescription", resourceCulture);
            }
        }
        
        public static string SpaceType_Paper {
            get {
                return ResourceManager.GetString("SpaceType_Paper", resourceCulture);
            }
        }
        
        public static string SpaceType_PaperTypeDescription {
            get {
                return ResourceManager.GetString("SpaceType_PaperTypeDescription", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Spec_Edit {
            get {
                object obj = ResourceManager.GetObject("Spec_Edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Spec_ShowInViewer {
            get {
                object obj = ResourceManager.GetObject("Spec_ShowInViewer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SpecDriven {
            get {
                return ResourceManager.GetString("SpecDriven", resourceCulture);
            }
        }
        
        public static string SpecDrivenFileSettingsText {
            get {
                return ResourceManager.GetString("SpecDrivenFileSettingsText", resourceCulture);
            }
        }
        
        public static string SpecDrivenFileText {
            get {
                return ResourceManager.GetString("SpecDrivenFileText", resourceCulture);
            }
        }
        
        public static string SpecDrivenSettings {
            get {
                return ResourceManager.GetString("SpecDrivenSettings", resourceCulture);
            }
        }
        
        public static string SpecDrivenSettingsText {
            get {
                return ResourceManager.GetString("SpecDrivenSettingsText", resourceCulture);
            }
        }
        
        public static string specialSymbol_classHeader {
            get {
                return ResourceManager.GetString("specialSymbol_classHeader", resourceCulture);
            }
        }
        
        public static string SpecialSymbol_Description {
            get {
                return ResourceManager.GetString("SpecialSymbol_Description", resourceCulture);
            }
        }
        
        public static string SpecialSymbol_PageName {
            get {
                return ResourceManager.GetString("SpecialSymbol_PageName", resourceCulture);
            }
        }
        
        public static string specialSymbol_portHeader {
            get {
                return ResourceManager.GetString("specialSymbol_portHeader", resourceCulture);
            }
        }
        
        public static string SpecifyImage {
            get {
                return ResourceManager.GetString("SpecifyImage", resourceCulture);
            }
        }
        
        public static string SpecifyImages {
            get {
                return ResourceManager.GetString("SpecifyImages", resourceCulture);
            }
        }
        
        public static string SpecifyProperties {
            get {
                return ResourceManager.GetString("SpecifyProperties", resourceCulture);
            }
        }
        
        public static string SpecMappedFileds_Lbl {
            get {
                return ResourceManager.GetString("SpecMappedFileds_Lbl", resourceCulture);
            }
        }
        
        public static string SpecMismatchesText {
            get {
                return ResourceManager.GetString("SpecMismatchesText", resourceCulture);
            }
        }
        
        public static string SpecNotValidMessage_Content {
            get {
                return ResourceManager.GetString("SpecNotValidMessage_Content", resourceCulture);
            }
        }
        
        public static string SpecNotValidMessage_Instruction {
            get {
                return ResourceManager.GetString("SpecNotValidMessage_Instruction", resourceCulture);
            }
        }

        public static string SpecsText {
            get {
                return ResourceManager.GetString("SpecsText", resourceCulture);
            }
        }
        
        public static string SpecTemplate {
            get {
                return ResourceManager.GetString("SpecTemplate", resourceCulture);
            }
        }
        
        public static string SpecUpdateSettingsText {
            get {
                return ResourceManager.GetString("SpecUpdateSettingsText", resourceCulture);
            }
        }
        
        public static string SQLiteSLSettings_FileNotExist {
            get {
                return ResourceManager.GetString("SQLiteSLSettings_FileNotExist", resourceCulture);
            }
        }
        
        public static string StandoffDistanceText {
            get {
                return ResourceManager.GetString("StandoffDistanceText", resourceCulture);
            }
        }
        
        public static string StandoffXText {
            get {
                return ResourceManager.GetString("StandoffXText", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string StatusColumn {
            get {
                return ResourceManager.GetString("StatusColumn", resourceCulture);
            }
        }

        public static string StatusInUse {
            get {
                return ResourceManager.GetString("StatusInUse", resourceCulture);
            }
        }

        public static string Structural {
            get {
                return ResourceManager.GetString("Structural", resourceCulture);
            }
        }
        
        public static string SubscriptionEndDate {
            get {
                return ResourceManager.GetString("SubscriptionEndDate", resourceCulture);
            }
        }
        
        public static string SubstituteProjectFolderName {
            get {
                return ResourceManager.GetString("SubstituteProjectFolderName", resourceCulture);
            }
        }
        
        public static string SubstitutionPaletteImage {
            get {
                return ResourceManager.GetString("SubstitutionPaletteImage", resourceCulture);
            }
        }
        
        public static string SubstitutionText {
            get {
                return ResourceManager.GetString("SubstitutionText", resourceCulture);
            }
        }
        
        public static string SuccessText {
            get {
                return ResourceManager.GetString("SuccessText", resourceCulture);
            }
        }
        
        public static string Suffix {
            get {
                return ResourceManager.GetString("Suffix", resourceCulture);
            }
        }
        
        public static string SuffixNewValue_Colon {
            get {
                return ResourceManager.GetString("SuffixNewValue_Colon", resourceCulture);
            }
        }
        
        public static string SuffixOldValue_Colon {
            get {
                return ResourceManager.GetString("SuffixOldValue_Colon", resourceCulture);
            }
        }
        
        public static string SupportedStandardsText {
            get {
                return ResourceManager.GetString("SupportedStandardsText", resourceCulture);
            }
        }
        
        public static string SupportedVersions {
            get {
                return ResourceManager.GetString("SupportedVersions", resourceCulture);
            }
        }
        
        public static string Switch {
            get {
                return ResourceManager.GetString("Switch", resourceCulture);
            }
        }
        
        public static string SwitchClassesCategories {
            get {
                return ResourceManager.GetString("SwitchClassesCategories", resourceCulture);
            }
        }
        
        public static string SwitchNowBtn {
            get {
                return ResourceManager.GetString("SwitchNowBtn", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap SwitchTreesDarkTheme {
            get {
                object obj = ResourceManager.GetObject("SwitchTreesDarkTheme", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SwitchTreesLightTheme {
            get {
                object obj = ResourceManager.GetObject("SwitchTreesLightTheme", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SymbolInUse {
            get {
                return ResourceManager.GetString("SymbolInUse", resourceCulture);
            }
        }
        
        public static string SymbolName {
            get {
                return ResourceManager.GetString("SymbolName", resourceCulture);
            }
        }
        
        public static string SymbolNotAvailableInTarget {
            get {
                return ResourceManager.GetString("SymbolNotAvailableInTarget", resourceCulture);
            }
        }
        
        public static string SymbolPalette {
            get {
                return ResourceManager.GetString("SymbolPalette", resourceCulture);
            }
        }
        
        public static string SymbolProperty_AllowedDrawingTypes_All {
            get {
                return ResourceManager.GetString("SymbolProperty_AllowedDrawingTypes_All", resourceCulture);
            }
        }
        
        public static string SymbolProperty_AllowedDrawingTypes_P3D {
            get {
                return ResourceManager.GetString("SymbolProperty_AllowedDrawingTypes_P3D", resourceCulture);
            }
        }
        
        public static string SymbolProperty_AllowedDrawingTypes_PID {
            get {
                return ResourceManager.GetString("SymbolProperty_AllowedDrawingTypes_PID", resourceCulture);
            }
        }
        
        public static string SymbolProperty_CopyDarkThemeImage_Content {
            get {
                return ResourceManager.GetString("SymbolProperty_CopyDarkThemeImage_Content", resourceCulture);
            }
        }
        
        public static string SymbolProperty_CopyDarkThemeImage_Title {
            get {
                return ResourceManager.GetString("SymbolProperty_CopyDarkThemeImage_Title", resourceCulture);
            }
        }
        
        public static string SymbolProperty_CopyLightThemeImage_Content {
            get {
                return ResourceManager.GetString("SymbolProperty_CopyLightThemeImage_Content", resourceCulture);
            }
        }
        
        public static string SymbolProperty_CopyLightThemeImage_Title {
            get {
                return ResourceManager.GetString("SymbolProperty_CopyLightThemeImage_Title", resourceCulture);
            }
        }
        
        public static string SymbolProperty_Description {
            get {
                return ResourceManager.GetString("SymbolProperty_Description", resourceCulture);
            }
        }
        
        public static string SymbolProperty_DisplayNameGroup_Title {
            get {
                return ResourceManager.GetString("SymbolProperty_DisplayNameGroup_Title", resourceCulture);
            }
        }
        
        public static string SymbolProperty_General_Color {
            get {
                return ResourceManager.GetString("SymbolProperty_General_Color", resourceCulture);
            }
        }
        
        public static string SymbolProperty_General_DimensionStyle {
            get {
                return ResourceManager.GetString("SymbolProperty_General_DimensionStyle", resourceCulture);
            }
        }
        
        public static string SymbolProperty_General_Layer {
            get {
                return ResourceManager.GetString("SymbolProperty_General_Layer", resourceCulture);
            }
        }
        
        public static string SymbolProperty_General_Linetype {
            get {
                return ResourceManager.GetString("SymbolProperty_General_Linetype", resourceCulture);
            }
        }
        
        public static string SymbolProperty_General_Linetype_Scale {
            get {
                return ResourceManager.GetString("SymbolProperty_General_Linetype_Scale", resourceCulture);
            }
        }
        
        public static string SymbolProperty_General_LineWeight {
            get {
                return ResourceManager.GetString("SymbolProperty_General_LineWeight", resourceCulture);
            }
        }
        
        public static string SymbolProperty_General_PlotStyle {
            get {
                return ResourceManager.GetString("SymbolProperty_General_PlotStyle", resourceCulture);
            }
        }
        
        public static string SymbolProperty_General_TextStyle {
            get {
                return ResourceManager.GetString("SymbolProperty_General_TextStyle", resourceCulture);
            }
        }
        
        public static string SymbolProperty_General_Transparency {
            get {
                return ResourceManager.GetString("SymbolProperty_General_Transparency", resourceCulture);
            }
        }
        
        public static string SymbolProperty_General_Transparency_ByLayerKeyText {
            get {
                return ResourceManager.GetString("SymbolProperty_General_Transparency_ByLayerKeyText", resourceCulture);
            }
        }
        
        public static string SymbolProperty_General_Transparency_Tooltip {
            get {
                return ResourceManager.GetString("SymbolProperty_General_Transparency_Tooltip", resourceCulture);
            }
        }
        
        public static string SymbolProperty_General_Transparency_ValueKeyText {
            get {
                return ResourceManager.GetString("SymbolProperty_General_Transparency_ValueKeyText", resourceCulture);
            }
        }
        
        public static string SymbolProperty_General_UseCurrent {
            get {
                return ResourceManager.GetString("SymbolProperty_General_UseCurrent", resourceCulture);
            }
        }
        
        public static string SymbolProperty_GroupHeader_AllowedDrawingTypes {
            get {
                return ResourceManager.GetString("SymbolProperty_GroupHeader_AllowedDrawingTypes", resourceCulture);
            }
        }
        
        public static string SymbolProperty_GroupHeader_Command {
            get {
                return ResourceManager.GetString("SymbolProperty_GroupHeader_Command", resourceCulture);
            }
        }
        
        public static string SymbolProperty_GroupHeader_GeneralProperties {
            get {
                return ResourceManager.GetString("SymbolProperty_GroupHeader_GeneralProperties", resourceCulture);
            }
        }
        
        public static string SymbolProperty_GroupHeader_Hyperlink {
            get {
                return ResourceManager.GetString("SymbolProperty_GroupHeader_Hyperlink", resourceCulture);
            }
        }
        
        public static string SymbolProperty_NewValueDisplayName {
            get {
                return ResourceManager.GetString("SymbolProperty_NewValueDisplayName", resourceCulture);
            }
        }
        
        public static string SymbolProperty_ResettingDarkThemeImage_Content {
            get {
                return ResourceManager.GetString("SymbolProperty_ResettingDarkThemeImage_Content", resourceCulture);
            }
        }
        
        public static string SymbolProperty_ResettingDarkThemeImage_Title {
            get {
                return ResourceManager.GetString("SymbolProperty_ResettingDarkThemeImage_Title", resourceCulture);
            }
        }
        
        public static string SymbolProperty_ResettingLightThemeImage_Content {
            get {
                return ResourceManager.GetString("SymbolProperty_ResettingLightThemeImage_Content", resourceCulture);
            }
        }
        
        public static string SymbolProperty_ResettingLightThemeImage_Title {
            get {
                return ResourceManager.GetString("SymbolProperty_ResettingLightThemeImage_Title", resourceCulture);
            }
        }
        
        public static string SymbolProperty_ResettingSymbolDisplayName_Content {
            get {
                return ResourceManager.GetString("SymbolProperty_ResettingSymbolDisplayName_Content", resourceCulture);
            }
        }
        
        public static string SymbolProperty_ResettingSymbolDisplayName_Title {
            get {
                return ResourceManager.GetString("SymbolProperty_ResettingSymbolDisplayName_Title", resourceCulture);
            }
        }
        
        public static string SymbolProperty_SelectDarkThemeImage_Content {
            get {
                return ResourceManager.GetString("SymbolProperty_SelectDarkThemeImage_Content", resourceCulture);
            }
        }
        
        public static string SymbolProperty_SelectDarkThemeImage_Title {
            get {
                return ResourceManager.GetString("SymbolProperty_SelectDarkThemeImage_Title", resourceCulture);
            }
        }
        
        public static string SymbolProperty_SelectLightThemeImage_Content {
            get {
                return ResourceManager.GetString("SymbolProperty_SelectLightThemeImage_Content", resourceCulture);
            }
        }
        
        public static string SymbolProperty_SelectLightThemeImage_Title {
            get {
                return ResourceManager.GetString("SymbolProperty_SelectLightThemeImage_Title", resourceCulture);
            }
        }
        
        public static string SymbolProperty_SymbolImage_Description {
            get {
                return ResourceManager.GetString("SymbolProperty_SymbolImage_Description", resourceCulture);
            }
        }
        
        public static string SymbolProperty_SymbolImage_Task_CreateSpecial_Description {
            get {
                return ResourceManager.GetString("SymbolProperty_SymbolImage_Task_CreateSpecial_Description", resourceCulture);
            }
        }
        
        public static string SymbolProperty_SymbolImage_Task_OverWrite_Description {
            get {
                return ResourceManager.GetString("SymbolProperty_SymbolImage_Task_OverWrite_Description", resourceCulture);
            }
        }
        
        public static string SymbolProperty_SymbolImage_Task_OverWrite_Title {
            get {
                return ResourceManager.GetString("SymbolProperty_SymbolImage_Task_OverWrite_Title", resourceCulture);
            }
        }
        
        public static string SymbolProperty_SymbolImage_Task_UseExisting_Description {
            get {
                return ResourceManager.GetString("SymbolProperty_SymbolImage_Task_UseExisting_Description", resourceCulture);
            }
        }
        
        public static string SymbolProperty_SymbolImage_Task_UseExisting_Title {
            get {
                return ResourceManager.GetString("SymbolProperty_SymbolImage_Task_UseExisting_Title", resourceCulture);
            }
        }
        
        public static string SymbolProperty_SymbolImage_Title {
            get {
                return ResourceManager.GetString("SymbolProperty_SymbolImage_Title", resourceCulture);
            }
        }
        
        public static string SymbolProperty_Title {
            get {
                return ResourceManager.GetString("SymbolProperty_Title", resourceCulture);
            }
        }
        
        public static string SymbolProperty_UseIdenticalImages_ToolTip_Content {
            get {
                return ResourceManager.GetString("SymbolProperty_UseIdenticalImages_ToolTip_Content", resourceCulture);
            }
        }
        
        public static string SymbolProperty_UseIdenticalImages_ToolTip_Title {
            get {
                return ResourceManager.GetString("SymbolProperty_UseIdenticalImages_ToolTip_Title", resourceCulture);
            }
        }
        
        public static string Symbols {
            get {
                return ResourceManager.GetString("Symbols", resourceCulture);
            }
        }
        
        public static string Symbols_ClassHiddenImageOpacity_Label {
            get {
                return ResourceManager.GetString("Symbols_ClassHiddenImageOpacity_Label", resourceCulture);
            }
        }
        
        public static string Symbols_ClassHiddenImageOpacity_ToolTip_Description {
            get {
                return ResourceManager.GetString("Symbols_ClassHiddenImageOpacity_ToolTip_Description", resourceCulture);
            }
        }
        
        public static string Symbols_ClassHiddenImageOpacity_ToolTip_Title {
            get {
                return ResourceManager.GetString("Symbols_ClassHiddenImageOpacity_ToolTip_Title", resourceCulture);
            }
        }
        
        public static string Symbols_ExportImages_Result {
            get {
                return ResourceManager.GetString("Symbols_ExportImages_Result", resourceCulture);
            }
        }
        
        public static string Symbols_ExportImages_SelectFolder {
            get {
                return ResourceManager.GetString("Symbols_ExportImages_SelectFolder", resourceCulture);
            }
        }
        
        public static string SymbolsAndLinesText {
            get {
                return ResourceManager.GetString("SymbolsAndLinesText", resourceCulture);
            }
        }
        
        public static string SymbolsLoader {
            get {
                return ResourceManager.GetString("SymbolsLoader", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddCustomFolder_Description {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddCustomFolder_Description", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddCustomFolder_DisplayName {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddCustomFolder_DisplayName", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddCustomFolder_FolderBrowser_Description {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddCustomFolder_FolderBrowser_Description", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddCustomFolder_FolderNotValid {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddCustomFolder_FolderNotValid", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddCustomFolder_Header_Add {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddCustomFolder_Header_Add", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddCustomFolder_Header_Edit {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddCustomFolder_Header_Edit", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddCustomFolder_SelectFolder_Text {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddCustomFolder_SelectFolder_Text", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddCustomFolder_SetContentFilter_EmptySelection {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddCustomFolder_SetContentFilter_EmptySelection", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddCustomFolder_SetContentFilter_Text {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddCustomFolder_SetContentFilter_Text", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddCustomFolder_SetName_LockButton_ToolTip {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddCustomFolder_SetName_LockButton_ToolTip", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddCustomFolder_SetName_ToolTip {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddCustomFolder_SetName_ToolTip", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddCustomFolder_Title {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddCustomFolder_Title", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddFromToolPalette_Description {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddFromToolPalette_Description", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddFromToolPalette_Header {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddFromToolPalette_Header", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddFromToolPalette_NoMacro_Description {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddFromToolPalette_NoMacro_Description", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddFromToolPalette_NoMacro_Details {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddFromToolPalette_NoMacro_Details", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_AddFromToolPalette_Title {
            get {
                return ResourceManager.GetString("SymbolsPalette_AddFromToolPalette_Title", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap SymbolsPalette_All_Symbols_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_All_Symbols_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SymbolsPalette_All_Symbols_Light {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_All_Symbols_Light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SymbolsPalette_All_Symbols_Tooltip {
            get {
                return ResourceManager.GetString("SymbolsPalette_All_Symbols_Tooltip", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_Category_NameChanged_Description {
            get {
                return ResourceManager.GetString("SymbolsPalette_Category_NameChanged_Description", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_Category_NameChanged_Instruction {
            get {
                return ResourceManager.GetString("SymbolsPalette_Category_NameChanged_Instruction", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_Category_NameChanged_Task_Copy {
            get {
                return ResourceManager.GetString("SymbolsPalette_Category_NameChanged_Task_Copy", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_Category_NameChanged_Task_Rename {
            get {
                return ResourceManager.GetString("SymbolsPalette_Category_NameChanged_Task_Rename", resourceCulture);
            }
        }
    }
}
