using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Settings for general options synchronization.
    /// </summary>
    public class GeneralOptionsSyncInfo : OptionsSyncInfo
    {
        #region ISyncInfo implementation.
        //*******************************************************************
        /// <summary>
        /// Returns true if the current options should be synchronized (the user has selected at least one of the 2 options).
        /// </summary>
        [XmlIgnore]
        public override bool Synchronize
        {
            get
            {
                // Either local flag or any inherited option is enough for the options to count as
                // selected.
                return this.LayerAndColor || this.CurrentSchemes || base.Synchronize;
            }
        }
        #endregion

        //*******************************************************************

        bool _syncLayerandColor;
        bool _syncCurrentSchemes;

        //*******************************************************************
        /// <summary>
        /// Determines if layers and color are synchronized.
        /// </summary>
        public bool LayerAndColor
        {
            get
            {
                return _syncLayerandColor;
            }
            set
            {
                if (_syncLayerandColor != value)
                {
                    _syncLayerandColor = value;
                    RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Determines if current schemes are synchronized.
        /// </summary>
        public bool CurrentSchemes
        {
            get
            {
                return _syncCurrentSchemes;
            }
            set
            {
                if (_syncCurrentSchemes != value)
                {
                    _syncCurrentSchemes = value;
                    RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Exact type match is required before the cast.
            if (obj == null || this.GetType() != obj.GetType()) return false;
            GeneralOptionsSyncInfo compare = (GeneralOptionsSyncInfo)obj;
            // The inherited options and the two local flags are compared.
            return base.Equals(obj)
                && this.LayerAndColor == compare.LayerAndColor
                && this.CurrentSchemes == compare.CurrentSchemes;
        }

        public override int GetHashCode()
        {
            // The hash comes from the base class and does not use the two flags compared in
            // Equals.
            return base.GetHashCode();
        }

        /// <summary>
        /// Select all the properties.
        /// </summary>
        public override void SynchronizeAll()
        {
            base.SynchronizeAll();
            // Each assignment raises a change event only when the flag was false, so this may
            // raise zero, one or two events.
            this.LayerAndColor = this.CurrentSchemes = true;
        }
    }
}
