/*
 * Recomputes tags in the active project part and reports what changed, and drives the tag-conflict
 * UI: palette toggles, a debounced conflict refresh and a cancellable baseline scan. The update
 * path snapshots every object's primary and additional tag slots. It then asks the tag managers to
 * recompute until two snapshots match or ten passes run, and diffs the first snapshot against the
 * last into a results dialog. Palette toggle handlers show or hide dock panels and keep each
 * button's Down state equal to its panel's visibility. Conflict refreshes go through a 250 ms
 * WinForms timer. The baseline scan shares several fields across BeginBaselineScanUI, the progress
 * reporters, EndBaselineScanUI and FinalizeBaselineScan: _baselineScanInFlight, _scanUiDismissed,
 * _deferredRefreshPending, _resolveConflictsAfterScan, _scanDiscardedChanges and _baselineScanCts.
 * As a result, a timer tick that fires during a scan is replayed after the scan ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolsCommon;
using System.Linq;
using log4net;
using FenroNor.PlantDataManager.Tags;
using FenroNor.ElriTor.Tag;
using System.Threading;
using System.Threading.Tasks;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantDataManager
{
    internal partial class MainForm : XtraFormWithHelpButton, IPalettesControler
    {
        #region Event Handlers

        //Event to handle update tags button
        private void OnUpdateTagsBtn_Click(object sender, ItemClickEventArgs e)
        {
            // The null-conditional chain covers a missing project, active part or tag manager
            // alike, returning before any cursor, flag or view is touched.
            var project = CurrentProject;
            var activePart = project?.ActivePart;
            if (activePart?.TagManager == null) return;

            var tagResults = default(UpdateTagsResult);
            // A fresh list is placed in the shared field for the duration of the update; the
            // finally block passes it to HandleObjectsDataChanged and then replaces it again.
            _modifiedPlantObjectIds = new List<PlantObjectId>();
            // Set only while the update runs and cleared in the finally block, so it never stays
            // true after an exception.
            _isUpdatingData = true;
            try
            {
                    Cursor.Current = Cursors.WaitCursor;
                    // No precomputed snapshot is passed, so UpdateTagsInActivePart takes its own
                    // "before" snapshot after refreshing tag data.
                    tagResults = UpdateTagsInActivePart();
                }
                catch (Exception ex)
                {
                    // On failure tagResults stays null, which is what suppresses the results
                    // dialog below.
                    GenericDialog.ShowError(
                        this,
                        PlantToolsResources.ErrorText,
                        ex.Message,
                        ex);
                    Log.Error(ex.Message, ex);
                }

                finally
                {
                    Cursor.Current = Cursors.Default;
                    _isUpdatingData = false;
                    // The finally block runs on success and failure alike, so views, trees, the
                    // save and remove-changes buttons, the relationships palette and the conflict
                    // refresh are refreshed either way.
                    _dataViewsContainer.HandleObjectsDataChanged(_modifiedPlantObjectIds);
                    _drawingsTreeView.Invalidate();
                    _viewTreeView.Invalidate();
                _saveToolStripBtn.Enabled = Manager.Instance.CurrentProject.HasUnsavedChanges;
                _removeUserChanges.Enabled = CurrentProject.HasCurrentUserChanges();
                UpdateRelationshipsPalette();
                // Debounced: several calls within 250 ms collapse into one palette refresh.
                ScheduleTagConflictsRefresh();

                _modifiedPlantObjectIds = new List<PlantObjectId>();
            }

            // Null only after an exception; a result with zero changes still opens the dialog and
            // shows the "no tags updated" message.
            if (tagResults != null)
            {
                // The using block disposes the modal form once ShowDialog returns.
                using (var form = new UpdateTagsResultsForm())
                {
                    form.ShowResults(tagResults);
                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Snapshots each entry's current Tag plus every configured
        /// additional tag slot value. Called before UpdateTagsInActivePart
        /// so the result grid can show "Tag + AdditionalTag1, …" together.
        /// </summary>
        private static Dictionary<PlantObjectId, Dictionary<string, string>> CaptureCurrentTagSlots(
            ProjectPartManager part)
        {
            // An empty dictionary is returned when the part or its tag manager is absent, so
            // callers never get null.
            var dict = new Dictionary<PlantObjectId, Dictionary<string, string>>();
            if (part?.TagManager == null) return dict;

            var tagManager = part.TagManager;
            var registry = tagManager.ObjectsTagRegistry;
            var db = part.Database;
            var changesMgr = part.ChangesManager;
            var atm = part.AdditionalTagManager;
            // Invalidating uniqueness and refreshing tag data first makes IdToTagDict and the slot
            // values current before they are read.
            registry.UniquenessService?.Invalidate();
            tagManager.RefreshData();

            // The object set is the registry's ids plus ids with pending PO and NPO tag-cache
            // changes; the HashSet drops ids found in more than one source.
            var objIds = new HashSet<PlantObjectId>(registry.IdToTagDict.Keys);
            if (changesMgr != null)
            {
                var pot = changesMgr.GetPOTagDataCacheChanges();
                if (pot != null) foreach (var id in pot.Keys) objIds.Add(id);
                var npot = changesMgr.GetNPOTagDataCacheChanges();
                if (npot != null) foreach (var id in npot.Keys) objIds.Add(id);
            }

            foreach (var objId in objIds)
            {
                var tf = db.GetObjectTagFormat(objId);
                // The primary slot is keyed by the object's tag format name, or by the literal
                // "Tag" when there is no format or its name is empty.
                var primaryLabel = !string.IsNullOrEmpty(tf?.Name) ? tf.Name : "Tag";
                // Keys are case-insensitive, so an additional tag named "TAG" would overwrite a
                // primary slot labelled "Tag", leaving one entry with the additional value.
                var slots = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                // Without a changes manager the primary value is recorded as an empty string
                // rather than read from elsewhere.
                slots[primaryLabel] = changesMgr?.GetObjectProperty(objId, "Tag")?.ToString() ?? string.Empty;
                if (atm != null)
                {
                    foreach (var kvp in atm.GetAdditionalTagValues(objId))
                        slots[kvp.Key] = kvp.Value.Value ?? string.Empty;
                }
                // Every object in the set gets an entry, even when all of its values are empty.
                dict[objId] = slots;
            }
            return dict;
        }

        private UpdateTagsResult UpdateTagsInActivePart(
            Dictionary<PlantObjectId, Dictionary<string, string>> precomputedOriginal = null)
        {
            var result = new UpdateTagsResult();
            var part = ActivePart;
            var tagManager = part?.TagManager;
            // With no tag manager a fresh result is returned before Message is assigned and
            // nothing is recomputed.
            if (tagManager == null) return result;

            var db = part.Database;
            var registry = tagManager.ObjectsTagRegistry;
            var atm = part.AdditionalTagManager;
            // Refresh before collecting ids so the before snapshot and the first pass start from
            // the same registry state.
            registry.UniquenessService?.Invalidate();
            tagManager.RefreshData();

            // Same id collection as CaptureCurrentTagSlots: registry ids unioned with pending PO
            // and NPO cache changes.
            var objIds = new HashSet<PlantObjectId>(registry.IdToTagDict.Keys);
            var changesMgr = part.ChangesManager;
            if (changesMgr != null)
            {
                var pot = changesMgr.GetPOTagDataCacheChanges();
                if (pot != null) foreach (var id in pot.Keys) objIds.Add(id);
                var npot = changesMgr.GetNPOTagDataCacheChanges();
                if (npot != null) foreach (var id in npot.Keys) objIds.Add(id);
            }
            // Copied to a list so every pass and every snapshot walk the objects in one fixed
            // order.
            var objList = new List<PlantObjectId>(objIds);

            // Labels are computed once and reused by all snapshots, so slot keys stay comparable
            // across passes.
            var primaryLabel = new Dictionary<PlantObjectId, string>();
            foreach (var objId in objList)
            {
                var tf = db.GetObjectTagFormat(objId);
                primaryLabel[objId] = !string.IsNullOrEmpty(tf?.Name) ? tf.Name : "Tag";
            }

            // A caller-supplied snapshot replaces the internal one; it should have the same slot
            // keys, or unchanged slots will show up as differences.
            var originalBefore = precomputedOriginal
                ?? SnapshotAllTagSlots(objList, changesMgr, primaryLabel, atm);

            // Sibling slots can change on the next iteration once the primary
            // Tag is fixed. Loop until two consecutive iterations give the
            // same snapshot, or until the cap is hit.
            const int MaxIterations = 10;
            var after = originalBefore;
            // Example: pass 1 fixes object A's Tag, pass 2 changes sibling slot AdditionalTag1 on
            // B, pass 3 equals pass 2, so the loop stops after three passes. If the cap is
            // reached, the tenth snapshot is used as is.
            for (int iter = 0; iter < MaxIterations; iter++)
            {
                foreach (var objId in objList)
                {
                    // Each object's primary tag is recomputed before its additional tags, both
                    // recorded as user changes.
                    tagManager.UpdateObjectTag(objId, ChangeSource.User);
                    atm?.RecomputeAllForObject(objId, ChangeSource.User);
                }
                // Invalidating and refreshing after each pass lets the next pass and the snapshot
                // see this pass's values.
                registry.UniquenessService?.Invalidate();
                tagManager.RefreshData();

                var current = SnapshotAllTagSlots(objList, changesMgr, primaryLabel, atm);
                // The first comparison is against originalBefore, so when nothing changes the loop
                // ends after a single pass.
                if (AreTagSnapshotsEqual(after, current)) { after = current; break; }
                after = current;
            }

            var afterTags = after;
            int updated = 0;

            // Only the original and final snapshots are diffed; a value that changes and then
            // changes back within the loop is not reported.
            foreach (var objId in objList)
            {
                // An object missing from either snapshot is treated as having no slots, so all its
                // values compare against empty strings.
                var beforeDict = originalBefore.TryGetValue(objId, out var b) ? b : new Dictionary<string, string>();
                var afterDict = afterTags.TryGetValue(objId, out var a) ? a : new Dictionary<string, string>();

                // The union of slot names reports slots that appeared or disappeared, with the
                // missing side read as an empty string.
                var allSlots = new HashSet<string>(beforeDict.Keys);
                allSlots.UnionWith(afterDict.Keys);

                string docLabel = null, drawingNumbers = null;
                foreach (var slot in allSlots)
                {
                    var origValue = beforeDict.TryGetValue(slot, out var ov) ? (ov ?? string.Empty) : string.Empty;
                    var updatedValue = afterDict.TryGetValue(slot, out var uv) ? (uv ?? string.Empty) : string.Empty;
                    // Values compare ordinally and case-sensitively, unlike slot keys; "p-101" to
                    // "P-101" counts as an update.
                    if (string.Equals(origValue, updatedValue, StringComparison.Ordinal))
                        continue;

                    // The count is per changed slot, not per object: one object with both Tag and
                    // AdditionalTag1 changed adds 2.
                    updated++;
                    // Class display name and drawing numbers are looked up once per object, and
                    // only when at least one of its slots changed.
                    if (docLabel == null)
                    {
                        docLabel = db.GetLocalizedClassDisplayName(db.GetObjectClassName(objId));
                        drawingNumbers = JoinDrawingNumbers(db, objId);
                    }
                    // The status depends only on whether the new value is complete according to
                    // TagUtils, not on what the old value was.
                    string message = TagUtils.IsComplete(updatedValue)
                        ? PlantToolsResources.Tags_StatusUpdated
                        : PlantToolsResources.Tags_StatusConflictRemains;
                    result.AddResult(objId.RowId.ToString(), drawingNumbers, docLabel, slot, origValue, updatedValue, message);
                }
            }

            // Example: three changed slots give Tags_UpdateResultMessage formatted with 3; zero
            // gives Tags_NoTagsUpdated.
            result.Message = updated > 0
                ? string.Format(PlantToolsResources.Tags_UpdateResultMessage, updated)
                : PlantToolsResources.Tags_NoTagsUpdated;

            return result;
        }

        /// <summary>
        /// Builds a per-object dictionary of every tag slot's current value.
        /// <paramref name="primaryLabel"/> gives the label of each object's
        /// Tag slot.
        /// </summary>
        private static Dictionary<PlantObjectId, Dictionary<string, string>> SnapshotAllTagSlots(
            List<PlantObjectId> objIds,
            ProjectPartChangesManager changesMgr,
            Dictionary<PlantObjectId, string> primaryLabel,
            AdditionalTagManager atm)
        {
            // Same slot layout as CaptureCurrentTagSlots, so the two produce comparable snapshots.
            var result = new Dictionary<PlantObjectId, Dictionary<string, string>>();
            foreach (var objId in objIds)
            {
                var slots = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                // primaryLabel must hold every id in objIds or the indexer throws
                // KeyNotFoundException; UpdateTagsInActivePart builds it from the same list.
                slots[primaryLabel[objId]] = changesMgr.GetObjectProperty(objId, "Tag")?.ToString() ?? string.Empty;
                if (atm != null)
                {
                    foreach (var kvp in atm.GetAdditionalTagValues(objId))
                        slots[kvp.Key] = kvp.Value.Value ?? string.Empty;
                }
                result[objId] = slots;
            }
            return result;
        }

        /// <summary>
        /// Returns true if two snapshots have the same set of objects and
        /// identical values for every slot on each. Used to terminate the
        /// promote-and-recheck loop in UpdateTagsInActivePart.
        /// </summary>
        private static bool AreTagSnapshotsEqual(
            Dictionary<PlantObjectId, Dictionary<string, string>> a,
            Dictionary<PlantObjectId, Dictionary<string, string>> b)
        {
            // Checking counts first lets a one-way scan prove equality: with equal counts and
            // every key of a found in b, the key sets match.
            if (a.Count != b.Count) return false;
            foreach (var kvp in a)
            {
                if (!b.TryGetValue(kvp.Key, out var otherSlots)) return false;
                var aSlots = kvp.Value;
                // The same count-then-lookup argument proves the slot sets of each object match.
                if (aSlots.Count != otherSlots.Count) return false;
                foreach (var slot in aSlots)
                {
                    // The lookup uses otherSlots' comparer, which is case-insensitive for
                    // snapshots built in this file.
                    if (!otherSlots.TryGetValue(slot.Key, out var v)) return false;
                    // Null and empty values count as equal here, matching how the diff treats
                    // them.
                    if (!string.Equals(slot.Value ?? string.Empty, v ?? string.Empty, StringComparison.Ordinal))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Joins all drawing numbers associated with an object.
        /// </summary>
        private static string JoinDrawingNumbers(IDatabase_ db, PlantObjectId objId)
        {
            // Covers all folders the object appears in, comma-separated.
            string drawingNumbers = null;
            // Empty entries are skipped and the rest joined with ", "; for example, entries "D-1",
            // "" and "D-2" give "D-1, D-2".
            var numbers = db.GetObjectDrawingNumbers(objId);
            if (numbers != null && numbers.Count > 0)
            {
                foreach (var c in numbers)
                {
                    if (string.IsNullOrEmpty(c)) continue;
                    drawingNumbers = string.IsNullOrEmpty(drawingNumbers) ? c : drawingNumbers + ", " + c;
                }
            }

            // Fallback: cache may not have GUID → Number; resolve via DrawingGuid + ACP.
            if (string.IsNullOrWhiteSpace(drawingNumbers))
            {
                // The fallback resolves a single drawing GUID through ACP and shows its file name
                // without extension in angle brackets, so a path ending in P-100.dwg gives
                // "<P-100>". Errors are logged and leave the result empty.
                try
                {
                    var drawingGuid = db.ACPDatabase?.GetObjectDrawingGuid(objId);
                    if (!string.IsNullOrEmpty(drawingGuid))
                    {
                        var filePath = db.ACPDatabase.GetDrawingName(drawingGuid, out _);
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            string withoutExt = System.IO.Path.GetFileNameWithoutExtension(filePath);
                            drawingNumbers = "<" + withoutExt + ">";
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Warn("[JoinDrawingNumbers] fallback failed for " + objId + ": " + ex.Message);
                }
            }

            // Never returns null; the diff rows get an empty string when nothing resolves.
            return drawingNumbers ?? string.Empty;
        }

        // Event to handle update links button

        private void OnUpdateLinksBtn_Click(object sender, ItemClickEventArgs e)
        {
            // Delegates to the menu handler so the ribbon button and menu item share one code
            // path.
            OnUpdateLinksToolStripMenuItem_Click(sender, e);
        }

        // Event to handle update calculations button
        private void OnUpdateCalculationsBtn_Click(object sender, ItemClickEventArgs e)
        {
            // Delegates to the menu handler so both entry points behave identically.
            OnUpdateCalculationsToolStripMenuItem_Click(sender, e);
        }

        //Event to handle Properties button
        private void OnTogglePropertiesPaletteBtn_Click(object sender, ItemClickEventArgs e)
        {
            // State has already been flipped by the library when this fires.
            if (_togglePropertiesPaletteBtn.Down)
            {
                // The selection may be null when there is no data views container; it is passed on
                // unchanged, unlike the relationships handler.
                var selectedIds = _dataViewsContainer?.GetSelectedObjectIds();
                ShowPropertiesPalette(selectedIds);
                // Re-reads the panel's real visibility, so the button pops back up if the palette
                // did not actually open.
                SyncToggleButtonState(_togglePropertiesPaletteBtn, _propertiesDockPanel);
                return;
            }
            
            // Hide the properties palette when button is not pressed
            if (_propertiesDockPanel != null)
                _propertiesDockPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
        }

        //Event to handle Relationships button
        private void OnToggleRelationshipsPaletteBtn_Click(object sender, ItemClickEventArgs e)
        {
            if (_toggleRelationshipsPaletteBtn.Down)
            {
                // An empty list stands in when there is no container, so ShowRelationshipsPalette
                // always receives a list.
                var selectedIds = _dataViewsContainer?.GetSelectedObjectIds() ?? new List<PlantObjectId>();
                ShowRelationshipsPalette(selectedIds, false, false);
                SyncToggleButtonState(_toggleRelationshipsPaletteBtn, _relationshipsDockPanel);
                return;
            }
            
            // Hide the relationships palette when button is not pressed
            if (_relationshipsDockPanel != null)
                _relationshipsDockPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
        }

        //Event to handle Tag Conflicts button
        private void OnToggleTagConflictsPaletteBtn_Click(object sender, ItemClickEventArgs e)
        {
            if (_toggleTagConflictsPaletteBtn.Down)
            {
                // Opens directly rather than through the debounce timer.
                ShowTagConflictsPalette(false);
                SyncToggleButtonState(_toggleTagConflictsPaletteBtn, _tagConflictsDockPanel);
                return;
            }

            if (_tagConflictsDockPanel != null)
                _tagConflictsDockPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
        }

        // Library users should watch DockPanel.VisibilityChanged rather than
        // BarButtonItem.Down — the library toggles Down before firing item-click,
        // so a button-only handler ends up inverted.
        private void SyncToggleButtonState(BarButtonItem btn, DockPanel panel)
        {
            // Down is only written when it differs from the panel state, avoiding a redundant
            // assignment.
            if (btn == null) return;
            bool open = panel != null && panel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible;
            if (btn.Down != open) btn.Down = open;
        }

        private void WireToggleButtonSync(DockPanel panel, BarButtonItem btn)
        {
            if (panel == null || btn == null) return;
            // _toggleSyncWired.Add returns false for a panel already seen, so each panel gets at
            // most one VisibilityChanged handler however often this is called.
            if (_toggleSyncWired.Add(panel))
                panel.VisibilityChanged += (s, e) => SyncToggleButtonState(btn, panel);
            // Synced immediately as well, so the button matches the panel even before any
            // visibility change.
            SyncToggleButtonState(btn, panel);
        }

        /// <summary>
        /// Restarts the debounce timer. The actual palette refresh fires once,
        /// 250 ms after the last call — collapsing batched tag mutations into a
        /// single scan. The palette toggle path calls ShowTagConflictsPalette
        /// directly and does not use this.
        /// </summary>
        private void ScheduleTagConflictsRefresh()
        {
            // The timer is created lazily on first use, and its Tick handler is attached exactly
            // once.
            if (_tagConflictsRefreshTimer == null)
            {
                _tagConflictsRefreshTimer = new System.Windows.Forms.Timer { Interval = 250 };
                _tagConflictsRefreshTimer.Tick += OnTagConflictsRefreshTimer_Tick;
            }
            // Stop then Start restarts the countdown: calls at 0, 100 and 200 ms yield one tick at
            // about 450 ms.
            _tagConflictsRefreshTimer.Stop();
            _tagConflictsRefreshTimer.Start();
        }

        private void OnTagConflictsRefreshTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so each schedule fires once instead of repeating every 250 ms.
            _tagConflictsRefreshTimer.Stop();
            // During a baseline scan the refresh is only recorded; FinalizeBaselineScan replays it
            // afterwards.
            if (_baselineScanInFlight) { _deferredRefreshPending = true; return; }
            // Failures are logged so an exception does not escape the timer tick.
            try { RefreshTagConflictsPalette(); }
            catch (Exception ex)
            {
                Log.Warn("TagConflicts live refresh failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Synchronous scan — collects the tag conflicts of the active part.
        /// </summary>
        private List<TagConflictInfo> GatherTagConflicts()
        {
            // An empty list results when there is no project or active part; only the active part
            // is scanned.
            var combined = new List<TagConflictInfo>();
            var project = Manager.Instance.CurrentProject;
            if (project == null) return combined;

            var part = project.ActivePart;
            if (part != null) AppendTagConflicts(combined, part);
            return combined;
        }

        /// <summary>
        /// Resolves a tag's affected objects to their drawing-number strings.
        /// Tries the cache's GetObjectDrawingNumbers first, then falls back
        /// to ACP GUID → Name.
        /// </summary>
        private static string ResolveDwgDisplay(IDatabase_ db, PlantObjectId id)
        {
            try
            {
                // Unlike JoinDrawingNumbers, the fallback here resolves every drawing GUID of the
                // object, not just one.
                var parts = new List<string>();
                var numbers = db.GetObjectDrawingNumbers(id);
                if (numbers != null)
                {
                    foreach (var c in numbers)
                        if (!string.IsNullOrEmpty(c)) parts.Add(c);
                }

                // The ACP lookup runs only when the cache gave no non-empty numbers.
                if (parts.Count == 0)
                {
                    var guids = db.GetObjectDrawingGuids(id);
                    var acpDb = db.ACPDatabase;
                    if (guids != null && acpDb != null)
                    {
                        foreach (var g in guids)
                        {
                            if (string.IsNullOrEmpty(g)) continue;
                            var filePath = acpDb.GetDrawingName(g, out _);
                            if (!string.IsNullOrWhiteSpace(filePath))
                                parts.Add("<" + Path.GetFileNameWithoutExtension(filePath) + ">");
                        }
                    }
                }
                // Example: GUIDs resolving to A.dwg and B.dwg give "<A>, <B>"; nothing resolved
                // gives an empty string.
                return string.Join(", ", parts);
            }
            catch (Exception ex)
            {
                // Any failure yields an empty display string instead of propagating.
                Log.Warn($"ResolveDwgDisplay {id}: {ex.Message}");
                return string.Empty;
            }
        }

        /// <summary>
        /// Appends a part's TagConflictInfo entries to the combined list.
        /// Stamps the drawing numbers and class display names on each
        /// affected object using ResolveDwgDisplay.
        /// </summary>
        private static void AppendTagConflicts(List<TagConflictInfo> sink, ProjectPartManager part)
        {
            try
            {
                if (part == null) return;
                // The null-conditional chain yields bool?; both null and false skip the part.
                var hasConflicts = part.TagManager?.ObjectsTagRegistry?.HasTagConflicts();
                if (hasConflicts != true) return;
                var partConflicts = part.TagManager.ObjectsTagRegistry.GetTagConflicts();
                if (partConflicts == null) return;

                var db = part.Database;
                if (db != null)
                {
                    foreach (var c in partConflicts)
                    {
                        foreach (var id in c.Objects)
                        {
                            // Conflict entries are annotated in place before being appended to the
                            // sink.
                            c.SetObjectDrawingNumber(id, ResolveDwgDisplay(db, id));
                            // An inner try lets one failing class lookup leave the remaining
                            // objects annotated.
                            try
                            {
                                var cn = db.GetObjectClassName(id);
                                if (!string.IsNullOrEmpty(cn))
                                    c.SetObjectClassDisplayName(id, db.GetLocalizedClassDisplayName(cn));
                            }
                            catch (Exception ex)
                            {
                                Log.Warn($"Class display name {id}: {ex.Message}");
                            }
                        }
                    }
                }
                // When the database is null, conflicts are still appended, just without drawing or
                // class annotations.
                sink.AddRange(partConflicts);
            }
            catch (Exception ex)
            {
                // AddRange runs last, so an exception before it adds nothing from this part.
                Log.Warn("AppendTagConflicts failed: " + ex.Message);
            }
        }

        // ---------- Background tag-conflict scan ----------

        /// <summary>
        /// Refresh button (and any palette-driven refresh request) is routed
        /// through the background scanner.
        /// </summary>
        private void OnTagConflictsPaletteManager_RefreshRequested(object sender, EventArgs e)
        {
            // Palette-driven refreshes never trigger conflict resolution once the scan completes.
            BeginBackgroundTagConflictScan(resolveOnComplete: false);
        }

        /// <summary>
        /// Rebuilds the uniqueness map of a part, reporting progress under
        /// the given label.
        /// </summary>
        private void RunPartScan(ProjectPartManager part, string partLabel, CancellationToken ct)
        {
            if (part == null) return;
            var registry = part.TagManager?.ObjectsTagRegistry;
            // Only PDMTagUniquenessService supports a progress-reporting rebuild; any other
            // service is just invalidated.
            if (!(registry?.UniquenessService is PDMTagUniquenessService pdmSvc))
            {
                registry?.UniquenessService?.Invalidate();
                return;
            }

            // ReportScanProgress marshals onto the UI thread, so the rebuild may call back from
            // any thread.
            pdmSvc.RebuildWithProgress((cur, tot) =>
                ReportScanProgress(cur, tot, partLabel),
                ct);
        }

        /// <summary>
        /// Kick-off the uniqueness authority map build off the UI thread.
        /// Returns immediately.
        /// </summary>
        private void BeginBackgroundUniquenessWarmup()
        {
            try
            {
                var part = Manager.Instance.CurrentProject?.ActivePart;
                var svc = part?.TagManager?.ObjectsTagRegistry?.UniquenessService
                          as PDMTagUniquenessService;
                // Nothing starts when the service is not PDMTagUniquenessService or its map is
                // already built.
                if (svc == null || svc.IsMapBuilt) return;
                // Any earlier warmup is cancelled and its source disposed, so only one warmup
                // source is held at a time.
                _mapWarmupCts?.Cancel();
                _mapWarmupCts?.Dispose();
                _mapWarmupCts = new CancellationTokenSource();
                var ct = _mapWarmupCts.Token;

                // Fire-and-forget: the task is not awaited; cancellation is swallowed and other
                // errors are logged.
                Task.Run(() =>
                {
                    try
                    {
                        svc.EnsureBuiltWithProgress((cur, tot) => { /* background, no UI */ }, ct);
                    }
                    catch (OperationCanceledException) { /* user cancelled */ }
                    catch (Exception ex)
                    {
                        Log.Warn("[UniquenessWarmup] " + ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Warn("BeginBackgroundUniquenessWarmup: " + ex.Message);
            }
        }

        private void BeginBaselineScanUI()
        {
            // While this flag is set, debounce ticks are deferred; a stale pending request from
            // earlier is cleared.
            _baselineScanInFlight = true;
            _deferredRefreshPending = false;

            var cp = Manager.Instance.TagConflictsPaletteManager;
            // Palette refresh stays disabled until FinalizeBaselineScan re-enables it.
            cp.SetRefreshEnabled(false);
            cp.ShowProgress(0, 1);

            _scanProgressLbl.Caption = "Checking tag conflicts…";
            _scanProgressLbl.Visibility = BarItemVisibility.Always;
            _scanCancelBtn.Caption = FenroNor.PlantToolResources.Resources.PlantToolsResources.Cancel;
            _scanCancelBtn.Visibility = BarItemVisibility.Always;
        }

        private void ReportScanProgress(int current, int total, string label)
        {
            // Checked on the calling thread and again inside the queued action, since the UI may
            // be dismissed between queueing and running.
            if (_scanUiDismissed || (_baselineScanCts?.IsCancellationRequested ?? false)) return;
            BeginInvokeIfRequired(new Action(() =>
            {
                if (_scanUiDismissed) return;
                try
                {
                    Manager.Instance.TagConflictsPaletteManager.ShowProgress(current, total);
                    // 100L keeps the product from overflowing int for large counts, and Min caps
                    // the result at 100. For example, 250 of 1000 gives 25, and a total of 0 gives
                    // 0.
                    var pct = total > 0 ? Math.Min(100, (int)(100L * current / total)) : 0;
                    _scanProgressLbl.Caption = string.IsNullOrEmpty(label)
                        ? $"Checking tag conflicts… {current} / {total} ({pct}%)"
                        : $"Checking tag conflicts ({label})… {current} / {total} ({pct}%)";
                }
                catch (Exception ex) { Log.Warn("ReportScanProgress: " + ex.Message); }
            }));
        }

        private void ReportScanLabel(string label)
        {
            // Same dismissal and cancellation guards as ReportScanProgress.
            if (_scanUiDismissed || (_baselineScanCts?.IsCancellationRequested ?? false)) return;
            BeginInvokeIfRequired(new Action(() =>
            {
                if (_scanUiDismissed) return;
                try
                {
                    _scanProgressLbl.Caption = "Checking tag conflicts (" + label + ")…";
                }
                catch (Exception ex) { Log.Warn("ReportScanLabel: " + ex.Message); }
            }));
        }

        private void ResetScanBar()
        {
            // Resets the palette progress bar to empty under the same guards.
            if (_scanUiDismissed || (_baselineScanCts?.IsCancellationRequested ?? false)) return;
            BeginInvokeIfRequired(new Action(() =>
            {
                if (_scanUiDismissed) return;
                try { Manager.Instance.TagConflictsPaletteManager.ShowProgress(0, 1); }
                catch (Exception ex) { Log.Warn("ResetScanBar: " + ex.Message); }
            }));
        }

        private void EndBaselineScanUI()
        {
            // Capture whether cancel was requested BEFORE the dismissed-flag
            // below suppresses any further ReportScanProgress calls.
            bool wasCancelled = _baselineScanCts?.IsCancellationRequested ?? false;
            // Resolution after the scan requires both a request and no cancellation.
            bool resolveAfter = _resolveConflictsAfterScan && !wasCancelled;
            bool discarded = _scanDiscardedChanges && !wasCancelled;
            // Cleared now, so the next scan starts without a pending resolve request.
            _resolveConflictsAfterScan = false;

            // Dismiss the scan UI immediately; any progress callbacks from the
            // still-running scan now no-op.
            if (!_scanUiDismissed)
                DismissScanUiNow();

            // A discard happened during the scan — refresh so the palette and
            // UI converge to the post-discard state.
            if (discarded)
            {
                // After a discard during the scan, reloading project data brings the palette and
                // views to the post-discard state.
                try { Manager.Instance.CurrentProject?.RefreshData(); }
                catch (Exception ex) { Log.Warn("Post-discard RefreshData: " + ex.Message); }
            }

            // Both cancel and no-resolve end here; only the non-cancelled case refreshes the
            // palette.
            if (wasCancelled || !resolveAfter)
            {
                // Cancel, or the user didn't request conflict resolution.
                // Refresh the palette so any partial results are visible;
                // skip it on plain cancel so we don't repaint a half-built
                // list during user-driven teardown.
                try
                {
                    if (!wasCancelled)
                        RefreshTagConflictsPalette();
                }
                catch (Exception ex) { Log.Warn("Refresh palette: " + ex.Message); }
                // FinalizeBaselineScan runs on every exit path, which keeps the in-flight flag
                // from sticking.
                FinalizeBaselineScan();
                return;
            }

            try
            {
                // The conflict check reads the project's PidProjectPartManager, not the active
                // part.
                bool hasConflicts = Manager.Instance.CurrentProject?
                    .PidProjectPartManager?
                    .TagManager?.ObjectsTagRegistry?
                    .HasTagConflicts() ?? false;
                // Opens the palette when conflicts exist; otherwise just refreshes it.
                if (hasConflicts)
                    ShowTagConflictsPalette(false);
                else
                    RefreshTagConflictsPalette();
            }
            catch (Exception ex) { Log.Warn("Post-scan panel update: " + ex.Message); }
            FinalizeBaselineScan();
        }

        private void FinalizeBaselineScan()
        {
            // Re-enables refresh and clears the per-scan flags so the next scan starts clean.
            try { Manager.Instance.TagConflictsPaletteManager.SetRefreshEnabled(true); }
            catch (Exception ex) { Log.Warn("SetRefreshEnabled: " + ex.Message); }
            _baselineScanInFlight = false;
            _scanUiDismissed = false;
            _scanDiscardedChanges = false;
            // Disposed and nulled; RequestScanCancellation treats a null source as "no scan
            // running".
            _baselineScanCts?.Dispose();
            _baselineScanCts = null;

            // Replays a debounce tick that arrived during the scan.
            if (_deferredRefreshPending)
            {
                _deferredRefreshPending = false;
                ScheduleTagConflictsRefresh();
            }
        }

        private void OnScanCancelBtn_Click(object sender, ItemClickEventArgs e)
        {
            // The cancel button and the palette's cancel request share one path.
            RequestScanCancellation();
        }

        private void OnTagConflictsPaletteManager_CancelRequested(object sender, EventArgs e)
        {
            RequestScanCancellation();
        }

        private void RequestScanCancellation()
        {
            try
            {
                // Ignores requests when no scan runs or cancellation was already requested, so
                // repeated clicks are harmless.
                if (_baselineScanCts == null || _baselineScanCts.IsCancellationRequested) return;
                // Cancel only signals the token; the scan keeps running until it observes it.
                _baselineScanCts.Cancel();
                Log.Info("Tag conflict scan cancellation requested by user");
                // UI dismisses immediately so the user can keep working; the
                // scan finishes in the background and EndBaselineScanUI runs
                // once it observes the cancellation.
                DismissScanUiNow();
            }
            catch (Exception ex) { Log.Warn("Scan cancel: " + ex.Message); }
        }

        #endregion
    }
}
