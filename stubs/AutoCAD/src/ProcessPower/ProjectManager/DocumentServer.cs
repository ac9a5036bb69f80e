// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;
using System.Collections.Specialized;
using Autodesk.ProcessPower.DataObjects.Synchronization;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// The document management service of a project kept on a server. It is a sign-in service
    /// and is not rebuilt: the stand-in's projects are local, PlantProject.DocumentService is
    /// null for them, and no instance of this class is made. The members answer as a server that
    /// holds nothing would.
    /// </summary>
    public class DocumentServer
    {
        private DocumentServer()
        {
        }

        public string Name => "Default";

        public bool SignedIn => false;

        public bool ProjectCheckedOutByMe(PlantProject project) => false;

        public DocProject GetDocProject(PlantProject project) => null;

        public bool CheckOutProject(PlantProject project) => false;

        public bool CheckInProject(PlantProject project, string comment, SyncHandler syncHandler) => false;

        public DocFolder GetProjectFolder() => null;

        public DocFolder GetDocFolder(string folderName) => null;

        public DocFolder CreateFolder(DocFolder parent, string folderName) => null;

        public string LocalResolvedFilePath(PnPProjectItem item) => (item as PnPProjectFile)?.AbsoluteFileName;

        public bool DownloadHeadRevision(Project project, StringCollection itemGuids, bool overwrite, SyncHandler sd, out PnPSyncConflicts conflicts)
        {
            conflicts = new PnPSyncConflicts();
            return false;
        }

        public bool CheckOut(PnPProjectFile file, string comment, bool createReadOnly, SyncHandler syncHandler, out PnPSyncConflicts syncConflicts)
        {
            syncConflicts = new PnPSyncConflicts();
            return false;
        }

        public bool CheckOut(PnPProjectSpecItem item, string sourceFileName, bool bCommit, SyncHandler sd, out PnPSyncConflicts conflicts)
        {
            conflicts = new PnPSyncConflicts();
            return false;
        }

        public bool CheckIn(PnPProjectFile file, string comment, bool keepCheckedOut, SyncHandler syncHandler, List<ProjectFileAssociation> projectFileAssociations, out PnPSyncConflicts syncConflicts)
        {
            syncConflicts = new PnPSyncConflicts();
            return false;
        }

        public bool UndoCheckOut(PnPProjectFile file, SyncHandler syncHandler, out PnPSyncConflicts syncConflicts, bool cleanUpCachedFile)
        {
            syncConflicts = new PnPSyncConflicts();
            return false;
        }
    }
}
