/*
 * Records whether the layer and color scheme lists and the general layer and color options get
 * synchronized. Each part is an option object created on first read and subscribed through
 * SetNewSyncInfo, so its Changed is re-raised as the container's Changed. The nested
 * LayerAndColorSettingsSyncInfo repeats this for a single settings set and can take another
 * instance's flags through CopyValuesFrom.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{
    public class P3dLayerandColorSettingsSyncInfo : ISyncInfo
    {
        /// <summary>
        /// Raised by Clear and for every Changed of the Schemes or General child, with this
        /// container as sender.
        /// </summary>
        public event EventHandler Changed;

        #region Public
        /// <summary>
        /// Derived from the children, so it is kept out of XML serialization. Schemes is read
        /// first; if it wants syncing, General is not read and stays uncreated if it was still
        /// null.
        /// </summary>
        [XmlIgnore]
        public bool Synchronize
        {
            get
            {
                return this.Schemes.Synchronize || this.General.Synchronize;
            }
        }
        #endregion

        #region Class variables that configure what should be synchronized
        /// <summary>
        /// Both fields are written only through SetNewSyncInfo, so a non-null field always has this
        /// container listening to it.
        /// </summary>
        private GeneralOptionsSyncInfo _general = null;
        private OptionsSyncInfo _schemes = null;

        /// <summary>
        /// Not held by the outer container, which keeps its own pair of fields, so events of an
        /// instance of this class reach only its own listeners.
        /// </summary>
        public class LayerAndColorSettingsSyncInfo : ISyncInfo
        {
            public event EventHandler Changed;

            #region Public
            public virtual bool Synchronize
            {
                get
                {
                    // Here General is tested before Schemes, the reverse of the outer class, so it
                    // is Schemes that may stay uncreated.
                    return this.General.Synchronize || this.Schemes.Synchronize;
                }
            }
            #endregion

            #region Class Variables
            private OptionsSyncInfo _Schemes = null;
            private GeneralOptionsSyncInfo _General = null;
           
            
            public OptionsSyncInfo Schemes
            {
                get
                {
                    // The first read creates a default object and subscribes to it, so the getter
                    // does not return null even after null was assigned.
                    if (this._Schemes == null)
                    {
                        this.SetNewSyncInfo(ref this._Schemes, new OptionsSyncInfo());
                    }
                    return this._Schemes;
                }
                set
                {
                    // Assigning null unsubscribes the current object; the next read then builds a
                    // new default.
                    this.SetNewSyncInfo(ref this._Schemes, value);
                }
            }

            public GeneralOptionsSyncInfo General
            {
                get
                {
                    if (this._General == null)
                    {
                        this.SetNewSyncInfo(ref this._General, new GeneralOptionsSyncInfo());
                    }
                    return this._General;
                }
                set
                {
                    this.SetNewSyncInfo(ref this._General, value);
                }
            }
            #endregion

            /// <summary>
            /// Constructor
            /// </summary>
            public LayerAndColorSettingsSyncInfo()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="syncEverything">if true the whole class will be synced</param>
            public LayerAndColorSettingsSyncInfo(bool syncEverything)
            {
                // Runs before any listener can attach, so events raised by SynchronizeAll are
                // forwarded to an empty Changed and go nowhere. With false, both children stay
                // null until first read.
                if (syncEverything)
                {
                    this.Schemes.SynchronizeAll();
                    this.General.SynchronizeAll();
                }
            }

            /// <summary>
            /// Copies all values of the given class info 
            /// so that all values exists in this class info
            /// </summary>
            /// <param name="clsInfo">The class info to copy</param>
            public void CopyValuesFrom(LayerAndColorSettingsSyncInfo clsInfo)
            {
                // A null source changes nothing and raises no event.
                if (clsInfo != null)
                {
                    Boolean gotChanged = false;
                   
                    // The comparison is by reference. A source with its own Schemes object counts
                    // as changed even when its three flags already match, and reading
                    // clsInfo.Schemes creates the source's child if it was null.
                    if (this.Schemes != clsInfo.Schemes)
                    {
                        this.Schemes.AddMissingItems = clsInfo.Schemes.AddMissingItems;
                        this.Schemes.RemoveItemsNotInSource = clsInfo.Schemes.RemoveItemsNotInSource;
                        this.Schemes.OverwriteExistingItems = clsInfo.Schemes.OverwriteExistingItems;
                        gotChanged = true;
                    }
                    if (this.General != clsInfo.General)
                    {
                        // Only CurrentSchemes and LayerAndColor are carried over for the general
                        // part. The values land in this object's own child, which stays distinct
                        // from the source's.
                        this.General.CurrentSchemes = clsInfo.General.CurrentSchemes;
                        this.General.LayerAndColor = clsInfo.General.LayerAndColor;
                        gotChanged = true;
                    }
                    // Example: x.CopyValuesFrom(x) sees both references equal, leaves gotChanged
                    // false and raises nothing. Any Changed the children raise while being
                    // assigned is forwarded too, so a call can raise more than one event.
                    if (gotChanged && this.Changed != null)
                    {
                        this.Changed(this, EventArgs.Empty);
                    }
                }
            }
            #region Private
            /// <summary>
            /// The ref parameter lets this helper replace either backing field. Removing a freshly
            /// built delegate works because delegates with the same target and method compare
            /// equal, and assigning the same object again leaves one subscription.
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
            /// A separate overload is needed because a ref argument must match the parameter type
            /// exactly.
            /// </summary>
            private void SetNewSyncInfo(ref GeneralOptionsSyncInfo prevItem, GeneralOptionsSyncInfo newValue)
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
            /// Re-raises with this object as sender and empty args, which drops the information
            /// about which child changed.
            /// </summary>
            private void OnSyncInfo_ValueChanged(object sender, EventArgs e)
            {
                if (this.Changed != null)
                {
                    this.Changed(this, EventArgs.Empty);
                }
            }
            #endregion
        }
        #endregion


        #region Class variables that configure what should be synchronized
        public GeneralOptionsSyncInfo General
        {
            get
            {
                if (this._general == null)
                {
                    this.SetNewSyncInfo(ref this._general, new GeneralOptionsSyncInfo());
                }
                return this._general;
            }
            set
            {
                this.SetNewSyncInfo(ref this._general, value);
            }
        }

        public OptionsSyncInfo Schemes
        {
            get
            {
                if (this._schemes == null)
                {
                    this.SetNewSyncInfo(ref this._schemes, new OptionsSyncInfo());
                }
                return this._schemes;
            }
            set
            {
                this.SetNewSyncInfo(ref this._schemes, value);
            }
        }
        #endregion

        /// <summary>
        /// Notifies the listeners that this sync info has changed.
        /// </summary>
        public void Clear()
        {           
            // Leaves both children as they are and only raises Changed.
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

        private void SetNewSyncInfo(ref GeneralOptionsSyncInfo prevItem, GeneralOptionsSyncInfo newValue)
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
