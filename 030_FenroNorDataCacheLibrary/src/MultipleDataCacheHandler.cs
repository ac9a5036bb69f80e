/*
 * Gives several per-user data cache databases under the project's data cache folder a single
 * DataCacheHandlerBase interface. The constructor indexes each database by the user name taken
 * from its DbName, case-insensitively. Calls that concern one user resolve that user through
 * TryGetProcessor, while project-wide calls loop over every database and merge or OR their
 * results. Deletions are recorded by MarkForDeletion and only reach the databases when
 * CommitDeletions runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;

namespace FenroNor.DataCacheLibrary
{
    public sealed class MultipleDataCacheHandler : DataCacheHandlerBase
    {
        /// <summary>
        /// Relative to the project folder; the base constructor and GetDataCacheDirectory both
        /// combine it with a project folder, so the two paths agree.
        /// </summary>
        private const string DataCacheFolder = @"ACPlantTools\PlantDataManager";
        private readonly Dictionary<string, IADBProcessor> _dbProcessors;
        /// <summary>
        /// Pending WHERE clauses per user, filled by MarkForDeletion and emptied by
        /// CommitDeletions. The keys are compared case-insensitively like _dbProcessors.
        /// </summary>
        private readonly Dictionary<string, List<string>> _deleteConditions = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        private readonly ICollaborationUtils _collaborationUtils;
        private readonly IMiscUtils _miscUtils;

        public MultipleDataCacheHandler(List<IADBProcessor> dbProcessors, IPlantProject_ plantProject,
            ICollaborationUtils collaborationUtils, IMiscUtils miscUtils)
            : base(Path.Combine(plantProject.ProjectFolder, DataCacheFolder), plantProject)
        {
            _collaborationUtils = collaborationUtils;
            _miscUtils = miscUtils;
            // Users mapped case-insensitively - "ADPsub" and "adpsub" share one cache entry
            _dbProcessors = new Dictionary<string, IADBProcessor>(StringComparer.OrdinalIgnoreCase);
            // When two databases yield the same user in any casing, the later one wins. The
            // dictionary keeps the spelling of the first key, because the indexer replaces only
            // the value.
            foreach (IADBProcessor dbProcessor in dbProcessors)
            {
                string user = ExtractUserFromDb(dbProcessor);
                if (_dbProcessors.TryGetValue(user, out var replaced))
                    Log.Warn($"[MultipleDataCacheHandler] two data caches for user <{user}>: <{replaced.DbName}> is replaced by <{dbProcessor.DbName}>");
                _dbProcessors[user] = dbProcessor;
            }
        }

        /// <summary>
        /// Looks up the data cache of a user regardless of the case of the user name and returns
        /// the user name as the data cache spells it.
        /// </summary>
        private bool TryGetProcessor(string user, out IADBProcessor dbProcessor, out string storedUser)
        {
            // Assigned first so that callers get back their own name when the lookup fails;
            // MarkForDeletion relies on this.
            storedUser = user;
            if (string.IsNullOrEmpty(user) || !_dbProcessors.TryGetValue(user, out dbProcessor))
            {
                dbProcessor = null;
                return false;
            }

            // The spelling the cache itself has this user under, whatever case that turns out to be.
            foreach (string known in _dbProcessors.Keys)
            {
                if (string.Equals(known, user, StringComparison.OrdinalIgnoreCase))
                {
                    storedUser = known;
                    break;
                }
            }
            if (!string.Equals(storedUser, user, StringComparison.Ordinal))
                Log.Info($"[MultipleDataCacheHandler] user <{user}> resolved to data cache of <{storedUser}> - the names differ in case only");
            return true;
        }

        private static string ExtractUserFromDb(IADBProcessor dbProcessor)
        {
            string file = dbProcessor.DbName;
            // Strips the directory, then the literal prefix and extension, both matched with case.
            // For example, ".../PDMDataCache_u1.dcf" gives "u1". For a SQLite database this is the
            // final result.
            string user = file.Split('\\', '/').Last().Replace("PDMDataCache_", "").Replace(".dcf", "");

            if (dbProcessor.IsSQLite())
                return user;

            string prefix = "PDMDataCache_";
            int index = file.IndexOf(prefix, StringComparison.OrdinalIgnoreCase);
            if (index < 0)
                return user;

            // For other databases, the part of DbName before the prefix, found case-insensitively,
            // is also removed. For example, "Srv:PDMDataCache_u1" first gives "Srv:u1", then dbArg
            // "Srv:" is removed, leaving "u1". Without this step the connection part would become
            // part of the user name.
            string dbArg = file.Substring(0, index);
            user = user.Replace(dbArg, "");
            return user;
        }

        public static string GetDataCacheDirectory(string projectFolder)
        {
            return Path.Combine(projectFolder, DataCacheFolder);
        }

        public static string[] GetDataCacheFiles(string dataCacheDirectory)
        {
            if (!Directory.Exists(dataCacheDirectory))
                return Array.Empty<string>();

            return Directory.GetFiles(dataCacheDirectory, "*.dcf");
        }

        public override string GetDataCacheFilesSignature()
        {
            try
            {
                // Only the array of files is used; the out value is discarded.
                string[] dcfFiles = OrphanDataCaches.Split(DbDirectory, _miscUtils, out _);
                if (dcfFiles.Length == 0)
                    return "empty";

                long maxLastWrite = 0;
                foreach (string file in dcfFiles)
                {
                    long lastWrite = File.GetLastWriteTimeUtc(file).Ticks;
                    if (lastWrite > maxLastWrite)
                        maxLastWrite = lastWrite;
                }
                // The signature is the file count plus the newest write time in UTC ticks, e.g.
                // "3|638..."; adding, removing or rewriting a file changes it.
                return $"{dcfFiles.Length}|{maxLastWrite}";
            }
            catch (Exception ex)
            {
                Log.Warn("[GetDataCacheFilesSignature] " + ex.Message);
                return null; // treat unreadable state as "unknown" → triggers refresh
            }
        }

        public override void ConvertProjectPart()
        {
            foreach (IADBProcessor dbProcessor in _dbProcessors.Values)
            {
                ConvertProjectPart(dbProcessor);
            }
        }

        public override DataCache Load()
        {
            var dataCache = new DataCache
            {
                AssociatedFileName = "",
            };

            // Cleared before any database is read, so a load never works with a mapping left over
            // from an earlier load.
            RowGuidToRowIdDict = null;

            foreach (IADBProcessor dbProcessor in _dbProcessors.Values)
            {
                // A registered database whose store does not exist contributes nothing, and no
                // error is raised.
                if (!dbProcessor.IsDBExists())
                    continue;

                // One database may hold rows for several users, so each user is loaded separately
                // and merged into the one combined cache.
                foreach (string user in GetUsers(dbProcessor))
                {
                    DataCache userDataCache = Load(dbProcessor, user);
                    dataCache.Merge(userDataCache);
                }
            }

            return dataCache;
        }

        public override DataCache Load(string user)
        {
            RowGuidToRowIdDict = null;
            // The resolved spelling replaces user, so the base Load queries with the case the
            // cache stores.
            if (!TryGetProcessor(user, out var dbProcessor, out user))
                return null;
            return Load(dbProcessor, user);
        }

        public override void Save(DataCache data, bool isReadyForImport)
        {
            Log.Debug("Starting to save:");

            if (!TryGetProcessor(data.User?.User, out var dbProcessor, out var storedUser))
            {
                Log.Error($"[Save] no data cache for user <{data.User?.User}> - known: {string.Join(", ", _dbProcessors.Keys)}");
                // An unknown or null user aborts the save; the message reports the user and how
                // many caches are known.
                throw new DataCacheException(string.Format(PlantToolsResources.DataCacheSave_NoCacheForUser, data.User?.User, _dbProcessors.Count));
            }
            Log.Debug("Saving changes for user: " + storedUser);

            Save(dbProcessor, data, isReadyForImport, storedUser);

            // In collaboration projects, saved caches are not registered with _miscUtils.
            if (_collaborationUtils.IsCollaborationProject()) return;

            if (dbProcessor.IsSQLite())
            {
                _miscUtils?.AddFile(dbProcessor.DbName);
            }
            else
            {
                // The registered path is built from the current locking user, not from data.User,
                // and only the SQLite branch uses the processor's own DbName.
                string fileName = Path.Combine(DbDirectory, "PDMDataCache_" + LockingInfo.Current.User + ".dcf");
                _miscUtils?.AddFile(fileName);
            }
        }

        public override void Close()
        {
            foreach (IADBProcessor dbProcessor in _dbProcessors.Values)
            {
                Close(dbProcessor);
            }
        }

        public override void DeleteIfEmpty()
        {
            foreach (IADBProcessor dbProcessor in _dbProcessors.Values)
            {
                try
                {
                    // Only caches without changes are removed; the rest are left as they are.
                    if (HasChanges(dbProcessor))
                        continue;

                    // Closed before DeleteDataBase so the store is no longer held open when it is
                    // deleted.
                    Close(dbProcessor);
                    string user = LockingInfo.Current.User;
                    string fileName = Path.Combine(DbDirectory, "PDMDataCache_" + user + ".dcf");

                    if (!_collaborationUtils.IsCollaborationProject())
                    {
                        _miscUtils?.RemoveFile(dbProcessor.IsSQLite() ? dbProcessor.DbName : fileName);
                    }

                    dbProcessor.DeleteDataBase();
                    // ReleaseLock deletes the lock only when it names the current process and the
                    // current user, so a lock held by someone else survives.
                    DataCacheLock.ReleaseLock(DataCacheLock.GetLockFilePath(fileName));
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                }
            }
        }

        public override bool IsReadyForImport(string username)
        {
            // An unknown user counts as not ready, and the base check is not reached.
            return TryGetProcessor(username, out var dbProcessor, out username) && IsReadyForImport(dbProcessor, username);
        }

        public override void Remove(string user, bool? readyForImport)
        {
            if (TryGetProcessor(user, out var dbProcessor, out user))
                Remove(dbProcessor, user, readyForImport);
        }

        /// <summary>
        /// The property row is removed from every database, since the handler does not know which
        /// user's cache holds it.
        /// </summary>
        public override void Remove(ProjectPart projectPart, int cacheRowId, string propName)
        {
            foreach (IADBProcessor dbProcessor in _dbProcessors.Values)
            {
                RemoveProperty(dbProcessor, projectPart, cacheRowId, propName);
            }
        }

        public override void RemoveObject(ProjectPart projectPart, int cacheRowId)
        {
            foreach (IADBProcessor dbProcessor in _dbProcessors.Values)
            {
                if (dbProcessor.IsSQLite())
                {
                    string dbPath = dbProcessor.DbName;
                    // Missing or read-only SQLite files are skipped, so deleting an object does
                    // not fail on another user's cache the process cannot write.
                    if (!File.Exists(dbPath) || new FileInfo(dbPath).IsReadOnly)
                        continue;
                }
                RemoveObject(dbProcessor, projectPart, cacheRowId);
            }
        }

        public override bool HasChanges(ProjectPart projectPart, bool readyForImport)
        {
            foreach (IADBProcessor dbProcessor in _dbProcessors.Values)
            {
                // Stops at the first database that reports changes.
                if (HasChanges(dbProcessor, projectPart, readyForImport))
                    return true;
            }

            return false;
        }

        public override bool HasChanges(string user)
        {
            return TryGetProcessor(user, out var dbProcessor, out user) && HasChanges(dbProcessor);
        }

        public override void MarkForDeletion(ProjectPart projectPart, int objId, string propName, string user)
        {
            // Apostrophes are doubled so that values fit inside single-quoted SQL literals. The
            // unescaped user, as the cache spells it, is the dictionary key.
            TryGetProcessor(user, out _, out string key);
            user = EscapeApostrophe(key);
            propName = propName?.Replace("'", "''");
            var uid = PlantProject.GetObjectGuid(objId);
            // The object GUID is preferred when the project has one; otherwise the row is matched
            // by the numeric PnPID.
            string searchCondition = string.IsNullOrEmpty(uid) ?
                $"(ProjectPart='{projectPart}' AND PnPID={objId} AND PropertyName='{propName}' AND [User]='{user}')" :
                $"(ProjectPart='{projectPart}' AND PnPGuid='{uid}' AND PropertyName='{propName}' AND [User]='{user}')";

            if (_deleteConditions.TryGetValue(key, out var list))
            {
                list.Add(searchCondition);
            }
            else
            {
                _deleteConditions[key] = new List<string> { searchCondition };
            }
        }

        public override void CommitDeletions()
        {
            if (_deleteConditions.Count == 0)
                return;

            foreach (var kvp in _deleteConditions)
            {
                string user = kvp.Key;
                var searchConditions = kvp.Value;
                if (searchConditions.Count == 0)
                    continue;

                // Conditions are taken from the end of the list in batches of at most 500 per
                // DELETE. For example, 1200 queued conditions run as 500, 500 and 200: start is
                // 700, then 200, then -300, which is clamped to 0.
                while (searchConditions.Any())
                {
                    var words = new List<string>();
                    int start = searchConditions.Count - 500;
                    for (int i = searchConditions.Count - 1; i >= Math.Max(start, 0); i--)
                    {
                        words.Add(searchConditions[i]);
                        searchConditions.RemoveAt(i);
                    }

                    string query = "DELETE FROM DataCache WHERE " + string.Join(" OR ", words);
                    // The batch has already been removed from the list, so when no processor
                    // matches it is discarded rather than retried.
                    if (TryGetProcessor(user, out var dbProcessor, out _))
                        dbProcessor.ExecuteNonQuery(query);
                }
                // Entries stay in the dictionary with empty lists; the Count check above skips
                // them on the next commit.
                searchConditions.Clear();
            }
        }

        public override string[] GetUsers()
        {
            // Returns the stored spellings, one per case-insensitive user.
            return _dbProcessors.Keys.ToArray();
        }

        public override DataTable GetUserInfo(string username)
        {
            return TryGetProcessor(username, out var dbProcessor, out username) ? GetUserInfo(dbProcessor, username) : null;
        }

        public override void RemoveObsoleteRows(ProjectPart projectPart, Func<int, bool> existsInProjectDb, Func<int, string, bool> hasProperty, string[] excludedUsers)
        {
            foreach (IADBProcessor dbProcessor in _dbProcessors.Values)
            {
                RemoveObsoleteRows(dbProcessor, projectPart, existsInProjectDb, hasProperty, excludedUsers);
            }
        }

        public override string[] GetDrawingsReadyForImport(ProjectPart projectPart)
        {
            var drawings = new List<string>();

            foreach (IADBProcessor dbProcessor in _dbProcessors.Values)
            {
                drawings.AddRange(GetDrawingsReadyForImport(dbProcessor, projectPart));
            }

            // Drawings from all databases are combined, and Distinct keeps each name once even
            // when several caches list it.
            return drawings.Distinct().ToArray();
        }

        public override string[] GetDrawings(string username)
        {
            var drawings = new List<string>();

            foreach (IADBProcessor dbProcessor in _dbProcessors.Values)
            {
                // Unlike the single-user methods, username is passed unchanged to every database
                // instead of being resolved through TryGetProcessor.
                drawings.AddRange(GetDrawings(dbProcessor, username));
            }

            return drawings.Distinct().ToArray();
        }
    }
}
