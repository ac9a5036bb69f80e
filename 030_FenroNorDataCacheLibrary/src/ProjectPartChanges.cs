/*
 * Holds the pending changes of one project part, keyed by object or drawing row id, each entry an
 * ObjectDataChange that groups per-property changes. The add, acquisition-mode and remove methods
 * create, update and drop entries, removing an entry once it reports no changes. They raise
 * HasUnsavedChanges through SetChangedFlags only when the change counts as the current user's own
 * edit. Status queries read the entries and fold several statuses into one by keeping the largest
 * enum value. Drawing property rows share the dictionary with object rows and are told apart by
 * IsDrawingChange, so most queries pick one kind or the other.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;

namespace FenroNor.DataCacheLibrary
{
    public class ProjectPartChanges
    {
        /// <summary>
        /// The public setter replaces the backing dictionary by reference, so every later call acts
        /// on the assigned instance.
        /// </summary>
        public SerializableDictionary<int, ObjectDataChange> Changes
        {
            get { return _changes; }
            set { _changes = value; }
        }

        /// <summary>
        /// Builds a new dictionary on each read from clones of the entries, so stripping changes
        /// never alters _changes. Each clone keeps only what RemoveNonUserChanges leaves for
        /// LockingInfo.Current, and entries left with no changes are omitted; with no entries the
        /// result is an empty dictionary, not null.
        /// </summary>
        public SerializableDictionary<int, ObjectDataChange> UserChanges
        {
            get
            {
                var currentLock = LockingInfo.Current;
                var dict = new SerializableDictionary<int, ObjectDataChange>();
                foreach (var pair in _changes)
                {
                    var objChange = pair.Value.Clone(null);
                    objChange.RemoveNonUserChanges(currentLock, false); //do not normalize paths, because project can be accessed on multiple drives
                    if (objChange.HasChanges)
                        dict.Add(pair.Key, objChange);
                }
                return dict;
            }
        }

        public bool HasChanges
        {
            get { return _changes.Count > 0; }
        }

        /// <summary>
        /// Set to true in this class only through SetChangedFlags; nothing here clears it, so
        /// resetting it is up to callers through the public setter.
        /// </summary>
        public bool HasUnsavedChanges { get; set; }

        /// <summary>
        /// An object without an entry reports None rather than failing.
        /// </summary>
        public ChangeStatus GetObjectChangeStatus(int objectId)
        {
            if (_changes.ContainsKey(objectId))
                return _changes[objectId].GetChangeStatus();
            return ChangeStatus.None;
        }

        public ChangeStatus GetPropertyChangeStatus(int objId, string columnName)
        {
            if (_changes.ContainsKey(objId))
                return _changes[objId].GetPropertyChangeStatus(columnName);
            return ChangeStatus.None;
        }

        /// <summary>
        /// Asks every non-drawing entry for its status on the given drawing and keeps the largest
        /// by enum order, stopping early at Red. Drawing property rows are skipped here and
        /// reported by GetDrawingPropertyChangeStatus instead.
        /// </summary>
        public ChangeStatus GetDrawingChangeStatus(string drawingGuid)
        {
            var changeStatus = ChangeStatus.None;
            foreach (var dataChange in _changes.Values)
            {
                if (!dataChange.IsDrawingChange)
                {
                    var curStatus = dataChange.GetDrawingChangeStatus(drawingGuid);
                    if (changeStatus < curStatus)
                        changeStatus = curStatus;
                    if (changeStatus == ChangeStatus.Red) //this is the highest priority
                        break;
                }
            }
            return changeStatus;
        }

        /// <summary>
        /// Gets change status for drawing properties (stored in PDM)
        /// </summary>
        /// <param name="drawingGuid"></param>
        /// <returns></returns>
        public ChangeStatus GetDrawingPropertyChangeStatus(string drawingGuid)
        {
            // The null-conditional chain yields None when no drawing row with changes lists this
            // GUID.
            var change = GetDrawingChange(drawingGuid);
            return change?.GetChangeStatus() ?? ChangeStatus.None;
        }

        /// <summary>
        /// Gets change status for specific drawing property (stored in PDM)
        /// </summary>
        /// <param name="drawingGuid"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public ChangeStatus GetDrawingPropertyChangeStatus(string drawingGuid, string propertyName)
        {
            var change = GetDrawingChange(drawingGuid);
            return change?.GetPropertyChangeStatus(propertyName) ?? ChangeStatus.None;
        }

        /// <summary>
        /// True only when a drawing row that still has changes lists this GUID.
        /// </summary>
        public bool HasDrawingPropertyChanges(string drawingGuid)
        {
            return GetDrawingChange(drawingGuid) != null;
        }

        /// <summary>
        /// Scans the drawing rows in order and returns the first that has changes and lists the
        /// GUID, matched with StringUtils.AreGuidsEqual rather than plain string equality. A null,
        /// empty or whitespace GUID returns null without scanning.
        /// </summary>
        public ObjectDataChange GetDrawingChange(string drawingGuid)
        {
            if (string.IsNullOrWhiteSpace(drawingGuid)) return null;
            foreach (var dataChange in _changes.Values)
            {
                if (dataChange.IsDrawingChange && dataChange.HasChanges && dataChange.Drawings != null)
                {
                    foreach (var dwgGuid in dataChange.Drawings)
                    {
                        if (StringUtils.AreGuidsEqual(drawingGuid, dwgGuid))
                            return dataChange;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns only the keys of drawing rows; GetChangedObjectIds returns the other keys.
        /// </summary>
        public int[] GetChangedDrawingRowIds()
        {
            var changedRowIds = new List<int>();
            foreach (var changeItem in _changes)
            {
                if (changeItem.Value.IsDrawingChange)
                {
                    changedRowIds.Add(changeItem.Key);
                }
            }
            return changedRowIds.ToArray();
        }

        public void AddDrawingChange(int drawingRowId, string drawingGuid, string propertyName, object currentDbValue, object newValue, 
            ChangeSource changeSource, DateTime? timeStamp, LockingInfo user = null)
        {
            // A drawing row references exactly one drawing, its own GUID.
            var dwgGuids = new StringCollection() { drawingGuid };
            AddChange(drawingRowId, dwgGuids, propertyName, currentDbValue, newValue, changeSource, timeStamp, user);
            // The row is tagged as a drawing after AddChange; if AddChange stored no entry,
            // GetChange returns null and nothing is tagged.
            var change = GetChange(drawingRowId);
            if (change != null)
                change.RowType = DataCacheRowType.Drawing;
        }

        /// <summary>
        /// Go through list of given object IDs and calculate simple combined change status.
        /// Returns highest change status of the given objects.
        /// </summary>
        /// <param name="objectIds"></param>
        /// <returns></returns>
        public ChangeStatus MergeObjectsStatus(IEnumerable<int> objectIds)
        {
            // Ids without an entry count as None, so an empty sequence, or one with no changed
            // objects, returns None. Reaching Red skips the remaining ids.
            var changeStatus = ChangeStatus.None;
            foreach (var objId in objectIds)
            {
                var curStatus = GetObjectChangeStatus(objId);
                if (changeStatus < curStatus)
                    changeStatus = curStatus;
                if (changeStatus == ChangeStatus.Red) //this is the highest priority
                    break;
            }
            return changeStatus;
        }

        /// <summary>
        /// True for any entry, drawing rows included, because drawing row ids are keys of the same
        /// dictionary.
        /// </summary>
        public bool IsChanged(int objectId)
        {
            return _changes.ContainsKey(objectId);
        }

        public AcquisitionMode GetAcquisitionModeNewValue(int objectId, string propertyName)
        {
            // Unknown is returned when the object has no entry.
            return _changes.ContainsKey(objectId) ? _changes[objectId].GetAcquisitionModeNewValue(propertyName) : AcquisitionMode.Unknown;
        }

        /// <summary>
        /// Follows the same pattern as the first AddChange overload, but for acquisition modes.
        /// Here the flag is raised when user is null or equals the user captured at construction,
        /// whatever the change source.
        /// </summary>
        public void SetAcquisitionMode(int objectId, StringCollection dwgGuids, string propertyName, AcquisitionMode currentDbAcqMode, AcquisitionMode newAcqMode, DateTime? timestamp, LockingInfo user, object pdmOldValue, object pdmNewValue, bool isLoadingProject = false)
        {
            ObjectDataChange change;
            if (_changes.ContainsKey(objectId))
            {
                change = _changes[objectId];
                var added = change.AddAcquisitionModeChange(dwgGuids, propertyName, currentDbAcqMode, newAcqMode,
                    timestamp, user, pdmOldValue, pdmNewValue);
                // A change the entry did not accept leaves both the dictionary and the unsaved
                // flag untouched.
                if (!added)
                {
                    return;
                }
                if (user == null || _currentUser.Equals(user))
                {
                    SetChangedFlags();
                }
                // Drops the entry when this update left it with no changes, so HasChanges and
                // IsChanged no longer count it.
                if (!change.HasChanges)
                {
                    _changes.Remove(objectId);
                }
            }
            else
            {
                // A new entry is stored only if it accepted the change and reports changes, so
                // empty entries are never added here.
                change = new ObjectDataChange(objectId);
                var added = change.AddAcquisitionModeChange(dwgGuids, propertyName, currentDbAcqMode, newAcqMode,
                    timestamp, user, pdmOldValue, pdmNewValue);
                if (added && change.HasChanges)
                {
                    // In this new-entry branch isLoadingProject suppresses the flag for the
                    // current user's change, while a null user still raises it.
                    if (user == null || (_currentUser.Equals(user) && !isLoadingProject))
                    {
                        SetChangedFlags();
                    }
                    _changes.Add(objectId, change);
                }
            }
        }

        /// <summary>
        /// Returns only the keys of object rows; drawing rows are excluded.
        /// </summary>
        public int[] GetChangedObjectIds()
        {
            var changedObjectIds = new List<int>();
            foreach (var changeItem in _changes)
            {
                if (!changeItem.Value.IsDrawingChange)
                {
                    changedObjectIds.Add(changeItem.Key);
                }
            }
            return changedObjectIds.ToArray();
        }

        public ObjectDataChange GetChange(int objectId)
        {
            return _changes.ContainsKey(objectId) ? _changes[objectId] : null;
        }

        public PropertyDataChange GetChange(int objectId, string propertyName)
        {
            return _changes.ContainsKey(objectId) ? _changes[objectId].GetChange(propertyName) : null;
        }

        public bool IsChanged(int objectId, string propertyName)
        {
            return _changes.ContainsKey(objectId) && _changes[objectId].IsChanged(propertyName);
        }

        /// <summary>
        /// Only User changes from the current user, or with no user, mark the project unsaved;
        /// other sources are recorded without raising the flag.
        /// </summary>
        public void AddChange(int objectId, StringCollection dwgGuids, string propertyName, object currentDbValue,
            object newValue, ChangeSource changeSource, DateTime? timeStamp, LockingInfo user = null)
        {
            ObjectDataChange change;
            if (_changes.ContainsKey(objectId))
            {
                change = _changes[objectId];
                var added = change.AddChange(dwgGuids, propertyName, currentDbValue, newValue, changeSource, timeStamp, user);
                if (!added)
                {
                    return;
                }
                if (changeSource == ChangeSource.User)
                {
                    if (_currentUser.Equals(user) || user == null)
                    {
                        SetChangedFlags();
                    }
                }
                // An update can leave the entry with no changes; it is then removed so the object
                // no longer counts as changed.
                if (!change.HasChanges)
                {
                    _changes.Remove(objectId);
                }
            }
            else
            {
                // The new entry is kept only when it accepted the change and has something to
                // record.
                change = new ObjectDataChange(objectId);
                var added = change.AddChange(dwgGuids, propertyName, currentDbValue, newValue, changeSource, timeStamp, user);
                if (added && change.HasChanges)
                {
                    if (changeSource == ChangeSource.User)
                    {
                        if (_currentUser.Equals(user) || user == null)
                        {
                            SetChangedFlags();
                        }
                    }
                    _changes.Add(objectId, change);
                }
            }
        }

        /// <summary>
        /// Adds an already built PropertyDataChange. The flag is raised only for a User-sourced
        /// change whose User equals the user captured at construction, and only when IsFirstLoad is
        /// false; this overload has no null-user case.
        /// </summary>
        public void AddChange(int objectId, StringCollection dwgGuids, PropertyDataChange change, bool IsFirstLoad = false)
        {

            ObjectDataChange objDataChange;
            if (_changes.ContainsKey(objectId))
            {
                objDataChange = _changes[objectId];
                var added = objDataChange.AddChange(dwgGuids, change);
                if (!added)
                {
                    return;
                }
                // IsFirstLoad true means the change object doesn't have correct drawing references.
                if (change.ChangeSource == ChangeSource.User && !IsFirstLoad && _currentUser.Equals(change.User))
                {
                    SetChangedFlags();
                    return;
                }
            }
            else
            {
                objDataChange = new ObjectDataChange(objectId);
                var added = objDataChange.AddChange(dwgGuids, change);
                if (added && objDataChange.HasChanges)
                {
                    if (change.ChangeSource == ChangeSource.User && !IsFirstLoad && _currentUser.Equals(change.User))
                    {
                        SetChangedFlags();
                    }
                    _changes.Add(objectId, objDataChange);
                }
            }
        }

        /// <summary>
        /// Passes userName (empty by default) to the entry's RemoveChange for this property and
        /// drops the entry once it has no changes. The flag is raised whenever the object has an
        /// entry, even if the property had no change.
        /// </summary>
        public void RemoveChange(int objectId, string property, string userName = "")
        {
            var objChange = GetChange(objectId);
            if (objChange == null) return;
            if (objChange.GetChange(property) != null)
            {
                objChange.RemoveChange(property, userName);
            }
            if (!objChange.HasChanges)
            {
                _changes.Remove(objectId);
            }
            SetChangedFlags();
        }

        public void RemoveChange(int objectId)
        {
            // The flag is raised only when an entry was actually removed.
            if (GetChange(objectId) != null)
            {
                _changes.Remove(objectId);
                SetChangedFlags();
            }
        }

        /// <summary>
        /// Clears every entry without touching HasUnsavedChanges.
        /// </summary>
        public void RemoveAllChanges()
        {
            _changes.Clear();
        }

        /// <summary>
        /// Unlike UserChanges, this strips non-user changes from the stored entries in place.
        /// </summary>
        public void RemoveNonUserChanges()
        {
            // Keys are collected first and removed after the loop, so the dictionary is not
            // modified while it is being enumerated.
            var toRemove = new List<int>();
            var currentLock = LockingInfo.Current;
            foreach (var obj in _changes)
            {
                obj.Value.RemoveNonUserChanges(currentLock, false); //do not normalize paths, because project can be accessed on multiple drives
                if (!obj.Value.HasChanges)
                    toRemove.Add(obj.Key);
            }
            foreach (var objId in toRemove) _changes.Remove(objId);
        }

        /// <summary>
        /// Sort given changes by timestamp, preserving link to change object.
        /// </summary>
        /// <param name="changes"></param>
        /// <returns></returns>
        public List<KeyValuePair<ObjectDataChange, PropertyDataChange>> SortChangesByTimestamp(SerializableDictionary<int, ObjectDataChange> changes)
        {
            // Flattens every property change of the given dictionary, which need not be _changes
            // (the UserChanges result works too), into pairs that keep the owning
            // ObjectDataChange, then orders them by ascending Timestamp.
            var changeList = new List<KeyValuePair<ObjectDataChange, PropertyDataChange>>();
            foreach (var row in changes)
            {
                foreach (var dataChange in row.Value.Changes)
                {
                    changeList.Add(new KeyValuePair<ObjectDataChange, PropertyDataChange>(row.Value, dataChange.Value));
                }
            }
            // sort by timestamp
            changeList.Sort(new PropertyDataChangeTimestampComparer());

            // Pairs with equal timestamps may come out in any relative order, because List.Sort is
            // not stable.
            return changeList;
        }

        /// <summary>
        /// True as soon as any entry reports such changes; false for an empty dictionary.
        /// </summary>
        internal bool HasNonUserOrAcquisitionModeChanges()
        {
            foreach (var change in _changes)
            {
                if (change.Value.HasNonUserOrAcquisitionModeChanges())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The only place in this class that raises HasUnsavedChanges; every flag path goes through
        /// it.
        /// </summary>
        private void SetChangedFlags()
        {
            HasUnsavedChanges = true;
        }

        #region Private variables

        private SerializableDictionary<int, ObjectDataChange> _changes = new SerializableDictionary<int, ObjectDataChange>();
        /// <summary>
        /// Captured once when the instance is created and used for the unsaved-flag checks, whereas
        /// UserChanges and RemoveNonUserChanges read LockingInfo.Current afresh on each call.
        /// </summary>
        private LockingInfo _currentUser = LockingInfo.Current;

        #endregion
    }
}
