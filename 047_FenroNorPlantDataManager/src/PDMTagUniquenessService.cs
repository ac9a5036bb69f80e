/*
 * Detects duplicate tag values among the plant objects of one project part. BuildMap fills a
 * per-row slot map (row → slot → bucket tag, raw tag, id, property) from tag tables, the PO and
 * NPO change caches, additional-tag columns, NPO task lists and a per-row recompute of changed
 * rows, then publishes a bucket map keyed by canonical tag. Queries read that published map
 * without locking and go through GetOrBuildMap, which builds it when absent or patches the rows
 * NotifyObjectsChanged marked dirty. For the primary slot, segments of one line and line groups
 * joined through off-page connectors count as one owner, using lazily cached line-group and
 * network lookups. Every build and cache mutation runs under _buildLock, and progress events fan
 * out to observers under _progressLock.
 */
using AssignTagPropertiesConfig = FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs;
using log4net;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Two structures are kept in step: _byRowSlot holds what each row currently claims, and _map
    /// is the inverted index that queries read. Invalidate drops both. NotifyObjectsChanged updates
    /// only the first and marks the second for patching.
    /// </summary>
    internal class PDMTagUniquenessService : ITagUniquenessService
    {
        /// <summary>
        /// Slot key for the primary Tag value. It shares each row's slot dictionary with the
        /// additional tag slots, which are keyed by their AdditionalTagFormat name.
        /// </summary>
        private const string PrimarySlotKey = "__primary__";
        /// <summary>
        /// Primary property name. IsTagUnique matches it case-insensitively, and it is the default
        /// property name of conflict entries.
        /// </summary>
        private const string PrimaryPropertyName = "Tag";

        /// <summary>
        /// Prefix of line keys built by GetLineGroupKey; TryGroupRowFromKey parses the integer
        /// after it, so "#grp:42" yields group row 42.
        /// </summary>
        private const string LineGroupKeyPrefix = "#grp:";

        // Cap on the OPC graph traversal: a malformed data model must not hang a scan.
        private const int MaxLineNetworkGroups = 512;

        /// <summary>
        /// Source of every database query, the part type and NPOxUtils.
        /// </summary>
        private readonly IProjectPart_ _projectPart;
        /// <summary>
        /// Supplies cached and live property values, the changed object ids and the PO/NPO tag
        /// cache changes that overlay the committed database values.
        /// </summary>
        private readonly IProjectPartChangesManager _changesManager;
        /// <summary>
        /// Passed through to each TagValueBuilder when a row's tag is recomputed.
        /// </summary>
        private readonly ITagPartValueProvider _tagPartValueProvider;

        /// <summary>
        /// Canonical tag key → entries holding that tag. It is volatile so the lock-free fast path
        /// sees the latest published reference. A published instance is not edited afterwards:
        /// ApplyPendingDirtyUnderLock copies the dictionary and clones the buckets it touches.
        /// </summary>
        private volatile Dictionary<string, List<Entry>> _map;
        // "<ClassName>|<PropertyName>" → AdditionalTagFormat name.  Published by
        // BuildMap only once the rebuild completes, so readers never observe a
        // half-built index.
        private volatile Dictionary<string, string> _propertyToSlot;

        // Rowid → "#grp:<groupRowid>".  Empty marker for rows that are neither a
        // line segment nor a line group.
        private Dictionary<int, string> _lineGroupKeyByRow;
        // Group rowid → canonical line-network id.  Join/Abandon connectors move
        // OPC endpoints between line groups, so same-line membership is the OPC
        // graph's connected component, not just a shared group row.
        private Dictionary<int, int> _lineNetworkByGroup;

        // Warm slot map: row id → slot → (bucket tag, raw tag, id, property name).
        // Maintained incrementally by NotifyObjectsChanged inside _buildLock.
        private Dictionary<int, Dictionary<string, (string tagValue, string rawTagValue, PlantObjectId id, string propertyName)>> _byRowSlot;
        // the published map is stale for the row snapshots in
        // _dirtyOldBuckets; the next reader rebuilds those buckets before serving.
        // This avoids per-event bucket copying in long PnP interactions.
        private readonly Dictionary<int, List<string>> _dirtyOldBuckets =
            new Dictionary<int, List<string>>();
        /// <summary>
        /// Set when NotifyObjectsChanged snapshots dirty rows against a published map. The fast
        /// path in GetOrBuildMap checks it to decide whether it must take the lock and patch.
        /// </summary>
        private volatile bool _hasPendingDirty;
        // serializes every _map/_byRowSlot (re)build against concurrent
        // GetOrBuildMap callers: a build swapping _map mid-read would
        // hand back results from two different generations.
        private readonly object _buildLock = new object();
        // progress fan-out for observers attached via RebuildWithProgress.
        private readonly object _progressLock = new object();
        /// <summary>
        /// Multicast delegate; each attached observer gets every ReportProgress call while it stays
        /// attached.
        /// </summary>
        private Action<int, int> _progressObservers;
        // last published progress event, replayed to late subscribers.
        private int _lastProgressCur;
        /// <summary>
        /// Zero means nothing has been reported since the last BuildMap reset, so
        /// AddProgressObserver has nothing to replay.
        /// </summary>
        private int _lastProgressTot;

        /// <summary>
        /// Resolved through LogHelper on every access rather than stored.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// All three dependencies are required. Nothing is built here; the first query or explicit
        /// rebuild builds the map.
        /// </summary>
        internal PDMTagUniquenessService(IProjectPart_ projectPart, IProjectPartChangesManager changesManager, ITagPartValueProvider tagPartValueProvider)
        {
            _projectPart = projectPart ?? throw new ArgumentNullException(nameof(projectPart));
            _changesManager = changesManager ?? throw new ArgumentNullException(nameof(changesManager));
            _tagPartValueProvider = tagPartValueProvider ?? throw new ArgumentNullException(nameof(tagPartValueProvider));
        }

        /// <summary>
        /// _buildLock is a Monitor and is reentrant, so NotifyObjectsChanged and
        /// RebuildWithProgress can call this while already holding it. The line-group and network
        /// caches are dropped too, so a changed line topology is re-read.
        /// </summary>
        public void Invalidate()
        {
            lock (_buildLock)
            {
                // All derived state is dropped; the next reader rebuilds it.
                _map = null;
                _propertyToSlot = null;
                _lineGroupKeyByRow = null;
                _lineNetworkByGroup = null;
                _byRowSlot = null;
                // Dirty snapshots refer to a map that no longer exists.
                _dirtyOldBuckets.Clear();
                _hasPendingDirty = false;
            }
        }

        /// <summary>
        /// Incremental path. For each valid id the row's old bucket keys are saved, its slots are
        /// dropped from the warm map and recomputed from current values. The published _map is left
        /// alone; the next reader folds the saved rows in through ApplyPendingDirtyUnderLock.
        /// </summary>
        public void NotifyObjectsChanged(IReadOnlyCollection<PlantObjectId> changedIds)
        {
            if (changedIds == null || changedIds.Count == 0) return;
            // A huge changed set makes the incremental pass slower than the
            // rebuild it would skip.
            if (changedIds.Count > 500) { Invalidate(); return; }

            lock (_buildLock)
            {
                // Nothing is cached, so there is nothing to update; the first reader builds from
                // scratch and sees the change anyway.
                if (_map == null && _byRowSlot == null) return; // nothing built yet
                // Without a warm slot map there is nothing to update per row, so all state is
                // dropped and the next reader does a full build.
                if (_byRowSlot == null)
                {
                    Invalidate();
                    return;
                }

                // Resolved once for the whole batch.
                var classList = ResolveClassList();

                foreach (PlantObjectId id in changedIds)
                {
                    // Invalid ids are ignored rather than recomputed.
                    if (!id.IsValid) continue;
                    // Every row-keyed structure here uses the int form of RowId.
                    int rid = (int)id.RowId;

                    // Snapshot the OLD bucket key set BEFORE the per-property
                    // recompute, so a committed value change re-buckets too.
                    // Only needed when a published map exists to re-bucket.
                    if (_map != null && !_dirtyOldBuckets.ContainsKey(rid))
                        _dirtyOldBuckets[rid] = CollectBucketKeysForRow(rid);
                    // Removing the whole row first means any slot the recompute does not set again
                    // is gone. For example, a primary slot whose assembled value comes back empty
                    // is not restored.
                    _byRowSlot.Remove(rid);

                    RecomputeRowIntoByRowSlot(_byRowSlot, rid, id, classList);
                }
                // With no published map there is nothing stale to patch; the next reader rebuckets
                // the whole warm map.
                if (_map != null) _hasPendingDirty = true;
            }
        }

        /// <summary>
        /// Iterator: the map is fetched on the first MoveNext, not when this is called. A key is
        /// yielded when at least one of its entries belongs to another row. A bucket holding only
        /// row 7 (in any number of slots) is skipped for selfRowId 7, while a bucket with rows 7
        /// and 9 is yielded. No line-group or completeness filtering is applied.
        /// </summary>
        public IEnumerable<string> EnumerateTagKeysExcludingSelfRow(int selfRowId)
        {
            var map = GetOrBuildMap();
            // Guards a map that is still unpublished after the build attempt.
            if (map == null)
                yield break;
            foreach (var kv in map)
            {
                bool hasOther = false;
                foreach (var e in kv.Value)
                {
                    if ((int)e.Id.RowId != selfRowId)
                    {
                        hasOther = true;
                        break;
                    }
                }
                if (hasOther)
                    yield return kv.Key;
            }
        }

        /// <summary>
        /// The observer is attached before waiting on _buildLock, so while another thread's build
        /// holds the lock its progress reaches this caller too. Then a full rebuild runs regardless
        /// of the cached state. If cancelled, the publish step in BuildMap is never reached, so
        /// every field stays null from the Invalidate call and the next reader rebuilds lazily.
        /// </summary>
        public void RebuildWithProgress(Action<int, int> onProgress, CancellationToken ct)
        {
            AddProgressObserver(onProgress);
            try
            {
                lock (_buildLock)
                {
                    // Force a clean rebuild so callers observe a complete pass
                    // rather than seeing cached results as "already done".
                    Invalidate();
                    // the full rescan aborts only on cancellation; an exception is
                    // unexpected and still propagates.
                    BuildMap(ct);
                }
            }
            finally
            {
                // Always detach the observer.
                RemoveProgressObserver(onProgress);
            }
        }

        // True when a built bucket map is published.
        internal bool IsMapBuilt => _map != null;

        /// <summary>
        /// A null observer is ignored so callers can pass no callback.
        /// </summary>
        private void AddProgressObserver(Action<int, int> obs)
        {
            if (obs == null) return;
            int cur, tot;
            lock (_progressLock)
            {
                // Delegate combine; the same delegate added twice is invoked twice.
                _progressObservers += obs;
                cur = _lastProgressCur;
                tot = _lastProgressTot;
            }
            // late subscribers get immediate feedback
            if (tot > 0)
            {
                // The replay runs outside _progressLock, like every other observer call.
                try { obs(cur, tot); }
                catch { /* observer must not break the attach path */ }
            }
        }

        /// <summary>
        /// Delegate removal takes out the last matching occurrence only.
        /// </summary>
        private void RemoveProgressObserver(Action<int, int> obs)
        {
            if (obs == null) return;
            lock (_progressLock)
            {
                _progressObservers -= obs;
            }
        }

        /// <summary>
        /// Also records the last event so AddProgressObserver can replay it to observers that
        /// attach mid-build.
        /// </summary>
        private void ReportProgress(int cur, int tot)
        {
            // Snapshot under the lock, invoke after releasing it — observers must
            // never run under _progressLock.
            Action<int, int> observers;
            lock (_progressLock)
            {
                _lastProgressCur = cur;
                _lastProgressTot = tot;
                // Delegates are immutable, so later attach or detach calls do not alter this
                // snapshot.
                observers = _progressObservers;
            }
            try
            {
                // A multicast call stops at the first observer that throws, so the observers after
                // it miss this event; the exception is logged and the build goes on.
                if (observers != null)
                    observers(cur, tot);
            }
            catch (Exception ex)
            {
                // A throwing observer must not abort the scan or be silent.
                Log.Warn("BuildMap progress fan-out: " + ex.Message);
            }
        }

        /// <summary>
        /// Unlike RebuildWithProgress, a published map is accepted as it is, including one with
        /// pending dirty rows, which the next GetOrBuildMap patches. The second check inside the
        /// lock covers a build finished by another thread while this one waited. Rebucketing from
        /// the warm map reports no progress.
        /// </summary>
        internal void EnsureBuiltWithProgress(Action<int, int> onProgress, CancellationToken ct)
        {
            // Returns without calling the observer at all.
            if (_map != null) return;
            AddProgressObserver(onProgress);
            try
            {
                lock (_buildLock)
                {
                    if (_map != null) return;
                    if (_byRowSlot != null)
                        RebucketFromWarmSlot();
                    else
                        BuildMap(ct);
                }
            }
            finally
            {
                RemoveProgressObserver(onProgress);
            }
        }

        /// <summary>
        /// Returns true for an empty value, and for a property that resolves to no configured
        /// additional tag on this object's class chain. A null or empty propertyName, or "tag" in
        /// any case, is treated as the primary Tag.
        /// </summary>
        public bool IsTagUnique(PlantObjectId objId, string tagValue, string propertyName)
        {
            if (string.IsNullOrEmpty(tagValue)) return true;

            // Only the PRIMARY Tag slot is composed with the nozzle suffix
            // (mirrors how _map records it).  Additional tag properties occupy
            // their own slot namespace and match against exact raw values.
            bool isPrimary = string.IsNullOrEmpty(propertyName)
                || string.Equals(propertyName, PrimaryPropertyName, StringComparison.OrdinalIgnoreCase);

            string lookup = tagValue;
            string querySlot;
            if (isPrimary)
            {
                querySlot = PrimarySlotKey;
                // The same nozzle composition SetPrimaryInto applies to stored primary values, so
                // a nozzle's query key and stored key line up.
                lookup = ComposeNozzle(objId, tagValue);
            }
            else
            {
                // The slot is found by walking the object's class and its base classes in the
                // property → slot index.
                if (!TryResolveAdditionalSlot(objId, propertyName, out querySlot))
                {
                    // No configured additional tag with this name — nothing to conflict with.
                    return true;
                }
            }
            // The uncomposed tagValue is passed along for debug logging only.
            return IsTagUniqueCore(objId, lookup, querySlot, isPrimary, tagValue);
        }

        /// <summary>
        /// <see cref="IsTagUnique(PlantObjectId, string, string)"/> for a caller that
        /// already knows the slot.  The primary slot composes the nozzle suffix;
        /// any other slot matches the raw value.
        /// </summary>
        internal bool IsTagUniqueBySlot(PlantObjectId selfId, string tagValue, string slot)
        {
            // Returns true for an empty value. The slot is not checked against configuration: a
            // slot this row does not occupy never matches the self-skip in IsTagUniqueCore.
            if (string.IsNullOrEmpty(tagValue)) return true;
            bool isPrimary = string.Equals(slot, PrimarySlotKey, StringComparison.Ordinal);
            // Only the primary slot key gets the nozzle composition; every other slot looks up the
            // value as given.
            string lookup = isPrimary ? ComposeNozzle(selfId, tagValue) : tagValue;
            return IsTagUniqueCore(selfId, lookup, slot, isPrimary, tagValue);
        }

        /// <summary>
        /// Decides uniqueness from the bucket of the canonical lookup key. Only the exact (row,
        /// slot) pair of the query is skipped, so the same row holding the same value in another
        /// slot counts as a competitor. The first entry that survives the self, same-line and
        /// `?`-stamp filters makes the result false.
        /// </summary>
        private bool IsTagUniqueCore(PlantObjectId objId, string lookup,
                                     string querySlot, bool isPrimary, string rawTagValue)
        {
            var map = GetOrBuildMap();
            // Stored keys and the query key both go through TagUtils.CanonicalKey, so matching
            // follows whatever that normalisation keeps. A value that normalises to empty is
            // reported unique.
            string key = TagUtils.CanonicalKey(lookup);
            if (string.IsNullOrEmpty(key)) return true;
            if (map == null || !map.TryGetValue(key, out var bucket) || bucket == null || bucket.Count == 0)
            {
                if (Log.IsDebugEnabled) Log.Debug($"[BucketDump] IsTagUnique rowId={objId.RowId} tagValue=<{rawTagValue}> lookupKey=<{key}>: no entries in bucket → unique=true");
                return true; // nothing else has this tag
            }

            // Read after GetOrBuildMap returns, so this and the line lookups below run against
            // whichever map generation was just returned.
            int targetRowId = (int)objId.RowId;
            // Primary queries treat other segments of the same line as the same owner.
            string myLineGroup = isPrimary ? GetLineGroupKey(objId) : null;

            if (Log.IsDebugEnabled)
            {
                // Built only when debug logging is on, since it walks and formats the whole
                // bucket.
                string bdump = string.Join(",", bucket.ConvertAll(e => $"rowId={e.Id.RowId}@slot={e.Slot}@rawTag=<{e.TagValue}>"));
                Log.Debug($"[BucketDump] IsTagUnique rowId={targetRowId} tagValue=<{rawTagValue}> lookupKey=<{key}> querySlot={querySlot} bucket=[{bdump}]");
            }
            foreach (var e in bucket)
            {
                // the queried slot itself
                if ((int)e.Id.RowId == targetRowId && string.Equals(e.Slot, querySlot, StringComparison.Ordinal))
                    continue;
                // another segment of the same line
                if (!string.IsNullOrEmpty(myLineGroup)
                    && string.Equals(e.Slot, PrimarySlotKey, StringComparison.Ordinal)
                    && IsSameLine(myLineGroup, GetLineGroupKey(e.Id)))
                    continue;
                // TagValue holds the raw value. A row whose cached value is `?`-stamped can sit in
                // a bucket yet never block others here; an empty raw value still counts as a
                // competitor.
                if (!string.IsNullOrEmpty(e.TagValue) && !TagUtils.IsComplete(e.TagValue))
                {
                    if (Log.IsDebugEnabled)
                        Log.Debug($"[BucketDump] IsTagUnique rowId={targetRowId}: skip ?-stamped entry rowId={e.Id.RowId}@slot={e.Slot} rawTag=<{e.TagValue}>");
                    continue;
                }
                if (Log.IsDebugEnabled)
                    Log.Debug($"[BucketDump] IsTagUnique rowId={targetRowId}: competitor rowId={e.Id.RowId}@slot={e.Slot} rawTag=<{e.TagValue}> → unique=false");
                // One surviving entry is enough.
                return false;
            }
            if (Log.IsDebugEnabled)
                Log.Debug($"[BucketDump] IsTagUnique rowId={targetRowId}: no competitors after self/segment filter → unique=true");
            return true;
        }

        // Returns every bucket member across all slots (including the caller's
        // own row) so the caller can show which tags collide and on which slot.
        // isPrimary=true appends the nozzle suffix, matching IsTagUnique's primary path.
        internal IReadOnlyList<(PlantObjectId Id, string Slot)> GetHits(
            PlantObjectId selfId, string tagValue, bool isPrimary)
        {
            // Unlike IsTagUnique, this applies no self, same-line or completeness filter. Nozzle
            // composition also needs a valid selfId, and an invalid one looks up the raw value.
            if (string.IsNullOrEmpty(tagValue))
                return Array.Empty<(PlantObjectId, string)>();
            var map = GetOrBuildMap();
            string key = TagUtils.CanonicalKey(isPrimary && selfId.IsValid
                ? ComposeNozzle(selfId, tagValue) : tagValue);
            if (string.IsNullOrEmpty(key))
                return Array.Empty<(PlantObjectId, string)>();
            if (map == null || !map.TryGetValue(key, out var bucket) || bucket == null)
                return Array.Empty<(PlantObjectId, string)>();
            // A fresh list is returned, so callers cannot alter the shared bucket.
            var result = new List<(PlantObjectId, string)>(bucket.Count);
            foreach (var e in bucket) result.Add((e.Id, e.Slot));
            return result;
        }

        /// <summary>
        /// True when any bucket holds more than one distinct (row, slot) pair
        /// after same-line segments are collapsed.
        /// </summary>
        public bool HasTagConflicts()
        {
            // Unlike IsTagUniqueCore, `?`-stamped entries are counted. For example, a bucket with
            // row 5 in the primary slot and row 5 in an additional slot gives two distinct pairs
            // and is a conflict. Two segments of the same line group collapse to one pair and are
            // not.
            foreach (var kv in GetOrBuildMap())
            {
                var bucket = kv.Value;
                var collapsed = CollapseSameGroupSegments(bucket);
                var distinct = new HashSet<string>(StringComparer.Ordinal);
                foreach (var e in collapsed)
                    distinct.Add(e.Id.RowId + "|" + e.Slot);
                if (distinct.Count > 1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// One TagConflictInfo per bucket that still holds two or more distinct (row, slot) pairs
        /// after same-line collapsing. The first entry after ordering keeps its value and supplies
        /// the conflict's property name and display name.
        /// </summary>
        public List<TagConflictInfo> GetTagConflicts()
        {
            var result = new List<TagConflictInfo>();
            foreach (var kv in GetOrBuildMap())
            {
                var bucket = kv.Value;
                var collapsed = CollapseSameGroupSegments(bucket);
                // Cheap pre-check before the dedupe; the count after dedupe is checked again
                // below.
                if (collapsed.Count <= 1)
                    continue;
                // Dedupe by (rowId, slot).
                var distinct = new HashSet<string>(StringComparer.Ordinal);
                var entries = new List<TagConflictInfo.TagConflictEntry>();
                foreach (var e in collapsed)
                {
                    var key = e.Id.RowId + "|" + e.Slot;
                    // A row can appear twice for the same slot only through duplicate bucket
                    // entries, and only the first is kept.
                    if (!distinct.Add(key))
                        continue;
                    // Entries with no property name are reported as the primary Tag.
                    var propName = e.PropertyName ?? PrimaryPropertyName;
                    entries.Add(new TagConflictInfo.TagConflictEntry(
                        e.Id,
                        e.Slot,
                        propName,
                        ResolvePropertyDisplayName(e.Id, propName),
                        e.TagValue));
                }
                // Collapsing plus dedupe can leave a single owner, which is no conflict.
                if (entries.Count <= 1)
                    continue;
                // ORDER: rows whose cached value is complete go ahead of
                // `?`-stamped rows; entries[0] keeps its value, the rest are
                // marked for a new one.
                entries = StableOrderCleanCachedFirst(entries);
                // When the kept entry carries no value, the bucket's canonical key is offered
                // instead.
                var resolvedNew = entries[0].CurrentTagValue ?? kv.Key;
                var info = new TagConflictInfo(entries, resolvedNew);
                info.PropertyName = entries[0].PropertyName;
                info.PropertyDisplayName = entries[0].PropertyDisplayName;
                // Diagnostic dump only; any failure in it is logged and the conflict is still
                // added.
                try
                {
                    // Dump the pick order with raw, cached and resolved values.
                    for (int ei = 0; ei < entries.Count; ei++)
                    {
                        var conflictEntry = entries[ei];
                        string rawAtPick;
                        // Re-reads the property through the changes manager; a read failure is
                        // logged as the value in place rather than ending the dump.
                        try { rawAtPick = _changesManager.GetObjectPropertyAsString(conflictEntry.Id, conflictEntry.PropertyName ?? PrimaryPropertyName) ?? "<null>"; }
                        catch (Exception ex) { rawAtPick = "<err:" + ex.Message + ">"; }
                        Log.Debug($"[ConflictPick] bucket='{kv.Key}' idx={ei} {(ei == 0 ? "KEEP-CLEAN" : "MARK-?")} rowId={conflictEntry.Id.RowId} slot={conflictEntry.Slot} prop={conflictEntry.PropertyName} raw='{conflictEntry.CurrentTagValue}' cached='{rawAtPick}' resolved='{info.GetNewTagValue(conflictEntry.Id)}'");
                    }
                }
                catch (Exception ext)
                {
                    Log.Warn("[ConflictPick] diagnostic failed: " + ext.Message);
                }
                result.Add(info);
            }
            return result;
        }

        /// <summary>
        /// Stable-partition bucket entries so rows with a complete cached value
        /// come before `?`-stamped rows.  Within each partition the original
        /// order is preserved.
        /// </summary>
        private List<TagConflictInfo.TagConflictEntry> StableOrderCleanCachedFirst(List<TagConflictInfo.TagConflictEntry> entries)
        {
            var clean = new List<TagConflictInfo.TagConflictEntry>(entries.Count);
            var dirty = new List<TagConflictInfo.TagConflictEntry>();
            // Each entry's current value is read through the changes manager. A read failure or
            // empty value counts as clean, and only a non-empty value that fails
            // TagUtils.IsComplete moves the entry back. For example, entries A (`?`-stamped), B
            // (complete) and C (empty) come out as B, C, A.
            foreach (var e in entries)
            {
                string cached;
                try { cached = _changesManager.GetObjectPropertyAsString(e.Id, e.PropertyName ?? PrimaryPropertyName); }
                catch { cached = null; }
                // A `?`-stamped cached value is not a valid winner: it would be
                // echoed back as the new value.
                if (!string.IsNullOrEmpty(cached) && !TagUtils.IsComplete(cached))
                    dirty.Add(e);
                else
                    clean.Add(e);
            }
            clean.AddRange(dirty);
            return clean;
        }

        /// <summary>
        /// Every query path goes through here. Under the lock there are three cases: no map but a
        /// warm slot map means rebucket only; nothing at all means a full build; a map with pending
        /// dirty rows means a copy-on-write patch. The value returned is read under the lock, after
        /// any of these.
        /// </summary>
        private Dictionary<string, List<Entry>> GetOrBuildMap()
        {
            var m = _map;
            // Most calls end here without locking; a reader that sees pending dirty rows takes the
            // lock so it never serves a map that is stale for them.
            if (m != null && !_hasPendingDirty) return m; // lock-free fast path
            lock (_buildLock)
            {
                if (_map == null)
                {
                    // Rebucket from the warm slot map when only _map was dropped.
                    if (_byRowSlot != null)
                        RebucketFromWarmSlot();
                    else
                        BuildMap();
                }
                else if (_hasPendingDirty)
                    ApplyPendingDirtyUnderLock();
                return _map;
            }
        }

        /// <summary>
        /// Resolve which configured additional tag the property belongs to by
        /// walking the object's class hierarchy and probing the
        /// (className, propName) → slotId index built by BuildMap.
        /// Returns false when the property isn't an additional tag of
        /// this object — caller then short-circuits to "unique".
        /// </summary>
        private bool TryResolveAdditionalSlot(PlantObjectId objId, string propertyName, out string slot)
        {
            slot = null;
            // A local copy so a concurrent build publishing a new index cannot change it between
            // the null check and the lookups.
            var index = _propertyToSlot;
            if (index == null)
            {
                // A full build is the only step that publishes the index; rebucketing leaves the
                // existing one in place.
                GetOrBuildMap();
                index = _propertyToSlot;
            }
            if (index == null)
            {
                return false;
            }

            string clsName;
            // An unreadable or empty class name gives false, which IsTagUnique reports as unique.
            try { clsName = _projectPart.Database.GetObjectClassName(objId); }
            catch { clsName = null; }
            if (string.IsNullOrEmpty(clsName))
                return false;

            var classDefn = _projectPart.Database.GetClassDefinition(clsName);
            // Probes from the object's own class up through its base classes, so a property
            // configured on a base class applies to derived objects and the most derived match
            // wins. For example, "Derived|Prop" is tried before "Base|Prop". The index is ordinal,
            // so the property name must match the configured spelling exactly.
            while (classDefn != null)
            {
                var key = classDefn.Name + "|" + propertyName;
                if (index.TryGetValue(key, out slot))
                    return true;
                classDefn = classDefn.BaseClass;
            }
            return false;
        }

        /// <summary>
        /// Returns the first non-empty DisplayName found walking from the object's class up through
        /// base classes, or the property name itself when none is found or the lookup throws.
        /// </summary>
        private string ResolvePropertyDisplayName(PlantObjectId objId, string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
                return propertyName;
            try
            {
                string clsName = _projectPart.Database.GetObjectClassName(objId);
                if (!string.IsNullOrEmpty(clsName))
                {
                    var classDefn = _projectPart.Database.GetClassDefinition(clsName);
                    while (classDefn != null)
                    {
                        var prop = classDefn.GetProperty(propertyName);
                        if (prop != null && !string.IsNullOrEmpty(prop.DisplayName))
                            return prop.DisplayName;
                        classDefn = classDefn.BaseClass;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"ResolvePropertyDisplayName {propertyName}: {ex.Message}");
            }
            return propertyName;
        }

        /// <summary>
        /// A default token never signals, so lazy builds from GetOrBuildMap cannot be cancelled.
        /// </summary>
        private void BuildMap()
        {
            BuildMap(default(CancellationToken));
        }

        /// <summary>
        /// Every caller holds _buildLock. Sources are layered in order, and a later write to the
        /// same (row, slot) replaces an earlier one: tag tables, PO cache, NPO cache,
        /// additional-tag columns, NPO task lists, then a recompute of changed rows. Everything
        /// goes into locals; the fields change only at the publish step, so a cancelled or failed
        /// build leaves them as they were before the call.
        /// </summary>
        private void BuildMap(CancellationToken ct)
        {
            // Reset the progress cursor at the top of every full rebuild
            // so subscribers see a fresh tick stream.
            lock (_progressLock)
            {
                // With the total back at zero, an observer attaching now gets no replay until the
                // first tick of this build.
                _lastProgressCur = 0;
                _lastProgressTot = 0;
            }

            // Built locally and swapped in at the publish step.
            var byRowSlot = new Dictionary<int, Dictionary<string, (string tagValue, string rawTagValue, PlantObjectId id, string propertyName)>>();
            // configured-property → slot map, published into the member only on
            // completion of the full rebuild.
            var propertyToSlot = new Dictionary<string, string>(StringComparer.Ordinal);
            // Null when configuration is missing or fails to load; the additional-tag passes and
            // the per-row additional recompute are then skipped.
            var classList = ResolveClassList();
            Log.Debug($"PDMTagUniquenessService.BuildMap: PartType={_projectPart?.PartType}, classList={(classList == null ? "null" : classList.Count.ToString())}");

            // Case-insensitive, so class names that differ only in case are scanned once.
            var tagClasses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                // PnId parts use the configured tag format list when it has entries; other part
                // types, and PnId without formats, walk the whole class tree for classes with a
                // tag format.
                if (_projectPart.PartType == ProjectPartType.PnId)
                {
                    var formats = PIDTagFormats.Instance?.TagFormats;
                    if (formats != null && formats.Count > 0)
                    {
                        foreach (var f in formats)
                            if (f != null && !string.IsNullOrEmpty(f.ClassName))
                                tagClasses.Add(f.ClassName);
                    }
                    else
                    {
                        // Fallback: full hierarchy walk from the root class definition.
                        var root = _projectPart.Database?.GetRootClassDefinition();
                        if (root != null)
                            CollectClassesWithPrimaryTagFormat(root, tagClasses);
                    }
                }
                else
                {
                    var root = _projectPart.Database?.GetRootClassDefinition();
                    if (root != null)
                        CollectClassesWithPrimaryTagFormat(root, tagClasses);
                }
            }
            catch (Exception ex)
            {
                // A failure leaves the class set partial or empty; pass 1 then scans fewer tables
                // while the later passes still run.
                Log.Warn("BuildMap primary class enumeration: " + ex.Message);
            }

            // Several classes can share one tag table; the set ensures each table is scanned once.
            var processedTables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var cls in tagClasses)
            {
                try
                {
                    string tableName = _projectPart.Database.GetTagTableName(cls);
                    if (!string.IsNullOrEmpty(tableName)) processedTables.Add(tableName);
                }
                catch (Exception ex)
                {
                    Log.Warn($"BuildMap tag-table resolve {cls}: {ex.Message}");
                }
            }

            // Objects are fetched up front so the progress total knows how many primary objects
            // pass 1 will tick through.
            var primaryByTable = new List<(string tableName, List<PlantObjectId> objs)>();
            int totalPrimaryObjects = 0;
            foreach (var tableName in processedTables)
            {
                try
                {
                    // A cancellation raised here is caught below like any other failure and only
                    // logged; the build stops at the first Tick that is not inside such a catch.
                    ct.ThrowIfCancellationRequested();
                    var objs = _projectPart.Database.GetObjectsOfClassType(tableName);
                    if (objs != null && objs.Count > 0)
                    {
                        primaryByTable.Add((tableName, objs));
                        totalPrimaryObjects += objs.Count;
                    }
                }
                catch (Exception ex) { Log.Warn($"BuildMap enumerate {tableName}: {ex.Message}"); }
            }
            // Collected once and used by the additional-tag pass and the recompute pass.
            var allChangedIds = new List<PlantObjectId>();
            try
            {
                var tmp = _changesManager?.GetChangedObjectIds();
                if (tmp != null)
                {
                    foreach (var ch in tmp)
                    {
                        if (ch.IsValid)
                            allChangedIds.Add(ch);
                    }
                }
            }
            catch (Exception ex) { Log.Warn($"BuildMap pre-collect changed ids: {ex.Message}"); }

            // Counted only to size the progress total; the loop skips exactly what pass 4 skips.
            int totalAdditionalClassEntries = 0;
            int totalConfiguredClasses = 0;
            if (classList != null)
            {
                foreach (var usedClass in classList)
                {
                    if (usedClass == null || string.IsNullOrEmpty(usedClass.Name)) continue;
                    totalConfiguredClasses++;
                    if (usedClass.Properties != null)
                    {
                        foreach (var up in usedClass.Properties)
                        {
                            if (up == null) continue;
                            if (string.IsNullOrEmpty(up.AdditionalTagFormat) || string.IsNullOrEmpty(up.Name))
                                continue;
                            totalAdditionalClassEntries++;
                        }
                    }
                }
            }
            // three NPO task scans (add, change, remove) per configured class.
            int npoScanWork = totalConfiguredClasses * 3;
            // changed rows plus room for rows the NPO task lists add.
            int recomputeWork = allChangedIds.Count + 16;
            // For example, 1000 primary objects, 3 additional entries, 4 configured classes and 20
            // changed ids give 1000 + 2 + 3 + 12 + 36 + 1 = 1054 units. The recompute pass can
            // tick more than its estimate, which ReportProgress calls clamp with Math.Min.
            int totalUnits = Math.Max(1, totalPrimaryObjects + 2
                + totalAdditionalClassEntries
                + npoScanWork
                + recomputeWork + 1);

            const long ProgressMinIntervalMs = 50;
            var progressClock = Stopwatch.StartNew();
            // Starting at -100 makes the first Tick report at once, since 0 − (−100) = 100 ≥ 50
            // ms.
            long lastReportMs = -100;
            int doneUnits = 0;
            int primaryRows = 0;
            // rows already taken by an earlier tag table.
            var seenPrimaryRows = new HashSet<int>();

            // Counts one unit, honours cancellation and reports at most once every 50 ms; skipped
            // reports are dropped, not queued.
            bool Tick()
            {
                ct.ThrowIfCancellationRequested();
                int cur = ++doneUnits;
                long now = progressClock.ElapsedMilliseconds;
                if (now - lastReportMs < ProgressMinIntervalMs) return true;
                lastReportMs = now;
                ReportProgress(Math.Min(cur, totalUnits), totalUnits);
                return true;
            }
            // Checks cancellation only and adds no progress unit, for loops whose length is not in
            // the total.
            bool TickCheck()
            {
                ct.ThrowIfCancellationRequested();
                return true;
            }

            // Local wrappers bind the slot-map helpers to this build's local map.
            void SetPrimary(int rowId, string rawTag, PlantObjectId id)
            {
                SetPrimaryInto(byRowSlot, rowId, rawTag, id);
            }
            void SetSlot(int rowId, string slot, string bucketTag, string rawTag,
                         PlantObjectId id, string propName)
            {
                SetSlotInto(byRowSlot, rowId, slot, bucketTag, rawTag, id, propName);
            }

            void ClearSlot(int rowId, string slot)
            {
                ClearIn(byRowSlot, rowId, slot);
            }

            // A task only affects slots for keys present in its Properties: an empty value clears
            // the slot and any other value sets it. Neither the primary nor the additional values
            // from tasks are checked with TagUtils.IsComplete here.
            void ApplyNpoTaskValues(List<NPOTransferClass> tasks, AssignTagPropertiesConfig.UsedClass usedClass)
            {
                if (tasks == null) return;
                foreach (var t in tasks)
                {
                    if (t == null) continue;
                    int rowId = (int)t.PlantObjectId.RowId;
                    if (t.Properties != null && t.Properties.TryGetValue(PrimaryPropertyName, out object tagObj))
                    {
                        string tagValue = tagObj?.ToString();
                        if (Log.IsDebugEnabled)
                            Log.Debug($"[BucketDump] NPO-XML primary scan: rowId={rowId} class={usedClass.Name} Tag=<{tagValue}>");
                        if (string.IsNullOrEmpty(tagValue))
                            ClearSlot(rowId, PrimarySlotKey);
                        else
                            SetPrimary(rowId, tagValue, t.PlantObjectId);
                    }
                    if (t.Properties == null || usedClass.Properties == null) continue;
                    foreach (var uprop in usedClass.Properties)
                    {
                        if (uprop == null) continue;
                        string addFmtName = uprop.AdditionalTagFormat;
                        string propName = uprop.Name;
                        if (string.IsNullOrEmpty(addFmtName) || string.IsNullOrEmpty(propName)) continue;
                        if (!t.Properties.TryGetValue(propName, out object val))
                            continue;
                        string v = val?.ToString();
                        if (string.IsNullOrEmpty(v))
                            ClearSlot(rowId, addFmtName);
                        else
                            SetSlot(rowId, addFmtName, v, v, t.PlantObjectId, propName);
                    }
                }
            }

            // ---- Pass 1: class enumeration per tag class ----

            foreach (var (tableName, objs) in primaryByTable)
            {
                // One column read per table gives rowid → Tag value, instead of a property read
                // per object.
                var tagValueByRowId = _projectPart.Database.GetNonEmptyColumnValuesByRowId(
                    tableName, PrimaryPropertyName);
                foreach (var id in objs)
                {
                    // Every object is ticked, including the ones skipped below, so pass 1 matches
                    // totalPrimaryObjects.
                    Tick();
                    int rowId = (int)id.RowId;
                    // The first table to list a row wins. PnPTagRegistry objects never enter the
                    // primary slot, and rows with an empty Tag get no primary slot.
                    if (seenPrimaryRows.Add(rowId)
                        && !string.Equals(id.ClassName, "PnPTagRegistry", StringComparison.OrdinalIgnoreCase)
                        && tagValueByRowId.TryGetValue(rowId, out var rawTag)
                        && !string.IsNullOrEmpty(rawTag))
                    {
                        SetPrimary(rowId, rawTag, id);
                        primaryRows++;
                    }
                }
            }
            Log.Debug($"PDMTagUniquenessService.BuildMap: primary total rows = {primaryRows} across {processedTables.Count} tag tables, {totalPrimaryObjects} objects scanned");

            // ---- Pass 2: overlay committed changes from PO cache ----

            try
            {
                // Empty or `?`-stamped cached values clear the primary slot; complete ones replace
                // it.
                var poChanges = _changesManager?.GetPOTagDataCacheChanges();
                if (poChanges != null)
                {
                    foreach (var kv in poChanges)
                    {
                        int rowId = (int)kv.Key.RowId;
                        string raw = kv.Value;
                        if (string.IsNullOrEmpty(raw) || !TagUtils.IsComplete(raw))
                        {
                            ClearSlot(rowId, PrimarySlotKey);
                            continue;
                        }
                        // The id found in pass 1 is kept when the row already has a primary slot,
                        // otherwise the cache key's id is used.
                        var target = byRowSlot.TryGetValue(rowId, out var slots)
                                  && slots.TryGetValue(PrimarySlotKey, out var committed)
                                  ? committed.id : kv.Key;
                        SetPrimary(rowId, raw, target);
                    }
                }
            }
            catch (Exception ex) { Log.Warn("BuildMap primary PO: " + ex.Message); }
            finally { Tick(); }

            // ---- Pass 3: overlay committed changes from NPO change cache (winner) ----

            try
            {
                // Runs after the PO pass, so for the same row the NPO cache value replaces it.
                var npoChanges = _changesManager?.GetNPOTagDataCacheChanges();
                if (npoChanges != null)
                {
                    foreach (var kv in npoChanges)
                    {
                        int rowId = (int)kv.Key.RowId;
                        string raw = kv.Value;
                        if (string.IsNullOrEmpty(raw) || !TagUtils.IsComplete(raw))
                        {
                            ClearSlot(rowId, PrimarySlotKey);
                            continue;
                        }
                        SetPrimary(rowId, raw, kv.Key);
                    }
                }
            }
            catch (Exception ex) { Log.Warn("BuildMap primary NPO: " + ex.Message); }
            finally { Tick(); }

            // ---- Pass 4: additional tags (per configured class + property) ----

            if (classList != null)
            {
                foreach (var usedClass in classList)
                {
                    var up = usedClass;
                    if (up == null || string.IsNullOrEmpty(up.Name) || up.Properties == null) continue;
                    foreach (var uprop in up.Properties)
                    {
                        if (uprop == null) continue;
                        string addFmtName = uprop.AdditionalTagFormat;
                        string propName = uprop.Name;
                        if (string.IsNullOrEmpty(addFmtName) || string.IsNullOrEmpty(propName)) continue;

                        // Registers the property → slot mapping that TryResolveAdditionalSlot
                        // probes; a later configuration entry with the same class and property
                        // replaces the slot.
                        propertyToSlot[up.Name + "|" + propName] = addFmtName;
                        List<(PlantObjectId, string)> values;
                        try
                        {
                            values = _projectPart.Database.GetAllNonEmptyValuesInClassColumn(
                                        up.Name, propName, true) ?? new List<(PlantObjectId, string)>();
                        }
                        catch (Exception ex)
                        {
                            Log.Warn($"additional scan {up.Name}.{propName}: {ex.Message}");
                            continue;
                        }
                        var scannedIds = new HashSet<int>();
                        int colScanPulse = 0;
                        foreach (var quv in values)
                        {
                            var qid = quv.Item1;
                            string raw = quv.Item2;
                            int qrid = (int)qid.RowId;
                            scannedIds.Add(qrid);
                            // refetch so a pending removal is not baselined as a value.
                            string storeValue = raw; // baseline committed value
                            try
                            {
                                // A non-null live value replaces the committed one; a live empty
                                // string clears the slot, while a null or a failed read keeps the
                                // committed value.
                                object live = _changesManager.GetObjectProperty(qid, propName);
                                if (live != null) storeValue = live.ToString();
                            }
                            catch { /* keep the baseline */ }
                            if (string.IsNullOrEmpty(storeValue))
                                ClearSlot(qrid, addFmtName);
                            else
                                SetSlot(qrid, addFmtName, storeValue, storeValue, qid, propName);
                            // Cancellation is checked once every 256 rows, with no progress unit
                            // added.
                            if (++colScanPulse >= 256) { colScanPulse = 0; TickCheck(); }
                        }
                        // changed rows that gained this property since the baseline.
                        var configuredClassDefn = _projectPart.Database.GetClassDefinition(up.Name);
                        try
                        {
                            foreach (var id in allChangedIds)
                            {
                                int rowId = (int)id.RowId;
                                if (scannedIds.Contains(rowId)) continue;
                                string clsName = _projectPart.Database.GetObjectClassName(id);
                                if (string.IsNullOrEmpty(clsName) || !IsInClassHierarchy(clsName, configuredClassDefn))
                                    continue;
                                string txt = _changesManager.GetObjectProperty(id, propName)?.ToString();
                                if (!string.IsNullOrEmpty(txt))
                                    SetSlot(rowId, addFmtName, txt, txt, id, propName);
                            }
                        }
                        catch (Exception ex) { Log.Warn($"changed-scan {up.Name}.{propName}: {ex.Message}"); }
                        // One tick per configured property, matching totalAdditionalClassEntries.
                        Tick();
                    }
                }
            }

            // ---- NPO task lists: added, changed and removed rows ----
            {
                try
                {
                    // Each configured class costs three ticks, for Add, Change and Remove,
                    // matching npoScanWork. A failed scan still ticks through its finally block.
                    var npoxA = _projectPart?.NPOxUtils;
                    var dbA = _projectPart?.Database?.ACPDatabase;
                    if (npoxA != null && dbA != null && classList != null)
                    {
                        // Task lists are requested for every view type.
                        DataViewObjectType viewType = DataViewObjectType.All;
                        foreach (var usedClassSnap in classList)
                        {
                            var uc = usedClassSnap;
                            if (uc == null || string.IsNullOrEmpty(uc.Name)) continue;
                            try
                            {
                                try
                                {
                                    // Add and Change tasks carry the values to apply.
                                    ApplyNpoTaskValues(npoxA.GetRelatedTaskObjectIds(NPOTaskAction.Add, dbA, uc.Name, null, null, viewType), uc);
                                }
                                catch (Exception exA) { Log.Warn($"NPO Add scan {uc.Name}: {exA.Message}"); }
                            }
                            finally { Tick(); }
                            try
                            {
                                try
                                {
                                    ApplyNpoTaskValues(npoxA.GetRelatedTaskObjectIds(NPOTaskAction.Change, dbA, uc.Name, null, null, viewType), uc);
                                }
                                catch (Exception exA) { Log.Warn($"NPO Change scan {uc.Name}: {exA.Message}"); }
                            }
                            finally { Tick(); }
                            try
                            {
                                try
                                {
                                    // A removed row loses its primary slot and every additional
                                    // slot configured for this class, whatever values earlier
                                    // passes found.
                                    var removed = npoxA.GetRelatedTaskObjectIds(NPOTaskAction.Remove, dbA, uc.Name, null, null, viewType);
                                    if (removed != null)
                                    {
                                        foreach (var t in removed)
                                        {
                                            if (t == null) continue;
                                            int rowId = (int)t.PlantObjectId.RowId;
                                            ClearSlot(rowId, PrimarySlotKey);
                                            if (uc.Properties == null) continue;
                                            foreach (var uprop in uc.Properties)
                                            {
                                                if (uprop == null) continue;
                                                string addFmtName = uprop.AdditionalTagFormat;
                                                if (!string.IsNullOrEmpty(addFmtName))
                                                    ClearSlot(rowId, addFmtName);
                                            }
                                        }
                                    }
                                }
                                catch (Exception exA) { Log.Warn($"NPO Remove scan {uc.Name}: {exA.Message}"); }
                            }
                            finally { Tick(); }
                        }
                    }
                }
                catch (Exception exA) { Log.Warn($"BuildMap NPO XML: {exA.Message}"); }
            }

            // ---- Pass 5: recompute per-row by enumerating configured classes ----

            try
            {
                // Keyed by row so each row is recomputed once; a later id for the same row
                // replaces the earlier one.
                var changedSet = new Dictionary<int, PlantObjectId>();
                foreach (var cid in allChangedIds)
                    changedSet[(int)cid.RowId] = cid;
                try
                {
                    var npox = _projectPart?.NPOxUtils;
                    void CollectNpoChangedRows(NPOTaskAction action)
                    {
                        // The parameterless overload, unlike the per-class calls above; null
                        // results are skipped.
                        var tasks = npox.GetRelatedTaskObjectIds(action);
                        if (tasks == null) return;
                        foreach (var t in tasks)
                        {
                            if (t == null) continue;
                            if (t.PlantObjectId.IsValid)
                                changedSet[(int)t.PlantObjectId.RowId] = t.PlantObjectId;
                        }
                    }
                    if (npox != null)
                    {
                        CollectNpoChangedRows(NPOTaskAction.Add);
                        CollectNpoChangedRows(NPOTaskAction.Change);
                    }
                }
                catch (Exception ex) { Log.Warn("Recompute collect NPO rows: " + ex.Message); }

                foreach (var kv in changedSet)
                {
                    // For each row, values derived from the current tag formats and cached values
                    // replace the earlier passes for every slot the recompute sets or clears.
                    Tick();
                    RecomputeRowIntoByRowSlot(byRowSlot, kv.Key, kv.Value, classList);
                }
            }
            catch (Exception ex) { Log.Warn("BuildMap recompute pass: " + ex.Message); }

            // ---- Atomic publish step ----

            ct.ThrowIfCancellationRequested();
            // The slot index and warm map are stored before PublishMapFromRowSlot assigns _map.
            _propertyToSlot = propertyToSlot;
            _byRowSlot = byRowSlot;
            // everything dirty above was just folded into the fresh build
            _dirtyOldBuckets.Clear();
            _hasPendingDirty = false;
            PublishMapFromRowSlot(byRowSlot);
            // The same conflict rule as HasTagConflicts, computed for the debug line only.
            if (Log.IsDebugEnabled)
            {
                var m = _map;
                int conflict = 0;
                foreach (var kv in m)
                {
                    var collapsed = CollapseSameGroupSegments(kv.Value);
                    var distinct = new HashSet<string>(StringComparer.Ordinal);
                    foreach (var e in collapsed)
                        distinct.Add(e.Id.RowId + "|" + e.Slot);
                    if (distinct.Count > 1)
                        conflict++;
                }
                Log.Debug($"PDMTagUniquenessService.BuildMap: byRowSlot rows={byRowSlot.Count}, map buckets={m.Count}, conflict buckets={conflict}");
            }

            // The last Tick may be throttled, so a final report at the full total follows.
            Tick();
            ReportProgress(totalUnits, totalUnits);
        }

        /// <summary>
        /// Piping parts use the P3d class list and every other part type uses the PnId list; a
        /// missing configuration or a load failure gives null.
        /// </summary>
        private List<AssignTagPropertiesConfig.UsedClass> ResolveClassList()
        {
            try
            {
                var cfg = SettingsManager.Instance.AssignTagPropertiesConfiguration;
                if (cfg != null)
                {
                    return _projectPart.PartType == ProjectPartType.Piping
                        ? cfg.P3dClasses
                        : cfg.PnIdClasses;
                }
            }
            catch (Exception ex)
            {
                Log.Warn("BuildMap config load: " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Merge one primary value into a slot map, composing the nozzle suffix
        /// into the bucket tag.
        /// </summary>
        private void SetPrimaryInto(
            Dictionary<int, Dictionary<string, (string tagValue, string rawTagValue, PlantObjectId id, string propertyName)>> byRowSlot,
            int rowId, string rawTag, PlantObjectId id)
        {
            // The bucket tag carries the nozzle composition, while the raw value is kept for
            // completeness checks and conflict display.
            string bucketTag = ComposeNozzle(id, rawTag);
            SetSlotInto(byRowSlot, rowId, PrimarySlotKey, bucketTag, rawTag, id, PrimaryPropertyName);
        }

        /// <summary>
        /// Merge one property value into a slot map.
        /// </summary>
        private void SetSlotInto(
            Dictionary<int, Dictionary<string, (string tagValue, string rawTagValue, PlantObjectId id, string propertyName)>> byRowSlot,
            int rowId, string slot, string bucketTag, string rawTag,
            PlantObjectId id, string propName)
        {
            // The last write per (row, slot) wins; slot keys compare ordinally.
            if (!byRowSlot.TryGetValue(rowId, out var slots))
            {
                slots = new Dictionary<string, (string, string, PlantObjectId, string)>(StringComparer.Ordinal);
                byRowSlot[rowId] = slots;
            }
            slots[slot] = (bucketTag, rawTag, id, propName);
        }

        private void ClearIn(
            Dictionary<int, Dictionary<string, (string tagValue, string rawTagValue, PlantObjectId id, string propertyName)>> byRowSlot,
            int rowId, string slot)
        {
            // A missing row or slot is a no-op. A row whose last slot is removed keeps an empty
            // dictionary, which publishing skips.
            if (byRowSlot.TryGetValue(rowId, out var slots))
                slots.Remove(slot);
        }

        /// <summary>
        /// Rebuilds a row's slots from its tag formats and cached values through TagValueBuilder.
        /// Primary: a complete assembled value sets the slot, a non-empty incomplete one clears it,
        /// and an empty one leaves it as it is. Additional slots are recomputed only for configured
        /// classes in whose hierarchy the object's class lies.
        /// </summary>
        private void RecomputeRowIntoByRowSlot(
            Dictionary<int, Dictionary<string, (string tagValue, string rawTagValue, PlantObjectId id, string propertyName)>> byRowSlot,
            int rid, PlantObjectId id, List<AssignTagPropertiesConfig.UsedClass> classList)
        {
            string clsName;
            try { clsName = _projectPart.Database.GetObjectClassName(id); }
            catch (Exception ex)
            {
                Log.Warn($"Recompute class name {id}: {ex.Message}");
                return;
            }
            // Without a class name or definition the row is left as it is; after
            // NotifyObjectsChanged removed it, it ends up with no slots.
            if (string.IsNullOrEmpty(clsName)) return;
            var clsDef = _projectPart.Database.GetClassDefinition(clsName);
            if (clsDef == null) return;

            // ---- Primary Tag slot ----
            try
            {
                // Classes without a primary tag format get no primary recompute.
                var tagFmt = _projectPart.Database.GetClassTagFormat(clsDef);
                if (tagFmt != null)
                {
                    string cachedTag = _changesManager.GetObjectPropertyAsString(id, PrimaryPropertyName) ?? string.Empty;
                    var tagVB = new TagValueBuilder(id, tagFmt, cachedTag,
                                                    _tagPartValueProvider, _projectPart, _changesManager, null);
                    // The assembled value is built from the tag format and the cached value passed
                    // into the builder.
                    string assembled = tagVB.GetTagValue();
                    bool assembledIsComplete = !string.IsNullOrEmpty(assembled) && TagUtils.IsComplete(assembled);
                    if (Log.IsDebugEnabled)
                        Log.Debug($"[BucketDump] Recompute primary: rowId={rid} class={clsName} cachedTag=<{cachedTag}> assembled=<{assembled}> assembledIsComplete={assembledIsComplete}");
                    if (!string.IsNullOrEmpty(assembled))
                    {
                        if (TagUtils.IsComplete(assembled))
                        {
                            // an incomplete cached tag stays the raw value.
                            string rawTag = !string.IsNullOrEmpty(cachedTag) && !TagUtils.IsComplete(cachedTag)
                                          ? cachedTag
                                          : assembled;
                            // Receiving rawTag, SetPrimaryInto builds the bucket key from it. When
                            // the cached value is `?`-stamped, the row is therefore bucketed under
                            // that composed cached value, and the entry is skipped by
                            // IsTagUniqueCore.
                            SetPrimaryInto(byRowSlot, rid, rawTag, id);
                        }
                        else
                            ClearIn(byRowSlot, rid, PrimarySlotKey);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"Recompute primary tag {id}: {ex.Message}");
            }

            // ---- Additional Tag slots ----
            if (classList == null) return;
            foreach (var usedClassSnap in classList)
            {
                var up = usedClassSnap;
                if (up == null || string.IsNullOrEmpty(up.Name) || up.Properties == null) continue;

                var configuredClassDefn = _projectPart.Database.GetClassDefinition(up.Name);
                // IsInClassHierarchy is true when the object's class is the configured class or
                // one of its derived classes.
                if (!IsInClassHierarchy(clsName, configuredClassDefn)) continue;

                foreach (var uprop in up.Properties)
                {
                    if (uprop == null) continue;
                    string addFmtName = uprop.AdditionalTagFormat;
                    string propName = uprop.Name;
                    if (string.IsNullOrEmpty(addFmtName) || string.IsNullOrEmpty(propName)) continue;

                    try
                    {
                        var tagFmtForProp = _projectPart.Database.GetTagFormatByName(addFmtName);
                        // An unknown format name leaves this slot as it is.
                        if (tagFmtForProp == null) continue;
                        string cachedPropVal = _changesManager.GetObjectPropertyAsString(id, propName) ?? string.Empty;
                        var tagVB2 = new TagValueBuilder(id, tagFmtForProp, cachedPropVal,
                                                          _tagPartValueProvider, _projectPart, _changesManager, null);
                        string assembled2 = tagVB2.GetTagValue();
                        if (string.IsNullOrEmpty(assembled2) || !TagUtils.IsComplete(assembled2))
                        {
                            // Incomplete tag: clear the slot for this row.
                            ClearIn(byRowSlot, rid, addFmtName);
                            continue;
                        }
                        string rawTag = !string.IsNullOrEmpty(cachedPropVal) && !TagUtils.IsComplete(cachedPropVal)
                                      ? cachedPropVal
                                      : assembled2;
                        // Unlike the primary slot, the bucket key is the assembled value even when
                        // the raw value is the `?`-stamped cached one, so the row sits in the
                        // assembled value's bucket but does not block others there.
                        SetSlotInto(byRowSlot, rid, addFmtName, assembled2, rawTag, id, propName);
                    }
                    catch (Exception ex)
                    {
                        Log.Warn($"Recompute {addFmtName}/{propName} on {id}: {ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// The warm slot map is already current through NotifyObjectsChanged, so rebuilding every
        /// bucket from it makes the saved dirty snapshots obsolete. The property → slot index is
        /// left untouched, and no progress events are sent.
        /// </summary>
        private void RebucketFromWarmSlot()
        {
            PublishMapFromRowSlot(_byRowSlot);
            _dirtyOldBuckets.Clear();
            _hasPendingDirty = false;
        }

        /// <summary>
        /// Canonical bucket KEYS the row currently occupies according to the
        /// warm slot map.  List (not HashSet) so the per-edit snapshot costs
        /// one small allocation.
        /// </summary>
        private List<string> CollectBucketKeysForRow(int rid)
        {
            // Keys come from the bucket tag, with its nozzle composition, exactly as
            // PublishMapFromRowSlot derives them; duplicates across slots are listed once.
            var keys = new List<string>();
            if (_byRowSlot != null
                && _byRowSlot.TryGetValue(rid, out var slots))
            {
                foreach (var kv in slots)
                {
                    string tv = kv.Value.tagValue;
                    if (string.IsNullOrEmpty(tv)) continue;
                    string k = TagUtils.CanonicalKey(tv);
                    if (!string.IsNullOrEmpty(k) && !keys.Contains(k))
                        keys.Add(k);
                }
            }
            return keys;
        }

        /// <summary>
        /// Fold pending rows into a NEW bucket map.  Only dirty rows are
        /// touched, and only the buckets those rows touch get cloned
        /// (copy-on-write); every untouched bucket list keeps its identity.
        /// _byRowSlot is already current (incremental maintenance).
        /// </summary>
        private void ApplyPendingDirtyUnderLock()
        {
            // new top-level dictionary (published maps must stay immutable —
            // cross-thread readers hold the old instance), but inner bucket
            // lists are SHARED with the old map and only cloned when a dirty
            // row needs to edit them.
            var newMap = new Dictionary<string, List<Entry>>(_map, StringComparer.Ordinal);
            // Keys whose list this pass already cloned or created, so a second edit of the same
            // bucket does not clone again.
            var owned = new HashSet<string>(StringComparer.Ordinal);
            List<Entry> Own(string key)
            {
                if (!newMap.TryGetValue(key, out var b))
                {
                    // new bucket — fresh list, no clone needed.
                    b = new List<Entry>();
                    newMap[key] = b;
                    owned.Add(key);
                    return b;
                }
                if (owned.Add(key))
                {
                    b = new List<Entry>(b);
                    newMap[key] = b;
                }
                return b;
            }

            foreach (var d in _dirtyOldBuckets)
            {
                int rid = d.Key;
                // 1) drop this row's stale entries from its OLD buckets.
                foreach (string ok in d.Value)
                {
                    // A bucket can already be gone, emptied and removed by an earlier dirty row in
                    // this loop.
                    if (!newMap.ContainsKey(ok)) continue;
                    var own = Own(ok);
                    // Removes every entry of the row in that bucket, whatever the slot; step 2
                    // re-adds all of the row's current slots.
                    own.RemoveAll(e => (int)e.Id.RowId == rid);
                    if (own.Count == 0) newMap.Remove(ok);
                }
                // 2) re-insert from the warm slot map.
                if (_byRowSlot.TryGetValue(rid, out var slots))
                {
                    foreach (var slot in slots)
                    {
                        var s = slot.Value;
                        if (string.IsNullOrEmpty(s.tagValue)) continue;
                        string nk = TagUtils.CanonicalKey(s.tagValue);
                        if (string.IsNullOrEmpty(nk)) continue;
                        Own(nk).Add(new Entry {
                            Id = s.id, Slot = slot.Key,
                            PropertyName = s.propertyName, TagValue = s.rawTagValue
                        });
                    }
                }
            }
            // Published under the lock as a fresh reference, so readers holding the previous map
            // keep seeing it unchanged.
            _map = newMap;
            _dirtyOldBuckets.Clear();
            _hasPendingDirty = false;
        }

        private void PublishMapFromRowSlot(
            Dictionary<int, Dictionary<string, (string tagValue, string rawTagValue, PlantObjectId id, string propertyName)>> byRowSlot)
        {
            // Entries are appended in the enumeration order of rows and then slots.
            // CollapseSameGroupSegments and GetTagConflicts treat earlier entries as the kept
            // ones, so that order decides which duplicate survives.
            var map = new Dictionary<string, List<Entry>>(StringComparer.Ordinal);
            foreach (var row in byRowSlot)
            {
                foreach (var slot in row.Value)
                {
                    string tv = slot.Value.tagValue;
                    if (string.IsNullOrEmpty(tv)) continue;
                    string key = TagUtils.CanonicalKey(tv);
                    if (string.IsNullOrEmpty(key)) continue;
                    if (!map.TryGetValue(key, out var bucket))
                    {
                        bucket = new List<Entry>();
                        map[key] = bucket;
                    }
                    // The entry stores the raw value; only the key uses the bucket tag.
                    bucket.Add(new Entry
                    {
                        Id = slot.Value.id,
                        Slot = slot.Key,
                        PropertyName = slot.Value.propertyName,
                        TagValue = slot.Value.rawTagValue
                    });
                }
            }
            _map = map;
        }

        /// <summary>
        /// Stable identity of the LINE that a row belongs to:
        ///   • a line segment is keyed by its owning line group,
        ///     <c>"#grp:{groupRowId}"</c>;
        ///   • a line group is keyed by its own rowid.
        /// Anything else returns an empty key, and <see cref="IsSameLine"/>
        /// then reports no shared line.
        /// </summary>
        private string GetLineGroupKey(PlantObjectId id)
        {
            // For example, a segment owned by group 42 and group 42 itself both give "#grp:42".
            // Results, including empty ones and lookup failures, are cached until Invalidate, so
            // each row is queried once. Locking here is reentrant for callers already holding
            // _buildLock.
            int rid = (int)id.RowId;
            lock (_buildLock)
            {
                if (_lineGroupKeyByRow == null) _lineGroupKeyByRow = new Dictionary<int, string>();
                if (_lineGroupKeyByRow.TryGetValue(rid, out string cached)) return cached;

                string result = string.Empty;
                try
                {
                    if (_projectPart.Database.IsLineSegment(id))
                    {
                        var owner = _projectPart.Database.GetLineGroupOwner(id);
                        if (owner.IsValid)
                            result = LineGroupKeyPrefix + owner.RowId.ToString();
                    }
                    else if (_projectPart.Database.IsLineGroup(id))
                    {
                        result = LineGroupKeyPrefix + rid.ToString();
                    }
                }
                catch (Exception ex)
                {
                    Log.Warn($"GetLineGroupKey {id}: {ex.Message}");
                }
                _lineGroupKeyByRow[rid] = result;
                return result;
            }
        }

        /// <summary>
        /// Drop PRIMARY entries that belong to the same line group, keeping the
        /// first member of the group.  Additional tag slots are never collapsed.
        /// </summary>
        private List<Entry> CollapseSameGroupSegments(List<Entry> bucket)
        {
            // Null and single-entry buckets are returned as the same instance, not copied.
            if (bucket == null || bucket.Count <= 1)
                return bucket;

            var result = new List<Entry>(bucket.Count);
            var seen = new HashSet<string>(StringComparer.Ordinal);
            foreach (var entry in bucket)
            {
                // Only primary entries with a non-empty line key are deduped; all others pass
                // through.
                if (string.Equals(entry.Slot, PrimarySlotKey, StringComparison.Ordinal))
                {
                    string lineKey = GetLineGroupKey(entry.Id);
                    if (!string.IsNullOrEmpty(lineKey))
                    {
                        string dedupKey = entry.Slot + "|" + lineKey;
                        if (!seen.Add(dedupKey))
                            continue;
                    }
                }
                result.Add(entry);
            }

            // Additionally collapse OPC line continuations: groups joined through
            // off-page connectors form one line network and share one tag.
            if (seen.Count > 1)
                return CollapseOpcContinuations(result);
            return result;
        }

        private List<Entry> CollapseOpcContinuations(List<Entry> entries)
        {
            var result = new List<Entry>(entries.Count);
            var seenNetworks = new HashSet<int>();
            foreach (var entry in entries)
            {
                // Non-primary entries, entries without a parsable group key, and the first primary
                // entry of each network are kept.
                if (!string.Equals(entry.Slot, PrimarySlotKey, StringComparison.Ordinal)
                    || !TryGroupRowFromKey(GetLineGroupKey(entry.Id), out int groupRowId)
                    || seenNetworks.Add(ResolveLineNetwork(groupRowId)))
                {
                    result.Add(entry);
                }
            }
            return result;
        }

        private bool IsSameLine(string myLineGroup, string otherGroup)
        {
            // An empty key on either side means the row is not on a line, so no exemption applies.
            if (string.IsNullOrEmpty(myLineGroup) || string.IsNullOrEmpty(otherGroup))
                return false;
            if (string.Equals(otherGroup, myLineGroup, StringComparison.Ordinal))
                return true;

            // Different groups can still be the same line when an OPC
            // connector joins them.
            return TryGroupRowFromKey(myLineGroup, out int myGroupRowId)
                && TryGroupRowFromKey(otherGroup, out int otherGroupRowId)
                && ResolveLineNetwork(myGroupRowId) == ResolveLineNetwork(otherGroupRowId);
        }

        private static bool TryGroupRowFromKey(string lineGroupKey, out int groupRowId)
        {
            groupRowId = 0;
            // For example, "#grp:42" gives true and 42, while an empty key or one without the
            // prefix gives false with 0.
            return !string.IsNullOrEmpty(lineGroupKey)
                && lineGroupKey.StartsWith(LineGroupKeyPrefix, StringComparison.Ordinal)
                && int.TryParse(lineGroupKey.Substring(LineGroupKeyPrefix.Length), out groupRowId);
        }

        /// <summary>
        /// Breadth-first walk from one group across off-page connectors; the result is cached for
        /// every member, so each network is walked once. For a complete walk all members map to the
        /// smallest row id: groups 42, 17 and 90 all map to 17. If the cap fires or the walk
        /// throws, each member maps to itself, so only identical groups compare equal.
        /// </summary>
        private int ResolveLineNetwork(int groupRowId)
        {
            lock (_buildLock)
            {
                if (_lineNetworkByGroup == null)
                    _lineNetworkByGroup = new Dictionary<int, int>();
                if (_lineNetworkByGroup.TryGetValue(groupRowId, out int cached))
                    return cached;

                var network = new HashSet<int> { groupRowId };
                bool complete = true;
                try
                {
                    var pending = new Queue<int>();
                    pending.Enqueue(groupRowId);
                    // The walk stops as soon as one expansion reports the cap exceeded.
                    while (pending.Count > 0 && complete)
                        complete = ExpandLineNetwork(pending.Dequeue(), network, pending);
                }
                catch (Exception ex)
                {
                    Log.Warn($"ResolveLineNetwork {groupRowId}: {ex.Message}");
                    complete = false;
                }

                // Prefer a stable representative when the graph is complete. If the
                // safety cap fired, fall back to self-comparison for every member.
                int representative = groupRowId;
                if (complete)
                    foreach (int member in network)
                        if (member < representative)
                            representative = member;

                foreach (int member in network)
                    _lineNetworkByGroup[member] = complete ? representative : member;
                return _lineNetworkByGroup[groupRowId];
            }
        }

        private bool ExpandLineNetwork(
            int group,
            HashSet<int> network,
            Queue<int> pending)
        {
            // Follows group → its segments → their off-page connectors → connected partner
            // connectors → segments at the partner ends, through the named relationships and
            // roles, then takes each end segment's owning group.
            foreach (int segment in RelatedRowIds(
                group,
                RelationshipRole.Second,
                "PipeLineGroupRelationship", "SignalLineGroupRelationship"))
            foreach (int connector in RelatedRowIds(
                segment, RelationshipRole.Second, "LineOffPageConnector"))
            foreach (int partner in RelatedRowIds(
                connector, RelationshipRole.Main, "ConnectorsRelationship"))
            foreach (int end in RelatedRowIds(
                partner, RelationshipRole.Second, "LineOffPageConnector"))
            {
                var partnerGroup = _projectPart.Database.GetLineGroupOwner(
                    new PlantObjectId(end, PlantObjectType.Any));
                if (partnerGroup.IsValid && network.Add((int)partnerGroup.RowId))
                {
                    // Returns false as soon as the network holds more than 512 groups, which
                    // ResolveLineNetwork treats as an incomplete walk.
                    if (network.Count > MaxLineNetworkGroups) return false;
                    pending.Enqueue((int)partnerGroup.RowId);
                }
            }
            return true;
        }

        private List<int> RelatedRowIds(
            int rowId, RelationshipRole role, params string[] relationshipNames)
        {
            // Keeps valid related rows whose relationship name is one of the given names, compared
            // exactly with case; a null relationship list gives an empty list.
            var rowIds = new List<int>();
            var relationships = _projectPart.Database.GetRelationships(
                new PlantObjectId(rowId, PlantObjectType.Any), role, false);
            if (relationships == null) return rowIds;
            foreach (var relationship in relationships)
            {
                if (relationship == null) continue;
                if (relationship.RelatedPlantObjectId.IsValid
                    && Array.IndexOf(relationshipNames, relationship.RelationshipName) >= 0)
                    rowIds.Add((int)relationship.RelatedPlantObjectId.RowId);
            }
            return rowIds;
        }

        // Nozzles are keyed with their owner's nozzle tag composition.
        private string ComposeNozzle(PlantObjectId id, string raw)
        {
            // Returns the raw value for an empty value, a non-nozzle, a nozzle without a valid
            // owner, or a failed lookup; a failure is also logged.
            if (string.IsNullOrEmpty(raw))
                return raw;

            try
            {
                if (_projectPart.Database.IsNozzle(id))
                {
                    var owner = _projectPart.Database.GetNozzleOwner(id);
                    if (owner.IsValid)
                    {
                        return TagUtils.AssembleNozzleTag(raw, owner);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"ComposeNozzle {id}: {ex.Message}");
            }
            return raw;
        }

        // Walk every class down from the given one, collecting any class whose
        // TagFormatName is set.
        private static void CollectClassesWithPrimaryTagFormat(IClassDefinition clsDef, HashSet<string> sink)
        {
            // Recursive over derived classes. An exception at one class is logged and skips the
            // rest of that class's subtree.
            if (clsDef == null) return;
            try
            {
                if (!string.IsNullOrEmpty(clsDef.TagFormatName) && !string.IsNullOrEmpty(clsDef.Name))
                    sink.Add(clsDef.Name);
                foreach (var derived in clsDef.GetDerivedClasses())
                    CollectClassesWithPrimaryTagFormat(derived, sink);
            }
            catch (Exception ex)
            {
                Log.Warn("CollectClassesWithPrimaryTagFormat at " + clsDef?.Name + ": " + ex.Message);
            }
        }

        // True when className is the configured class or one of its derived classes.
        private static bool IsInClassHierarchy(string className, IClassDefinition configuredClassDefn)
        {
            // Names compare ordinally. Each call walks the configured class's whole derived
            // subtree until a match.
            if (string.IsNullOrEmpty(className) || configuredClassDefn == null)
                return false;
            if (string.Equals(className, configuredClassDefn.Name, StringComparison.Ordinal))
                return true;

            foreach (var derivedClass in configuredClassDefn.GetDerivedClasses())
            {
                if (IsInClassHierarchy(className, derivedClass))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Value type stored in buckets. Slot is PrimarySlotKey or an AdditionalTagFormat name;
        /// TagValue is the row's raw value, not the bucket key.
        /// </summary>
        private struct Entry
        {
            public PlantObjectId Id;
            public string Slot;
            public string PropertyName;
            public string TagValue;
        }
    }
}
