namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string PipeBendDefalutText {
            get {
                return ResourceManager.GetString("PipeBendDefalutText", resourceCulture);
            }
        }
        
        public static string PipeLineGroup_SizeProperty {
            get {
                return ResourceManager.GetString("PipeLineGroup_SizeProperty", resourceCulture);
            }
        }
        
        public static string PipeLineGroup_SpecProperty {
            get {
                return ResourceManager.GetString("PipeLineGroup_SpecProperty", resourceCulture);
            }
        }
        
        public static string Pipelines {
            get {
                return ResourceManager.GetString("Pipelines", resourceCulture);
            }
        }
        
        public static string PipeSegmentsText {
            get {
                return ResourceManager.GetString("PipeSegmentsText", resourceCulture);
            }
        }
        
        public static string PipeSpecCheckedOutDialog_PlantSpecDrivenPropsNotCreatedExplanation {
            get {
                return ResourceManager.GetString("PipeSpecCheckedOutDialog_PlantSpecDrivenPropsNotCreatedExplanation", resourceCulture);
            }
        }
        
        public static string PipeSpecsInPIDDetailsText {
            get {
                return ResourceManager.GetString("PipeSpecsInPIDDetailsText", resourceCulture);
            }
        }
        
        public static string PipeSpecsInPIDText {
            get {
                return ResourceManager.GetString("PipeSpecsInPIDText", resourceCulture);
            }
        }
        
        public static string PipingConnectionSettingsText {
            get {
                return ResourceManager.GetString("PipingConnectionSettingsText", resourceCulture);
            }
        }
        
        public static string PlaceCmdSizeArg_en {
            get {
                return ResourceManager.GetString("PlaceCmdSizeArg_en", resourceCulture);
            }
        }
        
        public static string PlaceCmdSpecificationArg_en {
            get {
                return ResourceManager.GetString("PlaceCmdSpecificationArg_en", resourceCulture);
            }
        }
        
        public static string Plant3dDrawings {
            get {
                return ResourceManager.GetString("Plant3dDrawings", resourceCulture);
            }
        }
        
        public static string PlantCloud_AllAccounts {
            get {
                return ResourceManager.GetString("PlantCloud_AllAccounts", resourceCulture);
            }
        }
        
        public static string PlantCloud_AllProjects {
            get {
                return ResourceManager.GetString("PlantCloud_AllProjects", resourceCulture);
            }
        }
        
        public static string PlantCloud_AlreadyCheckedOut_Content00 {
            get {
                return ResourceManager.GetString("PlantCloud_AlreadyCheckedOut_Content00", resourceCulture);
            }
        }
        
        public static string PlantCloud_AlreadyCheckedOut_Content10 {
            get {
                return ResourceManager.GetString("PlantCloud_AlreadyCheckedOut_Content10", resourceCulture);
            }
        }
        
        public static string PlantCloud_AlreadyCheckedOut_Content11 {
            get {
                return ResourceManager.GetString("PlantCloud_AlreadyCheckedOut_Content11", resourceCulture);
            }
        }
        
        public static string PlantCloud_AlreadyCheckedOut_Main {
            get {
                return ResourceManager.GetString("PlantCloud_AlreadyCheckedOut_Main", resourceCulture);
            }
        }
        
        public static string PlantCloud_AutoCADNotInstalled_Content0 {
            get {
                return ResourceManager.GetString("PlantCloud_AutoCADNotInstalled_Content0", resourceCulture);
            }
        }
        
        public static string PlantCloud_AutoCADNotInstalled_Content10 {
            get {
                return ResourceManager.GetString("PlantCloud_AutoCADNotInstalled_Content10", resourceCulture);
            }
        }
        
        public static string PlantCloud_AutoCADNotInstalled_Content11 {
            get {
                return ResourceManager.GetString("PlantCloud_AutoCADNotInstalled_Content11", resourceCulture);
            }
        }
        
        public static string PlantCloud_AutoCADNotInstalled_Main {
            get {
                return ResourceManager.GetString("PlantCloud_AutoCADNotInstalled_Main", resourceCulture);
            }
        }
        
        public static string PlantCloud_CannotCheckOut_Content0 {
            get {
                return ResourceManager.GetString("PlantCloud_CannotCheckOut_Content0", resourceCulture);
            }
        }
        
        public static string PlantCloud_CannotCheckOut_Content1 {
            get {
                return ResourceManager.GetString("PlantCloud_CannotCheckOut_Content1", resourceCulture);
            }
        }
        
        public static string PlantCloud_CannotCheckOut_ExpandInfo {
            get {
                return ResourceManager.GetString("PlantCloud_CannotCheckOut_ExpandInfo", resourceCulture);
            }
        }
        
        public static string PlantCloud_CannotCheckOut_Main {
            get {
                return ResourceManager.GetString("PlantCloud_CannotCheckOut_Main", resourceCulture);
            }
        }
        
        public static string PlantCloud_CannotCheckOut_Task00 {
            get {
                return ResourceManager.GetString("PlantCloud_CannotCheckOut_Task00", resourceCulture);
            }
        }
        
        public static string PlantCloud_CannotCheckOut_Task01 {
            get {
                return ResourceManager.GetString("PlantCloud_CannotCheckOut_Task01", resourceCulture);
            }
        }
        
        public static string PlantCloud_CannotCheckOut_Task10 {
            get {
                return ResourceManager.GetString("PlantCloud_CannotCheckOut_Task10", resourceCulture);
            }
        }
        
        public static string PlantCloud_CannotCheckOut_Task11 {
            get {
                return ResourceManager.GetString("PlantCloud_CannotCheckOut_Task11", resourceCulture);
            }
        }
        
        public static string PlantCloud_CannotCheckOut_Task20 {
            get {
                return ResourceManager.GetString("PlantCloud_CannotCheckOut_Task20", resourceCulture);
            }
        }
        
        public static string PlantCloud_CannotCheckOut_Task21 {
            get {
                return ResourceManager.GetString("PlantCloud_CannotCheckOut_Task21", resourceCulture);
            }
        }
        
        public static string PlantCloud_CannotOpenSameProjectTwice_Content0 {
            get {
                return ResourceManager.GetString("PlantCloud_CannotOpenSameProjectTwice_Content0", resourceCulture);
            }
        }
        
        public static string PlantCloud_CannotOpenSameProjectTwice_Main {
            get {
                return ResourceManager.GetString("PlantCloud_CannotOpenSameProjectTwice_Main", resourceCulture);
            }
        }
        
        public static string PlantCloud_CheckIn_PDMRelationshipTypes {
            get {
                return ResourceManager.GetString("PlantCloud_CheckIn_PDMRelationshipTypes", resourceCulture);
            }
        }
        
        public static string PlantCloud_Checking_In_DataCaches_ALL_Users {
            get {
                return ResourceManager.GetString("PlantCloud_Checking_In_DataCaches_ALL_Users", resourceCulture);
            }
        }
        
        public static string PlantCloud_Checking_In_PDMDataCache {
            get {
                return ResourceManager.GetString("PlantCloud_Checking_In_PDMDataCache", resourceCulture);
            }
        }
        
        public static string PlantCloud_Checking_In_PDMNpoCache {
            get {
                return ResourceManager.GetString("PlantCloud_Checking_In_PDMNpoCache", resourceCulture);
            }
        }
        
        public static string PlantCloud_Checking_In_Preparation {
            get {
                return ResourceManager.GetString("PlantCloud_Checking_In_Preparation", resourceCulture);
            }
        }
        
        public static string PlantCloud_Checking_Out_DataCache_Current_User {
            get {
                return ResourceManager.GetString("PlantCloud_Checking_Out_DataCache_Current_User", resourceCulture);
            }
        }
        
        public static string PlantCloud_CheckOut_PDMRelationshipTypes {
            get {
                return ResourceManager.GetString("PlantCloud_CheckOut_PDMRelationshipTypes", resourceCulture);
            }
        }
        
        public static string PlantCloud_CollabDialog_A360Projects {
            get {
                return ResourceManager.GetString("PlantCloud_CollabDialog_A360Projects", resourceCulture);
            }
        }
        
        public static string PlantCloud_CollabDialog_Hubs {
            get {
                return ResourceManager.GetString("PlantCloud_CollabDialog_Hubs", resourceCulture);
            }
        }
        
        public static string PlantCloud_CollabDialog_OpenProject {
            get {
                return ResourceManager.GetString("PlantCloud_CollabDialog_OpenProject", resourceCulture);
            }
        }
        
        public static string PlantCloud_CollabDialog_SelectAccount {
            get {
                return ResourceManager.GetString("PlantCloud_CollabDialog_SelectAccount", resourceCulture);
            }
        }
        
        public static string PlantCloud_CollabDialog_SelectProject {
            get {
                return ResourceManager.GetString("PlantCloud_CollabDialog_SelectProject", resourceCulture);
            }
        }
        
        public static string PlantCloud_CollabDialog_Title {
            get {
                return ResourceManager.GetString("PlantCloud_CollabDialog_Title", resourceCulture);
            }
        }
        
        public static string PlantCloud_CollabDialog_Title_Target {
            get {
                return ResourceManager.GetString("PlantCloud_CollabDialog_Title_Target", resourceCulture);
            }
        }
        
        public static string PlantCloud_Dialog_CannotCheckOut_Content {
            get {
                return ResourceManager.GetString("PlantCloud_Dialog_CannotCheckOut_Content", resourceCulture);
            }
        }
        
        public static string PlantCloud_Dialog_CannotCheckOut_Line0 {
            get {
                return ResourceManager.GetString("PlantCloud_Dialog_CannotCheckOut_Line0", resourceCulture);
            }
        }
        
        public static string PlantCloud_Dialog_CannotCheckOut_Main {
            get {
                return ResourceManager.GetString("PlantCloud_Dialog_CannotCheckOut_Main", resourceCulture);
            }
        }
        
        public static string PlantCloud_Dialog_CannotCheckOutNPO_Line0 {
            get {
                return ResourceManager.GetString("PlantCloud_Dialog_CannotCheckOutNPO_Line0", resourceCulture);
            }
        }
        
        public static string PlantCloud_Dialog_CannotCheckOutNPO_Line1 {
            get {
                return ResourceManager.GetString("PlantCloud_Dialog_CannotCheckOutNPO_Line1", resourceCulture);
            }
        }
        
        public static string PlantCloud_Dialog_CannotCheckOutNPO_Main {
            get {
                return ResourceManager.GetString("PlantCloud_Dialog_CannotCheckOutNPO_Main", resourceCulture);
            }
        }
        
        public static string PlantCloud_Dialog_CannotCheckOutNPOSameUser_Line0 {
            get {
                return ResourceManager.GetString("PlantCloud_Dialog_CannotCheckOutNPOSameUser_Line0", resourceCulture);
            }
        }
        
        public static string PlantCloud_Dialog_CannotCheckOutNPOSameUser_Line1 {
            get {
                return ResourceManager.GetString("PlantCloud_Dialog_CannotCheckOutNPOSameUser_Line1", resourceCulture);
            }
        }
        
        public static string PlantCloud_Dialog_CannotCheckOutNPOXml_Content {
            get {
                return ResourceManager.GetString("PlantCloud_Dialog_CannotCheckOutNPOXml_Content", resourceCulture);
            }
        }
        
        public static string PlantCloud_Dialog_CannotCheckOutNPOXml_Details {
            get {
                return ResourceManager.GetString("PlantCloud_Dialog_CannotCheckOutNPOXml_Details", resourceCulture);
            }
        }
        
        public static string PlantCloud_Dialog_CannotCheckOutNPOXml_Main {
            get {
                return ResourceManager.GetString("PlantCloud_Dialog_CannotCheckOutNPOXml_Main", resourceCulture);
            }
        }
        
        public static string PlantCloud_Downloading_DataCaches {
            get {
                return ResourceManager.GetString("PlantCloud_Downloading_DataCaches", resourceCulture);
            }
        }
        
        public static string PlantCloud_Downloading_DataCaches_Other_Users {
            get {
                return ResourceManager.GetString("PlantCloud_Downloading_DataCaches_Other_Users", resourceCulture);
            }
        }
        
        public static string PlantCloud_Downloading_PDMNpoCache {
            get {
                return ResourceManager.GetString("PlantCloud_Downloading_PDMNpoCache", resourceCulture);
            }
        }
        
        public static string PlantCloud_Downloading_PDMRelationshipTypes {
            get {
                return ResourceManager.GetString("PlantCloud_Downloading_PDMRelationshipTypes", resourceCulture);
            }
        }
        
        public static string PlantCloud_DownloadingPtFile {
            get {
                return ResourceManager.GetString("PlantCloud_DownloadingPtFile", resourceCulture);
            }
        }
        
        public static string PlantCloud_DownloaingPlantProject {
            get {
                return ResourceManager.GetString("PlantCloud_DownloaingPlantProject", resourceCulture);
            }
        }
        
        public static string PlantCloud_LoadingPlantProjects {
            get {
                return ResourceManager.GetString("PlantCloud_LoadingPlantProjects", resourceCulture);
            }
        }
        
        public static string PlantCloud_LoadingProjects {
            get {
                return ResourceManager.GetString("PlantCloud_LoadingProjects", resourceCulture);
            }
        }
        
        public static string PlantCloud_Msg_CheckingIn {
            get {
                return ResourceManager.GetString("PlantCloud_Msg_CheckingIn", resourceCulture);
            }
        }
        
        public static string PlantCloud_Msg_CheckingOut {
            get {
                return ResourceManager.GetString("PlantCloud_Msg_CheckingOut", resourceCulture);
            }
        }
        
        public static string PlantCloud_Msg_LoginFailed {
            get {
                return ResourceManager.GetString("PlantCloud_Msg_LoginFailed", resourceCulture);
            }
        }
        
        public static string PlantCloud_PlantProjects {
            get {
                return ResourceManager.GetString("PlantCloud_PlantProjects", resourceCulture);
            }
        }
        
        public static string PlantCloud_ReadOnlyMode {
            get {
                return ResourceManager.GetString("PlantCloud_ReadOnlyMode", resourceCulture);
            }
        }
        
        public static string PlantCloud_Refreshing_From_Project {
            get {
                return ResourceManager.GetString("PlantCloud_Refreshing_From_Project", resourceCulture);
            }
        }
        
        public static string PlantCloud_SaveChangesOnRefresh_Content0 {
            get {
                return ResourceManager.GetString("PlantCloud_SaveChangesOnRefresh_Content0", resourceCulture);
            }
        }
        
        public static string PlantCloud_SaveChangesOnRefresh_Content1 {
            get {
                return ResourceManager.GetString("PlantCloud_SaveChangesOnRefresh_Content1", resourceCulture);
            }
        }
        
        public static string PlantCloud_SaveChangesOnRefresh_ExpandInfo {
            get {
                return ResourceManager.GetString("PlantCloud_SaveChangesOnRefresh_ExpandInfo", resourceCulture);
            }
        }
        
        public static string PlantCloud_SaveChangesOnRefresh_Main {
            get {
                return ResourceManager.GetString("PlantCloud_SaveChangesOnRefresh_Main", resourceCulture);
            }
        }
        
        public static string PlantCloud_SaveChangesOnRefresh_Task00 {
            get {
                return ResourceManager.GetString("PlantCloud_SaveChangesOnRefresh_Task00", resourceCulture);
            }
        }
        
        public static string PlantCloud_SaveChangesOnRefresh_Task01 {
            get {
                return ResourceManager.GetString("PlantCloud_SaveChangesOnRefresh_Task01", resourceCulture);
            }
        }
        
        public static string PlantCloud_SaveChangesOnRefresh_Task10 {
            get {
                return ResourceManager.GetString("PlantCloud_SaveChangesOnRefresh_Task10", resourceCulture);
            }
        }
        
        public static string PlantCloud_SaveChangesOnRefresh_Task11 {
            get {
                return ResourceManager.GetString("PlantCloud_SaveChangesOnRefresh_Task11", resourceCulture);
            }
        }
        
        public static string PlantCloud_VaultColumn_LastModified {
            get {
                return ResourceManager.GetString("PlantCloud_VaultColumn_LastModified", resourceCulture);
            }
        }
        
        public static string PlantCloud_VaultColumn_ProjectDescription {
            get {
                return ResourceManager.GetString("PlantCloud_VaultColumn_ProjectDescription", resourceCulture);
            }
        }
        
        public static string PlantCloud_VaultColumn_ProjectName {
            get {
                return ResourceManager.GetString("PlantCloud_VaultColumn_ProjectName", resourceCulture);
            }
        }
        
        public static string PlantCloud_VaultColumn_VaultFolderPath {
            get {
                return ResourceManager.GetString("PlantCloud_VaultColumn_VaultFolderPath", resourceCulture);
            }
        }
        
        public static string PlantDataManagerSettings {
            get {
                return ResourceManager.GetString("PlantDataManagerSettings", resourceCulture);
            }
        }
        
        public static string PlantExpressToolsSettings {
            get {
                return ResourceManager.GetString("PlantExpressToolsSettings", resourceCulture);
            }
        }
        
        public static string PlantLink_NoDialogWhenLoopLimitReached {
            get {
                return ResourceManager.GetString("PlantLink_NoDialogWhenLoopLimitReached", resourceCulture);
            }
        }
        
        public static string PlantLink_Settings_RunSQLScriptsOnProjectLoad {
            get {
                return ResourceManager.GetString("PlantLink_Settings_RunSQLScriptsOnProjectLoad", resourceCulture);
            }
        }
        
        public static string PlantLink_Settings_SQLScripting {
            get {
                return ResourceManager.GetString("PlantLink_Settings_SQLScripting", resourceCulture);
            }
        }
        
        public static string PlantLink_Settings_SQLScripting_P3d {
            get {
                return ResourceManager.GetString("PlantLink_Settings_SQLScripting_P3d", resourceCulture);
            }
        }
        
        public static string PlantLink_Settings_SQLScripting_PId {
            get {
                return ResourceManager.GetString("PlantLink_Settings_SQLScripting_PId", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_ACA_CloseOnStartUp {
            get {
                return ResourceManager.GetString("PlantProjectManager_ACA_CloseOnStartUp", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_ACA_CloseOnStartUp_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectManager_ACA_CloseOnStartUp_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_ClearCache {
            get {
                return ResourceManager.GetString("PlantProjectManager_ClearCache", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_DrawingProperties_Category_Label {
            get {
                return ResourceManager.GetString("PlantProjectManager_DrawingProperties_Category_Label", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_DrawingProperties_Category_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectManager_DrawingProperties_Category_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_DrawingProperties_Label {
            get {
                return ResourceManager.GetString("PlantProjectManager_DrawingProperties_Label", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_DrawingProperties_Revision_Label {
            get {
                return ResourceManager.GetString("PlantProjectManager_DrawingProperties_Revision_Label", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_DrawingProperties_Revision_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectManager_DrawingProperties_Revision_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_DrawingProperties_Version_Label {
            get {
                return ResourceManager.GetString("PlantProjectManager_DrawingProperties_Version_Label", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_DrawingProperties_Version_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectManager_DrawingProperties_Version_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_HelpSource {
            get {
                return ResourceManager.GetString("PlantProjectManager_HelpSource", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_Label {
            get {
                return ResourceManager.GetString("PlantProjectManager_Label", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_PET_AlwaysSaveAndCloseDrawing {
            get {
                return ResourceManager.GetString("PlantProjectManager_PET_AlwaysSaveAndCloseDrawing", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_PET_AlwaysSaveAndCloseDrawing_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectManager_PET_AlwaysSaveAndCloseDrawing_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_PET_OpenOnStartUp {
            get {
                return ResourceManager.GetString("PlantProjectManager_PET_OpenOnStartUp", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_PET_OpenOnStartUp_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectManager_PET_OpenOnStartUp_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_PET_Preparation {
            get {
                return ResourceManager.GetString("PlantProjectManager_PET_Preparation", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_ShowSettingFiles {
            get {
                return ResourceManager.GetString("PlantProjectManager_ShowSettingFiles", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_ShowSettingFiles_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectManager_ShowSettingFiles_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectManager_Tab {
            get {
                return ResourceManager.GetString("PlantProjectManager_Tab", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap PlantProjectSetup {
            get {
                object obj = ResourceManager.GetObject("PlantProjectSetup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string PlantProjectSetup_Text {
            get {
                return ResourceManager.GetString("PlantProjectSetup_Text", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupColumnToolbar_AddBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupColumnToolbar_AddBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupColumnToolbar_DeleteBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupColumnToolbar_DeleteBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupColumnToolbar_MoveDownBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupColumnToolbar_MoveDownBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupColumnToolbar_MoveToBottomBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupColumnToolbar_MoveToBottomBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupColumnToolbar_MoveToTopBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupColumnToolbar_MoveToTopBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupColumnToolbar_MoveUpBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupColumnToolbar_MoveUpBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupColumnToolbar_RestoreBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupColumnToolbar_RestoreBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupColumnToolbar_ShowDeletedBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupColumnToolbar_ShowDeletedBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_AddBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_AddBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_AddBtnDisabled_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_AddBtnDisabled_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_BoltDefinitions_GroupControl_Text {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_BoltDefinitions_GroupControl_Text", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_BoltParts_Page_Text {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_BoltParts_Page_Text", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_BoltSet_Page_Text {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_BoltSet_Page_Text", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Categories_NullValuePrompt {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Categories_NullValuePrompt", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Categories_Text {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Categories_Text", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_CategoriesList_Error_Duplicate {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_CategoriesList_Error_Duplicate", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Category {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Category", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_ControlType_ArrayType {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_ControlType_ArrayType", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_ControlType_DateTimeType {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_ControlType_DateTimeType", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_ControlType_PickListType {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_ControlType_PickListType", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_ControlType_StringType {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_ControlType_StringType", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_CopyAsNewBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_CopyAsNewBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_DeleteBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_DeleteBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_DeleteBtn_ToolTip_DefaultAdd {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_DeleteBtn_ToolTip_DefaultAdd", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_GroupRow_TotalDeleted_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_GroupRow_TotalDeleted_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_GroupRow_TotalErrors_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_GroupRow_TotalErrors_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_GroupRow_TotalNew_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_GroupRow_TotalNew_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_GroupRow_TotalNumber_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_GroupRow_TotalNumber_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_MoveDownBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_MoveDownBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_MoveToBottomBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_MoveToBottomBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_MoveToTopBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_MoveToTopBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_MoveUpBtn_ToolTip {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_MoveUpBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_PartsTree_GroupControl_Text {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_PartsTree_GroupControl_Text", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Properties_CleanHidden {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Properties_CleanHidden", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Properties_CleanHidden_DisabledTooltip {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Properties_CleanHidden_DisabledTooltip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Properties_CleanHidden_EnabledTooltip {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Properties_CleanHidden_EnabledTooltip", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Properties_NullValuePrompt {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Properties_NullValuePrompt", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Properties_Text {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Properties_Text", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_PropertiesGrid_Error_Duplicate {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_PropertiesGrid_Error_Duplicate", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Property {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Property", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Property_Caption_AllowDbNull {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Property_Caption_AllowDbNull", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Property_Caption_ControlType {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Property_Caption_ControlType", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Property_Caption_DefaultValue {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Property_Caption_DefaultValue", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Property_Caption_Description {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Property_Caption_Description", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Property_Caption_DisplayName {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Property_Caption_DisplayName", resourceCulture);
            }
        }
        
        public static string PlantProjectSetupControl_Property_Caption_Name {
            get {
                return ResourceManager.GetString("PlantProjectSetupControl_Property_Caption_Name", resourceCulture);
            }
        }
    }
}
