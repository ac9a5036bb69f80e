namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// Access to the collaboration (cloud) side of the current project: the plug-ins work on
    /// the project opened in the CAD host, the programs through their cloud console
    /// (<see cref="CollaborationUtilsCli"/>). Files are named by their local path (or GUID).
    /// </summary>
    public interface ICollaborationUtils
    {
        bool IsCollaborationProject();

        /// <summary>Prepares the access (the programs start their cloud console).</summary>
        void Start(AutoCADVersion autoCADVersion);

        /// <summary>Ends the access started by <see cref="Start"/>.</summary>
        void Close();

        bool EnsureProjectLoggedIn();

        bool ExistsInMisc(string filePath);

        void CreateProjectFile(string filePath);

        void AddFileToServer(string filePath, bool keepCheckedOut = false);

        void RemoveFileFromServer(string filePath);

        bool FileExistsOnServer(string filePath);

        void Download(string filePath, bool showProgress = true);

        void CheckOut(string filePathOrGuid, string comment = "");

        /// <summary>Gives up the own check-out of the file, dropping local changes.</summary>
        void UndoCheckOut(string filePathOrGuid);

        void CheckIn(string filePathOrGuid, string comment = "", bool keepCheckedOut = false);

        void CheckIn(string[] filePathsOrGuids, string comment, bool keepCheckedOut);

        void AddOrCheckIn(string[] filePathsOrGuids, string comment, bool keepCheckedOut = false);

        bool IsFileCheckedOutByMe(string filePathOrGuid);

        bool AvailableForCheckOut(string filePathOrGuid);

        string GetCheckedOutByUser(string filePathOrGuid);

        string GetCheckedOutTime(string filePathOrGuid);

        DocFileInfo GetDocFileInfo(string filePathOrGuid);

        void ShowCannotCheckOutDialog(string filename, string checkedOutByUser);

        /// <summary>The files (paths or GUIDs) that this session checked out.</summary>
        System.Collections.Generic.List<string> CheckedOutFiles { get; }

        bool IsMarkForUndoCheckOut(string filePathOrGuid);

        /// <summary>Records that the checkout of the file is to be undone (a mark only).</summary>
        void MarkForUndoCheckOut(string filePathOrGuid);

        /// <summary>Tells the user that the not placed objects of a drawing cannot be edited: someone else checked it out.</summary>
        void ShowCannotCheckOutDialogNPO(string filename, string checkedOutByUser);

        /// <summary>As <see cref="ShowCannotCheckOutDialogNPO"/>, for the not placed objects file; it can be silenced for the session.</summary>
        void ShowCannotCheckOutDialogNPOXml(string filename, string checkedOutByUser);

        /// <summary>Tells the user that the drawing is checked out by the same user in another session.</summary>
        void ShowCannotCheckOutDialogNPOSameUser(string filename);

        bool HasPTFilesOnServer();

        void MigrateToZip();
    }
}
