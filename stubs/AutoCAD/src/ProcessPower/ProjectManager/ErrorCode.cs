// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Why a document server refused an operation.</summary>
    public enum ErrorCode
    {
        DocumentServiceException,
        DocumentServiceNotAvailable,
        LoginRequired,
        DocModified,
        RPCNotReachable,
        VAULT_CANCELED,
        VAULT_CHECKED_OUT,
        VAULT_CONNECTION_LOST,
        VAULT_CONNECTION_REJECT,
        VAULT_DOWNLOAD_FILE_FAIL,
        VAULT_FAILED_CREATE_MASTERDB,
        VAULT_FAILED_CREATE_REVISION,
        VAULT_FAIL_TO_GET_FILE,
        VAULT_FAIL_TO_MOVE_FILE,
        VAULT_FILE_CHECKEDOUT,
        VAULT_FILE_EXISTS,
        VAULT_FILE_MISSING,
        VAULT_FOLDER_EXISTS,
        VAULT_FOLDER_NOT_EXISTS,
        VAULT_INVALID_FOLDER_LIB_RELATION,
        VAULT_INVALID_VAULT_FOLDER,
        VAULT_LOCAL_FILE_NOT_EXISTS,
        VAULT_LOGI_MISMATCH,
        VAULT_MASTERDB,
        VAULT_MASTER_DB_MISSING,
        VAULT_OPEN_FROM_SERVER,
        VAULT_PERMISSIONS,
        VAULT_PROJECT_EXISTS,
        VAULT_PROJECT_LOCKED,
        VAULT_TIMEOUT_EXPIRED,
        WRKG_NOT_PROJECT_FILE_OR_FOLDER,
        WRKG_NO_ADMIN_OWNERSHIP,
        WRKG_NO_OBJ_OWNERSHIP,
        WRKG_WRONG_FILE_UPLOAD_TIMESTAMP
    }
}
