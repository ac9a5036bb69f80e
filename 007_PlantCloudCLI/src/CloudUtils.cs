/*
 * Connects a Plant project to its collaboration document service, either "Cloud" or "Vault", for a
 * command-line tool. It loads and signs into a project, creates server folders for a file's parent
 * chain, and adds, checks in, checks out, downloads and removes project items. It also writes
 * server item info back into the local PnPDrawings rows. Most server calls go through Retry, which
 * makes up to three attempts with 30-second pauses. GetVaultFileStatus folds sign-in, check-out,
 * revision and lock checks into VaultFileStatus flags, which AvailableForDownload and
 * AvailableForCheckOut then test.
 */
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolLogger;
using log4net;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;
using P360Data = Autodesk.ProcessPower.P360.Data;

namespace PlantCloudCLI
{
    /// <summary>
    /// Holds little instance state: hub and project lists, a hub-and-project to DocProject cache,
    /// and the IsVaultProject flag. Most helpers are static and reach the document service through
    /// the item's OwnerProject.OwnerPlantProject.
    /// </summary>
    internal sealed class CloudUtils
    {
        public const string PDMDataCache = "PDMDataCache";
        /// <summary>
        /// The logger is fetched from LogHelper.Log() on every access instead of being kept in a
        /// field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Both lists start empty, so callers can enumerate them before anything fills them; the
        /// public setters can still replace them.
        /// </summary>
        public List<DocA360Hub> A360Hubs { get; set; } = new List<DocA360Hub>();
        public List<DocA360Project> A360Projects { get; set; } = new List<DocA360Project>();

        /// <summary>
        /// The key is the hub and project joined by a dot; for example, hub "H1" and project "P2"
        /// give the key "H1.P2".
        /// </summary>
        private readonly Dictionary<string, DocProject[]> _a360ProjectsToDocProjectsDict = new Dictionary<string, DocProject[]>();
        public PlantProject PlantProject { get; set; }
        public DocumentServer DocumentServer { get; set; }
        public DocLogIn DocLogIn { get; set; }
        /// <summary>
        /// Set only by LoadProject, from the document service name. The public UpdateProjectItem
        /// reads it to skip row writes for Vault projects.
        /// </summary>
        public bool IsVaultProject { get; private set; }

