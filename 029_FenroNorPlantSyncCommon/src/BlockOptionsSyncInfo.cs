using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Settings for block synchronization.
    /// </summary>
    public class BlockOptionsSyncInfo : OptionsSyncInfo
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
                // The base selection is included, so block options count as selected when either
                // the block flag or any inherited option is set.
                return this.OverwriteBlocks || base.Synchronize;
            }
        }
        #endregion

        //*******************************************************************

        bool _overwriteBlocks;

        //*******************************************************************
        /// <summary>
        /// Determines if blocks are synchronized.
        /// </summary>
        public bool OverwriteBlocks
        {
            get
            {
                return _overwriteBlocks;
            }
            set
            {
                if (_overwriteBlocks != value)
                {
                    _overwriteBlocks = value;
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
            // Exact type match is required, so a derived instance never equals a base instance.
            if (obj == null || this.GetType() != obj.GetType()) return false;
            BlockOptionsSyncInfo compare = (BlockOptionsSyncInfo)obj;
            return base.Equals(obj) && this.OverwriteBlocks == compare.OverwriteBlocks;
        }

        public override int GetHashCode()
        {
            // The hash comes from the base class and does not include OverwriteBlocks.
            return base.GetHashCode();
        }

        /// <summary>
        /// Select all the properties.
        /// </summary>
        public override void SynchronizeAll()
        {
            // The base selections are set first, then the block flag, which raises its own change
            // event only if it was false.
            base.SynchronizeAll();
            OverwriteBlocks = true;
        }
    }
}
