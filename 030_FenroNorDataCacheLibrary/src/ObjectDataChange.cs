using System;
using System.Collections.Generic;
using System.Data;
using FenroNor.PlantToolsCommon;
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace FenroNor.DataCacheLibrary
{
    /// <summary>
    /// Holds the pending property changes of one plant object, keyed by undecorated column name,
    /// plus the drawing GUIDs the changes apply to. Lookups strip decoration from the name first,
    /// so decorated and plain names reach the same entry.
    /// </summary>
    public class ObjectDataChange
    {
        public ObjectDataChange(int objectId)
        {
            _objectId = objectId;
        }

        public ObjectDataChange()
            : base()
        {
        }

        public Int32 ObjectId
        {
            get { return _objectId; }
            set { _objectId = value; }
        }

        public SerializableDictionary<string, PropertyDataChange> Changes
        {
            get { return _changes; }
            set
            {
                // The dictionary is adopted as given, not copied, so the consolidation below
                // rewrites the caller's dictionary in place.
                _changes = value;

                if (_changes == null)
                    return;

                // Determine whether there are decorated column names present ...
                StringCollection decoratedProps = new StringCollection();
                // Decorated keys are collected first because removing or adding keys while
                // enumerating the dictionary would throw.
                foreach (string dcPropName in _changes.Keys)
                    if (StringUtils.IsColumnNameDecorated(dcPropName))
                        decoratedProps.Add(dcPropName);

                // If yes, consolidate the entries (necessary as per PMG-204) ...
                foreach (string dcPropName in decoratedProps)
                {
                    // Get the change and then remove the original item ...
                    PropertyDataChange change = _changes[dcPropName];
                    // The decorated entry is removed before merging so that only the undecorated
                    // key remains in the dictionary.
                    _changes.Remove(dcPropName);

                    // Are there already changes for the undecorated column name?
                    string undecoratedColumn = StringUtils.GetUndecoratedColumnName(dcPropName);
                    if (_changes.ContainsKey(undecoratedColumn))
                    {
                        // Yes, if the existing item has a more recent time-stamp, keep it ...
                        PropertyDataChange existingChange = _changes[undecoratedColumn];
                        // When timestamps are equal the existing undecorated entry wins and the
                        // decorated change is dropped.
                        if (existingChange.Timestamp >= change.Timestamp)
                            continue;

                        // If the change is more recent, update the new value and the time-stamp ...
                        existingChange.PDMNewValue = change.PDMNewValue;
                        // Only the new value and the timestamp are taken over; the old value,
                        // current database value, user and status of the existing entry stay as
                        // they were.
                        existingChange.Timestamp = change.Timestamp;
                    }
                    else
                    {
                        // No, add the change under the undecorated column name ...
                        change.PropertyName = undecoratedColumn;
                        // The change object is renamed before it is re-added, so its PropertyName
                        // matches the key it is stored under.
                        _changes.Add(undecoratedColumn, change);
                    }
                }
            }
        }

        public StringCollection Drawings
        {
            get { return _drawings; }
            set { _drawings = value; }
        }

        /// <summary>
        /// Gets or sets a flag indicating the data cache row type. Row types
        /// are either part or drawing. If a row is drawing row, this flag
        /// should use the DataCacheRowType.Drawing value.
        /// </summary>
        public DataCacheRowType RowType { get; set; }

        [XmlIgnore]
        public bool IsDrawingChange => RowType == DataCacheRowType.Drawing;

        [XmlIgnore]
        public bool HasChanges => _changes.Count > 0;

        /// <summary>
        /// Gets a flag indicating whether there are changes present which apply to the current user.
        /// </summary>
        [XmlIgnore]
        public bool HasCurrentUserChanges
        {
            // The check runs on a filtered clone so that the stored changes are left untouched.
            // The clone holds only the current user's changes, and removal then also drops
            // non-user and other-user entries.
            get
            {
                LockingInfo currentUser = LockingInfo.Current;
                ObjectDataChange clone = Clone(currentUser);
                clone.RemoveNonUserChanges(currentUser, true);
                return (clone._changes.Count > 0);
            }
        }

        public bool IsChanged(string propertyName)
        {
            return (GetPropertyDataChange(propertyName) != null);
        }

        public bool IsChanged(string propertyName,
            out ChangeStatus status, out object pdmNewValue, out object pdmOldValue, out object currentDbvalue)
        {
            status = ChangeStatus.None;
            pdmNewValue = pdmOldValue = currentDbvalue = null;
            PropertyDataChange pdc = GetPropertyDataChange(propertyName);
            if (pdc == null)
                return false;
            status = pdc.ChangeStatus;
            pdmNewValue = pdc.PDMNewValue;
            pdmOldValue = pdc.PDMOldValue;
            currentDbvalue = pdc.CurrentDbValue;
            return true;
        }

        public StringCollection GetChangedProperties()
        {
            StringCollection changedProps = new StringCollection();
            foreach (string propName in _changes.Keys)
                changedProps.Add(propName);
            return changedProps;
        }

        public void SetPropertyCurrentDbValue(string propertyName, object propertyValue, AcquisitionMode acqMode)
        {
            PropertyDataChange pdc = GetPropertyDataChange(propertyName);
            if (pdc != null)
            {
                pdc.CurrentDbValue = propertyValue;
                pdc.AcquisitionModeCurrentDbValue = acqMode;
            }
        }

        public ChangeStatus GetChangeStatus()
        {
            var changeStatus = ChangeStatus.None;
            foreach (var pdc in _changes.Values)
            {
                // This relies on the ChangeStatus enum order: the highest value among all
                // properties wins.
                if (changeStatus < pdc.ChangeStatus)
                    changeStatus = pdc.ChangeStatus;
                // Other is treated as the top status, so the scan stops early once it is reached.
                if (changeStatus == ChangeStatus.Other)
                    break;
            }
            return changeStatus;
        }

        /// <summary>
        /// The drawing GUID only decides whether the object-wide status applies. The status itself
        /// is never limited to that drawing.
        /// </summary>
        public ChangeStatus GetDrawingChangeStatus(string drawingGuid)
        {
            if (_drawings == null)
                return ChangeStatus.None;
            foreach (var dwgGuid in _drawings)
                if (StringUtils.AreGuidsEqual(drawingGuid, dwgGuid))
                    return GetChangeStatus();
            return ChangeStatus.None;
        }

        public PropertyDataChange GetChange(string propertyName)
        {
            return GetPropertyDataChange(propertyName);
        }

        public ChangeStatus GetPropertyChangeStatus(string propertyName)
        {
            PropertyDataChange change = GetPropertyDataChange(propertyName);
            return (change != null) ? change.ChangeStatus : ChangeStatus.None;
        }

        public AcquisitionMode GetAcquisitionModeNewValue(string propertyName)
        {
            PropertyDataChange change = GetPropertyDataChange(propertyName);
            return (change == null) ? AcquisitionMode.Unknown : change.AcquisitionModeNewValue;
        }

        /// <summary>
        /// Removes all non-user changes, acquisition mode changes and unmarks all acquisition mode changes to value changes
        /// </summary>
        /// <param name="currentUser"></param>
        /// <param name="includingOtherUsers">If true all changes of other users are removed as well</param>
        public void RemoveNonUserChanges(LockingInfo currentUser, bool includingOtherUsers = false)
        {
            List<string> keysToRemove = new List<string>();

            // Keys are gathered during the loop and removed afterwards, because the dictionary
            // cannot be changed while it is enumerated.
            foreach (KeyValuePair<string, PropertyDataChange> entry in _changes)
            {
                PropertyDataChange change = entry.Value;

                // Acquisition mode changes are always kept. When the new mode is Acquire, only their
                // value part is cleared.
                if (change.IsAcquisitionModeChanged)
                {
                    if (change.AcquisitionModeNewValue == AcquisitionMode.Acquire)
                        change.RemoveValueChange(true);
                }
                else if (change.ChangeSource != ChangeSource.User 
                         || (includingOtherUsers && !change.User.Equals(currentUser)))
                {
                    keysToRemove.Add(entry.Key);
                }
            }

            foreach (string key in keysToRemove)
                _changes.Remove(key);
        }

        public ObjectDataChange Clone(LockingInfo forUser = null)
        {
            // The clone starts with an empty change dictionary from the field initializer.
            // Drawings and changes are copied item by item, so editing the clone never touches
            // this instance.
            ObjectDataChange clone = new ObjectDataChange()
            {
                _objectId = _objectId,
                RowType = RowType
            };
            // Copy the drawings list ...
            if (_drawings != null && _drawings.Count > 0)
            {
                // When there are no drawings, the clone's drawing list stays null even if the
                // source held an empty collection.
                clone._drawings = new StringCollection();
                foreach (string drawing in _drawings)
                    clone._drawings.Add(drawing);
            }

            // ... and all the property changes ...
            foreach (var entry in _changes)
            {
                if (forUser != null)
                {
                    // With a user given, each property keeps only that user's change; properties
                    // for which GetUserChange returns null are left out of the clone.
                    PropertyDataChange change = entry.Value.GetUserChange(forUser.User);
                    if (change != null)
                        clone._changes.Add(entry.Key, change.Clone());
                }
                else
                {
                    clone._changes.Add(entry.Key, entry.Value.Clone());
                }
            }
            return clone;
        }

        internal bool HasNonUserOrAcquisitionModeChanges()
        {
            foreach (var entry in _changes)
            {
                if (entry.Value.IsAcquisitionModeChanged)
                    return true;
                if (entry.Value.ChangeSource != ChangeSource.User)
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Returns true if a change was recorded or updated. Returns false only when no change
        /// exists and the new value equals the current database value. The drawing list is replaced
        /// on every call, even when the method returns false.
        /// </summary>
        internal bool AddChange(StringCollection dwgGuids, string propertyName, object currentDbValue, object newValue, ChangeSource changeSource, DateTime? timeStamp, LockingInfo user = null)
        {
            /* How to handle these use cases:
            *
            * 1) currentDbValue = old currentDbValue; ds.GetMergedValue(dbRow, field, drawingName) == oldValue;
            *    Add a change for the field with the oldValue as current. After ds.Save(), ds.GetMergedValue(dbRow, field) == newValue;
            *    Added change sets CurrentDbValue = 1)currentDbValue or 2)newValue???
            *
            * 2) currentDbValue = old currentDbValue; ds.GetMergedValue(dbRow, field, drawingName) == newValue;
            *    Add a change for the field with the new value as current.
            *    Could become relevant if we ever add undo-necessity for copy-pasted data.
            *    (Copy-pasted drawings must be saved and there are no undo-possibilities.)
            *    Added change sets CurrentDbValue = 1)currentDbValue or 2)newValue???
            *    
            * 3) currentDbValue = old currentDbValue; ds.GetMergedValue(dbRow, field) == oldestValue;
            *    Modify formerly changed field, old oldValue is ignored, newValue replaces formerly?newValue. 
            *    currentDbValue is kept!
            *    
            * 4) currentDbValue = old currentDbValue; ds.GetMergedValue(dbRow, field) == newValue;
            *    Method is called with no changes; should never happen since method is normally only called 
            *    if there something new, so newValue must always differ from currentDbValue.
            *    With LM active, drawingName could be null for calls coming from DesignDataSet and then, to
            *    ensure currentDbValue is the current value, some differentiation might become necessary???
            *    
            * 5) currentDbValue = old currentDbValue; ds.GetMergedValue(dbRow, field) == otherValue;
            *    Method is called with no changes; should never happen since ds.GetMergedValue(...) could never
            *    return another value than oldValue or newValue when this method is called.
            *    With LM active, drawingName could be null for calls coming from DesignDataSet and then a different
            *    handling might become necessary???
            */
            _drawings = dwgGuids;
            PropertyDataChange propertyChange = GetPropertyDataChange(propertyName);
            if (propertyChange != null)
            {
                // When a change already exists it is overwritten in place: its source, values,
                // timestamp and user all change to those of this call.
                propertyChange.ChangeSource = changeSource;
                // Ensure the prev stack is updated
                // But only if the change belongs to another user. If the change belongs
                // to the current user, the new value might be pushed multiple times onto
                // the prev. data stack.
                if (!(LockingInfo.Current.Equals(propertyChange.User)))
                {
                    // The existing entry is pushed onto its own prev-data stack before it is
                    // overwritten. This only happens when it belongs to someone else, so a later
                    // removal of the current user's change can restore that entry.
                    propertyChange.AddPrevValue(propertyChange);
                }

                propertyChange.PDMNewValue = newValue;
                propertyChange.PDMOldValue = currentDbValue;
                propertyChange.CurrentDbValue = currentDbValue;
                // If no timestamp is given, the local time of this call is used.
                propertyChange.Timestamp = timeStamp ?? DateTime.Now;
                if (user == null)
                {
                    user = LockingInfo.Current;
                }
                propertyChange.User = user;
                if (propertyChange.CanBeRemoved)
                {
                    // If the change has come back to a state where CanBeRemoved holds, it is
                    // removed; the entry popped from prev data may replace it.
                    RemovePropertyDataChange(propertyName, propertyChange.User.User);
                }
                else
                {
                    // Otherwise the entry is stored again through the other overload. Whatever the
                    // outcome, this overload always reports true.
                    AddChange(dwgGuids, propertyChange);
                }
                return true;
            }
            else
            {
                /* No property data change exists, proceed with we 3) which is the trivial case */
                if (ValueComparer.AreValuesEqual(currentDbValue, newValue))
                {
                    // No change actually requested; could happen when LM is active,
                    // all stuff is done client side and no conflict free merge was possible.
                    // Merge is then undone to keep a 'clean merge state' and the client side versions 
                    // with equal values are deleted, nevertheless one of the SetXy happens to be called.
                    return false;
                }
                else
                {
                    /* Create new property change*/
                    CreateAndAddNewPropertyDataChange(propertyName, currentDbValue, newValue, changeSource, timeStamp, user);
                    return true;
                }
            }
        }

        /// <summary>
        /// An existing entry is overwritten by copying from the given change. A new change is only
        /// stored if it is not already removable, and the return value is false when it was
        /// skipped.
        /// </summary>
        internal bool AddChange(StringCollection dwgGuids, PropertyDataChange change)
        {
            _drawings = dwgGuids;
            string propName = change.PropertyName;
            PropertyDataChange propertyChange = GetPropertyDataChange(propName);
            if (propertyChange != null)
            {
                propertyChange.Copy(change);
                return true;
            }
            else
            {
                if (change.CanBeRemoved)
                {
                    return false;
                }
                // The new entry is stored under PropertyName exactly as given, without
                // undecorating it, unlike the other insertion paths.
                _changes.Add(change.PropertyName, change);
                return true;
            }
        }

        internal bool AddAcquisitionModeChange(StringCollection dwgGuids, string propertyName,
            AcquisitionMode currentDbAcqMode, AcquisitionMode newAcqMode,
            DateTime? timestamp, LockingInfo user, object pdmOldValue, object pdmNewValue)
        {
            _drawings = dwgGuids;
            PropertyDataChange propertyChange = GetPropertyDataChange(propertyName);
            if (propertyChange != null)
            {
                propertyChange.AcquisitionModeOldValue = currentDbAcqMode;
                propertyChange.AcquisitionModeNewValue = newAcqMode;
                propertyChange.AcquisitionModeCurrentDbValue = currentDbAcqMode;
                propertyChange.Timestamp = timestamp ?? DateTime.Now;
                propertyChange.PDMNewValue = pdmNewValue;
                propertyChange.PDMOldValue = pdmOldValue;
                if (propertyChange.CanBeRemoved)
                {
                    // The removal check uses the previous owner's user name, and the user is
                    // assigned only after it. Because of that, an entry that was just popped from
                    // prev data gets the new user.
                    RemovePropertyDataChange(propertyName, propertyChange.User.User);
                }
                propertyChange.User = user ?? LockingInfo.Current;
                return true;
            }
            else
            {
                /* No property data change exists, proceed with we 3) which is the trivial case */
                if (currentDbAcqMode == newAcqMode)
                {
                    // No change actually requested; could happen when LM is active,
                    // all stuff is done client side and no conflict free merge was possible.
                    // Merge is then undone to keep a 'clean merge state' and the client side versions 
                    // with equal values are deleted, nevertheless one of the SetXy happens to be called.
                    return false;
                }
                else
                {
                    /* Create new property acquisition mode change*/
                    CreateAndAddNewPropertyAcqDataChange(propertyName, currentDbAcqMode, newAcqMode, user, pdmOldValue, pdmNewValue);
                    return true;
                }
            }
        }

        internal void RemoveChanges(StringCollection propNames)
        {
            foreach (string propertyName in propNames)
            {
                RemoveChange(propertyName);
            }
        }

        /// <summary>
        /// An empty user name removes the entry outright, whoever owns it.
        /// </summary>
        internal void RemoveChange(string propertyName, string userName = "")
        {
            RemovePropertyDataChange(propertyName, userName);
        }

        private PropertyDataChange GetPropertyDataChange(string propertyName)
        {
            propertyName = StringUtils.GetUndecoratedColumnName(propertyName);
            _changes.TryGetValue(propertyName, out var pdc);
            return pdc;
        }
        
        private void CreateAndAddNewPropertyAcqDataChange(string propertyName,
            AcquisitionMode currentDbAcqMode, AcquisitionMode newAcqMode,
            LockingInfo user, object pdmOldValue, object pdmNewValue)
        {
            propertyName = StringUtils.GetUndecoratedColumnName(propertyName);
            PropertyDataChange pdc = new PropertyDataChange(propertyName);
            // The change is added to the dictionary before it is filled in, so a duplicate name
            // throws before any field is set.
            _changes.Add(propertyName, pdc);
            pdc.PDMOldValue = pdmOldValue;
            pdc.PDMNewValue = pdmNewValue;
            pdc.AcquisitionModeOldValue = currentDbAcqMode;
            pdc.AcquisitionModeNewValue = newAcqMode;
            pdc.AcquisitionModeCurrentDbValue = currentDbAcqMode;
            // The timestamp is always the local time of this call; this path has no
            // caller-supplied timestamp.
            pdc.Timestamp = DateTime.Now;
            if (user != null)
            {
                pdc.User = user;
            }
        }

        private void CreateAndAddNewPropertyDataChange(string propertyName, object currentDbValue, object newValue, ChangeSource changeSource, DateTime? timeStamp, LockingInfo user = null)
        {
            propertyName = StringUtils.GetUndecoratedColumnName(propertyName);
            PropertyDataChange propertyChange = new PropertyDataChange(propertyName);
            _changes.Add(propertyName, propertyChange);
            propertyChange.ChangeSource = changeSource;
            propertyChange.PDMOldValue = currentDbValue;
            propertyChange.PDMNewValue = newValue;
            propertyChange.CurrentDbValue = currentDbValue;
            propertyChange.Timestamp = DateTime.Now;
            // A supplied timestamp overrides the one set on the line above.
            propertyChange.Timestamp = timeStamp ?? DateTime.Now;
            if (user != null)
            {
                propertyChange.User = user;
            }
        }

        private void RemovePropertyDataChange(string propertyName, string userName="")
        {
            // Applies to "normal" properties not acq mode properties
            propertyName = StringUtils.GetUndecoratedColumnName(propertyName);

            if (!_changes.ContainsKey(propertyName))
            {
                return;
            }

            if (string.IsNullOrEmpty(userName))
            {
                _changes.Remove(propertyName);
                return;
            }

            // The user name match is case-insensitive. If the change belongs to the named user,
            // the newest earlier change from the stack takes its place, or the entry is removed
            // when the stack is empty.
            if (string.Equals(_changes[propertyName].User.User, userName, StringComparison.OrdinalIgnoreCase))
            {
                // We have current user change to remove.
                if (_changes[propertyName].PrevData.Count > 0)
                {
                    // There's a change of some other user in prev. data.
                    // Remove the current user change and pop the change
                    // of another user from prev. data stack.
                    _changes[propertyName] = _changes[propertyName].PopPrevData();
                }
                else
                {
                    // Prev. data stack is empty. We can remove the property change
                    // for the user whose user name is given in method argument.
                    _changes.Remove(propertyName);
                }
            }
            else
            {
                // Remove a change of someone else which the current user might (or must
                // not) choose to do.
                if (_changes[propertyName].PrevData.Count > 0)
                {
                    // Is there a change in prev data which has been done by the user
                    // whose user name is given in method argument?
                    PropertyDataChange change = (_changes[propertyName].PrevData.Find(item => string.Equals(item.User.User, userName, StringComparison.OrdinalIgnoreCase)));
                    // Another user's current change is kept; only the named user's matching entry
                    // is taken out of the prev-data stack.
                    if (change != null)
                    {
                        // Well, there is a change which shall be removed from prev. data stack ...
                        _changes[propertyName].PrevData.Remove(change);
                        // ... Remove the change - this will update the other data members in PDC
                        _changes[propertyName].UpdateStatus();
                    }
                }
            }
        }

        private Int32 _objectId;
        private StringCollection _drawings;
        private SerializableDictionary<string, PropertyDataChange> _changes = new SerializableDictionary<string, PropertyDataChange>();
    }
}
