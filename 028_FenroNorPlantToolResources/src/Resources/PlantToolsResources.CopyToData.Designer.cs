namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string CopyPasteMode_Neutral_MenuLine_Tooltip_Title {
            get {
                return ResourceManager.GetString("CopyPasteMode_Neutral_MenuLine_Tooltip_Title", resourceCulture);
            }
        }
        
        public static string CopyPasteMode_Neutral_MenuLine_Tooltip_Info {
            get {
                return ResourceManager.GetString("CopyPasteMode_Neutral_MenuLine_Tooltip_Info", resourceCulture);
            }
        }
        
        public static string CopyPasteMode_Neutral_Tooltip_Info {
            get {
                return ResourceManager.GetString("CopyPasteMode_Neutral_Tooltip_Info", resourceCulture);
            }
        }
        
        public static string CopyPasteMode_Neutral_Tooltip_Title {
            get {
                return ResourceManager.GetString("CopyPasteMode_Neutral_Tooltip_Title", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap CopyPasteMode_Paste {
            get {
                object obj = ResourceManager.GetObject("CopyPasteMode_Paste", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CopyPasteMode_Paste_Checkbox_Checked_Tooltip {
            get {
                return ResourceManager.GetString("CopyPasteMode_Paste_Checkbox_Checked_Tooltip", resourceCulture);
            }
        }
        
        public static string CopyPasteMode_Paste_Checkbox_Indeterminate_Tooltip {
            get {
                return ResourceManager.GetString("CopyPasteMode_Paste_Checkbox_Indeterminate_Tooltip", resourceCulture);
            }
        }
        
        public static string CopyPasteMode_Paste_Checkbox_UnChecked_Tooltip {
            get {
                return ResourceManager.GetString("CopyPasteMode_Paste_Checkbox_UnChecked_Tooltip", resourceCulture);
            }
        }
        
        public static string CopyPasteMode_Paste_DeSelectAll_Menuline {
            get {
                return ResourceManager.GetString("CopyPasteMode_Paste_DeSelectAll_Menuline", resourceCulture);
            }
        }
        
        public static string CopyPasteMode_Paste_InvertSelection_Menuline {
            get {
                return ResourceManager.GetString("CopyPasteMode_Paste_InvertSelection_Menuline", resourceCulture);
            }
        }

        public static string CopyPasteMode_Paste_MenuLine {
            get {
                return ResourceManager.GetString("CopyPasteMode_Paste_MenuLine", resourceCulture);
            }
        }
        
        public static string CopyPasteMode_Paste_MenuLine_Tooltip_Title {
            get {
                return ResourceManager.GetString("CopyPasteMode_Paste_MenuLine_Tooltip_Title", resourceCulture);
            }
        }
        
        public static string CopyPasteMode_Paste_MenuLine_Tooltip_Info {
            get {
                return ResourceManager.GetString("CopyPasteMode_Paste_MenuLine_Tooltip_Info", resourceCulture);
            }
        }
        
        public static string CopyPasteMode_Paste_SelectAll_Menuline {
            get {
                return ResourceManager.GetString("CopyPasteMode_Paste_SelectAll_Menuline", resourceCulture);
            }
        }
        
        public static string CopyPasteMode_Paste_Tooltip_Info {
            get {
                return ResourceManager.GetString("CopyPasteMode_Paste_Tooltip_Info", resourceCulture);
            }
        }
        
        public static string CopyPasteMode_Paste_Tooltip_Title {
            get {
                return ResourceManager.GetString("CopyPasteMode_Paste_Tooltip_Title", resourceCulture);
            }
        }

        public static string CopyPasteMode_Tooltip_Info_HelpSource {
            get {
                return ResourceManager.GetString("CopyPasteMode_Tooltip_Info_HelpSource", resourceCulture);
            }
        }
        
        public static string CopyPasteMode_Tooltip_Info_HelpSource_Text {
            get {
                return ResourceManager.GetString("CopyPasteMode_Tooltip_Info_HelpSource_Text", resourceCulture);
            }
        }
        
        public static string HelpToolTips_LearnMore {
            get {
                return ResourceManager.GetString("HelpToolTips_LearnMore", resourceCulture);
            }
        }
        
        public static string HelpToolTips_HelpOnThisMenu {
            get {
                return ResourceManager.GetString("HelpToolTips_HelpOnThisMenu", resourceCulture);
            }
        }
        
        public static string CopyPIDToP3D {
            get {
                return ResourceManager.GetString("CopyPIDToP3D", resourceCulture);
            }
        }
        
        public static string Copyright {
            get {
                return ResourceManager.GetString("Copyright", resourceCulture);
            }
        }
        
        public static string CopySpecToProject_Select_Filter {
            get {
                return ResourceManager.GetString("CopySpecToProject_Select_Filter", resourceCulture);
            }
        }
        
        public static string CopySpecToProject_Select_Title {
            get {
                return ResourceManager.GetString("CopySpecToProject_Select_Title", resourceCulture);
            }
        }
        
        public static string CopyText {
            get {
                return ResourceManager.GetString("CopyText", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap CopyToProject {
            get {
                object obj = ResourceManager.GetObject("CopyToProject", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        public static string CreateAsZipText {
            get {
                return ResourceManager.GetString("CreateAsZipText", resourceCulture);
            }
        }
        
        public static string CreateClasses_CreateClass {
            get {
                return ResourceManager.GetString("CreateClasses_CreateClass", resourceCulture);
            }
        }
        
        public static string CreateClasses_FailedToCreateClass {
            get {
                return ResourceManager.GetString("CreateClasses_FailedToCreateClass", resourceCulture);
            }
        }
        
        public static string CreateClasses_NewClassAlreadyDefinedDifferentBase {
            get {
                return ResourceManager.GetString("CreateClasses_NewClassAlreadyDefinedDifferentBase", resourceCulture);
            }
        }
        
        public static string CreateClasses_NewClassDisplayNameEmpty {
            get {
                return ResourceManager.GetString("CreateClasses_NewClassDisplayNameEmpty", resourceCulture);
            }
        }
        
        public static string CreateClasses_NewClassDisplayNameTooLong {
            get {
                return ResourceManager.GetString("CreateClasses_NewClassDisplayNameTooLong", resourceCulture);
            }
        }
        
        public static string CreateClasses_NewClassNameEmpty {
            get {
                return ResourceManager.GetString("CreateClasses_NewClassNameEmpty", resourceCulture);
            }
        }
        
        public static string CreateClasses_NewClassNameInvalidChars {
            get {
                return ResourceManager.GetString("CreateClasses_NewClassNameInvalidChars", resourceCulture);
            }
        }
        
        public static string CreateClasses_NewClassNameStartsWithNumber {
            get {
                return ResourceManager.GetString("CreateClasses_NewClassNameStartsWithNumber", resourceCulture);
            }
        }
        
        public static string CreateClasses_NewClassNameStartsWithPnP {
            get {
                return ResourceManager.GetString("CreateClasses_NewClassNameStartsWithPnP", resourceCulture);
            }
        }
        
        public static string CreateClasses_NewClassNameTooLong {
            get {
                return ResourceManager.GetString("CreateClasses_NewClassNameTooLong", resourceCulture);
            }
        }
        
        public static string CreateClasses_NoParentClassSelectedInTree {
            get {
                return ResourceManager.GetString("CreateClasses_NoParentClassSelectedInTree", resourceCulture);
            }
        }
        
        public static string CreateClasses_Title {
            get {
                return ResourceManager.GetString("CreateClasses_Title", resourceCulture);
            }
        }
        
        public static string CreateNewRevision {
            get {
                return ResourceManager.GetString("CreateNewRevision", resourceCulture);
            }
        }
        
        public static string CreateNewVersion {
            get {
                return ResourceManager.GetString("CreateNewVersion", resourceCulture);
            }
        }
        
        public static string CreateRevisionDialog_Description_ConfigDefault_Text {
            get {
                return ResourceManager.GetString("CreateRevisionDialog_Description_ConfigDefault_Text", resourceCulture);
            }
        }
        
        public static string CreateRevisionDialog_Description_Text {
            get {
                return ResourceManager.GetString("CreateRevisionDialog_Description_Text", resourceCulture);
            }
        }
        
        public static string CreateRevisionDialog_Header_Text {
            get {
                return ResourceManager.GetString("CreateRevisionDialog_Header_Text", resourceCulture);
            }
        }
        
        public static string CreateRevisionDialog_m_gbBackup_Text {
            get {
                return ResourceManager.GetString("CreateRevisionDialog_m_gbBackup_Text", resourceCulture);
            }
        }
        
        public static string CreateRevisionDialog_m_gbDetails_Text {
            get {
                return ResourceManager.GetString("CreateRevisionDialog_m_gbDetails_Text", resourceCulture);
            }
        }
        
        public static string CreateRevisionDialog_m_lbBackupPath_Text {
            get {
                return ResourceManager.GetString("CreateRevisionDialog_m_lbBackupPath_Text", resourceCulture);
            }
        }
        
        public static string CreateRevisionDialog_RenameDrawing_Caption_Multiple {
            get {
                return ResourceManager.GetString("CreateRevisionDialog_RenameDrawing_Caption_Multiple", resourceCulture);
            }
        }
        
        public static string CreateRevisionDialog_RenameDrawing_Caption_Single {
            get {
                return ResourceManager.GetString("CreateRevisionDialog_RenameDrawing_Caption_Single", resourceCulture);
            }
        }
        
        public static string CreateRevisionDialog_RenameDrawing_ToolTip_Multiple {
            get {
                return ResourceManager.GetString("CreateRevisionDialog_RenameDrawing_ToolTip_Multiple", resourceCulture);
            }
        }
        
        public static string CreateRevisionDialog_RenameDrawing_ToolTip_Single {
            get {
                return ResourceManager.GetString("CreateRevisionDialog_RenameDrawing_ToolTip_Single", resourceCulture);
            }
        }
        
        public static string CreateRevisionDialog_Title {
            get {
                return ResourceManager.GetString("CreateRevisionDialog_Title", resourceCulture);
            }
        }
        
        public static string CreateWithoutVersioning {
            get {
                return ResourceManager.GetString("CreateWithoutVersioning", resourceCulture);
            }
        }
        
        public static string CreatingClass {
            get {
                return ResourceManager.GetString("CreatingClass", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap CrossHair16_Light {
            get {
                object obj = ResourceManager.GetObject("CrossHair16_Light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CsvClassesReaderWriter_ReadValues_ErroMsg {
            get {
                return ResourceManager.GetString("CsvClassesReaderWriter_ReadValues_ErroMsg", resourceCulture);
            }
        }
        
        public static string CsvFilesFilter {
            get {
                return ResourceManager.GetString("CsvFilesFilter", resourceCulture);
            }
        }
        
        public static string CurrentAutomationSchemeText {
            get {
                return ResourceManager.GetString("CurrentAutomationSchemeText", resourceCulture);
            }
        }
        
        public static string CurrentDrawingMenu {
            get {
                return ResourceManager.GetString("CurrentDrawingMenu", resourceCulture);
            }
        }
        
        public static string CustomClassName_NotValid {
            get {
                return ResourceManager.GetString("CustomClassName_NotValid", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTCreateGUID_Description {
            get {
                return ResourceManager.GetString("CustomFunction_PTCreateGUID_Description", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTCreateGUID_Format {
            get {
                return ResourceManager.GetString("CustomFunction_PTCreateGUID_Format", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTFormat_Description {
            get {
                return ResourceManager.GetString("CustomFunction_PTFormat_Description", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTFormat_Format {
            get {
                return ResourceManager.GetString("CustomFunction_PTFormat_Format", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTFormatDouble_Description {
            get {
                return ResourceManager.GetString("CustomFunction_PTFormatDouble_Description", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTFormatDouble_Format {
            get {
                return ResourceManager.GetString("CustomFunction_PTFormatDouble_Format", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTLongestString_Description {
            get {
                return ResourceManager.GetString("CustomFunction_PTLongestString_Description", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTLongestString_Format {
            get {
                return ResourceManager.GetString("CustomFunction_PTLongestString_Format", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTNominalDiameterOperator_Description {
            get {
                return ResourceManager.GetString("CustomFunction_PTNominalDiameterOperator_Description", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTNominalDiameterOperator_Format {
            get {
                return ResourceManager.GetString("CustomFunction_PTNominalDiameterOperator_Format", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTSwitchCase_Description {
            get {
                return ResourceManager.GetString("CustomFunction_PTSwitchCase_Description", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTSwitchCase_Format {
            get {
                return ResourceManager.GetString("CustomFunction_PTSwitchCase_Format", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTSwitchCondition_Description {
            get {
                return ResourceManager.GetString("CustomFunction_PTSwitchCondition_Description", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTSwitchCondition_Format {
            get {
                return ResourceManager.GetString("CustomFunction_PTSwitchCondition_Format", resourceCulture);
            }
        }
        
        public static string CustomFunctions_PTGetAllScriptParameters_Description {
            get {
                return ResourceManager.GetString("CustomFunctions_PTGetAllScriptParameters_Description", resourceCulture);
            }
        }
        
        public static string CustomFunctions_PTGetScriptParameter_Description {
            get {
                return ResourceManager.GetString("CustomFunctions_PTGetScriptParameter_Description", resourceCulture);
            }
        }
        
        public static string CustomFunction_PTGetScriptParameterNumber_Format {
            get {
                return ResourceManager.GetString("CustomFunction_PTGetScriptParameterNumber_Format", resourceCulture);
            }
        }
        
        public static string CustomFunctions_PTGetScriptParameterNumber_Description {
            get {
                return ResourceManager.GetString("CustomFunctions_PTGetScriptParameterNumber_Description", resourceCulture);
            }
        }
        
        public static string CustomObjectAcadCommandAdd_Description {
            get {
                return ResourceManager.GetString("CustomObjectAcadCommandAdd_Description", resourceCulture);
            }
        }
        
        public static string CustomObjectAcadCommandAdd_Title {
            get {
                return ResourceManager.GetString("CustomObjectAcadCommandAdd_Title", resourceCulture);
            }
        }
        
        public static string CustomObjectAcadCommandEdit_Description {
            get {
                return ResourceManager.GetString("CustomObjectAcadCommandEdit_Description", resourceCulture);
            }
        }
        
        public static string CustomObjectAcadCommandEdit_Title {
            get {
                return ResourceManager.GetString("CustomObjectAcadCommandEdit_Title", resourceCulture);
            }
        }
        
        public static string CustomObjectAdd_DialogTitle {
            get {
                return ResourceManager.GetString("CustomObjectAdd_DialogTitle", resourceCulture);
            }
        }
        
        public static string CustomObjectDummyObjectAdd_Description {
            get {
                return ResourceManager.GetString("CustomObjectDummyObjectAdd_Description", resourceCulture);
            }
        }
        
        public static string CustomObjectDummyObjectEdit_Description {
            get {
                return ResourceManager.GetString("CustomObjectDummyObjectEdit_Description", resourceCulture);
            }
        }
        
        public static string CustomObjectEdit_DialogTitle {
            get {
                return ResourceManager.GetString("CustomObjectEdit_DialogTitle", resourceCulture);
            }
        }
        
        public static string CustomObjectEdit_UseIdentSymbols_Content {
            get {
                return ResourceManager.GetString("CustomObjectEdit_UseIdentSymbols_Content", resourceCulture);
            }
        }
        
        public static string CustomObjectEdit_UseIdentSymbols_Instruction {
            get {
                return ResourceManager.GetString("CustomObjectEdit_UseIdentSymbols_Instruction", resourceCulture);
            }
        }
        
        public static string CustomObjectEdit_UseIdentSymbols_Task_Dark {
            get {
                return ResourceManager.GetString("CustomObjectEdit_UseIdentSymbols_Task_Dark", resourceCulture);
            }
        }
        
        public static string CustomObjectEdit_UseIdentSymbols_Task_Light {
            get {
                return ResourceManager.GetString("CustomObjectEdit_UseIdentSymbols_Task_Light", resourceCulture);
            }
        }
        
        public static string CustomObjectHyperlink_ErrorText {
            get {
                return ResourceManager.GetString("CustomObjectHyperlink_ErrorText", resourceCulture);
            }
        }
        
        public static string CustomObjectHyperlinkAdd_Description {
            get {
                return ResourceManager.GetString("CustomObjectHyperlinkAdd_Description", resourceCulture);
            }
        }
        
        public static string CustomObjectHyperlinkAdd_Title {
            get {
                return ResourceManager.GetString("CustomObjectHyperlinkAdd_Title", resourceCulture);
            }
        }
        
        public static string CustomObjectHyperlinkEdit_Description {
            get {
                return ResourceManager.GetString("CustomObjectHyperlinkEdit_Description", resourceCulture);
            }
        }
        
        public static string CustomObjectHyperlinkEdit_LongEdit_Title {
            get {
                return ResourceManager.GetString("CustomObjectHyperlinkEdit_LongEdit_Title", resourceCulture);
            }
        }
        
        public static string CustomObjectHyperlinkEdit_Title {
            get {
                return ResourceManager.GetString("CustomObjectHyperlinkEdit_Title", resourceCulture);
            }
        }
        
        public static string CustomPathText {
            get {
                return ResourceManager.GetString("CustomPathText", resourceCulture);
            }
        }
        
        public static string CustomView {
            get {
                return ResourceManager.GetString("CustomView", resourceCulture);
            }
        }
        
        public static string CutText {
            get {
                return ResourceManager.GetString("CutText", resourceCulture);
            }
        }
        
        public static string DarkThemeImage {
            get {
                return ResourceManager.GetString("DarkThemeImage", resourceCulture);
            }
        }
        
        public static string DatabaseAlreadyOpenedInExclusiveMode {
            get {
                return ResourceManager.GetString("DatabaseAlreadyOpenedInExclusiveMode", resourceCulture);
            }
        }
        
        public static string DatabaseDoesNotExist {
            get {
                return ResourceManager.GetString("DatabaseDoesNotExist", resourceCulture);
            }
        }
        
        public static string DataBaseSync_Remove_Content {
            get {
                return ResourceManager.GetString("DataBaseSync_Remove_Content", resourceCulture);
            }
        }
        
        public static string DataBaseSync_Remove_ExpandedInfo {
            get {
                return ResourceManager.GetString("DataBaseSync_Remove_ExpandedInfo", resourceCulture);
            }
        }
        
        public static string DataBaseSync_Remove_Instruction {
            get {
                return ResourceManager.GetString("DataBaseSync_Remove_Instruction", resourceCulture);
            }
        }
        
        public static string DataBaseSync_Remove_Task_DontRemove {
            get {
                return ResourceManager.GetString("DataBaseSync_Remove_Task_DontRemove", resourceCulture);
            }
        }
        
        public static string DataBaseSync_Remove_Task_Remove {
            get {
                return ResourceManager.GetString("DataBaseSync_Remove_Task_Remove", resourceCulture);
            }
        }

        public static string DataCache {
            get {
                return ResourceManager.GetString("DataCache", resourceCulture);
            }
        }
        
        public static string DataCacheInUseDialog_Content00 {
            get {
                return ResourceManager.GetString("DataCacheInUseDialog_Content00", resourceCulture);
            }
        }
        
        public static string DataCacheInUseDialog_Content10 {
            get {
                return ResourceManager.GetString("DataCacheInUseDialog_Content10", resourceCulture);
            }
        }
        
        public static string DataCacheInUseDialog_Main {
            get {
                return ResourceManager.GetString("DataCacheInUseDialog_Main", resourceCulture);
            }
        }

        public static string OrphanDataCacheDialog_Main {
            get {
                return ResourceManager.GetString("OrphanDataCacheDialog_Main", resourceCulture);
            }
        }
        
        public static string OrphanDataCacheDialog_Content00 {
            get {
                return ResourceManager.GetString("OrphanDataCacheDialog_Content00", resourceCulture);
            }
        }
        
        public static string OrphanDataCacheDialog_Content02 {
            get {
                return ResourceManager.GetString("OrphanDataCacheDialog_Content02", resourceCulture);
            }
        }
        
        public static string OrphanDataCacheDialog_Content04 {
            get {
                return ResourceManager.GetString("OrphanDataCacheDialog_Content04", resourceCulture);
            }
        }
        
        public static string OrphanDataCacheDialog_Content10 {
            get {
                return ResourceManager.GetString("OrphanDataCacheDialog_Content10", resourceCulture);
            }
        }
        
        public static string OrphanDataCacheDialog_Content12 {
            get {
                return ResourceManager.GetString("OrphanDataCacheDialog_Content12", resourceCulture);
            }
        }
        
        public static string DataCacheNewLocationNotification {
            get {
                return ResourceManager.GetString("DataCacheNewLocationNotification", resourceCulture);
            }
        }
        
        public static string DataCacheNewLocationNotification_Content0 {
            get {
                return ResourceManager.GetString("DataCacheNewLocationNotification_Content0", resourceCulture);
            }
        }
        
        public static string DataCacheNewLocationNotification_MainInstruction {
            get {
                return ResourceManager.GetString("DataCacheNewLocationNotification_MainInstruction", resourceCulture);
            }
        }
        
        public static string DataCacheP3DWarning {
            get {
                return ResourceManager.GetString("DataCacheP3DWarning", resourceCulture);
            }
        }

        public static string DataCacheSave_NoCacheForUser {
            get {
                return ResourceManager.GetString("DataCacheSave_NoCacheForUser", resourceCulture);
            }
        }
        
        public static string DataCacheSave_Failed {
            get {
                return ResourceManager.GetString("DataCacheSave_Failed", resourceCulture);
            }
        }
        
        public static string DataCacheSave_FailedWithRescueCopy {
            get {
                return ResourceManager.GetString("DataCacheSave_FailedWithRescueCopy", resourceCulture);
            }
        }
        
        public static string DataExport_ExportDataForm_Description {
            get {
                return ResourceManager.GetString("DataExport_ExportDataForm_Description", resourceCulture);
            }
        }
        
        public static string DataExport_ExportDataForm_Header {
            get {
                return ResourceManager.GetString("DataExport_ExportDataForm_Header", resourceCulture);
            }
        }
        
        public static string DataExportError_Description1 {
            get {
                return ResourceManager.GetString("DataExportError_Description1", resourceCulture);
            }
        }
        
        public static string DataExportError_Header {
            get {
                return ResourceManager.GetString("DataExportError_Header", resourceCulture);
            }
        }
        
        public static string DataFilesFilter {
            get {
                return ResourceManager.GetString("DataFilesFilter", resourceCulture);
            }
        }
        
        public static string DataImport_BooleanValueError {
            get {
                return ResourceManager.GetString("DataImport_BooleanValueError", resourceCulture);
            }
        }
        
        public static string DataImport_CSV_FieldError {
            get {
                return ResourceManager.GetString("DataImport_CSV_FieldError", resourceCulture);
            }
        }
        
        public static string DataImport_CSV_InvalidObject {
            get {
                return ResourceManager.GetString("DataImport_CSV_InvalidObject", resourceCulture);
            }
        }
        
        public static string DataImport_CSV_ObjectIdentifyingColumnMissing {
            get {
                return ResourceManager.GetString("DataImport_CSV_ObjectIdentifyingColumnMissing", resourceCulture);
            }
        }
        
        public static string DataImport_ErrorsForm_Column_Description {
            get {
                return ResourceManager.GetString("DataImport_ErrorsForm_Column_Description", resourceCulture);
            }
        }
        
        public static string DataImport_ErrorsForm_Column_Property {
            get {
                return ResourceManager.GetString("DataImport_ErrorsForm_Column_Property", resourceCulture);
            }
        }
        
        public static string DataImport_ErrorsForm_Column_RowIndex {
            get {
                return ResourceManager.GetString("DataImport_ErrorsForm_Column_RowIndex", resourceCulture);
            }
        }
        
        public static string DataImport_ErrorsForm_Column_Worksheet {
            get {
                return ResourceManager.GetString("DataImport_ErrorsForm_Column_Worksheet", resourceCulture);
            }
        }
        
        public static string DataImport_ErrorsForm_Description1_csv {
            get {
                return ResourceManager.GetString("DataImport_ErrorsForm_Description1_csv", resourceCulture);
            }
        }
        
        public static string DataImport_ErrorsForm_Description1_xlsx {
            get {
                return ResourceManager.GetString("DataImport_ErrorsForm_Description1_xlsx", resourceCulture);
            }
        }
        
        public static string DataImport_ErrorsForm_Description2 {
            get {
                return ResourceManager.GetString("DataImport_ErrorsForm_Description2", resourceCulture);
            }
        }
        
        public static string DataImport_ErrorsForm_Details {
            get {
                return ResourceManager.GetString("DataImport_ErrorsForm_Details", resourceCulture);
            }
        }
        
        public static string DataImport_ErrorsForm_Header {
            get {
                return ResourceManager.GetString("DataImport_ErrorsForm_Header", resourceCulture);
            }
        }
        
        public static string DataImport_ErrorsForm_Title {
            get {
                return ResourceManager.GetString("DataImport_ErrorsForm_Title", resourceCulture);
            }
        }
        
        public static string DataImport_Excel_AllWorksheets {
            get {
                return ResourceManager.GetString("DataImport_Excel_AllWorksheets", resourceCulture);
            }
        }
        
        public static string DataImport_Excel_Importing {
            get {
                return ResourceManager.GetString("DataImport_Excel_Importing", resourceCulture);
            }
        }
        
        public static string DataImport_Excel_NoWorksheetSelected {
            get {
                return ResourceManager.GetString("DataImport_Excel_NoWorksheetSelected", resourceCulture);
            }
        }
        
        public static string DataImport_Excel_NoWorksheetSelected_Content0 {
            get {
                return ResourceManager.GetString("DataImport_Excel_NoWorksheetSelected_Content0", resourceCulture);
            }
        }
        
        public static string DataImport_Excel_NoWorksheetSelected_MainInstruction {
            get {
                return ResourceManager.GetString("DataImport_Excel_NoWorksheetSelected_MainInstruction", resourceCulture);
            }
        }
        
        public static string DataImport_Excel_ObjectIdentifyingColumnMissing {
            get {
                return ResourceManager.GetString("DataImport_Excel_ObjectIdentifyingColumnMissing", resourceCulture);
            }
        }
        
        public static string DataImport_Excel_Reading {
            get {
                return ResourceManager.GetString("DataImport_Excel_Reading", resourceCulture);
            }
        }
        
        public static string DataImport_Excel_SelectedWorksheets {
            get {
                return ResourceManager.GetString("DataImport_Excel_SelectedWorksheets", resourceCulture);
            }
        }
        
        public static string DataImport_ImportDataForm_Description {
            get {
                return ResourceManager.GetString("DataImport_ImportDataForm_Description", resourceCulture);
            }
        }
        
        public static string DataImport_ImportDataForm_Header {
            get {
                return ResourceManager.GetString("DataImport_ImportDataForm_Header", resourceCulture);
            }
        }
        
        public static string DataImport_InvalidObject {
            get {
                return ResourceManager.GetString("DataImport_InvalidObject", resourceCulture);
            }
        }
        
        public static string DataImport_NumericValueError {
            get {
                return ResourceManager.GetString("DataImport_NumericValueError", resourceCulture);
            }
        }
        
        public static string DataImport_Worksheet_CellError {
            get {
                return ResourceManager.GetString("DataImport_Worksheet_CellError", resourceCulture);
            }
        }
        
        public static string DataImport_Worksheet_Error {
            get {
                return ResourceManager.GetString("DataImport_Worksheet_Error", resourceCulture);
            }
        }
        
        public static string DataImport_Worksheet_InvalidObject {
            get {
                return ResourceManager.GetString("DataImport_Worksheet_InvalidObject", resourceCulture);
            }
        }
        
        public static string DataImportError_Description1 {
            get {
                return ResourceManager.GetString("DataImportError_Description1", resourceCulture);
            }
        }
        
        public static string DataImportError_Header {
            get {
                return ResourceManager.GetString("DataImportError_Header", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap DataManager {
            get {
                object obj = ResourceManager.GetObject("DataManager", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DataManagerConfigText {
            get {
                return ResourceManager.GetString("DataManagerConfigText", resourceCulture);
            }
        }
        
        public static string Datasets_Colon {
            get {
                return ResourceManager.GetString("Datasets_Colon", resourceCulture);
            }
        }
        
        public static string DataSourceFileEmpty {
            get {
                return ResourceManager.GetString("DataSourceFileEmpty", resourceCulture);
            }
        }
        
        public static string DataSourceFileInvalid {
            get {
                return ResourceManager.GetString("DataSourceFileInvalid", resourceCulture);
            }
        }
        
        public static string DataSourcePage_Browse {
            get {
                return ResourceManager.GetString("DataSourcePage_Browse", resourceCulture);
            }
        }
        
        public static string DataSourcePage_DataSource {
            get {
                return ResourceManager.GetString("DataSourcePage_DataSource", resourceCulture);
            }
        }
        
        public static string DataSourcePage_DataSourceType {
            get {
                return ResourceManager.GetString("DataSourcePage_DataSourceType", resourceCulture);
            }
        }
        
        public static string DataSourcePage_Description {
            get {
                return ResourceManager.GetString("DataSourcePage_Description", resourceCulture);
            }
        }
        
        public static string DataSourcePage_Edit {
            get {
                return ResourceManager.GetString("DataSourcePage_Edit", resourceCulture);
            }
        }
        
        public static string DataSourcePage_Error_NoSelectionList {
            get {
                return ResourceManager.GetString("DataSourcePage_Error_NoSelectionList", resourceCulture);
            }
        }
        
        public static string DataSourcePage_Error_NoSoure {
            get {
                return ResourceManager.GetString("DataSourcePage_Error_NoSoure", resourceCulture);
            }
        }
        
        public static string DataSourcePage_Error_SourceNotConfigured {
            get {
                return ResourceManager.GetString("DataSourcePage_Error_SourceNotConfigured", resourceCulture);
            }
        }
        
        public static string DataSourcePage_ExternalDataSourceSQLite {
            get {
                return ResourceManager.GetString("DataSourcePage_ExternalDataSourceSQLite", resourceCulture);
            }
        }
        
        public static string DataSourcePage_ExternalDataSourceUdl {
            get {
                return ResourceManager.GetString("DataSourcePage_ExternalDataSourceUdl", resourceCulture);
            }
        }
        
        public static string DataSourcePage_HeaderLine {
            get {
                return ResourceManager.GetString("DataSourcePage_HeaderLine", resourceCulture);
            }
        }
        
        public static string DataSourcePage_HeaderLine_False {
            get {
                return ResourceManager.GetString("DataSourcePage_HeaderLine_False", resourceCulture);
            }
        }
        
        public static string DataSourcePage_HeaderLine_True {
            get {
                return ResourceManager.GetString("DataSourcePage_HeaderLine_True", resourceCulture);
            }
        }
        
        public static string DataSourcePage_Multiple {
            get {
                return ResourceManager.GetString("DataSourcePage_Multiple", resourceCulture);
            }
        }
        
        public static string DataSourcePage_Multiple_Tooltip {
            get {
                return ResourceManager.GetString("DataSourcePage_Multiple_Tooltip", resourceCulture);
            }
        }
        
        public static string DataSourcePage_New {
            get {
                return ResourceManager.GetString("DataSourcePage_New", resourceCulture);
            }
        }
    }
}
