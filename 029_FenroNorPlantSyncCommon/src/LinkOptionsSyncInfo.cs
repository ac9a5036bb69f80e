/*
 * Holds six independent on/off choices for synchronizing link files and raises Changed whenever
 * any of them actually flips. Each setter compares before writing and raises the event only on a
 * real change, while SynchronizeAll turns every flag on and raises at most one event for the whole
 * batch. Synchronize reports whether any flag is on, and Equals treats two instances as equal when
 * all six flags match.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{

    /// <summary>
    /// Sealed, so the exact type test in Equals accepts only instances of this class.
    /// </summary>
    public sealed class LinkOptionsSyncInfo : ISyncInfo
    {
        #region ISyncInfo implementation.
        /// <summary>
        /// Handlers receive the sender and EventArgs.Empty, so they must read the properties to
        /// learn which flag changed.
        /// </summary>
        public event EventHandler Changed;

        //*******************************************************************
        /// <summary>
        /// Returns true if the current options should be synchronized (the user has selected at least one of the 2 options).
        /// </summary>
        [XmlIgnore]
        public bool Synchronize
        {
            get
            {
                // Computed on every read from all six fields, so it needs no storage; XmlIgnore
                // keeps XmlSerializer from writing it. Example: only SyncSqlScriptFile on gives
                // true, all six off gives false.
                return _addConfigurationFile || _removeConfigurationFile || _overwriteConfigurationFile || _overwriteDataSourceFile || _syncSqlScriptFile || _syncSettingsFile;
            }
        }
        #endregion

        //*******************************************************************

        bool _addConfigurationFile;
        /// <summary>
        /// Every flag starts false, so a new instance reports Synchronize as false until a setter
        /// or SynchronizeAll turns one on.
        /// </summary>
        bool _removeConfigurationFile;
        bool _overwriteConfigurationFile;
        bool _overwriteDataSourceFile;
        bool _syncSqlScriptFile;
        /// <summary>
        /// Adding a flag means updating Synchronize, Equals and SynchronizeAll as well as adding
        /// its property.
        /// </summary>
        bool _syncSettingsFile;

        //*******************************************************************
        /// <summary>
        /// Determines if configuration should be added to project.
        /// </summary>
        public bool AddConfigurationFile
        {
            get
            {
                return _addConfigurationFile;
            }
            set 
            {
                // Assigning the value a flag already holds raises nothing; the same
                // compare-then-raise pattern is repeated in each of the six setters.
                if (_addConfigurationFile != value)
                {
                    _addConfigurationFile = value;
                    // The event is raised after the field is written, so a handler reading the
                    // property sees the new value.
                    RaiseChangedEvent();
                }
            }
        }

        //*******************************************************************
        /// <summary>
        /// Determines if configuration should be removed from project.
        /// </summary>
        public bool RemoveConfigurationFile
        {
            get
            {
                return _removeConfigurationFile;
            }
            set
            {
                if (_removeConfigurationFile != value)
                {
                    _removeConfigurationFile = value;
                    RaiseChangedEvent();
                }
            }
        }

        //*******************************************************************
        /// <summary>
        /// Determines if configuration should be overwritten in project.
        /// </summary>
        public bool OverwriteConfigurationFile
        {
            get
            {
                return _overwriteConfigurationFile;
            }
            set
            {
                if (_overwriteConfigurationFile != value)
                {
                    _overwriteConfigurationFile = value;
                    RaiseChangedEvent();
                }
            }
        }

        //*******************************************************************
        /// <summary>
        /// Determines if Link Data Location File should be overwritten in project.
        /// </summary>
        public bool OverwriteDataSourceFile
        {
            get
            {
                return _overwriteDataSourceFile;
            }
            set
            {
                if (_overwriteDataSourceFile != value)
                {
                    _overwriteDataSourceFile = value;
                    RaiseChangedEvent();
                }
            }
        }

        //*******************************************************************
        /// <summary>
        /// Determines if SQL Script File should be overwritten in project.
        /// </summary>
        public bool SyncSqlScriptFile
        {
            get
            {
                return _syncSqlScriptFile;
            }
            set
            {
                if (_syncSqlScriptFile != value)
                {
                    _syncSqlScriptFile = value;
                    RaiseChangedEvent();
                }
            }
        }

        //*******************************************************************
        /// <summary>
        /// Determines if Settings File should be overwritten in project.
        /// </summary>
        public bool SyncSettingsFile
        {
            get
            {
                return _syncSettingsFile;
            }
            set
            {
                if (_syncSettingsFile != value)
                {
                    _syncSettingsFile = value;
                    RaiseChangedEvent();
                }
            }
        }

        //*******************************************************************
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // A null argument or any other runtime type returns false before the cast, so the cast
            // cannot throw.
            if (obj == null || this.GetType() != obj.GetType()) return false;
            LinkOptionsSyncInfo compare = (LinkOptionsSyncInfo)obj;
            // All six flags must match; the order of the checks does not change the result, it
            // only decides where the comparison stops.
            return compare.AddConfigurationFile == this.AddConfigurationFile
                && compare.RemoveConfigurationFile == this.RemoveConfigurationFile
                && compare.OverwriteConfigurationFile == this.OverwriteConfigurationFile
                && compare.OverwriteDataSourceFile == this.OverwriteDataSourceFile
                && compare.SyncSqlScriptFile == this.SyncSqlScriptFile
                && compare.SyncSettingsFile == this.SyncSettingsFile;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Select all the properties.
        /// </summary>
        public void SynchronizeAll()
        {
            // Fields are written directly rather than through the setters so that switching on
            // several flags raises Changed once instead of once per flag. Example: with two flags
            // already on, four are switched on and one event fires; with all six already on,
            // nothing fires.
            bool somethingChanged = false;

            // No flag is ever cleared here; a flag already on is left alone and does not count as
            // a change.
            if (!_addConfigurationFile)
            {
                _addConfigurationFile = true;
                somethingChanged = true;
            }

            if (!_removeConfigurationFile)
            {
                _removeConfigurationFile = true;
                somethingChanged = true;
            }

            if (!_overwriteConfigurationFile)
            {
                _overwriteConfigurationFile = true;
                somethingChanged = true;
            }

            if (!_overwriteDataSourceFile)
            {
                _overwriteDataSourceFile = true;
                somethingChanged = true;
            }

            if (!_syncSqlScriptFile)
            {
                _syncSqlScriptFile = true;
                somethingChanged = true;
            }

            if (!_syncSettingsFile)
            {
                _syncSettingsFile = true;
                somethingChanged = true;
            }

            // The event fires only when at least one field went from false to true and a handler
            // is subscribed.
            if (somethingChanged && Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shared by the six setters; with no subscribers it does nothing.
        /// </summary>
        private void RaiseChangedEvent()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}
