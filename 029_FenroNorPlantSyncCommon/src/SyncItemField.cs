/*
 * Node of a tree that describes one compared value in a sync: its name, current and incoming
 * values, a status, and whether the user checked it for applying. Outside code adds child nodes
 * only through AddSubField, since the constructor is internal, and reads them through a read-only
 * view. Status and HasWarnings walk the whole subtree, so a parent reflects changes or warnings
 * anywhere below it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FenroNor.PlantSyncCommon
{
    public class SyncItemField
    {
        /// <summary>
        /// New fields show a check box and start checked (the constructor sets _checked).
        /// </summary>
        private bool _hasCheckBox = true;
        private string _name;
        private string _actualValue;
        private string _newValue;
        private SyncStatus _status;
        private bool _checked;
        private List<SyncItemField> _subFields = new List<SyncItemField>();
		private object _tag;
		private bool _disabledFromPresnc;
		private string _warning;
		private string _remark;

        internal SyncItemField(
            string name,
            string actualValue,
            string newValue,
            SyncStatus status)
        {
            _name = name;
            _actualValue = actualValue;
            _newValue = newValue;
            _status = status;
            _checked = true;
        }
        public string RelPath { get; set; }
        public ReadOnlyCollection<SyncItemField> SubFields
        {
            get
            {
                // AsReadOnly wraps the live list, so fields added later also appear in a
                // collection obtained earlier.
                return _subFields.AsReadOnly();
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }
        public string ActualValue
        {
            get
            {
                return _actualValue;
            }
            set
            {
                _actualValue = value;
            }
        }
        public string NewValue
        {
            get
            {
                return _newValue;
            }
            set
            {
                _newValue = value;
            }
        }
        public SyncStatus Status
        {
            get
            {
                // A field stored as NotModified is reported as Modified when any descendant differs;
                // any other stored status is returned as it is.
                if (_status == SyncStatus.NotModified)
                {
                    // The check recurses. Example: a child stored as NotModified whose own child
                    // is Modified reports Modified, which makes this field report Modified too. A
                    // stored status other than NotModified is returned as it is, whatever the
                    // children hold.
                    foreach (SyncItemField item in _subFields)
                    {
                        if (item.Status != SyncStatus.NotModified)
                        {
                            return SyncStatus.Modified;
                        }
                    }
                }
                return _status;
            }
            set
            {
                // Only this field's own status is stored; children are not changed.
                _status = value;
            }
        }
        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
            }
        }
		public bool DisabledFromPresnc
		{
			get { return _disabledFromPresnc; }
			set { _disabledFromPresnc = value; }
		}
        public bool HasCheckBox
        {
            get { return _hasCheckBox; }
            set { _hasCheckBox = value; }
        }
        public bool HasWarnings
        {
            get
            {
                // An empty warning string counts as no warning.
                if (!string.IsNullOrEmpty(_warning))
                {
                    return true;
                }
                // Recursive, so a warning at any depth makes every ancestor report HasWarnings.
                foreach (var sub in _subFields)
                {
                    if (sub.HasWarnings)
                        return true;
                }
                return false;
            }
        }
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}
		public string Warning
		{
			get { return _warning; }
			set { _warning = value; }
		}
		public string Remark
		{
			get { return _remark; }
			set { _remark = value; }
		}
		public SyncItemField AddSubField(
            string name,
            string actualValue,
            string newValue,
            SyncStatus status)
        {
            // The child starts checked, with a check box, and with no RelPath or Tag.
            SyncItemField newField = new SyncItemField(name, actualValue, newValue, status);
            _subFields.Add(newField);
            return newField;
        }
        public SyncItemField AddSubField(
            string name,
            string actualValue,
            string newValue,
            SyncStatus status, 
            object tag)
        {
            // Same as the four-argument overload but also sets Tag, which the class itself never
            // reads.
            SyncItemField newField = new SyncItemField(name, actualValue, newValue, status) { Tag = tag };
            _subFields.Add(newField);
            return newField;
        }
    }
}
