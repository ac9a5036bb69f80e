/*
 * Holds two on/off choices, for mapping settings and mode settings, raises Changed when either
 * actually flips, and offers SynchronizeAll to turn both on with at most one event.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{
    public sealed class PipeSpecsInPidSyncInfo : ISyncInfo
    {
        #region ISyncInfo implementation.
        public event EventHandler Changed;

        /// <summary>
        /// Expression-bodied and computed from the two fields; XmlIgnore keeps XmlSerializer from
        /// writing it.
        /// </summary>
        [XmlIgnore]
        public bool Synchronize  => _syncMappingSettings || _syncModeSettings;
        #endregion

        #region Fields
        /// <summary>
        /// A const, so its value is compiled into any code that reads it.
        /// </summary>
        public const string MappingFileName = "PIDToSpecClassMapping.xml";

        private bool _syncModeSettings;
        private bool _syncMappingSettings;

        public bool SyncMappingSettings
        {
            get => _syncMappingSettings;
            set
            {
                // Setting the current value raises nothing; Changed fires only after the field
                // holds the new value.
                if (_syncMappingSettings != value)
                {
                    _syncMappingSettings = value;
                    RaiseChangedEvent();
                }
            }
        }

        public bool SyncModeSettings
        {
            get => _syncModeSettings;
            set
            {
                if (_syncModeSettings != value)
                {
                    _syncModeSettings = value;
                    RaiseChangedEvent();
                }
            }
        }

        public override bool Equals(object obj)
        {
            // The exact runtime type must match and a null argument returns false, so the cast
            // below cannot throw.
            if (obj == null || this.GetType() != obj.GetType()) return false;
            PipeSpecsInPidSyncInfo compare = (PipeSpecsInPidSyncInfo)obj;
            return compare.SyncMappingSettings == this.SyncMappingSettings && compare.SyncModeSettings == this.SyncModeSettings;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void SynchronizeAll()
        {
            // Fields are set directly so that switching both on raises Changed once; if both were
            // already on, no event fires.
            var somethingChanged = false;
            if (!_syncMappingSettings)
            {
                _syncMappingSettings = true;
                somethingChanged = true;
            }

            if (!_syncModeSettings)
            {
                _syncModeSettings = true;
                somethingChanged = true;
            }

            if (somethingChanged && Changed != null)
                Changed(this, EventArgs.Empty);
        }

        private void RaiseChangedEvent()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
        #endregion
    }
}
