/*
 * Builds the existing-tags DataTable that the assign-tag dialog lists, and patches one row of such
 * a table after the current object changes. GetExistingTagsTable picks tag tables by mode and
 * enumerates their objects that carry a Tag. It leaves out objects with a pending NPO remove task,
 * appends NPO-added objects, works out the property columns, and fills one row per object; placed
 * objects have all their properties read in one batched call. ReorderAndFixColumns then sets the
 * leading column order and the captions. TryPatchExistingTagsRow relies on this layout: it finds
 * rows by the PnPID column and fills exactly the table's own columns. IsInClassHierarchy is used
 * by BuildEffectiveTagMap.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using FenroNor.ElriTor;
using FenroNor.PlantCommonUI.AssignTag;
using FenroNor.PlantDataManagerCommon;
using log4net;

namespace FenroNor.PlantDataManager
{
    // Existing-tags table gathering and in-place row patching.
    internal partial class PDMAssignTagDataProvider
    {
        #region Existing tags data

        /// <summary>
        /// Overload for callers that need neither progress nor cancellation; it passes a token that
        /// is never cancelled.
        /// </summary>
        public DataTable GetExistingTagsTable(int mode)
        {
            return GetExistingTagsTable(mode, null, CancellationToken.None);
        }

        /// <summary>
        /// Returns null after logging any exception. Cancelling through the token does not throw:
        /// each loop checks the token and breaks, so the caller still gets the rows built so far,
        /// with the usual column order.
        /// </summary>
        public DataTable GetExistingTagsTable(int mode, IProgress<(int current, int total)> progress, CancellationToken cancellationToken)
        {
            Log.Debug($"[ExTags] PDMAssignTagDataProvider.GetExistingTagsTable ENTRY: mode={mode} className={_className} progressNull={progress==null}");
            try
            {
                // clsDef is null for a class with no definition, and every later use of it allows
                // for that.
                IClassDefinition clsDef = _ppm.Database.GetClassDefinition(_className);
                // rootClass is the name of the direct base class when there is one, otherwise this
                // class; only mode 0 column discovery reads it. For a class whose base is
                // Equipment, mode 0 takes its columns from Equipment's definition.
                string rootClass = clsDef?.BaseClass?.Name ?? _className;

                HashSet<string> tagTablesToQuery = new HashSet<string>();
                // The mode also drives column discovery below: 0 takes one class's properties, 1
                // the intersection over the classes found, and any other value the union.
                if (mode == 0) // OnlySameClassType — just this class's tag table.
                {
                    string rootTagTable = _ppm.Database.GetTagTableName(_className);
                    // An empty tag table name leaves the set empty, so the table gets its columns
                    // but no rows, because the NPO Add scan also requires a selected tag table.
                    if (!string.IsNullOrEmpty(rootTagTable)) tagTablesToQuery.Add(rootTagTable);
                }
                else // every enlisted tag table of the whole class tree
                {
                    // Walks the whole class tree from the root. The HashSet keeps a tag table
                    // shared by several classes from being enumerated twice.
                    CollectTagTableNames(_ppm.Database.GetRootClassDefinition(), tagTablesToQuery);
                }
                Log.Debug($"[ExTags] GetExistingTagsTable mode={mode}: tagTablesToQuery=[{string.Join(",", tagTablesToQuery)}]");

                // tagObjects and objectClassNames are parallel: entry i of one belongs with entry
                // i of the other, and row i is filled from both. classesInScope is the distinct
                // class set that modes 1 and 2 build their columns from.
                List<KeyValuePair<PlantObjectId, string>> tagObjects = new List<KeyValuePair<PlantObjectId, string>>();
                List<string> objectClassNames = new List<string>();
                HashSet<string> classesInScope = new HashSet<string>();

                // NPO reconcile: rows with a pending NPO remove task must not appear in the table.
                FenroNor.ElriTor.ACP.INPOUtils npoUtils = _ppm.ChangesManager?.NPOxUtils;
                // HasTasks is read once, so the per-object HasRemoveTask lookup and the whole Add
                // scan are skipped when nothing is pending. Null NPO utilities count as no tasks.
                bool npoActive = npoUtils?.HasTasks() == true;
                int npoSkippedRemoved = 0;

                // These stopwatches add up time across every object and feed only the setup log
                // line.
                System.Diagnostics.Stopwatch swEnum = new System.Diagnostics.Stopwatch(),
                     swTagProp = new System.Diagnostics.Stopwatch(),
                     swClassName = new System.Diagnostics.Stopwatch();

                foreach (string tagTableName in tagTablesToQuery)
                {
                    // A cancel stops before the next tag table; entries already collected are
                    // kept.
                    if (cancellationToken.IsCancellationRequested) break;
                    swEnum.Start();
                    // A tag table that returns null contributes nothing.
                    List<PlantObjectId> allObjects = _ppm.Database.GetObjectsOfClassType(tagTableName);
                    swEnum.Stop();
                    if (allObjects != null)
                    {
                        foreach (PlantObjectId objId in allObjects)
                        {
                            if (cancellationToken.IsCancellationRequested) break;
                            // An object with a pending remove task is left out and only counted
                            // for the reconcile log.
                            if (npoActive && npoUtils.HasRemoveTask(objId.RowGuid)) { npoSkippedRemoved++; continue; } // NPO-removed row
                            try
                            {
                                // The Tag is read through the change manager, the same source
                                // every property cell uses below.
                                swTagProp.Start(); string tagVal = _ppm.ChangesManager.GetObjectProperty(objId, "Tag")?.ToString(); swTagProp.Stop();
                                // Objects without a Tag get no row. An exception from either read
                                // skips just that object.
                                if (string.IsNullOrEmpty(tagVal)) continue;
                                swClassName.Start(); string objectClassName = _ppm.Database.GetObjectClassName(objId); swClassName.Stop();
                                // An object whose class name can't be read is skipped too, so
                                // every collected entry has a class.
                                if (string.IsNullOrEmpty(objectClassName)) continue;
                                tagObjects.Add(new KeyValuePair<PlantObjectId, string>(objId, tagVal));
                                objectClassNames.Add(objectClassName);
                                classesInScope.Add(objectClassName);
                            }
                            catch { }
                        }
                    }
                }
                Log.Info($"[ExTags] GetExistingTagsTable mode={mode}: setup collected {tagObjects.Count} objs — enumerate {swEnum.ElapsedMilliseconds} ms, Tag {swTagProp.ElapsedMilliseconds} ms, class {swClassName.ElapsedMilliseconds} ms");

                // NPO Add scan — restricted to tag tables in 'tagTablesToQuery' so the row set matches what the mode selected.
                int npoAddedCount = 0;
                // The Add scan runs only when NPO tasks are pending and nothing has been cancelled
                // so far.
                if (npoActive && !cancellationToken.IsCancellationRequested)
                {
                    System.Collections.Generic.List<FenroNor.ElriTor.ACP.NPOTransferClass> added = null;
                    // A failing task query is logged and leaves added null, so the table is still
                    // built from the enumerated objects alone.
                    try { added = npoUtils.GetRelatedTaskObjectIds(FenroNor.ElriTor.ACP.NPOTaskAction.Add); }
                    catch (System.Exception ex) { Log.Warn("[ExTags][NPO] GetRelatedTaskObjectIds(Add) failed: " + ex.Message); }
                    if (added != null)
                    {
                        foreach (var nt in added)
                        {
                            if (cancellationToken.IsCancellationRequested) break;
                            if (nt == null) continue;
                            try
                            {
                                PlantObjectId pdmId = nt.PlantObjectId;
                                // Here the class name comes from the id itself, not from a
                                // database lookup as in the enumeration pass.
                                string objectClassName = pdmId.ClassName;
                                if (string.IsNullOrEmpty(objectClassName)) continue;
                                string classTag = _ppm.Database.GetTagTableName(objectClassName);
                                // An added object counts only when its class's tag table is one
                                // the mode selected. In mode 0, an added object of a class with a
                                // different tag table is left out.
                                if (string.IsNullOrEmpty(classTag) || !tagTablesToQuery.Contains(classTag)) continue;
                                string tagVal = _ppm.ChangesManager.GetObjectProperty(pdmId, "Tag")?.ToString();
                                if (string.IsNullOrEmpty(tagVal)) continue;
                                // NPO-added entries are appended, so their rows follow all
                                // enumerated rows.
                                tagObjects.Add(new KeyValuePair<PlantObjectId, string>(pdmId, tagVal));
                                objectClassNames.Add(objectClassName);
                                classesInScope.Add(objectClassName);
                                npoAddedCount++;
                            }
                            catch { }
                        }
                    }
                }
                if (npoActive)
                    Log.Info($"[ExTags][NPO] GetExistingTagsTable mode={mode}: NPO reconcile — added {npoAddedCount} new NPO row(s), skipped {npoSkippedRemoved} removed-NPO row(s)");

                // Column discovery: mode 0 — the base class's props (or this class's); mode 1 — intersection
                // across every in-scope class; mode 2 — union across every in-scope class.
                List<string> allPropertyNames = new List<string>();
                // Captions are keyed by property name. In modes 1 and 2 the first class that
                // defines a property supplies its caption.
                Dictionary<string, string> propertyDisplayNames = new Dictionary<string, string>();

                System.Diagnostics.Stopwatch swColumns = System.Diagnostics.Stopwatch.StartNew();
                if (mode == 0)
                {
                    // Falls back to this class's own definition when rootClass has none. Mode 0
                    // keeps definition order and does not sort.
                    IClassDefinition classDefn = _ppm.Database.GetClassDefinition(rootClass) ?? clsDef;
                    if (classDefn != null)
                    {
                        foreach (var propDef in classDefn.AllProperties)
                        {
                            // Tag, ClassName, PnID and PnP-prefixed names are left out because
                            // those columns are added separately below.
                            if (IsSystemOrPnPColumn(propDef.Name)) continue;
                            allPropertyNames.Add(propDef.Name);
                            propertyDisplayNames[propDef.Name] = propDef.DisplayName ?? propDef.Name;
                        }
                    }
                }
                else
                {
                    // intersection starts null so the first class seeds it; union grows with every
                    // class.
                    HashSet<string> intersection = null, union = new HashSet<string>();
                    foreach (string className in classesInScope)
                    {
                        IClassDefinition classDefn = _ppm.Database.GetClassDefinition(className);
                        // A class with no definition neither narrows the intersection nor widens
                        // the union.
                        if (classDefn == null) continue;
                        HashSet<string> classProps = new HashSet<string>();
                        foreach (var propDef in classDefn.AllProperties)
                        {
                            if (IsSystemOrPnPColumn(propDef.Name)) continue;
                            classProps.Add(propDef.Name);
                            union.Add(propDef.Name);
                            if (!propertyDisplayNames.ContainsKey(propDef.Name))
                                propertyDisplayNames[propDef.Name] = propDef.DisplayName ?? propDef.Name;
                        }
                        // Each class gets a new classProps set, so seeding with it and narrowing
                        // it later is safe. Classes A {X, Y} and B {Y, Z} give the intersection
                        // {Y} for mode 1 and the union {X, Y, Z} for mode 2.
                        if (intersection == null) intersection = classProps;
                        else intersection.IntersectWith(classProps);
                    }
                    // With no class in scope, mode 1 gets an empty set instead of null.
                    HashSet<string> finalSet = mode == 1 ? (intersection ?? new HashSet<string>()) : union;
                    List<string> sortedNames = new List<string>(finalSet);
                    // Modes 1 and 2 sort by caption, ignoring case, and use the internal name
                    // where no caption is known.
                    sortedNames.Sort((a, b) =>
                    {
                        string da = propertyDisplayNames.TryGetValue(a, out var x) ? x : a;
                        string db = propertyDisplayNames.TryGetValue(b, out var y) ? y : b;
                        return string.Compare(da, db, StringComparison.OrdinalIgnoreCase);
                    });
                    allPropertyNames.AddRange(sortedNames);
                }
                swColumns.Stop();
                Log.Info($"[ExTags] GetExistingTagsTable mode={mode}: column discovery {allPropertyNames.Count} props in {swColumns.ElapsedMilliseconds} ms ({classesInScope.Count} classes)");

                DataTable table = new DataTable();
                // Tag, ClassName, PnID and PnPID lead the table; ClassName and PnID take their
                // captions from resources.
                table.Columns.Add("Tag", typeof(string));
                table.Columns.Add("ClassName", typeof(string)).Caption = PlantToolResources.Resources.PlantToolsResources.ClassName;
                table.Columns.Add("PnID", typeof(string)).Caption = PlantToolResources.Resources.PlantToolsResources.DWGNumber;
                table.Columns.Add("PnPID", typeof(string));
                foreach (string propName in allPropertyNames)
                {
                    // Skipping names that already exist keeps Columns.Add from throwing on a
                    // duplicate.
                    if (!table.Columns.Contains(propName))
                        table.Columns.Add(propName, typeof(string)).Caption = propertyDisplayNames.TryGetValue(propName, out var capt) ? capt : propName;
                }
                // PnPGuid is added after the property columns. Discovery drops PnP-prefixed names,
                // so this is its only source.
                if (!table.Columns.Contains("PnPGuid")) table.Columns.Add("PnPGuid", typeof(string));

                int totalRows = tagObjects.Count, doneRows = 0;
                // Progress is reported about every 1% of rows: 250 rows give an interval of 2,
                // while 50 rows give max(1, 0) = 1 and report every row.
                int progressInterval = Math.Max(1, totalRows / 100);
                Log.Debug($"[ExTags] GetExistingTagsTable mode={mode}: about to fill {totalRows} rows ({allPropertyNames.Count} properties)");
                // An initial (0, total) report lets the caller size its progress display before
                // any row is filled.
                progress?.Report((0, totalRows));

                // Placed PO rows read every property in ONE call per row
                // (GetObjectProperties) instead of one service call per property — row order unchanged.
                var placedNames = new System.Collections.Specialized.StringCollection();
                // placedNames holds the names in allPropertyNames order, so batch[p] belongs to
                // allPropertyNames[p].
                foreach (string el in allPropertyNames) placedNames.Add(el);
                // One drawing cache serves every row, keyed by drawing guid ignoring case, so each
                // drawing's display name is resolved once per build.
                Dictionary<string, string> dwgNameCache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                System.Diagnostics.Stopwatch swFill = System.Diagnostics.Stopwatch.StartNew();
                for (int i = 0; i < tagObjects.Count; i++)
                {
                    if (cancellationToken.IsCancellationRequested) break;
                    var kvp = tagObjects[i];
                    DataRow row = table.NewRow();
                    row["Tag"] = kvp.Value;
                    // The bounds check leaves ClassName empty should the parallel lists ever
                    // differ in length.
                    row["ClassName"] = i < objectClassNames.Count ? objectClassNames[i] ?? string.Empty : string.Empty;
                    // PnPID carries the row id as text; TryPatchExistingTagsRow finds rows by it.
                    row["PnPID"] = kvp.Key.RowId.ToString();
                    row["PnID"] = ResolveDwgDisplay(kvp.Key, dwgNameCache);
                    object[] batch = null;
                    if (kvp.Key.IsPlaced)
                    {
                        // A batch that throws, or one whose length differs from the property
                        // count, is discarded and this row falls back to one read per property.
                        // That way a value never shifts into the wrong column.
                        try { batch = _ppm.ChangesManager.GetObjectProperties(kvp.Key, placedNames); } catch { batch = null; }
                        if (batch != null && batch.Length != allPropertyNames.Count) batch = null;
                    }
                    for (int p = 0; p < allPropertyNames.Count; p++)
                    {
                        try
                        {
                            // Non-placed objects always take the per-property read.
                            object val = batch != null ? batch[p] : _ppm.ChangesManager.GetObjectProperty(kvp.Key, allPropertyNames[p]);
                            // Null becomes an empty string, and a failing read blanks only its own
                            // cell.
                            row[allPropertyNames[p]] = val?.ToString() ?? string.Empty;
                        }
                        catch { row[allPropertyNames[p]] = string.Empty; }
                    }
                    // A null row guid is stored as an empty string.
                    row["PnPGuid"] = kvp.Key.RowGuid ?? string.Empty;
                    table.Rows.Add(row);
                    doneRows++;
                    // Reports at each interval multiple and always at the final row.
                    if (doneRows % progressInterval == 0 || doneRows == totalRows) progress?.Report((doneRows, totalRows));
                }
                swFill.Stop();
                Log.Info($"[ExTags] GetExistingTagsTable mode={mode}: filled {doneRows}/{totalRows} rows × {allPropertyNames.Count} props in {swFill.ElapsedMilliseconds} ms (batched placed reads)");

                // The columns are already in the wanted order; this call re-applies the captions
                // and keeps PnPGuid last.
                ReorderAndFixColumns(table);
                Log.Debug($"[ExTags] GetExistingTagsTable mode={mode}: returning {table.Rows.Count} rows (cancelled={cancellationToken.IsCancellationRequested})");
                return table;
            }
            catch (OperationCanceledException) { return null; } // caller restores the dialog's prior state
            catch (Exception ex)
            {
                // Any failure other than cancellation is logged and null is returned, so the
                // caller gets no table from a thrown build.
                Log.Error($"GetExistingTagsTable({mode}): {ex.Message}", ex);
                return null;
            }
        }

        /// <summary>
        /// System/PnP bookkeeping columns are excluded from column discovery in all three modes.
        /// </summary>
        private static bool IsSystemOrPnPColumn(string name)
        {
            // Null or empty names count as excluded, so they never become columns.
            if (string.IsNullOrEmpty(name)) return true;
            if (string.Equals(name, "Tag", StringComparison.OrdinalIgnoreCase)) return true;
            if (string.Equals(name, "ClassName", StringComparison.OrdinalIgnoreCase)) return true;
            if (string.Equals(name, "PnID", StringComparison.OrdinalIgnoreCase)) return true;
            // The prefix test catches PnPID, PnPGuid and any other PnP-prefixed property,
            // regardless of case.
            if (name.StartsWith("PnP", StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        /// <summary>
        /// Fixes up column captions and puts the fixed columns (Tag/ClassName/PnID/PnPID) first,
        /// with PnPGuid last.
        /// </summary>
        private static void ReorderAndFixColumns(DataTable table)
        {
            if (table == null) return;
            // Tag, PnPID and PnPGuid get their own column names as captions; ClassName and PnID
            // get resource captions below.
            Dictionary<string, string> fixedCaptions = new Dictionary<string, string> { { "Tag", "Tag" }, { "PnPID", "PnPID" }, { "PnPGuid", "PnPGuid" } };
            foreach (var caption in fixedCaptions)
            {
                if (table.Columns.Contains(caption.Key)) table.Columns[caption.Key].Caption = caption.Value;
            }
            if (table.Columns.Contains("ClassName")) table.Columns["ClassName"].Caption = PlantToolResources.Resources.PlantToolsResources.ClassName;
            if (table.Columns.Contains("PnID")) table.Columns["PnID"].Caption = PlantToolResources.Resources.PlantToolsResources.DWGNumber;
            // pos advances only for columns that are present, so an absent leading column leaves
            // no gap.
            int pos = 0;
            foreach (string colName in new[] { "Tag", "ClassName", "PnID", "PnPID" })
            {
                if (table.Columns.Contains(colName)) table.Columns[colName].SetOrdinal(pos++);
            }
            // Moving PnPGuid to Count - 1 shifts the columns after its old position one place
            // left; the four leading columns stay where they are.
            if (table.Columns.Contains("PnPGuid")) table.Columns["PnPGuid"].SetOrdinal(table.Columns.Count - 1);
        }

        /// <summary>
        /// True when className is rootDefn's class or derives from it. The walk goes from className
        /// up through BaseClass and compares names ordinally. With C : B : A and rootDefn B, C and
        /// B give true and A gives false. A null root or an empty name gives false.
        /// </summary>
        private bool IsInClassHierarchy(string className, IClassDefinition rootDefn)
        {
            if (rootDefn == null || string.IsNullOrEmpty(className)) return false;
            IClassDefinition current = _ppm.Database.GetClassDefinition(className);
            while (current != null)
            {
                if (string.Equals(current.Name, rootDefn.Name, StringComparison.Ordinal)) return true;
                current = current.BaseClass;
            }
            return false;
        }

        /// <summary>
        /// Depth-first over the class tree, adding the tag table of each class whose tag column is
        /// enlisted. If the check on one class throws, that class is ignored and its derived
        /// classes are still visited.
        /// </summary>
        private void CollectTagTableNames(IClassDefinition clsDef, HashSet<string> result)
        {
            if (clsDef == null) return;
            try
            {
                if (_ppm.Database.IsClassTagColumnEnlisted(clsDef.Name))
                {
                    string tagTable = _ppm.Database.GetTagTableName(clsDef.Name);
                    if (!string.IsNullOrEmpty(tagTable)) result.Add(tagTable);
                }
            }
            catch { }
            if (clsDef.HasDerivedClasses)
            {
                foreach (IClassDefinition derived in clsDef.GetDerivedClasses())
                    CollectTagTableNames(derived, result);
            }
        }

        /// <summary>
        /// In-place row patch of the existing-tags DataTable for the single affected object.
        /// Reads Tag/class/PnID/every property column fresh (placed objects in one batched call), then
        /// replaces the existing row in-place, adds it, or drops it when the object no longer carries a Tag.
        /// </summary>
        public bool TryPatchExistingTagsRow(System.Data.DataTable table)
        {
            try
            {
                // A null table or no part manager returns false and leaves the table untouched.
                if (table == null || _ppm == null) return false;
                if (!table.Columns.Contains("PnPID")) return false; // CRUD table has no PnPID column
                PlantObjectId objectId = _objectId;
                // A row id of zero or less is refused before any lookup.
                if (objectId.RowId <= 0) return false;
                string pnpId = objectId.RowId.ToString();

                DataRow targetRow = null;
                // Linear scan; only the first row whose PnPID matches ordinally is patched.
                foreach (DataRow r in table.Rows)
                {
                    if (string.Equals(r["PnPID"]?.ToString(), pnpId, StringComparison.Ordinal)) { targetRow = r; break; }
                }

                string tag = null;
                // A failing Tag read is treated like an empty Tag.
                try { tag = _ppm.ChangesManager.GetObjectProperty(_objectId, "Tag")?.ToString(); } catch { }
                // Removing the row, or having no row to remove, still counts as success, since the
                // table now matches the object.
                if (string.IsNullOrEmpty(tag))
                {
                    if (targetRow != null) table.Rows.Remove(targetRow); // object no longer carries the Tag this table is keyed on
                    return true;
                }

                List<string> propNames = new List<string>();
                // The property names come from the table's own columns, so the patch fills exactly
                // the columns the table was built with, whichever mode built it.
                foreach (System.Data.DataColumn col in table.Columns)
                {
                    string cn = col.ColumnName;
                    if (string.Equals(cn, "Tag", StringComparison.OrdinalIgnoreCase)) continue;
                    if (string.Equals(cn, "ClassName", StringComparison.OrdinalIgnoreCase)) continue;
                    if (string.Equals(cn, "PnID", StringComparison.OrdinalIgnoreCase)) continue;
                    if (string.Equals(cn, "PnPID", StringComparison.OrdinalIgnoreCase)) continue;
                    if (string.Equals(cn, "PnPGuid", StringComparison.OrdinalIgnoreCase)) continue;
                    propNames.Add(cn);
                }
                var patchNames = new System.Collections.Specialized.StringCollection();
                foreach (string pn in propNames) patchNames.Add(pn);

                // A matched row is updated in place and keeps its position; otherwise a new row is
                // filled and added at the end.
                System.Data.DataRow row = targetRow ?? table.NewRow();
                row["Tag"] = tag;
                string cls = null;
                // A failing class lookup writes an empty ClassName.
                try { cls = _ppm.Database.GetObjectClassName(_objectId); } catch { }
                if (table.Columns.Contains("ClassName")) row["ClassName"] = cls ?? string.Empty;
                if (table.Columns.Contains("PnID"))
                    row["PnID"] = ResolveDwgDisplay(_objectId, new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
                row["PnPID"] = pnpId;
                // Batched placed read (same single-call contract as the row fill).
                object[] patchBatch = null;
                if (_objectId.IsPlaced)
                {
                    try { patchBatch = _ppm.ChangesManager.GetObjectProperties(_objectId, patchNames); }
                    catch { patchBatch = null; }
                    // As in the full build, a batch of the wrong length is dropped and each
                    // property is read on its own.
                    if (patchBatch != null && patchBatch.Length != propNames.Count) patchBatch = null;
                }
                for (int i = 0; i < propNames.Count; i++)
                {
                    try
                    {
                        object val = patchBatch != null ? patchBatch[i] : _ppm.ChangesManager.GetObjectProperty(_objectId, propNames[i]);
                        row[propNames[i]] = val?.ToString() ?? string.Empty;
                    }
                    catch { row[propNames[i]] = string.Empty; }
                }
                if (table.Columns.Contains("PnPGuid")) row["PnPGuid"] = _objectId.RowGuid ?? string.Empty;

                // Only a new row needs adding; a matched row was already changed in place.
                if (targetRow == null) table.Rows.Add(row);
                return true;
            }
            catch (Exception ex)
            {
                // Any unexpected failure is logged and reported as false, leaving whatever was
                // patched so far.
                Log.Warn("TryPatchExistingTagsRow: " + ex.Message);
                return false;
            }
        }

        #endregion
    }
}
