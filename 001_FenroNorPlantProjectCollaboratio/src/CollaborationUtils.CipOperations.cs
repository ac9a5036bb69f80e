/*
 * Wraps Plant project document-server operations so that each one records a CIP waypoint result.
 * These operations are enabling document management, downloading, project and file check-out and
 * check-in, undo, and adding or removing items. Each wrapper first builds a waypoint through the
 * CreateServerWayPoint overload chain, then runs the server call. It then calls LogCIP(1) on
 * success, or LogCIP(0) and rethrows on an exception. CreateServerWayPoint chooses a cloud or
 * Vault waypoint from the server kind, fills it with option values from Commands, login details
 * and project info, and yields null on any failure so the real operation still runs. Association
 * helpers collect related files for DWG or MISC items and write them back only to Vault servers.
 * SelectA360ProjectsCompat lists A360 projects through a reflected method cached in static fields,
 * or by walking hubs.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Windows;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.ProjectManagerUI;
using System.Threading;
using FenroNor.PlantToolResources.Resources;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenroNor.PlantToolsCommon.Cloud;

namespace FenroNor.PlantProjectCollaboration
{
    public partial class CollaborationUtils : ICollaborationUtils
    {
        /// <summary>
        /// Returns an empty list for a null login and also when anything throws. Exceptions are
        /// logged, not rethrown, so a caller cannot tell a failure from an account with no
        /// projects.
        /// </summary>
        private static List<DocA360Project> SelectA360ProjectsCompat(DocLogIn docLogIn)
        {
            var result = new List<DocA360Project>();
            if (docLogIn == null)
            {
                return result;
            }

            // A default CancellationToken can never be cancelled, so neither listing path below
            // can be stopped early.
            var cancellationToken = new CancellationToken();

            try
            {
                // The lookup result is cached in static fields on the first call, so the type of
                // the first DocLogIn passed in decides the path for every later call.
                var legacyMethod = ResolveSelectA360ProjectsMethod(docLogIn.GetType());
                if (legacyMethod != null)
                {
                    // The hub key "a360" and the token are passed positionally. If the result is
                    // null or not a List<DocA360Project>, nothing is added and the hub-based path
                    // is still skipped.
                    if (legacyMethod.Invoke(docLogIn, new object[] { "a360", cancellationToken }) is List<DocA360Project> legacyProjects)
                    {
                        result.AddRange(legacyProjects);
                    }

                    // Returning here keeps the hub enumeration below strictly as the fallback for
                    // when no two-parameter SelectA360Projects exists.
                    return result;
                }

                // Fallback path: fetch the hubs for the same "a360" key, then query each hub for
                // its projects.
                var hubs = docLogIn.SelectA360Hubs("a360");
                if (hubs == null)
                {
                    return result;
                }

                // Projects are appended in hub order and no duplicates are removed, so a project
                // returned by two hubs appears twice in the result.
                foreach (var hub in hubs)
                {
                    var projects = docLogIn.SelectA360ProjectsFromHub(hub, cancellationToken);
                    if (projects != null)
                    {
                        result.AddRange(projects);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[SelectA360ProjectsCompat] - ex", ex);
            }

            return result;
        }

        /// <summary>
        /// Resolves the method once per process. The flag is set before the search, so a "not
        /// found" outcome is cached as well and the reflection scan and log message happen only on
        /// the first call. Matching is by exact name with any access level and exactly two
        /// parameters, and the first such method returned by GetMethods wins.
        /// </summary>
        private static MethodInfo ResolveSelectA360ProjectsMethod(Type docLogInType)
        {
            if (_isSelectA360ProjectsMethodResolved)
            {
                return _selectA360ProjectsMethod;
            }

            _isSelectA360ProjectsMethodResolved = true;
            _selectA360ProjectsMethod = docLogInType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic)
                .FirstOrDefault(m => string.Equals(m.Name, "SelectA360Projects", StringComparison.Ordinal) && m.GetParameters().Length == 2);
            Log.Info(_selectA360ProjectsMethod != null
                ? "Bound legacy DocLogIn.SelectA360Projects(hubKey, cancellationToken)"
                : "DocLogIn.SelectA360Projects not available; using SelectA360Hubs/SelectA360ProjectsFromHub instead");
            return _selectA360ProjectsMethod;
        }

        /// <summary>
        /// Keeps, in input order, every file that IsLocalFileTheSame reports as differing from the
        /// server copy. An empty input gives an empty list, and a null list throws on enumeration.
        /// </summary>
        public static List<PnPProjectFile> FindUpdatedOrNewFiles(DocumentServer documentServer, List<PnPProjectFile> selectedFiles)
        {
            List<PnPProjectFile> updatedOrNewFiles = new List<PnPProjectFile>();
            foreach (PnPProjectFile selectedFile in selectedFiles)
            {
                if (!documentServer.IsLocalFileTheSame(selectedFile))
                {
                    updatedOrNewFiles.Add(selectedFile);
                }
            }
            return updatedOrNewFiles;
        }


        /// <summary>
        /// False when the project or its DocumentService is null. Otherwise the answer comes from
        /// the server overload below.
        /// </summary>
        public static bool IsA360ProjectAdmin(Autodesk.ProcessPower.ProjectManager.PlantProject plantProject)
        {
            if (plantProject == null) return false;

            var server = plantProject.DocumentService;
            return (server != null) && IsA360ProjectAdmin(server);
        }

        public static bool IsA360ProjectAdmin(Autodesk.ProcessPower.ProjectManager.DocumentServer documentServer)
        {
            if (documentServer == null) return false;

            // The admin flag is read from the server parameter "PlantProjectAdmin".
            // Convert.ToBoolean accepts bools, numbers (non-zero is true) and "True"/"False"
            // strings. Other strings throw FormatException, which is not caught here.
            object isAdminObj = documentServer.GetParameter("PlantProjectAdmin");
            return (isAdminObj != null) ? Convert.ToBoolean(isAdminObj) : false;
        }

        public static PnPCIPWayPoint CreateServerWayPoint(Autodesk.ProcessPower.ProjectManager.DocumentServer documentServer, string type, Autodesk.ProcessPower.ProjectManager.PlantProject plantProject)
        {
            // Forwards to the core builder with no DocProject, so project info comes from the
            // PlantProject alone.
            return CreateServerWayPoint(documentServer, type, plantProject, null);
        }

        public static PnPCIPWayPoint CreateServerWayPoint(Autodesk.ProcessPower.ProjectManager.DocumentServer documentServer, string type, Autodesk.ProcessPower.ProjectManager.DocProject docProject)
        {
            // Forwards with no PlantProject, so the core builder falls back to the DocProject for
            // project info.
            return CreateServerWayPoint(documentServer, type, null, docProject);
        }

        public static PnPCIPWayPoint CreateServerWayPoint(Autodesk.ProcessPower.ProjectManager.DocumentServer documentServer, string type, Autodesk.ProcessPower.ProjectManager.Project project)
        {
            // A Project is lifted to its owning PlantProject before building. A null project
            // yields a waypoint without project info.
            PlantProject plantProject = (project != null) ? project.OwnerPlantProject : null;
            return CreateServerWayPoint(documentServer, type, plantProject, null);
        }

        public static PnPCIPWayPoint CreateServerWayPoint(Autodesk.ProcessPower.ProjectManager.DocumentServer documentServer, string type, Autodesk.ProcessPower.ProjectManager.PnPProjectItem pnpProjectItem)
        {
            // An item resolves to its owning Project, then through the Project overload to the
            // PlantProject.
            Project project = (pnpProjectItem != null) ? pnpProjectItem.OwnerProject : null;
            return CreateServerWayPoint(documentServer, type, project);
        }

        public static PnPCIPWayPoint CreateServerWayPoint(Autodesk.ProcessPower.ProjectManager.DocumentServer documentServer, string type, Autodesk.ProcessPower.ProjectManager.PnPProjectFile[] pnpProjectFiles)
        {
            PnPProjectItem projecItem = null;
            // Only the first file decides which project the waypoint describes. For example, files
            // [a.dwg, b.dwg] use a.dwg's owner project. A null or empty array leaves the item
            // null, so no project info is added.
            if ((pnpProjectFiles != null) && (pnpProjectFiles.Length > 0))
            {
                projecItem = pnpProjectFiles[0];
            }
            return CreateServerWayPoint(documentServer, type, projecItem);
        }

        /// <summary>
        /// Core builder used by every overload. It returns null when the server is neither BIM 360
        /// nor Vault based, and also when any step throws. This is why every caller checks the
        /// waypoint for null before calling LogCIP.
        /// </summary>
        public static PnPCIPWayPoint CreateServerWayPoint(Autodesk.ProcessPower.ProjectManager.DocumentServer documentServer, string type, Autodesk.ProcessPower.ProjectManager.PlantProject plantProject, Autodesk.ProcessPower.ProjectManager.DocProject docProject)
        {
            WayPoint wayPoint = null;

            try
            {
                // The BIM 360 test runs first, so a server that satisfied both tests would get a
                // cloud waypoint.
                if (IsBim360BasedServer(documentServer))
                {
                    wayPoint = new WayPoint(documentServer, PnPCIPWayPoint.s_CloudWayPoint, type, true);

                    // string options
                    wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_OptionsNotificationModeAttr, Commands.P360NotificationMode);
                    wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_OptionsXRefSyncIntervalAttr, Commands.P360XRefSyncCheckInterval);
                    wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_OptionsProjectSyncIntervalAttr, Commands.P360ProjectSyncCheckInterval);

                    // boolean options
                    wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_CloudOptionsAutoCheckOutAttr, Commands.P360AllowAutoCheckOut);
                    wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_CloudOptionsAutoCheckInAttr, Commands.P360AllowAutoCheckIn);
                    wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_CloudOptionsAutoCheckInModeAttr, Commands.P360AutoCheckInMode);

                    // Login details come from the shared cloud login in ProjectManagerUI.Commands.
                    // Without a login, the waypoint carries options only.
                    DocLogIn docLogIn = Autodesk.ProcessPower.ProjectManagerUI.Commands.CloudLogIn;
                    if (docLogIn != null)
                    {
                        string userId = docLogIn.ServerUserId;
                        // The user attribute is added only for a non-empty id, while latency is
                        // recorded whenever a login object exists.
                        if (!string.IsNullOrEmpty(userId))
                        {
                            wayPoint.AddAttribute(PnPCIPWayPoint.s_UserState, PnPCIPWayPoint.s_UserIdAttr, userId);
                        }

                        wayPoint.AddAttribute(PnPCIPWayPoint.s_NetworkState, PnPCIPWayPoint.s_NetworkLatencyAttr, docLogIn.Latency);
                    }
                }
                else if (IsVaultBasedServer(documentServer))
                {
                    // The Vault waypoint records Vault's own notification and sync intervals plus
                    // the visualization options, instead of the cloud check-in and check-out
                    // options.
                    wayPoint = new WayPoint(documentServer, PnPCIPWayPoint.s_VaultWayPoint, type, true);

                    // string options
                    wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_OptionsNotificationModeAttr, Commands.VaultNotificationMode);
                    wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_OptionsXRefSyncIntervalAttr, Commands.VaultXRefSyncCheckInterval);
                    wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_OptionsProjectSyncIntervalAttr, Commands.VaultProjectSyncCheckInterval);

                    // boolean options
                    wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_VaultOptionsVizCreateAttr, Commands.VaultVizCreate);
                    wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_VaultOptionsVizVizApplyAllAttr, Commands.VaultVizApplyAll);
                    wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_VaultOptionsVizContentAttr, Commands.VaultVizContent);
                }

                if (wayPoint != null)
                {
                    // When both are given, the PlantProject wins and the DocProject is ignored.
                    if (plantProject != null)
                    {
                        wayPoint.AddProjectInfo(plantProject);
                    }
                    else if (docProject != null)
                    {
                        wayPoint.AddProjectInfo(docProject);
                    }
                }
            }
            catch
            {
                // Any failure while building discards the partial waypoint, so a problem in
                // collecting diagnostics never stops the server operation that follows.
                wayPoint = null;
            }

            return wayPoint;
        }

        public static void EnableDocumentManagementWithCIP(Autodesk.ProcessPower.ProjectManager.PlantProject plantProject,
                                                           Autodesk.ProcessPower.ProjectManager.DocumentServer documentServer,
                                                           string masterdb, string docFolder, object data, bool bAddAssociations = true,
                                                           Dictionary<PnPProjectFile, List<ProjectFileAssociation>> projectFileAssociation = null, CancellationToken cancellationToken = new CancellationToken())
        {
            // The waypoint is built before the server call. If the build fails, the enable still
            // runs, just without a CIP record.
            PnPCIPWayPoint cip = CreateServerWayPoint(documentServer, "EnableProject", plantProject);

            try
            {
                // Everything up to and including LogCIP(1) sits in one try, so an exception from
                // enabling or from logging success is recorded as a failure and then rethrown.
                plantProject.EnableDocumentManagement(documentServer, masterdb, docFolder, data, projectFileAssociation, cancellationToken);

                if (bAddAssociations)
                {
                    // AddAssociations catches all of its own exceptions, so association problems
                    // never turn the recorded result into a failure.
                    AddAssociations(plantProject);
                }

                if (cip != null)
                {
                    cip.LogCIP(1);
                }
            }
            catch (Exception)
            {
                if (cip != null)
                {
                    cip.LogCIP(0);
                }
                throw;
            }
        }

        /// <summary>
        /// Collects every DWG file, or MISC file for a MiscProject part, across all project parts.
        /// It then reads their related files and writes them back without deleting existing
        /// associations. All errors are swallowed.
        /// </summary>
        public static void AddAssociations(PlantProject plantProject)
        {
            try
            {
                List<PnPProjectFile> selectedFiles = new List<PnPProjectFile>();

                foreach (Project prj in plantProject.ProjectParts)
                {
                    foreach (PnPProjectItem pnpProjectItem in prj.GetProjectItemsByType(prj is MiscProject ? "MISC" : "DWG"))
                    {
                        if (pnpProjectItem is PnPProjectFile projectFile)
                        {
                            selectedFiles.Add(projectFile);
                        }
                    }
                }

                // With no files, no progress dialog is shown and nothing is read or written.
                if (selectedFiles.Count <= 0)
                {
                    return;
                }

                // The dialog's total equals the file count because the read step advances it once
                // per file. The using block disposes it even if reading or writing throws.
                using (ProgressDialog dlg = new ProgressDialog(plantProject.DocumentService, PlantToolsResources.IDS_SHARE_PROJECT_IN_PROGRESS_TITLE, PlantToolsResources.IDS_PROGRESS_UPDATING, selectedFiles.Count))
                {
                    dlg.ShowAsModeless(Application.MainWindow.Handle);
                    Dictionary<PnPProjectFile, List<ProjectFileAssociation>> associationsDict = GetAssociations(selectedFiles, dlg);

                    // An empty comment is passed and bDeleteOld is false, so existing associations
                    // are kept. SetAssociations writes nothing on non-Vault servers, so on cloud
                    // projects the associations are read and then dropped.
                    SetAssociations(plantProject.DocumentService, associationsDict, string.Empty, dlg, false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Walks the same DWG or MISC files as AddAssociations, but adds an entry only for files
        /// that have at least one related file. Any exception ends the walk and returns whatever
        /// was gathered so far.
        /// </summary>
        public static Dictionary<PnPProjectFile, List<ProjectFileAssociation>> GetAssociations(PlantProject plantProject, bool showProgress = true)
        {
            Dictionary<PnPProjectFile, List<ProjectFileAssociation>> associationsDict = new Dictionary<PnPProjectFile, List<ProjectFileAssociation>>();

            ProgressDialog prgDlg = null;
            try
            {
                if (showProgress)
                {
                    // The dialog is created with a total of 0 because the file count is not known
                    // before the walk.
                    prgDlg = new ProgressDialog(plantProject.DocumentService, PlantToolsResources.IDS_SHARE_PROJECT_IN_PROGRESS_TITLE, PlantToolsResources.IDS_PROGRESS_GET_ASSOC, 0);
                    prgDlg.ShowAsModeless(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle);
                }

                foreach (Project prj in plantProject.ProjectParts)
                {
                    foreach (PnPProjectItem pnpProjectItem in prj.GetProjectItemsByType(prj is MiscProject ? "MISC" : "DWG"))
                    {
                        if (pnpProjectItem is PnPProjectFile projectFile)
                        {
                            // The null-conditional call lets showProgress=false skip all dialog
                            // updates without separate branches.
                            prgDlg?.UpdateProgress(projectFile.Name);

                            List<Tuple<PnPProjectFile, string>> associatedFilesList = prj.SelectRelatedProjectFiles(projectFile);

                            if (associatedFilesList.Count > 0)
                            {
                                associationsDict[projectFile] = associatedFilesList.Select(t => new ProjectFileAssociation(projectFile, t.Item1, t.Item2)).ToList();
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Disposing in finally closes the modeless dialog even when the walk throws, since
                // the catch above swallows the error.
                prgDlg?.Dispose();
            }

            return associationsDict;
        }

        /// <summary>
        /// Unlike the PlantProject overload, every selected file gets an entry, even when its list
        /// of related files is empty. Exceptions propagate to the caller. If a file is listed
        /// twice, its entry is simply overwritten by the indexer.
        /// </summary>
        public static Dictionary<PnPProjectFile, List<ProjectFileAssociation>> GetAssociations(List<PnPProjectFile> selectedFiles, ProgressDialog progressDlg)
        {
            Dictionary<PnPProjectFile, List<ProjectFileAssociation>> associationsDict = new Dictionary<PnPProjectFile, List<ProjectFileAssociation>>();

            foreach (PnPProjectFile selectedFile in selectedFiles)
            {
                Project prj = selectedFile.OwnerProject;

                progressDlg?.UpdateProgress(string.Format(PlantToolsResources.IDS_PROGRESS_GET_ASSOC_FORMAT_STRING, selectedFile.RelativeFileName));

                List<Tuple<PnPProjectFile, string>> associatedFilesList = ((PnPProjectItem)selectedFile).OwnerProject.SelectRelatedProjectFiles(selectedFile);

                // Each tuple's first item is the related file and its second item is the string
                // stored on the association, both paired with the selected file as source.
                associationsDict[selectedFile] = associatedFilesList.Select(t => new ProjectFileAssociation(selectedFile, t.Item1, t.Item2)).ToList();
            }

            return associationsDict;
        }

        /// <summary>
        /// Writes each file's associations through DocumentManagementUtils in the dictionary's
        /// enumeration order. bDeleteOld is passed straight through, and its default of true
        /// differs from the false used by AddAssociations.
        /// </summary>
        public static void SetAssociations(DocumentServer documentServer, Dictionary<PnPProjectFile, List<ProjectFileAssociation>> pnpProjectFileAssociation, string comments, ProgressDialog progressDlg, bool bDeleteOld = true)
        {
            // Only Vault-based servers receive associations. For any other server the call returns
            // without touching the dictionary or the dialog.
            if (!IsVaultBasedServer(documentServer))
            {
                return;
            }

            foreach (KeyValuePair<PnPProjectFile, List<ProjectFileAssociation>> kvp in pnpProjectFileAssociation)
            {
                progressDlg?.UpdateProgress(string.Format(PlantToolsResources.IDS_PROGRESS_SET_ASSOC_FORMAT_STRING, kvp.Key.RelativeFileName));

                DocumentManagementUtils.SetProjectFileAssociations(kvp.Key, kvp.Value, comments, bDeleteOld);
            }
        }

        public static PlantProject LoadProjectFromServerWithCIP(DocumentServer documentServer, DocProject docProject, string localworkspace, bool bShallow = false)
        {
            // Download is recorded under the DocProject, because no local PlantProject exists
            // until the load succeeds.
            PnPCIPWayPoint cip = CreateServerWayPoint(documentServer, "DownloadProject", docProject);

            try
            {
                // bShallow is forwarded unchanged. The loaded project is returned only after the
                // success record is written.
                PlantProject plantProject = Autodesk.ProcessPower.ProjectManager.PlantProject.LoadProjectFromServer(documentServer, docProject, localworkspace, bShallow);
                if (cip != null)
                {
                    cip.LogCIP(1);
                }

                return plantProject;
            }
            catch (Exception)
            {
                if (cip != null)
                {
                    cip.LogCIP(0);
                }
                throw;
            }
        }

        public static DocProject CheckOutProjectWithCIP(DocumentServer documentServer, PlantProject plantProject)
        {
            // Same pattern as the other wrappers: build the waypoint, run the server call, log 1
            // or 0, and rethrow on failure.
            PnPCIPWayPoint cip = CreateServerWayPoint(documentServer, "CheckOutProject", plantProject);

            try
            {
                DocProject newDocProject = documentServer.CheckOutProject(plantProject);

                if (cip != null)
                {
                    cip.LogCIP(1);
                }

                return newDocProject;
            }
            catch (Exception)
            {
                if (cip != null)
                {
                    cip.LogCIP(0);
                }
                throw;
            }
        }

        public static void CheckInProjectWithCIP(DocumentServer documentServer, PlantProject plantProject, string comments,
                                                 MetadataSyncHandler metadataSyncHandler)
        {
            PnPCIPWayPoint cip = CreateServerWayPoint(documentServer, "CheckInProject", plantProject);

            try
            {
                // The metadata sync handler is passed to the server unchanged. The wrapper adds
                // only the CIP record around it.
                documentServer.CheckInProject(plantProject, comments, metadataSyncHandler);

                if (cip != null)
                {
                    cip.LogCIP(1);
                }
            }
            catch (Exception)
            {
                if (cip != null)
                {
                    cip.LogCIP(0);
                }
                throw;
            }
        }

        public static void UndoCheckOutProjectWithCIP(DocumentServer documentServer, PlantProject plantProject, MetadataSyncHandler metadataSyncHandler, bool bAdmin = false)
        {
            PnPCIPWayPoint cip = CreateServerWayPoint(documentServer, "UndoCheckOutProject", plantProject);

            try
            {
                // bAdmin is forwarded to the server's undo. The waypoint type stays
                // "UndoCheckOutProject" either way.
                documentServer.UndoCheckOutProject(plantProject, metadataSyncHandler, bAdmin);

                if (cip != null)
                {
                    cip.LogCIP(1);
                }
            }
            catch (Exception)
            {
                if (cip != null)
                {
                    cip.LogCIP(0);
                }
                throw;
            }
        }

        public static void CheckOutWithCIP(DocumentServer documentServer, PnPProjectFile pnpProjectFile, string comments,
                                           bool downloadFile, SyncHandler syncHandler, out PnPSyncConflicts pnpSyncConflicts)
        {
            // The waypoint's project info comes from the file's owner project through the
            // PnPProjectItem overload.
            PnPCIPWayPoint cip = CreateServerWayPoint(documentServer, "CheckOut", pnpProjectFile);

            try
            {
                documentServer.CheckOut(pnpProjectFile, comments, downloadFile, syncHandler, out pnpSyncConflicts);

                if (cip != null)
                {
                    cip.LogCIP(1);
                }
            }
            catch (Exception)
            {
                if (cip != null)
                {
                    cip.LogCIP(0);
                }
                throw;
            }
        }

        public static void CheckInWithCIP(DocumentServer documentServer, PnPProjectFile pnpProjectFile, string comments,
                                         bool bKeepCheckedOut, SyncHandler syncHandler, 
                                         List<ProjectFileAssociation> projectFileAssociations, out PnPSyncConflicts pnpSyncConflicts)
        {
            // Starts null, and the server's CheckIn then assigns it through its out parameter.
            pnpSyncConflicts = null;

            PnPCIPWayPoint cip = CreateServerWayPoint(documentServer, "CheckIn", pnpProjectFile);

            try
            {
                documentServer.CheckIn(pnpProjectFile, comments, bKeepCheckedOut, syncHandler, projectFileAssociations, out pnpSyncConflicts);

                if (cip != null)
                {
                    cip.LogCIP(1);
                }
            }
            catch (Exception)
            {
                if (cip != null)
                {
                    cip.LogCIP(0);
                }
                throw;
            }
        }

        public static void CheckInWithCIP(DocumentServer documentServer, PnPProjectFile[] pnpProjectFiles, string comments,
                                          bool bKeepCheckedOut, SyncHandler syncHandler,
                                          Dictionary<PnPProjectFile, List<ProjectFileAssociation>> pnpProjectFileAssociations,
                                          out PnPSyncConflicts pnpSyncConflicts)
        {
            // For a batch check-in, only the first file decides the project info on the single
            // waypoint, and one success or failure record covers the whole batch.
            PnPCIPWayPoint cip = CreateServerWayPoint(documentServer, "CheckIn", pnpProjectFiles);

            try
            {
                documentServer.CheckIn(pnpProjectFiles, comments, bKeepCheckedOut, syncHandler, pnpProjectFileAssociations, out pnpSyncConflicts);

                if (cip != null)
                {
                    cip.LogCIP(1);
                }
            }
            catch (Exception)
            {
                if (cip != null)
                {
                    cip.LogCIP(0);
                }
                throw;
            }
        }

        public static void AddProjectItemWithCIP(DocumentServer documentServer, PnPProjectItem pnpProjectItem,
                                                 string comments, bool bKeepCheckedOut, SyncHandler syncHandler,
                                                 List<ProjectFileAssociation> projectFileAssociation, out PnPSyncConflicts pnpSyncConflicts)
        {
            // AddProjectItem takes conflicts by ref, which requires a definitely assigned value,
            // so the out parameter is set to null first.
            pnpSyncConflicts = null;

            // Adding an item is recorded under the waypoint type "CheckIn", not a separate type.
            PnPCIPWayPoint cip = CreateServerWayPoint(documentServer, "CheckIn", pnpProjectItem);

            try
            {
                documentServer.AddProjectItem(pnpProjectItem, comments, bKeepCheckedOut, syncHandler, projectFileAssociation, ref pnpSyncConflicts);

                if (cip != null)
                {
                    cip.LogCIP(1);
                }
            }
            catch (Exception)
            {
                if (cip != null)
                {
                    cip.LogCIP(0);
                }
                throw;
            }
        }

        public static void RemoveProjectItemsWithCIP(DocumentServer documentServer, PnPProjectItem[] projectItems, bool isRecycle)
        {
            // A fixed session id is set before the removal, and the same region and session are
            // released once the removal succeeds. If RemoveProjectItems throws, ReleaseClient is
            // not reached.
            documentServer.SessionId = "RemoveProjectItemsWithCIP";

            // Project info comes from the application's current project, not from the owner of the
            // items being removed.
            PnPCIPWayPoint cip = CreateServerWayPoint(documentServer, "RemoveProjectItems", PlantApplication.CurrentProject);

            try
            {
                documentServer.RemoveProjectItems(projectItems, isRecycle);

                documentServer.ReleaseClient(documentServer.Region, documentServer.SessionId);

                if (cip != null)
                {
                    cip.LogCIP(1);
                }
            }
            catch (Exception)
            {
                if (cip != null)
                {
                    cip.LogCIP(0);
                }
                throw;
            }
        }

        public static void RemoveProjectItemWithCIP(DocumentServer documentServer, PnPProjectItem projectItem)
        {
            // Uses the same session id string as the batch removal, so both removals release the
            // same client session afterwards.
            documentServer.SessionId = "RemoveProjectItemsWithCIP";

            PnPCIPWayPoint cip = CreateServerWayPoint(documentServer, "RemoveProjectItem", PlantApplication.CurrentProject);

            try
            {
                // The single-item removal takes no recycle flag, unlike the batch version.
                documentServer.RemoveProjectItem(projectItem);

                documentServer.ReleaseClient(documentServer.Region, documentServer.SessionId);

                if (cip != null)
                {
                    cip.LogCIP(1);
                }
            }
            catch (Exception)
            {
                if (cip != null)
                {
                    cip.LogCIP(0);
                }
                throw;
            }
        }

        /// <summary>
        /// bForce is passed straight to the server's UndoCheckOut, and conflicts are assigned by
        /// that call through its out parameter.
        /// </summary>
        public static void UndoCheckOutWithCIP(DocumentServer srv, PnPProjectFile projectFile, SyncHandler syncHandler, out PnPSyncConflicts conflicts, bool bForce)
        {
            PnPCIPWayPoint cip = CreateServerWayPoint(srv, "UndoCheckOut", projectFile);

            try
            {
                srv.UndoCheckOut(projectFile, syncHandler, out conflicts, bForce);

                if (cip != null)
                {
                    cip.LogCIP(1);
                }
            }
            catch (Exception)
            {
                if (cip != null)
                {
                    cip.LogCIP(0);
                }
                throw;
            }
        }
    }
}
