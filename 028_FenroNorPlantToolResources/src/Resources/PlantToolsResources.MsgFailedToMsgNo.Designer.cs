namespace FenroNor.PlantToolResources.Resources {

    public partial class PlantToolsResources {
        
        public static string Msg_FailedToRetrievePortEndType {
            get {
                return ResourceManager.GetString("Msg_FailedToRetrievePortEndType", resourceCulture);
            }
        }
        
        public static string Msg_FailedToReturnBorrowedLicenseWithDetails {
            get {
                return ResourceManager.GetString("Msg_FailedToReturnBorrowedLicenseWithDetails", resourceCulture);
            }
        }
        
        public static string Msg_FailedToSaveCategories {
            get {
                return ResourceManager.GetString("Msg_FailedToSaveCategories", resourceCulture);
            }
        }
        
        public static string Msg_FailedToSaveChangesToACPDb {
            get {
                return ResourceManager.GetString("Msg_FailedToSaveChangesToACPDb", resourceCulture);
            }
        }
        
        public static string Msg_FailedToSaveImage {
            get {
                return ResourceManager.GetString("Msg_FailedToSaveImage", resourceCulture);
            }
        }
        
        public static string Msg_FailedToSavePaletteState {
            get {
                return ResourceManager.GetString("Msg_FailedToSavePaletteState", resourceCulture);
            }
        }
        
        public static string Msg_FailedToSetDrawingPropertyValue {
            get {
                return ResourceManager.GetString("Msg_FailedToSetDrawingPropertyValue", resourceCulture);
            }
        }
        
        public static string Msg_FailedToSyncSymbol_InvalidBlockName {
            get {
                return ResourceManager.GetString("Msg_FailedToSyncSymbol_InvalidBlockName", resourceCulture);
            }
        }
        
        public static string Msg_FailedToTransferPropertiesToPlacedObj {
            get {
                return ResourceManager.GetString("Msg_FailedToTransferPropertiesToPlacedObj", resourceCulture);
            }
        }
        
        public static string Msg_FailedToUpdateCalculatedProperty {
            get {
                return ResourceManager.GetString("Msg_FailedToUpdateCalculatedProperty", resourceCulture);
            }
        }
        
        public static string Msg_FailedToWriteCoordinates {
            get {
                return ResourceManager.GetString("Msg_FailedToWriteCoordinates", resourceCulture);
            }
        }
        
        public static string Msg_FileAlreadyExists_Overwrite_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_FileAlreadyExists_Overwrite_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_FileAlreadyExists_Overwrite_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_FileAlreadyExists_Overwrite_Content0_Line1", resourceCulture);
            }
        }
        
        public static string Msg_FileAlreadyExists_Overwrite_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_FileAlreadyExists_Overwrite_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_FileCannotBeDeleted {
            get {
                return ResourceManager.GetString("Msg_FileCannotBeDeleted", resourceCulture);
            }
        }
        
        public static string Msg_FileInUse {
            get {
                return ResourceManager.GetString("Msg_FileInUse", resourceCulture);
            }
        }
        
        public static string Msg_FileNotFound {
            get {
                return ResourceManager.GetString("Msg_FileNotFound", resourceCulture);
            }
        }
        
        public static string Msg_FileNotFound_Content0 {
            get {
                return ResourceManager.GetString("Msg_FileNotFound_Content0", resourceCulture);
            }
        }
        
        public static string Msg_FileNotFound_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_FileNotFound_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_FindFail_Content0 {
            get {
                return ResourceManager.GetString("Msg_FindFail_Content0", resourceCulture);
            }
        }
        
        public static string Msg_FindFail_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_FindFail_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_FolderAlreadyExist {
            get {
                return ResourceManager.GetString("Msg_FolderAlreadyExist", resourceCulture);
            }
        }
        
        public static string Msg_FolderCannotBeDeleted {
            get {
                return ResourceManager.GetString("Msg_FolderCannotBeDeleted", resourceCulture);
            }
        }
        
        public static string MSG_ImportComplete {
            get {
                return ResourceManager.GetString("MSG_ImportComplete", resourceCulture);
            }
        }
        
        public static string MSG_Importing {
            get {
                return ResourceManager.GetString("MSG_Importing", resourceCulture);
            }
        }
        
        public static string Msg_ImportSucceeded_ClassesProperties_Content {
            get {
                return ResourceManager.GetString("Msg_ImportSucceeded_ClassesProperties_Content", resourceCulture);
            }
        }
        
        public static string Msg_ImportSucceeded_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ImportSucceeded_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_ImportSucceeded_SelectionLists_Content {
            get {
                return ResourceManager.GetString("Msg_ImportSucceeded_SelectionLists_Content", resourceCulture);
            }
        }
        
        public static string Msg_ImportSucceeded_SymbolProperties_Content {
            get {
                return ResourceManager.GetString("Msg_ImportSucceeded_SymbolProperties_Content", resourceCulture);
            }
        }
        
        public static string Msg_IncompatibleColumns_Content0 {
            get {
                return ResourceManager.GetString("Msg_IncompatibleColumns_Content0", resourceCulture);
            }
        }
        
        public static string Msg_IncompatibleColumns_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_IncompatibleColumns_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_InconsistentQueryItems_Content0 {
            get {
                return ResourceManager.GetString("Msg_InconsistentQueryItems_Content0", resourceCulture);
            }
        }
        
        public static string Msg_InconsistentQueryItems_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_InconsistentQueryItems_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_InconsistentQueryItems_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_InconsistentQueryItems_Content0_Line1", resourceCulture);
            }
        }
        
        public static string Msg_InconsistentQueryItems_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_InconsistentQueryItems_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_IniFileHasNoSection {
            get {
                return ResourceManager.GetString("Msg_IniFileHasNoSection", resourceCulture);
            }
        }
        
        public static string Msg_IniParameterNotFound {
            get {
                return ResourceManager.GetString("Msg_IniParameterNotFound", resourceCulture);
            }
        }
        
        public static string Msg_IniSectionNotFound {
            get {
                return ResourceManager.GetString("Msg_IniSectionNotFound", resourceCulture);
            }
        }
        
        public static string Msg_InlineAssetToPipeRunComponent_Content0 {
            get {
                return ResourceManager.GetString("Msg_InlineAssetToPipeRunComponent_Content0", resourceCulture);
            }
        }
        
        public static string Msg_InlineAssetToPipeRunComponent_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_InlineAssetToPipeRunComponent_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_Insertedannotations {
            get {
                return ResourceManager.GetString("Msg_Insertedannotations", resourceCulture);
            }
        }
        
        public static string Msg_InvalidActivationFile {
            get {
                return ResourceManager.GetString("Msg_InvalidActivationFile", resourceCulture);
            }
        }
        
        public static string Msg_InvalidArgument {
            get {
                return ResourceManager.GetString("Msg_InvalidArgument", resourceCulture);
            }
        }
        
        public static string Msg_InvalidCategoryName {
            get {
                return ResourceManager.GetString("Msg_InvalidCategoryName", resourceCulture);
            }
        }
        
        public static string Msg_InvalidCategoryName_Duplicate {
            get {
                return ResourceManager.GetString("Msg_InvalidCategoryName_Duplicate", resourceCulture);
            }
        }
        
        public static string Msg_InvalidCharacter {
            get {
                return ResourceManager.GetString("Msg_InvalidCharacter", resourceCulture);
            }
        }
        
        public static string Msg_InvalidCharacters {
            get {
                return ResourceManager.GetString("Msg_InvalidCharacters", resourceCulture);
            }
        }
        
        public static string Msg_InvalidCommandLineArgument {
            get {
                return ResourceManager.GetString("Msg_InvalidCommandLineArgument", resourceCulture);
            }
        }
        
        public static string Msg_InvalidCommandLineArgument_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_InvalidCommandLineArgument_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_InvalidCommandLineArgument_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_InvalidCommandLineArgument_Content0_Line1", resourceCulture);
            }
        }
        
        public static string Msg_InvalidCommandLineArgument_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_InvalidCommandLineArgument_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_InvalidConfigFile {
            get {
                return ResourceManager.GetString("Msg_InvalidConfigFile", resourceCulture);
            }
        }
        
        public static string Msg_InvalidCustomPath_Content0 {
            get {
                return ResourceManager.GetString("Msg_InvalidCustomPath_Content0", resourceCulture);
            }
        }
        
        public static string Msg_InvalidCustomPath_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_InvalidCustomPath_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_InvalidDataCacheFile {
            get {
                return ResourceManager.GetString("Msg_InvalidDataCacheFile", resourceCulture);
            }
        }
        
        public static string Msg_InvalidDirectory {
            get {
                return ResourceManager.GetString("Msg_InvalidDirectory", resourceCulture);
            }
        }
        
        public static string Msg_InvalidDrawingPropertiesValues {
            get {
                return ResourceManager.GetString("Msg_InvalidDrawingPropertiesValues", resourceCulture);
            }
        }
        
        public static string Msg_InvalidDrawingPropertyValue {
            get {
                return ResourceManager.GetString("Msg_InvalidDrawingPropertyValue", resourceCulture);
            }
        }
        
        public static string Msg_InvalidDwg {
            get {
                return ResourceManager.GetString("Msg_InvalidDwg", resourceCulture);
            }
        }
        
        public static string Msg_InvalidDwg_Details {
            get {
                return ResourceManager.GetString("Msg_InvalidDwg_Details", resourceCulture);
            }
        }
        
        public static string Msg_InvalidDwg_Header {
            get {
                return ResourceManager.GetString("Msg_InvalidDwg_Header", resourceCulture);
            }
        }
        
        public static string Msg_InvalidDWGDirectory {
            get {
                return ResourceManager.GetString("Msg_InvalidDWGDirectory", resourceCulture);
            }
        }
        
        public static string Msg_InvalidEquipmentTempDir {
            get {
                return ResourceManager.GetString("Msg_InvalidEquipmentTempDir", resourceCulture);
            }
        }
        
        public static string Msg_InvalidExpressionAutopipeRule {
            get {
                return ResourceManager.GetString("Msg_InvalidExpressionAutopipeRule", resourceCulture);
            }
        }
        
        public static string Msg_InvalidExpressionAutopipeRule_PropertyNotFound {
            get {
                return ResourceManager.GetString("Msg_InvalidExpressionAutopipeRule_PropertyNotFound", resourceCulture);
            }
        }
        
        public static string Msg_InvalidExpressionBranchSymbolRule_PropertyNotFound {
            get {
                return ResourceManager.GetString("Msg_InvalidExpressionBranchSymbolRule_PropertyNotFound", resourceCulture);
            }
        }
        
        public static string Msg_InvalidFilter_Content0 {
            get {
                return ResourceManager.GetString("Msg_InvalidFilter_Content0", resourceCulture);
            }
        }
        
        public static string Msg_InvalidFilter_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_InvalidFilter_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_InvalidGroupName_Content0 {
            get {
                return ResourceManager.GetString("Msg_InvalidGroupName_Content0", resourceCulture);
            }
        }
        
        public static string Msg_InvalidGroupName_Content1 {
            get {
                return ResourceManager.GetString("Msg_InvalidGroupName_Content1", resourceCulture);
            }
        }
        
        public static string Msg_InvalidGroupName_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_InvalidGroupName_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_InvalidImpExpPath {
            get {
                return ResourceManager.GetString("Msg_InvalidImpExpPath", resourceCulture);
            }
        }
        
        public static string Msg_InvalidName_Content0 {
            get {
                return ResourceManager.GetString("Msg_InvalidName_Content0", resourceCulture);
            }
        }
        
        public static string Msg_InvalidName_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_InvalidName_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_InvalidPipeLineGroups {
            get {
                return ResourceManager.GetString("Msg_InvalidPipeLineGroups", resourceCulture);
            }
        }
        
        public static string Msg_InvalidProject {
            get {
                return ResourceManager.GetString("Msg_InvalidProject", resourceCulture);
            }
        }
        
        public static string Msg_InvalidProjectRelativePath_Content0 {
            get {
                return ResourceManager.GetString("Msg_InvalidProjectRelativePath_Content0", resourceCulture);
            }
        }
        
        public static string Msg_InvalidProjectRelativePath_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_InvalidProjectRelativePath_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_InvalidProjectVersion_Content0 {
            get {
                return ResourceManager.GetString("Msg_InvalidProjectVersion_Content0", resourceCulture);
            }
        }
        
        public static string Msg_InvalidProjectVersion_Content1 {
            get {
                return ResourceManager.GetString("Msg_InvalidProjectVersion_Content1", resourceCulture);
            }
        }
        
        public static string Msg_InvalidProjectVersion_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_InvalidProjectVersion_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_InvalidProxyServerName {
            get {
                return ResourceManager.GetString("Msg_InvalidProxyServerName", resourceCulture);
            }
        }
        
        public static string Msg_InvalidProxyServerPort {
            get {
                return ResourceManager.GetString("Msg_InvalidProxyServerPort", resourceCulture);
            }
        }
        
        public static string Msg_InvalidProxyUserName {
            get {
                return ResourceManager.GetString("Msg_InvalidProxyUserName", resourceCulture);
            }
        }
        
        public static string Msg_InvalidQuery {
            get {
                return ResourceManager.GetString("Msg_InvalidQuery", resourceCulture);
            }
        }
        
        public static string Msg_InvalidRelatedFilesPath {
            get {
                return ResourceManager.GetString("Msg_InvalidRelatedFilesPath", resourceCulture);
            }
        }
        
        public static string Msg_InvalidReportConfigFile {
            get {
                return ResourceManager.GetString("Msg_InvalidReportConfigFile", resourceCulture);
            }
        }
        
        public static string Msg_InvalidReportConfigurationName_Content0 {
            get {
                return ResourceManager.GetString("Msg_InvalidReportConfigurationName_Content0", resourceCulture);
            }
        }
        
        public static string Msg_InvalidReportConfigurationName_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_InvalidReportConfigurationName_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_InvalidReportsPath {
            get {
                return ResourceManager.GetString("Msg_InvalidReportsPath", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSerialNumber {
            get {
                return ResourceManager.GetString("Msg_InvalidSerialNumber", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSerialNumber_Content0 {
            get {
                return ResourceManager.GetString("Msg_InvalidSerialNumber_Content0", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSetupFile {
            get {
                return ResourceManager.GetString("Msg_InvalidSetupFile", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSpecSheetsDirectory {
            get {
                return ResourceManager.GetString("Msg_InvalidSpecSheetsDirectory", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax_AbsPathNeeded {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax_AbsPathNeeded", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax_MissingFileName {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax_MissingFileName", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax_MultiplePathVars {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax_MultiplePathVars", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax_SquareBrackets {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax_SquareBrackets", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax_UnknownVar {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax_UnknownVar", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax_VarNotAvailable {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax_VarNotAvailable", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax_WrongDateFormat {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax_WrongDateFormat", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax_WrongTimeFormat {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax_WrongTimeFormat", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax1 {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax1", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax10 {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax10", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax2 {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax2", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax3 {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax3", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax4 {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax4", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax5 {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax5", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax6 {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax6", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax7 {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax7", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax8 {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax8", resourceCulture);
            }
        }
        
        public static string Msg_InvalidSyntax9 {
            get {
                return ResourceManager.GetString("Msg_InvalidSyntax9", resourceCulture);
            }
        }
        
        public static string Msg_InvalidValue {
            get {
                return ResourceManager.GetString("Msg_InvalidValue", resourceCulture);
            }
        }
        
        public static string Msg_InvalidVersion {
            get {
                return ResourceManager.GetString("Msg_InvalidVersion", resourceCulture);
            }
        }
        
        public static string Msg_InvalidVersionsRevisionsLength_Content0 {
            get {
                return ResourceManager.GetString("Msg_InvalidVersionsRevisionsLength_Content0", resourceCulture);
            }
        }
        
        public static string Msg_JointDefNotFound {
            get {
                return ResourceManager.GetString("Msg_JointDefNotFound", resourceCulture);
            }
        }
        
        public static string Msg_LicenseActivatedFailed {
            get {
                return ResourceManager.GetString("Msg_LicenseActivatedFailed", resourceCulture);
            }
        }
        
        public static string Msg_LicenseActivatedFailed_Content0 {
            get {
                return ResourceManager.GetString("Msg_LicenseActivatedFailed_Content0", resourceCulture);
            }
        }
        
        public static string Msg_LicenseActivatedForAnotherHwd {
            get {
                return ResourceManager.GetString("Msg_LicenseActivatedForAnotherHwd", resourceCulture);
            }
        }
        
        public static string Msg_LicenseActivatedForAnotherHwd_Content0 {
            get {
                return ResourceManager.GetString("Msg_LicenseActivatedForAnotherHwd_Content0", resourceCulture);
            }
        }
        
        public static string Msg_LicenseCheckInvalidHwdId {
            get {
                return ResourceManager.GetString("Msg_LicenseCheckInvalidHwdId", resourceCulture);
            }
        }
        
        public static string Msg_LicenseDisabled {
            get {
                return ResourceManager.GetString("Msg_LicenseDisabled", resourceCulture);
            }
        }
        
        public static string Msg_LicenseDisabled_Content {
            get {
                return ResourceManager.GetString("Msg_LicenseDisabled_Content", resourceCulture);
            }
        }
        
        public static string Msg_LicenseDisabled_Content1 {
            get {
                return ResourceManager.GetString("Msg_LicenseDisabled_Content1", resourceCulture);
            }
        }
        
        public static string Msg_LicenseDisabled_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_LicenseDisabled_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_LicenseExported_Content {
            get {
                return ResourceManager.GetString("Msg_LicenseExported_Content", resourceCulture);
            }
        }
        
        public static string Msg_LicenseExported_Content_Success {
            get {
                return ResourceManager.GetString("Msg_LicenseExported_Content_Success", resourceCulture);
            }
        }
        
        public static string Msg_LicenseExported_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_LicenseExported_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_LicenseImport_Content {
            get {
                return ResourceManager.GetString("Msg_LicenseImport_Content", resourceCulture);
            }
        }
        
        public static string Msg_LicenseImport_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_LicenseImport_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_LicenseNoSingle_Content0 {
            get {
                return ResourceManager.GetString("Msg_LicenseNoSingle_Content0", resourceCulture);
            }
        }
        
        public static string Msg_LicenseNoSingle_Content1_Line0 {
            get {
                return ResourceManager.GetString("Msg_LicenseNoSingle_Content1_Line0", resourceCulture);
            }
        }
        
        public static string Msg_LicenseNoSingle_Content1_Line2 {
            get {
                return ResourceManager.GetString("Msg_LicenseNoSingle_Content1_Line2", resourceCulture);
            }
        }
        
        public static string Msg_LicenseNoSingle_Instruction {
            get {
                return ResourceManager.GetString("Msg_LicenseNoSingle_Instruction", resourceCulture);
            }
        }
        
        public static string Msg_LicenseRentalExpired {
            get {
                return ResourceManager.GetString("Msg_LicenseRentalExpired", resourceCulture);
            }
        }
        
        public static string Msg_LicenseRentalExpired_Content0 {
            get {
                return ResourceManager.GetString("Msg_LicenseRentalExpired_Content0", resourceCulture);
            }
        }
        
        public static string Msg_LicenseUpdateProblem {
            get {
                return ResourceManager.GetString("Msg_LicenseUpdateProblem", resourceCulture);
            }
        }
        
        public static string Msg_LicenseUpdateSucceeded {
            get {
                return ResourceManager.GetString("Msg_LicenseUpdateSucceeded", resourceCulture);
            }
        }
        
        public static string Msg_LicenseUpdateSucceeded_VersionNotSupported {
            get {
                return ResourceManager.GetString("Msg_LicenseUpdateSucceeded_VersionNotSupported", resourceCulture);
            }
        }
        
        public static string Msg_LicenseUpdateSucceeded_VersionSupported {
            get {
                return ResourceManager.GetString("Msg_LicenseUpdateSucceeded_VersionSupported", resourceCulture);
            }
        }
        
        public static string Msg_LineNDEmpty {
            get {
                return ResourceManager.GetString("Msg_LineNDEmpty", resourceCulture);
            }
        }
        
        public static string Msg_LineSpecEmpty {
            get {
                return ResourceManager.GetString("Msg_LineSpecEmpty", resourceCulture);
            }
        }
        
        public static string Msg_LinkRemoved {
            get {
                return ResourceManager.GetString("Msg_LinkRemoved", resourceCulture);
            }
        }
        
        public static string Msg_LinktoSLINEAdded {
            get {
                return ResourceManager.GetString("Msg_LinktoSLINEAdded", resourceCulture);
            }
        }
        
        public static string Msg_LoadReportLayoutFailed {
            get {
                return ResourceManager.GetString("Msg_LoadReportLayoutFailed", resourceCulture);
            }
        }
        
        public static string Msg_LockingInfo {
            get {
                return ResourceManager.GetString("Msg_LockingInfo", resourceCulture);
            }
        }
        
        public static string Msg_LockIntoLog {
            get {
                return ResourceManager.GetString("Msg_LockIntoLog", resourceCulture);
            }
        }
        
        public static string Msg_LogError {
            get {
                return ResourceManager.GetString("Msg_LogError", resourceCulture);
            }
        }
        
        public static string Msg_MissingBatchConfigName_Content0 {
            get {
                return ResourceManager.GetString("Msg_MissingBatchConfigName_Content0", resourceCulture);
            }
        }
        
        public static string Msg_MissingBatchConfigName_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_MissingBatchConfigName_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_MissingDescription_Content0 {
            get {
                return ResourceManager.GetString("Msg_MissingDescription_Content0", resourceCulture);
            }
        }
        
        public static string Msg_MissingDescription_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_MissingDescription_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_MissingDrawingProperties {
            get {
                return ResourceManager.GetString("Msg_MissingDrawingProperties", resourceCulture);
            }
        }
        
        public static string Msg_MissingDrawingProperty {
            get {
                return ResourceManager.GetString("Msg_MissingDrawingProperty", resourceCulture);
            }
        }
        
        public static string Msg_MissingProperties_Content {
            get {
                return ResourceManager.GetString("Msg_MissingProperties_Content", resourceCulture);
            }
        }
        
        public static string Msg_MissingProperties_Details_Sub {
            get {
                return ResourceManager.GetString("Msg_MissingProperties_Details_Sub", resourceCulture);
            }
        }
        
        public static string Msg_MissingProperties_List_And {
            get {
                return ResourceManager.GetString("Msg_MissingProperties_List_And", resourceCulture);
            }
        }
        
        public static string Msg_MissingProperties_List_DisplayFormat_Property {
            get {
                return ResourceManager.GetString("Msg_MissingProperties_List_DisplayFormat_Property", resourceCulture);
            }
        }
        
        public static string Msg_MissingProperties_List_DisplayFormat_Table {
            get {
                return ResourceManager.GetString("Msg_MissingProperties_List_DisplayFormat_Table", resourceCulture);
            }
        }
        
        public static string Msg_MissingProperties_List_DisplayFormat_TablePlus {
            get {
                return ResourceManager.GetString("Msg_MissingProperties_List_DisplayFormat_TablePlus", resourceCulture);
            }
        }
        
        public static string Msg_MissingProperties_List_DisplayName_PipeLineGroup {
            get {
                return ResourceManager.GetString("Msg_MissingProperties_List_DisplayName_PipeLineGroup", resourceCulture);
            }
        }
        
        public static string Msg_MissingProperties_List_DisplayName_PipeLines {
            get {
                return ResourceManager.GetString("Msg_MissingProperties_List_DisplayName_PipeLines", resourceCulture);
            }
        }
        
        public static string Msg_MissingProperties_List_DisplayName_SignalLineGroup {
            get {
                return ResourceManager.GetString("Msg_MissingProperties_List_DisplayName_SignalLineGroup", resourceCulture);
            }
        }
        
        public static string Msg_MissingProperties_List_DisplayName_SignalLines {
            get {
                return ResourceManager.GetString("Msg_MissingProperties_List_DisplayName_SignalLines", resourceCulture);
            }
        }
        
        public static string Msg_MissingProperties_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_MissingProperties_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_NameTooLong {
            get {
                return ResourceManager.GetString("Msg_NameTooLong", resourceCulture);
            }
        }
        
        public static string Msg_NetworkLicenseActivated {
            get {
                return ResourceManager.GetString("Msg_NetworkLicenseActivated", resourceCulture);
            }
        }
        
        public static string Msg_NetworkLicenseExported {
            get {
                return ResourceManager.GetString("Msg_NetworkLicenseExported", resourceCulture);
            }
        }
        
        public static string Msg_NetworkLicenseImportedAndActivated {
            get {
                return ResourceManager.GetString("Msg_NetworkLicenseImportedAndActivated", resourceCulture);
            }
        }
        
        public static string Msg_NextRevisionEmpty_Content0 {
            get {
                return ResourceManager.GetString("Msg_NextRevisionEmpty_Content0", resourceCulture);
            }
        }
        
        public static string Msg_NextRevisionEmpty_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_NextRevisionEmpty_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_NextVersionEmpty_Content0 {
            get {
                return ResourceManager.GetString("Msg_NextVersionEmpty_Content0", resourceCulture);
            }
        }
        
        public static string Msg_NextVersionEmpty_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_NextVersionEmpty_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_NoActiveCalculationsInProject {
            get {
                return ResourceManager.GetString("Msg_NoActiveCalculationsInProject", resourceCulture);
            }
        }
        
        public static string Msg_NoActiveDrawing {
            get {
                return ResourceManager.GetString("Msg_NoActiveDrawing", resourceCulture);
            }
        }
        
        public static string Msg_NoActiveLinksInTheProject_Content0 {
            get {
                return ResourceManager.GetString("Msg_NoActiveLinksInTheProject_Content0", resourceCulture);
            }
        }
        
        public static string Msg_NoActiveLitsInTheProject {
            get {
                return ResourceManager.GetString("Msg_NoActiveLitsInTheProject", resourceCulture);
            }
        }
        
        public static string Msg_NoActiveProject {
            get {
                return ResourceManager.GetString("Msg_NoActiveProject", resourceCulture);
            }
        }
        
        public static string Msg_NoActiveSpecConfigurationInProject {
            get {
                return ResourceManager.GetString("Msg_NoActiveSpecConfigurationInProject", resourceCulture);
            }
        }
        
        public static string Msg_NoAdvancedLinkExpressionDefined {
            get {
                return ResourceManager.GetString("Msg_NoAdvancedLinkExpressionDefined", resourceCulture);
            }
        }
    }
}
