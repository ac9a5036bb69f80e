/*
 * Wraps an open plant project so the reporter can read its properties and databases, keep a shared
 * selection of drawings, turn file and folder entries into project drawings, and ask whether data
 * cache changes or NPO tasks are pending. The constructor opens the project, hands its MiscUtils
 * to SettingsManager.Instance, creates the link configuration manager and refreshes the PnId and
 * piping database caches. Every other member relies on that setup having run. Folder resolution
 * normalizes each entry, splits off an optional part prefix, then walks each part's item tree,
 * matching folders by tree path, stored relative folder or location on disk. Dispose releases the
 * link manager before the project.
 */
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.AcPlant.Project;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;
using FenroNor.PlantReporter.Links;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// Handles the Plant Project.
    /// </summary>
    internal class ProjectManager : IDisposable
    {

        /// <summary>
        /// The opened project. Every project property and database accessor reads through it.
        /// Dispose sets it to null, and after that only FilePath and ProjectFolder check for null.
        /// </summary>
        private PlantProject_ m_plantProject;
        /// <summary>
        /// Created in the constructor with this manager passed in, and disposed before the project
        /// in Dispose.
        /// </summary>
        private LinkConfigurationsManager m_linksMng;

        /// <summary>
        /// Fetched from the shared logger helper on each access rather than being held in a field.
        /// </summary>
        private static ILog Log
        {
            get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
        }

        /// <summary>
        /// Read straight from the project and handed to every data cache processor opened in
        /// MigrateDataCache and GetDataCacheHandler.
        /// </summary>
        public string User
        {
            get
            {
                return m_plantProject.User;
            }
        }

        public string Password
        {
            get
            {
                return m_plantProject.Password;
            }
        }

        /// <summary>
        /// Set in the constructor to a MiscUtilsExe bound to this project and copied to
        /// SettingsManager.Instance. Assigning it later through this setter leaves the settings
        /// copy unchanged.
        /// </summary>
        public IMiscUtils MiscUtils
        { get; set; }

        #region [ File ]

        /// <summary>
        /// Shared selection of drawings. SelectDrawing and SelectDrawings raise the static change
        /// event when they add or remove items. ClearSelectedDrawings and direct edits through
        /// SelectedDrawings change it without raising the event.
        /// </summary>
        private readonly Collection<DrawingFileProjectItem> m_selectedDrawings = new Collection<DrawingFileProjectItem>();

        /// <summary>
        /// Initializes a new instance of the ProjectManager class.
        /// </summary>
        public ProjectManager(string projectFile, string mainStringTablesPath)
        {
            // The project is created first because MiscUtilsExe and the link manager below are
            // both built around it.
            m_plantProject = new PlantProject_(projectFile, mainStringTablesPath, new SignIn(), true, true);
            MiscUtils = new MiscUtilsExe(m_plantProject);
            // Published to the settings singleton, so MigrateDataCache and GetDataCacheHandler,
            // which read SettingsManager.Instance.MiscUtils, use this project's helper.
            SettingsManager.Instance.MiscUtils = MiscUtils;
            NPOxUtils = new NPOUtils();
            SettingsManager.Instance.MigrateToZip(null);
            m_linksMng = new LinkConfigurationsManager(this);
			// Either part can be absent, so each database is touched only when present. The piping
			// database also gets its parts repository attached before its cache is refreshed.
			PidDatabase?.RefreshCachedData();
            if (this.PipingDatabase != null)
            {
                PipingDatabase.AttachPartsRepository();
                PipingDatabase.RefreshCachedData();
            }

        }

        /// <summary>
        /// Static, so subscribers hear about changes from any ProjectManager instance. The sender
        /// is the instance whose selection changed.
        /// </summary>
        internal static event EventHandler SelectedDrawingsChanged;


        /// <summary>
		/// Close the Plant Project
		/// </summary>
		public void Dispose()
        {
            // Any exception raised while releasing is swallowed, so Dispose does not throw. Each
            // field is set to null after it is released, so a second call skips it.
            try
            {
                //
                // LinkConfigurationsManager 
                //
                if (m_linksMng != null)
                {
                    m_linksMng.Dispose();
                    m_linksMng = null;
                }

                //
                // ACPlantProject 
                //
                if (m_plantProject != null)
                {
                    m_plantProject.Dispose();
                    m_plantProject = null;
                }

            }
            catch (Exception)
            {
            }
        }

        #endregion [ File ]

        #region [ Project ]

        internal string Name
        {
            get
            {
                return m_plantProject.Name;
            }
        }

        internal string Version
        {
            get
            {
                return m_plantProject.Version;
            }
        }

        internal string VersionMinor
        {
            get
            {
                return m_plantProject.VersionMinor;
            }
        }

        internal string Description
        {
            get
            {
                return m_plantProject.Description;
            }
        }

        internal string FilePath
        {
            get
            {
                // Returns an empty string after Dispose instead of dereferencing a null project.
                if (m_plantProject == null)
                    return string.Empty;

                return m_plantProject.FilePath;
            }
        }


        internal CategorizedProperties ProjectProperties
        {
            get
            {
                // Calls GetProjectProperties on every read; nothing is stored here.
                return m_plantProject.GetProjectProperties();
            }
        }

        /// <summary>
        /// Null when the project has no PnId part. The Piping, Iso and Ortho accessors below follow
        /// the same pattern for their own parts.
        /// </summary>
        internal IDatabase_ PidDatabase
        {
            get
            {
                return m_plantProject.PnIdProjectPart?.Database;
            }
        }

        internal IDatabase_ PipingDatabase
        {
            get
            {
                return m_plantProject.PipingProjectPart?.Database;
            }
        }

        internal IDatabase_ IsoDatabase
        {
            get
            {
                return m_plantProject.IsoProjectPart?.Database;
            }
        }

        internal IDatabase_ OrthoDatabase
        {
            get
            {
                return m_plantProject.OrthoProjectPart?.Database;
            }
        }

        internal string ProjectFolder
        {
            get
            {
                // Empty after Dispose. GetProjectRelativeSpec treats an empty value as having no
                // project root.
                return m_plantProject != null ? m_plantProject.ProjectFolder : string.Empty;
            }
        }


        #endregion [ Project ]

        /// <summary>
        /// Empties the selection without raising SelectedDrawingsChanged.
        /// </summary>
        internal void ClearSelectedDrawings()
        {
            m_selectedDrawings.Clear();
        }

        /// <summary>
        /// Adds the item when select is true and the item is absent, and removes it when select is
        /// false and the item is present. Any other combination changes nothing and raises no
        /// event. For example, selecting an item that is already in the list leaves isChanged
        /// false.
        /// </summary>
        internal void SelectDrawing(DrawingFileProjectItem dwgItem, bool select)
        {
            if (dwgItem == null)
                throw new ArgumentNullException("dwgItem");

            bool isChanged = false;
            if (!this.m_selectedDrawings.Contains(dwgItem) && select)
            {
                isChanged = true;
                this.m_selectedDrawings.Add(dwgItem);
            }
            else if (this.m_selectedDrawings.Contains(dwgItem) && !select)
            {
                isChanged = true;
                this.m_selectedDrawings.Remove(dwgItem);
            }

            // The event is raised at most once per call, and only when there are subscribers.
            if (isChanged && ProjectManager.SelectedDrawingsChanged != null)
                ProjectManager.SelectedDrawingsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Batch form of SelectDrawing. Null entries are skipped instead of throwing, and the event
        /// is raised once at the end if any item changed. For example, selecting three items where
        /// two are already selected adds one item and raises one event.
        /// </summary>
        internal void SelectDrawings(List<DrawingFileProjectItem> list, bool select)
        {
            bool isChanged = false;

            foreach (DrawingFileProjectItem dwgItem in list)
            {
                if (dwgItem == null)
                    continue;

                if (!this.m_selectedDrawings.Contains(dwgItem) && select)
                {
                    isChanged = true;
                    this.m_selectedDrawings.Add(dwgItem);
                }
                else if (this.m_selectedDrawings.Contains(dwgItem) && !select)
                {
                    isChanged = true;
                    this.m_selectedDrawings.Remove(dwgItem);
                }
            }

            if (isChanged && ProjectManager.SelectedDrawingsChanged != null)
                ProjectManager.SelectedDrawingsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Root of the PnId database's class definition tree. The piping variant below returns null
        /// when that part is absent.
        /// </summary>
        internal IClassDefinition GetPIDClassDefsHierarchy()
        {
            return this.PidDatabase.GetRootClassDefinition();
        }

        internal IClassDefinition GetPipingClassDefsHierarchy()
        {
            return this.PipingDatabase?.GetRootClassDefinition();
        }

        internal IClassDefinition GetPidClassDefinition(string className)
        {
            return this.PidDatabase.GetClassDefinition(className);
        }

        internal IClassDefinition GetPipingClassDefinition(string className)
        {
            return this.PipingDatabase?.GetClassDefinition(className);
        }

        /// <summary>
        /// Checks the filter against the PnId database when is3d is false, or the piping database
        /// when it is true. The == true comparison turns a missing piping database, which gives a
        /// null result, into false.
        /// </summary>
        internal bool IsValidFilter(string className, string filter, bool is3d)
        {
            if (!is3d)
                return this.PidDatabase.IsValidFilter(className, filter);
            else
                return this.PipingDatabase?.IsValidFilter(className, filter) == true;
        }

        /// <summary>
        /// Exposes the live collection, not a copy. Changes made through it do not raise
        /// SelectedDrawingsChanged.
        /// </summary>
        internal Collection<DrawingFileProjectItem> SelectedDrawings
        {
            get
            {
                return m_selectedDrawings;
            }
        }

        /// <summary>
        /// Moves a single data cache file into the multi-file layout and returns true only when the
        /// migration ran. It returns false without touching anything unless the project is a
        /// collaboration project and the file exists. On success the source is renamed to
        /// SingleDataCacheHandler.DB_FILE_NAME with a .bak suffix in its own folder, so a later
        /// call finds no file and returns false. If a file with that .bak name already exists,
        /// File.Move throws to the caller.
        /// </summary>
        internal bool MigrateDataCache(string dataCacheFilePath)
        {
            if (!Utils.IsCollaborationProject(this.m_plantProject.ProjectFolder))
                return false;

            if (!File.Exists(dataCacheFilePath))
                return false;

            SingleDataCacheHandler.BeingMigrated = true;
            SingleDataCacheHandler driver = new SingleDataCacheHandler(ADBProcessor.GetProcessor(dataCacheFilePath, this.User, this.Password), m_plantProject);
            // For each target file path, the callback calls CreateDbFileCopy with the project
            // folder and that path, then opens a processor on the path with the project
            // credentials.
            driver.Migrate(SettingsManager.Instance.CollaborationUtils, SettingsManager.Instance.MiscUtils,
                filePath => {
                    ADBProcessor.CreateDbFileCopy(m_plantProject.ProjectFolder, filePath);
                    return ADBProcessor.GetProcessor(filePath, m_plantProject.User, m_plantProject.Password);
                });
            driver.Close();

            File.Move(dataCacheFilePath, Path.Combine(Path.GetDirectoryName(dataCacheFilePath),
                SingleDataCacheHandler.DB_FILE_NAME + ".bak"));

            return true;
        }


        /// <summary>
        /// Short-circuit: the NPO task check runs only when the data cache reports no changes for
        /// the part.
        /// </summary>
        internal bool HasPDMPendingChanges(ProjectPartType partType)
        {

            return HasPendingPDMDataCacheChanges(partType) || HasPendingNPOTasks(partType);

        }

        /// <summary>
        /// Only PnId and Piping are checked. Any other part, a null handler or an exception, which
        /// is logged, gives false. Building the handler through GetDataCacheHandler can also
        /// migrate the old single cache file as a side effect.
        /// </summary>
        internal bool HasPendingPDMDataCacheChanges(ProjectPartType partType)
        {
            try
            {
                DataCacheHandlerBase driver = GetDataCacheHandler();
                if (driver == null)
                    return false;

                if (partType == ProjectPartType.PnId)
                    return driver.HasChanges(DataCacheHandlerBase.ProjectPart.PnId, true);
                else if (partType == ProjectPartType.Piping)
                    return driver.HasChanges(DataCacheHandlerBase.ProjectPart.Piping, true);
            }
            catch (Exception ex)
            {
                Log.Error("[HasPDMPendingChanges] - ex", ex);
            }
            return false;
        }

        /// <summary>
        /// Loads every drawing of the requested part into the shared NPOxUtils instance, then asks
        /// it whether it holds tasks. Parts other than PnId and Piping, and a part with no
        /// drawings, return false without loading anything.
        /// </summary>
        internal bool HasPendingNPOTasks(ProjectPartType projectPartType)
        {
            Collection<DrawingFileProjectItem> dwgs = null;

            if (projectPartType == ProjectPartType.PnId)
                dwgs = GetPnIdDrawings();
            else if (projectPartType == ProjectPartType.Piping)
                dwgs = GetPipingDrawings();

            if (dwgs == null || dwgs.Count == 0)
                return false;

            foreach (DrawingFileProjectItem dwg in dwgs)
            {
                NPOxUtils.LoadNPODrawing(dwg.Id, projectPartType.AsProjectPart());
            }               
            return NPOxUtils.HasTasks();
        }

        #region [ Resolve Drawings ]

        /// <summary>
        /// Return the Drawing info from the File path provided. 
        /// This method is to resolve what drawings are to be exported
        /// for the task at hand.
        /// </summary>
        internal List<DrawingFileProjectItem> ResolveDrawings(string[] dwgs, out string unknownEntry)
        {
            unknownEntry = null;

            if (dwgs == null || dwgs.Length == 0)
            {
                throw new System.ArgumentException(PlantToolsResources.NullOrEmptyParameter, "dwgs");
            }

            // All or nothing: each entry is made absolute and compared with every PnId and piping
            // drawing's resolved file name. The first entry with no match is reported through
            // unknownEntry, and the whole result becomes null. For example, for {a.dwg,
            // missing.dwg}, a.dwg is found, then missing.dwg fails, so null is returned with
            // unknownEntry set to missing.dwg. Results keep the input order, and an entry listed
            // twice is added twice.
            Collection<DrawingFileProjectItem> drawings = this.GetPidAndPipingDrawings();
            List<DrawingFileProjectItem> drawingPaths = new List<DrawingFileProjectItem>();
            foreach (string dwg in dwgs)
            {
                // GetFullPath resolves relative entries against the process's current directory.
                // It throws for invalid paths, and that exception reaches the caller.
                string resolvedDwg = System.IO.Path.GetFullPath(dwg);
                bool isWithain = false;
                foreach (DrawingFileProjectItem drawing in drawings)
                {
                    if (PathHelper.AreFilePathsEqual(drawing.ResolvedFileName, resolvedDwg))
                    {
                        isWithain = true;
                        drawingPaths.Add(drawing);
                        break;
                    }
                }

                if (!isWithain)
                {
                    unknownEntry = dwg;
                    return null;
                }
            }

            return drawingPaths;
        }

        /// <summary>
        /// Resolve the drawings inside the provided folders - supports nested folders.
        /// </summary>
        internal List<DrawingFileProjectItem> ResolveDrawingsInFolders(string[] folders, out string unknownEntry,
            out Dictionary<string, string> folderNamesByDrawingGuid)
        {
            unknownEntry = null;
            // Created before validation so the out parameter is always assigned. The
            // case-insensitive comparer means keys that differ only in case share one slot.
            folderNamesByDrawingGuid = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            if (folders == null || folders.Length == 0)
            {
                throw new ArgumentException(PlantToolsResources.NullOrEmptyParameter, "folders");
            }

            List<DrawingFileProjectItem> drawingPaths = new List<DrawingFileProjectItem>();
            foreach (string entry in folders)
            {
                // Entries that normalize to empty, such as whitespace, a bare quote pair or a lone
                // slash, fail the whole call.
                string folderSpec = NormalizeFolderSpec(entry);
                if (string.IsNullOrEmpty(folderSpec))
                {
                    unknownEntry = entry;
                    return null;
                }

                // A span may be prefixed with the project part it belongs to (PnId/..., Piping/...)
                // to target one of the project's two parts specifically.
                ProjectPartType partType = SplitProjectPartPrefix(ref folderSpec);
                // Only absolute specs inside the project get a project-relative form. Relative
                // specs and paths outside the project leave this null.
                string projectRelativeSpec = GetProjectRelativeSpec(folderSpec);

                List<DrawingFileProjectItem> foundInFolder = new List<DrawingFileProjectItem>();

                // No prefix searches both parts, a PnId prefix only the PnId tree, and a Piping
                // prefix only the piping tree. For example, 'Piping/Area1' normalizes to
                // 'Piping\Area1', the prefix is split off leaving 'Area1', and only the piping
                // tree is walked. A bare prefix such as 'PnId' leaves an empty spec, which
                // collects every drawing of that part.
                if (partType != ProjectPartType.Piping)
                {
                    CollectDrawingsInFolder(GetPidDrawingsAndFolders()?.ChildItems, string.Empty, folderSpec,
                        projectRelativeSpec, foundInFolder, folderNamesByDrawingGuid);
                }
                if (partType != ProjectPartType.PnId)
                {
                    CollectDrawingsInFolder(GetPipingDrawingsAndFolders()?.ChildItems, string.Empty, folderSpec,
                        projectRelativeSpec, foundInFolder, folderNamesByDrawingGuid);
                }

                // An entry that yields no drawings, whether the folder is missing or empty, fails
                // the whole call just like an unknown file.
                if (foundInFolder.Count == 0)
                {
                    unknownEntry = entry;
                    return null;
                }

                // Duplicates are removed only within one entry's list. Two entries covering the
                // same drawing add it twice here.
                drawingPaths.AddRange(foundInFolder);
            }

            return drawingPaths;
        }

        /// <summary>
        /// Normalizes a folder span entry to a path comparable against the project item tree - either an
        /// absolute path (drive letter, or UNC like \\server\share\...) or a path relative to the project's
        /// root folder. Quotes are removed, separators are normalized to the system's path separator and
        /// trailing separators (and leading ones on relative paths) are removed.
        /// </summary>
        private static string NormalizeFolderSpec(string folder)
        {
            if (string.IsNullOrWhiteSpace(folder))
                return string.Empty;

            // For example, '  "Plant/Area1/" ' becomes 'Plant\Area1' where the separator is a
            // backslash. Outer whitespace is trimmed first, then the quotes, then slashes are
            // converted and the trailing separator is dropped. Only quotes at the ends are
            // removed.
            string normalized = folder.Trim()
                .Trim(new[] { '"' })
                .Replace('/', System.IO.Path.DirectorySeparatorChar)
                .TrimEnd(System.IO.Path.DirectorySeparatorChar);

            if (IsAbsolutePath(normalized))
                return normalized;

            // Leading separators are kept on absolute paths so a UNC prefix survives. On relative
            // paths they are dropped, so '\Area1' and 'Area1' compare the same.
            return normalized.TrimStart(System.IO.Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Tells whether the path looks absolute - either a drive-letter path (C:\...) or a
        /// UNC path (\\server\share\...) - as opposed to a project relative one.
        /// </summary>
        private static bool IsAbsolutePath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;

            bool isUnc = path.StartsWith(PathHelper.NetworkStartPath, StringComparison.Ordinal);
            // Any string whose second character is a colon counts as a drive path, for example
            // 'C:\Plant' or even 'C:Plant'. The UNC test compares ordinally against
            // PathHelper.NetworkStartPath.
            bool hasDriveLetter = path.Length > 1 && path[1] == ':';

            return isUnc || hasDriveLetter;
        }

        /// <summary>
        /// Computes the project root relative equivalent of an absolute folder span entry by stripping the
        /// project root from it. Returns null when the span is not absolute, the project root is empty,
        /// or the span doesn't lie inside the project root.
        /// </summary>
        private string GetProjectRelativeSpec(string folderSpec)
        {
            if (!IsAbsolutePath(folderSpec) || string.IsNullOrEmpty(ProjectFolder))
                return null;

            try
            {
                string projectRoot = System.IO.Path.GetFullPath(ProjectFolder).TrimEnd(System.IO.Path.DirectorySeparatorChar);
                string fullSpec = System.IO.Path.GetFullPath(folderSpec).TrimEnd(System.IO.Path.DirectorySeparatorChar);

                // The length check requires at least one character after the root and its
                // separator, so the project root itself yields null rather than an empty string.
                // For example, with root 'C:\Proj', the spec 'C:\Proj\Area1' gives 'Area1'.
                // 'C:\Project2' fails the StartsWith test because a separator is appended to the
                // root.
                if (fullSpec.Length > projectRoot.Length + 1 &&
                    fullSpec.StartsWith(projectRoot + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    return fullSpec.Substring(projectRoot.Length + 1);
                }
            }
            catch (Exception ex)
            {
                // Path errors from GetFullPath are logged at debug level, and the spec is treated
                // as lying outside the project.
                ProjectManager.Log.Debug("[GetProjectRelativeSpec] - '" + folderSpec + "': " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Splits an optional project part prefix (PnId or Piping) off the front of a folder span entry. Also
        /// accepts alternative names for each part - PID, P&amp;ID and the localized category name for PnId,
        /// 3D, P3D and the localized category name for Piping.
        /// </summary>
        private static ProjectPartType SplitProjectPartPrefix(ref string folderSpec)
        {
            // Only the first segment is tested. For example, 'P3D\Area1' yields Piping and leaves
            // 'Area1'; 'Area1\PID' has no prefix and stays unchanged; a bare 'PID' yields PnId
            // with an empty spec. A top-level folder named like a prefix is therefore always read
            // as the prefix.
            int separatorIndex = folderSpec.IndexOf(System.IO.Path.DirectorySeparatorChar);
            string firstSegment = separatorIndex < 0 ? folderSpec : folderSpec.Substring(0, separatorIndex);

            ProjectPartType prefix = ProjectPartType.Unknown;
            if (IsPartName(firstSegment, "PnId", "PID", "P&ID", PlantToolsResources.General_CategoryPID))
                prefix = ProjectPartType.PnId;
            else if (IsPartName(firstSegment, "Piping", "3D", "P3D", PlantToolsResources.General_Category3D))
                prefix = ProjectPartType.Piping;

            if (prefix != ProjectPartType.Unknown)
                folderSpec = separatorIndex < 0 ? string.Empty : folderSpec.Substring(separatorIndex + 1);

            return prefix;
        }

        private static bool IsPartName(string segment, params string[] names)
        {
            foreach (string name in names)
            {
                // Null or empty names, such as a missing localized resource, are skipped and never
                // match. Matching ignores case.
                if (!string.IsNullOrEmpty(name) && string.Equals(segment, name, StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the project item tree collecting all drawings inside folders matching the given path.
        /// Matching folders aren't descended into any further; instead every drawing nested inside the
        /// matching folder's subtree is collected. An empty path matches everything.
        /// </summary>
        private static void CollectDrawingsInFolder(Collection<ProjectItem> items, string currentPath, string folderSpec,
            string projectRelativeSpec, List<DrawingFileProjectItem> result, Dictionary<string, string> folderNamesByDrawingGuid)
        {
            if (items == null)
                return;

            foreach (ProjectItem item in items)
            {
                // With an empty spec, top-level drawings are taken directly with no folder name
                // recorded. With a non-empty spec, loose drawings outside folders are never
                // matched.
                if (folderSpec.Length == 0 && item is DrawingFileProjectItem dwgItem)
                {
                    AddDrawing(dwgItem, result, folderNamesByDrawingGuid, null);
                    continue;
                }

                if (!(item is FolderProjectItem folderItem))
                    continue;

                // The tree path from the part root joined with the system separator, for example
                // 'Area1\Pumps'. Relative specs are compared against this path.
                string folderPath = currentPath.Length == 0
                    ? folderItem.Name
                    : currentPath + Path.DirectorySeparatorChar + folderItem.Name;

                // A matching folder's whole subtree is collected and tagged with that folder's own
                // name, not its full path. Non-matching folders are searched deeper. For example,
                // spec 'Area1\Pumps' passes over 'Area1', matches one level down, and tags its
                // drawings 'Pumps'.
                if (folderSpec.Length == 0 || IsMatchingFolder(folderItem, folderPath, folderSpec, projectRelativeSpec))
                    AddDrawingsRecursive(folderItem, result, folderNamesByDrawingGuid, folderItem.Name);
                else
                    CollectDrawingsInFolder(folderItem.ChildItems, folderPath, folderSpec, projectRelativeSpec, result, folderNamesByDrawingGuid);
            }
        }

        /// <summary>
        /// A folder matches when its path in the project tree equals the span, or - for absolute spans - when
        /// its stored relative folder equals the span's project relative path or it sits at the span's location on disk.
        /// </summary>
        private static bool IsMatchingFolder(FolderProjectItem folderItem, string folderPath, string folderSpec, string projectRelativeSpec)
        {
            // The tree path is compared first, ignoring case, and relative specs stop here if it
            // fails. For absolute specs, the stored relative folder is then compared with the
            // project-relative form, and as a last resort the folder's disk location is inferred
            // from its drawings.
            if (string.Equals(folderPath, folderSpec, StringComparison.OrdinalIgnoreCase))
                return true;

            if (!IsAbsolutePath(folderSpec))
                return false;

            if (projectRelativeSpec != null &&
                string.Equals(NormalizeStoredRelativePath(folderItem.RelativeFolderName), projectRelativeSpec, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return IsFolderAtDiskPath(folderItem, folderSpec);
        }

        /// <summary>
        /// Normalizes a folder item's stored <see cref="FolderProjectItem.RelativeFolderName"/> to the same
        /// path form used for span comparisons - system separators, no leading ".\" and no leading or
        /// trailing separators.
        /// </summary>
        private static string NormalizeStoredRelativePath(string relativePath)
        {
            if (string.IsNullOrEmpty(relativePath))
                return string.Empty;

            string normalized = relativePath.Replace('/', Path.DirectorySeparatorChar).Trim();
            // For example, '.\Area1\Pumps\' becomes 'Area1\Pumps', the same form
            // GetProjectRelativeSpec returns. The '.\' check runs after slashes are converted, so
            // './Area1' is handled too where the separator is a backslash.
            if (normalized.StartsWith(".\\", StringComparison.Ordinal))
                normalized = normalized.Substring(2);

            return normalized.Trim(Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Determines whether a folder item sits at the same place on disk as the given path, by
        /// checking the directory of the first of its drawings that has a resolved file name.
        /// </summary>
        private static bool IsFolderAtDiskPath(FolderProjectItem folderItem, string folderSpec)
        {
            // Only direct child drawings are examined, and the first one with a resolved file name
            // decides. A folder holding only subfolders or unresolved drawings never matches. For
            // example, 'D:\Proj\Area1\P-101.dwg' gives 'D:\Proj\Area1', which matches the spec
            // 'D:\Proj\Area1'.
            foreach (ProjectItem childItem in folderItem.ChildItems)
            {
                if (childItem is DrawingFileProjectItem dwgItem && !string.IsNullOrEmpty(dwgItem.ResolvedFileName))
                {
                    try
                    {
                        string dwgFolder = Path.GetDirectoryName(Path.GetFullPath(dwgItem.ResolvedFileName));
                        // A null or empty directory moves on to the next drawing instead of
                        // deciding the result.
                        if (string.IsNullOrEmpty(dwgFolder))
                            continue;

                        string fullSpec = Path.GetFullPath(folderSpec).TrimEnd(Path.DirectorySeparatorChar);
                        return string.Equals(dwgFolder.TrimEnd(Path.DirectorySeparatorChar), fullSpec,
                            StringComparison.OrdinalIgnoreCase);
                    }
                    catch (Exception ex)
                    {
                        // A path error ends the check as not matching; later drawings are not
                        // tried.
                        ProjectManager.Log.Debug("[IsFolderAtDiskPath] - '" + dwgItem.ResolvedFileName + "' / '" + folderSpec + "': " + ex.Message);
                        return false;
                    }
                }
            }

            return false;
        }

        private static void AddDrawingsRecursive(FolderProjectItem folderItem, List<DrawingFileProjectItem> result,
            Dictionary<string, string> folderNamesByDrawingGuid, string matchedFolderName)
        {
            // Walks the whole subtree depth first. Every drawing, however deep, is tagged with the
            // name of the folder that matched, not the name of its own parent.
            foreach (ProjectItem childItem in folderItem.ChildItems)
            {
                if (childItem is DrawingFileProjectItem dwgItem)
                {
                    AddDrawing(dwgItem, result, folderNamesByDrawingGuid, matchedFolderName);
                    continue;
                }

                if (childItem is FolderProjectItem childFolderItem)
                    AddDrawingsRecursive(childFolderItem, result, folderNamesByDrawingGuid, matchedFolderName);
            }
        }

        /// <summary>
        /// Adds a drawing to the list - ignoring any duplicates - and records which matched folder name it
        /// belongs to, keyed by both the drawing's Id and its Guid.
        /// </summary>
        private static void AddDrawing(DrawingFileProjectItem dwgItem, List<DrawingFileProjectItem> result,
            Dictionary<string, string> folderNamesByDrawingGuid, string folderName)
        {
            // List.Contains uses the item's equality, so a drawing reached from both parts' walks
            // within one entry is added only once.
            if (!result.Contains(dwgItem))
                result.Add(dwgItem);

            // Drawings collected without a folder name, as with an empty spec, are listed but left
            // out of the map.
            if (string.IsNullOrEmpty(folderName) || folderNamesByDrawingGuid == null)
                return;

            AddFolderName(folderNamesByDrawingGuid, dwgItem.Id, folderName);
            AddFolderName(folderNamesByDrawingGuid, dwgItem.Guid, folderName);
        }

        private static void AddFolderName(Dictionary<string, string> folderNamesByDrawingGuid, string key, string folderName)
        {
            // The first writer wins: an existing key keeps its folder name, so a drawing reached
            // through two entries keeps the earlier entry's folder. Both Id and Guid are stored as
            // keys, so a lookup by either one finds the name.
            if (!string.IsNullOrEmpty(key) && !folderNamesByDrawingGuid.ContainsKey(key))
                folderNamesByDrawingGuid[key] = folderName;
        }


        #endregion [ Resolve Drawings ]


        internal String GetDrawingDisplayName(DrawingFileProjectItem dwgFileItem)
        {
            return m_plantProject.GetDrawingDisplayName(dwgFileItem);
        }

        internal DrawingsAndFoldersProjectItem GetPidDrawingsAndFolders()
        {
            return m_plantProject.GetProjectPart(ProjectPartType.PnId)?.GetDrawingsAndFolders();
        }

        internal DrawingsAndFoldersProjectItem GetPipingDrawingsAndFolders()
        {
            return m_plantProject.GetProjectPart(ProjectPartType.Piping)?.GetDrawingsAndFolders();
        }

        internal Collection<DrawingFileProjectItem> GetPnIdDrawings()
        {
            IProjectPart_ pidPart = m_plantProject.GetProjectPart(ProjectPartType.PnId);
            // A missing part gives an empty collection instead of null, so callers can enumerate
            // it without a check.
            if (pidPart == null)
                return new Collection<DrawingFileProjectItem>();

            return pidPart.GetDrawings();
        }

        internal Collection<DrawingFileProjectItem> GetPipingDrawings()
        {
            IProjectPart_ pipingPart = m_plantProject.GetProjectPart(ProjectPartType.Piping);
            if (pipingPart == null)
                return new Collection<DrawingFileProjectItem>();

            return pipingPart.GetDrawings();
        }

        internal Collection<DrawingFileProjectItem> GetPidAndPipingDrawings()
        {
            // PnId drawings come first, followed by piping drawings, and ResolveDrawings searches
            // them in that order.
            Collection<DrawingFileProjectItem> dwgs = this.GetPnIdDrawings();
            foreach (DrawingFileProjectItem d in this.GetPipingDrawings())
            {
                dwgs.Add(d);
            }

            return dwgs;
        }

        internal void RunSqlScripts()
        {
            // PnId runs before piping. The overload skips a part whose database is absent.
            RunSqlScripts(m_plantProject.PnIdProjectPart?.Database);
            RunSqlScripts(m_plantProject.PipingProjectPart?.Database);
        }
        private void RunSqlScripts(IDatabase_ db)
        {
            if (db == null)
                return;

            // The script name depends on whether the database is SQLite and whether it is the
            // piping database, and the script is looked up inside the project folder.
            string scriptName = System.IO.Path.Combine(ProjectFolder, PlantLinkCommon.PlantLinkCommon.GetSqlScriptName(db.IsSQLite(), db.IsPiping));

            // The script is read through a zip file manager for the project folder. A missing or
            // empty script is skipped without logging.
            PTZipFileManager zipManager = new PTZipFileManager(this.ProjectFolder);

            if (!zipManager.FileExists(scriptName))
                return;

            string sqlScript = zipManager.ReadFileFromZip(scriptName);

            if (string.IsNullOrEmpty(sqlScript))
                return;

            try
            {

                // The whole script runs as one non-query. A failure is logged and not rethrown, so
                // the piping script still runs after a PnId failure.
                db.ExecuteNonQuery(sqlScript);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }


        private DataCacheHandlerBase GetDataCacheHandler()
        {
            // Builds a multi-file handler for this user. First the old single cache file is
            // migrated if present. Then the data cache directory is split into this user's files
            // and orphans, which are not used here. CreateDbFileCopy is called for the user's own
            // file, 'PDMDataCache_' plus the current user plus '.dcf', and a processor is opened
            // on each file with the project credentials.
            string dataCacheFilePath = SingleDataCacheHandler.GetProjectDataCacheFilePath(m_plantProject.ProjectFolder);

            this.MigrateDataCache(dataCacheFilePath);

            string dataCacheDir = MultipleDataCacheHandler.GetDataCacheDirectory(m_plantProject.ProjectFolder);

            var myDataCacheFiles = OrphanDataCaches.Split(dataCacheDir, SettingsManager.Instance.MiscUtils, out string[] orphanDCs);

            // Called for the user's own file before any processor is opened below.
            ADBProcessor.CreateDbFileCopy(m_plantProject.ProjectFolder, System.IO.Path.Combine(dataCacheDir, "PDMDataCache_" + LockingInfo.Current.User + ".dcf"));

            List<IADBProcessor> Processors = (from s in myDataCacheFiles
                                              select ADBProcessor.GetProcessor(s, User, Password)).ToList();


            // The user's own file is added only when the split did not already return it, so it is
            // not opened twice. The check is an exact string match against the combined path.
            if (!myDataCacheFiles.Contains(System.IO.Path.Combine(dataCacheDir, "PDMDataCache_" + LockingInfo.Current.User + ".dcf")))
            {
                var myDcFileProcessor = ADBProcessor.GetProcessor(System.IO.Path.Combine(dataCacheDir, "PDMDataCache_" + LockingInfo.Current.User + ".dcf"), User, Password);
                Processors.Add(myDcFileProcessor);
            }

            return new MultipleDataCacheHandler(Processors, m_plantProject, SettingsManager.Instance.CollaborationUtils, SettingsManager.Instance.MiscUtils);
        }

        /// <summary>
        /// Created as a new NPOUtils in the constructor. HasPendingNPOTasks loads drawings into
        /// this single shared instance on every call.
        /// </summary>
        public INPOUtils NPOxUtils
        { get; set; }

    }
}
