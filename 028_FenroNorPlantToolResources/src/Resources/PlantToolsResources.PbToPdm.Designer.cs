namespace FenroNor.PlantToolResources.Resources {
    /// <summary>
    ///  语言资源文件
    /// </summary>
    public partial class PlantToolsResources {

        /// <summary>
        ///   Returns the cached PB_CommandLineInvalidCategory resource.
        /// </summary>
        public static string PB_CommandLineInvalidCategory {
            get {
                return ResourceManager.GetString("PB_CommandLineInvalidCategory", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_CommandLineMissingArgument resource.
        /// </summary>
        public static string PB_CommandLineMissingArgument {
            get {
                return ResourceManager.GetString("PB_CommandLineMissingArgument", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_CommandLineMissingArguments resource.
        /// </summary>
        public static string PB_CommandLineMissingArguments {
            get {
                return ResourceManager.GetString("PB_CommandLineMissingArguments", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_CommandLineProjectFileNotFound resource.
        /// </summary>
        public static string PB_CommandLineProjectFileNotFound {
            get {
                return ResourceManager.GetString("PB_CommandLineProjectFileNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_ContextMenuAddToBatch resource.
        /// </summary>
        public static string PB_ContextMenuAddToBatch {
            get {
                return ResourceManager.GetString("PB_ContextMenuAddToBatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_ContextMenuDeleteFromBatch resource.
        /// </summary>
        public static string PB_ContextMenuDeleteFromBatch {
            get {
                return ResourceManager.GetString("PB_ContextMenuDeleteFromBatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_DefaultBatchFileName resource.
        /// </summary>
        public static string PB_DefaultBatchFileName {
            get {
                return ResourceManager.GetString("PB_DefaultBatchFileName", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_DismissVaultUndoCheckoutDialog resource.
        /// </summary>
        public static string PB_DismissVaultUndoCheckoutDialog {
            get {
                return ResourceManager.GetString("PB_DismissVaultUndoCheckoutDialog", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_DownloadAll resource.
        /// </summary>
        public static string PB_DownloadAll {
            get {
                return ResourceManager.GetString("PB_DownloadAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_DownloadAllPt resource.
        /// </summary>
        public static string PB_DownloadAllPt {
            get {
                return ResourceManager.GetString("PB_DownloadAllPt", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_DownloadNone resource.
        /// </summary>
        public static string PB_DownloadNone {
            get {
                return ResourceManager.GetString("PB_DownloadNone", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_DownloadOptions resource.
        /// </summary>
        public static string PB_DownloadOptions {
            get {
                return ResourceManager.GetString("PB_DownloadOptions", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_DownloadPtFiles resource.
        /// </summary>
        public static string PB_DownloadPtFiles {
            get {
                return ResourceManager.GetString("PB_DownloadPtFiles", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_DownloadZip resource.
        /// </summary>
        public static string PB_DownloadZip {
            get {
                return ResourceManager.GetString("PB_DownloadZip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_ErrorPnPDrawingsMissingValues resource.
        /// </summary>
        public static string PB_ErrorPnPDrawingsMissingValues {
            get {
                return ResourceManager.GetString("PB_ErrorPnPDrawingsMissingValues", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_ErrorPnPDrawingsNoRows resource.
        /// </summary>
        public static string PB_ErrorPnPDrawingsNoRows {
            get {
                return ResourceManager.GetString("PB_ErrorPnPDrawingsNoRows", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_ErrorProjectFolderUnavailableForScript resource.
        /// </summary>
        public static string PB_ErrorProjectFolderUnavailableForScript {
            get {
                return ResourceManager.GetString("PB_ErrorProjectFolderUnavailableForScript", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_ErrorProjectRequiredForScript resource.
        /// </summary>
        public static string PB_ErrorProjectRequiredForScript {
            get {
                return ResourceManager.GetString("PB_ErrorProjectRequiredForScript", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_ErrorStartBatchFileProcessFailed resource.
        /// </summary>
        public static string PB_ErrorStartBatchFileProcessFailed {
            get {
                return ResourceManager.GetString("PB_ErrorStartBatchFileProcessFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_ExecArgOpt resource.
        /// </summary>
        public static string PB_ExecArgOpt {
            get {
                return ResourceManager.GetString("PB_ExecArgOpt", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_ExecScript resource.
        /// </summary>
        public static string PB_ExecScript {
            get {
                return ResourceManager.GetString("PB_ExecScript", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_Executable resource.
        /// </summary>
        public static string PB_Executable {
            get {
                return ResourceManager.GetString("PB_Executable", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_ExecutableFileDialogFilter resource.
        /// </summary>
        public static string PB_ExecutableFileDialogFilter {
            get {
                return ResourceManager.GetString("PB_ExecutableFileDialogFilter", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_ExecutableFileDialogTitle resource.
        /// </summary>
        public static string PB_ExecutableFileDialogTitle {
            get {
                return ResourceManager.GetString("PB_ExecutableFileDialogTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_Execute resource.
        /// </summary>
        public static string PB_Execute {
            get {
                return ResourceManager.GetString("PB_Execute", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_ExecuteSeparately resource.
        /// </summary>
        public static string PB_ExecuteSeparately {
            get {
                return ResourceManager.GetString("PB_ExecuteSeparately", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_KillDelaySeconds resource.
        /// </summary>
        public static string PB_KillDelaySeconds {
            get {
                return ResourceManager.GetString("PB_KillDelaySeconds", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_KillExecutableWithDelay resource.
        /// </summary>
        public static string PB_KillExecutableWithDelay {
            get {
                return ResourceManager.GetString("PB_KillExecutableWithDelay", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_NoCompletionDialog resource.
        /// </summary>
        public static string PB_NoCompletionDialog {
            get {
                return ResourceManager.GetString("PB_NoCompletionDialog", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_Options resource.
        /// </summary>
        public static string PB_Options {
            get {
                return ResourceManager.GetString("PB_Options", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_PostScripts resource.
        /// </summary>
        public static string PB_PostScripts {
            get {
                return ResourceManager.GetString("PB_PostScripts", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_PreScripts resource.
        /// </summary>
        public static string PB_PreScripts {
            get {
                return ResourceManager.GetString("PB_PreScripts", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_ProjectAndDrawings resource.
        /// </summary>
        public static string PB_ProjectAndDrawings {
            get {
                return ResourceManager.GetString("PB_ProjectAndDrawings", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_RemoveBatchFile resource.
        /// </summary>
        public static string PB_RemoveBatchFile {
            get {
                return ResourceManager.GetString("PB_RemoveBatchFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_RunInHiddenMode resource.
        /// </summary>
        public static string PB_RunInHiddenMode {
            get {
                return ResourceManager.GetString("PB_RunInHiddenMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_Scripts resource.
        /// </summary>
        public static string PB_Scripts {
            get {
                return ResourceManager.GetString("PB_Scripts", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_ShowDialogBeforeExecutingScript resource.
        /// </summary>
        public static string PB_ShowDialogBeforeExecutingScript {
            get {
                return ResourceManager.GetString("PB_ShowDialogBeforeExecutingScript", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_StatusBarText resource.
        /// </summary>
        public static string PB_StatusBarText {
            get {
                return ResourceManager.GetString("PB_StatusBarText", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_StatusConfigurationCopied resource.
        /// </summary>
        public static string PB_StatusConfigurationCopied {
            get {
                return ResourceManager.GetString("PB_StatusConfigurationCopied", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_StatusConfigurationDeleted resource.
        /// </summary>
        public static string PB_StatusConfigurationDeleted {
            get {
                return ResourceManager.GetString("PB_StatusConfigurationDeleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_StatusConfigurationRenamed resource.
        /// </summary>
        public static string PB_StatusConfigurationRenamed {
            get {
                return ResourceManager.GetString("PB_StatusConfigurationRenamed", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_Reference resource.
        /// </summary>
        public static string PB_Reference {
            get {
                return ResourceManager.GetString("PB_Reference", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_CommonArguments resource.
        /// </summary>
        public static string PB_CommonArguments {
            get {
                return ResourceManager.GetString("PB_CommonArguments", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_CommonArgumentsText resource.
        /// </summary>
        public static string PB_CommonArgumentsText {
            get {
                return ResourceManager.GetString("PB_CommonArgumentsText", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_Variables resource.
        /// </summary>
        public static string PB_Variables {
            get {
                return ResourceManager.GetString("PB_Variables", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PB_VariablesText resource.
        /// </summary>
        public static string PB_VariablesText {
            get {
                return ResourceManager.GetString("PB_VariablesText", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PBSettingsForm_HelpSource resource.
        /// </summary>
        public static string PBSettingsForm_HelpSource {
            get {
                return ResourceManager.GetString("PBSettingsForm_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PCDClashDetection_Description resource.
        /// </summary>
        public static string PCDClashDetection_Description {
            get {
                return ResourceManager.GetString("PCDClashDetection_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PCDClashDetection_HelpSource resource.
        /// </summary>
        public static string PCDClashDetection_HelpSource {
            get {
                return ResourceManager.GetString("PCDClashDetection_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PCDClashDetection_HelpTopic resource.
        /// </summary>
        public static string PCDClashDetection_HelpTopic {
            get {
                return ResourceManager.GetString("PCDClashDetection_HelpTopic", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PCDClashDetection_Name resource.
        /// </summary>
        public static string PCDClashDetection_Name {
            get {
                return ResourceManager.GetString("PCDClashDetection_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PCDClashDetection16 resource.
        /// </summary>
        public static global::System.Drawing.Bitmap PCDClashDetection16 {
            get {
                object obj = ResourceManager.GetObject("PCDClashDetection16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Returns the cached PCDClashDetection16Dark resource.
        /// </summary>
        public static global::System.Drawing.Bitmap PCDClashDetection16Dark {
            get {
                object obj = ResourceManager.GetObject("PCDClashDetection16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Returns the cached PCDClashDetection32 resource.
        /// </summary>
        public static global::System.Drawing.Bitmap PCDClashDetection32 {
            get {
                object obj = ResourceManager.GetObject("PCDClashDetection32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Returns the cached PCDClashDetection32Dark resource.
        /// </summary>
        public static global::System.Drawing.Bitmap PCDClashDetection32Dark {
            get {
                object obj = ResourceManager.GetObject("PCDClashDetection32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Returns the cached PCDMenuPlantClashDedection_Name resource.
        /// </summary>
        public static string PCDMenuPlantClashDedection_Name {
            get {
                return ResourceManager.GetString("PCDMenuPlantClashDedection_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Deselect_All resource.
        /// </summary>
        public static string PDM_Deselect_All {
            get {
                return ResourceManager.GetString("PDM_Deselect_All", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_DeSelectAll resource.
        /// </summary>
        public static string PDM_DeSelectAll {
            get {
                return ResourceManager.GetString("PDM_DeSelectAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_ExecuteTagConflictCheckOnProjectLoad resource.
        /// </summary>
        public static string PDM_ExecuteTagConflictCheckOnProjectLoad {
            get {
                return ResourceManager.GetString("PDM_ExecuteTagConflictCheckOnProjectLoad", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_InvertSelect resource.
        /// </summary>
        public static string PDM_InvertSelect {
            get {
                return ResourceManager.GetString("PDM_InvertSelect", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Npo_ExecuteOnProjectLoadDlg_Content resource.
        /// </summary>
        public static string PDM_Npo_ExecuteOnProjectLoadDlg_Content {
            get {
                return ResourceManager.GetString("PDM_Npo_ExecuteOnProjectLoadDlg_Content", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Npo_ExecuteOnProjectLoadDlg_Details resource.
        /// </summary>
        public static string PDM_Npo_ExecuteOnProjectLoadDlg_Details {
            get {
                return ResourceManager.GetString("PDM_Npo_ExecuteOnProjectLoadDlg_Details", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Npo_ExecuteOnProjectLoadDlg_Header resource.
        /// </summary>
        public static string PDM_Npo_ExecuteOnProjectLoadDlg_Header {
            get {
                return ResourceManager.GetString("PDM_Npo_ExecuteOnProjectLoadDlg_Header", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Npo_ExecuteOnProjectLoadDlg_Task0 resource.
        /// </summary>
        public static string PDM_Npo_ExecuteOnProjectLoadDlg_Task0 {
            get {
                return ResourceManager.GetString("PDM_Npo_ExecuteOnProjectLoadDlg_Task0", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Npo_ExecuteOnProjectLoadDlg_Task1 resource.
        /// </summary>
        public static string PDM_Npo_ExecuteOnProjectLoadDlg_Task1 {
            get {
                return ResourceManager.GetString("PDM_Npo_ExecuteOnProjectLoadDlg_Task1", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Npo_ExecutePendingTask_ProgressDescription resource.
        /// </summary>
        public static string PDM_Npo_ExecutePendingTask_ProgressDescription {
            get {
                return ResourceManager.GetString("PDM_Npo_ExecutePendingTask_ProgressDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Npo_ExecutePendingTask_ProgressHeader resource.
        /// </summary>
        public static string PDM_Npo_ExecutePendingTask_ProgressHeader {
            get {
                return ResourceManager.GetString("PDM_Npo_ExecutePendingTask_ProgressHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Npo_ExecutePendingTask_ProgressMessage_CurrentExecuting_End resource.
        /// </summary>
        public static string PDM_Npo_ExecutePendingTask_ProgressMessage_CurrentExecuting_End {
            get {
                return ResourceManager.GetString("PDM_Npo_ExecutePendingTask_ProgressMessage_CurrentExecuting_End", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Npo_ExecutePendingTask_ProgressMessage_CurrentExecuting_Start resource.
        /// </summary>
        public static string PDM_Npo_ExecutePendingTask_ProgressMessage_CurrentExecuting_Start {
            get {
                return ResourceManager.GetString("PDM_Npo_ExecutePendingTask_ProgressMessage_CurrentExecuting_Start", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_PropertyValueExceedsLengthLimitDialog_Content resource.
        /// </summary>
        public static string PDM_PropertyValueExceedsLengthLimitDialog_Content {
            get {
                return ResourceManager.GetString("PDM_PropertyValueExceedsLengthLimitDialog_Content", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_PropertyValueExceedsLengthLimitDialog_ExpandInfo resource.
        /// </summary>
        public static string PDM_PropertyValueExceedsLengthLimitDialog_ExpandInfo {
            get {
                return ResourceManager.GetString("PDM_PropertyValueExceedsLengthLimitDialog_ExpandInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_PropertyValueExceedsLengthLimitDialog_MainInstruction resource.
        /// </summary>
        public static string PDM_PropertyValueExceedsLengthLimitDialog_MainInstruction {
            get {
                return ResourceManager.GetString("PDM_PropertyValueExceedsLengthLimitDialog_MainInstruction", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Refresh_Data resource.
        /// </summary>
        public static string PDM_Refresh_Data {
            get {
                return ResourceManager.GetString("PDM_Refresh_Data", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_ReloadOtherUsersDataCachesForTagConflicts resource.
        /// </summary>
        public static string PDM_ReloadOtherUsersDataCachesForTagConflicts {
            get {
                return ResourceManager.GetString("PDM_ReloadOtherUsersDataCachesForTagConflicts", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_RemoveChanges_Content_NPO resource.
        /// </summary>
        public static string PDM_RemoveChanges_Content_NPO {
            get {
                return ResourceManager.GetString("PDM_RemoveChanges_Content_NPO", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_RemoveChanges_ExpandedInfo_NPO resource.
        /// </summary>
        public static string PDM_RemoveChanges_ExpandedInfo_NPO {
            get {
                return ResourceManager.GetString("PDM_RemoveChanges_ExpandedInfo_NPO", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_RemoveChanges_IconTooltip resource.
        /// </summary>
        public static string PDM_RemoveChanges_IconTooltip {
            get {
                return ResourceManager.GetString("PDM_RemoveChanges_IconTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_RemoveChanges_MainInstruction resource.
        /// </summary>
        public static string PDM_RemoveChanges_MainInstruction {
            get {
                return ResourceManager.GetString("PDM_RemoveChanges_MainInstruction", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_RemoveChanges_Task0_Desc resource.
        /// </summary>
        public static string PDM_RemoveChanges_Task0_Desc {
            get {
                return ResourceManager.GetString("PDM_RemoveChanges_Task0_Desc", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_RemoveChanges_Task0_Main resource.
        /// </summary>
        public static string PDM_RemoveChanges_Task0_Main {
            get {
                return ResourceManager.GetString("PDM_RemoveChanges_Task0_Main", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_RemoveChanges_Task1_Desc resource.
        /// </summary>
        public static string PDM_RemoveChanges_Task1_Desc {
            get {
                return ResourceManager.GetString("PDM_RemoveChanges_Task1_Desc", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_RemoveChanges_Task1_Main resource.
        /// </summary>
        public static string PDM_RemoveChanges_Task1_Main {
            get {
                return ResourceManager.GetString("PDM_RemoveChanges_Task1_Main", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_RemoveChanges_Task2_Main resource.
        /// </summary>
        public static string PDM_RemoveChanges_Task2_Main {
            get {
                return ResourceManager.GetString("PDM_RemoveChanges_Task2_Main", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Save_Content resource.
        /// </summary>
        public static string PDM_Save_Content {
            get {
                return ResourceManager.GetString("PDM_Save_Content", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Save_ExpandInfo resource.
        /// </summary>
        public static string PDM_Save_ExpandInfo {
            get {
                return ResourceManager.GetString("PDM_Save_ExpandInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Save_MainInstruction resource.
        /// </summary>
        public static string PDM_Save_MainInstruction {
            get {
                return ResourceManager.GetString("PDM_Save_MainInstruction", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Save_Task0_0 resource.
        /// </summary>
        public static string PDM_Save_Task0_0 {
            get {
                return ResourceManager.GetString("PDM_Save_Task0_0", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Save_Task0_1 resource.
        /// </summary>
        public static string PDM_Save_Task0_1 {
            get {
                return ResourceManager.GetString("PDM_Save_Task0_1", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Save_Task1_0 resource.
        /// </summary>
        public static string PDM_Save_Task1_0 {
            get {
                return ResourceManager.GetString("PDM_Save_Task1_0", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Save_Task1_1 resource.
        /// </summary>
        public static string PDM_Save_Task1_1 {
            get {
                return ResourceManager.GetString("PDM_Save_Task1_1", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Save_Task2_0 resource.
        /// </summary>
        public static string PDM_Save_Task2_0 {
            get {
                return ResourceManager.GetString("PDM_Save_Task2_0", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Save_Task2_1 resource.
        /// </summary>
        public static string PDM_Save_Task2_1 {
            get {
                return ResourceManager.GetString("PDM_Save_Task2_1", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Save_Task3_0 resource.
        /// </summary>
        public static string PDM_Save_Task3_0 {
            get {
                return ResourceManager.GetString("PDM_Save_Task3_0", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Save_Task3_1 resource.
        /// </summary>
        public static string PDM_Save_Task3_1 {
            get {
                return ResourceManager.GetString("PDM_Save_Task3_1", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_Select_All resource.
        /// </summary>
        public static string PDM_Select_All {
            get {
                return ResourceManager.GetString("PDM_Select_All", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_UpdateCalcsOnProjectLoad resource.
        /// </summary>
        public static string PDM_UpdateCalcsOnProjectLoad {
            get {
                return ResourceManager.GetString("PDM_UpdateCalcsOnProjectLoad", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDM_UpdateLinKConfigsOnProjectLoad resource.
        /// </summary>
        public static string PDM_UpdateLinKConfigsOnProjectLoad {
            get {
                return ResourceManager.GetString("PDM_UpdateLinKConfigsOnProjectLoad", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMAddNotPlacedObjectForm_HelpSource resource.
        /// </summary>
        public static string PDMAddNotPlacedObjectForm_HelpSource {
            get {
                return ResourceManager.GetString("PDMAddNotPlacedObjectForm_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMBodyActuatorSelectionForm_HelpSource resource.
        /// </summary>
        public static string PDMBodyActuatorSelectionForm_HelpSource {
            get {
                return ResourceManager.GetString("PDMBodyActuatorSelectionForm_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMCalculations_HelpSource resource.
        /// </summary>
        public static string PDMCalculations_HelpSource {
            get {
                return ResourceManager.GetString("PDMCalculations_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMCategorizedPropertiesForm_HelpSource resource.
        /// </summary>
        public static string PDMCategorizedPropertiesForm_HelpSource {
            get {
                return ResourceManager.GetString("PDMCategorizedPropertiesForm_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMDataImportResultViewer_HelpSource resource.
        /// </summary>
        public static string PDMDataImportResultViewer_HelpSource {
            get {
                return ResourceManager.GetString("PDMDataImportResultViewer_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMDrawingProperty_ReadOnly_DrawingTitle resource.
        /// </summary>
        public static string PDMDrawingProperty_ReadOnly_DrawingTitle {
            get {
                return ResourceManager.GetString("PDMDrawingProperty_ReadOnly_DrawingTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMDrawingProperty_ReadOnly_FileNameExpression resource.
        /// </summary>
        public static string PDMDrawingProperty_ReadOnly_FileNameExpression {
            get {
                return ResourceManager.GetString("PDMDrawingProperty_ReadOnly_FileNameExpression", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMDrawingProperty_ReadOnly_ManagedByProjectManager resource.
        /// </summary>
        public static string PDMDrawingProperty_ReadOnly_ManagedByProjectManager {
            get {
                return ResourceManager.GetString("PDMDrawingProperty_ReadOnly_ManagedByProjectManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMDrawingProperty_ReadOnly_Other resource.
        /// </summary>
        public static string PDMDrawingProperty_ReadOnly_Other {
            get {
                return ResourceManager.GetString("PDMDrawingProperty_ReadOnly_Other", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMDrawingProperty_ReadOnly_SystemProperty resource.
        /// </summary>
        public static string PDMDrawingProperty_ReadOnly_SystemProperty {
            get {
                return ResourceManager.GetString("PDMDrawingProperty_ReadOnly_SystemProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMDrawingProperty_RevertMenuItem resource.
        /// </summary>
        public static string PDMDrawingProperty_RevertMenuItem {
            get {
                return ResourceManager.GetString("PDMDrawingProperty_RevertMenuItem", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMExplorerPalette_HelpSource resource.
        /// </summary>
        public static string PDMExplorerPalette_HelpSource {
            get {
                return ResourceManager.GetString("PDMExplorerPalette_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMExportDataForm_HelpSource resource.
        /// </summary>
        public static string PDMExportDataForm_HelpSource {
            get {
                return ResourceManager.GetString("PDMExportDataForm_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_DataImport resource.
        /// </summary>
        public static string PDMImport_DataImport {
            get {
                return ResourceManager.GetString("PDMImport_DataImport", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_General resource.
        /// </summary>
        public static string PDMImport_General {
            get {
                return ResourceManager.GetString("PDMImport_General", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_GNPO resource.
        /// </summary>
        public static string PDMImport_GNPO {
            get {
                return ResourceManager.GetString("PDMImport_GNPO", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Progress_Description resource.
        /// </summary>
        public static string PDMImport_Progress_Description {
            get {
                return ResourceManager.GetString("PDMImport_Progress_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Progress_DrawingFormat resource.
        /// </summary>
        public static string PDMImport_Progress_DrawingFormat {
            get {
                return ResourceManager.GetString("PDMImport_Progress_DrawingFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Progress_DrawingFormatWithChanges resource.
        /// </summary>
        public static string PDMImport_Progress_DrawingFormatWithChanges {
            get {
                return ResourceManager.GetString("PDMImport_Progress_DrawingFormatWithChanges", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Progress_Header resource.
        /// </summary>
        public static string PDMImport_Progress_Header {
            get {
                return ResourceManager.GetString("PDMImport_Progress_Header", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Progress_Phase resource.
        /// </summary>
        public static string PDMImport_Progress_Phase {
            get {
                return ResourceManager.GetString("PDMImport_Progress_Phase", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Progress_TimeFormat resource.
        /// </summary>
        public static string PDMImport_Progress_TimeFormat {
            get {
                return ResourceManager.GetString("PDMImport_Progress_TimeFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_PropertyValueExceedsLengthLimitDialog_Content0 resource.
        /// </summary>
        public static string PDMImport_PropertyValueExceedsLengthLimitDialog_Content0 {
            get {
                return ResourceManager.GetString("PDMImport_PropertyValueExceedsLengthLimitDialog_Content0", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_PropertyValueExceedsLengthLimitDialog_Content1 resource.
        /// </summary>
        public static string PDMImport_PropertyValueExceedsLengthLimitDialog_Content1 {
            get {
                return ResourceManager.GetString("PDMImport_PropertyValueExceedsLengthLimitDialog_Content1", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_PropertyValueExceedsLengthLimitDialog_Expand0 resource.
        /// </summary>
        public static string PDMImport_PropertyValueExceedsLengthLimitDialog_Expand0 {
            get {
                return ResourceManager.GetString("PDMImport_PropertyValueExceedsLengthLimitDialog_Expand0", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_PropertyValueExceedsLengthLimitDialog_Expand1 resource.
        /// </summary>
        public static string PDMImport_PropertyValueExceedsLengthLimitDialog_Expand1 {
            get {
                return ResourceManager.GetString("PDMImport_PropertyValueExceedsLengthLimitDialog_Expand1", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_PropertyValueExceedsLengthLimitDialog_Expand2 resource.
        /// </summary>
        public static string PDMImport_PropertyValueExceedsLengthLimitDialog_Expand2 {
            get {
                return ResourceManager.GetString("PDMImport_PropertyValueExceedsLengthLimitDialog_Expand2", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Skip_Cancelled resource.
        /// </summary>
        public static string PDMImport_Skip_Cancelled {
            get {
                return ResourceManager.GetString("PDMImport_Skip_Cancelled", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Skip_NotOpened resource.
        /// </summary>
        public static string PDMImport_Skip_NotOpened {
            get {
                return ResourceManager.GetString("PDMImport_Skip_NotOpened", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Skip_ReadOnly resource.
        /// </summary>
        public static string PDMImport_Skip_ReadOnly {
            get {
                return ResourceManager.GetString("PDMImport_Skip_ReadOnly", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Summary_Cancelled_Main resource.
        /// </summary>
        public static string PDMImport_Summary_Cancelled_Main {
            get {
                return ResourceManager.GetString("PDMImport_Summary_Cancelled_Main", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Summary_Content resource.
        /// </summary>
        public static string PDMImport_Summary_Content {
            get {
                return ResourceManager.GetString("PDMImport_Summary_Content", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Summary_Partial_Main resource.
        /// </summary>
        public static string PDMImport_Summary_Partial_Main {
            get {
                return ResourceManager.GetString("PDMImport_Summary_Partial_Main", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Summary_SkippedHeader resource.
        /// </summary>
        public static string PDMImport_Summary_SkippedHeader {
            get {
                return ResourceManager.GetString("PDMImport_Summary_SkippedHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Summary_SkippedMore resource.
        /// </summary>
        public static string PDMImport_Summary_SkippedMore {
            get {
                return ResourceManager.GetString("PDMImport_Summary_SkippedMore", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImport_Summary_Success_Main resource.
        /// </summary>
        public static string PDMImport_Summary_Success_Main {
            get {
                return ResourceManager.GetString("PDMImport_Summary_Success_Main", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImportData_Description resource.
        /// </summary>
        public static string PDMImportData_Description {
            get {
                return ResourceManager.GetString("PDMImportData_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImportData_HelpSource resource.
        /// </summary>
        public static string PDMImportData_HelpSource {
            get {
                return ResourceManager.GetString("PDMImportData_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImportData_HelpTopic resource.
        /// </summary>
        public static string PDMImportData_HelpTopic {
            get {
                return ResourceManager.GetString("PDMImportData_HelpTopic", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImportData_Name resource.
        /// </summary>
        public static string PDMImportData_Name {
            get {
                return ResourceManager.GetString("PDMImportData_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMImportData16 resource.
        /// </summary>
        public static global::System.Drawing.Bitmap PDMImportData16 {
            get {
                object obj = ResourceManager.GetObject("PDMImportData16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Returns the cached PDMImportData16Dark resource.
        /// </summary>
        public static global::System.Drawing.Bitmap PDMImportData16Dark {
            get {
                object obj = ResourceManager.GetObject("PDMImportData16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Returns the cached PDMImportData32 resource.
        /// </summary>
        public static global::System.Drawing.Bitmap PDMImportData32 {
            get {
                object obj = ResourceManager.GetObject("PDMImportData32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Returns the cached PDMImportData32Dark resource.
        /// </summary>
        public static global::System.Drawing.Bitmap PDMImportData32Dark {
            get {
                object obj = ResourceManager.GetObject("PDMImportData32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Returns the cached PDMImportDataForm_HelpSource resource.
        /// </summary>
        public static string PDMImportDataForm_HelpSource {
            get {
                return ResourceManager.GetString("PDMImportDataForm_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMMenuPlantDataManager_Name resource.
        /// </summary>
        public static string PDMMenuPlantDataManager_Name {
            get {
                return ResourceManager.GetString("PDMMenuPlantDataManager_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMPendingChanges_content resource.
        /// </summary>
        public static string PDMPendingChanges_content {
            get {
                return ResourceManager.GetString("PDMPendingChanges_content", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMPendingChanges_mainInstruction resource.
        /// </summary>
        public static string PDMPendingChanges_mainInstruction {
            get {
                return ResourceManager.GetString("PDMPendingChanges_mainInstruction", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMPendingChanges_taskButtons0_line0 resource.
        /// </summary>
        public static string PDMPendingChanges_taskButtons0_line0 {
            get {
                return ResourceManager.GetString("PDMPendingChanges_taskButtons0_line0", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMPendingChanges_taskButtons0_line1 resource.
        /// </summary>
        public static string PDMPendingChanges_taskButtons0_line1 {
            get {
                return ResourceManager.GetString("PDMPendingChanges_taskButtons0_line1", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMPendingChanges_taskButtons1_line0 resource.
        /// </summary>
        public static string PDMPendingChanges_taskButtons1_line0 {
            get {
                return ResourceManager.GetString("PDMPendingChanges_taskButtons1_line0", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMPendingChanges_taskButtons1_line1 resource.
        /// </summary>
        public static string PDMPendingChanges_taskButtons1_line1 {
            get {
                return ResourceManager.GetString("PDMPendingChanges_taskButtons1_line1", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMPropertiesPaletteGreen resource.
        /// </summary>
        public static global::System.Drawing.Bitmap PDMPropertiesPaletteGreen {
            get {
                object obj = ResourceManager.GetObject("PDMPropertiesPaletteGreen", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Returns the cached PDMPropertiesPaletteSettingsForm_HelpSource resource.
        /// </summary>
        public static string PDMPropertiesPaletteSettingsForm_HelpSource {
            get {
                return ResourceManager.GetString("PDMPropertiesPaletteSettingsForm_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSelectChangeUserForm_HelpSource resource.
        /// </summary>
        public static string PDMSelectChangeUserForm_HelpSource {
            get {
                return ResourceManager.GetString("PDMSelectChangeUserForm_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettings_SaveChangesOnRefresh resource.
        /// </summary>
        public static string PDMSettings_SaveChangesOnRefresh {
            get {
                return ResourceManager.GetString("PDMSettings_SaveChangesOnRefresh", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettings_SaveChangesOnRefreshOption1 resource.
        /// </summary>
        public static string PDMSettings_SaveChangesOnRefreshOption1 {
            get {
                return ResourceManager.GetString("PDMSettings_SaveChangesOnRefreshOption1", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettings_SaveChangesOnRefreshOption2 resource.
        /// </summary>
        public static string PDMSettings_SaveChangesOnRefreshOption2 {
            get {
                return ResourceManager.GetString("PDMSettings_SaveChangesOnRefreshOption2", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_automaticallyRefreshDataChkBox_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_automaticallyRefreshDataChkBox_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_automaticallyRefreshDataChkBox_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_cacheExistingTagsChkBox_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_cacheExistingTagsChkBox_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_cacheExistingTagsChkBox_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_dwgTrueViewPathLbl_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_dwgTrueViewPathLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_dwgTrueViewPathLbl_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_enableAutosaveChkBox_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_enableAutosaveChkBox_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_enableAutosaveChkBox_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_executeTagConflictCheckOnProjectLoadChkBox_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_executeTagConflictCheckOnProjectLoadChkBox_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_executeTagConflictCheckOnProjectLoadChkBox_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_generalTabPage_HelpSource resource.
        /// </summary>
        public static string PDMSettingsForm_generalTabPage_HelpSource {
            get {
                return ResourceManager.GetString("PDMSettingsForm_generalTabPage_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_generalTabPage_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_generalTabPage_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_generalTabPage_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_groupPLGChkbox_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_groupPLGChkbox_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_groupPLGChkbox_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_groupSymbolsChkbox_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_groupSymbolsChkbox_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_groupSymbolsChkbox_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_grpAutoCADVersion_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_grpAutoCADVersion_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_grpAutoCADVersion_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_grpColors_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_grpColors_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_grpColors_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_grpDwgTrueView_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_grpDwgTrueView_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_grpDwgTrueView_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_grpNPOColors_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_grpNPOColors_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_grpNPOColors_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_grpNPOOthers_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_grpNPOOthers_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_grpNPOOthers_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_grpOthers_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_grpOthers_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_grpOthers_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_grpSelListBehaviour_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_grpSelListBehaviour_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_grpSelListBehaviour_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_grpSqlScripting_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_grpSqlScripting_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_grpSqlScripting_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_grpTagConflicts_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_grpTagConflicts_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_grpTagConflicts_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_HelpSource resource.
        /// </summary>
        public static string PDMSettingsForm_HelpSource {
            get {
                return ResourceManager.GetString("PDMSettingsForm_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_noSaveChangesOnRefreshChk_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_noSaveChangesOnRefreshChk_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_noSaveChangesOnRefreshChk_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_npoTabPage_HelpSource resource.
        /// </summary>
        public static string PDMSettingsForm_npoTabPage_HelpSource {
            get {
                return ResourceManager.GetString("PDMSettingsForm_npoTabPage_HelpSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the cached PDMSettingsForm_npoTabPage_ToolTip resource.
        /// </summary>
        public static string PDMSettingsForm_npoTabPage_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_npoTabPage_ToolTip", resourceCulture);
            }
        }
    }
}
