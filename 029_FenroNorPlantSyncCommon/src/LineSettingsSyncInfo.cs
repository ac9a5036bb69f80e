using System;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Three independent line setting flags; each setter raises Changed only when its value
    /// changes.
    /// </summary>
    public class LineSettingsSyncInfo : ISyncInfo
    {
        bool _lineCrossingStyle;
        bool _manualGapSymbol;
        bool _standoffDistance;

        public event EventHandler Changed;

        /// <summary>
        /// Returns true if any option should be synchronized.
        /// </summary>
        public bool Synchronize
        {
            get
            {
                // True when at least one line setting is selected.
                return _lineCrossingStyle || _manualGapSymbol || _standoffDistance;
            }
        }

        /// <summary>
        /// Returns true if line crossing style should be synchronized.
        /// </summary>
        public bool LineCrossingStyle
        {
            get
            {
                return _lineCrossingStyle;
            }
            set
            {
                if (_lineCrossingStyle != value)
                {
                    _lineCrossingStyle = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        /// <summary>
        /// Returns true if the manual gap symbol should be synchronized.
        /// </summary>
        public bool ManualGapSymbol
        {
            get
            {
                return _manualGapSymbol;
            }
            set
            {
                if (_manualGapSymbol != value)
                {
                    _manualGapSymbol = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        /// <summary>
        /// Returns true if the standoff distance should be synced.
        /// </summary>
        public bool StandoffDistance
        {
            get
            {
                return _standoffDistance;
            }
            set
            {
                if (_standoffDistance != value)
                {
                    _standoffDistance = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        private void RaiseValueChangedEvent()
        {
            // Raises Changed with empty event arguments once for each effective flag change.
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}
