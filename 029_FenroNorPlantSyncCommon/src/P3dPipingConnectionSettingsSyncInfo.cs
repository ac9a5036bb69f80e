/*
 * Records whether five pipe connection settings get synchronized. Joints is an option object,
 * while pipe segments, weld gaps, weld dots and wafer bolts are single on/off flags. Each child is
 * created on first read and subscribed through SetNewSyncInfo, so a change in any of them is
 * re-raised as this container's Changed.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{
    public class P3dPipingConnectionSettingsSyncInfo : ISyncInfo
    {
        /// <summary>
        /// Raised by Clear and for every Changed of the five children, with this container as
        /// sender.
        /// </summary>
        public event EventHandler Changed;

        #region Public
        /// <summary>
        /// Derived from the children, so it is kept out of XML serialization. The || chain stops at
        /// the first child that wants syncing. For example, with Joints set, the four
        /// SimpleSyncInfo getters do not run, and any of those children that were still null stay
        /// uncreated.
        /// </summary>
        [XmlIgnore]
        public bool Synchronize
        {
            get
            {
                return this.Joints.Synchronize || this.PipeSegments.Synchronize || this.WeldGaps.Synchronize || 
                    this.WeldDots.Synchronize || this.WaferBolts.Synchronize;
            }
        }
        #endregion

        #region Class variables that configure what should be synchronized
        /// <summary>
        /// Written only through SetNewSyncInfo, so each non-null field has this container
        /// subscribed to it.
        /// </summary>
        private OptionsSyncInfo _joints = null;
        private SimpleSyncInfo _pipeSegments = null;
        private SimpleSyncInfo _weldGaps = null;
        private SimpleSyncInfo _weldDots = null;
        private SimpleSyncInfo _waferBolts = null;
        #endregion


        #region Class variables that configure what should be synchronized
        public OptionsSyncInfo Joints
        {
            get
            {
                // A null field gets a new default object that is subscribed at once, so the getter
                // does not return null; the four properties below follow the same steps.
                if (this._joints == null)
                {
                    this.SetNewSyncInfo(ref this._joints, new OptionsSyncInfo());
                }
                return this._joints;
            }
            set
            {
                // Null is accepted: the old object is unsubscribed and the next read creates a
                // fresh default.
                this.SetNewSyncInfo(ref this._joints, value);
            }
        }

        public SimpleSyncInfo PipeSegments
        {
            get
            {
                if (this._pipeSegments == null)
                {
                    this.SetNewSyncInfo(ref this._pipeSegments, new SimpleSyncInfo());
                }
                return this._pipeSegments;
            }
            set
            {
                this.SetNewSyncInfo(ref this._pipeSegments, value);
            }
        }

        public SimpleSyncInfo WeldGaps
        {
            get
            {
                if (this._weldGaps == null)
                {
                    this.SetNewSyncInfo(ref this._weldGaps, new SimpleSyncInfo());
                }
                return this._weldGaps;
            }
            set
            {
                this.SetNewSyncInfo(ref this._weldGaps, value);
            }
        }

        public SimpleSyncInfo WeldDots
        {
            get
            {
                if (this._weldDots == null)
                {
                    this.SetNewSyncInfo(ref this._weldDots, new SimpleSyncInfo());
                }
                return this._weldDots;
            }
            set
            {
                this.SetNewSyncInfo(ref this._weldDots, value);
            }
        }

        public SimpleSyncInfo WaferBolts
        {
            get
            {
                if (this._waferBolts == null)
                {
                    this.SetNewSyncInfo(ref this._waferBolts, new SimpleSyncInfo());
                }
                return this._waferBolts;
            }
            set
            {
                this.SetNewSyncInfo(ref this._waferBolts, value);
            }
        }
        #endregion

        /// <summary>
        /// Notifies the listeners that this sync info has changed.
        /// </summary>
        public void Clear()
        {           
            // Leaves every child as it is and only raises Changed.
            this.RaiseChangedEvent();
        }

        #region Misc private
        private void RaiseChangedEvent()
        {
            // The null check avoids a NullReferenceException when nobody listens.
            if (this.Changed != null)
            {
                this.Changed(this, EventArgs.Empty);
            }
        }


        private void OnClassInfo_Changed(object sender, EventArgs e)
        {
            if (this.Changed != null)
            {
                this.Changed(this, EventArgs.Empty);
            }
        }
        #region SetNewSyncInfo()
        /// <summary>
        /// The ref parameter lets one helper replace any backing field of this type. The freshly
        /// built delegate removes the earlier subscription because delegates with the same target
        /// and method compare equal.
        /// </summary>
        private void SetNewSyncInfo(ref OptionsSyncInfo prevItem, OptionsSyncInfo newValue)
        {
            // if we have a previous unit, we removed the "events capturing"
            if (prevItem != null)
            {
                prevItem.Changed -= new EventHandler(OnSyncInfo_ValueChanged);
            }
            prevItem = newValue;
            // Start listening to events of the new unit
            if (prevItem != null)
            {
                prevItem.Changed += new EventHandler(OnSyncInfo_ValueChanged);
            }
        }

        /// <summary>
        /// A separate overload serves the four SimpleSyncInfo fields, since a ref argument must
        /// match the parameter type exactly.
        /// </summary>
        private void SetNewSyncInfo(ref SimpleSyncInfo prevItem, SimpleSyncInfo newValue)
        {
            // if we have a previous unit, we removed the "events capturing"
            if (prevItem != null)
            {
                prevItem.Changed -= new EventHandler(OnSyncInfo_ValueChanged);
            }
            prevItem = newValue;
            // Start listening to events of the new unit
            if (prevItem != null)
            {
                prevItem.Changed += new EventHandler(OnSyncInfo_ValueChanged);
            }
        }

        /// <summary>
        /// Re-raises with this object as sender and empty args, so listeners cannot tell which
        /// child changed.
        /// </summary>
        private void OnSyncInfo_ValueChanged(object sender, EventArgs e)
        {
            if (this.Changed != null)
            {
                this.Changed(this, EventArgs.Empty);
            }
        }
        #endregion
        #endregion
    }
}
