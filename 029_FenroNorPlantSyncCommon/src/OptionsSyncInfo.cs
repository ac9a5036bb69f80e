/*
 * Holds three independent flags for adding missing items, removing items not in the source and
 * overwriting existing items, all false at first, and raises Changed whenever one of them actually
 * changes. Unlike the sealed settings types, it is open for derivation. The event, Synchronize and
 * SynchronizeAll are virtual and RaiseChangedEvent is protected, so a subclass can add its own
 * flags and report them through the same notification.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{
    // public for xml persistence
    public class OptionsSyncInfo : ISyncInfo
    {
        bool _addMissingItems = false;
        bool _removeItemsNotInSource = false;
        bool _overwriteExistingItems = false;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// reading, and the flags then start false.
        /// </summary>
        public OptionsSyncInfo() { }

        public virtual event EventHandler Changed;

        /// <summary>
        /// Virtual so that a subclass can widen the OR to cover its own flags. It is derived from
        /// the fields, so it is not written to XML.
        /// </summary>
        [XmlIgnore]
        public virtual bool Synchronize
        {
            get
            {
                return _addMissingItems ||
                    _removeItemsNotInSource ||
                    _overwriteExistingItems;
            }
        }
        
        public bool AddMissingItems
        {
            get { return _addMissingItems; }
            set
            {
                // As in the other setters, storing a value equal to the current one raises no
                // event.
                if (_addMissingItems != value)
                {
                    _addMissingItems = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool RemoveItemsNotInSource
        {
            get { return _removeItemsNotInSource; }
            set
            {
                if (_removeItemsNotInSource != value) 
                {
                    _removeItemsNotInSource = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool OverwriteExistingItems
        {
            get { return _overwriteExistingItems; }
            set
            {
                if (_overwriteExistingItems != value)
                {
                    _overwriteExistingItems = value;
                    RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// The exact GetType comparison means a subclass instance never equals a plain
        /// OptionsSyncInfo, even when the three flags match.
        /// </summary>
        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // Return true if the fields match:
            OptionsSyncInfo p = (OptionsSyncInfo)obj;
            return 
                (p.AddMissingItems == AddMissingItems) &&
                (p.RemoveItemsNotInSource == RemoveItemsNotInSource) &&
                (p.OverwriteExistingItems == OverwriteExistingItems);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Flips only the flags that are still false and raises Changed once at the end. If all
        /// three were already true, no event is raised. Example: when only AddMissingItems starts
        /// true, two fields change and one event fires.
        /// </summary>
        public virtual void SynchronizeAll()
        {
            bool raiseChangedEvent = false;
            if (_addMissingItems == false)
            {
                _addMissingItems = true;
                raiseChangedEvent = true;
            }
            if (_removeItemsNotInSource == false)
            {
                _removeItemsNotInSource = true;
                raiseChangedEvent = true;
            }
            if (_overwriteExistingItems == false)
            {
                _overwriteExistingItems = true;
                raiseChangedEvent = true;
            }
            if (raiseChangedEvent && Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Protected so that setters in derived classes can notify through the same event.
        /// </summary>
        protected void RaiseChangedEvent()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}
