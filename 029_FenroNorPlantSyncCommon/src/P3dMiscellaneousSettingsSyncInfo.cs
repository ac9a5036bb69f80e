/*
 * Records whether pipe spec sheets and the pipe bend default setting get synchronized. The sheets
 * are an option object and the bend default is a single on/off SimpleSyncInfo. Each child is
 * created on first read and subscribed through SetNewSyncInfo, so its Changed reaches this
 * container's listeners. The nested MiscellaneousSettingsSyncInfo repeats the pattern for one
 * settings set and can copy another instance's values through CopyValuesFrom.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{
    public class P3DMiscellaneousSettingsSyncInfo : ISyncInfo
    {
        /// <summary>
        /// Raised by Clear and for every Changed of either child, with this container as sender.
        /// </summary>
        public event EventHandler Changed;

        #region Public
        /// <summary>
        /// Derived from the two children, so it is excluded from XML serialization. PipeBendDefault
        /// is read first; when its flag is true, SpecSheets is not read and stays uncreated if it
        /// was still null.
        /// </summary>
        [XmlIgnore]
        public bool Synchronize
        {
            get
            {
                return this.PipeBendDefault.Synchronize || this.SpecSheets.Synchronize;
            }
        }
        #endregion

        #region Class variables that configure what should be synchronized
        /// <summary>
        /// Written only through SetNewSyncInfo, so each non-null field has this container
        /// subscribed to it.
        /// </summary>
        private SimpleSyncInfo _pipeBendDefault = null;
        private OptionsSyncInfo _specSheets = null;


        /// <summary>
        /// The outer container keeps its own fields and holds no instance of this class, so events
        /// of this class reach only listeners attached to it.
        /// </summary>
        public class MiscellaneousSettingsSyncInfo : ISyncInfo
        {
            public event EventHandler Changed;

            #region Public
            public virtual bool Synchronize
            {
                get
                {
                    // PipeBendDefault is tested first, so when its flag is set the SpecSheets
                    // getter does not run.
                    return this.PipeBendDefault.Synchronize || this.SpecSheets.Synchronize;
                }
            }
            #endregion

            #region Class Variables
            private OptionsSyncInfo _SpecSheets = null;
            private SimpleSyncInfo _PipeBendDefault = null;


            public OptionsSyncInfo SpecSheets
            {
                get
                {
                    // The first read creates a default object and subscribes to it, so this getter
                    // does not return null, even after null was assigned.
                    if (this._SpecSheets == null)
                    {
                        this.SetNewSyncInfo(ref this._SpecSheets, new OptionsSyncInfo());
                    }
                    return this._SpecSheets;
                }
                set
                {
                    // Assigning null unsubscribes the current object; the next read builds a new
                    // default.
                    this.SetNewSyncInfo(ref this._SpecSheets, value);
                } 
            }

            public SimpleSyncInfo PipeBendDefault
            {
                get
                {
                    if (this._PipeBendDefault == null)
                    {
                        this.SetNewSyncInfo(ref this._PipeBendDefault, new SimpleSyncInfo());
                    }
                    return this._PipeBendDefault;
                }
                set
                {
                    this.SetNewSyncInfo(ref this._PipeBendDefault, value);
                }
            }
            #endregion

            /// <summary>
            /// Constructor
            /// </summary>
            public MiscellaneousSettingsSyncInfo()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="syncEverything">if true the whole class will be synced</param>
            public MiscellaneousSettingsSyncInfo(bool syncEverything)
            {
                // Runs before any listener can attach. The bend default is set through its
                // Synchronize setter, which raises SimpleSyncInfo.Changed; that event is forwarded
                // to this object's Changed, which is still empty here.
                if (syncEverything)
                {
                    this.SpecSheets.SynchronizeAll();
                    this.PipeBendDefault.Synchronize = true;
                }
            }

            /// <summary>
            /// Copies all values of the given class info 
            /// so that all values exists in this class info
            /// </summary>
            /// <param name="clsInfo">The class info to copy</param>
            public void CopyValuesFrom(MiscellaneousSettingsSyncInfo clsInfo)
            {
                // A null source is ignored and raises no event.
                if (clsInfo != null)
                {
                    Boolean gotChanged = false;
                    if (this.SpecSheets != clsInfo.SpecSheets)
                    {
                        this.SpecSheets.AddMissingItems = clsInfo.SpecSheets.AddMissingItems;
                        this.SpecSheets.RemoveItemsNotInSource = clsInfo.SpecSheets.RemoveItemsNotInSource;
                        this.SpecSheets.OverwriteExistingItems = clsInfo.SpecSheets.OverwriteExistingItems;
                        gotChanged = true;
                    }
                    // The comparison is by reference, so any separate source object counts as
                    // changed, even when both flags already match.
                    if (this.PipeBendDefault != clsInfo.PipeBendDefault)
                    {
                        // Example: the source is true and this is false. The SimpleSyncInfo setter
                        // raises Changed on this child, OnSyncInfo_ValueChanged re-raises it here,
                        // and the check below raises again, so listeners get two events. With both
                        // true, only the final event fires.
                        this.PipeBendDefault.Synchronize = clsInfo.PipeBendDefault.Synchronize;
                        gotChanged = true;
                    }
                    // x.CopyValuesFrom(x) finds both references equal, leaves gotChanged false and
                    // raises nothing.
                    if (gotChanged && this.Changed != null)
                    {
                        this.Changed(this, EventArgs.Empty);
                    }
                }
            }
            #region Private
            /// <summary>
            /// The ref parameter lets one helper replace either backing field. A freshly built
            /// delegate removes the earlier one because delegates with the same target and method
            /// compare equal.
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
        }
        #endregion


        #region Class variables that configure what should be synchronized
        public SimpleSyncInfo PipeBendDefault
        {
            get
            {
                // Lazily creates and subscribes the bend default; SpecSheets below does the same
                // with an OptionsSyncInfo.
                if (this._pipeBendDefault == null)
                {
                    this.SetNewSyncInfo(ref this._pipeBendDefault, new SimpleSyncInfo());
                }
                return this._pipeBendDefault;
            }
            set
            {
                // Assigning null unsubscribes the old object; the next read creates a new default.
                this.SetNewSyncInfo(ref this._pipeBendDefault, value);
            }
        }

        public OptionsSyncInfo SpecSheets
        {
            get
            {
                if (this._specSheets == null)
                {
                    this.SetNewSyncInfo(ref this._specSheets, new OptionsSyncInfo());
                }
                return this._specSheets;
            }
            set
            {
                this.SetNewSyncInfo(ref this._specSheets, value);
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
