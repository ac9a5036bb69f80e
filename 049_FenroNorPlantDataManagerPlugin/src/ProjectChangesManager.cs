/*
 * Manages the change cache behind the P&ID and piping review views of the current project. The
 * constructor picks a data cache handler once, and every load, save, removal and check-in goes
 * through it. m_dataCache holds the loaded changes, and UpdateView pushes its P&ID and piping
 * change sets to part managers that GetPartChangesManager creates on first request. When a part
 * manager accepts or rejects data and no changes remain, the cache is dropped and DataCacheDeleted
 * is raised. Closing either checks in or deletes per-user cache files on a "Cloud" document
 * service or releases local locks, and then deletes empty caches.
 */
using Autodesk.AutoCAD.ApplicationServices;
using System;
using System.Collections.Generic;
using ObjectId = Autodesk.AutoCAD.DatabaseServices.ObjectId;
using LocalResources = Autodesk.ProcessPower.ProjectManagerUI.LocalResources;
using frmProgressDialog = Autodesk.ProcessPower.ProjectManagerUI.frmProgressDialog;
using AcPlant = FenroNor.AcPlant;
using FenroNor.PlantDataManagerCommon;
using FenroNor.DataCacheLibrary;
using FenroNor.ElriTor;
using System.Linq;
using FenroNor.AcPlant.Database;
using System.IO;
using FenroNor.AcPlant.Project;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantProjectConfig;

namespace FenroNor.PlantDataManagerPlugin
{
    internal class ProjectChangesManager : IDisposable
    {
        #region Members

        /// <summary>
        /// The loaded cache. It is null until something is loaded or merged, after Dispose, and
        /// after CheckEmptyDataCache finds it empty. ClearDataCache instead replaces it with a new
        /// empty DataCache.
        /// </summary>
        private DataCache m_dataCache;
        private readonly DIProjectModel m_projectMng;
        /// <summary>
        /// Created on first request by GetPartChangesManager, then refreshed only through
        /// UpdateView.
        /// </summary>
        private ProjectPartChangesManager m_pidChangesMng;
        private ProjectPartChangesManager m_p3dChangesMng;
        /// <summary>
        /// Chosen once in the constructor; this class never replaces it.
        /// </summary>
        private DataCacheHandlerBase _dataCacheHandler;

        #endregion // Members

        #region Ctor

        public ProjectChangesManager(DIProjectModel prjMng)
        {
            m_projectMng = prjMng;
            ProjectManager projectMng = ProjectManager.GetCurrentProject();
            _dataCacheHandler = GetDataCacheHandler(projectMng);
        }
        #endregion //Ctor

        #region Props
        private static log4net.ILog Log
        {
            get
            {
                return FenroNor.PlantToolLogger.LogHelper.Log();
            }
        }

        /// <summary>
        /// Asks the handler rather than reading m_dataCache, so the answer does not depend on which
        /// cache is currently loaded.
        /// </summary>
        internal bool HasPIDChanges => _dataCacheHandler.HasChanges(DataCacheHandlerBase.ProjectPart.PnId, true);

        internal bool HasP3DChanges => _dataCacheHandler.HasChanges(DataCacheHandlerBase.ProjectPart.Piping, true);

        /// <summary>
        /// Raised only by CheckEmptyDataCache, after m_dataCache has been disposed and set to null.
        /// </summary>
        internal event EventHandler DataCacheDeleted;

        /// <summary>
        /// Keyed by the string passed to SetCurrentDataCache; AddDataCache looks up the same key,
        /// so merging a file already shown reuses its stored clone instead of reading it again.
        /// </summary>
        Dictionary<string, DataCache> _datacacheCache = new Dictionary<string, DataCache>();

