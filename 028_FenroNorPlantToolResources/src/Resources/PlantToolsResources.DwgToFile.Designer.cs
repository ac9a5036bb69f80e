namespace FenroNor.PlantToolResources.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class PlantToolsResources {
        
        public static string DWGNamingDialog_DwgTemplate_Text {
            get {
                return ResourceManager.GetString("DWGNamingDialog_DwgTemplate_Text", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_FolderPath_Text {
            get {
                return ResourceManager.GetString("DWGNamingDialog_FolderPath_Text", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_Header_Rename_Text {
            get {
                return ResourceManager.GetString("DWGNamingDialog_Header_Rename_Text", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_Header_Text {
            get {
                return ResourceManager.GetString("DWGNamingDialog_Header_Text", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_PathTemplate_GroubBox_Text {
            get {
                return ResourceManager.GetString("DWGNamingDialog_PathTemplate_GroubBox_Text", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_ReadOnly_ToolTip_Add {
            get {
                return ResourceManager.GetString("DWGNamingDialog_ReadOnly_ToolTip_Add", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_Rename_Description {
            get {
                return ResourceManager.GetString("DWGNamingDialog_Rename_Description", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_Rename_Title {
            get {
                return ResourceManager.GetString("DWGNamingDialog_Rename_Title", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_Title {
            get {
                return ResourceManager.GetString("DWGNamingDialog_Title", resourceCulture);
            }
        }
        
        public static string DwgNotCheckedOut_AF_Added {
            get {
                return ResourceManager.GetString("DwgNotCheckedOut_AF_Added", resourceCulture);
            }
        }
        
        public static string DWGNumber {
            get {
                return ResourceManager.GetString("DWGNumber", resourceCulture);
            }
        }
        
        public static string DwgPage_ORTHO {
            get {
                return ResourceManager.GetString("DwgPage_ORTHO", resourceCulture);
            }
        }
        
        public static string DwgPage_P3D {
            get {
                return ResourceManager.GetString("DwgPage_P3D", resourceCulture);
            }
        }
        
        public static string DwgPage_PID {
            get {
                return ResourceManager.GetString("DwgPage_PID", resourceCulture);
            }
        }
        
        public static string DwgPropLinkUpdateSucceeded {
            get {
                return ResourceManager.GetString("DwgPropLinkUpdateSucceeded", resourceCulture);
            }
        }
        
        public static string DWTPathText {
            get {
                return ResourceManager.GetString("DWTPathText", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Edit16_Light {
            get {
                object obj = ResourceManager.GetObject("Edit16_Light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string EditACPRelationshipTypesMenuItem {
            get {
                return ResourceManager.GetString("EditACPRelationshipTypesMenuItem", resourceCulture);
            }
        }
        
        public static string EditBtn {
            get {
                return ResourceManager.GetString("EditBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EditImage {
            get {
                object obj = ResourceManager.GetObject("EditImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EditImage12x12 {
            get {
                object obj = ResourceManager.GetObject("EditImage12x12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EditMode_Off {
            get {
                object obj = ResourceManager.GetObject("EditMode_Off", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EditMode_On {
            get {
                object obj = ResourceManager.GetObject("EditMode_On", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string EmbeddedNavigator_MoveFirstItem_Hint {
            get {
                return ResourceManager.GetString("EmbeddedNavigator_MoveFirstItem_Hint", resourceCulture);
            }
        }
        
        public static string EmbeddedNavigator_MoveLastItem_Hint {
            get {
                return ResourceManager.GetString("EmbeddedNavigator_MoveLastItem_Hint", resourceCulture);
            }
        }
        
        public static string EmbeddedNavigator_MoveNextItem_Hint {
            get {
                return ResourceManager.GetString("EmbeddedNavigator_MoveNextItem_Hint", resourceCulture);
            }
        }
        
        public static string EmbeddedNavigator_MovePreviousItem_Hint {
            get {
                return ResourceManager.GetString("EmbeddedNavigator_MovePreviousItem_Hint", resourceCulture);
            }
        }
        
        public static string EmbeddedNavigator_TextStringFormat {
            get {
                return ResourceManager.GetString("EmbeddedNavigator_TextStringFormat", resourceCulture);
            }
        }
        
        public static string EmbeddedNavigator_Tooltip {
            get {
                return ResourceManager.GetString("EmbeddedNavigator_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EmptyImage32 {
            get {
                object obj = ResourceManager.GetObject("EmptyImage32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Enable {
            get {
                return ResourceManager.GetString("Enable", resourceCulture);
            }
        }
        
        public static string enableAutopipeLbl_AutoPipeWizard {
            get {
                return ResourceManager.GetString("enableAutopipeLbl_AutoPipeWizard", resourceCulture);
            }
        }
        
        public static string EnableLogging {
            get {
                return ResourceManager.GetString("EnableLogging", resourceCulture);
            }
        }
        
        public static string EnableSQLScriptsInReports {
            get {
                return ResourceManager.GetString("EnableSQLScriptsInReports", resourceCulture);
            }
        }
        
        public static string EndType_FL_ToolTip {
            get {
                return ResourceManager.GetString("EndType_FL_ToolTip", resourceCulture);
            }
        }
        
        public static string EndType_LAP_ToolTip {
            get {
                return ResourceManager.GetString("EndType_LAP_ToolTip", resourceCulture);
            }
        }
        
        public static string EndType_LUG_ToolTip {
            get {
                return ResourceManager.GetString("EndType_LUG_ToolTip", resourceCulture);
            }
        }
        
        public static string EndType_Special_ToolTip {
            get {
                return ResourceManager.GetString("EndType_Special_ToolTip", resourceCulture);
            }
        }
        
        public static string EndType_WF_ToolTip {
            get {
                return ResourceManager.GetString("EndType_WF_ToolTip", resourceCulture);
            }
        }
        
        public static string endTypeColumn_AutoPipeWizard {
            get {
                return ResourceManager.GetString("endTypeColumn_AutoPipeWizard", resourceCulture);
            }
        }
        
        public static string EngineeringItemsClassDisplayName {
            get {
                return ResourceManager.GetString("EngineeringItemsClassDisplayName", resourceCulture);
            }
        }
        
        public static string English {
            get {
                return ResourceManager.GetString("English", resourceCulture);
            }
        }
        
        public static string EngNonEngItemsProperty {
            get {
                return ResourceManager.GetString("EngNonEngItemsProperty", resourceCulture);
            }
        }
        
        public static string EngNonEngItemsProperty_PropName {
            get {
                return ResourceManager.GetString("EngNonEngItemsProperty_PropName", resourceCulture);
            }
        }
        
        public static string EnterExportFileName {
            get {
                return ResourceManager.GetString("EnterExportFileName", resourceCulture);
            }
        }
        
        public static string EnterValidDirectory_Content0_Line0 {
            get {
                return ResourceManager.GetString("EnterValidDirectory_Content0_Line0", resourceCulture);
            }
        }
        
        public static string EnterValidDirectory_Content0_Line1 {
            get {
                return ResourceManager.GetString("EnterValidDirectory_Content0_Line1", resourceCulture);
            }
        }
        
        public static string EnterValidDirectory_Content0_Line2 {
            get {
                return ResourceManager.GetString("EnterValidDirectory_Content0_Line2", resourceCulture);
            }
        }
        
        public static string EnterValidDirectory_MainInstruction {
            get {
                return ResourceManager.GetString("EnterValidDirectory_MainInstruction", resourceCulture);
            }
        }
        
        public static string EntityTransparency {
            get {
                return ResourceManager.GetString("EntityTransparency", resourceCulture);
            }
        }
        
        public static string Equipment {
            get {
                return ResourceManager.GetString("Equipment", resourceCulture);
            }
        }
        
        public static string Error_NPO_InvalidPlantObjectType {
            get {
                return ResourceManager.GetString("Error_NPO_InvalidPlantObjectType", resourceCulture);
            }
        }
        
        public static string ErrorDetails {
            get {
                return ResourceManager.GetString("ErrorDetails", resourceCulture);
            }
        }
        
        public static string ErrorsForm_ContinueImport {
            get {
                return ResourceManager.GetString("ErrorsForm_ContinueImport", resourceCulture);
            }
        }
        
        public static string ErrorsForm_DiscardAll {
            get {
                return ResourceManager.GetString("ErrorsForm_DiscardAll", resourceCulture);
            }
        }
        
        public static string ErrorsForm_ErrorColumn {
            get {
                return ResourceManager.GetString("ErrorsForm_ErrorColumn", resourceCulture);
            }
        }
        
        public static string ErrorsForm_LineNumberColumn {
            get {
                return ResourceManager.GetString("ErrorsForm_LineNumberColumn", resourceCulture);
            }
        }
        
        public static string ErrorsForm_Title {
            get {
                return ResourceManager.GetString("ErrorsForm_Title", resourceCulture);
            }
        }
        
        public static string ErrorText {
            get {
                return ResourceManager.GetString("ErrorText", resourceCulture);
            }
        }
        
        public static string Example {
            get {
                return ResourceManager.GetString("Example", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_ErrorDialog_Description {
            get {
                return ResourceManager.GetString("ExcelExImportBase_ErrorDialog_Description", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_ErrorDialog_RowNode {
            get {
                return ResourceManager.GetString("ExcelExImportBase_ErrorDialog_RowNode", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_ErrorDialog_Text {
            get {
                return ResourceManager.GetString("ExcelExImportBase_ErrorDialog_Text", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_ErrorDialog_ToolTip_Error {
            get {
                return ResourceManager.GetString("ExcelExImportBase_ErrorDialog_ToolTip_Error", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_ErrorDialog_ToolTip_Warning {
            get {
                return ResourceManager.GetString("ExcelExImportBase_ErrorDialog_ToolTip_Warning", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_SelectExportFile {
            get {
                return ResourceManager.GetString("ExcelExImportBase_SelectExportFile", resourceCulture);
            }
        }

        public static string ExcelExImportBase_SelectImportFile {
            get {
                return ResourceManager.GetString("ExcelExImportBase_SelectImportFile", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_WaitForm_Export_Caption {
            get {
                return ResourceManager.GetString("ExcelExImportBase_WaitForm_Export_Caption", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_WaitForm_Export_Collecting {
            get {
                return ResourceManager.GetString("ExcelExImportBase_WaitForm_Export_Collecting", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_WaitForm_Export_Formating {
            get {
                return ResourceManager.GetString("ExcelExImportBase_WaitForm_Export_Formating", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_WaitForm_Export_Writing {
            get {
                return ResourceManager.GetString("ExcelExImportBase_WaitForm_Export_Writing", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_WaitForm_Import_Caption {
            get {
                return ResourceManager.GetString("ExcelExImportBase_WaitForm_Import_Caption", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_WaitForm_Import_Reading {
            get {
                return ResourceManager.GetString("ExcelExImportBase_WaitForm_Import_Reading", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_WaitForm_Import_Updating {
            get {
                return ResourceManager.GetString("ExcelExImportBase_WaitForm_Import_Updating", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_WaitForm_ImportError_ColumnEmpty {
            get {
                return ResourceManager.GetString("ExcelExImportBase_WaitForm_ImportError_ColumnEmpty", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_WaitForm_ImportError_ColumnFormula {
            get {
                return ResourceManager.GetString("ExcelExImportBase_WaitForm_ImportError_ColumnFormula", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_WaitForm_ImportError_ColumnFormula_Character {
            get {
                return ResourceManager.GetString("ExcelExImportBase_WaitForm_ImportError_ColumnFormula_Character", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_WaitForm_ImportError_ColumnFormula_Property {
            get {
                return ResourceManager.GetString("ExcelExImportBase_WaitForm_ImportError_ColumnFormula_Property", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_WaitForm_ImportError_ColumnSmallerOrEqual {
            get {
                return ResourceManager.GetString("ExcelExImportBase_WaitForm_ImportError_ColumnSmallerOrEqual", resourceCulture);
            }
        }
        
        public static string ExcelExImportBase_WaitForm_ImportError_ColumnSmallerThan {
            get {
                return ResourceManager.GetString("ExcelExImportBase_WaitForm_ImportError_ColumnSmallerThan", resourceCulture);
            }
        }
        
        public static string ExcelFilePath_Filter_Excel {
            get {
                return ResourceManager.GetString("ExcelFilePath_Filter_Excel", resourceCulture);
            }
        }
        
        public static string ExcelReaderWriter_ClassesSheetGenerated {
            get {
                return ResourceManager.GetString("ExcelReaderWriter_ClassesSheetGenerated", resourceCulture);
            }
        }
        
        public static string ExcelReaderWriter_EnumsSheetGenerated {
            get {
                return ResourceManager.GetString("ExcelReaderWriter_EnumsSheetGenerated", resourceCulture);
            }
        }
        
        public static string ExcelReaderWriter_PropertiesSheetGenerated {
            get {
                return ResourceManager.GetString("ExcelReaderWriter_PropertiesSheetGenerated", resourceCulture);
            }
        }
        
        public static string ExcelReaderWriter_ReadClasses {
            get {
                return ResourceManager.GetString("ExcelReaderWriter_ReadClasses", resourceCulture);
            }
        }
        
        public static string ExcelReaderWriter_ReadProperties {
            get {
                return ResourceManager.GetString("ExcelReaderWriter_ReadProperties", resourceCulture);
            }
        }
        
        public static string ExcelReaderWriter_ReadSymbols {
            get {
                return ResourceManager.GetString("ExcelReaderWriter_ReadSymbols", resourceCulture);
            }
        }
        
        public static string ExcelReaderWriter_SheetsSaved {
            get {
                return ResourceManager.GetString("ExcelReaderWriter_SheetsSaved", resourceCulture);
            }
        }
        
        public static string ExcelReaderWriter_SymbolsSheetGenerated {
            get {
                return ResourceManager.GetString("ExcelReaderWriter_SymbolsSheetGenerated", resourceCulture);
            }
        }
        
        public static string ExceptFlangeEndTypeLbl {
            get {
                return ResourceManager.GetString("ExceptFlangeEndTypeLbl", resourceCulture);
            }
        }
        
        public static string ExForm_CallStack {
            get {
                return ResourceManager.GetString("ExForm_CallStack", resourceCulture);
            }
        }
        
        public static string ExForm_ExMessage {
            get {
                return ResourceManager.GetString("ExForm_ExMessage", resourceCulture);
            }
        }
        
        public static string ExForm_ExType {
            get {
                return ResourceManager.GetString("ExForm_ExType", resourceCulture);
            }
        }
        
        public static string ExForm_Title {
            get {
                return ResourceManager.GetString("ExForm_Title", resourceCulture);
            }
        }
        
        public static string ExistingProject {
            get {
                return ResourceManager.GetString("ExistingProject", resourceCulture);
            }
        }
        
        public static string ExistingTags {
            get {
                return ResourceManager.GetString("ExistingTags", resourceCulture);
            }
        }
        
        public static string ExistingTags_LoadingHint {
            get {
                return ResourceManager.GetString("ExistingTags_LoadingHint", resourceCulture);
            }
        }
        
        public static string ExistingTags_LoadingTitle {
            get {
                return ResourceManager.GetString("ExistingTags_LoadingTitle", resourceCulture);
            }
        }
        
        public static string ExitText {
            get {
                return ResourceManager.GetString("ExitText", resourceCulture);
            }
        }
        
        public static string ExpandAll {
            get {
                return ResourceManager.GetString("ExpandAll", resourceCulture);
            }
        }
        
        public static string ExpandAllToolMenuItem {
            get {
                return ResourceManager.GetString("ExpandAllToolMenuItem", resourceCulture);
            }
        }
        
        public static string ExpandCollapseToolTip {
            get {
                return ResourceManager.GetString("ExpandCollapseToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExpandCollapseTreeImage {
            get {
                object obj = ResourceManager.GetObject("ExpandCollapseTreeImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExpandGroup {
            get {
                object obj = ResourceManager.GetObject("ExpandGroup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ExpandToolMenuItem {
            get {
                return ResourceManager.GetString("ExpandToolMenuItem", resourceCulture);
            }
        }
        
        public static string ExpandTreeAllToolMenuItem {
            get {
                return ResourceManager.GetString("ExpandTreeAllToolMenuItem", resourceCulture);
            }
        }
        
        public static string ExplodeBlockCheck {
            get {
                return ResourceManager.GetString("ExplodeBlockCheck", resourceCulture);
            }
        }
        
        public static string ExplodeBoundXrefsCheck {
            get {
                return ResourceManager.GetString("ExplodeBoundXrefsCheck", resourceCulture);
            }
        }
        
        public static string ExplodeBoundXrefsCheck_ToolTip {
            get {
                return ResourceManager.GetString("ExplodeBoundXrefsCheck_ToolTip", resourceCulture);
            }
        }
        
        public static string ExplodeOptions_MoveBlock0Layer {
            get {
                return ResourceManager.GetString("ExplodeOptions_MoveBlock0Layer", resourceCulture);
            }
        }
        
        public static string ExplodeOptionsLbl {
            get {
                return ResourceManager.GetString("ExplodeOptionsLbl", resourceCulture);
            }
        }
        
        public static string ExportData_SwitchToCsv {
            get {
                return ResourceManager.GetString("ExportData_SwitchToCsv", resourceCulture);
            }
        }
        
        public static string ExportData_SwitchToXlsx {
            get {
                return ResourceManager.GetString("ExportData_SwitchToXlsx", resourceCulture);
            }
        }
        
        public static string ExportDataFormTitle {
            get {
                return ResourceManager.GetString("ExportDataFormTitle", resourceCulture);
            }
        }
        
        public static string ExportDataFormTitle_MainInstruction {
            get {
                return ResourceManager.GetString("ExportDataFormTitle_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExportImage {
            get {
                object obj = ResourceManager.GetObject("ExportImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ExportImportSettingsPathText {
            get {
                return ResourceManager.GetString("ExportImportSettingsPathText", resourceCulture);
            }
        }
        
        public static string ExportImportSettingsText {
            get {
                return ResourceManager.GetString("ExportImportSettingsText", resourceCulture);
            }
        }
        
        public static string ExportLicenseMenuText {
            get {
                return ResourceManager.GetString("ExportLicenseMenuText", resourceCulture);
            }
        }
        
        public static string ExportPIDTagAndSymbolDefinition {
            get {
                return ResourceManager.GetString("ExportPIDTagAndSymbolDefinition", resourceCulture);
            }
        }
        
        public static string ExportPIDTagFormats {
            get {
                return ResourceManager.GetString("ExportPIDTagFormats", resourceCulture);
            }
        }
        
        public static string ExportResults {
            get {
                return ResourceManager.GetString("ExportResults", resourceCulture);
            }
        }
        
        public static string ExportResultsFormTitle {
            get {
                return ResourceManager.GetString("ExportResultsFormTitle", resourceCulture);
            }
        }
        
        public static string ExportStatus {
            get {
                return ResourceManager.GetString("ExportStatus", resourceCulture);
            }
        }
        
        public static string ExportToDlgTitle {
            get {
                return ResourceManager.GetString("ExportToDlgTitle", resourceCulture);
            }
        }
        
        public static string ExportToExcel_IOException_Content00 {
            get {
                return ResourceManager.GetString("ExportToExcel_IOException_Content00", resourceCulture);
            }
        }
        
        public static string ExportToExcel_IOException_Content10 {
            get {
                return ResourceManager.GetString("ExportToExcel_IOException_Content10", resourceCulture);
            }
        }
        
        public static string ExportToExcel_IOException_MainInstruction {
            get {
                return ResourceManager.GetString("ExportToExcel_IOException_MainInstruction", resourceCulture);
            }
        }
        
        public static string ExportUI_AutoCADFormat {
            get {
                return ResourceManager.GetString("ExportUI_AutoCADFormat", resourceCulture);
            }
        }
        
        public static string ExportUI_Details {
            get {
                return ResourceManager.GetString("ExportUI_Details", resourceCulture);
            }
        }
        
        public static string ExportUI_Drawings {
            get {
                return ResourceManager.GetString("ExportUI_Drawings", resourceCulture);
            }
        }
        
        public static string ExportUI_ExportPath {
            get {
                return ResourceManager.GetString("ExportUI_ExportPath", resourceCulture);
            }
        }
        
        public static string ExportUI_PathSelectionBox {
            get {
                return ResourceManager.GetString("ExportUI_PathSelectionBox", resourceCulture);
            }
        }
        
        public static string ExportUI_Preview {
            get {
                return ResourceManager.GetString("ExportUI_Preview", resourceCulture);
            }
        }
        
        public static string ExportUI_Tab_Select {
            get {
                return ResourceManager.GetString("ExportUI_Tab_Select", resourceCulture);
            }
        }
        
        public static string ExportUI_Tab_Settings {
            get {
                return ResourceManager.GetString("ExportUI_Tab_Settings", resourceCulture);
            }
        }
        
        public static string ExportViewsColumnSettings {
            get {
                return ResourceManager.GetString("ExportViewsColumnSettings", resourceCulture);
            }
        }
        
        public static string ExpressionEditor_Options_Category {
            get {
                return ResourceManager.GetString("ExpressionEditor_Options_Category", resourceCulture);
            }
        }
        
        public static string ExpressionEditor_Options_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_Options_Description", resourceCulture);
            }
        }
        
        public static string ExpressionEditor_Options_FunctionCategory {
            get {
                return ResourceManager.GetString("ExpressionEditor_Options_FunctionCategory", resourceCulture);
            }
        }
        
        public static string ExpressToolsUtils_OppositeCorner {
            get {
                return ResourceManager.GetString("ExpressToolsUtils_OppositeCorner", resourceCulture);
            }
        }
        
        public static string ExtDataViewer_Database {
            get {
                return ResourceManager.GetString("ExtDataViewer_Database", resourceCulture);
            }
        }
        
        public static string ExtDataViewer_ImportValues {
            get {
                return ResourceManager.GetString("ExtDataViewer_ImportValues", resourceCulture);
            }
        }
        
        public static string ExtDataViewer_LinkConfiguration {
            get {
                return ResourceManager.GetString("ExtDataViewer_LinkConfiguration", resourceCulture);
            }
        }
        
        public static string ExtDataViewer_TableName {
            get {
                return ResourceManager.GetString("ExtDataViewer_TableName", resourceCulture);
            }
        }
        
        public static string ExtDataViewer_Title {
            get {
                return ResourceManager.GetString("ExtDataViewer_Title", resourceCulture);
            }
        }
        
        public static string ExtendedSorting {
            get {
                return ResourceManager.GetString("ExtendedSorting", resourceCulture);
            }
        }
        
        public static string ExtensionClassLink_NotValidColumNames_Content0 {
            get {
                return ResourceManager.GetString("ExtensionClassLink_NotValidColumNames_Content0", resourceCulture);
            }
        }
        
        public static string ExtensionClassLink_NotValidColumNames_Content1 {
            get {
                return ResourceManager.GetString("ExtensionClassLink_NotValidColumNames_Content1", resourceCulture);
            }
        }
        
        public static string ExtensionClassLink_NotValidColumNames_Header {
            get {
                return ResourceManager.GetString("ExtensionClassLink_NotValidColumNames_Header", resourceCulture);
            }
        }
        
        public static string ExtensionFieldsPage_Description {
            get {
                return ResourceManager.GetString("ExtensionFieldsPage_Description", resourceCulture);
            }
        }
        
        public static string ExtensionFieldsPage_ExtensionFields {
            get {
                return ResourceManager.GetString("ExtensionFieldsPage_ExtensionFields", resourceCulture);
            }
        }
        
        public static string ExtensionFieldsPage_Title {
            get {
                return ResourceManager.GetString("ExtensionFieldsPage_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExtensionPropertyImage {
            get {
                object obj = ResourceManager.GetObject("ExtensionPropertyImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ExternalColumnInvalid {
            get {
                return ResourceManager.GetString("ExternalColumnInvalid", resourceCulture);
            }
        }
        
        public static string ExternalColumnMissing {
            get {
                return ResourceManager.GetString("ExternalColumnMissing", resourceCulture);
            }
        }
        
        public static string ExternalDataSource_FileDialog_Filter {
            get {
                return ResourceManager.GetString("ExternalDataSource_FileDialog_Filter", resourceCulture);
            }
        }
        
        public static string ExternalDataSource_FileDialog_Title {
            get {
                return ResourceManager.GetString("ExternalDataSource_FileDialog_Title", resourceCulture);
            }
        }
        
        public static string ExternalDataSource_UdlFileSaveDialog_Title {
            get {
                return ResourceManager.GetString("ExternalDataSource_UdlFileSaveDialog_Title", resourceCulture);
            }
        }
        
        public static string ExternalTableColumn {
            get {
                return ResourceManager.GetString("ExternalTableColumn", resourceCulture);
            }
        }
        
        public static string ExternalTableMissing {
            get {
                return ResourceManager.GetString("ExternalTableMissing", resourceCulture);
            }
        }
        
        public static string ExternalTablePage_Description {
            get {
                return ResourceManager.GetString("ExternalTablePage_Description", resourceCulture);
            }
        }
        
        public static string ExternalTablePage_SelectedTable {
            get {
                return ResourceManager.GetString("ExternalTablePage_SelectedTable", resourceCulture);
            }
        }
        
        public static string ExternalTablePage_SelectedView {
            get {
                return ResourceManager.GetString("ExternalTablePage_SelectedView", resourceCulture);
            }
        }
        
        public static string ExternalTablePage_Tables {
            get {
                return ResourceManager.GetString("ExternalTablePage_Tables", resourceCulture);
            }
        }
        
        public static string ExternalTablePage_Title {
            get {
                return ResourceManager.GetString("ExternalTablePage_Title", resourceCulture);
            }
        }
        
        public static string ExternalTablePage_Views {
            get {
                return ResourceManager.GetString("ExternalTablePage_Views", resourceCulture);
            }
        }
        
        public static string ExtPropNameUsedInClassOrDerivedClasses {
            get {
                return ResourceManager.GetString("ExtPropNameUsedInClassOrDerivedClasses", resourceCulture);
            }
        }
        
        public static string FailedBranchSymbolInsertsDlg_GroupControl {
            get {
                return ResourceManager.GetString("FailedBranchSymbolInsertsDlg_GroupControl", resourceCulture);
            }
        }
        
        public static string FailedBranchSymbolInsertsDlg_Info_Description {
            get {
                return ResourceManager.GetString("FailedBranchSymbolInsertsDlg_Info_Description", resourceCulture);
            }
        }
        
        public static string FailedBranchSymbolInsertsDlg_Info_Header {
            get {
                return ResourceManager.GetString("FailedBranchSymbolInsertsDlg_Info_Header", resourceCulture);
            }
        }
        
        public static string FailedToApplyLink {
            get {
                return ResourceManager.GetString("FailedToApplyLink", resourceCulture);
            }
        }
        
        public static string FailedToConnectToExternalDatabase {
            get {
                return ResourceManager.GetString("FailedToConnectToExternalDatabase", resourceCulture);
            }
        }
        
        public static string FailedToCreateNewProperty {
            get {
                return ResourceManager.GetString("FailedToCreateNewProperty", resourceCulture);
            }
        }
        
        public static string FailedToOpenDatabase {
            get {
                return ResourceManager.GetString("FailedToOpenDatabase", resourceCulture);
            }
        }
        
        public static string FailedToSavePropertiesSetup {
            get {
                return ResourceManager.GetString("FailedToSavePropertiesSetup", resourceCulture);
            }
        }
        
        public static string FailedToSetAcquisitionMode {
            get {
                return ResourceManager.GetString("FailedToSetAcquisitionMode", resourceCulture);
            }
        }
        
        public static string FailedToSetAcquisitionModeWithError {
            get {
                return ResourceManager.GetString("FailedToSetAcquisitionModeWithError", resourceCulture);
            }
        }
        
        public static string FailedToSetAttributesForNewProperty {
            get {
                return ResourceManager.GetString("FailedToSetAttributesForNewProperty", resourceCulture);
            }
        }
        
        public static string FailedToSetProjectInExclusiveMode {
            get {
                return ResourceManager.GetString("FailedToSetProjectInExclusiveMode", resourceCulture);
            }
        }
        
        public static string FailedToSetValue {
            get {
                return ResourceManager.GetString("FailedToSetValue", resourceCulture);
            }
        }
        
        public static string FailedToSetValueWithError {
            get {
                return ResourceManager.GetString("FailedToSetValueWithError", resourceCulture);
            }
        }
        
        public static string FailedToUpdateMappedValues {
            get {
                return ResourceManager.GetString("FailedToUpdateMappedValues", resourceCulture);
            }
        }
        
        public static string Fields_Colon {
            get {
                return ResourceManager.GetString("Fields_Colon", resourceCulture);
            }
        }
        
        public static string FieldText {
            get {
                return ResourceManager.GetString("FieldText", resourceCulture);
            }
        }
        
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        public static string FileDialog_CsvFiles_Filter {
            get {
                return ResourceManager.GetString("FileDialog_CsvFiles_Filter", resourceCulture);
            }
        }
        
        public static string FileDialog_DrawingTemplateFile_Filter {
            get {
                return ResourceManager.GetString("FileDialog_DrawingTemplateFile_Filter", resourceCulture);
            }
        }
        
        public static string FileDialog_DrawingTemplateFile_Title {
            get {
                return ResourceManager.GetString("FileDialog_DrawingTemplateFile_Title", resourceCulture);
            }
        }
        
        public static string FileDialog_ExcelFile_Filter {
            get {
                return ResourceManager.GetString("FileDialog_ExcelFile_Filter", resourceCulture);
            }
        }
        
        public static string FileDialog_ExternalDataSourceFile_Filter {
            get {
                return ResourceManager.GetString("FileDialog_ExternalDataSourceFile_Filter", resourceCulture);
            }
        }
    }
}
