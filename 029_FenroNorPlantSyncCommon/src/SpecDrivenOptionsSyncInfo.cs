/*
 * Holds eight independent flags, all false on a new instance. They cover add, remove and overwrite
 * of configuration files, an overwrite flag for a data-source file, two settings switches, and add
 * and remove of relationship types. Setters store a value and raise Changed only on a real change,
 * SynchronizeAll sets every flag with at most one event, and Synchronize reports whether any flag
 * is on. Equals compares all eight flags by value. The class is not sealed and its notifier is
 * protected, so a subclass can raise Changed the same way.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{
    public class SpecDrivenOptionsSyncInfo : ISyncInfo
    {
        bool _addConfigurationFiles = false;
        bool _removeConfigurationFiles = false;
        bool _overwriteConfigurationFiles = false;
        bool _overwriteDataSourceFile = false;
        bool _synchronizeTreeSettings = false;
        bool _synchronizeSettings = false;
        bool _addRelationshipTypes = false;
        bool _removeRelationshipTypes = false;

        #region ISyncInfo Members

        /// <summary>
        /// Raised after the field is updated, so handlers already see the new value; the sender is
        /// this instance.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Recomputed from the fields on each read, so it is not written to XML. With only
        /// _removeRelationshipTypes set, seven false checks run before it returns true.
        /// </summary>
        [XmlIgnore]
        public bool Synchronize
        {
            get
            {
                return _addConfigurationFiles ||
                _removeConfigurationFiles ||
                _overwriteConfigurationFiles ||
                _overwriteDataSourceFile ||
                _synchronizeTreeSettings ||
                    _synchronizeSettings ||
                    _addRelationshipTypes ||
                    _removeRelationshipTypes;
            }
        }

        #endregion

        /// <summary>
        /// Add, remove and overwrite of configuration files are separate flags; no code here stops
        /// add and remove from both being true.
        /// </summary>
        public bool AddConfigurationFiles
        {
            get { return _addConfigurationFiles; }
            set
            {
                if (_addConfigurationFiles != value)
                {
                    _addConfigurationFiles = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool RemoveConfigurationFiles
        {
            get { return _removeConfigurationFiles; }
            set
            {
                if (_removeConfigurationFiles != value)
                {
                    _removeConfigurationFiles = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool OverwriteConfigurationFiles
        {
            get { return _overwriteConfigurationFiles; }
            set
            {
                if (_overwriteConfigurationFiles != value)
                {
                    _overwriteConfigurationFiles = value;
                    RaiseChangedEvent();
                }
            }
        }
        /// <summary>
        /// Independent of OverwriteConfigurationFiles: setting one leaves the other unchanged.
        /// </summary>
        public bool OverwriteDataSourceFile
        {
            get { return _overwriteDataSourceFile; }
            set
            {
                if (_overwriteDataSourceFile != value)
                {
                    _overwriteDataSourceFile = value;
                    RaiseChangedEvent();
                }
            }
        }
        /// <summary>
        /// Tree settings and general settings are two separate switches, and each can be turned on
        /// without the other.
        /// </summary>
        public bool SynchronizeTreeSettings
        {
            get { return _synchronizeTreeSettings; }
            set
            {
                if (_synchronizeTreeSettings != value)
                {
                    _synchronizeTreeSettings = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool SynchronizeSettings
        {
            get { return _synchronizeSettings; }
            set
            {
                if (_synchronizeSettings != value)
                {
                    _synchronizeSettings = value;
                    RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Relationship types have add and remove flags but no overwrite flag.
        /// </summary>
        public bool AddRelationshipTypes
        {
            get { return _addRelationshipTypes; }
            set
            {
                if (_addRelationshipTypes != value)
                {
                    _addRelationshipTypes = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool RemoveRelationshipTypes
        {
            get { return _removeRelationshipTypes; }
            set
            {
                if (_removeRelationshipTypes != value)
                {
                    _removeRelationshipTypes = value;
                    RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Writes the fields directly so the eight setters do not each fire, and ends through
        /// RaiseChangedEvent, so the single event goes out the same way as from a setter. Example:
        /// with AddConfigurationFiles and SynchronizeSettings already true, six fields change and
        /// one event fires; with all eight true, no event fires.
        /// </summary>
        public void SynchronizeAll()
        {
            bool raiseChangedEvent = false;
            if (_addConfigurationFiles == false)
            {
                _addConfigurationFiles = true;
                raiseChangedEvent = true;
            }
            if (_removeConfigurationFiles == false)
            {
                _removeConfigurationFiles = true;
                raiseChangedEvent = true;
            }
            if (_overwriteConfigurationFiles == false)
            {
                _overwriteConfigurationFiles = true;
                raiseChangedEvent = true;
            }
            if (_overwriteDataSourceFile == false)
            {
                _overwriteDataSourceFile = true;
                raiseChangedEvent = true;
            }
            if (_synchronizeTreeSettings == false)
            {
                _synchronizeTreeSettings = true;
                raiseChangedEvent = true;
            }
            if (_synchronizeSettings == false)
            {
                _synchronizeSettings = true;
                raiseChangedEvent = true;
            }

            if (_addRelationshipTypes == false)
            {
                _addRelationshipTypes = true;
                raiseChangedEvent = true;
            }
            if (_removeRelationshipTypes == false)
            {
                _removeRelationshipTypes = true;
                raiseChangedEvent = true;
            }

            // Reached once, after every flag has been set, so handlers observe the complete
            // all-true state.
            if (raiseChangedEvent)
                RaiseChangedEvent();
        }

        /// <summary>
        /// The as cast lets a derived instance through, so it can equal a base instance when the
        /// eight flags match. Null or an unrelated type yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as SpecDrivenOptionsSyncInfo;
            return o != null && (o.AddConfigurationFiles == AddConfigurationFiles &&
            o.RemoveConfigurationFiles == RemoveConfigurationFiles &&
            o.OverwriteConfigurationFiles == OverwriteConfigurationFiles &&
            o.OverwriteDataSourceFile == OverwriteDataSourceFile &&
                o.SynchronizeTreeSettings == SynchronizeTreeSettings &&
                o.SynchronizeSettings == SynchronizeSettings &&
                o.AddRelationshipTypes == AddRelationshipTypes &&
                o.RemoveRelationshipTypes == RemoveRelationshipTypes);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Protected so derived classes can notify through the same event. It does nothing when no
        /// handlers are attached.
        /// </summary>
        protected void RaiseChangedEvent()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
