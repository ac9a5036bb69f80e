// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class CheckedListBoxItem
    {
        public CheckedListBoxItem() { }
        public CheckedListBoxItem(object value) { Value = value; }
        public CheckedListBoxItem(object value, bool isChecked) { Value = value; CheckState = isChecked ? CheckState.Checked : CheckState.Unchecked; }
        public CheckedListBoxItem(object value, string description) { Value = value; Description = description; }
        public CheckedListBoxItem(object value, string description, CheckState checkState) { Value = value; Description = description; CheckState = checkState; }
        public CheckedListBoxItem(object value, string description, CheckState checkState, object tag) : this(value, description, checkState) { Tag = tag; }
        public CheckedListBoxItem(object value, string description, CheckState checkState, bool enabled) : this(value, description, checkState) { Enabled = enabled; }
        public object Value { get; set; }
        public string Description { get; set; }
        private CheckState _checkState;
        /// <summary>Raised when CheckState changes, so that a list showing the item follows.</summary>
        internal event EventHandler CheckStateChanged;
        /// <summary>Checks an unchecked item and unchecks a checked (or indeterminate) one.</summary>
        public void InvertCheckState() => CheckState = CheckState == CheckState.Unchecked ? CheckState.Checked : CheckState.Unchecked;
        public CheckState CheckState { get => _checkState; set { if (_checkState == value) return; _checkState = value; CheckStateChanged?.Invoke(this, EventArgs.Empty); } }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public override string ToString() => Description ?? Convert.ToString(Value);
    }
}
