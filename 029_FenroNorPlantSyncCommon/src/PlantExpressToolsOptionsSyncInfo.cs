/*
 * Holds twenty-eight independent flags that choose which groups of tool options to synchronize,
 * all false on a new instance. The calc config, list config and selection list config files each
 * have separate add, remove and overwrite flags. Three data-source files have overwrite flags of
 * their own, and the rest of the flags are single sync switches. Each setter stores its field and
 * raises Changed only when the value differs, while SynchronizeAll turns every flag on with at
 * most one event. Synchronize is the OR of all twenty-eight flags, and Equals requires every one
 * of them to match.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public sealed class PlantExpressToolsOptionsSyncInfo : ISyncInfo
    {
        /// <summary>
        /// The first three fields are plain sync switches. No field depends on another, and no code
        /// here enforces any combination between them.
        /// </summary>
        bool _syncAssembly = false;
        bool _syncBoltSettings = false;
        bool _syncBoltCatalog = false;
        /// <summary>
        /// Add, remove and overwrite for the calc config file are separate flags, so any mix can be
        /// set, including add together with remove.
        /// </summary>
        bool _addCalcConfigFile = false;
        bool _removeCalcConfigFile = false;
        bool _overwriteCalcConfigFile = false;
        bool _syncChangeLog = false;
        bool _syncPropertiesPalette = false;
        bool _syncAssignTag = false;
        bool _syncCoordinates = false;
        bool _syncDWGExport = false;
        bool _syncFromTo = false;
        /// <summary>
        /// The same add, remove and overwrite trio for the list config file, followed by a separate
        /// overwrite flag for its data-source file that changes independently of the trio.
        /// </summary>
        bool _addListConfigFile = false;
        bool _removeListConfigFile = false;
        bool _overwriteListConfigFile = false;
        bool _overwriteListConfigDataSourceFile = false;
        bool _syncOPC = false;
        bool _syncCategorySettings = false;
        bool _syncSelectionListSettings = false;
        /// <summary>
        /// A data-source overwrite flag that sits beside the selection list settings switch;
        /// setting one does not touch the other.
        /// </summary>
        bool _overwriteSelectionListSettingsDataSourceFile = false;
        bool _syncRenumber = false;
        /// <summary>
        /// A trio and a data-source flag for the selection list config file, in the same layout as
        /// the list config fields.
        /// </summary>
        bool _addSelectionListConfigFile = false;
        bool _removeSelectionListConfigFile = false;
        bool _overwriteSelectionListConfigFile = false;
        bool _overwriteSelectionListConfigDataSourceFile = false;
        /// <summary>
        /// The three Symbols switches end the field list, and they are also the last terms checked
        /// in Synchronize, Equals and SynchronizeAll.
        /// </summary>
        bool _syncSymbolsCategories = false;
        bool _syncSymbolsCustomClasses = false;
        bool _syncSymbolsState = false;

        /// <summary>
        /// Raised after the new value is stored, with this instance as sender and EventArgs.Empty
        /// as args. A single setter call raises it at most once.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Evaluated on each read and never stored, hence XmlIgnore. The chain stops at the first
        /// true field in declaration order: with only _syncSymbolsState set, twenty-seven false
        /// checks run before it returns true; with nothing set, it returns false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Synchronize 
        { 
            get 
            {
                return _syncAssembly ||
                       _syncBoltSettings ||
                       _syncBoltCatalog ||
                       _addCalcConfigFile ||
                       _removeCalcConfigFile ||
                       _overwriteCalcConfigFile ||
                       _syncChangeLog ||
                       _syncPropertiesPalette ||
                       _syncAssignTag ||
                       _syncCoordinates ||
                       _syncDWGExport ||
                       _syncFromTo ||
                       _addListConfigFile ||
                       _removeListConfigFile ||
                       _overwriteListConfigFile ||
                       _overwriteListConfigDataSourceFile ||
                       _syncOPC ||
                       _syncCategorySettings ||
                       _syncSelectionListSettings ||
                       _overwriteSelectionListSettingsDataSourceFile ||
                       _syncRenumber ||
                       _addSelectionListConfigFile ||
                       _removeSelectionListConfigFile ||
                       _overwriteSelectionListConfigFile ||
                       _overwriteSelectionListConfigDataSourceFile ||
                       _syncSymbolsCategories ||
                       _syncSymbolsCustomClasses ||
                       _syncSymbolsState;
            } 
        }
        /// <summary>
        /// Every property in this class has this shape. The getter returns the field, and the
        /// setter stores and notifies only when the value changes, so setting the same value twice
        /// raises one event.
        /// </summary>
        public bool SyncAssembly        { get { return _syncAssembly; } 
            set
            {
                if (_syncAssembly != value)
                {
                    _syncAssembly = value;
                    RaiseChangedEvent();
                }
            }
        
        }
        /// <summary>
        /// Bolt settings and bolt catalog are separate switches; turning one on leaves the other as
        /// it was.
        /// </summary>
        public bool SyncBoltSettings        { get { return _syncBoltSettings; } 
            set
            {
                if (_syncBoltSettings != value)
                {
                    _syncBoltSettings = value;
                    RaiseChangedEvent();
                }
            }
        
        }
        public bool SyncBoltCatalog        { get { return _syncBoltCatalog; } 
            set
            {
                if (_syncBoltCatalog != value)
                {
                    _syncBoltCatalog = value;
                    RaiseChangedEvent();
                }
            }
        
        }
        /// <summary>
        /// The three calc config properties each raise their own event, so setting all three by
        /// hand raises three events, whereas SynchronizeAll raises only one.
        /// </summary>
        public bool AddCalcConfigFile        { get { return _addCalcConfigFile; } 
            set
            {
                if (_addCalcConfigFile != value)
                {
                    _addCalcConfigFile = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool RemoveCalcConfigFile        { get { return _removeCalcConfigFile; } 
            set
            {
                if (_removeCalcConfigFile != value)
                {
                    _removeCalcConfigFile = value;
                    RaiseChangedEvent();
                }
            }
        }
        /// <summary>
        /// Setting OverwriteCalcConfigFile to true and then back to false raises two events, and
        /// the instance ends equal to how it began.
        /// </summary>
        public bool OverwriteCalcConfigFile        { get { return _overwriteCalcConfigFile; } 
            set
            {
                if (_overwriteCalcConfigFile != value)
                {
                    _overwriteCalcConfigFile = value;
                    RaiseChangedEvent();
                }
            }
        }
        /// <summary>
        /// On an otherwise all-false instance, setting SyncChangeLog to true flips Synchronize from
        /// false to true, and handlers can already observe that inside the event.
        /// </summary>
        public bool SyncChangeLog        { get { return _syncChangeLog; } 
            set
            {
                if (_syncChangeLog != value)
                {
                    _syncChangeLog = value;
                    RaiseChangedEvent();
                }
            }
        
        }  
        public bool SyncPropertiesPalette { get { return _syncPropertiesPalette; }
            set
            {
                if (_syncPropertiesPalette != value)
                {
                    _syncPropertiesPalette = value;
                    RaiseChangedEvent();
                }
            }
        
        }
        public bool SyncAssignTag        { get { return _syncAssignTag; } 
            set
            {
                if (_syncAssignTag != value)
                {
                    _syncAssignTag = value;
                    RaiseChangedEvent();
                }
            }
        
        }
        public bool SyncCoordinates        { get { return _syncCoordinates; } 
            set
            {
                if (_syncCoordinates != value)
                {
                    _syncCoordinates = value;
                    RaiseChangedEvent();
                }
            }
        
        }
        /// <summary>
        /// Setting this switch alone is enough to make Synchronize true; no other flag is required.
        /// </summary>
        public bool SyncDWGExport { get { return _syncDWGExport; }
            set
            {
                if (_syncDWGExport != value)
                {
                    _syncDWGExport = value;
                    RaiseChangedEvent();
                }
            }
        
        }
        public bool SyncFromTo { get { return _syncFromTo; }
            set
            {
                if (_syncFromTo != value)
                {
                    _syncFromTo = value;
                    RaiseChangedEvent();
                }
            }
        
        }
        /// <summary>
        /// The list config trio works like the calc config flags, with each flag set on its own.
        /// </summary>
        public bool AddListConfigFile        { get { return _addListConfigFile; } 
            set
            {
                if (_addListConfigFile != value)
                {
                    _addListConfigFile = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool RemoveListConfigFile        { get { return _removeListConfigFile; } 
            set
            {
                if (_removeListConfigFile != value)
                {
                    _removeListConfigFile = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool OverwriteListConfigFile        { get { return _overwriteListConfigFile; } 
            set
            {
                if (_overwriteListConfigFile != value)
                {
                    _overwriteListConfigFile = value;
                    RaiseChangedEvent();
                }
            }
        }
        /// <summary>
        /// OverwriteListConfigFile does not imply this flag; Equals and Synchronize check the two
        /// separately.
        /// </summary>
        public bool OverwriteListConfigDataSourceFile        { get { return _overwriteListConfigDataSourceFile; } 
            set
            {
                if (_overwriteListConfigDataSourceFile != value)
                {
                    _overwriteListConfigDataSourceFile = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool SyncOPC        { get { return _syncOPC; } 
            set
            {
                if (_syncOPC != value)
                {
                    _syncOPC = value;
                    RaiseChangedEvent();
                }
            }
        
        }
        /// <summary>
        /// Independent of SyncSelectionListSettings and of the selection list data-source flags.
        /// </summary>
        public bool SyncCategorySettings        { get { return _syncCategorySettings; } 
            set
            {
                if (_syncCategorySettings != value)
                {
                    _syncCategorySettings = value;
                    RaiseChangedEvent();
                }
            }
        
        }
        public bool SyncSelectionListSettings        { get { return _syncSelectionListSettings; } 
            set
            {
                if (_syncSelectionListSettings != value)
                {
                    _syncSelectionListSettings = value;
                    RaiseChangedEvent();
                }
            }
        
        }
        /// <summary>
        /// Placed next to SyncSelectionListSettings in field and check order, but set and compared
        /// separately.
        /// </summary>
        public bool OverwriteSelectionListSettingsDataSourceFile        { get { return _overwriteSelectionListSettingsDataSourceFile; } 
            set
            {
                if (_overwriteSelectionListSettingsDataSourceFile != value)
                {
                    _overwriteSelectionListSettingsDataSourceFile = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool SyncRenumber        { get { return _syncRenumber; } 
            set
            {
                if (_syncRenumber != value)
                {
                    _syncRenumber = value;
                    RaiseChangedEvent();
                }
            }
        
        }
        /// <summary>
        /// The selection list config trio, followed by its own data-source overwrite flag.
        /// </summary>
        public bool AddSelectionListConfigFile        { get { return _addSelectionListConfigFile; } 
            set
            {
                if (_addSelectionListConfigFile != value)
                {
                    _addSelectionListConfigFile = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool RemoveSelectionListConfigFile        { get { return _removeSelectionListConfigFile; } 
            set
            {
                if (_removeSelectionListConfigFile != value)
                {
                    _removeSelectionListConfigFile = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool OverwriteSelectionListConfigFile        { get { return _overwriteSelectionListConfigFile; } 
            set
            {
                if (_overwriteSelectionListConfigFile != value)
                {
                    _overwriteSelectionListConfigFile = value;
                    RaiseChangedEvent();
                }
            }
        }
        /// <summary>
        /// The third data-source overwrite flag, which does not depend on
        /// OverwriteSelectionListConfigFile.
        /// </summary>
        public bool OverwriteSelectionListConfigDataSourceFile        { get { return _overwriteSelectionListConfigDataSourceFile; } 
            set
            {
                if (_overwriteSelectionListConfigDataSourceFile != value)
                {
                    _overwriteSelectionListConfigDataSourceFile = value;
                    RaiseChangedEvent();
                }
            }
        }
        /// <summary>
        /// The order of the three Symbols properties does not affect any result, since each check
        /// reads only its own independent field.
        /// </summary>
        public bool SyncSymbolsCategories { get { return _syncSymbolsCategories; }
            set
            {
                if (_syncSymbolsCategories != value)
                {
                    _syncSymbolsCategories = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool SyncSymbolsCustomClasses { get { return _syncSymbolsCustomClasses; }
            set
            {
                if (_syncSymbolsCustomClasses != value)
                {
                    _syncSymbolsCustomClasses = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool SyncSymbolsState { get { return _syncSymbolsState; }
            set
            {
                if (_syncSymbolsState != value)
                {
                    _syncSymbolsState = value;
                    RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// The exact type test rejects null and every other type. Because the class is sealed, it
        /// behaves the same as an is check.
        /// </summary>
        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // Return true if the fields match:
            PlantExpressToolsOptionsSyncInfo p = (PlantExpressToolsOptionsSyncInfo)obj;
            // Reads p's private fields directly, which C# allows within the same class. All
            // twenty-eight must match, and the chain stops at the first difference: two instances
            // that differ only in _syncFromTo fail at the twelfth comparison.
            return (p._syncAssembly == _syncAssembly) &&
                (p._syncBoltSettings == _syncBoltSettings) &&
            (p._syncBoltCatalog == _syncBoltCatalog) &&
            (p._addCalcConfigFile == _addCalcConfigFile) &&
            (p._removeCalcConfigFile == _removeCalcConfigFile) &&
                (p._overwriteCalcConfigFile == _overwriteCalcConfigFile) &&
                (p._syncChangeLog == _syncChangeLog) &&
            (p._syncPropertiesPalette == _syncPropertiesPalette) &&
            (p._syncAssignTag == _syncAssignTag) &&
            (p._syncCoordinates == _syncCoordinates) &&
            (p._syncDWGExport == _syncDWGExport) &&
            (p._syncFromTo == _syncFromTo) &&
            (p._addListConfigFile == _addListConfigFile) &&
            (p._removeListConfigFile == _removeListConfigFile) &&
            (p._overwriteListConfigFile == _overwriteListConfigFile) &&
            (p._overwriteListConfigDataSourceFile == _overwriteListConfigDataSourceFile) &&
                (p._syncOPC == _syncOPC) &&
                (p._syncCategorySettings == _syncCategorySettings) &&
                (p._syncSelectionListSettings == _syncSelectionListSettings) &&
                (p._overwriteSelectionListSettingsDataSourceFile == _overwriteSelectionListSettingsDataSourceFile) &&
                (p._syncRenumber == _syncRenumber) &&
            (p._addSelectionListConfigFile == _addSelectionListConfigFile) &&
            (p._removeSelectionListConfigFile == _removeSelectionListConfigFile) &&
            (p._overwriteSelectionListConfigFile == _overwriteSelectionListConfigFile) &&
            (p._overwriteSelectionListConfigDataSourceFile == _overwriteSelectionListConfigDataSourceFile) &&
            (p._syncSymbolsCategories == _syncSymbolsCategories) &&
            (p._syncSymbolsCustomClasses == _syncSymbolsCustomClasses) &&
            (p._syncSymbolsState == _syncSymbolsState);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Sets each field that is still false to true, writing the fields directly so that no
        /// setter fires. The local raiseChangedEvent records whether anything changed. Example:
        /// with ten flags already true, eighteen fields flip and Changed fires once; when all start
        /// true, nothing is written and no event fires.
        /// </summary>
        public void SynchronizeAll()
        {
            bool raiseChangedEvent = false;
            // The blocks follow the field order, but the order does not affect the result: each
            // block touches only its own field, and the event waits until all of them have run.
            if (_syncAssembly == false)
            {
                _syncAssembly = true;
                raiseChangedEvent = true;
            }
            if (_syncBoltSettings == false)
            {
                _syncBoltSettings = true;
                raiseChangedEvent = true;
            }
            if (_syncBoltCatalog == false)
            {
                _syncBoltCatalog = true;
                raiseChangedEvent = true;
            }
            if (_addCalcConfigFile == false)
            {
                _addCalcConfigFile = true;
                raiseChangedEvent = true;
            }
            if (_removeCalcConfigFile == false)
            {
                _removeCalcConfigFile = true;
                raiseChangedEvent = true;
            }
            if (_overwriteCalcConfigFile == false)
            {
                _overwriteCalcConfigFile = true;
                raiseChangedEvent = true;
            }
            if (_syncChangeLog == false)
            {
                _syncChangeLog = true;
                raiseChangedEvent = true;
            }
            if (_syncPropertiesPalette == false)
            {
                _syncPropertiesPalette = true;
                raiseChangedEvent = true;
            }
            if (_syncAssignTag == false)
            {
                _syncAssignTag = true;
                raiseChangedEvent = true;
            }
            if (_syncCoordinates == false)
            {
                _syncCoordinates = true;
                raiseChangedEvent = true;
            }
            if (_syncDWGExport == false)
            {
                _syncDWGExport = true;
                raiseChangedEvent = true;
            }
            if (_syncFromTo == false)
            {
                _syncFromTo = true;
                raiseChangedEvent = true;
            }
            if (_addListConfigFile == false)
            {
                _addListConfigFile = true;
                raiseChangedEvent = true;
            }
            if (_removeListConfigFile == false)
            {
                _removeListConfigFile = true;
                raiseChangedEvent = true;
            }            
            if (_overwriteListConfigFile == false)
            {
                _overwriteListConfigFile = true;
                raiseChangedEvent = true;
            }
            if (_overwriteListConfigDataSourceFile == false)
            {
                _overwriteListConfigDataSourceFile = true;
                raiseChangedEvent = true;
            }
            if (_syncOPC == false)
            {
                _syncOPC = true;
                raiseChangedEvent = true;
            }
            if (_syncCategorySettings == false)
            {
                _syncCategorySettings = true;
                raiseChangedEvent = true;
            }
            if (_syncSelectionListSettings == false)
            {
                _syncSelectionListSettings = true;
                raiseChangedEvent = true;
            }
            if (_overwriteSelectionListSettingsDataSourceFile == false)
            {
                _overwriteSelectionListSettingsDataSourceFile = true;
                raiseChangedEvent = true;
            }
            if (_syncRenumber == false)
            {
                _syncRenumber = true;
                raiseChangedEvent = true;
            }
            if (_addSelectionListConfigFile == false)
            {
                _addSelectionListConfigFile = true;
                raiseChangedEvent = true;
            }
            if (_removeSelectionListConfigFile == false)
            {
                _removeSelectionListConfigFile = true;
                raiseChangedEvent = true;
            }
            if (_overwriteSelectionListConfigFile == false)
            {
                _overwriteSelectionListConfigFile = true;
                raiseChangedEvent = true;
            }
            if (_overwriteSelectionListConfigDataSourceFile == false)
            {
                _overwriteSelectionListConfigDataSourceFile = true;
                raiseChangedEvent = true;
            }
            if (_syncSymbolsCategories==false)
            {
                _syncSymbolsCategories = true;
                raiseChangedEvent = true;
            }
            if (_syncSymbolsCustomClasses == false)
            {
                _syncSymbolsCustomClasses = true;
                raiseChangedEvent = true;
            }
            if (_syncSymbolsState == false)
            {
                _syncSymbolsState = true;
                raiseChangedEvent = true;
            }

            // One notification after all twenty-eight blocks, so handlers never see a partly
            // updated set.
            if (raiseChangedEvent)
                Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shared by every setter; with no handler attached, the null-conditional call does
        /// nothing.
        /// </summary>
        void RaiseChangedEvent()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
