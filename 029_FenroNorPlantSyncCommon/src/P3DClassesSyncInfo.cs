/*
 * Records which parts of a class definition set are synchronized (class list, properties,
 * annotations and tags), and each part is its own option object that the container listens to. A
 * getter creates its child on first read and wires it through SetNewSyncInfo. That helper moves
 * the Changed subscription from the old object to the new one, so a change inside any child is
 * re-raised as this object's Changed with the container as sender. Synchronize is true when any
 * child wants syncing. The nested ClassSyncInfo applies the same pattern to a single class, adds a
 * ClassAttributes flag, and can take its flags from another instance through CopyValuesFrom.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{
    public class P3DClassesSyncInfo : ISyncInfo
    {
        /// <summary>
        /// Raised by Clear, and re-raised for every Changed of a child held in one of the four
        /// fields, with this container as sender.
        /// </summary>
        public event EventHandler Changed;

        #region Public
        /// <summary>
        /// Computed from the children, so it is kept out of XML serialization. The || chain stops
        /// at the first child that wants syncing and skips the remaining getters; e.g. if Classes
        /// wants syncing, Properties, Annotations and Tags are not read, so any that were still
        /// null stay uncreated.
        /// </summary>
        [XmlIgnore]
        public bool Synchronize
        {
            get
            {
                return this.Classes.Synchronize || this.Properties.Synchronize || this.Annotations.Synchronize || this.Tags.Synchronize;
            }
        }
        #endregion

        #region Class variables that configure what should be synchronized
        /// <summary>
        /// Every write to these fields goes through SetNewSyncInfo, so a field that is not null
        /// always has this container subscribed to its Changed.
        /// </summary>
        private OptionsSyncInfo _classes = null;
        private OptionsSyncInfo _properties = null;
        private BlockOptionsSyncInfo _annotations = null;
        private OptionsSyncInfo _tags = null;

        /// <summary>
        /// Settings for one class. The outer container has no field of this type, so a
        /// ClassSyncInfo's events reach only listeners attached to it directly.
        /// </summary>
        public class ClassSyncInfo : ISyncInfo
        {
            public event EventHandler Changed;

            #region Public
            /// <summary>
            /// ClassAttributes is a plain field and is tested first; when it is true the three
            /// child getters do not run and their objects are not created.
            /// </summary>
            public virtual bool Synchronize
            {
                get
                {
                    return this.ClassAttributes || this.Properties.Synchronize || this.Annotations.Synchronize || this.Tags.Synchronize;
                }
            }
            #endregion

            #region Class Variables
            private bool _classAttributes = false;
            private OptionsSyncInfo _properties = null;
            private BlockOptionsSyncInfo _annotations = null;
            private OptionsSyncInfo _tags = null;

            public bool ClassAttributes
            {
                get
                {
                    return this._classAttributes;
                }
                set
                {
                    // Because of the comparison, assigning the same value again raises nothing;
                    // only a real flip from false to true or back fires Changed.
                    if (this._classAttributes != value)
                    {
                        this._classAttributes = value;
                        if (this.Changed != null)
                        {
                            this.Changed(this, EventArgs.Empty);
                        }
                    }
                }
            }

            public OptionsSyncInfo Properties
            {
                get
                {
                    // A null field is replaced by a new default object that is subscribed at once,
                    // so this getter does not return null, even right after the setter was given
                    // null.
                    if (this._properties == null)
                    {
                        this.SetNewSyncInfo(ref this._properties, new OptionsSyncInfo());
                    }
                    return this._properties;
                }
                set
                {
                    // Null is accepted: the old object is unsubscribed and left alone, and the
                    // next read creates a fresh default.
                    this.SetNewSyncInfo(ref this._properties, value);
                }
            }

            public BlockOptionsSyncInfo Annotations
            {
                get
                {
                    if (this._annotations == null)
                    {
                        this.SetNewSyncInfo(ref this._annotations, new BlockOptionsSyncInfo());
                    }
                    return this._annotations;
                }
                set
                {
                    this.SetNewSyncInfo(ref this._annotations, value);
                }
            }
            public OptionsSyncInfo Tags
            {
                get
                {
                    if (this._tags == null)
                    {
                        this.SetNewSyncInfo(ref this._tags, new OptionsSyncInfo());
                    }
                    return this._tags;
                }
                set
                {
                    this.SetNewSyncInfo(ref this._tags, value);
                }
            }
            #endregion

            /// <summary>
            /// Constructor
            /// </summary>
            public ClassSyncInfo()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="syncEverything">if true the whole class will be synced</param>
            public ClassSyncInfo(bool syncEverything)
            {
                // This runs inside the constructor, before any listener can be attached, so the
                // Changed events raised by the setter and forwarded from SynchronizeAll reach
                // nobody. With false, every child stays null until first read.
                if (syncEverything)
                {
                    this.ClassAttributes = true;
                    this.Properties.SynchronizeAll();
                    this.Annotations.SynchronizeAll();
                    this.Tags.SynchronizeAll();
                }
            }

            /// <summary>
            /// Copies all values of the given class info 
            /// so that all values exists in this class info
            /// </summary>
            /// <param name="clsInfo">The class info to copy</param>
            public void CopyValuesFrom(ClassSyncInfo clsInfo)
            {
                // A null source is ignored and raises no event.
                if (clsInfo != null)
                {
                    Boolean gotChanged = false;
                    if (this.ClassAttributes != clsInfo.ClassAttributes)
                    {
                        // Writes the field instead of going through the setter, which would raise
                        // its own Changed before the summary event.
                        this._classAttributes = clsInfo.ClassAttributes;
                        gotChanged = true;
                    }
                    // This compares references, so any separate source instance counts as changed
                    // even when every value matches. The three item flags are copied for
                    // properties here.
                    if (this.Properties != clsInfo.Properties)
                    {
                        // The source's flags are copied into this object's own child, which stays
                        // separate from the source's. Reading clsInfo.Properties also creates the
                        // source's child if it was null.
                        this.Properties.AddMissingItems = clsInfo.Properties.AddMissingItems;
                        this.Properties.RemoveItemsNotInSource = clsInfo.Properties.RemoveItemsNotInSource;
                        this.Properties.OverwriteExistingItems = clsInfo.Properties.OverwriteExistingItems;
                        gotChanged = true;
                    }
                    // The block variant carries a fourth flag, OverwriteBlocks, which is copied as
                    // well.
                    if (this.Annotations != clsInfo.Annotations)
                    {
                        this.Annotations.AddMissingItems = clsInfo.Annotations.AddMissingItems;
                        this.Annotations.RemoveItemsNotInSource = clsInfo.Annotations.RemoveItemsNotInSource;
                        this.Annotations.OverwriteExistingItems = clsInfo.Annotations.OverwriteExistingItems;
                        this.Annotations.OverwriteBlocks = clsInfo.Annotations.OverwriteBlocks;
                        gotChanged = true;
                    }
                    if (this.Tags != clsInfo.Tags)
                    {
                        this.Tags.AddMissingItems = clsInfo.Tags.AddMissingItems;
                        this.Tags.RemoveItemsNotInSource = clsInfo.Tags.RemoveItemsNotInSource;
                        this.Tags.OverwriteExistingItems = clsInfo.Tags.OverwriteExistingItems;
                        gotChanged = true;
                    }
                    // Example: calling x.CopyValuesFrom(x) finds every reference equal, so
                    // gotChanged stays false and nothing fires. Any Changed the children raise
                    // while their flags are assigned is also forwarded through
                    // OnSyncInfo_ValueChanged, so listeners may get more than one event per call.
                    if (gotChanged && this.Changed != null)
                    {
                        this.Changed(this, EventArgs.Empty);
                    }
                }
            }

            #region Private
            /// <summary>
            /// The ref parameter lets one helper swap whichever backing field is passed. Removing a
            /// newly built delegate drops the earlier subscription, because delegates are equal
            /// when their target and method match. Assigning the same object again unsubscribes and
            /// resubscribes it, which leaves one handler.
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
            /// exactly, so OptionsSyncInfo and BlockOptionsSyncInfo fields cannot share one helper.
            /// </summary>
            private void SetNewSyncInfo(ref BlockOptionsSyncInfo prevItem, BlockOptionsSyncInfo newValue)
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
            /// The child's sender is replaced by this object and the args by EventArgs.Empty, so a
            /// listener cannot tell which child changed.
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
        public OptionsSyncInfo Classes
        {
            get
            {
                if (this._classes == null)
                {
                    this.SetNewSyncInfo(ref this._classes, new OptionsSyncInfo());
                }
                return this._classes;
            }
            set
            {
                this.SetNewSyncInfo(ref this._classes, value);
            }
        }
        public OptionsSyncInfo Properties
        {
            get
            {
                if (this._properties == null)
                {
                    this.SetNewSyncInfo(ref this._properties, new OptionsSyncInfo());
                }
                return this._properties;
            }
            set
            {
                this.SetNewSyncInfo(ref this._properties, value);
            }
        }
        public BlockOptionsSyncInfo Annotations
        {
            get
            {
                if (this._annotations == null)
                {
                    this.SetNewSyncInfo(ref this._annotations, new BlockOptionsSyncInfo());
                }
                return this._annotations;
            }
            set
            {
                this.SetNewSyncInfo(ref this._annotations, value);
            }
        }
        public OptionsSyncInfo Tags
        {
            get
            {
                if (this._tags == null)
                {
                    this.SetNewSyncInfo(ref this._tags, new OptionsSyncInfo());
                }
                return this._tags;
            }
            set
            {
                this.SetNewSyncInfo(ref this._tags, value);
            }
        }
        #endregion

        /// <summary>
        /// Notifies the listeners that this sync info has changed.
        /// </summary>
        public void Clear()
        {
            // Leaves every child object as it is and only raises Changed.
            this.RaiseChangedEvent();
        }

        #region Misc private
        private void RaiseChangedEvent()
        {
            // Checking for null keeps the call from throwing when no listener is attached, since
            // an event with no subscribers is null.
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
        /// Same swap as in the nested class, but the handler subscribed here re-raises this
        /// container's Changed.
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
        private void SetNewSyncInfo(ref BlockOptionsSyncInfo prevItem, BlockOptionsSyncInfo newValue)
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