        #endregion // Props
        #region Methods
        /// <summary>
        /// Returns a single shared manager per part type. It returns null for any other part type,
        /// or when the project has no manager for that part.
        /// </summary>
        internal ProjectPartChangesManager GetPartChangesManager(ProjectPartType partType)
        {
            if (partType == ProjectPartType.Piping)
            {
                if (m_p3dChangesMng == null && m_projectMng.PipingProjectPartManagerDi!=null)
                {
                    ProjectPartChanges changes = null;
                    // With no cache loaded the manager starts with null changes, and a later
                    // UpdateView supplies the real set.
                    if (m_dataCache != null) changes = m_dataCache.P3DPartChanges;
                    m_p3dChangesMng = new ProjectPartChangesManager(this, changes, m_projectMng.PipingProjectPartManagerDi, partType);
                    // This subscription is what lets an emptied cache be detected and dropped
                    // after accept or reject.
                    m_p3dChangesMng.DataAcceptedRejectedEvent += OnProjectPartChangesManagerDataAcceptedRejectedEvent;
                }
                return m_p3dChangesMng;
            }
            else if (partType == ProjectPartType.PnId)
            {
                if (m_pidChangesMng == null && m_projectMng.PidProjectPartManagerDi != null)
                {
                    ProjectPartChanges changes = null;
                    if (m_dataCache != null) changes = m_dataCache.PIDPartChanges;
                    m_pidChangesMng = new ProjectPartChangesManager(this, changes, m_projectMng.PidProjectPartManagerDi, partType);
                    m_pidChangesMng.DataAcceptedRejectedEvent += OnProjectPartChangesManagerDataAcceptedRejectedEvent;
                }
                return m_pidChangesMng;
            }
            return null;
        }

