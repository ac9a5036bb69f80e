/*
 * A single on/off synchronization option that raises Changed whenever its flag flips.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{
    public class SimpleSyncInfo : ISyncInfo
    {

        public event EventHandler Changed;

        /// <summary>
        /// Starts false, so a new instance wants no syncing until it is set.
        /// </summary>
        private bool _synchronise = false;
        /// <summary>
        /// If true the settings wit this name will be synced
        /// </summary>
        public bool Synchronize
        {
            get
            {
                return this._synchronise;
            }
            set
            {
                // Setting the value it already holds raises nothing. For example, going from false
                // to true raises one Changed, and setting true a second time raises none.
                if (this._synchronise != value)
                {
                    this._synchronise = value;
                    if (this.Changed != null)
                    {
                        this.Changed(this, EventArgs.Empty);
                    }
                }
            }
        }

    }
}
