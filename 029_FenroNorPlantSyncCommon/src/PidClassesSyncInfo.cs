/*
 * Records which parts of a class definition set are synchronized: class list, properties, symbols
 * and lines, annotations and tags. Each part is its own option object that the container listens
 * to. Getters create children on first read and wire them through SetNewSyncInfo, which moves the
 * Changed subscription to the new object, so a change in any child is re-raised as this
 * container's Changed. Synchronize is true when any child wants syncing. The nested ClassSyncInfo
 * applies the pattern to one class, adds a ClassAttributes flag, and can take another instance's
 * flags through CopyValuesFrom.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{
    public class PidClassesSyncInfo : ISyncInfo
    {
        /// <summary>
        /// Raised by Clear and for every Changed of a child in one of the five fields, with this
        /// container as sender.
        /// </summary>
        public event EventHandler Changed;

        #region Public
        /// <summary>
        /// Derived from the children, so it is kept out of XML serialization. The || chain stops at
        /// the first child that wants syncing and skips the rest. For example, with Properties set,
        /// SymbolsAndLines, Annotations and Tags are not read, and any that were still null stay
        /// uncreated.
        /// </summary>
        [XmlIgnore]
        public bool Synchronize
        {
            get
            {
                return this.Classes.Synchronize || this.Properties.Synchronize || this.SymbolsAndLines.Synchronize || this.Annotations.Synchronize   || 
                    this.Tags.Synchronize;
            }
        }
        #endregion

        #region Class variables that configure what should be synchronized
        /// <summary>
        /// Written only through SetNewSyncInfo, so every non-null field has this container
        /// subscribed to its Changed.
        /// </summary>
        private OptionsSyncInfo _classes = null;
        private OptionsSyncInfo _properties = null;
        /// <summary>
        /// Symbols and lines and annotations use the block variant, which carries an extra
        /// OverwriteBlocks flag that CopyValuesFrom also copies.
        /// </summary>
        private BlockOptionsSyncInfo _symbolsAndLines = null;
        private BlockOptionsSyncInfo _annotations = null;
        private OptionsSyncInfo _tags = null;

        /// <summary>
        /// Settings for one class. The outer container holds no field of this type, so its events
        /// reach only listeners attached to it directly.
        /// </summary>
        public class ClassSyncInfo : ISyncInfo
        {
            public event EventHandler Changed;

            #region Public
            /// <summary>
            /// ClassAttributes is a plain field tested first; when it is true none of the four
            /// child getters runs, so their objects are not created.
            /// </summary>
            public virtual bool Synchronize
            {
                get
                {
                    return this.ClassAttributes || this.Properties.Synchronize || this.SymbolsLines.Synchronize || 
                        this.Annotations.Synchronize || this.Tags.Synchronize;
                }
            }
            #endregion

            #region Class Variables
            /// <summary>
            /// A plain flag, unlike the four fields below, which hold option objects that this
            /// class listens to.
            /// </summary>
            private bool _classAttributes = false;
            private OptionsSyncInfo _properties = null;
            private BlockOptionsSyncInfo _symbolsAndLines = null;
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
                    // Assigning the same value again raises nothing; only a real flip fires
                    // Changed.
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
                    // A null field is replaced by a new default that is subscribed at once, so the
                    // getter does not return null, even right after null was assigned.
                    if (this._properties == null)
                    {
                        this.SetNewSyncInfo(ref this._properties, new OptionsSyncInfo());
                    }
                    return this._properties;
                }
                set
                {
                    // Null is accepted: the old object is unsubscribed and the next read creates a
                    // fresh default.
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

            /// <summary>
            /// Backed by _symbolsAndLines and used under the name SymbolsLines in Synchronize, the
            /// constructor and CopyValuesFrom.
            /// </summary>
            public BlockOptionsSyncInfo SymbolsLines
            {
                get
                {
                    if (this._symbolsAndLines == null)
                    {
                        this.SetNewSyncInfo(ref this._symbolsAndLines, new BlockOptionsSyncInfo());
                    }
                    return this._symbolsAndLines;
                }
                set
                {
                    this.SetNewSyncInfo(ref this._symbolsAndLines, value);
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
                // events raised by the setter and forwarded from SynchronizeAll reach nobody. With
                // false, every child stays null until first read.
                if (syncEverything)
                {
                    this.ClassAttributes = true;
                    this.Properties.SynchronizeAll();
                    this.SymbolsLines.SynchronizeAll();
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
                    // Collects whether any part was copied so that one Changed is raised at the
                    // end.
                    Boolean gotChanged = false;
                    if (this.ClassAttributes != clsInfo.ClassAttributes)
                    {
                        // Writes the field rather than going through the setter, which would raise
                        // its own Changed ahead of the summary event.
                        this._classAttributes = clsInfo.ClassAttributes;
                        gotChanged = true;
                    }
                    // All three item flags are copied for properties.
                    if (this.Properties != clsInfo.Properties)
                    {
                        this.Properties.AddMissingItems = clsInfo.Properties.AddMissingItems;
                        this.Properties.RemoveItemsNotInSource = clsInfo.Properties.RemoveItemsNotInSource;
                        this.Properties.OverwriteExistingItems = clsInfo.Properties.OverwriteExistingItems;
                        gotChanged = true;
                    }
                    // The comparison is by reference, so a source holding its own SymbolsLines
                    // object counts as changed even when all four flags already match. Reading it
                    // also creates the source's child if it was null.
                    if (this.SymbolsLines != clsInfo.SymbolsLines)
                    {
                        // The flags go into this object's own child, which stays separate from the
                        // source's object.
                        this.SymbolsLines.AddMissingItems = clsInfo.SymbolsLines.AddMissingItems;
                        this.SymbolsLines.RemoveItemsNotInSource = clsInfo.SymbolsLines.RemoveItemsNotInSource;
                        this.SymbolsLines.OverwriteExistingItems = clsInfo.SymbolsLines.OverwriteExistingItems;
                        // OverwriteBlocks is the fourth flag, which only the block variant
                        // carries; it is copied here and for annotations.
                        this.SymbolsLines.OverwriteBlocks = clsInfo.SymbolsLines.OverwriteBlocks;
                        gotChanged = true;
                    }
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
                    // Example: x.CopyValuesFrom(x) finds every reference equal, so gotChanged
                    // stays false and nothing fires. Any Changed the children raise while their
                    // flags are assigned is also forwarded through OnSyncInfo_ValueChanged, so
                    // listeners may get several events per call.
                    if (gotChanged && this.Changed != null)
                    {
                        this.Changed(this, EventArgs.Empty);
                    }
                }
            }
            #region Private
            /// <summary>
            /// The ref parameter lets one helper replace whichever backing field is passed. A
            /// freshly built delegate removes the earlier subscription because delegates with the
            /// same target and method compare equal, and assigning the same object again leaves one
            /// handler.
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
                // Null is allowed; the replaced object is unsubscribed, so its later changes no
                // longer reach this container.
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
        public BlockOptionsSyncInfo SymbolsAndLines
        {
            get
            {
                if (this._symbolsAndLines == null)
                {
                    this.SetNewSyncInfo(ref this._symbolsAndLines, new BlockOptionsSyncInfo());
                }
                return this._symbolsAndLines;
            }
            set
            {
                this.SetNewSyncInfo(ref this._symbolsAndLines, value);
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
            // The null check avoids a NullReferenceException when no listener is attached.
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