        /// <summary>
        /// Looks for DocumentServer.slnk in the given folder and scans it line by line as plain
        /// text, not as XML. A missing file gives false. The first line containing either marker,
        /// each written with its trailing space, gives true.
        /// </summary>
        public bool IsCollaborationProject(string projectFolder)
        {
            var slnkPath = System.IO.Path.Combine(projectFolder, "DocumentServer.slnk");
            if (!System.IO.File.Exists(slnkPath))
                return false;
            // ReadLines streams the file lazily, so the scan stops reading at the first matching
            // line.
            foreach (var line in System.IO.File.ReadLines(slnkPath))
            {
                if (line.Contains("<CloudDocumentService "))
                    return true;
                if (line.Contains("<VaultDocumentServer "))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the array stored by SetDocProjects under the same hub and project pair. An
        /// unknown pair gives an empty array instead of null.
        /// </summary>
        public DocProject[] GetDocProjects(string a360Hub, string a360Project)
        {
            if (_a360ProjectsToDocProjectsDict.TryGetValue($"{a360Hub}.{a360Project}", out var docProjects))
            {
                return docProjects;
            }
            return Array.Empty<DocProject>();

        }
        /// <summary>
        /// A later call with the same pair overwrites the earlier array.
        /// </summary>
        public void SetDocProjects(string a360Hub, string a360Project, DocProject[] docProjects)
        {
            _a360ProjectsToDocProjectsDict[$"{a360Hub}.{a360Project}"] = docProjects;
        }
        /// <summary>
        /// Returns null when no folder is given or the folder does not exist on the local disk.
        /// Otherwise it resolves or creates the folder chain on the owning plant project's document
        /// service. It then writes the resulting item info into the folder's row through the static
        /// UpdateProjectItem overload.
        /// </summary>
        private static DocFolder AddFolderToServer(PnPProjectFolder projectFolder)
        {
            if (projectFolder == null) return null;
            if (!Directory.Exists(projectFolder.AbsoluteFolderPath)) return null;
            var docFolder = ResolveOrCreateDocFolder(projectFolder.OwnerProject.OwnerPlantProject.DocumentService,
                projectFolder.RelativeFolderPath);
            if (docFolder != null) UpdateProjectItem(projectFolder, docFolder);
            return docFolder;
        }

        /// <summary>
        /// Makes sure every ancestor folder of the file exists on the given server and carries
        /// server ids in its row. A file that is already on the server, judged by its local row, is
        /// left alone. Folders are handled from the top down, so each parent exists before its
        /// child is looked up or created.
        /// </summary>
        public void CreateAndCheckInCloudFolders(DocumentServer documentServer, PnPProjectFile file, Project miscProject)
        {
            if (FileExistsOnServer(file))
            {
                return;
            }

            // GetParentFolders returns the top-most folder first. For example, project C:\P and
            // file C:\P\a\b\f.dwg give C:\P\a and then C:\P\a\b.
            var cloudFolders = GetParentFolders(miscProject.OwnerPlantProject, file.AbsoluteFileName).ToList();

            foreach (var cloudFolder in cloudFolders)
            {
                // create cloud folder
                var miscProjectFolder = miscProject.FindProjectFolderByPath(cloudFolder);

                // A null result means the server has no folder for this project folder yet.
                var miscDocFolder = Retry(() => documentServer.GetDocFolder(miscProjectFolder));
                var isNewCreatedFolder = false;
                if (miscDocFolder == null)
                {
                    miscDocFolder = ResolveOrCreateDocFolder(documentServer, miscProjectFolder.RelativeFolderPath);
                    isNewCreatedFolder = true;
                }
                // Only a CloudDocFolder carries ItemInfo. For other folder kinds the row is not
                // updated, and this instance overload also skips Vault projects.
                if (miscDocFolder is Autodesk.ProcessPower.CloudService.CloudDocFolder clfldr)
                {
                    var info = clfldr.ItemInfo;
                    UpdateProjectItem(miscProjectFolder, info, true);
                }
                // Only folders created in this pass are checked in; folders found on the server
                // are left as they are. The conflict output is discarded.
                if (isNewCreatedFolder)
                {
                    Retry(() =>
                    {
                        documentServer.CheckIn(miscProjectFolder, "", false, null, null,
                            out var myConflict);
                        return true;
                    });
                }
            }
        }


        /// <summary>
        /// Walks the relative path one segment at a time and returns the deepest folder. For "a\b"
        /// it first resolves "a" under the project root folder, then "a\b" under "a". Each level is
        /// tried by path, then by name among the parent's children, and finally created. The result
        /// is null for a blank path or when a level cannot be created.
        /// </summary>
        private static DocFolder ResolveOrCreateDocFolder(DocumentServer documentServer, string relativeFolderPath)
        {
            if (string.IsNullOrWhiteSpace(relativeFolderPath)) return null;
            DocFolder current = null;
            string accumulated = null;
            // Both separator kinds are accepted. Empty entries are dropped, so leading, trailing
            // or doubled separators add no empty segment.
            foreach (var segment in relativeFolderPath.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // The first segment is taken as it is; later ones are joined with Path.Combine, so
                // the accumulated path grows one level per pass.
                accumulated = accumulated == null ? segment : Path.Combine(accumulated, segment);
                var checkPath = accumulated;
                var found = Retry(() => documentServer.GetDocFolder(checkPath));
                if (found == null)
                {
                    // For the first segment no folder has been resolved yet, so the project folder
                    // from the server is the parent.
                    var parent = current ?? Retry(() => documentServer.GetProjectFolder());
                    var segName = segment;
                    // A folder the path lookup does not return is looked for by name under the
                    // parent before a new one is created.
                    found = FindSubDocFolderByName(documentServer, parent, segName);
                    if (found == null)
                    {
                        try
                        {
                            // This call is not wrapped in Retry, so any failure goes straight to
                            // the conflict handling below.
                            found = documentServer.CreateFolder(parent, segName);
                        }
                        catch (Exception createEx)
                        {
                            // A 409 Conflict here usually comes from an empty, unregistered folder left
                            // behind by an interrupted run. Such a folder is removed and the creation is retried once.
                            if (IsConflict(createEx) && TryRemoveDeadDocsFolder(documentServer, parent, segName))
                            {
                                // The second creation attempt is made only once, and its failure
                                // is only logged.
                                try { found = documentServer.CreateFolder(parent, segName); }
                                catch (Exception retryEx) { Log.Warn($"CreateFolder <{checkPath}> still failed after removing the dead Docs folder: {retryEx.Message}"); }
                            }
                            // When no folder could be obtained, the whole walk stops and returns
                            // null, so deeper segments are never attempted. The dialog is shown
                            // only for conflict errors.
                            if (found == null)
                            {
                                Log.Warn($"CreateFolder <{checkPath}> failed ({createEx.Message}) - the save cannot reach the server.");
                                if (IsConflict(createEx)) ShowDeadDocsFolderDialog(checkPath);
                                return null;
                            }
                        }
                    }
                }
                // The folder found or created here becomes the parent for the next segment.
                current = found;
            }
            return current;
        }

        /// <summary>
        /// Returns the first child folder whose name matches case-insensitively. A null parent or a
        /// null child list gives null. The count is used only in the log message.
        /// </summary>
        private static DocFolder FindSubDocFolderByName(DocumentServer documentServer, DocFolder parent, string name)
        {
            if (parent == null) return null;
            var folders = Retry(() => documentServer.GetDocFolders(parent));
            if (folders == null)
            {
                Log.Info($"FindSubDocFolderByName <{name}>: GetDocFolders returned null for <{parent.Name}>.");
                return null;
            }
            var total = 0;
            foreach (var f in folders)
            {
                total++;
                if (string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)) return f;
            }
            Log.Info($"FindSubDocFolderByName <{name}>: no match among {total} sub folder(s) of <{parent.Name}>.");
            return null;
        }

        /// <summary>
        /// Walks the exception and all its inner exceptions and reports a conflict when any message
        /// contains "409". For example, an outer "Save failed" wrapping an inner "HTTP 409" gives
        /// true.
        /// </summary>
        private static bool IsConflict(Exception ex)
        {
            for (var inner = ex; inner != null; inner = inner.InnerException)
            {
                if (inner.Message.Contains("409")) return true;
            }
            return false;
        }

        /// <summary>
        /// Self-heal: when the parent folder on the live server still lists <paramref name="folderName"/>
        /// as an empty, unregistered folder, it is removed so that the retried CreateFolder can register a new one.
        /// A folder with content is never touched.
        /// </summary>
        private static bool TryRemoveDeadDocsFolder(DocumentServer documentServer, DocFolder parent, string folderName)
        {
            // Every step below that cannot find what it needs logs a warning and returns false.
            // The outer catch also turns any exception into false, so the caller simply falls back
            // to its own failure path.
            try
            {
                // 1. The DocsCloudService session of this document server.
                var cds = documentServer.GetType().GetField("_cds", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(documentServer);
                if (cds == null)
                {
                    Log.Warn($"TryRemoveDeadDocsFolder <{folderName}>: the _cds field of <{documentServer.GetType().Name}> could not be read.");
                    return false;
                }
                // Region and SessionId are read as strings, null when a property is missing. Later
                // they select the projects client and release it again.
                var cdsType = cds.GetType();
                var region = cdsType.GetProperty("Region")?.GetValue(cds) as string;
                var sessionId = cdsType.GetProperty("SessionId")?.GetValue(cds) as string;

                // 2. the project it belongs to: its Plant Project Id and its Host Project Id.
                var getProject = cdsType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == "GetDocProject" && m.GetParameters().Length == 2);
                // GetDocProject is picked by name and by having two parameters, then called with
                // null and CancellationToken.None.
                var docProject = getProject?.Invoke(cds, new object[] { null, CancellationToken.None });
                if (docProject == null)
                {
                    Log.Warn($"TryRemoveDeadDocsFolder <{folderName}>: GetDocProject is {(getProject == null ? "missing" : "returning null")}.");
                    return false;
                }
                var projectType = docProject.GetType();
                // The Id value is formatted after the "plant." prefix; a missing Id property
                // leaves only the prefix.
                var plantProjectId = "plant." + projectType.GetProperty("Id")?.GetValue(docProject);
                var projectId = projectType.GetProperty("ProjectId")?.GetValue(docProject) as string;

                // 3. the folder URN of the parent folder, taken from its own ItemInfo; the project folder URN
                //    is only a fallback.
                var folderUrn = (parent as Autodesk.ProcessPower.CloudService.CloudDocFolder)?.ItemInfo?.A360Link;
                if (string.IsNullOrEmpty(folderUrn))
                {
                    var projectInfo = projectType.GetProperty("ProjectInfo")?.GetValue(docProject);
                    folderUrn = projectInfo?.GetType().GetProperty("ProjectFolderUrn")?.GetValue(projectInfo) as string;
                }
                Log.Info($"TryRemoveDeadDocsFolder <{folderName}>: plantProjectId <{plantProjectId}>, hostProjectId <{projectId}>, parentFolderUrn <{folderUrn}>, region <{region}>.");
                // Both the host project id and a parent folder URN are needed for the server calls
                // that follow.
                if (string.IsNullOrEmpty(projectId) || string.IsNullOrEmpty(folderUrn)) return false;

                // 4. find the REAL child folder URN behind the conflict - from the live server.
                var projectsService = cds.GetType().Assembly
                    .GetType("Autodesk.ProcessPower.CloudService.Web.ProjectsService")?
                    .GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
                var getClient = projectsService?.GetType().GetMethod("GetProjectsClient", new[] { typeof(string), typeof(string) });
                var projectsClient = getClient?.Invoke(projectsService, new object[] { region, sessionId });
                if (projectsClient == null)
                {
                    Log.Warn($"TryRemoveDeadDocsFolder <{folderName}>: ProjectsService/GetProjectsClient not reachable (service {(projectsService == null ? "null" : "ok")}, method {(getClient == null ? "missing" : "ok")}).");
                    return false;
                }
                // The projects client methods return Task<...>; their results are awaited synchronously.
                var findFolder = projectsClient.GetType()
                    .GetMethod("FindFolder", new[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(CancellationToken) });
                var findTask = findFolder?.Invoke(projectsClient, new object[] { plantProjectId, projectId, folderUrn, folderName, CancellationToken.None });
                // Reading Result blocks until the task finishes. A faulted task surfaces here as
                // an exception, which the outer catch handles.
                var childFolder = (findTask as Task)?.GetType().GetProperty("Result")?.GetValue(findTask);
                // A null child or a missing FolderUrn property counts as "no such folder" and ends
                // the attempt.
                var realUrn = childFolder?.GetType().GetProperty("FolderUrn")?.GetValue(childFolder) as string;
                if (string.IsNullOrEmpty(realUrn))
                {
                    Log.Info($"TryRemoveDeadDocsFolder <{folderName}>: the live server reports no such folder - the conflict has another cause.");
                    return false;
                }

                // 5. and it must be empty; a folder WITH content is genuine user data and is never touched.
                var getContentTask = projectsClient.GetType().GetMethod("GetFolderContent",
                        new[] { typeof(string), typeof(string), typeof(string), typeof(CancellationToken) })
                    ?.Invoke(projectsClient, new object[] { plantProjectId, projectId, realUrn, CancellationToken.None });
                var content = (getContentTask as Task)?.GetType().GetProperty("Result")?.GetValue(getContentTask);
                // Reads the Files collection and then its Count through reflection. A null content
                // object or a missing property counts as 0. For example, a Files list with 2
                // entries gives files = 2.
                var files = content == null ? 0 : (int?)content.GetType().GetProperty("Files")?.GetValue(content)?.GetType().GetProperty("Count")?.GetValue(content.GetType().GetProperty("Files").GetValue(content)) ?? 0;
                var folders = content == null ? 0 : (int?)content.GetType().GetProperty("Folders")?.GetValue(content)?.GetType().GetProperty("Count")?.GetValue(content.GetType().GetProperty("Folders").GetValue(content)) ?? 0;
                // Any file or sub folder in the remote folder stops the removal.
                if (files > 0 || folders > 0)
                {
                    Log.Warn($"TryRemoveDeadDocsFolder <{folderName}>: the unregistered Docs folder holds {files} file(s) and {folders} sub folder(s) - not removing it automatically.");
                    return false;
                }

                // 6. remove the empty, unregistered folder.
                var deleteMethod = projectsClient.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m => m.Name == "DeleteFolders" && m.GetParameters().Length == 2);
                var requestType = deleteMethod?.GetParameters().FirstOrDefault()?.ParameterType;
                if (requestType == null)
                {
                    Log.Warn($"TryRemoveDeadDocsFolder <{folderName}>: DeleteFolders(request, ct) not found on <{projectsClient.GetType().Name}>.");
                    return false;
                }
                // The request is built with a parameterless constructor and filled property by
                // property. Missing PlantProjectId or HostProjectId properties are skipped
                // silently.
                var request = Activator.CreateInstance(requestType);
                requestType.GetProperty("PlantProjectId")?.SetValue(request, plantProjectId);
                requestType.GetProperty("HostProjectId")?.SetValue(request, projectId);
                var urnsProperty = requestType.GetProperty("FolderUrns");
                if (urnsProperty == null) { Log.Warn($"TryRemoveDeadDocsFolder <{folderName}>: <{requestType.Name}> has no FolderUrns property."); return false; }
                object urns;
                // FolderUrns may be an array or a collection type with Add(string); either way it
                // ends up holding only the one URN found above.
                if (urnsProperty.PropertyType.IsArray) urns = new[] { realUrn };
                else { urns = Activator.CreateInstance(urnsProperty.PropertyType); urnsProperty.PropertyType.GetMethod("Add", new[] { typeof(string) })?.Invoke(urns, new object[] { realUrn }); }
                urnsProperty.SetValue(request, urns);
                ((Task)deleteMethod.Invoke(projectsClient, new object[] { request, CancellationToken.None })).GetAwaiter().GetResult();
                // Releasing the client is best effort. A failure is logged at debug level and does
                // not change the result.
                try { projectsService.GetType().GetMethod("ReleaseClient", new[] { typeof(string), typeof(string) })?.Invoke(projectsService, new object[] { region, sessionId }); }
                catch (Exception relEx) { Log.Debug($"TryRemoveDeadDocsFolder: ReleaseClient failed ({relEx.Message})."); }
                Log.Info($"TryRemoveDeadDocsFolder: removed the empty, unregistered Docs folder <{folderName}> ({realUrn}) so it can be recreated and registered (self-heal).");
                // Returning true lets ResolveOrCreateDocFolder try CreateFolder once more.
                return true;
            }
            catch (Exception ex)
            {
                Log.Warn($"TryRemoveDeadDocsFolder <{folderName}> failed: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Tells the user why a save cannot reach the server instead of silently leaving the
        /// project out of sync, and how to repair it manually: remove the folder, save again,
        /// and the project pushes and registers a fresh one.
        /// </summary>
        private static void ShowDeadDocsFolderDialog(string relativeFolderPath)
        {
            // Builds two message topics, each with the folder path in bold tags, and passes them
            // as one '|'-joined string to GenericDialog.ShowError. Any failure to show the dialog
            // is only logged, so the caller still returns its null result.
            try
            {
                var title = "File could not be saved to the collaboration project";
                var topic0 = "The folder <b>" + relativeFolderPath + "</b> exists in ACC Docs " +
                    "but is no longer part of the Plant 3D project, so the server refuses to use it " +
                    "(HTTP 409 Conflict). Your changes are kept locally.";
                var topic1 = "To repair: open the project in ACC Docs, save any files the folder still " +
                    "contains, then delete (or rename) the folder <b>" + relativeFolderPath + "</b> and save " +
                    "again - Plant 3D will recreate and register it.";
                var topicids = string.Join("|", new List<string> { topic0, topic1 });
                GenericDialog.ShowError(1457, title, topicids);
            }
            catch (Exception dlgEx)
            {
                Log.Warn("ShowDeadDocsFolderDialog: " + dlgEx.Message);
            }
        }

        /// <summary>
        /// The instance overload does nothing for a Vault project, as judged by IsVaultProject, or
        /// when the item has no row. With bCommit false the row is edited but its change is not
        /// accepted, which leaves the commit to the caller.
        /// </summary>
        public void UpdateProjectItem(PnPProjectItem item, P360Data.ProjectItemInfo info, bool bCommit = true)
        {
            if (IsVaultProject)
                return;
            PnPRow row = GetProjectItemRow(item);
            if (row == null)
                return;
            UpdateProjectItemRow(row, info);
            if (!bCommit)
                return;
            CommitProjectItem(item);
        }

        /// <summary>
        /// Updates the project item file along with database.  Affect only Cloud DocumentServer case.   
        /// </summary>
        /// <param name="item">The target item to be updated.</param>
        /// <param name="docItem">New info.</param>
        private static void UpdateProjectItem(PnPProjectItem item, DocItem docItem)
        {
            // Unlike the instance overload, this one decides "Vault" from the item's document
            // service name, so it does not depend on LoadProject having run.
            if (IsVaultDocumentServer(item))
                return;
            // Only a CloudDocFolder supplies ItemInfo; any other item type leaves the row
            // unchanged.
            var info = (docItem as Autodesk.ProcessPower.CloudService.CloudDocFolder)?.ItemInfo;
            if (info == null)
                return;
            var row = GetProjectItemRow(item) as PnPTableRow;
            if (row == null)
                return;
            // The timestamp read before the edit is written back after EndEdit, so the row keeps
            // its earlier timestamp although the three cloud columns changed.
            var timestamp = row.Timestamp;
            row.BeginEdit();
            try
            {
                row["CloudMasterId"] = info.Id;
                row["CloudSequenceId"] = info.Sequence;
                // A failing column assignment is logged. EndEdit still runs, and the columns
                // assigned before the failure keep their new values.
                row["CloudCheckedOut"] = info.CheckedOutBy;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            row.EndEdit();
            row.SetTimestamp(timestamp);
            // Only this item's row id is passed to AcceptChanges, so other pending row edits in
            // the database stay pending.
            var db = item.OwnerProject.DataLinksManager.GetPnPDatabase();
            var acceptedIds = new PnPRowIdArray();
            acceptedIds.AddLast(item.Id);
            db.AcceptChanges(acceptedIds);
        }

        /// <summary>
        /// Updates the project item file along with database.  Affect only Cloud DocumentServer case.   
        /// </summary>
        /// <param name="prow">The target PnPRow instance associated with the target database item.</param>
        /// <param name="pinfo">New info.</param>
        private static void UpdateProjectItemRow(PnPRow prow, P360Data.ProjectItemInfo pinfo)
        {
            // Rows that are not PnPTableRow are ignored. No changes are accepted here;
            // UpdateProjectItem commits afterwards when asked to.
            if (prow is PnPTableRow row)
            {
                var timestamp = row.Timestamp;
                row.BeginEdit();
                try
                {
                    row["CloudMasterId"] = pinfo.Id;
                    row["CloudSequenceId"] = pinfo.Sequence;
                    row["CloudCheckedOut"] = pinfo.CheckedOutBy;
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                }
                row.EndEdit();
                row.SetTimestamp(timestamp);
            }
        }

        /// <summary>
        /// Flattens the tree depth first, putting each folder's descendants before the folder
        /// itself. For example, folder F holding a and b gives a, b, F. The order of the input list
        /// is otherwise kept.
        /// </summary>
        public IEnumerable<PnPProjectItem> CollectRecursive(List<PnPProjectItem> items)
        {
            List<PnPProjectItem> items2 = new List<PnPProjectItem>();
            foreach (PnPProjectItem item in items)
            {
                if (item is PnPProjectFolder folder)
                    items2.AddRange(CollectRecursive(folder.Children));
                items2.Add(item);
            }
            return items2;
        }

        /// <summary>
        /// Walks up from the file with GetDirectoryName and collects each folder until it reaches
        /// the project folder, a path that no longer contains the project path, or no parent at
        /// all. The project folder itself is never included.
        /// </summary>
        public List<string> GetParentFolders(PlantProject project, string file)
        {
            var currentPath = file;
            var cloudFolders = new List<string>();
            while (true)
            {
                var folder = Path.GetDirectoryName(currentPath);
                // The containment test is a case-insensitive substring search, and
                // GetDirectoryName returning null at a drive root is covered by IsNullOrEmpty.
                if (string.IsNullOrEmpty(folder) || string.Equals(folder, project.ProjectFolderPath, StringComparison.OrdinalIgnoreCase) ||
                    folder.IndexOf(project.ProjectFolderPath, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    // We've reached the root or moved outside of the project folder, so exit.
                    break;
                }
                // Add folder; the list is reversed below so that the top-most folder will be first.
                cloudFolders.Add(folder);
                currentPath = folder;
            }
            cloudFolders.Reverse();
            return cloudFolders;
        }

        /// <summary>
        /// Downloads one file when all checks pass. The file must be known to the project, recorded
        /// as on the server and available for download. In addition, either the server copy must be
        /// newer or no local copy may exist. Any failed check returns without a dialog, and the
        /// finally block still restores the static form width.
        /// </summary>
        public void Download(PlantProject project, string projectFilePath)
        {
            if (project == null || string.IsNullOrWhiteSpace(projectFilePath))
                return;

            // MaxFormWidth is static, so the old value is kept and restored in finally, also after
            // the early returns inside the try.
            var oldMaxFormWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog progressDlg = null;

            try
            {
                ProgressDialog.MaxFormWidth = 500;

                // The file is looked up among the misc project files first and then among the P&ID
                // files.
                var projectFile = MiscUtils.GetProjectFile(project, projectFilePath) ?? PnIdUtils.GetProjectFile(project, projectFilePath);
                if (projectFile == null)
                    return;

                var fileExistsOnLocalMachine = File.Exists(projectFilePath);

                // Now we need to check if the file exists in collaboration and if it can be downloaded.
                if (!FileExistsOnServer(projectFile))
                {
                    return;
                }

                var documentService = project.DocumentService;
                if (!AvailableForDownload(documentService, projectFile))
                {
                    return;
                }

                // Now we need to check if the file really needs to be downloaded.
                var downloadFile = RequiresDownload(projectFile);
                // RequiresDownload is true when the server check-in time is later than the local
                // write time; an up-to-date local copy ends the method here.
                if (!downloadFile && fileExistsOnLocalMachine)
                {
                    return;
                }
                // Note: If we get here the file either has to be downloaded or ist does not yet exist on the local machine.

                var header = PlantToolsResources.Download_Progress_Header_Single;
                var text = (string)null;
                var comment = PlantToolsResources.ProgressBar_Comment;
                var rest = (string)null;
                // Two progress steps: one before the download and one after it.
                var maxSteps = 2;
                // The header and stepcount of the progressdialog can not be changed after the constructor has been invoked 
                // because they are part of the constructor and no properties are available via public ctor.
                using (progressDlg = new ProgressDialog(header, text, comment, rest, maxSteps, true))
                {
                    progressDlg.Show(null, true);
                    progressDlg.BringToFront();

                    var progressFileName = projectFilePath.GetEllipsedPath(PlantToolsResources.Download_Progress_Downloading, project.ProjectFolderPath);
                    progressDlg.UpdateProgress(string.Format(PlantToolsResources.Download_Progress_Downloading, progressFileName));
                    // The download is addressed by the file's Guid.
                    var filenames = new StringCollection() { projectFile.Guid };
                    Retry(() =>
                    {
                        // The third argument is true exactly when no local copy exists. Conflicts
                        // reported by the call are discarded.
                        documentService.DownloadHeadRevision(projectFile.OwnerProject, filenames, !fileExistsOnLocalMachine,
                            null, out var myConflicts);
                        return true;
                    });
                    Log.Info("File <" + projectFilePath + "> downloaded");

                    var downloadedFileName = projectFilePath.GetEllipsedPath(PlantToolsResources.Download_Progress_Downloaded, project.ProjectFolderPath);
                    progressDlg.UpdateProgress(string.Format(PlantToolsResources.Download_Progress_Downloaded, downloadedFileName));
                }
            }
            finally
            {
                //Close the progress dialog (if it is still shown) no matter what happens above.
                progressDlg?.Close();
                ProgressDialog.MaxFormWidth = oldMaxFormWidth;
            }
        }

        /// <summary>
        /// The multi-file form runs the same checks as the single-file form for each path, but
        /// skips a failing file and moves on instead of stopping. It builds one progress dialog for
        /// all files.
        /// </summary>
        public void Download(PlantProject project, string[] filePaths)
        {
            if (project == null || filePaths == null || filePaths.Length == 0)
                return;

            var oldMaxFormWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog progressDlg = null;

            try
            {
                ProgressDialog.MaxFormWidth = 500;

                var documentService = project.DocumentService;
                var header = filePaths.Length > 1 ? PlantToolsResources.Download_Progress_Header : PlantToolsResources.Download_Progress_Header_Single;
                var text = (string)null;
                var comment = PlantToolsResources.ProgressBar_Comment;
                var rest = (string)null;
                // Two steps are reserved per file. A file skipped after the first update advances
                // only one step; for example, 3 paths with one unknown file give 6 steps but only
                // 5 updates.
                var maxSteps = filePaths.Length * 2;
                // The header and stepcount of the progressdialog can not be changed after the constructor has been invoked 
                // because they are part of the constructor and no properties are available via public ctor.
                using (progressDlg = new ProgressDialog(header, text, comment, rest, maxSteps, true))
                {
                    progressDlg.Show(null, true);
                    progressDlg.BringToFront();

                    foreach (var projectFilePath in filePaths)
                    {
                        var progressFileName = projectFilePath.GetEllipsedPath(PlantToolsResources.Download_Progress_Downloading, project.ProjectFolderPath);
                        progressDlg.UpdateProgress(string.Format(PlantToolsResources.Download_Progress_Downloading, progressFileName));

                        var projectFile = MiscUtils.GetProjectFile(project, projectFilePath) ?? PnIdUtils.GetProjectFile(project, projectFilePath);
                        if (projectFile == null)
                            continue;

                        var fileExistsOnLocalMachine = File.Exists(projectFilePath);

                        // Now we need to check if the file exists in collaboration and if it can be downloaded.
                        if (!FileExistsOnServer(projectFile))
                        {
                            continue;
                        }

                        if (!AvailableForDownload(documentService, projectFile))
                        {
                            continue;
                        }

                        // Now we need to check if the file really needs to be downloaded.
                        var downloadFile = RequiresDownload(projectFile);
                        // This is the inverse of the single-file early return: download when the
                        // server copy is newer or the local copy is missing.
                        if (downloadFile || !fileExistsOnLocalMachine)
                        {
                            var filenames = new StringCollection() { projectFile.Guid };
                            Retry(() =>
                            {
                                documentService.DownloadHeadRevision(projectFile.OwnerProject, filenames, !fileExistsOnLocalMachine,
                                    null, out var myConflicts);
                                return true;
                            });
                        }
                        // This is reached both after a download and when the local copy was
                        // already current. Every file that passed the checks therefore gets this
                        // log line and the second progress step.
                        Log.Info("File <" + projectFilePath + "> downloaded");

                        var downloadedFileName = projectFilePath.GetEllipsedPath(PlantToolsResources.Download_Progress_Downloaded, project.ProjectFolderPath);
                        progressDlg.UpdateProgress(string.Format(PlantToolsResources.Download_Progress_Downloaded, downloadedFileName));
                    }
                }
            }
            finally
            {
                //Close the progress dialog (if it is still shown) no matter what happens above.
                progressDlg?.Close();
                ProgressDialog.MaxFormWidth = oldMaxFormWidth;
            }
        }

        /// <summary>
        /// Puts a local file on the server. Missing ancestor folders are created first, and then
        /// the file is checked in or added depending on whether it has a Folder. A null file, a
        /// file missing on disk or one whose row already holds a server id is left alone. Errors in
        /// the folder phase propagate, while errors in the file phase are only logged.
        /// </summary>
        public void AddFileToServer(PnPProjectFile projectFile)
        {
            if (projectFile == null)
                return;

            if (!File.Exists(projectFile.AbsoluteFileName))
                return;

            var projectFolder = projectFile.OwnerProject;
            var documentService = projectFolder.OwnerPlantProject.DocumentService;

            if (FileExistsOnServer(projectFile))
            {
                // It is already on the server.
                return;
            }
            var cloudFolders = MiscUtils.GetParentFolders(projectFolder.OwnerPlantProject.ProjectFolderPath, projectFile.AbsoluteFileName).ToList();
            foreach (var cloudFolder in cloudFolders)
            {
                // create cloud folder
                var miscProjectFolder = MiscUtils.GetProjectFolder(projectFolder.OwnerPlantProject, cloudFolder)
                    ?? PnIdUtils.GetProjectFolder(projectFolder.OwnerPlantProject, cloudFolder);

                DocFolder miscDocFolder = null;
                if (miscProjectFolder != null)
                {
                    miscDocFolder = Retry(() => documentService.GetDocFolder(miscProjectFolder));
                }
                var isNewCreatedFolder = false;
                if (miscDocFolder == null)
                {
                    // AddFolderToServer also returns null when the folder does not exist on local
                    // disk, and then no check-in follows.
                    miscDocFolder = AddFolderToServer(miscProjectFolder);
                    if (miscDocFolder != null)
                    {
                        isNewCreatedFolder = true;
                    }
                }
                if (isNewCreatedFolder)
                {
                    // CheckIn to be able, to create more sub folders (needed in case of PnId)
                    CheckIn(miscProjectFolder, "", false, false);
                }
            }

            try
            {
                if (string.IsNullOrEmpty(projectFile.Folder))
                {
                    // This is the case if a new project was created and all files are checked in automatically.
                    // => Folder is empty, since the files are not part of miscColl.
                    // => Files will be checked in in the only folder that is available (top folder).
                    Retry(() =>
                    {
                        documentService.CheckIn(projectFile, "", false, null, null,
                            out var myConflict);
                        return true;
                    });
                }
                else
                {
                    // AddProjectItem is retried like the other server writes. Its conflict output
                    // is discarded.
                    var accFile = Retry(() =>
                        documentService.AddProjectItem(projectFile, "", false, true, null,
                        new List<ProjectFileAssociation>(), out var myConflict)
                    );

                    // The row is updated only when the returned item is a CloudDocFolder carrying
                    // ItemInfo; for any other returned type the static overload leaves the row
                    // unchanged.
                    UpdateProjectItem(projectFile, accFile);
                }
            }
            catch (Exception ex)
            {
                Log.Error("AddFileToServer <" + projectFile.Name + "> failed: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// The server removal runs only when the server knows the folder. The folder is then always
        /// removed from the local project, unless a server call throws, in which case the exception
        /// leaves the method before the local removal.
        /// </summary>
        public void RemoveFolderFromServer(PnPProjectFolder projectFolder)
        {
            if (projectFolder == null)
                return;

            var project = projectFolder.OwnerProject.OwnerPlantProject;
            var documentService = project.DocumentService;

            if (documentService.GetDocFolder(projectFolder) != null)
            {
                documentService.RemoveProjectItem(projectFolder);
                // (!) No CheckIn required.
                // A Plant 3D 2026 folder removal is reported as conflicted the same way a file removal is.
                Retry(() =>
                {
                    documentService.RemoveProjectItem(projectFolder);
                    return true;
                });
            }

            MiscUtils.RemoveProjectItem(projectFolder);
        }

        /// <summary>
        /// Whether the file is on the server is judged from its local row, with no server call. The
        /// local project item is removed afterwards either way, unless the retried removal finally
        /// throws.
        /// </summary>
        public void RemoveFileFromServer(PnPProjectFile projectFile)
        {
            if (projectFile == null)
                return;

            var project = projectFile.OwnerProject.OwnerPlantProject;
            var documentService = project.DocumentService;

            if (FileExistsOnServer(projectFile))
            {
                // "Remove selected files from server" refuses a file that still has a pending,
                // unsaved change ("Reference Lock Violation", 409). The file has to leave the collaboration
                // project completely - the server version, the local cache and the xref - so RemoveProjectItem
                // is retried like every other ACC Docs write.
                Retry(() =>
                {
                    documentService.RemoveProjectItem(projectFile);
                    return true;
                });
            }

            MiscUtils.RemoveProjectItem(projectFile);
        }

        /// <summary>
        /// Returns the items the server refused. A null server or an empty input returns an empty
        /// list and changes nothing locally.
        /// </summary>
        public List<PnPProjectItem> RemoveProjectItemsFromServer(DocumentServer documentServer,
            PnPProjectItem[] projectFiles, Action<int, int, PnPProjectItem> onProgress = null)
        {
            List<PnPProjectItem> failedProjectItems = new List<PnPProjectItem>();
            DocumentServer documentService = documentServer;
            if (documentService == null || projectFiles == null || projectFiles.Length == 0)
            {
                return failedProjectItems;
            }

            int projectFilesLength = projectFiles.Length;
            // Remove each project item from the server while keeping the progress counter stable by reporting
            // progress before the (potentially slow) server call. The progress callback receives the 1-based index
            // of the item currently being processed, the total number of items and the item itself.
            for (int index = 0; index < projectFiles.Length; index++)
            {
                if (onProgress != null)
                    onProgress(index + 1, projectFilesLength, projectFiles[index]);

                if (!TryRemoveItemFromServer(documentService, projectFiles[index]))
                    failedProjectItems.Add(projectFiles[index]);
            }

            // Only the items that were actually removed from the server are removed from the project as well.
            // Items that could not be removed from the server stay checked in there with their GUID;
            // the reason for the failure has been logged above.
            var failedProjectItemGuids = new HashSet<string>(failedProjectItems.Select(o => o.Guid),
                StringComparer.OrdinalIgnoreCase);
            foreach (PnPProjectItem projectItem in projectFiles)
            {
                if (failedProjectItemGuids.Contains(projectItem.Guid))
                    continue;
                MiscUtils.RemoveProjectItem(projectItem);
            }
            return failedProjectItems;
        }

        /// <summary>
        /// Removes a single project item from the ACC Docs server.
        /// If the server refuses the removal because a pending check-out of this very machine blocks it, the check-out is
        /// undone and the removal is attempted once more. Any other error is logged, the item is NOT deleted locally
        /// and false is returned.
        /// </summary>
        private static bool TryRemoveItemFromServer(DocumentServer documentServer, PnPProjectItem item)
        {
            // The relative file name is used for files, the item name for other items, and an
            // empty string when there is no item.
            string itemName = (item as PnPProjectFile)?.RelativeFileName ?? item?.Name ?? string.Empty;
            try
            {
                // This call is not wrapped in Retry. A failure leads to at most one further
                // attempt, and only after a check-out was undone.
                documentServer.RemoveProjectItem(item, false);
                return true;
            }
            catch (Exception removeException)
            {
                // Only a successful undo of this machine's own check-out earns the second attempt;
                // every other failure ends with false.
                if (!TryUndoCheckOutOfThisMachine(documentServer, item, itemName, removeException))
                {
                    Log.Warn($"<{itemName}> could not be removed from the server and stays there: {removeException.Message}");
                    return false;
                }
            }
            try
            {
                documentServer.RemoveProjectItem(item, false);
                Log.Info($"<{itemName}> was removed from the server after its stale check-out had been undone.");
                return true;
            }
            catch (Exception retryException)
            {
                Log.Warn($"<{itemName}> could not be removed from the server even after its stale check-out had been undone; it stays there: {retryException.Message}");
                return false;
            }
        }

        /// <summary>
        /// The server answers such a removal with "Reference Lock Violation" if the item is still checked out - because an
        /// earlier save of this project failed while writing and left the check-out behind.
        /// If somebody else owns the check-out, or if it was opened on another machine, the item simply stays on the server.
        /// Only a check-out of the current user on THIS machine is undone.
        /// </summary>
        private static bool TryUndoCheckOutOfThisMachine(DocumentServer documentServer, PnPProjectItem item, string itemName, Exception removeException)
        {
            // Only files can carry a check-out, so a folder gives false. The checks run in order:
            // the file exists on the server and is checked out, the current user holds the
            // check-out, and the check-out machine equals Environment.MachineName
            // (case-insensitive). Only then is the check-out undone. Any exception along the way
            // gives false.
            if (!(item is PnPProjectFile projectFile))
                return false;
            DocFile docFile;
            try
            {
                docFile = documentServer.GetDocFile(projectFile);
                if (docFile == null || !docFile.CheckedOut)
                    return false;
                string checkOutBy = docFile.CheckedOutBy ?? string.Empty;
                if (!documentServer.CheckedOutByMe(projectFile))
                {
                    Log.Warn($"<{itemName}> is checked out by <{checkOutBy}> and cannot be removed from the server; it stays there and is migrated once the check-out is gone. ({removeException.Message})");
                    return false;
                }
                string checkOutMachine = docFile.CheckOutMachine ?? string.Empty;
                if (!string.Equals(checkOutMachine, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                {
                    Log.Warn($"<{itemName}> is checked out by <{checkOutBy}> on machine <{checkOutMachine}>, not on this one; it stays on the server. ({removeException.Message})");
                    return false;
                }
                documentServer.UndoCheckOut(projectFile, null, out _, true);
                Log.Info($"Undid the check-out of <{itemName}> held by <{checkOutBy}> on this machine, so the file can be removed from the server.");
                return true;
            }
            catch (Exception checkException)
            {
                Log.Warn($"Could not undo the check-out of <{itemName}>: {checkException.Message}");
                return false;
            }
        }

        /// <summary>
        /// Deletes the file's resolved local copy, but only when ResolveFileName sets the flag to
        /// true. A null file does nothing, and every error is logged instead of thrown.
        /// </summary>
        private static void CleanUpCachedFile(PnPProjectFile file)
        {
            string localFile = null;
            try
            {
                if (file != null)
                {
                    bool bNotInCache = false;
                    localFile = file.ResolveFileName(ref bNotInCache);
                    if (bNotInCache)
                    {
                        System.IO.FileAttributes attributes = System.IO.File.GetAttributes(localFile);
                        // File.Delete refuses a read-only file, so the read-only attribute is
                        // cleared first while the other attributes are kept.
                        if ((attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                        {
                            System.IO.File.SetAttributes(localFile, attributes & ~System.IO.FileAttributes.ReadOnly);
                        }
                        System.IO.File.Delete(localFile);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("File <" + localFile + ">: " + e.Message, e);
            }
        }

        /// <summary>
        /// A file that is not checked out by the current user is skipped without notice; folders
        /// are always checked in. The cached-copy cleanup runs inside the retried block after
        /// CheckIn returns. Because CleanUpCachedFile catches its own errors, it never triggers a
        /// retry.
        /// </summary>
        public void CheckIn(PnPProjectItem item, string comment, bool keepCheckedOut, bool cleanUpCachedFile = false)
        {
            if (item == null)
                return;
            var file = item as PnPProjectFile ?? null;
            if (file != null)
            {
                if (!IsFileCheckedOutByMe(file))
                    return;
            }

            var project = item.OwnerProject.OwnerPlantProject;
            var documentService = project.DocumentService;
            Retry(() =>
            {
                documentService.CheckIn(item, comment, keepCheckedOut, null,
                    new List<ProjectFileAssociation>(), out var myConflict);
                if (cleanUpCachedFile)
                {
                    // Delete the cached version of the file after uploading it!
                    CleanUpCachedFile(file);
                }
                return true;
            });
        }

        /// <summary>
        /// Returns at once when the current user already holds the check-out. Otherwise it checks
        /// the file out with the flag true, retrying on failure and discarding conflicts.
        /// </summary>
        public void CheckOut(PnPProjectFile file, string comment)
        {
            if (file == null)
                return;

            if (IsFileCheckedOutByMe(file))
                return;
            var project = file.OwnerProject.OwnerPlantProject;
            var documentService = project.DocumentService;
            Retry(() =>
            {
                documentService.CheckOut(file, comment, true, null, out var myConflicts);
                return true;
            });
        }

        /// <summary>
        /// Follows the same pattern as CheckIn: a file not checked out by the current user is
        /// skipped, and the optional cache cleanup runs after a successful undo.
        /// </summary>
        public void UndoCheckOut(PnPProjectItem item, bool cleanUpCachedFile = false)
        {
            if (item == null)
                return;
            var file = item as PnPProjectFile ?? null;
            if (file != null)
            {
                if (!IsFileCheckedOutByMe(file))
                    return;
            }

            var project = item.OwnerProject.OwnerPlantProject;
            var documentService = project.DocumentService;
            Retry(() =>
            {
                documentService.UndoCheckOut(file, null, out var conflicts, true);
                if (cleanUpCachedFile)
                {
                    // Delete the cached version of the file!
                    CleanUpCachedFile(file);
                }
                return true;
            });
        }

        /// <summary>
        /// A null file counts as checked out by the current user, because the result starts as
        /// true. When all retries fail, the error is logged and rethrown.
        /// </summary>
        public bool IsFileCheckedOutByMe(PnPProjectFile projectFile)
        {
            var rc = true;
            try
            {
                if (projectFile == null)
                    return rc;

                var project = projectFile.OwnerProject.OwnerPlantProject;
                var documentService = project.DocumentService;
                rc = Retry(() =>
                    documentService.CheckedOutByMe(projectFile));
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
            return rc;
        }

        /// <summary>
        /// Returns null when the file's row shows it is not on the server, or when the server
        /// returns no file. The file argument itself must not be null.
        /// </summary>
        public string GetCheckedOutByUser(PnPProjectFile projectFile)
        {
            var project = projectFile.OwnerProject.OwnerPlantProject;
            var documentService = project.DocumentService;
            var file = GetDocFile(documentService, projectFile);
            return file?.CheckedOutBy;
        }

        /// <summary>
        /// Returns an empty string when there is no server file or no check-out time. Otherwise it
        /// formats the time with StringUtils by the current culture.
        /// </summary>
        public string GetCheckedOutTime(PnPProjectFile projectFile)
        {
            var project = projectFile.OwnerProject.OwnerPlantProject;
            var documentService = project.DocumentService;
            var file = GetDocFile(documentService, projectFile);
            var time = file?.CheckedOutTime;
            if (time != null)
            {
                return StringUtils.FormatDateTimeByCurrentCulture(time.Value, true, true);
            }
            return "";
        }

        /// <summary>
        /// Decides from the local database row alone, with no server call. For Vault,
        /// VaultFileMasterId must hold a number above -1, so 0 gives true and -1 or DBNull gives
        /// false. For Cloud, CloudMasterId must hold a non-empty value.
        /// </summary>
        public static bool FileExistsOnServer(PnPProjectFile projectFile)
        {
            if (projectFile == null)
                return false;

            var db = projectFile.OwnerProject.DataLinksManager.GetPnPDatabase();
            PnPRow row = db.GetRow(projectFile.Id);
            if (row == null)
                return false;

            if (CloudUtils.IsVaultDocumentServer(projectFile))
            {
                try
                {
                    var masterId = row["VaultFileMasterId"];
                    if (masterId == null || masterId is DBNull)
                        return false;
                    int vaultFileId = Convert.ToInt32(masterId);
                    return vaultFileId > -1;
                }
                catch (Exception e)
                {
                    Log.Error(e.Message, e);
                    return false;
                }
            }

            object obj = row["CloudMasterId"];
            return !string.IsNullOrEmpty(obj?.ToString());
        }

        /// <summary>
        /// A null file counts as needing a download, and a file the server cannot supply does not.
        /// Otherwise the server check-in time is compared with the local last write time. For
        /// example, a server time of 10:05 against a local time of 10:00 gives true.
        /// GetLastWriteTime returns a fixed earliest time for a missing file, so a missing local
        /// copy counts as older.
        /// </summary>
        public bool RequiresDownload(PnPProjectFile projectFile)
        {
            if (projectFile == null)
                return true;

            var project = projectFile.OwnerProject.OwnerPlantProject;
            var documentService = project.DocumentService;
            var file = GetDocFile(documentService, projectFile);
            if (file == null)
                return false;

            var checkInTime = System.IO.File.GetLastWriteTime(projectFile.ResolvedFilePath);
            return file.CheckedInTime.CompareTo(checkInTime) > 0;
        }

        /// <summary>
        /// A spec file outside the project is never available. Otherwise the file is refused only
        /// when the status equals NoDocControl as a whole value or when the CheckoutByUser bit is
        /// set.
        /// </summary>
        public bool AvailableForDownload(DocumentServer documentServer, PnPProjectFile file)
        {
            var status = GetVaultFileStatus(documentServer, file);
            if (status == VaultFileStatus.SpecFileOutsideProject)
                return false;

            return status != VaultFileStatus.NoDocControl && (status & VaultFileStatus.CheckoutByUser) == 0;
        }

        /// <summary>
        /// Determines whether the specified file can be uploaded and checked out or not.
        /// </summary>
        /// <param name="documentServer">The document service of the plant project.  For example, 
        /// documentServer = PnPProjectFolder.OwnerProject.OwnerPlantProject.DocumentService.</param>
        /// <param name="file">The specified project file.</param>
        /// <returns>true if the specified file can be uploaded and checked out.  Otherwise, returns false.</returns>
        public bool AvailableForCheckOut(DocumentServer documentServer, PnPProjectFile file)
        {
            // Adds to the download rule the refusal of files checked out by someone else,
            // lifecycle-locked files and locked files.
            var status = GetVaultFileStatus(documentServer, file);
            if (status == VaultFileStatus.SpecFileOutsideProject)
                return false;

            return status != VaultFileStatus.NoDocControl && (status & VaultFileStatus.CheckoutByOther) == 0 && (status & VaultFileStatus.CheckoutByUser) == 0 &&
                    (status & VaultFileStatus.LifeCycleLocked) == 0 && (status & VaultFileStatus.Locked) == 0;
        }

        /// <summary>
        /// Accepts either a project folder or a Project.xml path; for example, C:\P becomes
        /// C:\P\Project.xml. A blank or missing path, or a service other than Cloud or Vault, gives
        /// null. A failed login throws CloudLoginFailedException.
        /// </summary>
        public PlantProject LoadProject(string projectXml)
        {
            if (string.IsNullOrWhiteSpace(projectXml))
                return null;

            if (!projectXml.EndsWith("Project.xml", StringComparison.OrdinalIgnoreCase))
                projectXml = Path.Combine(projectXml, "Project.xml");

            if (!File.Exists(projectXml))
                return null;

            // The first load is made without login, only to learn the document service name and
            // its sign-in URL.
            var project = PlantProject.LoadProject(projectXml, false, null, null);
            var documentService = project.DocumentService;
            if (documentService == null)
                return null;

            var isCloud = string.Compare(documentService.Name, "Cloud", StringComparison.OrdinalIgnoreCase) == 0;
            var isVault = string.Compare(documentService.Name, "Vault", StringComparison.OrdinalIgnoreCase) == 0;
            if (!isCloud && !isVault)
                return null;

            // The flag is set before login, so it keeps this value even when the login below
            // throws.
            IsVaultProject = isVault;
            var signInUrl = documentService.SignInUrl;
            if (isVault)
                VaultAutoLoginHelper.EnsureAutoLoginFromOriginalProfile();

            Log.Info("[CloudUtils.LoadProject] Login required for " + documentService.Name + ". Showing login dialog...");
            DocLogIn logIn;
            // The login dialog runs inside DialogForegroundHelper(200) for the duration of the
            // call.
            using (new DialogForegroundHelper(200))
            {
                logIn = documentService.LogIn();
            }
            Log.Info($"[CloudUtils.LoadProject] Login dialog returned. LoggedIn={logIn?.LoggedIn}");
            if (logIn == null || !logIn.LoggedIn)
                throw new CloudLoginFailedException();

            if (!documentService.SignedIn)
                documentService.SignIn(logIn, signInUrl);

            // The first instance is closed, and the project is loaded again with the login and
            // sign-in URL. The returned project is this second instance, with its metadata
            // downloaded.
            project.Close();
            project = PlantProject.LoadProject(projectXml, true, null, null, logIn, signInUrl);
            project.DocumentService.DownloadProjectMetadata(project, null);
            return project;
        }

        /// <summary>
        /// True only when the server file is checked out and the local write time is later than the
        /// server check-in time; for example, a local time of 10:10 against a server time of 10:00
        /// gives true.
        /// </summary>
        private static bool IsLocalFileNewer(DocFile docFile, PnPProjectFile projectFile)
        {
            if (!docFile.CheckedOut)
            {
                // This method returns false if the file is not checked out on the collaboration server.
                return false;
            }
            var checkInTime = System.IO.File.GetLastWriteTime(projectFile.ResolvedFilePath);
            return docFile.CheckedInTime.CompareTo(checkInTime) < 0;
        }

        /// <summary>
        /// Indicates whether the targeted disk file is considered up similar to the specified pending version at file server or not.
        /// </summary>
        /// <param name="documentServer">The document service of the plant project.  For example, documentServer = PnPProjectFolder.OwnerProject.OwnerPlantProject.DocumentService.</param>
        /// <param name="projectFile">The specified file.</param>
        /// <returns>Returns any combination of the values defined by the VaultFileStatus enumeration.</returns> 
        private static VaultFileStatus GetVaultFileStatus(DocumentServer documentServer, PnPProjectFile projectFile)
        {
            if (projectFile == null)
                return VaultFileStatus.NoLocalMetadata;
            // GetDocFile may wait a long time. ExecuteUntilResult sleeps 30 seconds after each of
            // up to three null results, so a file recorded locally but unknown to the server costs
            // about 90 seconds.
            var docFile = GetDocFile(documentServer, projectFile);
            var status = (VaultFileStatus)0;
            var bCheckedOutByMe = false;
            var bIsUnderDocControl = false;
            var bIsLocalFileExist = false;
            var bIsSignIn = documentServer.SignedIn;
            if (bIsSignIn)
            {
                if (docFile != null)
                {
                    bIsUnderDocControl = true;
                }
            }
            else
            {
                bIsUnderDocControl = Retry(() =>
                    documentServer.IsUnderDocumentControl(projectFile));
            }
            if (bIsUnderDocControl)
            {
                bCheckedOutByMe = Retry(() =>
                    documentServer.CheckedOutByMe(projectFile));
            }
            else
            {
                status |= VaultFileStatus.NoDocControl;
            }
            bIsLocalFileExist = File.Exists(documentServer.LocalResolvedFilePath(projectFile));
            // EndsWith is case-sensitive here. An empty relative name with an empty universal name
            // still counts as inside the project.
            if (!bIsUnderDocControl && projectFile.Name.EndsWith(".pspx"))
            {
                var isValid = true;
                if (!string.IsNullOrEmpty(projectFile.RelativeFileName))
                {
                    isValid = !projectFile.RelativeFileName.StartsWith("..");
                }
                else if (!string.IsNullOrEmpty(projectFile.UniversalFileName))
                {
                    isValid = false;
                }
                if (!isValid)
                    return VaultFileStatus.SpecFileOutsideProject;
            }

            if (bIsSignIn)
            {
                if (docFile != null)
                {
                    // When the local state says the current user holds the check-out but the
                    // server file disagrees, the local check-out status is cleared and the file is
                    // treated as not checked out by the current user.
                    if (bCheckedOutByMe && !documentServer.CheckedOutByMe(docFile))
                    {
                        // in case if back door, clear local checkout status.
                        documentServer.ClearLocalCheckOutStatus(projectFile);
                        bCheckedOutByMe = false;
                    }
                    // A deleted head revision takes precedence over removed storage. Only when
                    // neither applies are check-out and revision flags computed.
                    if (documentServer.IsHeadRevisionDeleted(docFile))
                    {
                        status |= VaultFileStatus.DeletedByServer;
                    }
                    else if (docFile.StorageDeleted)
                    {
                        status |= VaultFileStatus.FileStorageRemoved;
                    }
                    else
                    {
                        var bDataExistOnDisk = documentServer.HaveHeadRevisionData(projectFile);
                        var bIsTheSame = true;
                        if (bIsLocalFileExist)
                        {
                            bIsTheSame = documentServer.IsLocalFileTheSame(docFile, documentServer.LocalResolvedFilePath(projectFile));
                        }
                        if (docFile.CheckedOut)
                        {
                            if (!bCheckedOutByMe)
                                status |= VaultFileStatus.CheckoutByOther;
                        }
                        else
                        {
                            // This file is not checked out.
                            status |= VaultFileStatus.NotCheckout;
                        }

                        if (bDataExistOnDisk)
                        {
                            if (bIsTheSame)
                                status |= VaultFileStatus.SameHeadRevision;
                            else
                                status |= VaultFileStatus.NotSameHeadRevision;
                        }
                        else
                        {
                            // The head revision is not on disk.
                            if (bIsLocalFileExist)
                                status |= VaultFileStatus.NotSameHeadRevision;
                            // The flags are compared as short values; the NewerVersion check runs
                            // only when NotSameHeadRevision has just been set.
                            if (((short)status & (short)VaultFileStatus.NotSameHeadRevision) > 0)
                            {
                                if (CloudUtils.IsLocalFileNewer(docFile, projectFile))
                                {
                                    status |= VaultFileStatus.NewerVersion;
                                }
                            }
                        }
                        // we shouldn't check life cycle and lock status if file has been checked out.
                        if (!bCheckedOutByMe && (status & VaultFileStatus.CheckoutByOtherNotSameVersion) == (VaultFileStatus)0)
                        {
                            if (!documentServer.HasLifeCycleStatePermissionTo(docFile, LifeCycleAccessPermission.Edit))
                            {
                                // Plain assignment drops every flag collected so far, so the
                                // status is then just LifeCycleLocked or just Locked.
                                status = VaultFileStatus.LifeCycleLocked;
                            }
                            else if (docFile.IsLocked)
                            {
                                status = VaultFileStatus.Locked;
                            }
                        }
                    }
                }
            }
            else
            {
                // Offline, only this flag is added, together with NoDocControl when the file is
                // not under document control and CheckoutByUser below.
                status |= VaultFileStatus.Offline;
            }

            if (bCheckedOutByMe)
                status |= VaultFileStatus.CheckoutByUser;

            // The names are compared ordinally and case-sensitively. OutOfSync replaces all other
            // flags, except when the server file is deleted or its storage removed.
            if (docFile != null && !docFile.StorageDeleted && string.CompareOrdinal(docFile.Name, projectFile.Name) != 0 && ((status & VaultFileStatus.DeletedByServer) == 0))
            {
                // out of sync
                status = VaultFileStatus.OutOfSync;
            }
            return status;
        }

        #region project item read/write helper

        /// <summary>
        /// Each link of the chain may be null. Comparing null with "Vault" is non-zero, so a
        /// missing service gives false.
        /// </summary>
        static bool IsVaultDocumentServer(PnPProjectItem item)
        {
            return string.Compare(item?.OwnerProject?.OwnerPlantProject?.DocumentService?.Name, "Vault", StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Sets the file's last write time to now and stores a new GUID in PnPTimestampGuid. The
        /// row timestamp is restored and only this row is accepted. The newer write time also makes
        /// RequiresDownload false until the server copy is checked in later. Without a row nothing
        /// happens, not even the file touch.
        /// </summary>
        public static void UpdatePnPTimestampGuid(PnPProjectFile projectFile)
        {
            var row = GetProjectItemRow(projectFile) as PnPTableRow;
            if (row == null)
                return;

            File.SetLastWriteTime(projectFile.ResolvedFilePath, DateTime.Now);
            var timestamp = row.Timestamp;
            row.BeginEdit();
            try
            {
                row["PnPTimestampGuid"] = Guid.NewGuid();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            row.EndEdit();
            row.SetTimestamp(timestamp);

            var db = projectFile.OwnerProject.DataLinksManager.GetPnPDatabase();
            var acceptedIds = new PnPRowIdArray();
            acceptedIds.AddLast(projectFile.Id);
            db.AcceptChanges(acceptedIds);
        }

        /// <summary>
        /// Any string that starts with "{" and ends with "}" is accepted. Otherwise the text must
        /// match the 8-4-4-4-12 hexadecimal pattern, so "12345678-1234-1234-1234-1234567890ab" is
        /// true.
        /// </summary>
        public static bool IsGuid(string input)
        {
            if (string.IsNullOrEmpty(input))
                return false;

            if (input.StartsWith("{") && input.EndsWith("}"))
                return true;

            var regex = new Regex("^[A-Fa-f0-9]{8}-[A-Fa-f0-9]{4}-[A-Fa-f0-9]{4}-[A-Fa-f0-9]{4}-[A-Fa-f0-9]{12}$");
            return regex.IsMatch(input);
        }

        #endregion

        #region general helper methods

        /// <summary>
        /// maxRetries counts attempts in total. With the defaults, two failures are each followed
        /// by a 30-second pause and the third failure is rethrown, so a call can block for a minute
        /// before failing. A maxRetries of 1 or less makes only one attempt. The rethrow keeps the
        /// original stack trace.
        /// </summary>
        public static T Retry<T>(Func<T> operation, int maxRetries = 3, int retryIntervalSeconds = 30)
        {
            int retries = 0;
            T result = default(T);
            while (true)
            {
                Log.Debug($"{operation.Method.Name}: {0}");
                try
                {
                    result = operation();
                    break; // If operation succeeds, break out of the loop.
                }
                catch (Exception ex)
                {
                    if (++retries >= maxRetries)
                    {
                        Log.Error($"{operation.Method.Name}: {retries} = {maxRetries}");
                        throw;
                    }
                    Log.Debug($"{operation.Method.Name}: {retries}");
                    System.Threading.Thread.Sleep(retryIntervalSeconds * 1000);
                    // After the pause, each inner exception of the failure is logged at error
                    // level, but the outer one is not.
                    while ((ex.InnerException != null))
                    {
                        ex = ex.InnerException;
                        Log.Error(ex.Message, ex);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The local row must show the file on the server, or null is returned at once. Failures
        /// and null results are retried separately: Retry handles exceptions inside each of up to
        /// three ExecuteUntilResult attempts.
        /// </summary>
        public static DocFile GetDocFile(DocumentServer documentServer, PnPProjectFile projectFile)
        {
            if (!FileExistsOnServer(projectFile))
            {
                return null;
            }

            DocFile FetchDocFile()
            {
                return Retry(() => documentServer.GetDocFile(projectFile));
            }

            return ExecuteUntilResult(FetchDocFile);
        }

        /// <summary>
        /// Stops at the first non-null result and otherwise returns the last, null, result after
        /// maxRetries attempts. It sleeps after every null attempt, including the last one.
        /// </summary>
        private static T ExecuteUntilResult<T>(Func<T> operation, int maxRetries = 3, int retryIntervalSeconds = 30)
        {
            T result = default(T);
            for (int attempt = 0; attempt < maxRetries; attempt++)
            {
                result = operation();
                if (result != null)
                {
                    break;
                }
                System.Threading.Thread.Sleep(retryIntervalSeconds * 1000);
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Commits the record after updating the checked out user name.
        /// </summary>
        private static void CommitProjectItem(PnPProjectItem pitem)
        {
            // Accepts only this item's row in its project's database.
            CommitRow(pitem.OwnerProject.DataLinksManager.GetPnPDatabase(), pitem.Id);
        }

        private static void CommitRow(PnPDatabase db, int rowid)
        {
            var acceptedIds = new PnPRowIdArray();
            acceptedIds.AddLast(rowid);
            db.AcceptChanges(acceptedIds);
        }

        /// <summary>
        /// The row is looked up by primary key in the PnPDrawings table. It returns null when there
        /// is no database, no such table or no row.
        /// </summary>
        private static PnPRow GetProjectItemRow(PnPProjectItem item)
        {
            // An invalid id (e.g. 0) is a valid state to call.
            // As an example this happens if a newly created project gets saved the first time and folders are added to the project. The folders will have no ID.
            Project project = item.OwnerProject;
            PnPDatabase db = null;
            if (project?.DataLinksManager != null)
            {
                db = project.DataLinksManager.GetPnPDatabase();
            }
            if (db == null)
            {
                return null;
            }

            // Ids of zero or below are answered with null before any table lookup.
            if (item.Id <= 0)
            {
                return null;
            }

            // Look up only the one row by its primary key.
            return db.Tables["PnPDrawings"]?.Rows.Find(item.Id);
        }
    }
}
