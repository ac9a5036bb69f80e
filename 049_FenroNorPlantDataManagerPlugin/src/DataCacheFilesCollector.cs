/*
 * Gathers the per-user PDM data cache files (PDMDataCache_*.dcf in the Misc part) of the current
 * Plant project and reports which users' changes are ready for import. Project-open and
 * drawing-create events only queue Application.Idle handlers. Those handlers wait until no NPO
 * update is running before HandleProjectOpened or HandleDrawingOpened checks the caches and may
 * show the available-changes dialog. Collect is the shared pipeline: it downloads caches, locks
 * them (local project) or checks them out (collaboration project), reopens the cache handler,
 * optionally purges obsolete rows and builds one DataCacheFileInfo per user. State shared across
 * calls is the purge flag, the orphan cache list and the document waiting for the idle check.
 * Initialize must run first, because it wires all the events.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;

using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerPlugin.DataImport;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.PlantDataManagerPlugin
{
    internal static partial class DataCacheFilesCollector
    {
        /// <summary>
        /// Set after the purge branch in Collect has run, so later Collect calls skip it. It is
        /// reset to false only in HandleProjectOpened, which allows at most one purge per opened
        /// project.
        /// </summary>
        private static bool _isDataCachePurged;

        /// <summary>
        /// A getter, so PlantToolLogger is asked on every access; every catch block in the class
        /// logs through it.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Subscribes to project open/close and to drawing creation. If a project is already open
        /// when this runs, its open event has already passed, so the project-open work is queued on
        /// Idle directly. Errors are logged and rethrown to the caller.
        /// </summary>
        internal static void Initialize()
        {
            try
            {
                PlantApplication.CurrentProjectOpenedEvent += PlantApplication_CurrentProjectOpenedEvent;
                PlantApplication.CurrentProjectClosedEvent += PlantApplication_CurrentProjectClosedEvent;
                Application.DocumentManager.DocumentCreated += OnDocumentCreate;
                if (PlantApplication.CurrentProject != null)
                {
                    // Removing before adding keeps a single subscription even if the open event
                    // has already queued the handler, so HandleProjectOpened is not run twice for
                    // one opening.
                    Application.Idle -= DataCacheFilesCollector_OnIdle_ProjectOpen;
                    Application.Idle += DataCacheFilesCollector_OnIdle_ProjectOpen;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// While either NPO update is in progress it returns while still subscribed, so it retries
        /// on the next idle cycle. Once both are clear, it unsubscribes before the work, so
        /// HandleProjectOpened runs once for each time it is queued.
        /// </summary>
        private static void DataCacheFilesCollector_OnIdle_ProjectOpen(object sender, EventArgs e)
        {
            try
            {
                if (NpoCacheFilesCollector.IsNpoUpdateOnProjectLoadInProgress || NpoCacheFilesCollector.IsNpoUpdateOnDrawingOpenInProgress)
                {
                    return;
                }

                Application.Idle -= DataCacheFilesCollector_OnIdle_ProjectOpen;
                HandleProjectOpened();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Used for non-collaboration projects. Each PDMDataCache_*.dcf file in the Misc part is
        /// either locked for this session with a lock file, or returned in the list of caches not
        /// taken. A file is returned if its lock file shows it is in use, or if it belongs to a
        /// user in excludedUsers. On failure the files gathered so far are returned.
        /// </summary>
        private static List<PnPProjectFile> LockDataCaches(PlantProject plantProject, string[] excludedUsers)
        {
            var updatedItems = new List<PnPProjectFile>();
            try
            {
                // Only the part named "Misc" holds the caches; every other part is skipped.
                foreach (var project in plantProject.ProjectParts)
                {
                    if (project.PartName != "Misc")
                    {
                        continue;
                    }

                    var items = project.ProjectItems.CollectAllItems().ToList();
                    foreach (var item in items)
                    {
                        var file = item as PnPProjectFile;
                        if (file == null)
                        {
                            continue;
                        }

                        // Both tests are substring checks, not prefix or suffix tests.
                        if (!file.Name.Contains("PDMDataCache_") || !file.Name.Contains(".dcf"))
                        {
                            continue;
                        }

                        // The lock is looked up from ResolvedFilePath here, while
                        // CheckOutDataCaches derives it from AbsoluteFileName.
                        if (DataCacheLock.IsDataCacheInUse(DataCacheLock.GetLockFilePath(file.ResolvedFilePath), false))
                        {
                            // Don't use file. It is in use in online mode by PDM.
                            updatedItems.Add(file);
                            continue;
                        }

                        // The match needs the full "PDMDataCache_{user}.dcf" text. With
                        // excludedUsers ["u1"], "PDMDataCache_u1.dcf" is excluded but
                        // "PDMDataCache_u10.dcf" is not, because ".dcf" must follow the name
                        // directly.
                        if (excludedUsers.Any(o => file.Name.Contains($"PDMDataCache_{o}.dcf")))
                        {
                            // Don't use file. It has been excluded since user cache is not ready.
                            updatedItems.Add(file);
                            continue;
                        }

                        // use file
                        DataCacheLock.CreateLockFile(file.ResolvedFilePath);
                    }
                }

                return updatedItems;
            }
            catch (Exception ex)
            {
                // Only the inner exceptions are logged, each one down the chain; an exception
                // without an inner one is not logged. The partial list is returned instead of
                // throwing, so Collect continues.
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    Log.Error(ex.Message, ex);
                }

                return updatedItems;
            }
        }

        /// <summary>
        /// Only acts for a collaboration project with a document service; otherwise it returns an
        /// empty list, which means every cache is treated as taken. Each part is passed to
        /// CheckOutDataCaches, which returns the files that could not be used.
        /// </summary>
        private static List<PnPProjectFile> CheckoutDataCaches(PlantProject plantProject, string[] excludedUsers)
        {
            var updatedItems = new List<PnPProjectFile>();
            try
            {
                var documentServer = plantProject.DocumentService;

                if (documentServer == null || !plantProject.ProjectFolderPath.IsCollaborationProject())
                {
                    return updatedItems;
                }

                documentServer.DocProgressEventHandler += DsOnDocProgressEventHandler;

                foreach (var project in plantProject.ProjectParts)
                {
                    updatedItems.AddRange(CheckOutDataCaches(project, documentServer, excludedUsers));
                }

                return updatedItems;
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    Log.Error(ex.Message, ex);
                }

                return updatedItems;
            }
        }

        /// <summary>
        /// Downloads the latest server revision of each Misc cache in a collaboration project and
        /// returns the caches that were not downloadable. It returns an empty list for local
        /// projects or when there is no document service. Collect and HandleDrawingOpened both use
        /// the result to mark users as not ready.
        /// </summary>
        private static List<PnPProjectFile> DownloadDataCaches(PlantProject plantProject)
        {
            var updatedItems = new List<PnPProjectFile>();
            try
            {
                var documentServer = plantProject.DocumentService;

                if (documentServer == null || !plantProject.ProjectFolderPath.IsCollaborationProject())
                {
                    return updatedItems;
                }

                documentServer.DocProgressEventHandler += DsOnDocProgressEventHandler;

                foreach (var project in plantProject.ProjectParts)
                {
                    updatedItems.AddRange(DownloadDataCaches(project, documentServer));
                }

                return updatedItems;
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    Log.Error(ex.Message, ex);
                }

                return updatedItems;
            }
        }

        private static void DsOnDocProgressEventHandler(object sender, NotifyDocumentActivityProgressEventArgs args)
        {
        }

        /// <summary>
        /// Works on the Misc part only; any other part yields an empty list. A file of a not-ready
        /// user is returned untouched. A file that cannot be checked out is taken only when its
        /// lock file is not in use; otherwise it is returned as held by someone else. A file that
        /// can be checked out is checked out and given a fresh lock. Errors are logged and
        /// rethrown, and the caller then logs the inner exceptions.
        /// </summary>
        private static List<PnPProjectFile> CheckOutDataCaches(Project part, DocumentServer documentServer, string[] excludedUsers)
        {
            var updatedItems = new List<PnPProjectFile>();

            try
            {
                if (part.PartName != "Misc")
                {
                    return updatedItems;
                }

                var items = part.ProjectItems.CollectAllItems().ToList();
                foreach (var item in items)
                {
                    var file = item as PnPProjectFile;
                    if (file == null)
                    {
                        continue;
                    }

                    if (!file.Name.Contains("PDMDataCache_") || !file.Name.Contains(".dcf"))
                    {
                        continue;
                    }

                    if (excludedUsers.Any(o => file.Name.Contains($"PDMDataCache_{o}.dcf")))
                    {
                        // Don't use file. It has been excluded since user cache is not ready.
                        updatedItems.Add(file);
                        continue;
                    }

                    if (!file.AvailableForCheckOut)
                    {
                        // The file cannot be checked out, but no live lock is found, so any
                        // leftover lock file is replaced and the cache is used anyway.
                        if (!DataCacheLock.IsDataCacheInUse(DataCacheLock.GetLockFilePath(file.AbsoluteFileName), true))
                        {
                            DataCacheLock.DeleteLock(DataCacheLock.GetLockFilePath(file.AbsoluteFileName));
                            DataCacheLock.CreateLockFile(file.AbsoluteFileName);
                        }
                        else
                        {
                            updatedItems.Add(file);
                        }

                        continue;
                    }

                    // use file
                    documentServer.CheckOut(file, "Checked out by PDM Plugin", true, null, out _);

                    // The existing lock file is deleted first, so CreateLockFile always starts
                    // with no lock file present.
                    DataCacheLock.DeleteLock(DataCacheLock.GetLockFilePath(file.AbsoluteFileName));
                    DataCacheLock.CreateLockFile(file.AbsoluteFileName);
                }

                return updatedItems;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Misc part only. Files not available for download are returned, so callers treat those
        /// users as unavailable. Every other cache is downloaded on its own, by Guid.
        /// </summary>
        private static List<PnPProjectFile> DownloadDataCaches(Project part, DocumentServer documentServer)
        {
            var updatedItems = new List<PnPProjectFile>();

            try
            {
                if (part.PartName != "Misc")
                {
                    return updatedItems;
                }

                var items = part.ProjectItems.CollectAllItems().ToList();
                foreach (var item in items)
                {
                    var file = item as PnPProjectFile;
                    if (file == null)
                    {
                        continue;
                    }

                    if (!file.Name.Contains("PDMDataCache_") || !file.Name.Contains(".dcf"))
                    {
                        continue;
                    }

                    if (!file.AvailableForDownload)
                    {
                        updatedItems.Add(file);
                        continue;
                    }

                    // The download call takes a collection of item Guids plus the owner project,
                    // so a one-element collection is built for each file.
                    var getItem = new System.Collections.Specialized.StringCollection {file.Guid};
                    documentServer.DownloadHeadRevision(file.OwnerProject, getItem, true, null, out _);
                }

                return updatedItems;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// A handler over the project's user caches as they are on disk (orphan caches set aside),
        /// each opened with the given credentials. An old single-file cache is first migrated into
        /// a cache of each of its users, as ProjectChangesManager.GetDataCacheHandler does, and kept
        /// as ".bak" (as the data manager and the reporter keep it), so it migrates once; in a cloud
        /// project the migrated caches are then checked in to the server.
        /// </summary>
        private static DataCacheHandlerBase GetDataCacheHandler(string user, string password, IPlantProject_ plantProject_, PlantProject plantProject)
        {
            // Both the old single-file cache path and the directory of per-user caches are derived
            // from the project folder.
            var singleCacheFile = SingleDataCacheHandler.GetProjectDataCacheFilePath(plantProject.ProjectFolderPath);
            var dcDir = MultipleDataCacheHandler.GetDataCacheDirectory(plantProject.ProjectFolderPath);
            // Migration runs only while the single file exists. Once it has been renamed to .bak,
            // later calls go straight to the multi-cache handler.
            if (File.Exists(singleCacheFile))
            {
                var singleHandler = new SingleDataCacheHandler(ADBProcessor.GetProcessor(singleCacheFile, user, password), plantProject_);
                // The factory is called for each per-user file that the migration creates: it
                // first makes the database file from the project folder, then opens it with the
                // same credentials.
                singleHandler.Migrate(SettingsManager.Instance.CollaborationUtils, SettingsManager.Instance.MiscUtils,
                    filePath =>
                    {
                        ADBProcessor.CreateDbFileCopy(plantProject.ProjectFolderPath, filePath);
                        return ADBProcessor.GetProcessor(filePath, user, password);
                    });
                // The single handler is closed before its file is renamed. Any old .bak is deleted
                // first because File.Move throws when the destination already exists; File.Delete
                // does nothing if the file is missing.
                singleHandler.Close();
                File.Delete(singleCacheFile + ".bak");
                File.Move(singleCacheFile, singleCacheFile + ".bak");

                if (plantProject.ProjectFolderPath.IsCollaborationProject())
                {
                    // The folder's caches after the migration: in a cloud project Migrate adds no Misc row, so
                    // Split would set the new ones aside. Misc items are found by their full path.
                    var cacheFiles = MultipleDataCacheHandler.GetDataCacheFiles(dcDir);
                    // CheckInAllDataCaches adds each path that is missing to the Misc part,
                    // creates its server folders and then adds or checks in the file.
                    CheckInAllDataCaches(plantProject, cacheFiles.Select(Path.GetFullPath).ToArray());
                }
            }

            // When the cache directory does not exist, the handler is built over an empty
            // processor list, so GetUsers yields no users.
            var processors = new List<IADBProcessor>();
            if (Directory.Exists(dcDir))
            {
                // Split returns the caches that are not orphans; the orphan list itself is
                // discarded here, while HandleProjectOpened keeps it in OrphanDataCacheFiles.
                foreach (var file in OrphanDataCaches.Split(dcDir, SettingsManager.Instance.MiscUtils, out _))
                {
                    processors.Add(ADBProcessor.GetProcessor(file, user, password));
                }
            }

            return new MultipleDataCacheHandler(processors, plantProject_, SettingsManager.Instance.CollaborationUtils, SettingsManager.Instance.MiscUtils);
        }

        /// <summary>
        /// Returns one entry per user cache with user info, or an empty list for an invalid
        /// project. useDataCaches takes the caches for import: download, ready check, then lock or
        /// checkout. downloadDataCaches matters only when useDataCaches is false and the project is
        /// a collaboration project. purge asks for the once-per-project removal of obsolete rows.
        /// For example, HandleProjectOpened passes (false, true, false): a collaboration project
        /// only downloads, a local one locks nothing, and the handler is opened once.
        /// </summary>
        internal static List<DataCacheFileInfo> Collect(PlantProject plantProject, string user, string password, IPlantProject_ plantProject_, bool useDataCaches, bool downloadDataCaches, bool purge)
        {
            var items = new List<DataCacheFileInfo>();
            DataCacheHandlerBase handler = null;

            try
            {
                if (!IsProjectValid(plantProject))
                {
                    return items;
                }

                var isCollaborationProject = plantProject.ProjectFolderPath.IsCollaborationProject();
                // The first handler is opened only to read which users are not ready, before any
                // locking or checkout.
                if (useDataCaches)
                {
                    DownloadDataCaches(plantProject);
                    handler = GetDataCacheHandler(user, password, plantProject_, plantProject);
                }

                var updatedDataCaches = new List<PnPProjectFile>();
                // When useDataCaches is false the handler is still null here; the conditional
                // never touches it and yields an empty array.
                var userCachesNotReady = useDataCaches ? handler.GetUsers().Where(o => !handler.IsReadyForImport(o)).ToArray() : Array.Empty<string>();
                // updatedDataCaches collects the caches that could not be taken. A collaboration
                // project fills it by checkout or download; a local project fills it only by
                // locking.
                if (isCollaborationProject)
                {
                    if (useDataCaches)
                    {
                        updatedDataCaches.AddRange(CheckoutDataCaches(plantProject, userCachesNotReady));
                    }
                    else if (downloadDataCaches)
                    {
                        updatedDataCaches.AddRange(DownloadDataCaches(plantProject));
                    }
                }
                else
                {
                    if (useDataCaches)
                    {
                        updatedDataCaches.AddRange(LockDataCaches(plantProject, userCachesNotReady));
                    }
                }

                // The handler is opened again after locking or checkout, so that it reads the
                // files as they are on disk after any download or checkout. The handler opened for
                // the ready check in the useDataCaches branch is closed first; this second one is
                // closed in the finally block.
                handler?.Close();
                handler = null;
                handler = GetDataCacheHandler(user, password, plantProject_, plantProject);

                // The non-short-circuit & evaluates both flags; the purge needs the flag unset and
                // purge true. The flag is set even when useDataCaches is false, so such a call
                // also marks the purge as done without removing anything.
                if (!_isDataCachePurged & purge)
                {
                    if (useDataCaches)
                    {
                        // Turns the names of caches not taken into user names, e.g.
                        // "PDMDataCache_u1.dcf" gives "u1". Union with the not-ready users removes
                        // duplicates, and the caches of all these users are kept out of the purge.
                        var purgable = updatedDataCaches.Where(f => f.Name.Contains("PDMDataCache_") && f.Name.Contains(".dcf"))
                            .Select(f => f.Name.Replace("PDMDataCache_", "").Replace(".dcf", "")).ToArray();
                        var excludedUsers = userCachesNotReady.Union(purgable).ToArray();
                        RemoveObsoleteObjectsAndProperties(plantProject, handler, excludedUsers);
                    }

                    _isDataCachePurged = true;
                }

                // Users whose info table is null or empty are skipped, so they get no entry.
                foreach (var dc in handler.GetUsers())
                {
                    var dt = handler.GetUserInfo(dc);
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        continue;
                    }

                    // Only the first row is read. An unparseable timestamp leaves
                    // DateTime.MinValue, because TryParse's result is ignored.
                    DateTime.TryParse(dt.Rows[0]["SaveTimeStamp"].ToString(), out DateTime timestamp);

                    // An empty value counts as ready. "True" or "False" is parsed as a bool;
                    // otherwise the value is read as an integer, where 1 is ready and "0" is not.
                    // Non-numeric text makes int.Parse throw, which the outer catch logs and
                    // rethrows.
                    var isReadyForImportObj = dt.Rows[0]["ReadyForImport"].ToString();
                    var isReadyForImport = true;
                    if (!string.IsNullOrEmpty(isReadyForImportObj))
                    {
                        if (bool.TryParse(isReadyForImportObj, out var isReady))
                        {
                            isReadyForImport = isReady;
                        }
                        else
                        {
                            isReadyForImport = int.Parse(isReadyForImportObj) == 1;
                        }
                    }

                    string    lockedBy = null;
                    // A user whose cache is among those not taken is forced to not ready. The
                    // owner comes from the server checkout (collaboration) or from the lock file
                    // (local). Files are matched by name substring, and the first match wins; user
                    // "u1" would also match "PDMDataCache_u12.dcf".
                    if (isCollaborationProject)
                    {
                        foreach (var file in updatedDataCaches)
                        {
                            if (!file.Name.Contains(dc))
                            {
                                continue;
                            }

                            isReadyForImport = false;
                            var docFile = plantProject.DocumentService.GetDocFile(file);
                            if (docFile == null)
                            {
                                // Without a server record the user stays not ready, but the owner
                                // stays null.
                                break;
                            }

                            lockedBy = docFile.CheckedOutBy;
                            break;
                        }
                    }
                    else
                    {
                        foreach (var file in updatedDataCaches)
                        {
                            if (!file.Name.Contains(dc))
                            {
                                continue;
                            }

                            isReadyForImport = false;
                            lockedBy = DataCacheLock.GetLockFileOwner(DataCacheLock.GetLockFilePath(file.AbsoluteFileName));
                            break;
                        }
                    }

                    // LockedOrCheckedOutBy stays null for every cache that this call took itself.
                    var item = new DataCacheFileInfo(dc, dc, timestamp, isReadyForImport)
                    {
                        LockedOrCheckedOutBy = lockedBy
                    };
                    items.Add(item);
                }

                return items;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
            finally
            {
                // Closes whichever handler is current. The first one was already closed and set to
                // null, so only the reopened one is closed here.
                handler?.Close();
            }
        }

        /// <summary>
        /// A project is valid only if it is non-null and its file name is non-empty and has a
        /// directory part. For example, a bare "proj.xpp" gives an empty directory from
        /// GetDirectoryName, so Collect returns no items.
        /// </summary>
        private static bool IsProjectValid(PlantProject plantProject)
        {
            if (plantProject == null)
            {
                return false;
            }

            var fileName = plantProject.FileName;
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            var projFolder = Path.GetDirectoryName(fileName);
            if (string.IsNullOrEmpty(projFolder))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs once per queued project opening. It installs fresh utility instances, resets the
        /// purge flag, and records and reports the orphan caches. If the setting asks for it, it
        /// then checks whether any user cache is ready and offers to accept all changes or to open
        /// the palette. Exceptions are logged and not rethrown, because this runs from the Idle
        /// handler.
        /// </summary>
        private static void HandleProjectOpened()
        {
            try
            {
                var project = ProjectUtils.GetCurrentPlantProject();

                if (project != null)
                {
                    SettingsManager.Instance.CollaborationUtils = new CollaborationUtils();
                    SettingsManager.Instance.MiscUtils = new MiscUtils();
                    _isDataCachePurged = false;
                    
                    // Split's return value is not needed here; only the orphan paths are kept in
                    // the static field, and the warning is shown with them.
                    OrphanDataCaches.Split(MultipleDataCacheHandler.GetDataCacheDirectory(project.ProjectFolderPath), SettingsManager.Instance.MiscUtils, out OrphanDataCacheFiles);
                    OrphanDataCaches.ShowWarning(null, OrphanDataCacheFiles);
                }

                if (Manager.Instance.Settings.ImportSettings.ShowMsgIfProjectChangesExist)
                {
                    var project_ = ProjectManager.GetCurrentProject();
                    // The guard tests the PlantProject, not project_, so a null project ends the
                    // check before Collect is called.
                    if (project == null)
                    {
                        return;
                    }

                    // With useDataCaches false, nothing is locked, checked out or purged; a
                    // collaboration project only downloads the latest caches.
                    var items = Collect(project, project.Username, project.Password, project_, false, true, false);
                    if (items == null || items.Count == 0)
                    {
                        return;
                    }

                    var changesExist = false;
                    // One ready user is enough to show the dialog. A user whose cache could not be
                    // downloaded was already marked not ready by Collect.
                    foreach (var dcInfo in items)
                    {
                        if (dcInfo.IsReadyForImport)
                        {
                            changesExist = true;
                            break;
                        }
                    }

                    if (!changesExist)
                    {
                        return;
                    }

                    // The dialog receives the startup location as its integer value.
                    var page = (int)DataImportSettings.DataImportStartupLocation.Project;
                    var msgContent = string.Format(PlantToolsResources.AvailableChangesDialog_Content_Project, project.Name);
                    var msgAction = PlantToolsResources.AvailableChangesDialog_DoNotShowAgain_Project;

                    AvailableChangesExists.ShowMessage(msgContent, msgAction, AcceptAllChanges, Manager.Instance.ShowPaletteSet, out var doNoShowAgain, page);

                    // "Do not show again" turns the project-level prompt off. A failed save is
                    // only logged, so the handler still ends normally.
                    if (doNoShowAgain)
                    {
                        Manager.Instance.Settings.ImportSettings.ShowMsgIfProjectChangesExist = false;

                        try
                        {
                            Manager.Instance.Settings.Save();
                        }
                        catch (Exception ex)
                        {
                            Log.Error($@"Save: {ex.Message}", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Called from the project-closed event; errors are logged and rethrown to the event
        /// source.
        /// </summary>
        private static void HandleProjectClosed()
        {
            try
            {
                ProjectManager.Uninitialize();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// The orphan cache paths found at the last project opening; the list is empty until a
        /// project has been opened.
        /// </summary>
        private static string[] OrphanDataCacheFiles = Array.Empty<string>();

        /// <summary>
        /// The document created most recently and waiting for the idle check. It is cleared while
        /// the project-load NPO update runs, and again once the document is handled.
        /// </summary>
        private static Document _currentDocument = null;

        /// <summary>
        /// Defers the drawing check to Idle. During the project-load NPO update, created documents
        /// are dropped: the field is cleared and no idle handler is added. Removing before adding
        /// keeps one subscription, so only the last document created before the next idle gets
        /// checked.
        /// </summary>
        private static void OnDocumentCreate(object sender, DocumentCollectionEventArgs e)
        {
            try
            {
                if (NpoCacheFilesCollector.IsNpoUpdateOnProjectLoadInProgress)
                {
                    _currentDocument = null;
                    return;
                }

                _currentDocument = e.Document;
                Application.Idle -= DataCacheFilesCollector_OnIdle_DrawingOpen;
                Application.Idle += DataCacheFilesCollector_OnIdle_DrawingOpen;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// During the project-load NPO update it unsubscribes and drops the pending document
        /// without a prompt. During a drawing-open NPO update it stays subscribed and retries on
        /// the next idle. Otherwise it unsubscribes and handles the stored document once.
        /// </summary>
        private static void DataCacheFilesCollector_OnIdle_DrawingOpen(object sender, EventArgs e)
        {
            try
            {
                if (NpoCacheFilesCollector.IsNpoUpdateOnProjectLoadInProgress)
                {
                    Application.Idle -= DataCacheFilesCollector_OnIdle_DrawingOpen;
                    return;
                }

                // if the the drawing id created during NPO update, return
                if (NpoCacheFilesCollector.IsNpoUpdateOnDrawingOpenInProgress)
                {
                    return;
                }

                Application.Idle -= DataCacheFilesCollector_OnIdle_DrawingOpen;

                HandleDrawingOpened(_currentDocument);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Clears the pending document, then leaves quietly unless all of these hold: a project is
        /// open, the drawing setting is on, the user is opening the drawing, and the drawing is a
        /// PnId or Piping drawing of the current project. It finds the drawing's Guid, downloads
        /// the caches of a collaboration project and asks the handler whether this drawing has
        /// changes ready. It then shows the accept/review dialog. The finally block always closes
        /// the handler and sets IsUserOpeningDrawing back to true.
        /// </summary>
        private static void HandleDrawingOpened(Document doc)
        {
            DataCacheHandlerBase handler = null;
            
            try
            {
                _currentDocument = null;
                
                var project = PlantApplication.CurrentProject;
                if (project == null)
                {
                    return;
                }

                // IsUserOpeningDrawing is set back to true in the finally block on every path, so
                // a false value suppresses only this one check.
                if (!Manager.Instance.Settings.ImportSettings.ShowMsgIfDrawingChangesExist || !Manager.Instance.IsUserOpeningDrawing)
                {
                    return;
                }

                if (PnPProjectUtils.DoesDocumentBelongToCurrentProject(doc, out var projectPartName, out _) != DwgProject.CurrentProject)
                {
                    return;
                }

                if (projectPartName != "PnId" && projectPartName != "Piping")
                {
                    return;
                }

                var projFile = project.FileName;
                if (string.IsNullOrEmpty(projFile))
                {
                    return;
                }

                var doesDcHasThisDwg = false;

                var dataLinksManager = project.ProjectParts[projectPartName].DataLinksManager;
                var drawingId = dataLinksManager.GetDrawingId(doc.Database);
                var dwgGuid = dataLinksManager.GetDrawingGuid(drawingId);
                // An invalid Guid string makes Guid.Parse throw; the catch logs it and no dialog
                // is shown. Comparing parsed Guids lets differing letter case or braces still
                // match.
                var dwgIdGuid = Guid.Parse(dwgGuid);

                var projFolder = Path.GetDirectoryName(projFile);
                if (string.IsNullOrEmpty(projFolder))
                {
                    return;
                }

                var isCollaborationProject = project.ProjectFolderPath.IsCollaborationProject();
                List<PnPProjectFile> dataCachesUpdated = new List<PnPProjectFile>();

                if (isCollaborationProject)
                {
                    dataCachesUpdated.AddRange(DownloadDataCaches(project));
                }

                handler = GetDataCacheHandler(project.Username, project.Password, ProjectManager.GetCurrentProject(), project);
                // Only "Piping" maps to the Piping cache part; the other part allowed here,
                // "PnId", maps to PnId.
                var dcPart = projectPartName == "Piping" ? DataCacheHandlerBase.ProjectPart.Piping : DataCacheHandlerBase.ProjectPart.PnId;
                var drawingsReadyForImport = handler.GetDrawingsReadyForImport(dcPart);

                foreach (var dwgId in drawingsReadyForImport)
                {
                    if (Guid.Parse(dwgId).Equals(dwgIdGuid))
                    {
                        doesDcHasThisDwg = true;
                        break;
                    }
                }

                if (!doesDcHasThisDwg)
                {
                    return;
                }

                if (isCollaborationProject)
                {
                    var users = handler.GetUsers();
                    var dcAvailable = false;
                    foreach (var user in users)
                    {
                        // A user counts only if ready, if their drawing list holds the Guid's
                        // ToString form (lowercase with hyphens, compared as a string), and if
                        // their cache name is not among the caches that failed to download.
                        if (!handler.IsReadyForImport(user) || !handler.GetDrawings(user).Contains(dwgIdGuid.ToString()) || dataCachesUpdated.Any(o => o.Name.Contains(user)))
                        {
                            continue;
                        }

                        dcAvailable = true;
                        break;
                    }

                    if (!dcAvailable)
                    {
                        return;
                    }
                }

                // The part type is captured by both callbacks, so accept and review switch the
                // import palette to the drawing's part.
                var page = projectPartName == "Piping" ? ProjectPartType.Piping : ProjectPartType.PnId;
                var msgContent = string.Format(PlantToolsResources.AvailableChangesDialog_Content_Drawing, project.Name, Path.GetFileNameWithoutExtension(doc.Name));
                var msgAction = PlantToolsResources.AvailableChangesDialog_DoNotShowAgain_Drawing;

                AvailableChangesExists.ShowMessage(msgContent, msgAction, () => AcceptDrawingChanges(page, dwgGuid), () => ReviewDrawingChanges(page, dwgGuid),
                    out var doNoShowAgain, (int)DataImportSettings.DataImportStartupLocation.DrawingOpen);

                if (!doNoShowAgain)
                {
                    return;
                }

                // This save is not guarded separately; if it fails, the outer catch logs it, and
                // the finally block still runs.
                Manager.Instance.Settings.ImportSettings.ShowMsgIfDrawingChangesExist = false;
                Manager.Instance.Settings.Save();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            finally
            {
                handler?.Close();
                Manager.Instance.IsUserOpeningDrawing = true;
            }
        }

        /// <summary>
        /// Opens the palette and, if the data import controller is found, switches to the requested
        /// part if needed, then checks the drawing's node in the tree. The wait cursor is reset to
        /// the default in the finally block, even when the inner work fails.
        /// </summary>
        private static void ReviewDrawingChanges(ProjectPartType partType, string dwgGuid)
        {
            try
            {
                Manager.Instance.ShowPaletteSet();
                if (Manager.Instance.GetControllerFromName(Manager.Instance.DataImport) is DIController controller)
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        if (controller.ActiveProjectModel != null && controller.ActiveProjectModel.ActivePartType != partType)
                        {
                            controller.ActiveProjectModel.ActivePartType = partType;
                        }

                        if (controller.View is DIView view)
                        {
                            view.CheckDwgTreeNodes(null, dwgGuid, true);
                        }
                    }
                    catch
                    {
                        // No catch statement
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Opens the palette and accepts every change of the active part model in the data import
        /// view. The wait cursor is reset in the finally block whatever the inner result.
        /// </summary>
        private static void AcceptAllChanges()
        {
            try
            {
                Manager.Instance.ShowPaletteSet();
                if (Manager.Instance.GetControllerFromName(Manager.Instance.DataImport).ViewControl is DIView view)
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        view.ActivePartModel.AcceptAllChanges();
                    }
                    catch
                    {
                        // No catch statement
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Opens the palette, switches to the drawing's part if another part is active, then
        /// accepts the changes of that one drawing by its Guid.
        /// </summary>
        private static void AcceptDrawingChanges(ProjectPartType partType, string dwg)
        {
            try
            {
                Manager.Instance.ShowPaletteSet();
                if (Manager.Instance.GetControllerFromName(Manager.Instance.DataImport) is DIController controller)
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        if (controller.ActiveProjectModel != null && controller.ActiveProjectModel.ActivePartType != partType)
                        {
                            controller.ActiveProjectModel.ActivePartType = partType;
                        }

                        controller.ActiveProjectModel.ActivePartModel.AcceptDrawingChanges(dwg);
                    }
                    catch
                    {
                        // No catch statement
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Purges PnId first and then Piping, with the same set of excluded users for both.
        /// </summary>
        private static void RemoveObsoleteObjectsAndProperties(PlantProject plantProject, DataCacheHandlerBase handler, string[] excludedUsers)
        {
            try
            {
                RemoveObsoleteObjectsAndProperties(plantProject, handler, "PnId", excludedUsers);
                RemoveObsoleteObjectsAndProperties(plantProject, handler, "Piping", excludedUsers);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// A part the project does not contain is skipped. RemoveObsoleteRows receives two checks
        /// from the project: whether a row id still exists in the part's Plant database, and
        /// whether a row still has a given property. The caches of the excluded users are passed
        /// along for the handler to leave out.
        /// </summary>
        private static void RemoveObsoleteObjectsAndProperties(PlantProject plantProject, DataCacheHandlerBase handler, string projectPartName, string[] excludedUsers)
        {
            try
            {
                if (plantProject == null)
                {
                    return;
                }

                if (plantProject.ProjectParts.Contains(projectPartName))
                {
                    var part = plantProject.ProjectParts[projectPartName];
                    if (part != null)
                    {
                        var dlm  = part.DataLinksManager;
                        var pnpDb = dlm.GetPnPDatabase();
                        var dcPart = projectPartName == "Piping" ? DataCacheHandlerBase.ProjectPart.Piping : DataCacheHandlerBase.ProjectPart.PnId;

                        handler.RemoveObsoleteRows(dcPart, rowId => pnpDb.RowExists(rowId), (rowId, property) => dlm.HasProperty(rowId, property), excludedUsers);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Does nothing unless the Misc part is a MiscProject. For each path it gets or adds the
        /// Misc item, creates any server folders it needs, then adds or checks in the file.
        /// </summary>
        private static void CheckInAllDataCaches(PlantProject plantProject, string[] fileNames)
        {
            try
            {
                var documentServer = plantProject.DocumentService;
                if (plantProject.ProjectParts["Misc"] is MiscProject miscPart)
                {
                    foreach (var miscPnPProjectFile in GetOrAddFilesInMisc(miscPart, fileNames))
                    {
                        CreateAndCheckInCloudFolders(documentServer, miscPnPProjectFile, miscPart);
                        CreateAndCheckInFile(miscPnPProjectFile, documentServer);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// A file with no server record is added and the local item updated from the new record. A
        /// file under document control that is checked out by someone else is left alone. In every
        /// other case the file is checked in.
        /// </summary>
        private static void CreateAndCheckInFile(PnPProjectFile file, DocumentServer documentServer)
        {
            try
            {
                var docFile = documentServer.GetDocFile(file);
                if (docFile == null)
                {
                    var newDocFile = documentServer.AddProjectItem(file, "Added by PDM Plugin", false, true, null, null, out _);
                    CollaborationUtils.UpdateProjectItem(file, newDocFile);
                    return;
                }

                if (!documentServer.CheckedOutByMe(file) && documentServer.IsUnderDocumentControl(file))
                {
                    return;
                }

                documentServer.CheckIn(file, "Checked in by PDM Plugin", false, null, null, out _);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Runs only for files without a server record. It walks the parent folders from the top
        /// down: the server folder is looked up by project item, then by relative path, and
        /// otherwise created under the previous level, where the first level gets a null parent.
        /// Folders that were found by path or created are checked in, and each level becomes the
        /// parent of the next.
        /// </summary>
        private static void CreateAndCheckInCloudFolders(DocumentServer documentServer, PnPProjectFile file, Project project)
        {
            try
            {
                var docFile = documentServer.GetDocFile(file);
                if (docFile != null)
                {
                    // File already exists.
                    return;
                }

                var parents = GetParentFolders(project.OwnerPlantProject, file.AbsoluteFileName).ToList();
                DocFolder parentDocFolder = null;
                foreach (var folder in parents)
                {
                    var pnPProjectFolder = project.FindProjectFolderByPath(folder);
                    var myDocFolder = documentServer.GetDocFolder(pnPProjectFolder);
                    var addDoCheckIn = false;
                    if (myDocFolder == null)
                    {
                        myDocFolder = documentServer.GetDocFolder(pnPProjectFolder.RelativeFolderPath) ??
                                      documentServer.CreateFolder(parentDocFolder, pnPProjectFolder.Name);

                        addDoCheckIn = true;
                    }

                    CollaborationUtils.UpdateProjectItem(pnPProjectFolder, myDocFolder);

                    if (addDoCheckIn)
                    {
                        documentServer.CheckIn(pnPProjectFolder, string.Empty, false, null, null, out _);
                    }

                    parentDocFolder = myDocFolder;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Looks each path up, adds it to Misc if it is missing, then looks again. A path still not
        /// found after adding is left out of the result without an error.
        /// </summary>
        private static List<PnPProjectFile> GetOrAddFilesInMisc(MiscProject miscPart, string[] filePaths)
        {
            var files = new List<PnPProjectFile>();

            try
            {
                foreach (var filePath in filePaths)
                {
                    var miscPnPProjectFile = GetFileInMisc(miscPart, filePath);
                    if (miscPnPProjectFile == null)
                    {
                        AddFileToMisc(miscPart, filePath);
                        miscPnPProjectFile = GetFileInMisc(miscPart, filePath);
                    }

                    if (miscPnPProjectFile != null)
                    {
                        files.Add(miscPnPProjectFile);
                    }
                }

                return files;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Walks the parent folders top-down, finding or creating each Misc folder and passing its
        /// Guid as the parent of the next level. The file is added under the deepest folder, or
        /// with an empty parent Guid when it lies directly in the project folder.
        /// </summary>
        private static void AddFileToMisc(MiscProject miscPart, string fileName)
        {
            try
            {
                var parents = GetParentFolders(miscPart.OwnerPlantProject, fileName).ToList();
                var parentGuid = "";
                foreach (var folder in parents)
                {
                    var miscProjectFolder = GetOrCreateProjectFolder(miscPart, folder, parentGuid);
                    parentGuid = miscProjectFolder.Guid;
                }

                var doCheckIn = false;
                miscPart.AddPnPMiscFile(fileName, parentGuid, GetTitle(fileName), ref doCheckIn);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// A linear scan over all Misc items using exact, case-sensitive string equality on
        /// AbsoluteFileName; the first match is returned, or null if none matches.
        /// </summary>
        private static PnPProjectFile GetFileInMisc(Project miscPart, string fileName)
        {
            PnPProjectFile retValue = null;
            try
            {
                var items = miscPart.ProjectItems.CollectAllItems().ToList();
                foreach (var item in items)
                {
                    if (item is PnPProjectFile file && file.AbsoluteFileName == fileName)
                    {
                        retValue = file;
                        break;
                    }
                }

                return retValue;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Uses the existing Misc folder with that path if there is one; otherwise it creates the
        /// folder under parentGuid.
        /// </summary>
        private static PnPProjectFolder GetOrCreateProjectFolder(Project miscProject, string folder, string parentGuid)
        {
            try
            {
                return miscProject.FindProjectFolderByPath(folder) ?? CreateProjectFolder(miscProject, folder, parentGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Fills in the folder's relative, UNC and absolute paths from FileHelper, with the Misc
        /// part's template. A blank parent Guid becomes null before CreateFolder is called. The
        /// folder is then read back by the returned Guid, so the caller gets the stored instance
        /// rather than the one built here.
        /// </summary>
        private static PnPProjectFolder CreateProjectFolder(Project miscPart, string folder, string parentGuid)
        {
            PnPProjectFolder retValue = null;
            try
            {
                var absoluteHelper = new FileHelper(miscPart.OwnerPlantProject.ProjectFolderPath, folder);
                var templateHelper = new FileHelper(miscPart.OwnerPlantProject.ProjectFolderPath, miscPart.DwtTemplateFile);
                retValue = new PnPProjectFolder
                {
                    Name                       = GetTitle(folder),
                    RelativeFolderPath         = absoluteHelper.RelativeFileName,
                    UniversalFileName          = absoluteHelper.UNCFileName,
                    AbsoluteFolderPath         = absoluteHelper.FileName,
                    TemplateFile               = miscPart.DwtTemplateFile,
                    TemplateRelativePath       = templateHelper.RelativeFileName,
                    TemplateUniversalPath      = templateHelper.UNCFileName,
                    PromptForTemplate          = "0"
                };

                if (string.IsNullOrWhiteSpace(parentGuid))
                {
                    parentGuid = null;
                }

                var guid = miscPart.CreateFolder(parentGuid, retValue);
                retValue = miscPart.GetFolder(guid);

                return retValue;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the last path component, e.g. "C:\P\Misc\Cache" gives "Cache".
        /// </summary>
        private static string GetTitle(string path)
        {
            try
            {
                return Path.GetFileName(path);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Lists the folders between the project folder and the file, outermost first. With project
        /// folder "C:\P" and file "C:\P\a\b\x.dcf": the walk adds "C:\P\a\b", then "C:\P\a", stops
        /// at "C:\P", and reverses to ["C:\P\a", "C:\P\a\b"]. It also stops at an empty directory
        /// or at a folder whose path does not contain the project path as a substring.
        /// </summary>
        private static List<string> GetParentFolders(PlantProject project, string file)
        {
            var retValue = new List<string>();

            try
            {
                var part = file;

                while (true)
                {
                    var folder = Path.GetDirectoryName(part);
                    if (string.IsNullOrEmpty(folder) || folder == project.ProjectFolderPath || !folder.Contains(project.ProjectFolderPath))
                    {
                        break;
                    }

                    retValue.Add(folder);
                    part = folder;
                }

                retValue.Reverse();
                return retValue;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Flattens the item tree depth-first; each folder's descendants are listed before the
        /// folder itself.
        /// </summary>
        private static IEnumerable<PnPProjectItem> CollectProjectItems(IEnumerable<PnPProjectItem> items)
        {
            var allItems = new List<PnPProjectItem>();

            try
            {
                foreach (var item in items)
                {
                    if (item is PnPProjectFolder folder)
                    {
                        allItems.AddRange(CollectProjectItems(folder.Children));
                    }

                    allItems.Add(item);
                }

                return allItems;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Queues the project-open work on Idle; removing before adding keeps a single subscription
        /// when Initialize has already queued it.
        /// </summary>
        private static void PlantApplication_CurrentProjectOpenedEvent()
        {
            try
            {
                Application.Idle -= DataCacheFilesCollector_OnIdle_ProjectOpen;
                Application.Idle += DataCacheFilesCollector_OnIdle_ProjectOpen;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Forwards to HandleProjectClosed; errors are logged and rethrown.
        /// </summary>
        private static void PlantApplication_CurrentProjectClosedEvent()
        {
            try
            {
                HandleProjectClosed();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
    }
}
