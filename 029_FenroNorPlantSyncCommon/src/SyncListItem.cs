using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Base class for all synchronizable items
    /// </summary>
    public class SyncItem
    {
        #region Constructors

        #region SyncItem(string name)

        /// <summary>
        /// New items start as NotModified with Generic type and no tag; the Status getter can still
        /// report Modified once a field or child changes.
        /// </summary>
        public SyncItem(string name) : this(SyncStatus.NotModified, name, SyncItemType.Generic, null) {}
        
        #endregion

        #region SyncItem(SyncStatus status, string name)

        public SyncItem(SyncStatus status, string name)
            : this(status, name, SyncItemType.Generic, null) { }

        #endregion

        #region SyncItem(string name, SyncItemType type)

        public SyncItem(string name, SyncItemType type)
            : this(SyncStatus.NotModified, name, type, null) { }
        
        #endregion

        #region SyncItem(SyncStatus status, string name, SyncItemType type)

        public SyncItem(SyncStatus status, string name, SyncItemType type)
            : this(status, name, type, null) { }
        
        #endregion

        #region SyncItem(SyncStatus status, string name, SyncItemType type, object tag)

        /// <summary>
        /// All shorter constructors funnel here, so any new per-item state needs setting only in
        /// this constructor.
        /// </summary>
        public SyncItem(SyncStatus status, string name, SyncItemType type, object tag)
        {
            _status = status;
            _name = name;
            _type = type;
            _tag = tag;
        }
        
        #endregion
        #endregion
        #region Public Properties

        #region Items
        /// <summary>
        /// List of the items attached to this item
        /// </summary>
        public ReadOnlyCollection<SyncItem> Items
        {
            // The wrapper is read-only but live: children added later through AddChild show up in
            // it. Add children only through AddChild so ParentItem stays set.
            get 
            {
                return _children.AsReadOnly();
            }
        }
        #endregion

        #region AddChild(SyncItem item)
        /// <summary>
        /// ParentItem is set before the child joins the list. A null item throws here before
        /// anything is added, and adding an item twice lists it twice. Adding it under a second
        /// parent moves ParentItem without removing it from the first list.
        /// </summary>
        public void AddChild(SyncItem item)
        {
            item.ParentItem = this;
            _children.Add(item);
        }
        #endregion

        #region GetChangesCount

        /// <summary>
        /// Counts every descendant in the subtree, not only changed ones. For example, two children
        /// where one has three children of its own gives 2 + 3 = 5. The item itself is never
        /// counted, so a leaf returns 0.
        /// </summary>
        public int GetChangesCount()
        {
            int childrenCount = _children.Count;

            foreach (SyncItem item in _children)
            {
                childrenCount += item.GetChangesCount();
            }

            return childrenCount;
        }
        
        #endregion

        #region Tag

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        #endregion

        #region ParentItem
        /// <summary>
        /// Item that contains this item
        /// </summary>
        public SyncItem ParentItem
        {
            get { return _parentItem; }
            set { _parentItem = value; }
        }
        #endregion

        #region Name
        /// <summary>
        /// Name of this item
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        #endregion

        #region Type
        /// <summary>
        /// Type of this item
        /// </summary>
        public SyncItemType Type 
        {
            get { return _type; }
            set { _type = value; }
        }
        
        #endregion

        #region Status
        /// <summary>
        /// Current status of this item
        /// </summary>
        public SyncStatus Status
        {
            // An explicit status other than NotModified always wins. Only a NotModified item is
            // promoted to Modified when any field or any descendant has a non-NotModified status.
            // New or Deleted children therefore report as Modified on the parent, never as New or
            // Deleted. The promotion is computed on each read and never stored, so it recurses
            // through the whole subtree every time.
            get
            {
                if (_status == SyncStatus.NotModified)
                {
                    foreach (SyncItemField @field in Fields)
                    {
                        if (@field.Status != SyncStatus.NotModified)
                        {
                            return SyncStatus.Modified;
                        }
                    }

                    foreach (SyncItem item in Items)
                    {
                        if (item.Status != SyncStatus.NotModified)
                        {
                            return SyncStatus.Modified;
                        }
                    }
                }

                return _status;
            }
            // This stores only the item's own status. If the getter has promoted the item, setting
            // NotModified does not make it read NotModified.
            set
            {
                _status = value;
            }
        }
        #endregion

        #region DisabledFromPresnc
        /// <summary>
        /// Indicates whether this item has been disabled from PresNC.
        /// </summary>
        public bool DisabledFromPresnc
        {
            get
            {
                return _disabledFromPresnc;
            }
            set
            {
                _disabledFromPresnc = value;
            }
        }
        #endregion

        #region HasCheckBox
        public bool HasCheckBox
        {
            get
            {
                return _hasCheckBox;
            }
            set
            {
                _hasCheckBox = value;
            }
        }

        #endregion

        #region HasWarnings
        /// <summary>
        /// True when this item, any of its fields, or any descendant carries a non-empty warning.
        /// An empty string counts the same as null. The whole subtree is walked on each read.
        /// </summary>
        public bool HasWarnings
        {
            get
            {
                if (!string.IsNullOrEmpty(_warning))
                {
                    return true;
                }

                foreach (SyncItemField @field in Fields)
                {
                    if (@field.HasWarnings)
                    {
                        return true;
                    }
                }

                foreach (SyncItem item in Items)
                {
                    if (item.HasWarnings)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// List of the attributes of this item
        /// </summary>
        public ReadOnlyCollection<SyncItemField> Fields
        {
            get
            {
                return _fields.AsReadOnly();
            }
        }
        #endregion

        #region Warning
        public string Warning
        {
            get
            {
                return _warning;
            }
            set
            {
                _warning = value;
            }
        }
        #endregion

        #region HasFieldsWithStatus
        /// <summary>
        /// Checks only this item's own fields, not children, and matches the status exactly.
        /// </summary>
        public bool HasFieldsWithStatus(SyncStatus status)
        {
            foreach (SyncItemField field in _fields)
            {
                if (field.Status == status)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region HasChanges
        /// <summary>
        /// Uses the derived Status, so a change anywhere in the subtree makes this true.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                return (Status != SyncStatus.NotModified);
            }
        }
        #endregion

        #region Remark
        public string Remark
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
            }
        }
        #endregion
        
        #endregion
        #region Public Methods
        #region AddField(string attributeName, string actualValue, string newValue)
        /// <summary>
        /// Add field to this item
        /// </summary>
        /// <param name="attributeName">Name of the attribute</param>
        /// <param name="actualValue">Value of the attribute</param>
        /// <returns></returns>
        public SyncItemField AddField(string attributeName, string actualValue, string newValue)
        {
            // Values are compared ordinally and case-sensitively here. Values that differ only in
            // case give Modified, even though AddFieldInternal matches them case-insensitively
            // when checking for duplicates.
            SyncStatus fieldStatus = actualValue != newValue ? SyncStatus.Modified : SyncStatus.NotModified;

            return AddFieldInternal(attributeName, actualValue, newValue, fieldStatus, null);
        }
        #endregion

        #region AddField(string attributeName, string actualValue, string newValue, SyncStatus status)
        /// <summary>
        /// Add a new field to this item
        /// </summary>
        /// <param name="attributeName">Name of the new column (attribute)</param>
        /// <param name="newValue">New value to set</param>
        /// <param name="status">The status of the new attribute</param>
        public SyncItemField AddField(string attributeName, string actualValue, string newValue, SyncStatus status)
        {
            return AddFieldInternal(attributeName, actualValue, newValue, status, null);
        }
        
        #endregion

        #region AddField(string attributeName, string actualValue, string newValue, SyncStatus status, object tag)
        /// <summary>
        /// Add a new field to this item
        /// </summary>
        /// <param name="attributeName">Name of the new column (attribute)</param>
        /// <param name="newValue">New value to set</param>
        /// <param name="status">The status of the new attribute</param>
        public SyncItemField AddField(string attributeName, string actualValue, string newValue, SyncStatus status, object tag)
        {
            return AddFieldInternal(attributeName, actualValue, newValue, status, tag);
        }
        
        #endregion
        
        #region Add NotModified/Modified/Deleted/New fields

        #region AddNotModifiedField(string attributeName, string actualValue)
        /// <summary>
        /// Add a new field to this item which has not been modified
        /// </summary>
        /// <param name="attributeName">Name of the add attribute</param>
        /// <param name="actualValue">The value of this item as is in the database</param>
        /// <returns></returns>
        public SyncItemField AddNotModifiedField(string attributeName, string actualValue)
        {
            // The actual value is passed as both old and new value so the field shows no change.
            return AddFieldInternal(attributeName, actualValue, actualValue, SyncStatus.NotModified, null);
        }
        #endregion

        #region AddNotModifiedField(string attributeName, string actualValue)
        /// <summary>
        /// Add a new field to this item which has not been modified
        /// </summary>
        /// <param name="attributeName">Name of the add attribute</param>
        /// <param name="actualValue">The value of this item as is in the database</param>
        /// <returns></returns>
        public SyncItemField AddNotModifiedField(string attributeName, string actualValue, object tag)
        {
            return AddFieldInternal(attributeName, actualValue, actualValue, SyncStatus.NotModified, tag);
        }
        #endregion

        #region AddNotModifiedWarningField(string attributeName, string actualValue)
        /// <summary>
        /// Add a new field to this item which has not been modified with a warning.
        /// </summary>
        /// <param name="attributeName">Name of the add attribute</param>
        /// <param name="actualValue">The value of this item as is in the database</param>
        /// <returns></returns>
        public SyncItemField AddNotModifiedWarningField(string attributeName, string actualValue, object tag, string remark)
        {
            SyncItemField field = AddFieldInternal(attributeName, actualValue, actualValue, SyncStatus.NotModified, tag);
            // A warning set here makes HasWarnings true on this item and on every ancestor.
            field.Warning = remark;
            return field;
        }
        #endregion
        
        #region AddModifiedField(string attributeName, string actualValue, string newValue)
        /// <summary>
        /// Add a new field to this item which has modified
        /// </summary>
        /// <param name="attributeName">Name of the modified attribute</param>
        /// <param name="actualValue">The value of this item as is in the database</param>
        /// <param name="newValue">New value for the attribut</param>
        public SyncItemField AddModifiedField(string attributeName, string actualValue, string newValue)
        {
            return AddFieldInternal(attributeName, actualValue, newValue, SyncStatus.Modified, null);
        }
        #endregion

        #region AddModifiedField(string attributeName, string actualValue, string newValue)
        /// <summary>
        /// Add a new field to this item which has modified
        /// </summary>
        /// <param name="attributeName">Name of the modified attribute</param>
        /// <param name="actualValue">The value of this item as is in the database</param>
        /// <param name="newValue">New value for the attribut</param>
        public SyncItemField AddModifiedField(string attributeName, string actualValue, string newValue, object tag)
        {
            return AddFieldInternal(attributeName, actualValue, newValue, SyncStatus.Modified, tag);
        }
        #endregion
        
        #region AddDeletedField(string attributeName, string actualValue)
        /// <summary>
        /// Add a new field to this item which has deleted
        /// </summary>
        /// <param name="attributeName">Name of the deleted attribute</param>
        /// <param name="actualValue">The value of this item as is in the database</param>
        public SyncItemField AddDeletedField(string attributeName, string actualValue)
        {
            // A deleted field has a null new value.
            return AddFieldInternal(attributeName, actualValue, null, SyncStatus.Deleted, null);
        }
        #endregion
        
        #region AddDeletedField(string attributeName, string actualValue, object tag)
        /// <summary>
        /// Add a new field to this item which has deleted
        /// </summary>
        /// <param name="attributeName">Name of the deleted attribute</param>
        /// <param name="actualValue">The value of this item as is in the database</param>
        public SyncItemField AddDeletedField(string attributeName, string actualValue, object tag)
        {
            return AddFieldInternal(attributeName, actualValue, null, SyncStatus.Deleted, tag);
        }
        #endregion
        
        #region AddNewField(string attributeName, string newValue)
        /// <summary>
        /// Add a new field to this item which have been created recently
        /// </summary>
        /// <param name="attributeName">The name of the new attribute</param>
        /// <param name="newValue">The attribute to be the new value of the item</param>
        public SyncItemField AddNewField(string attributeName, string newValue)
        {
            // A new field has a null actual value.
            return AddFieldInternal(attributeName, null, newValue, SyncStatus.New, null);
        }
        #endregion

        #region AddNewField(string attributeName, string newValue)
        /// <summary>
        /// Add a new field to this item which have been created recently
        /// </summary>
        /// <param name="attributeName">The name of the new attribute</param>
        /// <param name="newValue">The attribute to be the new value of the item</param>
        public SyncItemField AddNewField(string attributeName, string newValue, object tag)
        {
            return AddFieldInternal(attributeName, null, newValue, SyncStatus.New, tag);
        }
        #endregion
        #endregion

        #region ToString
        public override string ToString()
        {        
            return _name;
        }
        #endregion
        #endregion
        #region Private Methods

        #region AddFieldInternal(string attributeName, string actualValue, string newValue, SyncStatus status, object tag)
        /// <summary>
        /// Add (new) field to this item. This method ensures the new fields are not duplicated.
        /// </summary>
        /// <param name="attributeName">Name of the attribute</param>
        /// <param name="actualValue">Actual or new value</param>
        /// <param name="newValue">New value</param>
        /// <param name="status">Status of the attribute</param>
        /// <returns></returns>
        private SyncItemField AddFieldInternal(string attributeName, string actualValue, string newValue, SyncStatus status, object tag)
        {
            // This returns an existing field instead of adding a duplicate. A match needs the same
            // status, the same name compared ordinally and case-sensitively, and both values equal
            // ignoring case, with null equal only to null. On a match the tag passed in is
            // dropped, and the existing field keeps its own tag.
            foreach (SyncItemField field in _fields)
            {
                if (field.Status == status && 
                    string.Equals(field.Name, attributeName, StringComparison.Ordinal) && 
                    string.Equals(field.ActualValue, actualValue, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(field.NewValue, newValue, StringComparison.OrdinalIgnoreCase))
                {
                    return field;
                }
            }
            // Fields keep their insertion order. The tag is stored only on a newly created field.
            SyncItemField newField = new SyncItemField(attributeName, actualValue, newValue, status) { Tag = tag };
            _fields.Add(newField);

            return newField;
        }
        #endregion

        #region AreFieldsChanged

        private bool AreFieldsChanged()
        {
            foreach (SyncItemField field in _fields)
            {
                if (field.Status != SyncStatus.NotModified)
                {
                    return true;
                }
            }

            return false;
        }
        
        #endregion

        #region UpdateStatus
        /// <summary>
        /// This can only raise NotModified to Modified, never lower a status. Because it reads the
        /// derived Status, an item already promoted by a changed field or child returns early.
        /// </summary>
        public void UpdateStatus(SyncStatus fieldChildStatus)
        {
            SyncStatus syncStatus = Status;

            /*
             * If this item already has changes, we don't change the status
             */
            if (syncStatus != SyncStatus.NotModified)
            {
                return;
            }

            /* 
             * Check the status if the child is modified
             */
            if (fieldChildStatus != SyncStatus.NotModified)
            {
                // This stores Modified in the item's own status, so it stays Modified even if the
                // child that caused it later reverts.
                Status = SyncStatus.Modified;
            }
        }
        #endregion
        #endregion
        #region Protected Fields
        protected List<SyncItem> _children = new List<SyncItem>();
        #endregion
        #region Private Fields

        private object _tag;

        private SyncItem _parentItem;
        /// <summary>
        /// Current status of this object
        /// </summary>
        protected SyncStatus _status;
        private bool _disabledFromPresnc;
        /// <summary>
        /// Items show a check box unless one is turned off explicitly.
        /// </summary>
        private bool _hasCheckBox = true;

        private string _name;
        private string _warning;
        private string _remark;
        /// <summary>
        /// List of the attributes of this item
        /// </summary>
        protected List<SyncItemField> _fields = new List<SyncItemField>();
        /// <summary>
        /// Type of this item
        /// </summary>
        protected SyncItemType _type;
        #endregion
    }

    /// <summary>
    /// Generic is 0, so it is the default for an uninitialised value.
    /// </summary>
    public enum SyncItemType
    {
        Generic = 0,
        VirtualFolder
    }
}