        /// <summary>
        /// Replaces the current cache with the contents of one file and refreshes both part views;
        /// failures are rethrown as PDMException.
        /// </summary>
        internal void SetCurrentDataCache(string dataCacheFile)
        {
            try
            {
                ClearDataCache();
                // Entries in _datacacheCache are clones of the loaded cache, so edits to the current
                // cache never alter the stored copy. Each switch reads the file again and replaces
                // the clone stored under its path.
                if (_datacacheCache.TryGetValue(dataCacheFile, out DataCache storedCopy))
                {
                    storedCopy.Dispose();
                }
                // Load runs after the stored clone is disposed, so a file is always read fresh
                // when it becomes current.
                m_dataCache = _dataCacheHandler.Load(dataCacheFile);
                _datacacheCache[dataCacheFile] = m_dataCache.Clone();
                UpdateView();
            }
            catch (Exception exc)
            {
                // Whatever was loaded before the failure is replaced by an empty DataCache, so
                // m_dataCache stays usable.
                UpdateView();
                if (m_dataCache != null)
                {
                    try
                    {
                        m_dataCache.Dispose();
                        m_dataCache = new DataCache();
                    }
                    catch (Exception) { }
                }
                Log.Error("[SetCurrentDataCache] - exception", exc);
                string errMessage = exc.Message;
                // A message that names the file is reported as a general data cache error; any
                // other failure keeps the original exception as the inner one.
                if (errMessage.Contains(dataCacheFile))
                    throw new PDMException(PDMErrorType.DATACACHE_GENERAL_ERROR, errMessage);
                throw new PDMException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Merges another cache into the current one, creating an empty current cache first when
        /// none exists. It does not call UpdateView, so part views show the merge only after a
        /// caller refreshes them.
        /// </summary>
        internal void AddDataCache(String user)
        {
            DataCache dataCache2;
            if (_datacacheCache.ContainsKey(user))
            {
                // A clone is merged so that the stored copy in _datacacheCache stays as it was
                // read.
                dataCache2 = _datacacheCache[user].Clone();
            }
            else
            {
                dataCache2 = _dataCacheHandler.Load(user);
            }

            if (m_dataCache == null)
                m_dataCache = new DataCache();

            m_dataCache.Merge(dataCache2);
        }

        /// <summary>
        /// Does nothing when no cache is loaded, which is the case after CheckEmptyDataCache.
        /// </summary>
        internal void UpdateView()
        {
            if (m_dataCache == null)
                return;
            m_pidChangesMng?.SetCurrentDataCacheChanges(m_dataCache.PIDPartChanges);
            m_p3dChangesMng?.SetCurrentDataCacheChanges(m_dataCache.P3DPartChanges);
        }

        internal void SaveDataCache()
        {
            if (m_dataCache != null)
            {
                // The user's stored data is removed first, then the whole in-memory cache is
                // written under that user.
                _dataCacheHandler.Remove(m_dataCache.User.User, true);
                _dataCacheHandler.Save(m_dataCache, true);
            }
        }

        /// <summary>
        /// Unlike CheckEmptyDataCache, this leaves an empty DataCache rather than null, so later
        /// merges and saves still have a target.
        /// </summary>
        internal void ClearDataCache()
        {
            if (m_dataCache != null || m_dataCache != null)
            {
                m_dataCache.Dispose();
                m_dataCache = new DataCache();
                UpdateView();
            }
        }

        #region CheckIn
        /// <summary>
        /// The collaboration test is made on the current project's folder path.
        /// </summary>
        internal void CloseDataCache()
        {
            var projCurrent = ProjectManager.GetCurrentProject();
            if (PlantToolsCommon.Utils.IsCollaborationProject(projCurrent.PlantProject.ProjectFolderPath))
            {
                var allUsers = _dataCacheHandler.GetUsers();
                // Each user lands in exactly one of the two lists, depending on the handler's
                // HasChanges answer for that user.
                var usersWithoutChanges = allUsers.Where(o => _dataCacheHandler.HasChanges(o) == false).ToList();
                var usersWithChanges = allUsers.Where(o => _dataCacheHandler.HasChanges(o)).ToList();
                // A cache file that is not ready for import has its entry taken out of the
                // check-in list but not added to the empty list, so that user is neither checked
                // in nor deleted.
                foreach (var cacheFileInfo in m_projectMng.DataCacheFiles)
                {
                    if (!cacheFileInfo.IsReadyForImport && usersWithChanges.Any(o => o == cacheFileInfo.FullFileName))
                        usersWithChanges.Remove(cacheFileInfo.FullFileName);
                }
                var plantProject = AcPlant.Project.ProjectUtils.GetCurrentPlantProject();
                CheckInDataCaches(plantProject, usersWithoutChanges.ToArray(), usersWithChanges.ToArray());
                _dataCacheHandler.DeleteIfEmpty();
            }
            else
            {
                // Without collaboration nothing is sent to a document server; only the locks in
                // the handler's directory are released.
                DataCacheLock.ReleaseLocks(_dataCacheHandler.DbDirectory);
                _dataCacheHandler.DeleteIfEmpty();
            }

        }
        /// <summary>
        /// Only a document service named "Cloud" (any letter case) is handled; otherwise this
        /// returns without doing anything.
        /// </summary>
        static private void CheckInDataCaches(Autodesk.ProcessPower.ProjectManager.PlantProject plantProject, string[] emptyUsers, string[] checkInUsers)
        {
            try
            {
                var documentServer = plantProject.DocumentService;
                if (documentServer == null || string.Compare(documentServer.Name, "Cloud", StringComparison.OrdinalIgnoreCase) != 0)
                    return;
                foreach (Autodesk.ProcessPower.ProjectManager.Project part in plantProject.ProjectParts)
                {
                    CheckInDataCaches(part, documentServer, emptyUsers, checkInUsers);
                }
            }
            catch (Exception exc)
            {
                // No exception leaves this method; each exception in the InnerException chain is
                // logged in turn.
                while (exc.InnerException != null)
                {
                    exc = exc.InnerException;
                    Log.Error(exc.Message, exc);
                }
            }
        }
        static private void CheckInDataCaches(Autodesk.ProcessPower.ProjectManager.Project part, Autodesk.ProcessPower.ProjectManager.DocumentServer documentServer, string[] emptyUsers, string[] checkInUsers)
        {
            // Data cache files are expected only in the part named "Misc", so every other part is
            // skipped.
            if (part.PartName != "Misc")
                return;
            var allItems = part.ProjectItems.CollectAllItems().ToList();
            List<Autodesk.ProcessPower.ProjectManager.PnPProjectFile> filesToCheckIn = new List<Autodesk.ProcessPower.ProjectManager.PnPProjectFile>();
            List<Autodesk.ProcessPower.ProjectManager.PnPProjectFile> filesToDelete = new List<Autodesk.ProcessPower.ProjectManager.PnPProjectFile>();
            foreach (var item in allItems)
            {
                var file = item as Autodesk.ProcessPower.ProjectManager.PnPProjectFile;
                if (file == null)
                    continue;
                // This is a loose first filter; the exact name test below decides what happens to
                // each file.
                if (file.Name.Contains("PDMDataCache_") && file.Name.Contains(".dcf"))
                {
                    // Files under document control that are checked out by someone else are
                    // skipped, so neither deletion nor check-in is attempted on them.
                    if (!documentServer.CheckedOutByMe(file) && documentServer.IsUnderDocumentControl(file))
                        continue;
                    // Only an exact name match counts. For example, user "U1" matches
                    // "PDMDataCache_U1.dcf" but not "PDMDataCache_U10.dcf".
                    if (emptyUsers.Any(user => file.Name == "PDMDataCache_" + user + ".dcf"))
                        filesToDelete.Add(file);
                    if (checkInUsers.Any(user => file.Name == "PDMDataCache_" + user + ".dcf"))
                        filesToCheckIn.Add(file);
                }
            }
            if (filesToDelete.Count > 0)
            {
                // The step total is three times the file count; two files give 6. Progress is only
                // updated for the first and the last file.
                using (var frmProgress = new frmProgressDialog(documentServer, LocalResources.IDS_VAULT_CHECKIN_TITLE,
                    filesToDelete.Count > 1 ? LocalResources.IDS_VAULT_CHECKIN_IN_PROGRESS_MULTIPLE : LocalResources.IDS_VAULT_CHECKIN_IN_PROGRESS,
                    (filesToDelete.Count) + filesToDelete.Count + filesToDelete.Count))
                {
                    frmProgress.ShowAsModeless(Application.MainWindow.Handle);
                    frmProgress.UpdateProgress(string.Format(LocalResources.IDS_PROGRESS_ADD_FORMAT_STRING, documentServer.LocalResolvedFilePath(filesToDelete[0])));
                    foreach (var file in filesToDelete)
                    {
                        // The Guid is read before the server removal so that the project item can
                        // still be removed from the part afterwards.
                        var guid = file.Guid;
                        documentServer.RemoveProjectItem(file);
                        part.RemoveProjectItem(guid);
                    }
                    frmProgress.UpdateProgress(string.Format(LocalResources.IDS_PROGRESS_ADD_FORMAT_STRING, documentServer.LocalResolvedFilePath(filesToDelete[filesToDelete.Count - 1])));
                }
            }
            if (filesToCheckIn.Count > 0)
            {
                using (var frmProgress = new frmProgressDialog(documentServer, LocalResources.IDS_VAULT_CHECKIN_TITLE,
                    filesToCheckIn.Count > 1 ? LocalResources.IDS_VAULT_CHECKIN_IN_PROGRESS_MULTIPLE : LocalResources.IDS_VAULT_CHECKIN_IN_PROGRESS,
                    (filesToCheckIn.Count) + filesToCheckIn.Count + filesToCheckIn.Count))
                {
                    frmProgress.ShowAsModeless(Application.MainWindow.Handle);
                    frmProgress.UpdateProgress(string.Format(LocalResources.IDS_PROGRESS_ADD_FORMAT_STRING, documentServer.LocalResolvedFilePath(filesToCheckIn[0])));
                    // All matching files go to the server in one CheckIn call, with a fixed
                    // comment.
                    documentServer.CheckIn(filesToCheckIn.ToArray(), "Checked in by PDM", false, (SyncHandler)null, (Dictionary<Autodesk.ProcessPower.ProjectManager.PnPProjectFile, List<ProjectFileAssociation>>)null, out _);
                    foreach (var file in filesToCheckIn)
                    {
                        // Local locks are released only after CheckIn returns; if it throws, the
                        // locks remain and the outer method logs the error.
                        DataCacheLock.ReleaseLock(DataCacheLock.GetLockFilePath(file.ResolvedFilePath));
                    }
                    frmProgress.UpdateProgress(string.Format(LocalResources.IDS_PROGRESS_ADD_FORMAT_STRING, documentServer.LocalResolvedFilePath(filesToCheckIn[filesToCheckIn.Count - 1])));
                }
            }
        }


        #endregion

        /// <summary>
        /// Marks the property and each earlier value in PrevData for deletion, each under its own
        /// user. Nothing is removed until CommitDataCacheDeletions runs. Other part types are
        /// ignored.
        /// </summary>
        internal void RemovePropertyChangeFromDataCache(ProjectPartType partType, int objId, PropertyDataChange property)
        {
            if (partType == ProjectPartType.PnId || partType == ProjectPartType.Piping)
            {
                DataCacheHandlerBase.ProjectPart part = partType == ProjectPartType.Piping ?
                    DataCacheHandlerBase.ProjectPart.Piping : DataCacheHandlerBase.ProjectPart.PnId;
                _dataCacheHandler.MarkForDeletion(part, objId, property.PropertyName, property.User.User);
                foreach (PropertyDataChange prevProp in property.PrevData)
                {
                    _dataCacheHandler.MarkForDeletion(part, objId, prevProp.PropertyName, prevProp.User.User);
                }
            }
        }

        /// <summary>
        /// Marks a single property entry by name and user; like the other overload, it only takes
        /// effect on commit.
        /// </summary>
        internal void RemovePropertyChangeFromDataCache(ProjectPartType partType, int objId, String propName, string userName)
        {
            if (partType == ProjectPartType.PnId || partType == ProjectPartType.Piping)
            {
                DataCacheHandlerBase.ProjectPart part = partType == ProjectPartType.Piping ?
                    DataCacheHandlerBase.ProjectPart.Piping : DataCacheHandlerBase.ProjectPart.PnId;
                _dataCacheHandler.MarkForDeletion(part, objId, propName, userName);
            }

        }

        /// <summary>
        /// Applies everything queued by the RemovePropertyChangeFromDataCache overloads.
        /// </summary>
        internal void CommitDataCacheDeletions()
        {
            _dataCacheHandler.CommitDeletions();
        }

        /// <summary>
        /// Only P&amp;ID changes are searched, and m_dataCache must be loaded. Each change lists
        /// drawing Guids as strings, and the strings are compared as parsed Guids, so letter case
        /// and braces do not matter.
        /// </summary>
        internal bool HasChangesForDrawing(String dwgGuid)
        {
            foreach (var o in m_dataCache.PIDChanges)
            {
                // Parsing happens inside the loop, so with no P&ID changes an invalid dwgGuid
                // returns false instead of throwing a FormatException.
                Guid guid = Guid.Parse(dwgGuid);

                foreach (var drawingId in o.Value.Drawings)
                {
                    if (Guid.Parse(drawingId).Equals(guid))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the whole object from the handler immediately, with no commit step. Errors are
        /// logged and swallowed.
        /// </summary>
        internal void RemoveObjectFromDataCache(ProjectPartType partType, int objId)
        {
            try
            {
                if (partType == ProjectPartType.PnId || partType == ProjectPartType.Piping)
                {
                    DataCacheHandlerBase.ProjectPart part = partType == ProjectPartType.Piping ?
                        DataCacheHandlerBase.ProjectPart.Piping : DataCacheHandlerBase.ProjectPart.PnId;
                    _dataCacheHandler.RemoveObject(part, objId);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[RemoveObjectFromDataCache] - exception", ex);
            }

        }

        /// <summary>
        /// Removes one property immediately, unlike the mark-and-commit path, and logs and swallows
        /// errors.
        /// </summary>
        internal void RemoveObjectProperyFromDataCache(ProjectPartType partType, int objId, string propertyName)
        {
            try
            {
                if (partType == ProjectPartType.PnId || partType == ProjectPartType.Piping)
                {
                    DataCacheHandlerBase.ProjectPart part = partType == ProjectPartType.Piping ?
                        DataCacheHandlerBase.ProjectPart.Piping : DataCacheHandlerBase.ProjectPart.PnId;
                    _dataCacheHandler.Remove(part, objId, propertyName);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[RemoveObjectProperyFromDataCache] - exception", ex);
            }

        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && m_dataCache != null)
            {
                m_dataCache.Dispose();
                m_dataCache = null;
            }
        }

        /// <summary>
        /// The handler is closed before the current cache is disposed.
        /// </summary>
        public void Dispose()
        {
            _dataCacheHandler?.Close();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs after each accept or reject. Setting the cache to null makes UpdateView a no-op
        /// until a new cache is loaded or merged.
        /// </summary>
        void CheckEmptyDataCache()
        {
            if (m_dataCache != null && !m_dataCache.HasChanges)
            {
                m_dataCache.Dispose();
                m_dataCache = null;
                if (DataCacheDeleted != null)
                    DataCacheDeleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// An old single project cache file, if one exists, is migrated by its handler. Each target
        /// file is created as a copy of the project database and then opened. The result is always
        /// a MultipleDataCacheHandler.
        /// </summary>
        static private DataCacheHandlerBase GetDataCacheHandler(ProjectManager projectMng)
        {
            var singleCacheFile = SingleDataCacheHandler.GetProjectDataCacheFilePath(projectMng.ProjectFolder);
            if (File.Exists(singleCacheFile))
            {
                var handler = new SingleDataCacheHandler(ADBProcessor.GetProcessor(singleCacheFile, projectMng.User, projectMng.Password), projectMng);
                handler.Migrate(SettingsManager.Instance.CollaborationUtils, SettingsManager.Instance.MiscUtils, 
                    (filePath) =>
                    {
                        ADBProcessor.CreateDbFileCopy(projectMng.ProjectFolder, filePath);
                        return ADBProcessor.GetProcessor(filePath, projectMng.User, projectMng.Password);
                    });
            }
            var dcDir = MultipleDataCacheHandler.GetDataCacheDirectory(projectMng.ProjectFolder);
            // The file list is read before this user's cache file is created below.
            var procFiles = OrphanDataCaches.Split(dcDir, SettingsManager.Instance.MiscUtils, out _);
            var plantToolsCommonLockingInfo = FenroNor.PlantToolsCommon.LockingInfo.Current;
            // The current user's cache file is created from the project database under the name
            // "PDMDataCache_<user>.dcf", the same pattern that check-in matches.
            ADBProcessor.CreateDbFileCopy(projectMng.ProjectFolder, Path.Combine(dcDir, "PDMDataCache_" + plantToolsCommonLockingInfo.User + ".dcf"));
            List<IADBProcessor> processors = new List<IADBProcessor>();

            foreach (var file in procFiles)
            {
                IADBProcessor adbProc = ADBProcessor.GetProcessor(file, projectMng.User, projectMng.Password);
                processors.Add(adbProc);
            }
            return new MultipleDataCacheHandler(processors, projectMng, SettingsManager.Instance.CollaborationUtils, SettingsManager.Instance.MiscUtils);
        }
        /// <summary>
        /// Both part managers share this handler, so accepting or rejecting data in either view can
        /// drop the whole cache.
        /// </summary>
        private void OnProjectPartChangesManagerDataAcceptedRejectedEvent(object sender, DataAcceptedRejectedEventArg e)
        {
            CheckEmptyDataCache();
        }
        #endregion //Methods

    }
}
