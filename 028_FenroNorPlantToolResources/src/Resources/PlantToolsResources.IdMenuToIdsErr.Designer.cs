namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {

        public static string ID_MENU_PlantExpressTools_Lists_HelpSource {
            get {
                return ResourceManager.GetString("ID_MENU_PlantExpressTools_Lists_HelpSource", resourceCulture);
            }
        }
        
        public static string ID_MENU_PlantExpressTools_SelectionLists_HelpSource {
            get {
                return ResourceManager.GetString("ID_MENU_PlantExpressTools_SelectionLists_HelpSource", resourceCulture);
            }
        }
        
        public static string ID_MENU_PlantLink_HelpSource {
            get {
                return ResourceManager.GetString("ID_MENU_PlantLink_HelpSource", resourceCulture);
            }
        }
        
        public static string ID_MENU_PlantLink_MainDialog_HelpSource {
            get {
                return ResourceManager.GetString("ID_MENU_PlantLink_MainDialog_HelpSource", resourceCulture);
            }
        }
        
        public static string ID_MENU_PlantMigrationTool_HelpSource {
            get {
                return ResourceManager.GetString("ID_MENU_PlantMigrationTool_HelpSource", resourceCulture);
            }
        }
        
        public static string ID_MENU_PlantProjectCreate_HelpSource {
            get {
                return ResourceManager.GetString("ID_MENU_PlantProjectCreate_HelpSource", resourceCulture);
            }
        }
        
        public static string ID_MENU_PlantReporterExe_HelpSource {
            get {
                return ResourceManager.GetString("ID_MENU_PlantReporterExe_HelpSource", resourceCulture);
            }
        }
        
        public static string ID_MENU_PlantSpecDriven_HelpSource {
            get {
                return ResourceManager.GetString("ID_MENU_PlantSpecDriven_HelpSource", resourceCulture);
            }
        }
        
        public static string ID_MENU_PlantSync_HelpSource {
            get {
                return ResourceManager.GetString("ID_MENU_PlantSync_HelpSource", resourceCulture);
            }
        }
        
        public static string IDS_A360_ERR_PRJ_OUT_OF_SYNC_CONTENT {
            get {
                return ResourceManager.GetString("IDS_A360_ERR_PRJ_OUT_OF_SYNC_CONTENT", resourceCulture);
            }
        }
        
        public static string IDS_A360_ERR_PRJ_OUT_OF_SYNC_CONTENT_TRY_AGAIN {
            get {
                return ResourceManager.GetString("IDS_A360_ERR_PRJ_OUT_OF_SYNC_CONTENT_TRY_AGAIN", resourceCulture);
            }
        }
        
        public static string IDS_A360_ERR_PRJ_OUT_OF_SYNC_MAIN {
            get {
                return ResourceManager.GetString("IDS_A360_ERR_PRJ_OUT_OF_SYNC_MAIN", resourceCulture);
            }
        }
        
        public static string IDS_A360_PROGRESS_REFRESH_ALL_MSG {
            get {
                return ResourceManager.GetString("IDS_A360_PROGRESS_REFRESH_ALL_MSG", resourceCulture);
            }
        }
        
        public static string IDS_A360_PROGRESS_REFRESH_ALL_TITLE {
            get {
                return ResourceManager.GetString("IDS_A360_PROGRESS_REFRESH_ALL_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_A360_PROGRESS_REFRESH_MSG {
            get {
                return ResourceManager.GetString("IDS_A360_PROGRESS_REFRESH_MSG", resourceCulture);
            }
        }
        
        public static string IDS_A360_PROJECT {
            get {
                return ResourceManager.GetString("IDS_A360_PROJECT", resourceCulture);
            }
        }
        
        public static string IDS_A360_PROJECT_NODE_OFFLINE_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_A360_PROJECT_NODE_OFFLINE_TOOLTIP", resourceCulture);
            }
        }
        
        public static string IDS_A360_PROJECT_NODE_OFFLINE_TOOLTIP_SECONDARY {
            get {
                return ResourceManager.GetString("IDS_A360_PROJECT_NODE_OFFLINE_TOOLTIP_SECONDARY", resourceCulture);
            }
        }
        
        public static string IDS_A360_SYNC_DOWN_INCOMPLETE_MAIN {
            get {
                return ResourceManager.GetString("IDS_A360_SYNC_DOWN_INCOMPLETE_MAIN", resourceCulture);
            }
        }
        
        public static string IDS_ACAD_ALERT_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("IDS_ACAD_ALERT_DIALOG_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_ACAD_MSG_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("IDS_ACAD_MSG_DIALOG_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_ADD_DWG_NODE_NOT_SELECTED_MSG {
            get {
                return ResourceManager.GetString("IDS_ADD_DWG_NODE_NOT_SELECTED_MSG", resourceCulture);
            }
        }
        
        public static string IDS_ADD_DWG_PIPE_SPECS_NODE_MSG {
            get {
                return ResourceManager.GetString("IDS_ADD_DWG_PIPE_SPECS_NODE_MSG", resourceCulture);
            }
        }
        
        public static string IDS_ADD_DWG_XREF_NODE {
            get {
                return ResourceManager.GetString("IDS_ADD_DWG_XREF_NODE", resourceCulture);
            }
        }
        
        public static string IDS_ADD_HISTORY_END_EDIT_NA {
            get {
                return ResourceManager.GetString("IDS_ADD_HISTORY_END_EDIT_NA", resourceCulture);
            }
        }
        
        public static string IDS_ASSIGN_ANNOTATION_FORMAT_PROMPT {
            get {
                return ResourceManager.GetString("IDS_ASSIGN_ANNOTATION_FORMAT_PROMPT", resourceCulture);
            }
        }
        
        public static string IDS_ATTACH_FROM_P360_TITLE {
            get {
                return ResourceManager.GetString("IDS_ATTACH_FROM_P360_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_ATTACH_FROM_VALUT_TITLE {
            get {
                return ResourceManager.GetString("IDS_ATTACH_FROM_VALUT_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_ACQFAILED {
            get {
                return ResourceManager.GetString("IDS_AUDIT_ACQFAILED", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_ACQFIXEDMODECOL {
            get {
                return ResourceManager.GetString("IDS_AUDIT_ACQFIXEDMODECOL", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_ACQFIXEDSUMMARY {
            get {
                return ResourceManager.GetString("IDS_AUDIT_ACQFIXEDSUMMARY", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_BEGIN {
            get {
                return ResourceManager.GetString("IDS_AUDIT_BEGIN", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_CHECKINGACQ {
            get {
                return ResourceManager.GetString("IDS_AUDIT_CHECKINGACQ", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_CHECKINGDBRECORD {
            get {
                return ResourceManager.GetString("IDS_AUDIT_CHECKINGDBRECORD", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_CHECKINGDRAWING {
            get {
                return ResourceManager.GetString("IDS_AUDIT_CHECKINGDRAWING", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_CHECKINGTAGREGISTRY {
            get {
                return ResourceManager.GetString("IDS_AUDIT_CHECKINGTAGREGISTRY", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_CURRENTPROJECT {
            get {
                return ResourceManager.GetString("IDS_AUDIT_CURRENTPROJECT", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_DRAWINGNOTFOUND {
            get {
                return ResourceManager.GetString("IDS_AUDIT_DRAWINGNOTFOUND", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_DUPLICATE_TAG {
            get {
                return ResourceManager.GetString("IDS_AUDIT_DUPLICATE_TAG", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_ERRORSFOUND {
            get {
                return ResourceManager.GetString("IDS_AUDIT_ERRORSFOUND", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_INCONSISTENTDRAWING {
            get {
                return ResourceManager.GetString("IDS_AUDIT_INCONSISTENTDRAWING", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_INCONSISTENTDRAWING2 {
            get {
                return ResourceManager.GetString("IDS_AUDIT_INCONSISTENTDRAWING2", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_INCONSISTENTDRAWING3 {
            get {
                return ResourceManager.GetString("IDS_AUDIT_INCONSISTENTDRAWING3", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_LINENUMBERREMOVED {
            get {
                return ResourceManager.GetString("IDS_AUDIT_LINENUMBERREMOVED", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_LINENUMBERSSUMMARY {
            get {
                return ResourceManager.GetString("IDS_AUDIT_LINENUMBERSSUMMARY", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_LOG {
            get {
                return ResourceManager.GetString("IDS_AUDIT_LOG", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_LOG_VAULT {
            get {
                return ResourceManager.GetString("IDS_AUDIT_LOG_VAULT", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_NOERRORS {
            get {
                return ResourceManager.GetString("IDS_AUDIT_NOERRORS", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_PORTRECORDCREATED {
            get {
                return ResourceManager.GetString("IDS_AUDIT_PORTRECORDCREATED", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_PORTRECORDREMOVED {
            get {
                return ResourceManager.GetString("IDS_AUDIT_PORTRECORDREMOVED", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_PROJECTPART {
            get {
                return ResourceManager.GetString("IDS_AUDIT_PROJECTPART", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_RECORDAUDITED {
            get {
                return ResourceManager.GetString("IDS_AUDIT_RECORDAUDITED", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_RECORDDELETED {
            get {
                return ResourceManager.GetString("IDS_AUDIT_RECORDDELETED", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_RECORDNOTEXIST {
            get {
                return ResourceManager.GetString("IDS_AUDIT_RECORDNOTEXIST", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_RECORDNOTEXIST_LOG {
            get {
                return ResourceManager.GetString("IDS_AUDIT_RECORDNOTEXIST_LOG", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_RECORDSDELETED {
            get {
                return ResourceManager.GetString("IDS_AUDIT_RECORDSDELETED", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_ROWSDELETED {
            get {
                return ResourceManager.GetString("IDS_AUDIT_ROWSDELETED", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_TAGADDED {
            get {
                return ResourceManager.GetString("IDS_AUDIT_TAGADDED", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_TAGDELETED {
            get {
                return ResourceManager.GetString("IDS_AUDIT_TAGDELETED", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_TAGHASBEENADDED {
            get {
                return ResourceManager.GetString("IDS_AUDIT_TAGHASBEENADDED", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_TAGHASBEENDELETED {
            get {
                return ResourceManager.GetString("IDS_AUDIT_TAGHASBEENDELETED", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_UNSAVEDDATA {
            get {
                return ResourceManager.GetString("IDS_AUDIT_UNSAVEDDATA", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_VAULT_DIFF_FILES {
            get {
                return ResourceManager.GetString("IDS_AUDIT_VAULT_DIFF_FILES", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_VAULT_MASTER_AUDIT {
            get {
                return ResourceManager.GetString("IDS_AUDIT_VAULT_MASTER_AUDIT", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_VAULT_MUST_BE {
            get {
                return ResourceManager.GetString("IDS_AUDIT_VAULT_MUST_BE", resourceCulture);
            }
        }
        
        public static string IDS_AUDIT_VAULT_SYNCING {
            get {
                return ResourceManager.GetString("IDS_AUDIT_VAULT_SYNCING", resourceCulture);
            }
        }
        
        public static string IDS_BOTTOM_MULTIPLE_NODES_MSG {
            get {
                return ResourceManager.GetString("IDS_BOTTOM_MULTIPLE_NODES_MSG", resourceCulture);
            }
        }
        
        public static string IDS_BOTTOM_PANEL_DETAILS {
            get {
                return ResourceManager.GetString("IDS_BOTTOM_PANEL_DETAILS", resourceCulture);
            }
        }
        
        public static string IDS_BOTTOM_PANEL_PREVIEW {
            get {
                return ResourceManager.GetString("IDS_BOTTOM_PANEL_PREVIEW", resourceCulture);
            }
        }
        
        public static string IDS_CALGARY_XREF_DETAILS_INFO_FOR_FOLDER {
            get {
                return ResourceManager.GetString("IDS_CALGARY_XREF_DETAILS_INFO_FOR_FOLDER", resourceCulture);
            }
        }
        
        public static string IDS_CALGARY_XREF_DETAILS_INFO1 {
            get {
                return ResourceManager.GetString("IDS_CALGARY_XREF_DETAILS_INFO1", resourceCulture);
            }
        }
        
        public static string IDS_CALGARY_XREF_DETAILS_INFO11 {
            get {
                return ResourceManager.GetString("IDS_CALGARY_XREF_DETAILS_INFO11", resourceCulture);
            }
        }
        
        public static string IDS_CALGARY_XREF_DETAILS_INFO3 {
            get {
                return ResourceManager.GetString("IDS_CALGARY_XREF_DETAILS_INFO3", resourceCulture);
            }
        }
        
        public static string IDS_CLOUD_CONTEXTMENU_COLLABORATION {
            get {
                return ResourceManager.GetString("IDS_CLOUD_CONTEXTMENU_COLLABORATION", resourceCulture);
            }
        }
        
        public static string IDS_CLOUD_CONTEXTMENU_VAULT {
            get {
                return ResourceManager.GetString("IDS_CLOUD_CONTEXTMENU_VAULT", resourceCulture);
            }
        }
        
        public static string IDS_COLLABORATION_EXTERNALY_OPEN_MERGE {
            get {
                return ResourceManager.GetString("IDS_COLLABORATION_EXTERNALY_OPEN_MERGE", resourceCulture);
            }
        }
        
        public static string IDS_COLLABORATION_SYNC_TITLE {
            get {
                return ResourceManager.GetString("IDS_COLLABORATION_SYNC_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_COLLAPSE {
            get {
                return ResourceManager.GetString("IDS_COLLAPSE", resourceCulture);
            }
        }
        
        public static string IDS_COMPRESS_BEGIN {
            get {
                return ResourceManager.GetString("IDS_COMPRESS_BEGIN", resourceCulture);
            }
        }
        
        public static string IDS_Copy_ortho_dwg {
            get {
                return ResourceManager.GetString("IDS_Copy_ortho_dwg", resourceCulture);
            }
        }
        
        public static string IDS_CURRENTLY_BELONGS_TO_PROJECT {
            get {
                return ResourceManager.GetString("IDS_CURRENTLY_BELONGS_TO_PROJECT", resourceCulture);
            }
        }
        
        public static string IDS_DEFAULT_MODEL_FILE_DIR {
            get {
                return ResourceManager.GetString("IDS_DEFAULT_MODEL_FILE_DIR", resourceCulture);
            }
        }
        
        public static string IDS_DEFAULT_PRODISO_DIR {
            get {
                return ResourceManager.GetString("IDS_DEFAULT_PRODISO_DIR", resourceCulture);
            }
        }
        
        public static string IDS_DEFAULT_RELATED_FILES_DIR {
            get {
                return ResourceManager.GetString("IDS_DEFAULT_RELATED_FILES_DIR", resourceCulture);
            }
        }
        
        public static string IDS_DEFAULT_SPEC_SHEET_DIR {
            get {
                return ResourceManager.GetString("IDS_DEFAULT_SPEC_SHEET_DIR", resourceCulture);
            }
        }
        
        public static string IDS_DELETE_MAPPING_CONFIRM_MESSAGE {
            get {
                return ResourceManager.GetString("IDS_DELETE_MAPPING_CONFIRM_MESSAGE", resourceCulture);
            }
        }
        
        public static string IDS_DELETELOCALWSFILESDLG_CONTENT0 {
            get {
                return ResourceManager.GetString("IDS_DELETELOCALWSFILESDLG_CONTENT0", resourceCulture);
            }
        }
        
        public static string IDS_DELETELOCALWSFILESDLG_INSTRUCTION {
            get {
                return ResourceManager.GetString("IDS_DELETELOCALWSFILESDLG_INSTRUCTION", resourceCulture);
            }
        }
        
        public static string IDS_DELETELOCALWSFILESDLG_TASK0 {
            get {
                return ResourceManager.GetString("IDS_DELETELOCALWSFILESDLG_TASK0", resourceCulture);
            }
        }
        
        public static string IDS_DELETELOCALWSFILESDLG_TASK1 {
            get {
                return ResourceManager.GetString("IDS_DELETELOCALWSFILESDLG_TASK1", resourceCulture);
            }
        }
        
        public static string IDS_Details {
            get {
                return ResourceManager.GetString("IDS_Details", resourceCulture);
            }
        }
        
        public static string IDS_DUPLICATE_MAPPING_WARNING_MESSAGE {
            get {
                return ResourceManager.GetString("IDS_DUPLICATE_MAPPING_WARNING_MESSAGE", resourceCulture);
            }
        }
        
        public static string IDS_DWGS_ALREADY_EXIST {
            get {
                return ResourceManager.GetString("IDS_DWGS_ALREADY_EXIST", resourceCulture);
            }
        }
        
        public static string IDS_DWGS_IN_OTHER_PROJECT_ADVICE {
            get {
                return ResourceManager.GetString("IDS_DWGS_IN_OTHER_PROJECT_ADVICE", resourceCulture);
            }
        }
        
        public static string IDS_DWGS_PRJ_UNITTYPE_MISMATCH {
            get {
                return ResourceManager.GetString("IDS_DWGS_PRJ_UNITTYPE_MISMATCH", resourceCulture);
            }
        }
        
        public static string IDS_DWGS_UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("IDS_DWGS_UNKNOWN_ERROR", resourceCulture);
            }
        }
        
        public static string IDS_DWGS_WBLOCKED {
            get {
                return ResourceManager.GetString("IDS_DWGS_WBLOCKED", resourceCulture);
            }
        }
        
        public static string IDS_EDIT_VIEW_TOOLTIP_DETAILS {
            get {
                return ResourceManager.GetString("IDS_EDIT_VIEW_TOOLTIP_DETAILS", resourceCulture);
            }
        }
        
        public static string IDS_EDIT_VIEW_TOOLTIP_TITLE {
            get {
                return ResourceManager.GetString("IDS_EDIT_VIEW_TOOLTIP_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_CONNECTION_LOST {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_CONNECTION_LOST", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_CONNECTION_LOST_DETAIL {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_CONNECTION_LOST_DETAIL", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_CONNECTION_LOST_DETAIL_INSTRUCTION {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_CONNECTION_LOST_DETAIL_INSTRUCTION", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_CONNECTION_LOST_INSTRUCTION {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_CONNECTION_LOST_INSTRUCTION", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_DWG_EXTERNALY_MODIFIED {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_DWG_EXTERNALY_MODIFIED", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_ERROR {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_ERROR", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_FAIL_TO_GET_FILE {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_FAIL_TO_GET_FILE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_FILE_CHECKEDOUT {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_FILE_CHECKEDOUT", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_FILE_EXISTS {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_FILE_EXISTS", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_FOLDER_EXISTS {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_FOLDER_EXISTS", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_FOLDER_NOT_EXISTS {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_FOLDER_NOT_EXISTS", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_PROJECT_EXISTS {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_PROJECT_EXISTS", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_SVC_DOWN {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_SVC_DOWN", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_SVC_DOWN_DETAIL {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_SVC_DOWN_DETAIL", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_SVC_DOWN_DETAIL_INSTRUCTION {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_SVC_DOWN_DETAIL_INSTRUCTION", resourceCulture);
            }
        }
        
        public static string IDS_ERR_A360_SVC_DOWN_INSTRUCTION {
            get {
                return ResourceManager.GetString("IDS_ERR_A360_SVC_DOWN_INSTRUCTION", resourceCulture);
            }
        }
        
        public static string IDS_ERR_ACAD_BUSY {
            get {
                return ResourceManager.GetString("IDS_ERR_ACAD_BUSY", resourceCulture);
            }
        }
        
        public static string IDS_ERR_ASSIGN_ANNOTATION_FORMAT_REJECT {
            get {
                return ResourceManager.GetString("IDS_ERR_ASSIGN_ANNOTATION_FORMAT_REJECT", resourceCulture);
            }
        }
        
        public static string IDS_ERR_CALGARY_BASIC_GENERAL_ERROR {
            get {
                return ResourceManager.GetString("IDS_ERR_CALGARY_BASIC_GENERAL_ERROR", resourceCulture);
            }
        }
        
        public static string IDS_ERR_CALGARY_BASIC_GENERAL_INSTRUCTION {
            get {
                return ResourceManager.GetString("IDS_ERR_CALGARY_BASIC_GENERAL_INSTRUCTION", resourceCulture);
            }
        }
        
        public static string IDS_ERR_CALGARY_BASIC_GENERAL_INSTRUCTION_WITHOUTDETAIL {
            get {
                return ResourceManager.GetString("IDS_ERR_CALGARY_BASIC_GENERAL_INSTRUCTION_WITHOUTDETAIL", resourceCulture);
            }
        }
        
        public static string IDS_ERR_CALGARY_DETAIL_GENERAL_ERROR {
            get {
                return ResourceManager.GetString("IDS_ERR_CALGARY_DETAIL_GENERAL_ERROR", resourceCulture);
            }
        }
        
        public static string IDS_ERR_CANNOT_ADD_FILE_Content {
            get {
                return ResourceManager.GetString("IDS_ERR_CANNOT_ADD_FILE_Content", resourceCulture);
            }
        }
        
        public static string IDS_ERR_CANNOT_ADD_FILE_MainInstruction {
            get {
                return ResourceManager.GetString("IDS_ERR_CANNOT_ADD_FILE_MainInstruction", resourceCulture);
            }
        }
        
        public static string IDS_ERR_COMPRESSION_FAILED {
            get {
                return ResourceManager.GetString("IDS_ERR_COMPRESSION_FAILED", resourceCulture);
            }
        }
        
        public static string IDS_ERR_DATABASE_LOCKED {
            get {
                return ResourceManager.GetString("IDS_ERR_DATABASE_LOCKED", resourceCulture);
            }
        }
        
        public static string IDS_ERR_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("IDS_ERR_DIALOG_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_DUPLICATED_TITLES_IN_FOLDER {
            get {
                return ResourceManager.GetString("IDS_ERR_DUPLICATED_TITLES_IN_FOLDER", resourceCulture);
            }
        }
        
        public static string IDS_ERR_DWG_CANNOT_REMOVE_XREFED {
            get {
                return ResourceManager.GetString("IDS_ERR_DWG_CANNOT_REMOVE_XREFED", resourceCulture);
            }
        }
        
        public static string IDS_ERR_DWGS_IN_OTHER_PROJECTS {
            get {
                return ResourceManager.GetString("IDS_ERR_DWGS_IN_OTHER_PROJECTS", resourceCulture);
            }
        }
        
        public static string IDS_ERR_DWGS_WITH_DUPLICATED_TITLES {
            get {
                return ResourceManager.GetString("IDS_ERR_DWGS_WITH_DUPLICATED_TITLES", resourceCulture);
            }
        }
        
        public static string IDS_ERR_FAILED_DOWNLOAD_FILE {
            get {
                return ResourceManager.GetString("IDS_ERR_FAILED_DOWNLOAD_FILE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_FAILED_OPEN_DATABASE {
            get {
                return ResourceManager.GetString("IDS_ERR_FAILED_OPEN_DATABASE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_FILE_NOT_ON_SITE {
            get {
                return ResourceManager.GetString("IDS_ERR_FILE_NOT_ON_SITE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_FILE_NOT_ON_SITE_CONTENT {
            get {
                return ResourceManager.GetString("IDS_ERR_FILE_NOT_ON_SITE_CONTENT", resourceCulture);
            }
        }
        
        public static string IDS_ERR_FILENAME_TOO_LONG {
            get {
                return ResourceManager.GetString("IDS_ERR_FILENAME_TOO_LONG", resourceCulture);
            }
        }
        
        public static string IDS_ERR_FIND_DWGS_MSG {
            get {
                return ResourceManager.GetString("IDS_ERR_FIND_DWGS_MSG", resourceCulture);
            }
        }
        
        public static string IDS_ERR_FIND_EXECUTABLE {
            get {
                return ResourceManager.GetString("IDS_ERR_FIND_EXECUTABLE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_FOLDER_ALREADY_EXISTS_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("IDS_ERR_FOLDER_ALREADY_EXISTS_DIALOG_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_INVALID_FOLDER_LIB_RELATION {
            get {
                return ResourceManager.GetString("IDS_ERR_INVALID_FOLDER_LIB_RELATION", resourceCulture);
            }
        }
        
        public static string IDS_ERR_INVALID_FOLDER_NAME {
            get {
                return ResourceManager.GetString("IDS_ERR_INVALID_FOLDER_NAME", resourceCulture);
            }
        }
        
        public static string IDS_ERR_INVALID_VAULT_FOLDER {
            get {
                return ResourceManager.GetString("IDS_ERR_INVALID_VAULT_FOLDER", resourceCulture);
            }
        }
        
        public static string IDS_ERR_INVALID_XREFS {
            get {
                return ResourceManager.GetString("IDS_ERR_INVALID_XREFS", resourceCulture);
            }
        }
        
        public static string IDS_ERR_LOAD_PROJECT {
            get {
                return ResourceManager.GetString("IDS_ERR_LOAD_PROJECT", resourceCulture);
            }
        }
        
        public static string IDS_ERR_METADATA_NOT_ON_SITE {
            get {
                return ResourceManager.GetString("IDS_ERR_METADATA_NOT_ON_SITE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_METADATA_NOT_ON_SITE_CONTENT {
            get {
                return ResourceManager.GetString("IDS_ERR_METADATA_NOT_ON_SITE_CONTENT", resourceCulture);
            }
        }
        
        public static string IDS_ERR_NO_ACCESS_TO_PROJECT_SETUP {
            get {
                return ResourceManager.GetString("IDS_ERR_NO_ACCESS_TO_PROJECT_SETUP", resourceCulture);
            }
        }
        
        public static string IDS_ERR_NO_NODES_SELECTED {
            get {
                return ResourceManager.GetString("IDS_ERR_NO_NODES_SELECTED", resourceCulture);
            }
        }
        
        public static string IDS_ERR_NO_PROJECT {
            get {
                return ResourceManager.GetString("IDS_ERR_NO_PROJECT", resourceCulture);
            }
        }
        
        public static string IDS_ERR_NO_PROJECT_FOR_AUDIT {
            get {
                return ResourceManager.GetString("IDS_ERR_NO_PROJECT_FOR_AUDIT", resourceCulture);
            }
        }
        
        public static string IDS_ERR_NO_PROJECT_FOR_COMPRESS {
            get {
                return ResourceManager.GetString("IDS_ERR_NO_PROJECT_FOR_COMPRESS", resourceCulture);
            }
        }
        
        public static string IDS_ERR_NOT_PROJECT_DRAWING {
            get {
                return ResourceManager.GetString("IDS_ERR_NOT_PROJECT_DRAWING", resourceCulture);
            }
        }
        
        public static string IDS_ERR_P360_NOT_LOGGED_IN_OR_NO_ENTITLEMENT {
            get {
                return ResourceManager.GetString("IDS_ERR_P360_NOT_LOGGED_IN_OR_NO_ENTITLEMENT", resourceCulture);
            }
        }
        
        public static string IDS_ERR_PATH_DOESNOT_EXIST {
            get {
                return ResourceManager.GetString("IDS_ERR_PATH_DOESNOT_EXIST", resourceCulture);
            }
        }
    }
}
