using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// The class is responsible for managing changes all over the project.
    /// </summary>
    internal class ProjectChangesManager : IDisposable
    {
        /// <summary>
        /// Reference to the currently active data cache.
        /// </summary>
        private DataCache _currentUserDataCache;

        /// <summary>
        /// P&IDs Part Change Manager service.
        /// </summary>
        private ProjectPartChangesManager _pidMng;

        /// <summary>
        /// P3D Part Changes Manager service.
        /// </summary>
        private ProjectPartChangesManager _p3dMng;

        /// <summary>
        /// Logger.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        #region Public properties

        /// <summary>
        /// Id of this instance of the Project Changes Manager.
        /// </summary>
        public Guid ProjectChangesManagerId { get; }

        /// <summary>
        /// Overrides `ToString` to support logging.
        /// </summary>
        /// <returns>The string to log.</returns>
        public override string ToString()
        {
            return $"{base.ToString()}, <{this.ProjectChangesManagerId}>";
        }

        /// <summary>
        /// Notifications of data changes.
        /// </summary>
        public event EventHandler<PlantObjectChangesEventArgs> DataChangesEvent;
        #endregion

        #region Internal properties
        /// <summary>
        /// Gets the data cache handler.
        /// </summary>
        private readonly DataCacheHandlerBase _dataCacheHandler;

        /// <summary>
        /// File path of own data caches whose password cannot be resolved from settings.
        /// Empty if all own caches use settings passwords.
        /// </summary>
        internal string[] OrphanDataCacheFiles { get; private set; } = System.Array.Empty<string>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="projectMng"></param>
        internal ProjectChangesManager(ProjectManager projectMng)
        {
            this.ProjectManager = projectMng;
            try
            {
                this.ProjectChangesManagerId = Guid.NewGuid();
                this._dataCacheHandler = GetDataCacheHandler();
                this._currentUserDataCache = this._dataCacheHandler.Load();
            }
            catch (DataCacheException ex)
            {
                // The cache is left null before the exception is rethrown, so a failed load
                // surfaces as an InvalidVersion PDMException carrying the cache error message.
                this._currentUserDataCache = null;
                throw new PDMException(PDMErrorType.InvalidVersion, ex.Message);
            }
        }

        /// <summary>
        /// Returns true when there are unsaved changes.
        /// </summary>
        internal bool HasUnsavedChanges
        {
            get
            {
                return this._currentUserDataCache.HasUnsavedChanges;
            }
        }

        /// <summary>
        /// Returns true when there are changes.
        /// </summary>
        internal bool HasChanges
        {
            get
            {
                return this._currentUserDataCache.HasChanges;
            }
        }

        /// <summary>
        /// Reference to the Project Manager.
        /// </summary>
        internal ProjectManager ProjectManager { get; }

        /// <summary>
        /// Reference to the NPOx utils.
        /// </summary>
        internal INPOUtils NPOxUtils => this.ProjectManager.NPOxUtils;
        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Dispose all handled resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// The method returns the project part changes manager for the input project part type.
        /// </summary>
        /// <param name="partType">Project part type.</param>
        /// <returns>Project part changes manager.</returns>
        internal ProjectPartChangesManager GetPartChangesManager(ProjectPartType partType)
        {
            switch (partType)
            {
                case ProjectPartType.PnId:
                    // Managers are created lazily on first request and cached. Null is returned
                    // while the part type is unavailable or its database is not open, so callers
                    // must handle null.
                    if (this._pidMng == null && this.ProjectManager.IsPartTypeAvailable(ProjectPartType.PnId) &&
                        this.ProjectManager.PidDatabase != null)
                    {
                        var projectPartManager = this.ProjectManager.GetPartType(ProjectPartType.PnId);
                        this._pidMng = new ProjectPartChangesManager(this, this._currentUserDataCache.PIDPartChanges,
                            projectPartManager);
                        this._pidMng.DataChangesEvent += OnProjectPartChanges_DataChangesEvent;
                    }
                    return this._pidMng;

                // Unlike the PID case, an existing P3D manager is returned only while P3D is still
                // available and its database is open; otherwise null is returned even if a manager
                // was created earlier.
                case ProjectPartType.Piping:
                    if (this.ProjectManager.IsPartTypeAvailable(ProjectPartType.Piping) &&
                        this.ProjectManager.PipingDatabase != null)
                    {
                        if (this._p3dMng != null) return this._p3dMng;
                        var projectPartManager = this.ProjectManager.GetPartType(ProjectPartType.Piping);
                        this._p3dMng = new ProjectPartChangesManager(this, this._currentUserDataCache.P3DPartChanges,
                            projectPartManager);
                        this._p3dMng.DataChangesEvent += OnProjectPartChanges_DataChangesEvent;
                        return this._p3dMng;
                    }
                    break;
            }

            return null;
        }

        /// <summary>
        /// Returns cache file name for current user's changes.
        /// </summary>
        /// <returns>Full file path to cache file.</returns>
        internal string GetDataCacheFileName() =>
            this._currentUserDataCache != null
            ? this._currentUserDataCache.AssociatedFileName
            : string.Empty;

        /// <summary>
        /// Saves the data cache.
        /// </summary>
        internal void SaveDataCache(bool isReadyForImport = false)
        {
            try
            {
                // A clone is saved rather than the live cache. The unsaved flag is reset only
                // after Save returns, so a failed save leaves HasUnsavedChanges true.
                var dataCacheToSave = this._currentUserDataCache.Clone();
                this._dataCacheHandler.Save(dataCacheToSave, isReadyForImport);
                this._currentUserDataCache.ResetUnsavedChangesFlag();
            }
            catch (DataCacheException ex)
            {
                Log.Error("[SaveDataCache] - exception", ex);
                // Only the inner exception is kept, so callers see the DataCacheException message
                // with its underlying cause, not the DataCacheException itself.
                throw new PDMException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// Close cache handler and release all locks
        /// </summary>
        internal void CloseDataCache()
        {
            this._dataCacheHandler.Close();
        }

        /// <summary>
        /// Deletes the empty data cache only.
        /// </summary>
        internal void DeleteEmptyDataCache()
        {
            this._dataCacheHandler.DeleteIfEmpty();
        }

        /// <summary>
        /// Returns true when the one user data cache exists, that is ready for import.
        /// </summary>
        internal bool IsUserChangesReadyForImport => this._dataCacheHandler.IsReadyForImport(this._currentUserDataCache.User.User);
        /// <summary>
        /// On save all objects that contain current user changes will be removed from server cache.
        /// Therefore this call is needed to check if the save process has to be triggered, or not.
        /// </summary>
        internal bool HasCurrentUserChanges()
        {
            // Both PID and P3D changes are checked; one object with current-user changes in either
            // is enough to return true.
            if (this._currentUserDataCache.PIDChanges.Any(objectDataChange => objectDataChange.Value.HasCurrentUserChanges) ||
                this._currentUserDataCache.P3DChanges.Any(objectDataChange => objectDataChange.Value.HasCurrentUserChanges))
                return true;
            return false;
        }

        /// <summary>
        /// The other users changes are reloaded.
        /// </summary>
        internal void ReloadOtherUsers()
        {
            this.ReloadOtherUsers(null);
        }

        /// <summary>
        /// Signature of the data cache files seen on the last run of `ReloadOtherUsers`.
        /// As long as it does not change, the reload is skipped.
        /// </summary>
        private string _lastReloadCacheSignature;

        /// <summary>
        /// The other users changes are reloaded.
        /// </summary>
        /// <param name="onProgress">Called with (usersDone, usersTotal) for UI feedback.</param>
        internal void ReloadOtherUsers(Action<int, int> onProgress)
        {
            var combinedUserDataCache =
                new DataCache { AssociatedFileName = this._currentUserDataCache?.AssociatedFileName ?? string.Empty };

            // A null signature never matches, so the reload always runs when the handler cannot
            // produce one. The stored signature is updated only after a completed merge, so a
            // reload that throws before then is retried on the next call.
            var signature = this._dataCacheHandler.GetDataCacheFilesSignature();
            if (signature != null && signature == this._lastReloadCacheSignature)
            {
                Log.Debug($"[ReloadOtherUsers] skipped - cache unchanged (sig={signature})");
                return;
            }

            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            var users = this._dataCacheHandler.GetUsers();
            var currentUser = this._currentUserDataCache?.User?.User;
            var usersTotal = users?.Length ?? 0;
            var usersDone = 0;
            // The total passed here is at least 1, so a progress bar never divides by zero when
            // there are no users. The later calls pass the real total.
            onProgress?.Invoke(usersDone, Math.Max(usersTotal, 1));
            Log.Debug($"[ReloadOtherUsers] begin - users={usersTotal}");

            if (users != null)
            {
                foreach (var user in users)
                {
                    // The current user's own cache is already loaded, so it is skipped here, yet
                    // it still counts toward progress so that usersDone reaches usersTotal.
                    if (string.Equals(user, currentUser, StringComparison.Ordinal))
                    {
                        usersDone++;
                        onProgress?.Invoke(usersDone, usersTotal);
                        continue;
                    }
                    try
                    {
                        // A failure for one user is logged and skipped, so a single unreadable
                        // cache file does not block the merge of the others.
                        var other = this._dataCacheHandler.Load(user);
                        if (other != null)
                            combinedUserDataCache.Merge(other);
                    }
                    catch (Exception ex)
                    {
                        Log.Warn($@"[ReloadOtherUsers] Load({user}): " + ex.Message);
                    }

                    usersDone++;
                    onProgress?.Invoke(usersDone, usersTotal);
                }
            }

            // Other users' changes are first collected into a separate cache and then merged into
            // the current one in a single step, so the current cache is touched only once per
            // reload.
            this._currentUserDataCache?.Merge(combinedUserDataCache);

            // The second argument is false here, while the discard and remove paths pass true.
            // Reloading other users keeps the part managers' own state; the other paths replace
            // it.
            this._pidMng?.ResetChanges(this._currentUserDataCache?.PIDPartChanges, false);
            this._p3dMng?.ResetChanges(this._currentUserDataCache?.P3DPartChanges, false);
            // The signature is stored only at this point, after the merge, so a run that failed
            // earlier does not cause later calls to be skipped.
            this._lastReloadCacheSignature = signature;

            stopwatch.Stop();
            Log.Debug($"[ReloadOtherUsers] end - users={usersTotal}, elapsed={stopwatch.ElapsedMilliseconds}ms");
        }

        /// <summary>
        /// Reloads the data cache from disk (if existing) and discards all current unsaved changes.
        /// <param name="onProgress">Called with (done, total) for UI feedback.</param>
        /// </summary>
        internal void DiscardChangesAndReload(Action<int, int> onProgress)
        {
            onProgress?.Invoke(0, 1);
            this._currentUserDataCache = this._dataCacheHandler.Load();
            onProgress?.Invoke(1, 1);
            this._pidMng?.ResetChanges(this._currentUserDataCache.PIDPartChanges, true);
            this._p3dMng?.ResetChanges(this._currentUserDataCache.P3DPartChanges, true);
        }

        /// <summary>
        /// Removes all current user changes.
        /// </summary>
        internal void RemoveCurrentUserChanges()
        {
            // The current user's entries are removed for both values of the flag before the cache
            // is reloaded from disk. The part managers are then reset to the freshly loaded,
            // emptied changes.
            this._dataCacheHandler.Remove(this._currentUserDataCache.User.User, true);
            this._dataCacheHandler.Remove(this._currentUserDataCache.User.User, false);
            this._currentUserDataCache =
                 this._dataCacheHandler.Load();
            this._pidMng?.ResetChanges(this._currentUserDataCache.PIDPartChanges, true);
            this._p3dMng?.ResetChanges(this._currentUserDataCache.P3DPartChanges, true);
        }


        /// <summary>
        /// Removes all changes of current user after last change, that has not been saved.
        /// </summary>
        internal void RemoveChangesAfterLastSave()
        {
            // The cache is reloaded from disk, so everything not yet saved is dropped. The part
            // managers are reset with the reloaded changes so their views match.
            this._currentUserDataCache =
                 this._dataCacheHandler.Load();
            this._pidMng?.ResetChanges(this._currentUserDataCache.PIDPartChanges, true);
            this._p3dMng?.ResetChanges(this._currentUserDataCache.P3DPartChanges, true);
        }

        /// <summary>
        /// Removes an object from a DataCache file.
        /// </summary>
        /// <param name="partType">Project part type.</param>
        /// <param name="objId">Object id.</param>
        internal void RemoveObjectFromDataCache(ProjectPartType partType, int objId)
        {
            try
            {
                // Other part types are ignored. Exceptions are logged and not rethrown, so the
                // removal is best effort.
                if (partType == ProjectPartType.PnId || partType == ProjectPartType.Piping)
                {
                    DataCacheHandlerBase.ProjectPart modelPartType = partType == ProjectPartType.Piping ? DataCacheHandlerBase.ProjectPart.Piping : DataCacheHandlerBase.ProjectPart.PnId;
                    this._dataCacheHandler.RemoveObject(modelPartType, objId);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[RemoveObjectFromDataCache] - exception", ex);
            }
        }
        /// <summary>
        /// Removes a property for an object from the data cache.
        /// </summary>
        /// <param name="partType">Project part type.</param>
        /// <param name="objId">Object id.</param>
        /// <param name="propertyName">Property name.</param>
        internal void RemoveObjectPropertyFromDataCache(ProjectPartType partType, int objId, string propertyName)
        {
            try
            {
                // As with object removal, other part types are ignored and exceptions are only
                // logged.
                if (partType == ProjectPartType.PnId || partType == ProjectPartType.Piping)
                {
                    DataCacheHandlerBase.ProjectPart modelPartType = partType == ProjectPartType.Piping ? DataCacheHandlerBase.ProjectPart.Piping : DataCacheHandlerBase.ProjectPart.PnId;
                    this._dataCacheHandler.Remove(modelPartType, objId, propertyName);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[RemoveObjectPropertyFromDataCache] - exception", ex);
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            // Only the current cache is disposed. The handler and the part managers are not
            // touched here, so closing the handler is done separately through CloseDataCache.
            if (this._currentUserDataCache != null)
            {
                this._currentUserDataCache.Dispose();
                this._currentUserDataCache = null;
            }
        }

        /// <summary>
        /// Checks if a user has changes since last save.
        /// </summary>
        /// <param name="oldProjectPartChanges">Old Project Part Changes.</param>
        /// <param name="newProjectPartChanges">New Project Part Changes.</param>
        /// <returns>True, if there are changes since last save, otherwise false</returns>
        private static bool HasUserChangesSinceLastSave(ProjectPartChanges oldProjectPartChanges, ProjectPartChanges newProjectPartChanges)
        {
            //Create a list of changed objects for old part changes of a user.
            var oldPartChanges = new List<(int, PropertyDataChange)>();

            //Get all data change in object.
            foreach (var objectDataChange in oldProjectPartChanges.UserChanges)
                //Get all property data changes in object data change.
                oldPartChanges.AddRange(objectDataChange.Value.Changes.Select(propertyDataChange =>
                    (objectDataChange.Key, propertyDataChange.Value)));

            //Create a list of changed objects for objects for new part changes of a user.
            var newPartChanges = new List<(int, PropertyDataChange)>();
            //Get all data change in object.
            foreach (var objectDataChange in newProjectPartChanges.UserChanges)
                //Get all property data changes in object data change.
                newPartChanges.AddRange(objectDataChange.Value.Changes.Select(propertyDataChange =>
                    (objectDataChange.Key, propertyDataChange.Value)));

            //Check if there are same number of changes in the old list and in the new list.
            if (oldPartChanges.Count != newPartChanges.Count)
                return true;

            //Order the old list of part changes.
            oldPartChanges = oldPartChanges.OrderBy(o => o.Item1).ThenBy(o => o.Item2.PropertyName).ToList();
            //Order the new list of part changes.
            newPartChanges = newPartChanges.OrderBy(o => o.Item1).ThenBy(o => o.Item2.PropertyName).ToList();

            //Compare same property changes of each object in ordered lists.
            var numChanges = oldPartChanges.Count;
            // The lists have equal length at this point and are sorted by object id, then property
            // name, so entries at the same index can be compared pairwise. Values are compared
            // through ToString, so two values with the same text count as equal.
            for (var index = 0; index < numChanges; index++)
            {
                // Check if the objects are the same.
                if (oldPartChanges[index].Item1 != newPartChanges[index].Item1)
                    return true;
                if (oldPartChanges[index].Item2.PropertyName != newPartChanges[index].Item2.PropertyName)
                    return true;
                if (oldPartChanges[index].Item2.PDMNewValue?.ToString() != newPartChanges[index].Item2.PDMNewValue?.ToString())
                    return true;
            }

            // Same count and every pair equal in object, property and value text means nothing
            // changed since the last save.
            return false;
        }

        private DataCacheHandlerBase GetDataCacheHandler()
        {
            // Migration runs before the directory is scanned, so cache files produced from the
            // legacy file are included in the split below.
            this.MigrateOldDataCache();
            var dataCacheDirectory = MultipleDataCacheHandler.GetDataCacheDirectory(this.ProjectManager.ProjectFolder);
            // split existing cache files into usable ones and orphan ones
            var cacheFiles = OrphanDataCaches.Split(dataCacheDirectory, SettingsManager.Instance.MiscUtils, out var orphans);
            // Files whose password cannot be resolved are kept aside here and get no processor
            // below.
            this.OrphanDataCacheFiles = orphans;

            //create user's own data cache file
            var userDataCacheFileName =
                    Path.Combine(dataCacheDirectory,
                        $"PDMDataCache_{LockingInfo.Current.User}.dcf");
            if (!Directory.Exists(dataCacheDirectory))
                Directory.CreateDirectory(dataCacheDirectory);
            // The database file copy is created for the user's own cache path on every start,
            // before the existing files are checked.
            ADBProcessor.CreateDbFileCopy(this.ProjectManager.ProjectFolder, userDataCacheFileName);

            //create processors for all data cache files
            var processors = new List<IADBProcessor>();
            // The handler is built from the usable files only. When the user's own file is not
            // among them, its processor is appended so the user always has a cache to write to.
            foreach (var dataCacheFileName in cacheFiles)
                processors.Add(ADBProcessor.GetProcessor(dataCacheFileName, this.ProjectManager.User,
                    this.ProjectManager.Password));
            //only create multiple data cache handler when the data cache files already exist
            if (cacheFiles.Contains(userDataCacheFileName))
                return new MultipleDataCacheHandler(processors, this.ProjectManager.PlantProject, SettingsManager.Instance.CollaborationUtils, SettingsManager.Instance.MiscUtils);

            //create user's new data cache file that contains the user's own changes.
            processors.Add(ADBProcessor.GetProcessor(userDataCacheFileName, this.ProjectManager.User,
                this.ProjectManager.Password));
            return new MultipleDataCacheHandler(processors, this.ProjectManager.PlantProject, SettingsManager.Instance.CollaborationUtils, SettingsManager.Instance.MiscUtils);
        }

        /// <summary>
        /// Migrates the legacy single-file data cache and renames it to .bak,
        /// so it is not picked up again.
        /// </summary>
        private void MigrateOldDataCache()
        {
            var legacyPath = SingleDataCacheHandler.GetProjectDataCacheFilePath(this.ProjectManager.ProjectFolder);
            if (!File.Exists(legacyPath))
                return;

            // The static flag is set before the legacy handler is built and is not reset in this
            // method.
            SingleDataCacheHandler.BeingMigrated = true;
            var migratingHandler = new SingleDataCacheHandler(ADBProcessor.GetProcessor(legacyPath, this.ProjectManager.User, this.ProjectManager.Password), this.ProjectManager.PlantProject);
            migratingHandler.Migrate(SettingsManager.Instance.CollaborationUtils, SettingsManager.Instance.MiscUtils, this.CreateProcessor);
            migratingHandler.Close();

            var directory = Path.GetDirectoryName(legacyPath);
            if (directory == null)
                return;
            // Any earlier backup is deleted first, because File.Move throws when the destination
            // already exists.
            var oldFile = Path.Combine(directory, SingleDataCacheHandler.DB_FILE_NAME + ".bak");
            if (File.Exists(oldFile))
                File.Delete(oldFile);

            // Renaming the legacy file means File.Exists fails on later starts, so migration runs
            // at most once per legacy file.
            File.Move(legacyPath, oldFile);
        }

        /// <summary>
        /// Creates the database file and returns a processor for it.
        /// </summary>
        /// <param name="filePath">Path of the database file.</param>
        /// <returns>The processor for the file.</returns>
        private IADBProcessor CreateProcessor(string filePath)
        {
            // Used as the migration callback, so each target file is created from the project
            // database copy before a processor opens it.
            ADBProcessor.CreateDbFileCopy(this.ProjectManager.ProjectFolder, filePath);
            return ADBProcessor.GetProcessor(filePath, this.ProjectManager.User, this.ProjectManager.Password);
        }

        /// <summary>
        /// Handles project part data changes.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnProjectPartChanges_DataChangesEvent(object sender, PlantObjectChangesEventArgs e)
        {
            // Part manager events are re-raised with this manager as sender, so subscribers need
            // only one subscription for both parts.
            this.DataChangesEvent?.Invoke(this, e);
        }
        #endregion
    }
}
