namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string Msg_QueryTableNoData_Content1 {
            get {
                return ResourceManager.GetString("Msg_QueryTableNoData_Content1", resourceCulture);
            }
        }
        
        public static string Msg_QueryTableNoData_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_QueryTableNoData_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_ReadOnly_FileOpen_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_ReadOnly_FileOpen_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_ReadOnly_FileOpen_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_ReadOnly_FileOpen_Content0_Line1", resourceCulture);
            }
        }
        
        public static string Msg_ReadOnly_FileOpen_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ReadOnly_FileOpen_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_RelationshipAlreadyExists {
            get {
                return ResourceManager.GetString("Msg_RelationshipAlreadyExists", resourceCulture);
            }
        }
        
        public static string Msg_RelationshipDeleteConfirmation_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_RelationshipDeleteConfirmation_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_RelationshipDeleteConfirmation_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_RelationshipDeleteConfirmation_Content0_Line1", resourceCulture);
            }
        }
        
        public static string Msg_RelationshipDeleteConfirmation_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_RelationshipDeleteConfirmation_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_RemoveFail_DrawingReadOnly {
            get {
                return ResourceManager.GetString("Msg_RemoveFail_DrawingReadOnly", resourceCulture);
            }
        }
        
        public static string Msg_RemoveFail_FileReadOnly {
            get {
                return ResourceManager.GetString("Msg_RemoveFail_FileReadOnly", resourceCulture);
            }
        }
        
        public static string Msg_RepConfigDeleteConfirmation_Content0 {
            get {
                return ResourceManager.GetString("Msg_RepConfigDeleteConfirmation_Content0", resourceCulture);
            }
        }
        
        public static string Msg_RepConfigDeleteConfirmation_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_RepConfigDeleteConfirmation_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_ReplaceComplete_Content0 {
            get {
                return ResourceManager.GetString("Msg_ReplaceComplete_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ReplaceComplete_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ReplaceComplete_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_ReplaceFailed_Position {
            get {
                return ResourceManager.GetString("Msg_ReplaceFailed_Position", resourceCulture);
            }
        }
        
        public static string Msg_ReplaceFailed_SymbolNotExist {
            get {
                return ResourceManager.GetString("Msg_ReplaceFailed_SymbolNotExist", resourceCulture);
            }
        }

        public static string Msg_ReportDataEdit_IsRelatedProperty_Content0 {
            get {
                return ResourceManager.GetString("Msg_ReportDataEdit_IsRelatedProperty_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ReportDataEdit_IsRelatedProperty_Content1 {
            get {
                return ResourceManager.GetString("Msg_ReportDataEdit_IsRelatedProperty_Content1", resourceCulture);
            }
        }
        
        public static string Msg_ReportDataEdit_IsRelatedProperty_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ReportDataEdit_IsRelatedProperty_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_ReportDataEdit_PropertyCannotBeEdited_Content0 {
            get {
                return ResourceManager.GetString("Msg_ReportDataEdit_PropertyCannotBeEdited_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ReportDataEdit_PropertyCannotBeEdited_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ReportDataEdit_PropertyCannotBeEdited_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_ReportDataEdit_PropertyIsntAPropertyOfClass_Content0 {
            get {
                return ResourceManager.GetString("Msg_ReportDataEdit_PropertyIsntAPropertyOfClass_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ReportDataEdit_PropertyIsntAPropertyOfClass_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ReportDataEdit_PropertyIsntAPropertyOfClass_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_ReportDataEdit_PropertyIsReadOnly_Content0 {
            get {
                return ResourceManager.GetString("Msg_ReportDataEdit_PropertyIsReadOnly_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ReportDataEdit_PropertyIsReadOnly_Content1 {
            get {
                return ResourceManager.GetString("Msg_ReportDataEdit_PropertyIsReadOnly_Content1", resourceCulture);
            }
        }
        
        public static string Msg_ReportDataEdit_PropertyIsReadOnly_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ReportDataEdit_PropertyIsReadOnly_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_ReportDataEdit_PropertyNotValid_Content0 {
            get {
                return ResourceManager.GetString("Msg_ReportDataEdit_PropertyNotValid_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ReportDataEdit_PropertyNotValid_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ReportDataEdit_PropertyNotValid_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_RequiredRevisionFieldEmpty_Content0 {
            get {
                return ResourceManager.GetString("Msg_RequiredRevisionFieldEmpty_Content0", resourceCulture);
            }
        }
        
        public static string Msg_RequiredRevisionFieldEmpty_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_RequiredRevisionFieldEmpty_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_RestartNeeded_Content {
            get {
                return ResourceManager.GetString("Msg_RestartNeeded_Content", resourceCulture);
            }
        }
        
        public static string Msg_RestartNeeded_Main {
            get {
                return ResourceManager.GetString("Msg_RestartNeeded_Main", resourceCulture);
            }
        }
        
        public static string RestartNeeded_Description1 {
            get {
                return ResourceManager.GetString("RestartNeeded_Description1", resourceCulture);
            }
        }
        
        public static string RestartNeeded_Description2 {
            get {
                return ResourceManager.GetString("RestartNeeded_Description2", resourceCulture);
            }
        }
        
        public static string Msg_ReturnBorrowedLicenseSucceeded {
            get {
                return ResourceManager.GetString("Msg_ReturnBorrowedLicenseSucceeded", resourceCulture);
            }
        }
        
        public static string Msg_RevisionAlreadyExists_Content0 {
            get {
                return ResourceManager.GetString("Msg_RevisionAlreadyExists_Content0", resourceCulture);
            }
        }
        
        public static string Msg_RevisionAlreadyExists_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_RevisionAlreadyExists_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_SameVersionRevision_Content0 {
            get {
                return ResourceManager.GetString("Msg_SameVersionRevision_Content0", resourceCulture);
            }
        }
        
        public static string Msg_SameVersionRevision_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_SameVersionRevision_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_SaveModifiedRepConfig_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_SaveModifiedRepConfig_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_SaveModifiedRepConfig_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_SaveModifiedRepConfig_Content0_Line1", resourceCulture);
            }
        }
        
        public static string Msg_SaveModifiedRepConfig_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_SaveModifiedRepConfig_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_SyncConfigZipNotWritable {
            get {
                return ResourceManager.GetString("Msg_SyncConfigZipNotWritable", resourceCulture);
            }
        }
        
        public static string Msg_SavePermissionRequired {
            get {
                return ResourceManager.GetString("Msg_SavePermissionRequired", resourceCulture);
            }
        }
        
        public static string Msg_SaveReportLayout_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_SaveReportLayout_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_SaveReportLayout_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_SaveReportLayout_Content0_Line1", resourceCulture);
            }
        }
        
        public static string Msg_SaveReportLayout_Content1 {
            get {
                return ResourceManager.GetString("Msg_SaveReportLayout_Content1", resourceCulture);
            }
        }
        
        public static string Msg_SaveReportLayout_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_SaveReportLayout_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_SelectDrawings {
            get {
                return ResourceManager.GetString("Msg_SelectDrawings", resourceCulture);
            }
        }
        
        public static string Msg_SelectedAnnoNotAvilable {
            get {
                return ResourceManager.GetString("Msg_SelectedAnnoNotAvilable", resourceCulture);
            }
        }

        public static string Msg_SelectSLINE {
            get {
                return ResourceManager.GetString("Msg_SelectSLINE", resourceCulture);
            }
        }
        
        public static string Msg_SelectTrueView_Content0 {
            get {
                return ResourceManager.GetString("Msg_SelectTrueView_Content0", resourceCulture);
            }
        }
        
        public static string Msg_SelectTrueView_Content1 {
            get {
                return ResourceManager.GetString("Msg_SelectTrueView_Content1", resourceCulture);
            }
        }
        
        public static string Msg_SelectTrueView_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_SelectTrueView_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_SelectVersionsRevisions_Content0 {
            get {
                return ResourceManager.GetString("Msg_SelectVersionsRevisions_Content0", resourceCulture);
            }
        }
        
        public static string Msg_SelectVersionsRevisions_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_SelectVersionsRevisions_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_SerialNumberAlreadyExported_Content0 {
            get {
                return ResourceManager.GetString("Msg_SerialNumberAlreadyExported_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ServerConnectionError_Content0 {
            get {
                return ResourceManager.GetString("Msg_ServerConnectionError_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ServerNotAvailable {
            get {
                return ResourceManager.GetString("Msg_ServerNotAvailable", resourceCulture);
            }
        }

        public static string Msg_ServerNotAvailable_Content0 {
            get {
                return ResourceManager.GetString("Msg_ServerNotAvailable_Content0", resourceCulture);
            }
        }
        
        public static string Msg_SetupFileNotFound {
            get {
                return ResourceManager.GetString("Msg_SetupFileNotFound", resourceCulture);
            }
        }
        
        public static string Msg_SignalLineGroupCannotBePlaced {
            get {
                return ResourceManager.GetString("Msg_SignalLineGroupCannotBePlaced", resourceCulture);
            }
        }
        
        public static string Msg_SizeEmpty {
            get {
                return ResourceManager.GetString("Msg_SizeEmpty", resourceCulture);
            }
        }
        
        public static string Msg_SizeProp_PipeLineGroup_notDefined {
            get {
                return ResourceManager.GetString("Msg_SizeProp_PipeLineGroup_notDefined", resourceCulture);
            }
        }
        
        public static string Msg_SizeRecordId_ValueUnavailable {
            get {
                return ResourceManager.GetString("Msg_SizeRecordId_ValueUnavailable", resourceCulture);
            }
        }
        
        public static string Msg_SL_CopySucceeded_Content {
            get {
                return ResourceManager.GetString("Msg_SL_CopySucceeded_Content", resourceCulture);
            }
        }
        
        public static string Msg_SL_CopySucceeded_MainInsruction {
            get {
                return ResourceManager.GetString("Msg_SL_CopySucceeded_MainInsruction", resourceCulture);
            }
        }
        
        public static string Msg_SL_EmptyName {
            get {
                return ResourceManager.GetString("Msg_SL_EmptyName", resourceCulture);
            }
        }
        
        public static string Msg_SL_ExcelInvalidColumnCount {
            get {
                return ResourceManager.GetString("Msg_SL_ExcelInvalidColumnCount", resourceCulture);
            }
        }
        
        public static string Msg_SL_FailedToExportValues {
            get {
                return ResourceManager.GetString("Msg_SL_FailedToExportValues", resourceCulture);
            }
        }
        
        public static string Msg_SL_FailedToImportValues {
            get {
                return ResourceManager.GetString("Msg_SL_FailedToImportValues", resourceCulture);
            }
        }
        
        public static string Msg_SL_InvalidCharactersInName {
            get {
                return ResourceManager.GetString("Msg_SL_InvalidCharactersInName", resourceCulture);
            }
        }
        
        public static string Msg_SL_InvalidExcelFile {
            get {
                return ResourceManager.GetString("Msg_SL_InvalidExcelFile", resourceCulture);
            }
        }
        
        public static string Msg_SL_NameAlreadyUsed {
            get {
                return ResourceManager.GetString("Msg_SL_NameAlreadyUsed", resourceCulture);
            }
        }
        
        public static string Msg_SL_NoValuesToImport {
            get {
                return ResourceManager.GetString("Msg_SL_NoValuesToImport", resourceCulture);
            }
        }
        
        public static string Msg_SL_PipeSpecCopySucceeded_Content {
            get {
                return ResourceManager.GetString("Msg_SL_PipeSpecCopySucceeded_Content", resourceCulture);
            }
        }
        
        public static string Msg_SL_PipeSpecCopySucceeded_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_SL_PipeSpecCopySucceeded_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_SLCsvSeparatorNotSpecified {
            get {
                return ResourceManager.GetString("Msg_SLCsvSeparatorNotSpecified", resourceCulture);
            }
        }
        
        public static string Msg_SmallDeviationWarning {
            get {
                return ResourceManager.GetString("Msg_SmallDeviationWarning", resourceCulture);
            }
        }
        
        public static string Msg_SmallDeviationWarning_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_SmallDeviationWarning_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_SNAlreadyExported {
            get {
                return ResourceManager.GetString("Msg_SNAlreadyExported", resourceCulture);
            }
        }
        
        public static string Msg_SortLevelsIncomplete {
            get {
                return ResourceManager.GetString("Msg_SortLevelsIncomplete", resourceCulture);
            }
        }
        
        public static string Msg_SpecEmpty {
            get {
                return ResourceManager.GetString("Msg_SpecEmpty", resourceCulture);
            }
        }
        
        public static string Msg_SpecFile_NotFound {
            get {
                return ResourceManager.GetString("Msg_SpecFile_NotFound", resourceCulture);
            }
        }
        
        public static string Msg_SpecFileNotFound {
            get {
                return ResourceManager.GetString("Msg_SpecFileNotFound", resourceCulture);
            }
        }
        
        public static string Msg_SpecForPipeLineGroup_UndefinedinConfig {
            get {
                return ResourceManager.GetString("Msg_SpecForPipeLineGroup_UndefinedinConfig", resourceCulture);
            }
        }
        
        public static string Msg_SpecifyFirstCorner {
            get {
                return ResourceManager.GetString("Msg_SpecifyFirstCorner", resourceCulture);
            }
        }
        
        public static string Msg_SpecPropertyEmpty {
            get {
                return ResourceManager.GetString("Msg_SpecPropertyEmpty", resourceCulture);
            }
        }
        
        public static string Msg_SpecPropertyEmpty_Content0 {
            get {
                return ResourceManager.GetString("Msg_SpecPropertyEmpty_Content0", resourceCulture);
            }
        }
        
        public static string Msg_SpecPropertyEmpty_Details {
            get {
                return ResourceManager.GetString("Msg_SpecPropertyEmpty_Details", resourceCulture);
            }
        }
        
        public static string Msg_SpecPropertyEmpty_Title {
            get {
                return ResourceManager.GetString("Msg_SpecPropertyEmpty_Title", resourceCulture);
            }
        }

        public static string Msg_StartFindFromBegining_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_StartFindFromBegining_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_StartFindFromBegining_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_StartFindFromBegining_Content0_Line1", resourceCulture);
            }
        }
        
        public static string Msg_StartFindFromBegining_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_StartFindFromBegining_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_SymbolNotFoundInProject {
            get {
                return ResourceManager.GetString("Msg_SymbolNotFoundInProject", resourceCulture);
            }
        }
        
        public static string Msg_SymbolNotFoundInTheProject {
            get {
                return ResourceManager.GetString("Msg_SymbolNotFoundInTheProject", resourceCulture);
            }
        }
        
        public static string Msg_Symbols_FailedToExport {
            get {
                return ResourceManager.GetString("Msg_Symbols_FailedToExport", resourceCulture);
            }
        }
        
        public static string Msg_Symbols_FailedToImport {
            get {
                return ResourceManager.GetString("Msg_Symbols_FailedToImport", resourceCulture);
            }
        }
        
        public static string Msg_Symbols_NoSymbolsToExport_Content {
            get {
                return ResourceManager.GetString("Msg_Symbols_NoSymbolsToExport_Content", resourceCulture);
            }
        }
        
        public static string Msg_Symbols_NoSymbolsToExport_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_Symbols_NoSymbolsToExport_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_SyncCheck_ReallyCancel_Content0 {
            get {
                return ResourceManager.GetString("Msg_SyncCheck_ReallyCancel_Content0", resourceCulture);
            }
        }
        
        public static string Msg_SyncCheck_ReallyCancel_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_SyncCheck_ReallyCancel_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_SyncConfigDeleteConfirmation_Content0 {
            get {
                return ResourceManager.GetString("Msg_SyncConfigDeleteConfirmation_Content0", resourceCulture);
            }
        }
        
        public static string Msg_SyncConfigDeleteConfirmation_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_SyncConfigDeleteConfirmation_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_SyncSuccess_Content0 {
            get {
                return ResourceManager.GetString("Msg_SyncSuccess_Content0", resourceCulture);
            }
        }
        
        public static string Msg_SyntaxError {
            get {
                return ResourceManager.GetString("Msg_SyntaxError", resourceCulture);
            }
        }
        
        public static string Msg_TableNotInDB {
            get {
                return ResourceManager.GetString("Msg_TableNotInDB", resourceCulture);
            }
        }

        public static string Msg_Tag_FailedToLoadP3DTagFormats_Content0 {
            get {
                return ResourceManager.GetString("Msg_Tag_FailedToLoadP3DTagFormats_Content0", resourceCulture);
            }
        }
        
        public static string Msg_Tag_FailedToLoadP3DTagFormats_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_Tag_FailedToLoadP3DTagFormats_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_Tag_IncompletePIDTagFormatsFile_Content0 {
            get {
                return ResourceManager.GetString("Msg_Tag_IncompletePIDTagFormatsFile_Content0", resourceCulture);
            }
        }
        
        public static string Msg_Tag_IncompletePIDTagFormatsFile_Content1_Line0 {
            get {
                return ResourceManager.GetString("Msg_Tag_IncompletePIDTagFormatsFile_Content1_Line0", resourceCulture);
            }
        }
        
        public static string Msg_Tag_IncompletePIDTagFormatsFile_Content1_Line1 {
            get {
                return ResourceManager.GetString("Msg_Tag_IncompletePIDTagFormatsFile_Content1_Line1", resourceCulture);
            }
        }
        
        public static string Msg_Tag_IncompletePIDTagFormatsFile_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_Tag_IncompletePIDTagFormatsFile_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_Tag_InvalidPIDFormatsFile_Content0 {
            get {
                return ResourceManager.GetString("Msg_Tag_InvalidPIDFormatsFile_Content0", resourceCulture);
            }
        }
        
        public static string Msg_Tag_InvalidPIDFormatsFile_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_Tag_InvalidPIDFormatsFile_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_Tag_InvalidPIDTagFormatsFile_Content0 {
            get {
                return ResourceManager.GetString("Msg_Tag_InvalidPIDTagFormatsFile_Content0", resourceCulture);
            }
        }
        
        public static string Msg_Tag_InvalidPIDTagFormatsFile_Content1_Line0 {
            get {
                return ResourceManager.GetString("Msg_Tag_InvalidPIDTagFormatsFile_Content1_Line0", resourceCulture);
            }
        }
        
        public static string Msg_Tag_InvalidPIDTagFormatsFile_Content1_Line1 {
            get {
                return ResourceManager.GetString("Msg_Tag_InvalidPIDTagFormatsFile_Content1_Line1", resourceCulture);
            }
        }
        
        public static string Msg_Tag_MissingPIDFormatsFile_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_Tag_MissingPIDFormatsFile_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_Tag_MissingPIDTagFormatsFile_Content0 {
            get {
                return ResourceManager.GetString("Msg_Tag_MissingPIDTagFormatsFile_Content0", resourceCulture);
            }
        }
        
        public static string Msg_Tag_MissingPIDTagFormatsFile_Content1_Line0 {
            get {
                return ResourceManager.GetString("Msg_Tag_MissingPIDTagFormatsFile_Content1_Line0", resourceCulture);
            }
        }
        
        public static string Msg_Tag_MissingPIDTagFormatsFile_Content1_Line1 {
            get {
                return ResourceManager.GetString("Msg_Tag_MissingPIDTagFormatsFile_Content1_Line1", resourceCulture);
            }
        }
        
        public static string Msg_Tag_MissingTagFormatsFile_Content0 {
            get {
                return ResourceManager.GetString("Msg_Tag_MissingTagFormatsFile_Content0", resourceCulture);
            }
        }
        
        public static string Msg_TagExport_ExportPIDTagAndSymbolDefinitionSuccessful_Content0 {
            get {
                return ResourceManager.GetString("Msg_TagExport_ExportPIDTagAndSymbolDefinitionSuccessful_Content0", resourceCulture);
            }
        }
        
        public static string Msg_TagExport_FailedToExportPIDTags {
            get {
                return ResourceManager.GetString("Msg_TagExport_FailedToExportPIDTags", resourceCulture);
            }
        }
        
        public static string Msg_TagExport_NoActiveProject {
            get {
                return ResourceManager.GetString("Msg_TagExport_NoActiveProject", resourceCulture);
            }
        }
        
        public static string Msg_TagExport_NoPIDProjectPart {
            get {
                return ResourceManager.GetString("Msg_TagExport_NoPIDProjectPart", resourceCulture);
            }
        }
        
        public static string Msg_TagExport_PIDTagExportSuccessful_Content0 {
            get {
                return ResourceManager.GetString("Msg_TagExport_PIDTagExportSuccessful_Content0", resourceCulture);
            }
        }
        
        public static string Msg_TagExport_PIDTagExportSuccessful_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_TagExport_PIDTagExportSuccessful_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_TagExport_PrjSymbolStylesNotAccessible {
            get {
                return ResourceManager.GetString("Msg_TagExport_PrjSymbolStylesNotAccessible", resourceCulture);
            }
        }

        public static string Msg_TagNotAcceptableForPipeLineGroup {
            get {
                return ResourceManager.GetString("Msg_TagNotAcceptableForPipeLineGroup", resourceCulture);
            }
        }
        
        public static string Msg_TagNotUnique {
            get {
                return ResourceManager.GetString("Msg_TagNotUnique", resourceCulture);
            }
        }
        
        public static string Msg_TagNotUnique_Content0 {
            get {
                return ResourceManager.GetString("Msg_TagNotUnique_Content0", resourceCulture);
            }
        }
        
        public static string Msg_TagNotUnique_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_TagNotUnique_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_TargetSameAsTemplate_Content0 {
            get {
                return ResourceManager.GetString("Msg_TargetSameAsTemplate_Content0", resourceCulture);
            }
        }
        
        public static string Msg_TargetSameAsTemplate_Content1 {
            get {
                return ResourceManager.GetString("Msg_TargetSameAsTemplate_Content1", resourceCulture);
            }
        }
        
        public static string Msg_TargetSameAsTemplate_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_TargetSameAsTemplate_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_TemplateInTargetList_Content0 {
            get {
                return ResourceManager.GetString("Msg_TemplateInTargetList_Content0", resourceCulture);
            }
        }
        
        public static string Msg_TemplateInTargetList_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_TemplateInTargetList_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_UnfreezeBeforeResettingColumnOrder_Content0 {
            get {
                return ResourceManager.GetString("Msg_UnfreezeBeforeResettingColumnOrder_Content0", resourceCulture);
            }
        }
        
        public static string Msg_UnfreezeBeforeResettingColumnOrder_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_UnfreezeBeforeResettingColumnOrder_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_UnknownCommandLineArgument {
            get {
                return ResourceManager.GetString("Msg_UnknownCommandLineArgument", resourceCulture);
            }
        }
        
        public static string Msg_UnlinkAllLinkedLineAnno {
            get {
                return ResourceManager.GetString("Msg_UnlinkAllLinkedLineAnno", resourceCulture);
            }
        }
        
        public static string Msg_UnsavedData_Content0 {
            get {
                return ResourceManager.GetString("Msg_UnsavedData_Content0", resourceCulture);
            }
        }
        
        public static string Msg_UnsavedData_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_UnsavedData_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_UnsupportedLinkVersion {
            get {
                return ResourceManager.GetString("Msg_UnsupportedLinkVersion", resourceCulture);
            }
        }

        public static string Msg_UnsupportedVersion {
            get {
                return ResourceManager.GetString("Msg_UnsupportedVersion", resourceCulture);
            }
        }
        
        public static string Msg_UpdateCalculatedPropertyMoreInfo {
            get {
                return ResourceManager.GetString("Msg_UpdateCalculatedPropertyMoreInfo", resourceCulture);
            }
        }
        
        public static string Msg_UsingDefaultFlangeSymbol {
            get {
                return ResourceManager.GetString("Msg_UsingDefaultFlangeSymbol", resourceCulture);
            }
        }
        
        public static string Msg_VersionAlreadyExists_Content0 {
            get {
                return ResourceManager.GetString("Msg_VersionAlreadyExists_Content0", resourceCulture);
            }
        }
        
        public static string Msg_VersionAlreadyExists_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_VersionAlreadyExists_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_WorkHistoryAddFail_DrawingReadOnly {
            get {
                return ResourceManager.GetString("Msg_WorkHistoryAddFail_DrawingReadOnly", resourceCulture);
            }
        }
        
        public static string Msg_ZoomCorrespondingObject_NoConfiguration_Content0 {
            get {
                return ResourceManager.GetString("Msg_ZoomCorrespondingObject_NoConfiguration_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ZoomCorrespondingObject_NoConfiguration_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ZoomCorrespondingObject_NoConfiguration_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_ZoomOntoP3DObject_NoActiveConfigurationForClass_Content0 {
            get {
                return ResourceManager.GetString("Msg_ZoomOntoP3DObject_NoActiveConfigurationForClass_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ZoomOntoP3DObject_NoActiveConfigurationForClass_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ZoomOntoP3DObject_NoActiveConfigurationForClass_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_ZoomOntoPIDObject_NoActiveConfigurationForClass_Content0 {
            get {
                return ResourceManager.GetString("Msg_ZoomOntoPIDObject_NoActiveConfigurationForClass_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ZoomOntoPIDObject_NoActiveConfigurationForClass_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ZoomOntoPIDObject_NoActiveConfigurationForClass_MainInstruction", resourceCulture);
            }
        }
        
        public static string MsgEd_TagExport_FailedToExportPIDTags {
            get {
                return ResourceManager.GetString("MsgEd_TagExport_FailedToExportPIDTags", resourceCulture);
            }
        }

        public static global::System.Drawing.Bitmap MultiAcquiringMode_Icon_16x16 {
            get {
                object obj = ResourceManager.GetObject("MultiAcquiringMode_Icon_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap MultiCopyImage12x12 {
            get {
                object obj = ResourceManager.GetObject("MultiCopyImage12x12", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string MultipleRelationshipsForRemove_Description {
            get {
                return ResourceManager.GetString("MultipleRelationshipsForRemove_Description", resourceCulture);
            }
        }
        
        public static string MultipleRelationshipsForRemove_Group {
            get {
                return ResourceManager.GetString("MultipleRelationshipsForRemove_Group", resourceCulture);
            }
        }
    }
}
