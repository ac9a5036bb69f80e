/*
 * Keeps Plant project files and folders listed in the project's Misc and Piping parts, and
 * registers them with the project's collaboration document server. CreateMiscProjectFile builds
 * the file's folder chain with GetParentFolders, creates each missing folder through
 * GetOrCreateProjectFolder, adds the file under the innermost one, and flags it through
 * SetIsSettingsProperty. AddFileToServer walks the same chain on the server, adding and checking
 * in missing folders from the top down before adding or checking in the file. UpdateProjectItem
 * then copies the cloud item data back into the item's PnPDrawings row. WayPoint wraps a timing
 * point that counts the bytes a server transfers while it is attached, and the static fields are
 * shared by every caller of the class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.ProcessPower;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.P3dDataLinkManager;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.PartsDataManager;
using Autodesk.ProcessPower.CloudService;
using Autodesk.ProcessPower.CloudService.DataObjects.Folders;
using Autodesk.ProcessPower.P360.Data;
using log4net;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.CloudService.DataObjects.Projects;
using DevExpress.XtraEditors;
using PnP3dProjectPartsMgd;
using System.ComponentModel.Design;
using System.Windows.Interop;

namespace FenroNor.PlantProjectCollaboration
{
    public partial class CollaborationUtils : ICollaborationUtils
    {
        #region Members
        private static readonly Dictionary<string, DocA360Project> _a360Projects = new Dictionary<string, DocA360Project>();
        /// <summary>
        /// Assigned once, when the class is first initialized, so it holds whichever project was
        /// current then; GetFolder, AddNewFolder and GetFileNamesFromCollaborationFolder read
        /// PlantApplication.CurrentProject directly instead.
        /// </summary>
        public static PlantProject PlantProject = PlantApplication.CurrentProject;

        private static bool _doNotShowAgain001265Flag = false;
        #endregion

        /// <summary>
        /// A PnPCIPWayPoint that also tallies the size of every file transfer its server reports
        /// between construction and LogCIP. LogCIP must be called to detach the handler; until then
        /// the server's event keeps a reference to the waypoint.
        /// </summary>
        public class WayPoint : PnPCIPWayPoint
        {
            #region Constants
            public const string EnableProject = "EnableProject";
            public const string DownloadProject = "DownloadProject";
            public const string CheckOutProject = "CheckOutProject";
            public const string CheckInProject = "CheckInProject";
            public const string UndoCheckOutProject = "UndoCheckOutProject";
            public const string CheckOut = "CheckOut";
            public const string CheckIn = "CheckIn";
            public const string UndoCheckOut = "UndoCheckOut";
            public const string DownloadHeadRevision = "DownloadHeadRevision";
            #endregion

            #region Properties
            public DocumentServer Server { get; set; }
            #endregion

            #region Construction/Destruction
            /// <summary>
            /// With a null server the waypoint is still usable but counts no transfers.
            /// </summary>
            public WayPoint(DocumentServer documentServer, string name, string operType, bool bCountTime) : base(name, operType, bCountTime)
            {
                Server = documentServer;
                if (Server == null) return;
                Server.FileTransferHandler += WayPointFileTransferEventHandler;
            }
            #endregion

            #region Methods
            /// <summary>
            /// The local id and the server id are each added only when non-empty; a missing local
            /// id does not stop the server id from being recorded.
            /// </summary>
            public void AddProjectInfo(PlantProject plantProject)
            {
                if (plantProject == null) return;
                string localProjectId = plantProject.LocalProjectId;
                if(!string.IsNullOrEmpty(localProjectId))
                    AddAttribute(s_PorjectState, s_ProjectLocalIdAttr, localProjectId);
                string projectId = plantProject.ServerProjectId;
                if (string.IsNullOrEmpty(projectId)) return;
                AddAttribute(s_PorjectState, s_ProjectServerIdAttr, projectId);
            }
            /// <summary>
            /// A DocProject supplies only the server id, so no local id attribute is written.
            /// </summary>
            public void AddProjectInfo(DocProject docProject)
            {
                if (docProject == null) return;
                string projectId = docProject.Id;
                if (string.IsNullOrEmpty(projectId)) return;
                AddAttribute(s_PorjectState, s_ProjectServerIdAttr, projectId);
            }
            /// <summary>
            /// The handler is removed before the base call, so transfers made later on the same
            /// server are not added to this already-logged waypoint.
            /// </summary>
            public override void LogCIP(int success)
            {
                if (Server != null)
                {
                    Server.FileTransferHandler -= WayPointFileTransferEventHandler;
                }
                base.LogCIP(success);
            }
            /// <summary>
            /// Each reported transfer adds its FileSize to the waypoint through AddFile.
            /// </summary>
            public void WayPointFileTransferEventHandler(object sender, FileTransferEventArgs args)
            {
                AddFile(args.FileSize);
            }

            #endregion
        }

        #region Methods

        /// <summary>
        /// Sends a piping spec file to the server only when the project is non-null, the file
        /// exists on disk, the project is a collaboration project, the file is already listed in
        /// the Piping part, and the server has no DocFile for it yet. Sync conflicts returned by
        /// AddProjectItem are discarded.
        /// </summary>
        public static void AddPnPSpecFileToServer(PlantProject project, string filePath)
        {
            if (project == null) return;
            if (!System.IO.File.Exists(filePath)) return;

            var documentService = project.DocumentService;

            if (!Utils.IsCollaborationProject(project.ProjectFolderPath))
                return;

            // The file must already be in the Piping part, for example through
            // AddPnPSpecFileToProject; otherwise nothing is sent.
            PnPProjectFile specFile = GetProjectFile(project, "Piping", filePath);
            if (specFile == null) return;

            DocFile docFileSpec = documentService.GetDocFile(specFile);
            // A non-null DocFile means the server already tracks this file, so it is not added a
            // second time.
            if (docFileSpec != null) return;

            DocItem docItem = documentService.AddProjectItem(specFile, String.Empty, false, true, null,
                null, out var syncConflicts);
            UpdateProjectItem(specFile, docItem);
            CollaborationFileModeEvent.RaiseCollaborationFileModeChange(specFile, CollaborationMode.Added);
        }
        #region Misc Part
        /// <summary>
        /// Adds a Misc file and any of its parent folders the server lacks. Returns true only when
        /// the file's check-in or add call completes without an exception; every guard, and a file
        /// the server already knows, yields false.
        /// </summary>
        private static bool AddFileToServer(PlantProject project, string filePath, bool keepCheckedOut = false)
        {
            if (project == null)
                return false;

            PnPProjectFile miscFile = MiscUtils.GetMiscProjectFile(project, filePath);
            if (miscFile == null) return false;
            if (!System.IO.File.Exists(miscFile.AbsoluteFileName)) return false;

            var documentService = project.DocumentService;
            if (!Utils.IsCollaborationProject(project.ProjectFolderPath))
                return false;

            DocFile docFileMisc = documentService.GetDocFile(miscFile);
            if (docFileMisc != null) return false;

            // Folder chain from the topmost folder below the project root down to the file's own
            // folder. For example, root C:\P and file C:\P\A\B\f.txt give [C:\P\A, C:\P\A\B]. The
            // Misc "doc" directory is removed from the chain, matching CreateProjectFolder, which
            // refuses to create it.
            List<string> parentFolders = GetParentFolders(project.ProjectFolderPath, miscFile.AbsoluteFileName).ToList();
            var relatedFilesFolder = PathVariablesUtilities.GetProjectDirectories(CategoryConfig.CategoryType.Misc)?["doc"];
            if (!string.IsNullOrEmpty(relatedFilesFolder))
            {
                parentFolders.RemoveAll(path => string.Equals(path, relatedFilesFolder, StringComparison.OrdinalIgnoreCase));
            }
            DocFolder currentFolder = null;
            // For Vault projects the walk starts under the server's project folder; otherwise
            // currentFolder starts null, and the first missing folder is added with a null parent.
            if (Utils.IsVaultProject(project.ProjectFolderPath))
            {
                currentFolder = documentService.GetProjectFolder();
            }
            // The top-down order matters, because each missing folder is added under the DocFolder
            // of the previous level, carried in currentFolder. If a level is neither found nor
            // added, currentFolder becomes null for the next level.
            foreach (string folderPath in parentFolders)
            {
                PnPProjectFolder projectFolder = GetProjectFolder(project, folderPath);
                DocFolder docFolder = null;
                if (projectFolder != null)
                {
                    docFolder = documentService.GetDocFolder(projectFolder);
                }
                bool isNewFolder = false;
                if (docFolder == null)
                {
                    docFolder = AddFolderToServer(project, currentFolder, projectFolder);
                    if (docFolder != null)
                    {
                        isNewFolder = true;
                    }
                }
                // Only folders added in this pass are checked in; folders already on the server
                // are left untouched.
                if (isNewFolder)
                {
                    documentService.CheckIn(projectFolder, String.Empty, false, null,
                        null, out var docConflicts);
                }
                currentFolder = docFolder;
            }
            try
            {
                // A file with an empty Folder in a non-Vault project is checked in directly, and
                // reported as Copy when kept checked out or as Link otherwise. A file inside a
                // folder, and any file of a Vault project, goes through AddProjectItem and is
                // reported as Added.
                if (string.IsNullOrEmpty(miscFile.Folder) && !Utils.IsVaultProject(project.ProjectFolderPath))
                {
                    documentService.CheckIn(miscFile, string.Empty, keepCheckedOut, null,
                        null, out var docConflicts);
                    CollaborationFileModeEvent.RaiseCollaborationFileModeChange(miscFile, keepCheckedOut ? CollaborationMode.Copy : CollaborationMode.Link);
                }
                else
                {
                    DocItem docFileMisc1 =
                        documentService.AddProjectItem(miscFile, string.Empty, keepCheckedOut, true, null,
                            null, out var syncConflicts);
                    UpdateProjectItem(miscFile, docFileMisc1);
                    CollaborationFileModeEvent.RaiseCollaborationFileModeChange(miscFile, CollaborationMode.Added);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Failures are logged with the file path and folder and turned into false; folders
                // added earlier in this call remain on the server.
                Log.Error($"File <{miscFile.AbsoluteFileName}> could not be added to the server (file.Folder = <{miscFile.Folder}>)", ex);
                return false;
            }
        }
        #endregion
        /// <summary>
        /// A null or empty path gives false, and a null project or a part lookup that yields null
        /// also ends in false through the null-conditional chain.
        /// </summary>
        public static bool ExistsInProject(PlantProject project, string projectPart, string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) return false;
            return GetProjectPart(project, projectPart)?.FindProjectFileByPath(filePath) != null;
        }
        /// <summary>
        /// Writes the cloud item's id, sequence and checked-out user into the item's PnPDrawings
        /// row. Nothing is written when the document service is named "Vault" (compared
        /// case-insensitively), when docItem is not a CloudDocFolder with ItemInfo, or when no row
        /// is found.
        /// </summary>
        public static void UpdateProjectItem(PnPProjectItem item, DocItem docItem)
        {
            if (string.Compare(item?.OwnerProject?.OwnerPlantProject?.DocumentService?.Name, "Vault", StringComparison.OrdinalIgnoreCase) == 0)
                return;
            var projItemInfo = (docItem as CloudDocFolder)?.ItemInfo;
            if (projItemInfo == null)
                return;

            var row = GetProjectItemRow(item) as PnPTableRow;
            if (row == null) return;

            // The timestamp is saved before the edit and restored after EndEdit, so writing the
            // cloud columns leaves the row's timestamp unchanged.
            long originalTimestamp = row.Timestamp;
            row.BeginEdit();
            try
            {
                row["CloudMasterId"] = projItemInfo.Id;
                row["CloudSequenceId"] = projItemInfo.Sequence;
                row["CloudCheckedOut"] = projItemInfo.CheckedOutBy;
            }
            catch (Exception ex)
            {
                // A failed column write is only logged; EndEdit, the timestamp restore and
                // AcceptChanges still run and keep any values set before the failure.
                Log.Error(ex.Message, ex);
            }

            row.EndEdit();
            row.SetTimestamp(originalTimestamp);

            var dbProject = item.OwnerProject.DataLinksManager.GetPnPDatabase();

            // Changes are accepted only for this item's row id, not for the whole database.
            PnPRowIdArray rowIdArray = new PnPRowIdArray();
            rowIdArray.AddLast(item.Id);
            dbProject.AcceptChanges(rowIdArray);
        }
        /// <summary>
        /// Finds the item's row in the PnPDrawings table by its Id. Returns null when the owning
        /// part has no DataLinksManager, no database is returned, the id is zero or negative, or
        /// the table is missing.
        /// </summary>
        static PnPRow GetProjectItemRow(PnPProjectItem item)
        {
            var projectPart = item.OwnerProject;
            PnPDatabase database = null;
            if (projectPart?.DataLinksManager != null)
            {
                database = projectPart.DataLinksManager.GetPnPDatabase();
            }

            if (database == null) return null;

            if (item.Id <= 0) return null;

            return database.Tables["PnPDrawings"]?.Rows.Find(item.Id);
        }

        /// <summary>
        /// Adds a spec file to the Piping part only when that part is a PipingProject, the file
        /// exists, its path starts with the project folder (case-insensitive) and it is not already
        /// listed. The trimmed file name is used as the display name, and lockFlag is not read
        /// after the call.
        /// </summary>
        public static void AddPnPSpecFileToProject(PlantProject project, string filePath)
        {
            if (project == null) return;
            PipingProject pipingProject = GetProjectPart(project, "Piping") as PipingProject;
            if (pipingProject != null)
            {
                if (string.IsNullOrEmpty(filePath) || !System.IO.File.Exists(filePath)) return;
                if (!filePath.StartsWith(project.ProjectFolderPath, StringComparison.OrdinalIgnoreCase)) return;
                if (ExistsInProject(project, "Piping", filePath)) return;
                bool lockFlag = false;
                pipingProject.AddPnPSpecFile(filePath, null, Path.GetFileName(filePath).Trim(), ref lockFlag);
            }
        }
        /// <summary>
        /// Adds an existing file under the project folder to the Misc part, creating its folder
        /// chain first, and marks the new item as a setting.
        /// </summary>
        public static void CreateMiscProjectFile(PlantProject project, string filePath)
        {
            if (project == null) return;
            Autodesk.ProcessPower.ProjectManager.MiscProject miscPart = MiscUtils.GetMiscPart(project);
            if (miscPart == null)
                return;
            if (string.IsNullOrEmpty(filePath) || !System.IO.File.Exists(filePath)) return;
            if (MiscUtils.ExistsInMisc(project, filePath)) return;
            if (!filePath.StartsWith(project.ProjectFolderPath, StringComparison.OrdinalIgnoreCase)) return;

            //prevent adding data cache files
            if (Path.GetExtension(filePath).Equals(".dcf", StringComparison.InvariantCultureIgnoreCase))
            {
                // A .dcf file is rejected only when it equals some part's DataCacheFile, ignoring
                // case; any other .dcf file is added normally.
                foreach (Autodesk.ProcessPower.ProjectManager.Project part in project.ProjectParts)
                {
                    if (filePath.Equals(part.DataCacheFile, StringComparison.CurrentCultureIgnoreCase))
                    {
                        //Exit if this file is a data cache file
                        return;
                    }
                }
            }

            // folderGuid carries the Guid of the last folder found or created, so each new folder
            // goes under its parent. It starts empty, which CreateProjectFolder turns into null
            // for a top-level folder. When a level yields null, for example the "doc" folder,
            // folderGuid keeps the previous value, and deeper folders attach to the nearest
            // ancestor that exists.
            List<string> parentFolders = GetParentFolders(miscPart.OwnerPlantProject.ProjectFolderPath, filePath).ToList();
            string folderGuid = "";
            foreach (string folderPath in parentFolders)
            {
                PnPProjectFolder projectFolder = GetOrCreateProjectFolder(project, folderPath, folderGuid);
                if (projectFolder != null)
                {
                    folderGuid = projectFolder.Guid;
                }
            }

            bool lockFlag = false;
            // The file goes into the innermost folder's Guid, or an empty Guid when it lies
            // directly in the project folder.
            miscPart.AddPnPMiscFile(filePath, folderGuid, Path.GetFileName(filePath), ref lockFlag);

            // The item is looked up again by path to get the project item whose row is flagged; if
            // it cannot be found, no flag is set.
            PnPProjectFile projectFile = MiscUtils.GetMiscProjectFile(project, filePath);
            if (projectFile == null) return;

            SetIsSettingsProperty(projectFile);
        }
        /// <summary>
        /// Removes a file from the Piping part only while it exists on disk under the project
        /// folder; a path not found in the part does nothing.
        /// </summary>
        public static void RemovePnPSpecFileFromProject(PlantProject project, string filePath)
        {
            if (project == null) return;
            PipingProject pipingProject = GetProjectPart(project, "Piping") as PipingProject;
            if (pipingProject != null)
            {
                if (string.IsNullOrEmpty(filePath) || !System.IO.File.Exists(filePath)) return;
                if (!filePath.StartsWith(project.ProjectFolderPath, StringComparison.OrdinalIgnoreCase)) return;

                PnPProjectFile projectFile = pipingProject.FindProjectFileByPath(filePath);
                projectFile?.OwnerProject.RemoveProjectItem(projectFile.Guid);
            }
        }
        /// <summary>
        /// Unlike RemovePnPSpecFileFromProject, there is no disk or path-prefix check here: any
        /// path listed in the Misc part is removed.
        /// </summary>
        public static void RemoveProjectFile(PlantProject project, string filePath)
        {
            if (project == null) return;
            Autodesk.ProcessPower.ProjectManager.MiscProject miscPart = MiscUtils.GetMiscPart(project);
            if (miscPart == null)
                return;
            PnPProjectFile projectFile = miscPart.FindProjectFileByPath(filePath);
            projectFile?.OwnerProject.RemoveProjectItem(projectFile.Guid);
        }
        #endregion

        #region Utils
        /// <summary>
        /// Sets PlantTools_IsSetting to true on the item's row. The column is created, if missing,
        /// inside the same BeginEdits and AcceptChanges span as the value write.
        /// </summary>
        private static void SetIsSettingsProperty(PnPProjectItem projectFile)
        {
            var projectDb = projectFile.OwnerProject.DataLinksManager.GetPnPDatabase();
            projectDb.BeginEdits();
            CreateIsSettingsColumn(projectDb);
            var pnpRow = projectDb.GetRow(projectFile.Id);
            pnpRow["PlantTools_IsSetting"] = true;
            projectDb.AcceptChanges();
        }

        /// <summary>
        /// Returns at once when the column exists, so repeated calls add it only once; a new column
        /// is a bool whose TYPE attribute is set to PnPBooleanType.
        /// </summary>
        private static void CreateIsSettingsColumn(PnPDatabase db, string isSettingsProperty = "PlantTools_IsSetting")
        {
            var projectTable = db.Tables["PnPDrawings"];
            if (projectTable.Columns.Contains(isSettingsProperty))
                return;
            var newColumn = new PnPColumn(isSettingsProperty, typeof(bool), 256);
            projectTable.Columns.Add(newColumn);
            projectTable.SetColumnAttribute(isSettingsProperty, "TYPE", "PnPBooleanType");
        }
        /// <summary>
        /// An existing folder always wins; parentGuid is used only when a new folder has to be
        /// created.
        /// </summary>
        private static PnPProjectFolder GetOrCreateProjectFolder(PlantProject project, string folderPath, string parentGuid)
        {
            return GetProjectFolder(project, folderPath) ?? CreateProjectFolder(project, folderPath, parentGuid);
        }

        private static PnPProjectFolder GetProjectFolder(PlantProject project, string folderPath)
        {
            if (project == null) return null;
            return MiscUtils.GetMiscPart(project)?.FindProjectFolderByPath(folderPath);
        }

        /// <summary>
        /// Climbs with Path.GetDirectoryName until it hits the project folder itself, a path not
        /// containing it, or the top, then reverses the list so it runs top-down. The root check is
        /// an exact, case-sensitive string match. A file directly in the project folder gives an
        /// empty list.
        /// </summary>
        private static IEnumerable<string> GetParentFolders(string projectFolderPath, string filePath)
        {
            string currentFilePath = filePath;
            var parentFolders = new List<string>();
            while (true)
            {
                string parentFolder = Path.GetDirectoryName(currentFilePath);
                if (string.IsNullOrEmpty(parentFolder) || parentFolder == projectFolderPath || !parentFolder.Contains(projectFolderPath))
                    break;
                parentFolders.Add(parentFolder);
                currentFilePath = parentFolder;
            }
            parentFolders.Reverse();
            return parentFolders;
        }
        /// <summary>
        /// Returns null when the folder is not on disk, there is no project or Misc part, or the
        /// folder is the Misc "doc" directory. Paths are built with FileHelper against the project
        /// folder, and the template comes from the Misc part's DWT file. A blank parent Guid
        /// becomes null so the folder is created at the top level, and the created folder is read
        /// back by its Guid and flagged as a setting.
        /// </summary>
        private static PnPProjectFolder CreateProjectFolder(PlantProject project, string folderPath, string parentGuid)
        {
            if (!Directory.Exists(folderPath)) return null;
            if (project == null) return null;
            var projPart = MiscUtils.GetMiscPart(project);
            if (projPart == null)
                return null;
            string relatedFilesFolder = PathVariablesUtilities.GetProjectDirectories(CategoryConfig.CategoryType.Misc)["doc"];
            if (string.Equals(folderPath, relatedFilesFolder, StringComparison.OrdinalIgnoreCase)) return null;  // do not create this folder

            FileHelper folderHelper = new FileHelper(projPart.OwnerPlantProject.ProjectFolderPath, folderPath);
            FileHelper templateHelper = new FileHelper(projPart.OwnerPlantProject.ProjectFolderPath, projPart.DwtTemplateFile);
            PnPProjectFolder projFolder = new PnPProjectFolder
            {
                Name = Path.GetFileName(folderPath),
                RelativeFolderPath = folderHelper.RelativeFileName,
                UniversalFileName = folderHelper.UNCFileName,
                AbsoluteFolderPath = folderHelper.FileName,
                TemplateFile = projPart.DwtTemplateFile,
                TemplateRelativePath = templateHelper.RelativeFileName,
                TemplateUniversalPath = templateHelper.UNCFileName,
                PromptForTemplate = Convert.ToString(0)
            };
            if (string.IsNullOrWhiteSpace(parentGuid))
            {
                parentGuid = null;
            }
            string guid = projPart.CreateFolder(parentGuid, projFolder);
            projFolder = projPart.GetFolder(guid);
            SetIsSettingsProperty(projFolder);
            return projFolder;
        }
        /// <summary>
        /// Returns null when either argument is empty or the part lookup yields null.
        /// </summary>
        public static PnPProjectFile GetProjectFile(PlantProject project, string projectPart, string filePath)
        {
            if (string.IsNullOrEmpty(projectPart) || string.IsNullOrEmpty(filePath)) return null;
            return GetProjectPart(project, projectPart)?.FindProjectFileByPath(filePath);
        }
        /// <summary>
        /// The null-conditional covers only a null project.
        /// </summary>
        private static Project GetProjectPart(PlantProject project, string projectPart)
        {
            return project?.ProjectParts[projectPart];
        }
        #endregion

        #region Obsolete
        /// <summary>
        /// Looks up a folder in the named part of the current project and creates it through
        /// AddNewFolder when it is missing, except for the project root itself, which is only
        /// looked up. GetFolder and AddNewFolder call each other for each missing ancestor, so a
        /// deep path is created from the top down. For a path outside the project, the climb ends
        /// when GetDirectoryName yields null at the top.
        /// </summary>
        public PnPProjectFolder GetFolder(string folderName, string partTypeFromNode = "Misc")
        {
            if ((string.IsNullOrWhiteSpace(folderName)) || (string.IsNullOrWhiteSpace(partTypeFromNode))) return null;

            PnPProjectFolder projectFolder;
            PlantProject currentProject = PlantApplication.CurrentProject;
            Project project = currentProject.ProjectParts[partTypeFromNode];

            if (string.Equals(folderName, currentProject.ProjectFolderPath, StringComparison.CurrentCultureIgnoreCase))
            {
                // return the root project folder for the project
                projectFolder = project.FindProjectFolderByPath(folderName);
            }
            else
            {
                // Test if we need to add the folder to the server (look for folder)
                projectFolder = project.FindProjectFolderByPath(folderName) ?? AddNewFolder(folderName, partTypeFromNode);                
            }
            return projectFolder;
        }
        /// <summary>
        /// Creates a folder after first resolving its parent through GetFolder, which may create
        /// the parent recursively. Paths are made relative to the directory of ProjectXmlFile. The
        /// new item is then sent to the server, and on success the part's head revision is
        /// downloaded.
        /// </summary>
        private PnPProjectFolder AddNewFolder(string folderName, string partTypeFromNode = "Misc")
        {
            if ((string.IsNullOrWhiteSpace(folderName)) || (string.IsNullOrWhiteSpace(partTypeFromNode))) return null;

            PlantProject currentProject = PlantApplication.CurrentProject;
            Project project = currentProject.ProjectParts[partTypeFromNode];
            PnPProjectFolder existFolder = project.FindProjectFolderByPath(folderName);
            if (existFolder != null)
                return existFolder;
            string parentGuid = null;

            string parentFolderName = Path.GetDirectoryName(folderName);
            PnPProjectFolder parentFolder = GetFolder(parentFolderName, partTypeFromNode);
            if (parentFolder != null)
            {
                parentGuid = parentFolder.Guid;
            }

            string projectXmlPath = Path.GetDirectoryName(project.ProjectXmlFile);
            FileHelper fileHelper = new FileHelper(projectXmlPath, folderName);

            string templateFile = project.DwtTemplateFile;

            FileHelper templateFileHelper = new FileHelper(projectXmlPath, templateFile);

            PnPProjectFolder miscProjFolder = new PnPProjectFolder
            {
                Name = Path.GetFileName(folderName).Trim(),
                RelativeFolderPath = fileHelper.RelativeFileName,
                UniversalFileName = fileHelper.UNCFileName,
                AbsoluteFolderPath = fileHelper.FileName,
                TemplateFile = templateFile,
                TemplateRelativePath = templateFileHelper.RelativeFileName,
                TemplateUniversalPath = templateFileHelper.UNCFileName,
                PromptForTemplate = Convert.ToString(0),
            };

            // A null or empty parent Guid creates the folder at the top level of the part.
            string guid = String.IsNullOrEmpty(parentGuid) ? project.CreateFolder(null, miscProjFolder) : project.CreateFolder(parentGuid, miscProjFolder);
            // now get the folder and return it.
            existFolder = project.GetFolder(guid);

            PnPProjectItem projectItem = project.GetProjectItem(guid);
            if (projectItem != null)
            {
                bool bDownloadProject = true;
                try
                {
                    // The returned DocItem is not used; only whether the call throws decides
                    // between download and rollback.
                    DocItem docItem = AddProjectItemWithCIP(currentProject.DocumentService, projectItem, string.Empty, false, null, null, out _);
                }
                catch (Exception)
                {
                    bDownloadProject = false;
                    try
                    {
                        // Rolls back the local folder when the server add fails, and any rollback
                        // error is swallowed. If removal throws, the next assignment is skipped
                        // and the folder is still returned.
                        project.RemoveProjectItem(guid);
                        existFolder = null;
                    }
                    catch
                    {

                    }
                }
                // The head revision is downloaded only after a successful add.
                if (bDownloadProject)
                    DownloadHeadRevisionWithCIP(currentProject.DocumentService, project, true, false, null, out _);
            }
            return existFolder;
        }

        #endregion

        /// <summary>
        /// Returns the full paths, configurationFolder joined with the name, of files directly in
        /// that Misc folder that are not deleted at head revision and match the filter. Returns
        /// null rather than an empty list when a precondition fails or no file qualifies.
        /// </summary>
        public List<string> GetFileNamesFromCollaborationFolder(string configurationFolder, string filter = null)
        {
            List<string> fileNames = null;
            if (this.IsCollaborationProject() == false) return fileNames;
            if ((string.IsNullOrWhiteSpace(configurationFolder))) return fileNames;

            PlantProject plantProject = PlantApplication.CurrentProject;
            if (plantProject == null) return fileNames;
            DocumentServer ds = plantProject.DocumentService;
            if (ds == null) return fileNames;

            MiscProject miscProject = plantProject.ProjectParts["Misc"] as MiscProject;
            if (miscProject == null) return fileNames;
            PnPProjectFolder miscFolder = miscProject?.FindProjectFolderByPath(configurationFolder);
            if (miscFolder == null) return fileNames;

            List<PnPProjectItem> children = miscFolder.Children;
            if (children == null || children.Count <= 0) return fileNames;

            // A null or whitespace filter means every file name matches.
            Wildcard hint = null;
            if (!string.IsNullOrWhiteSpace(filter))
            {
                hint = new Wildcard(filter);
            }
            foreach (PnPProjectItem projectItem in children)
            {
                // is this a project file?
                PnPProjectFile projectFile = projectItem as PnPProjectFile;
                if (projectFile == null) continue;

                string fileName = projectFile.Name;

                // check if file is deleted 
                if (ds.IsHeadRevisionDeleted(projectFile)) continue;

                // Get one that matches Wildcard filter
                if (hint != null && !hint.IsMatch(fileName)) continue;


                // build proper config path
                string filePath = Path.Combine(configurationFolder, fileName);
                // The list is created lazily, so a folder with no qualifying file yields null.
                if (fileNames == null)
                    fileNames = new List<string>();

                fileNames.Add(filePath);
            }

            // sort file list
            fileNames?.Sort();

            return fileNames;

        }

        /// <summary>
        /// Sets or clears the read-only attribute of an existing file, writing it only when it
        /// differs; a blank or missing path does nothing.
        /// </summary>
        public static void SetReadOnlyAttribute(string filePathWithName, bool setReadOnly)
        {
            if (!string.IsNullOrWhiteSpace(filePathWithName))
            {
                if (System.IO.File.Exists(filePathWithName))
                {
                    System.IO.FileInfo fInfo = new System.IO.FileInfo(filePathWithName);
                    if (!setReadOnly)
                    {
                        if (fInfo.IsReadOnly)
                        {
                            fInfo.IsReadOnly = false;
                        }
                        return;
                    }
                    // setReadOnly is always true here, since the false case returned above.
                    if (setReadOnly && !fInfo.IsReadOnly)
                    {
                        fInfo.IsReadOnly = true;
                    }
                }
            }
        }

    }
}
