/*
 * Holds eight independent ISO synchronization flags, each false on a new instance, and reports
 * changes to them through the ISyncInfo event. Each property setter stores its field and raises
 * Changed only when the value really differs, so assigning the current value does nothing.
 * Synchronize is recomputed on every read as the OR of all eight flags. SynchronizeAll turns every
 * flag on at once and raises Changed at most once. Equals compares the eight flags by value, so
 * two separate instances with the same choices count as equal.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public sealed class ISOSyncInfo : ISyncInfo
    {
        /// <summary>
        /// The setters and SynchronizeAll are the only code here that writes these fields, and
        /// SynchronizeAll writes them directly rather than through the setters.
        /// </summary>
        bool _addIsoStyle = false;
        bool _removeIsoStyle = false;
        bool _overwriteIsoStyle = false;
        bool _overwriteBoltSizeMappings = false;
        bool _overwriteIsoSkeyAcadBlockMap = false;
        bool _overwritePropertyTranslationMapping = false;
        bool _overwriteIsoSymbolStyles = false;
        bool _overwritePlant3dIsoSymbols = false;

        #region ISyncInfo Members

        /// <summary>
        /// Raised after the new value is stored, so a handler that reads Synchronize or any
        /// property already sees it. The sender is this instance and the args are always
        /// EventArgs.Empty.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Derived from the fields and never stored, so it is kept out of XML. The chain stops at
        /// the first true flag: with only _removeIsoStyle set, it returns true after two checks.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Synchronize 
        { 
            get 
            {
                return _addIsoStyle ||
                
                _removeIsoStyle ||
                    _overwriteIsoStyle ||
                    _overwriteBoltSizeMappings ||
                    _overwriteIsoSkeyAcadBlockMap ||
                    _overwritePropertyTranslationMapping ||
                    _overwriteIsoSymbolStyles ||
                    _overwritePlant3dIsoSymbols;
            } 
        }

        #endregion

        public bool AddIsoStyle
        {
            get { return _addIsoStyle; }
            set
            {
                // Equal-value guard: setting AddIsoStyle to false on a fresh instance writes
                // nothing and raises no event.
                if (_addIsoStyle != value)
                {
                    _addIsoStyle = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool RemoveIsoStyle
        {
            get { return _removeIsoStyle; }
            set
            {
                if (_removeIsoStyle != value)
                {
                    _removeIsoStyle = value;
                    RaiseChangedEvent();
                }
            }
        }
        /// <summary>
        /// Independent of AddIsoStyle and RemoveIsoStyle; nothing here stops all three from being
        /// true together.
        /// </summary>
        public bool OverwriteIsoStyle
        {
            get { return _overwriteIsoStyle; }
            set
            {
                if (_overwriteIsoStyle != value)
                {
                    _overwriteIsoStyle = value;
                    RaiseChangedEvent();
                }
            }
        }   
        public bool OverwriteBoltSizeMappings
        {
            get { return _overwriteBoltSizeMappings; }
            set
            {
                if (_overwriteBoltSizeMappings != value)
                {
                    _overwriteBoltSizeMappings = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool OverwriteIsoSkeyAcadBlockMap
        {
            get { return _overwriteIsoSkeyAcadBlockMap; }
            set
            {
                if (_overwriteIsoSkeyAcadBlockMap != value)
                {
                    _overwriteIsoSkeyAcadBlockMap = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool OverwritePropertyTranslationMapping
        {
            get { return _overwritePropertyTranslationMapping; }
            set
            {
                if (_overwritePropertyTranslationMapping != value)
                {
                    _overwritePropertyTranslationMapping = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool OverwriteIsoSymbolStyles
        {
            get { return _overwriteIsoSymbolStyles; }
            set
            {
                if (_overwriteIsoSymbolStyles != value)
                {
                    _overwriteIsoSymbolStyles = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool OverwritePlant3dIsoSymbols
        {
            get { return _overwritePlant3dIsoSymbols; }
            set
            {
                if (_overwritePlant3dIsoSymbols != value)
                {
                    _overwritePlant3dIsoSymbols = value;
                    RaiseChangedEvent();
                }
            }
        }
        /// <summary>
        /// The as cast turns null or any other type into false. Because the class is sealed, only
        /// another ISOSyncInfo can match, and all eight flags must agree. Attached Changed handlers
        /// play no part in the comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as ISOSyncInfo;
            return o != null && (o.AddIsoStyle == AddIsoStyle &&
                
                
                o.RemoveIsoStyle == RemoveIsoStyle &&
                o.OverwriteIsoStyle == OverwriteIsoStyle &&
                o.OverwriteBoltSizeMappings == OverwriteBoltSizeMappings &&
                o.OverwriteIsoSkeyAcadBlockMap == OverwriteIsoSkeyAcadBlockMap &&
                o.OverwritePropertyTranslationMapping == OverwritePropertyTranslationMapping &&
                o.OverwriteIsoSymbolStyles == OverwriteIsoSymbolStyles &&
                o.OverwritePlant3dIsoSymbols == OverwritePlant3dIsoSymbols);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Sets each flag that is still false to true, writing the fields directly so the setters
        /// do not raise one event apiece. The local raiseChangedEvent records whether anything
        /// changed. Example: with only AddIsoStyle already true, seven fields flip and Changed
        /// fires once; with all eight already true, nothing is written and no event fires.
        /// </summary>
        public void SynchronizeAll()
        {
            bool raiseChangedEvent = false;
            if (_addIsoStyle == false)
            {
                _addIsoStyle = true;
                raiseChangedEvent = true;
            }
            if (_removeIsoStyle == false)
            {
                _removeIsoStyle = true;
                raiseChangedEvent = true;
            }
            if (_overwriteIsoStyle == false)
            {
                _overwriteIsoStyle = true;
                raiseChangedEvent = true;
            }
            if (_overwriteBoltSizeMappings == false)
            {
                _overwriteBoltSizeMappings = true;
                raiseChangedEvent = true;
            }
            if (_overwriteIsoSkeyAcadBlockMap == false)
            {
                _overwriteIsoSkeyAcadBlockMap = true;
                raiseChangedEvent = true;
            }
            if (_overwritePropertyTranslationMapping == false)
            {
                _overwritePropertyTranslationMapping = true;
                raiseChangedEvent = true;
            }
            if (_overwriteIsoSymbolStyles==false)
            {
                _overwriteIsoSymbolStyles = true;
                raiseChangedEvent = true;
            }
            if (_overwritePlant3dIsoSymbols == false)
            {
                _overwritePlant3dIsoSymbols = true;
                raiseChangedEvent = true;
            }

            // The single notification comes after all eight checks, so handlers see the final
            // all-true state and never a partial one.
            if (raiseChangedEvent)
                Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shared by all eight setters; the null-conditional call does nothing when no handler is
        /// attached.
        /// </summary>
        void RaiseChangedEvent()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
