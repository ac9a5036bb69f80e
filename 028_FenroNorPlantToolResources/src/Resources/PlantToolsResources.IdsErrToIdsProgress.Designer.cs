namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
    
        public static string IDS_ERR_PROJECT_READ_ONLY {
            get {
                return ResourceManager.GetString("IDS_ERR_PROJECT_READ_ONLY", resourceCulture);
            }
        }
        
        public static string IDS_ERR_RENAME_EMPTY_FOLDER {
            get {
                return ResourceManager.GetString("IDS_ERR_RENAME_EMPTY_FOLDER", resourceCulture);
            }
        }
        
        public static string IDS_ERR_RENAME_FILENAME_ALREADY_EXIST {
            get {
                return ResourceManager.GetString("IDS_ERR_RENAME_FILENAME_ALREADY_EXIST", resourceCulture);
            }
        }
        
        public static string IDS_ERR_RENAME_FOLDER_ALREDY_EXISTS {
            get {
                return ResourceManager.GetString("IDS_ERR_RENAME_FOLDER_ALREDY_EXISTS", resourceCulture);
            }
        }
        
        public static string IDS_ERR_RENAME_FOLDER_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("IDS_ERR_RENAME_FOLDER_DIALOG_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_RENAME_STATUS_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("IDS_ERR_RENAME_STATUS_DIALOG_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_SAVE_DWG_EXCEPTION {
            get {
                return ResourceManager.GetString("IDS_ERR_SAVE_DWG_EXCEPTION", resourceCulture);
            }
        }
        
        public static string IDS_ERR_SAVE_DWG_WRITE_PROTECTED {
            get {
                return ResourceManager.GetString("IDS_ERR_SAVE_DWG_WRITE_PROTECTED", resourceCulture);
            }
        }
        
        public static string IDS_ERR_UPDATE_DWG1 {
            get {
                return ResourceManager.GetString("IDS_ERR_UPDATE_DWG1", resourceCulture);
            }
        }
        
        public static string IDS_ERR_UPDATE_DWG2 {
            get {
                return ResourceManager.GetString("IDS_ERR_UPDATE_DWG2", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_CANCELED {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_CANCELED", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_CHECKED_OUT {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_CHECKED_OUT", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_CONNECTION_LOST {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_CONNECTION_LOST", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_DWG_EXTERNALY_MODIFIED {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_DWG_EXTERNALY_MODIFIED", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_ERROR {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_ERROR", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_FAIL_TO_GET_FILE {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_FAIL_TO_GET_FILE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_FAIL_TO_MOVE_FILE {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_FAIL_TO_MOVE_FILE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_FAILED_CREATE_MASTERDB {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_FAILED_CREATE_MASTERDB", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_FAILED_CREATE_REVISION {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_FAILED_CREATE_REVISION", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_FILE_CHECKEDOUT {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_FILE_CHECKEDOUT", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_FILE_EXISTS {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_FILE_EXISTS", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_FOLDER_EXISTS {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_FOLDER_EXISTS", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_FOLDER_NOT_EXISTS {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_FOLDER_NOT_EXISTS", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_LOCAL_FILE_NOT_EXISTS {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_LOCAL_FILE_NOT_EXISTS", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_LOGI_MISMATCH {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_LOGI_MISMATCH", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_MASTERDB {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_MASTERDB", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_OPEN_FROM_SERVER {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_OPEN_FROM_SERVER", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_PERMISSIONS {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_PERMISSIONS", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_PERMISSIONS_ADMIN {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_PERMISSIONS_ADMIN", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_PRJ_LOCKED {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_PRJ_LOCKED", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_PRJ_LOCKED_CONTENT {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_PRJ_LOCKED_CONTENT", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_PROJECT_EXISTS {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_PROJECT_EXISTS", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_REMOVE_FILE_CHECKED_OUT_BY_OTHER_CAPTION {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_REMOVE_FILE_CHECKED_OUT_BY_OTHER_CAPTION", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_REMOVE_FILE_CHECKED_OUT_BY_OTHER_MSG {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_REMOVE_FILE_CHECKED_OUT_BY_OTHER_MSG", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_TIMEOUT_EXPIRED {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_TIMEOUT_EXPIRED", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_USER_CANNOTEDIT_SPECCHECKEDOUTBYSOMEONEELSE {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_USER_CANNOTEDIT_SPECCHECKEDOUTBYSOMEONEELSE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_VAULT_USER_CANNOTREMOVE_SPECCHECKEDOUTBYSOMEONEELSE {
            get {
                return ResourceManager.GetString("IDS_ERR_VAULT_USER_CANNOTREMOVE_SPECCHECKEDOUTBYSOMEONEELSE", resourceCulture);
            }
        }
        
        public static string IDS_ERR_WRKG_NO_ADMIN_OWNERSHIP {
            get {
                return ResourceManager.GetString("IDS_ERR_WRKG_NO_ADMIN_OWNERSHIP", resourceCulture);
            }
        }
        
        public static string IDS_ERR_WRKG_NO_OBJ_OWNERSHIP {
            get {
                return ResourceManager.GetString("IDS_ERR_WRKG_NO_OBJ_OWNERSHIP", resourceCulture);
            }
        }
        
        public static string IDS_ERR_WRONG_DWG_SEQUENCE {
            get {
                return ResourceManager.GetString("IDS_ERR_WRONG_DWG_SEQUENCE", resourceCulture);
            }
        }
        
        public static string IDS_EX_FAILED_TO_ADD {
            get {
                return ResourceManager.GetString("IDS_EX_FAILED_TO_ADD", resourceCulture);
            }
        }
        
        public static string IDS_EX_FAILED_TO_MERGE_FILE {
            get {
                return ResourceManager.GetString("IDS_EX_FAILED_TO_MERGE_FILE", resourceCulture);
            }
        }
        
        public static string IDS_EXPAND {
            get {
                return ResourceManager.GetString("IDS_EXPAND", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ACCESSIBLE_STATUS {
            get {
                return ResourceManager.GetString("IDS_FILE_ACCESSIBLE_STATUS", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ADD_ERR_DIFF_PARTTYPE {
            get {
                return ResourceManager.GetString("IDS_FILE_ADD_ERR_DIFF_PARTTYPE", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ADD_ERR_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("IDS_FILE_ADD_ERR_FILE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ADD_ERR_INVALID_EXTENSTION {
            get {
                return ResourceManager.GetString("IDS_FILE_ADD_ERR_INVALID_EXTENSTION", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ADD_ERR_ONEGROUP2OTHER {
            get {
                return ResourceManager.GetString("IDS_FILE_ADD_ERR_ONEGROUP2OTHER", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ADD_ERR_READ_ONLY {
            get {
                return ResourceManager.GetString("IDS_FILE_ADD_ERR_READ_ONLY", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ADD_XREF_Content {
            get {
                return ResourceManager.GetString("IDS_FILE_ADD_XREF_Content", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ADD_XREF_MainInstruction {
            get {
                return ResourceManager.GetString("IDS_FILE_ADD_XREF_MainInstruction", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ADD_XREF_Task0_Line0 {
            get {
                return ResourceManager.GetString("IDS_FILE_ADD_XREF_Task0_Line0", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ADD_XREF_Task0_Line2 {
            get {
                return ResourceManager.GetString("IDS_FILE_ADD_XREF_Task0_Line2", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ADD_XREF_Task01_Line1 {
            get {
                return ResourceManager.GetString("IDS_FILE_ADD_XREF_Task01_Line1", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ADD_XREF_Task1_Line0 {
            get {
                return ResourceManager.GetString("IDS_FILE_ADD_XREF_Task1_Line0", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ADD_XREF_Task1_Line2 {
            get {
                return ResourceManager.GetString("IDS_FILE_ADD_XREF_Task1_Line2", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ADD_XREF_Task2_Line0 {
            get {
                return ResourceManager.GetString("IDS_FILE_ADD_XREF_Task2_Line0", resourceCulture);
            }
        }
        
        public static string IDS_FILE_ADD_XREF_Task2_Line1 {
            get {
                return ResourceManager.GetString("IDS_FILE_ADD_XREF_Task2_Line1", resourceCulture);
            }
        }
        
        public static string IDS_FILE_CHECKED_OUT_BY {
            get {
                return ResourceManager.GetString("IDS_FILE_CHECKED_OUT_BY", resourceCulture);
            }
        }
        
        public static string IDS_FILE_CREATOR_MSG {
            get {
                return ResourceManager.GetString("IDS_FILE_CREATOR_MSG", resourceCulture);
            }
        }
        
        public static string IDS_FILE_IS_DIRECTORY_STATUS {
            get {
                return ResourceManager.GetString("IDS_FILE_IS_DIRECTORY_STATUS", resourceCulture);
            }
        }
        
        public static string IDS_FILE_LAST_EDITBY_MSG {
            get {
                return ResourceManager.GetString("IDS_FILE_LAST_EDITBY_MSG", resourceCulture);
            }
        }
        
        public static string IDS_FILE_LAST_SAVED_MSG {
            get {
                return ResourceManager.GetString("IDS_FILE_LAST_SAVED_MSG", resourceCulture);
            }
        }
        
        public static string IDS_FILE_LOCKED_MSG {
            get {
                return ResourceManager.GetString("IDS_FILE_LOCKED_MSG", resourceCulture);
            }
        }
        
        public static string IDS_FILE_MISSING_STATUS {
            get {
                return ResourceManager.GetString("IDS_FILE_MISSING_STATUS", resourceCulture);
            }
        }
        
        public static string IDS_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("IDS_FILE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string IDS_FILE_OPEN_DWGS_DIALOG_TITLE_COPY_TO {
            get {
                return ResourceManager.GetString("IDS_FILE_OPEN_DWGS_DIALOG_TITLE_COPY_TO", resourceCulture);
            }
        }
        
        public static string IDS_FILE_OPEN_DWGS_DIALOG_TITLE_LINK_TO {
            get {
                return ResourceManager.GetString("IDS_FILE_OPEN_DWGS_DIALOG_TITLE_LINK_TO", resourceCulture);
            }
        }
        
        public static string IDS_FILE_OPEN_ERROR {
            get {
                return ResourceManager.GetString("IDS_FILE_OPEN_ERROR", resourceCulture);
            }
        }
        
        public static string IDS_FILE_OPEN_FILES_DIALOG_TITLE_COPY_TO {
            get {
                return ResourceManager.GetString("IDS_FILE_OPEN_FILES_DIALOG_TITLE_COPY_TO", resourceCulture);
            }
        }
        
        public static string IDS_FILE_OPEN_FILES_DIALOG_TITLE_LINK_TO {
            get {
                return ResourceManager.GetString("IDS_FILE_OPEN_FILES_DIALOG_TITLE_LINK_TO", resourceCulture);
            }
        }
        
        public static string IDS_FILE_OPEN_TEMPLATE_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("IDS_FILE_OPEN_TEMPLATE_DIALOG_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_FILE_OPEN_UPDATE_DWG_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("IDS_FILE_OPEN_UPDATE_DWG_DIALOG_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_FILE_READONLY_STATUS {
            get {
                return ResourceManager.GetString("IDS_FILE_READONLY_STATUS", resourceCulture);
            }
        }
        
        public static string IDS_FILE_SIZE_MSG {
            get {
                return ResourceManager.GetString("IDS_FILE_SIZE_MSG", resourceCulture);
            }
        }
        
        public static string IDS_FILE_TYPE_ALL {
            get {
                return ResourceManager.GetString("IDS_FILE_TYPE_ALL", resourceCulture);
            }
        }
        
        public static string IDS_FILE_TYPE_DGN {
            get {
                return ResourceManager.GetString("IDS_FILE_TYPE_DGN", resourceCulture);
            }
        }
        
        public static string IDS_FILE_TYPE_DWF {
            get {
                return ResourceManager.GetString("IDS_FILE_TYPE_DWF", resourceCulture);
            }
        }
        
        public static string IDS_FILE_TYPE_DWG {
            get {
                return ResourceManager.GetString("IDS_FILE_TYPE_DWG", resourceCulture);
            }
        }
        
        public static string IDS_FILE_TYPE_IMAGES {
            get {
                return ResourceManager.GetString("IDS_FILE_TYPE_IMAGES", resourceCulture);
            }
        }
        
        public static string IDS_FILE_TYPE_NAVISWORKS {
            get {
                return ResourceManager.GetString("IDS_FILE_TYPE_NAVISWORKS", resourceCulture);
            }
        }
        
        public static string IDS_FILE_TYPE_PDF {
            get {
                return ResourceManager.GetString("IDS_FILE_TYPE_PDF", resourceCulture);
            }
        }
        
        public static string IDS_FILE_TYPE_POINTCLOUD {
            get {
                return ResourceManager.GetString("IDS_FILE_TYPE_POINTCLOUD", resourceCulture);
            }
        }
        
        public static string IDS_FOLDER_DELETE_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("IDS_FOLDER_DELETE_NOT_ALLOWED", resourceCulture);
            }
        }
        
        public static string IDS_FOLDER_MOVE_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("IDS_FOLDER_MOVE_NOT_ALLOWED", resourceCulture);
            }
        }
        
        public static string IDS_FOLDER_RENAME_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("IDS_FOLDER_RENAME_NOT_ALLOWED", resourceCulture);
            }
        }
        
        public static string IDS_FORMAT_BYTE_KB {
            get {
                return ResourceManager.GetString("IDS_FORMAT_BYTE_KB", resourceCulture);
            }
        }
        
        public static string IDS_FORMAT_BYTE_MB {
            get {
                return ResourceManager.GetString("IDS_FORMAT_BYTE_MB", resourceCulture);
            }
        }
        
        public static string IDS_FROM_LABEL {
            get {
                return ResourceManager.GetString("IDS_FROM_LABEL", resourceCulture);
            }
        }
        
        public static string IDS_INVALID_PRJ_PART {
            get {
                return ResourceManager.GetString("IDS_INVALID_PRJ_PART", resourceCulture);
            }
        }
        
        public static string IDS_ISO_ERROR_DLG_TITLE {
            get {
                return ResourceManager.GetString("IDS_ISO_ERROR_DLG_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_Iso_Grouby_linenumber {
            get {
                return ResourceManager.GetString("IDS_Iso_Grouby_linenumber", resourceCulture);
            }
        }
        
        public static string IDS_Iso_Groupby_Drawing {
            get {
                return ResourceManager.GetString("IDS_Iso_Groupby_Drawing", resourceCulture);
            }
        }
        
        public static string IDS_ISO_LINE_LOCK_UNLCOK_SUCCESS_MSG {
            get {
                return ResourceManager.GetString("IDS_ISO_LINE_LOCK_UNLCOK_SUCCESS_MSG", resourceCulture);
            }
        }
        
        public static string IDS_ISO_LINE_LOCK_UNLOCK_FAIL_MSG {
            get {
                return ResourceManager.GetString("IDS_ISO_LINE_LOCK_UNLOCK_FAIL_MSG", resourceCulture);
            }
        }
        
        public static string IDS_ISO_LOCKED_LINE_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_ISO_LOCKED_LINE_TOOLTIP", resourceCulture);
            }
        }
        
        public static string IDS_ISO_MIGRATED_LEGACY_ISO_NODE_TEXT {
            get {
                return ResourceManager.GetString("IDS_ISO_MIGRATED_LEGACY_ISO_NODE_TEXT", resourceCulture);
            }
        }
        
        public static string IDS_ISO_TITLEBLK_FILE_MISSING {
            get {
                return ResourceManager.GetString("IDS_ISO_TITLEBLK_FILE_MISSING", resourceCulture);
            }
        }
        
        public static string IDS_LAUNCH_VAULT_FAIL_CAPTION {
            get {
                return ResourceManager.GetString("IDS_LAUNCH_VAULT_FAIL_CAPTION", resourceCulture);
            }
        }
        
        public static string IDS_LAUNCH_VAULT_FAIL_CONTENT {
            get {
                return ResourceManager.GetString("IDS_LAUNCH_VAULT_FAIL_CONTENT", resourceCulture);
            }
        }
        
        public static string IDS_LAUNCH_VAULT_FAIL_MAIN {
            get {
                return ResourceManager.GetString("IDS_LAUNCH_VAULT_FAIL_MAIN", resourceCulture);
            }
        }
        
        public static string IDS_Link_to_ortho_dwg {
            get {
                return ResourceManager.GetString("IDS_Link_to_ortho_dwg", resourceCulture);
            }
        }
        
        public static string IDS_LOCALNAME_DEFAULTPROJECT {
            get {
                return ResourceManager.GetString("IDS_LOCALNAME_DEFAULTPROJECT", resourceCulture);
            }
        }
        
        public static string IDS_LOGINREQUIRED_CONTENT0 {
            get {
                return ResourceManager.GetString("IDS_LOGINREQUIRED_CONTENT0", resourceCulture);
            }
        }
        
        public static string IDS_LOGINREQUIRED_CONTENT1 {
            get {
                return ResourceManager.GetString("IDS_LOGINREQUIRED_CONTENT1", resourceCulture);
            }
        }
        
        public static string IDS_LOGINREQUIRED_INSTRUCTION {
            get {
                return ResourceManager.GetString("IDS_LOGINREQUIRED_INSTRUCTION", resourceCulture);
            }
        }
        
        public static string IDS_MIGRATE_EXTFILES_CONTEXT {
            get {
                return ResourceManager.GetString("IDS_MIGRATE_EXTFILES_CONTEXT", resourceCulture);
            }
        }
        
        public static string IDS_MIGRATE_EXTFILES_HREF {
            get {
                return ResourceManager.GetString("IDS_MIGRATE_EXTFILES_HREF", resourceCulture);
            }
        }
        
        public static string IDS_MIGRATE_EXTFILES_MAIN {
            get {
                return ResourceManager.GetString("IDS_MIGRATE_EXTFILES_MAIN", resourceCulture);
            }
        }
        
        public static string IDS_MIGRATION_INFO_TITLE {
            get {
                return ResourceManager.GetString("IDS_MIGRATION_INFO_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_MIRGATE_PROJ_TITLE {
            get {
                return ResourceManager.GetString("IDS_MIRGATE_PROJ_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_MISSING_FILE_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_MISSING_FILE_TOOLTIP", resourceCulture);
            }
        }
        
        public static string IDS_MSG_DETACH_PROJECT_COMPLETED {
            get {
                return ResourceManager.GetString("IDS_MSG_DETACH_PROJECT_COMPLETED", resourceCulture);
            }
        }
        
        public static string IDS_MSG_PROJECT_IS_UP_TO_DATE {
            get {
                return ResourceManager.GetString("IDS_MSG_PROJECT_IS_UP_TO_DATE", resourceCulture);
            }
        }
        
        public static string IDS_MULTIUSER_TITLE_UNABLEPERFORM {
            get {
                return ResourceManager.GetString("IDS_MULTIUSER_TITLE_UNABLEPERFORM", resourceCulture);
            }
        }
        
        public static string IDS_New_Iso_Drawing {
            get {
                return ResourceManager.GetString("IDS_New_Iso_Drawing", resourceCulture);
            }
        }
        
        public static string IDS_New_ortho_dwg {
            get {
                return ResourceManager.GetString("IDS_New_ortho_dwg", resourceCulture);
            }
        }
        
        public static string IDS_NewProject {
            get {
                return ResourceManager.GetString("IDS_NewProject", resourceCulture);
            }
        }
        
        public static string IDS_NON_PRJ_DWG_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("IDS_NON_PRJ_DWG_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        public static string IDS_OPEN_FROM_A360 {
            get {
                return ResourceManager.GetString("IDS_OPEN_FROM_A360", resourceCulture);
            }
        }
        
        public static string IDS_OPEN_PROJECT_RECYCLE_BIN {
            get {
                return ResourceManager.GetString("IDS_OPEN_PROJECT_RECYCLE_BIN", resourceCulture);
            }
        }
        
        public static string IDS_OPEN_PROJECT_RECYCLE_BIN_HREF {
            get {
                return ResourceManager.GetString("IDS_OPEN_PROJECT_RECYCLE_BIN_HREF", resourceCulture);
            }
        }
        
        public static string IDS_OPENDWG_LOCKED_PROMPT {
            get {
                return ResourceManager.GetString("IDS_OPENDWG_LOCKED_PROMPT", resourceCulture);
            }
        }
        
        public static string IDS_OPENDWG_READONLY_PROMPT {
            get {
                return ResourceManager.GetString("IDS_OPENDWG_READONLY_PROMPT", resourceCulture);
            }
        }
        
        public static string IDS_OpenFromVault {
            get {
                return ResourceManager.GetString("IDS_OpenFromVault", resourceCulture);
            }
        }
        
        public static string IDS_OpenProject {
            get {
                return ResourceManager.GetString("IDS_OpenProject", resourceCulture);
            }
        }
        
        public static string IDS_ORTHO_ERROR_DLG_TITLE {
            get {
                return ResourceManager.GetString("IDS_ORTHO_ERROR_DLG_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_ORTHO_TITLEBLK_FILE_MISSING {
            get {
                return ResourceManager.GetString("IDS_ORTHO_TITLEBLK_FILE_MISSING", resourceCulture);
            }
        }
        
        public static string IDS_P360_NO_DOC_CONTROL_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_P360_NO_DOC_CONTROL_TOOLTIP", resourceCulture);
            }
        }
        
        public static string IDS_P360_NOT_CHECKOUT_NEWER_VERSION_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_P360_NOT_CHECKOUT_NEWER_VERSION_TOOLTIP", resourceCulture);
            }
        }
        
        public static string IDS_P360_OFFLINE_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_P360_OFFLINE_TOOLTIP", resourceCulture);
            }
        }
        
        public static string IDS_P360_OFFLINE_TOOLTIP_SECONDARY {
            get {
                return ResourceManager.GetString("IDS_P360_OFFLINE_TOOLTIP_SECONDARY", resourceCulture);
            }
        }
        
        public static string IDS_P360_USER_CHECKOUT_OFFLINE_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_P360_USER_CHECKOUT_OFFLINE_TOOLTIP", resourceCulture);
            }
        }
        
        public static string IDS_P360UPLOAD_DLG_TITLE {
            get {
                return ResourceManager.GetString("IDS_P360UPLOAD_DLG_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_PIDPAINTER_CHOOSE_A_STYLE {
            get {
                return ResourceManager.GetString("IDS_PIDPAINTER_CHOOSE_A_STYLE", resourceCulture);
            }
        }
        
        public static string IDS_PIDPAINTER_CURRENT_SETTING {
            get {
                return ResourceManager.GetString("IDS_PIDPAINTER_CURRENT_SETTING", resourceCulture);
            }
        }
        
        public static string IDS_PIDPAINTER_ENTER_VALUE {
            get {
                return ResourceManager.GetString("IDS_PIDPAINTER_ENTER_VALUE", resourceCulture);
            }
        }
        
        public static string IDS_PIDPAINTER_INVALIDINPUT {
            get {
                return ResourceManager.GetString("IDS_PIDPAINTER_INVALIDINPUT", resourceCulture);
            }
        }
        
        public static string IDS_PIDPAINTER_WRONG_STYLE {
            get {
                return ResourceManager.GetString("IDS_PIDPAINTER_WRONG_STYLE", resourceCulture);
            }
        }
        
        public static string IDS_PIPEGAP_UPDATE_VIEW_TOOLTIP_TITLE {
            get {
                return ResourceManager.GetString("IDS_PIPEGAP_UPDATE_VIEW_TOOLTIP_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_PM_TOOLTIP_HIDE_SEARCH_BOX {
            get {
                return ResourceManager.GetString("IDS_PM_TOOLTIP_HIDE_SEARCH_BOX", resourceCulture);
            }
        }
        
        public static string IDS_PM_TOOLTIP_SHOW_SEARCH_BOX {
            get {
                return ResourceManager.GetString("IDS_PM_TOOLTIP_SHOW_SEARCH_BOX", resourceCulture);
            }
        }
        
        public static string IDS_Preview {
            get {
                return ResourceManager.GetString("IDS_Preview", resourceCulture);
            }
        }
        
        public static string IDS_PRJ_MGR_ESW_NAME {
            get {
                return ResourceManager.GetString("IDS_PRJ_MGR_ESW_NAME", resourceCulture);
            }
        }
        
        public static string IDS_PRJMGR_SEARCH_HISTORY_RECENT {
            get {
                return ResourceManager.GetString("IDS_PRJMGR_SEARCH_HISTORY_RECENT", resourceCulture);
            }
        }
        
        public static string IDS_PROGRESS_ADD_FORMAT_STRING {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_ADD_FORMAT_STRING", resourceCulture);
            }
        }
        
        public static string IDS_PROGRESS_CHECKOUT_FORMAT_STRING {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_CHECKOUT_FORMAT_STRING", resourceCulture);
            }
        }
        
        public static string IDS_PROGRESS_CHECKOUT_MESSAGE {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_CHECKOUT_MESSAGE", resourceCulture);
            }
        }
        
        public static string IDS_PROGRESS_CHECKOUT_TITLE {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_CHECKOUT_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_PROGRESS_CLEANUP_COUNTER_STRING {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_CLEANUP_COUNTER_STRING", resourceCulture);
            }
        }
        
        public static string IDS_PROGRESS_CLEANUP_STRING {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_CLEANUP_STRING", resourceCulture);
            }
        }
        
        public static string IDS_PROGRESS_COLLECTFORCLEANUP_STRING {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_COLLECTFORCLEANUP_STRING", resourceCulture);
            }
        }
        
        public static string IDS_PROGRESS_CREATE_DWF_FORMAT_STRING {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_CREATE_DWF_FORMAT_STRING", resourceCulture);
            }
        }
    }
}
