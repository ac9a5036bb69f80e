/*
 * Records one property's pending change: the PDM old and new values, an optional acquisition mode
 * change, the current database value and mode read back for comparison, the user and timestamp,
 * and earlier changes to the same property by other users. Every setter that feeds the status
 * calls UpdateStatus. It recomputes ChangeStatus by comparing the database value with the PDM
 * values, then overrides the result when several users are involved. Members marked XmlIgnore,
 * including User and the database values, are left out of XML serialization. The previous-value
 * list holds private clones, at most one per user, newest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using log4net;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;

namespace FenroNor.DataCacheLibrary
{
    public class PropertyDataChange
    {
        #region PrivateVariables
        /// <summary>
        /// Filled through AddPrevValue with clones, at most one per User, sorted newest first so
        /// index 0 is the latest.
        /// </summary>
        private readonly List<PropertyDataChange> _prevValue = new List<PropertyDataChange>();
        private object _pdmOldValue;
        private object _pdmNewValue;
        private object _currentDbValue;
        /// <summary>
        /// Tells a database value that was never read apart from one read as null; UpdateStatus
        /// compares values only once it is true.
        /// </summary>
        private bool _currentDbValueSet;
        // Unknown marks "no mode change", which IsAcquisitionModeChanged tests for.
        private AcquisitionMode _acquisitionModeOldValue = AcquisitionMode.Unknown;
        private AcquisitionMode _acquisitionModeNewValue = AcquisitionMode.Unknown;
        private AcquisitionMode _acquisitionModeCurrentDbValue = AcquisitionMode.Unknown;
        /// <summary>
        /// Same role as _currentDbValueSet, for the acquisition mode read from the database.
        /// </summary>
        private bool _currentDbAcqModeSet;
        /// <summary>
        /// Computed only by UpdateStatus, or copied verbatim by Clone and Copy; the property has no
        /// setter.
        /// </summary>
        private ChangeStatus _changeStatus;
        private ChangeSource _changeSource;
        private LockingInfo _user;
        #endregion

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        public PropertyDataChange(string propertyName)
        {
            PropertyName = propertyName;
            // A new change defaults to LockingInfo.Current as its user.
            _user = LockingInfo.Current;
        }

        /// <summary>
        /// Leaves the user null; because User is XmlIgnore, a deserialized instance keeps a null
        /// user until one is assigned.
        /// </summary>
        public PropertyDataChange()
        {
        }

        public string PropertyName { get; set; }

        public object PDMNewValue
        {
            get { return _pdmNewValue; }
            set
            {
                // DBNull becomes an empty string, so it counts as a set value for IsValueChanged
                // and compares as empty text in UpdateStatus; only null means not set.
                _pdmNewValue = value is DBNull ? string.Empty : value;
                UpdateStatus();
            }
        }

        public object PDMOldValue
        {
            get { return _pdmOldValue; }
            set
            {
                _pdmOldValue = value is DBNull ? string.Empty : value;
                UpdateStatus();
            }
        }

        public AcquisitionMode AcquisitionModeOldValue
        {
            get { return _acquisitionModeOldValue; }
            set
            {
                _acquisitionModeOldValue = value;
                UpdateStatus();
            }
        }

        public AcquisitionMode AcquisitionModeNewValue
        {
            get { return _acquisitionModeNewValue; }
            set
            {
                _acquisitionModeNewValue = value;
                UpdateStatus();
            }
        }

        /// <summary>
        /// Timestamp
        /// </summary>
        public DateTime Timestamp { get; set; }
        
        [XmlIgnore]
        public LockingInfo User
        {
            get { return _user; }
            set
            {
                _user = value;
                UpdateStatus();
            }
        }

        /// <summary>
        /// Current DB value - not serializable, we never want to serialize this value !!!
        /// </summary>
        [XmlIgnore]
        public object CurrentDbValue
        {
            get { return _currentDbValue; }
            set
            {
                // Marks the value as read even when it is null, which makes UpdateStatus start
                // comparing.
                _currentDbValueSet = true;
                _currentDbValue = value is DBNull ? string.Empty : value;
                UpdateStatus();
            }
        }

        /// <summary>
        /// Current DB acquisition mode value - not serializable, we never want to serialize this value !!!
        /// </summary>
        [XmlIgnore]
        public AcquisitionMode AcquisitionModeCurrentDbValue
        {
            get { return _acquisitionModeCurrentDbValue; }
            set
            {
                _currentDbAcqModeSet = true;
                _acquisitionModeCurrentDbValue = value;
                UpdateStatus();
            }
        }

        /// <summary>
        /// Return true if change was not done by another user and old and new values are equal
        /// </summary>
        [XmlIgnore]
        public bool CanBeRemoved
        {
            get
            {
                // A change owned by someone else, matched by user name ignoring case, is never
                // removable; a null user passes this check. Example: old "A", new "A" and equal
                // acquisition modes give true.
                if (_user != null && !string.Equals(_user.User, LockingInfo.Current.User, StringComparison.OrdinalIgnoreCase))
                    return false;
                return ValueComparer.AreValuesEqual(PDMOldValue, PDMNewValue) && AcquisitionModeOldValue == AcquisitionModeNewValue;
            }
        }

        /// <summary>
        /// Return true if value was changed, i.e. both old and new values are set.
        /// Return False if PDM acquisition mode is changed only
        /// </summary>
        [XmlIgnore]
        public bool IsValueChanged
        {
            // DBNull was already mapped to an empty string, so a database null still counts as set
            // here.
            get { return _pdmNewValue != null && _pdmOldValue != null; }
        }

        /// <summary>
        /// Return True if acquisition mode is changed. Before changing acquisition mode we cannot check IsValueChanged flag
        /// </summary>
        [XmlIgnore]
        public bool IsAcquisitionModeChanged
        {
            // Both modes must be known; setting only the new mode does not count as a change.
            get { return _acquisitionModeNewValue != AcquisitionMode.Unknown && _acquisitionModeOldValue != AcquisitionMode.Unknown; }
        }

        [XmlIgnore]
        public ChangeSource ChangeSource
        {
            get { return _changeSource; }
            set { _changeSource = value; }
        }

        [XmlIgnore]
        public ChangeStatus ChangeStatus
        {
            get { return _changeStatus; }
        }

        [XmlIgnore]
        public List<ObjectPropertyPair> ChangeSourceObjects { get; set; }

        /// <summary>
        /// List of previous values (overwritten by current users or other users)
        /// </summary>
        [XmlIgnore]
        public List<PropertyDataChange> PrevData
        {
            get { return _prevValue; }
            set
            {
                _prevValue.Clear();
                // Existing entries are cleared first, then each item is cloned and passed through
                // AddPrevValue, so duplicate users are dropped and the list is re-sorted; a null
                // value throws in the foreach.
                foreach (var prev in value)
                {
                    AddPrevValue(prev.Clone());
                }
            }
        }

        /// <summary>
        /// Clears the new value and the read database value, and optionally the old value.
        /// Acquisition mode fields stay, and UpdateStatus is not called, so ChangeStatus keeps its
        /// last value until the next update.
        /// </summary>
        public void RemoveValueChange(bool keepOldValue)
        {
            _pdmNewValue = null;
            _currentDbValue = null;
            _currentDbValueSet = false;

            if (!keepOldValue)
            {
                _pdmOldValue = null;
            }
        }

        public PropertyDataChange Clone()
        {
            // Fields are assigned directly rather than through the setters, so the status is
            // copied as is and not recomputed; ChangeSourceObjects is shared by reference.
            var change = new PropertyDataChange
            {
                PropertyName = PropertyName,
                _pdmOldValue = _pdmOldValue,
                _pdmNewValue = _pdmNewValue,
                _currentDbValue = _currentDbValue,
                _currentDbValueSet = _currentDbValueSet,
                _acquisitionModeOldValue = _acquisitionModeOldValue,
                _acquisitionModeNewValue = _acquisitionModeNewValue,
                _acquisitionModeCurrentDbValue = _acquisitionModeCurrentDbValue,
                _currentDbAcqModeSet = _currentDbAcqModeSet,
                Timestamp = Timestamp,
                _changeStatus = _changeStatus,
                _changeSource = _changeSource,
                _user = _user,
                ChangeSourceObjects = ChangeSourceObjects
            };

            // AddPrevValue clones each previous change, so the copy does not share them with this
            // instance, and it recomputes the copy's status once per entry.
            foreach (var prev in _prevValue)
                change.AddPrevValue(prev);

            return change;
        }

        /// <summary>
        /// Overwrites every field from source as Clone does, but entries already in this instance's
        /// previous-value list stay, and a source entry whose user is already present is skipped.
        /// </summary>
        public void Copy(PropertyDataChange source)
        {
            PropertyName = source.PropertyName;
            _pdmOldValue = source._pdmOldValue;
            _pdmNewValue = source._pdmNewValue;
            _currentDbValue = source._currentDbValue;
            _currentDbValueSet = source._currentDbValueSet;
            _acquisitionModeOldValue = source._acquisitionModeOldValue;
            _acquisitionModeNewValue = source._acquisitionModeNewValue;
            _acquisitionModeCurrentDbValue = source._acquisitionModeCurrentDbValue;
            _currentDbAcqModeSet = source._currentDbAcqModeSet;
            Timestamp = source.Timestamp;
            _changeStatus = source._changeStatus;
            _changeSource = source._changeSource;
            _user = source._user;
            ChangeSourceObjects = source.ChangeSourceObjects;

            foreach (var prev in source._prevValue)
                AddPrevValue(prev);
        }

        #region Previous Values

        public void AddPrevValue(PropertyDataChange value)
        {
            // Null is ignored, and so is a second entry for a user already listed, so the first
            // stored change for a user wins; two null users count as the same user.
            if (value == null) return;
            if (_prevValue.Any(x => Equals(x.User, value.User))) return;
            _prevValue.Add(value.Clone());
            // Sorted by descending Timestamp so index 0 is the newest, which PopPrevData relies
            // on.
            _prevValue.Sort((x, y) => y.Timestamp.CompareTo(x.Timestamp));

            UpdateStatus();
        }

        /// <summary>
        /// Removes and returns the newest previous change and recomputes status; returns null when
        /// the list is empty.
        /// </summary>
        public PropertyDataChange PopPrevData()
        {
            PropertyDataChange result = null;
            if (PrevData.Count > 0)
            {
                result = PrevData[0];
                PrevData.RemoveAt(0);
                UpdateStatus();
            }
            return result;
        }

        /// <summary>
        /// Get change for specific user name
        /// </summary>
        /// <param name="userName">user name to get</param>
        /// <returns></returns>
        public PropertyDataChange GetUserChange(string userName)
        {
            // Matches user names ignoring case, checking this change first and then the previous
            // ones; returns null when no user matches.
            if (string.Equals(User?.User, userName, StringComparison.OrdinalIgnoreCase))
                return this;
            return PrevData.FirstOrDefault(dataChange => string.Equals(dataChange.User?.User, userName, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        /// <summary>
        /// Compares this change's new value with each previous change's new value as ordinal
        /// strings, and any difference gives the different-values status. Example: own "10" with
        /// previous "10" and "12" gives CurrentAndOtherUsersDifferentValues; two nulls count as
        /// equal.
        /// </summary>
        private ChangeStatus GetCurrentAndOtherUsersStatus()
        {
            var currVal = PDMNewValue?.ToString();
            if (PrevData != null)
            {
                foreach (var prev in PrevData)
                {
                    if (!string.Equals(currVal, prev?.PDMNewValue?.ToString(), StringComparison.Ordinal))
                    {
                        return ChangeStatus.CurrentAndOtherUsersDifferentValues;
                    }
                }
            }
            return ChangeStatus.CurrentAndOtherUsers;
        }

        /// <summary>
        /// Recomputes ChangeStatus in three steps: value comparison, then acquisition mode
        /// comparison, then multi-user overrides that replace whatever the first two produced.
        /// </summary>
        public void UpdateStatus()
        {
            if (string.IsNullOrEmpty(PropertyName)) //don't check value changes for _acqSuffix and _valueSuffix properties
                return;
            var currentUser = LockingInfo.Current;
            // Runs only when the database value was read and both PDM values are set. With old "5"
            // and new "7", database "5" gives Yellow and "7" gives Green. Database "9" gives
            // Yellow if previous changes exist, otherwise Red. The old value is tested first, so
            // old "5", new "5", database "5" gives Yellow.
            if (_currentDbValueSet && IsValueChanged)
            {
                if (_currentDbValue == null)
                {
                    // Both PDM values are non-null inside this block, so a null database value
                    // leads to Red.
                    _changeStatus = PDMOldValue == null ? ChangeStatus.Yellow : (PDMNewValue == null ? ChangeStatus.Green : ChangeStatus.Red);
                }
                else if (_currentDbValue.ToString().Equals(PDMOldValue?.ToString()))
                {
                    _changeStatus = ChangeStatus.Yellow;
                }
                else if (_currentDbValue.ToString().Equals(PDMNewValue?.ToString()))
                {
                    _changeStatus = ChangeStatus.Green;
                }
                else if (_prevValue != null && _prevValue.Count > 0)
                {
                    _changeStatus = ChangeStatus.Yellow;
                }
                else
                {
                    _changeStatus = ChangeStatus.Red;
                }
            }
            else
            {
                _changeStatus = ChangeStatus.None;
            }
            // compare new acquisition mode value with current DB only if set
            if (_currentDbAcqModeSet && IsAcquisitionModeChanged)
            {
                //do not override change performed by another user
                //do not override status, when change is empty (e.g. only object geometry is changed)
                if (_changeStatus == ChangeStatus.None || _changeStatus == ChangeStatus.Green)
                {
                    if (_acquisitionModeNewValue != AcquisitionMode.Unknown)
                    {
                        // A new mode equal to the database mode gives Green, any other mode
                        // Yellow; Yellow, Red and other statuses from the value step are kept.
                        _changeStatus = _acquisitionModeNewValue == _acquisitionModeCurrentDbValue
                            ? ChangeStatus.Green
                            : ChangeStatus.Yellow;
                    }
                }
            }

            //other users change exists for the same property
            var otherUserexists = PrevData?.Any(prevChange => !Equals(prevChange.User, currentUser)) ?? false;
            //current user change exists for the same property
            var currentUserExists = PrevData?.Any(prevChange => Equals(prevChange.User, currentUser)) ?? false;

            // Users are compared here with LockingInfo equality, not the name match of
            // CanBeRemoved. If another user owns this change, the status becomes Other, or the
            // combined status when the current user also has a previous change. If it is the
            // current user's own change and another user has one, the combined status applies.
            if (!currentUser.Equals(_user)) //has changes by other user and user has made change as well, or vice versa
            {
                _changeStatus = ChangeStatus.Other;

                //check explicitly set values from the same user
                if (_user != null && PrevData != null && currentUserExists) 
                {
                    _changeStatus = GetCurrentAndOtherUsersStatus();
                }
            }
            else if (otherUserexists)
            {
                _changeStatus = GetCurrentAndOtherUsersStatus();
            }
        }
    }
}
