/*
 * Holds eleven independent on/off choices for synchronizing link configuration, data source, SQL
 * script, calculation configuration, properties palette and relationship type data, and raises
 * Changed whenever one actually flips. Setters write only on a real change and then raise the
 * event; SynchronizeAll turns every flag on and raises at most one event. Synchronize is true when
 * any flag is on, and Equals compares all eleven flags.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{

    /// <summary>
    /// Not sealed, and its event raiser is protected, so a derived class can notify subscribers;
    /// Equals uses an as cast, so a derived instance with the same eleven flags also compares
    /// equal.
    /// </summary>
    public class PDMOptionsSyncInfo : ISyncInfo
    {
        #region ISyncInfo implementation.
        //*******************************************************************
        /// <summary>
        /// Returns true if any options should be synchronized.
        /// </summary>
        [XmlIgnore]
        public bool Synchronize
        {
            get
            {
                // An OR over all eleven fields, read fresh each time; XmlIgnore keeps
                // XmlSerializer from writing this derived value. Example: only
                // RemoveRelationshipTypes on gives true; all eleven off gives false.
                return _addLinkConfigurationFile || _removeLinkConfigurationFile || _overwriteLinkConfigurationFile || 
                _overwriteLinkDataSourceFile || _synchronizeSQLScriptFile || _addCalculationConfigurationFile || 
                _removeCalculationConfigurationFile || _overwriteCalculationConfigurationFile || 
                _synchronizePropertiesPalette || _addRelationshipTypes || _removeRelationshipTypes;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised with EventArgs.Empty, so handlers learn that something changed but not which
        /// flag; they must read the properties to find out.
        /// </summary>
        public event EventHandler Changed;
        #endregion Events

        #region Fields
        /// <summary>
        /// Each backing field starts false, so a new instance has nothing selected and Synchronize
        /// returns false.
        /// </summary>
        private bool _addLinkConfigurationFile;
        /// <summary>
        /// Determines if link configuration should be added to project.
        /// </summary>
        public bool AddLinkConfigurationFile
        {
            get
            {
                return this._addLinkConfigurationFile;
            }
            set
            {
                // Comparing before writing means assigning the current value raises no event; all
                // eleven setters follow this pattern.
                if (this._addLinkConfigurationFile != value)
                {
                    this._addLinkConfigurationFile = value;
                    // The event is raised after the field is written, so a handler reading the
                    // property sees the new value.
                    RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Add, remove and overwrite flags for the same file are independent; nothing in this class
        /// keeps two of them from being on together, and SynchronizeAll turns all three on.
        /// </summary>
        private bool _removeLinkConfigurationFile;
        /// <summary>
        /// Determines if link configuration should be removed from project.
        /// </summary>
        public bool RemoveLinkConfigurationFile
        {
            get
            {
                return this._removeLinkConfigurationFile;
            }
            set
            {
                if (this._removeLinkConfigurationFile != value)
                {
                    this._removeLinkConfigurationFile = value;
                    RaiseChangedEvent();
                }
            }
        }

        private bool _overwriteLinkConfigurationFile;
        /// <summary>
        /// Determines if link configuration should be overwritten in project.
        /// </summary>
        public bool OverwriteLinkConfigurationFile
        {
            get
            {
                return this._overwriteLinkConfigurationFile;
            }
            set
            {
                if (this._overwriteLinkConfigurationFile != value)
                {
                    this._overwriteLinkConfigurationFile = value;
                    RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Separate from the three link configuration flags, so a data source overwrite can be
        /// chosen without any of them.
        /// </summary>
        private bool _overwriteLinkDataSourceFile;
        /// <summary>
        /// Determines if Link Data Location File should be overwritten in project.
        /// </summary>
        public bool OverwriteLinkDataSourceFile
        {
            get
            {
                return this._overwriteLinkDataSourceFile;
            }
            set
            {
                if (this._overwriteLinkDataSourceFile != value)
                {
                    this._overwriteLinkDataSourceFile = value;
                    RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Counts toward Synchronize like any other flag and has no dependency on the link flags
        /// above it.
        /// </summary>
        private bool _synchronizeSQLScriptFile;
        /// <summary>
        /// Determines if synchronizeSQLScript File should be overwritten in project.
        /// </summary>
        public bool SynchronizeSQLScriptFile
        {
            get
            {
                return this._synchronizeSQLScriptFile;
            }
            set
            {
                if (this._synchronizeSQLScriptFile != value)
                {
                    this._synchronizeSQLScriptFile = value;
                    RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Calculation configuration has its own add, remove and overwrite trio, parallel to the
        /// link trio and equally independent of it.
        /// </summary>
        private bool _addCalculationConfigurationFile;
        /// <summary>
        /// Determines if calculation configuration should be added to project.
        /// </summary>
        public bool AddCalculationConfigurationFile
        {
            get
            {
                return this._addCalculationConfigurationFile;
            }
            set
            {
                if (this._addCalculationConfigurationFile != value)
                {
                    this._addCalculationConfigurationFile = value;
                    RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Removal of calculation configuration is tracked separately from adding it, so both can
        /// be requested in one sync.
        /// </summary>
        private bool _removeCalculationConfigurationFile;
        /// <summary>
        /// Determines if calculation configuration should be removed from project.
        /// </summary>
        public bool RemoveCalculationConfigurationFile
        {
            get
            {
                return this._removeCalculationConfigurationFile;
            }
            set
            {
                if (this._removeCalculationConfigurationFile != value)
                {
                    this._removeCalculationConfigurationFile = value;
                    RaiseChangedEvent();
                }
            }
        }

        private bool _overwriteCalculationConfigurationFile;
        /// <summary>
        /// Determines if calculation configuration should be overwritten in project.
        /// </summary>
        public bool OverwriteCalculationConfigurationFile
        {
            get
            {
                return this._overwriteCalculationConfigurationFile;
            }
            set
            {
                if (this._overwriteCalculationConfigurationFile != value)
                {
                    this._overwriteCalculationConfigurationFile = value;
                    RaiseChangedEvent();
                }
            }
        }

         /// <summary>
         /// Single flag for the properties palette; like the others it is included in Synchronize,
         /// Equals and SynchronizeAll.
         /// </summary>
         private bool _synchronizePropertiesPalette;
        /// <summary>
        /// Determines if properties palette data should be overwritten in project.
        /// </summary>
        public bool SynchronizePropertiesPalette
        {
            get
            {
                return this._synchronizePropertiesPalette;
            }
            set
            {
                if (this._synchronizePropertiesPalette != value)
                {
                    this._synchronizePropertiesPalette = value;
                    RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Relationship types have only add and remove flags, with no overwrite counterpart.
        /// </summary>
        private bool _addRelationshipTypes;
        /// <summary>
        /// Determines if relationship types should be added to project.
        /// </summary>
        public bool AddRelationshipTypes
        {
            get
            {
                return this._addRelationshipTypes;
            }
            set
            {
                if (this._addRelationshipTypes != value)
                {
                    this._addRelationshipTypes = value;
                    RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// The last of the eleven fields read by Synchronize, Equals and SynchronizeAll; adding a
        /// new flag means updating all three as well as writing its property.
        /// </summary>
        private bool _removeRelationshipTypes;
        /// <summary>
        /// Determines if relationship types should be removed from project.
        /// </summary>
        public bool RemoveRelationshipTypes
        {
            get
            {
                return this._removeRelationshipTypes;
            }
            set
            {
                if (this._removeRelationshipTypes != value)
                {
                    this._removeRelationshipTypes = value;
                    RaiseChangedEvent();
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Select all the properties.
        /// </summary>
        public void SynchronizeAll()
        {
            // Flags are written through their fields, not their setters, so turning on several of
            // them raises Changed once rather than up to eleven times.
            bool somethingChanged = false;

            // Only a flag that is still off is switched on and counted as a change; flags already
            // on are untouched and no flag is ever cleared.
            if (!this._addLinkConfigurationFile)
            {
                this._addLinkConfigurationFile = true;
                somethingChanged = true;
            }

            if (!this._removeLinkConfigurationFile)
            {
                this._removeLinkConfigurationFile = true;
                somethingChanged = true;
            }

            if (!this._overwriteLinkConfigurationFile)
            {
                this._overwriteLinkConfigurationFile = true;
                somethingChanged = true;
            }

            if (!this._overwriteLinkDataSourceFile)
            {
                this._overwriteLinkDataSourceFile = true;
                somethingChanged = true;
            }

            if (!this._synchronizeSQLScriptFile)
            {
                this._synchronizeSQLScriptFile = true;
                somethingChanged = true;
            }

            if (!this._addCalculationConfigurationFile)
            {
                this._addCalculationConfigurationFile = true;
                somethingChanged = true;
            }

            if (!this._removeCalculationConfigurationFile)
            {
                this._removeCalculationConfigurationFile = true;
                somethingChanged = true;
            }

            if (!this._overwriteCalculationConfigurationFile)
            {
                this._overwriteCalculationConfigurationFile = true;
                somethingChanged = true;
            }

            if (!this._synchronizePropertiesPalette)
            {
                this._synchronizePropertiesPalette = true;
                somethingChanged = true;
            }

            if (!this._addRelationshipTypes)
            {
                this._addRelationshipTypes = true;
                somethingChanged = true;
            }

            if (!this._removeRelationshipTypes)
            {
                this._removeRelationshipTypes = true;
                somethingChanged = true;
            }

            // Example: with three flags already on, eight are switched on and one event fires;
            // with all eleven on, no event fires.
            if (somethingChanged)
                this.RaiseChangedEvent();
        }

        public override bool Equals(object obj)
        {
            // The as cast yields null for a null argument or an unrelated type, which makes the
            // whole expression false without throwing.
            PDMOptionsSyncInfo objectToCompare = obj as PDMOptionsSyncInfo;
            // Every one of the eleven flags must match; the comparison stops at the first
            // difference.
            return (objectToCompare != null)
                && objectToCompare.AddLinkConfigurationFile == this.AddLinkConfigurationFile
                && objectToCompare.RemoveLinkConfigurationFile == this.RemoveLinkConfigurationFile
                && objectToCompare.OverwriteLinkConfigurationFile == this.OverwriteLinkConfigurationFile
                && objectToCompare.OverwriteLinkDataSourceFile == this.OverwriteLinkDataSourceFile
                && objectToCompare.SynchronizeSQLScriptFile == this.SynchronizeSQLScriptFile
                && objectToCompare.AddCalculationConfigurationFile == this.AddCalculationConfigurationFile
                && objectToCompare.RemoveCalculationConfigurationFile == this.RemoveCalculationConfigurationFile
                && objectToCompare.OverwriteCalculationConfigurationFile == this.OverwriteCalculationConfigurationFile
                && objectToCompare.SynchronizePropertiesPalette == this.SynchronizePropertiesPalette
                && objectToCompare.AddRelationshipTypes == this.AddRelationshipTypes
                && objectToCompare.RemoveRelationshipTypes == this.RemoveRelationshipTypes;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Protected rather than private so derived classes can reuse it; it does nothing when
        /// there are no subscribers.
        /// </summary>
        protected void RaiseChangedEvent()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
        #endregion
    }
}
