// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Check box settings that map edit values to check states and back, letting
    /// QueryCheckStateByValue and QueryValueByCheckState handlers decide first. Unlike DevExpress,
    /// where CreateEditor gives a CheckEdit, this stub creates a plain TextEdit.
    /// </summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption;
        public RepositoryItemCheckEdit() { CheckBoxOptions = new CheckBoxOptions(); CheckBoxOptions.Changed += (s, e) => OnPropertiesChanged(); }
        public string Caption { get => _caption; set { _caption = value; OnPropertiesChanged(); } }
        public CheckStyles CheckStyle { get; set; }
        public CheckBoxOptions CheckBoxOptions { get; }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }
        public bool AllowGrayed { get; set; }
        public int RadioGroupIndex { get; set; } = -1;
        public HorzAlignment GlyphAlignment { get; set; }
        /// <summary>
        /// GlyphVAlignment is a HorzAlignment in this stub, whereas DevExpress types it as
        /// VertAlignment.
        /// </summary>
        public HorzAlignment GlyphVAlignment { get; set; }
        public HorzAlignment ContentAlignment { get; set; }
        public bool AutoWidth { get; set; }
        public StyleIndeterminate NullStyle { get; set; }
        public bool FullFocusRect { get; set; }
        public object ImageOptions { get; set; }
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;
        public event QueryCheckStateByValueEventHandler QueryCheckStateByValue;
        public event QueryValueByCheckStateEventHandler QueryValueByCheckState;
        public void RaiseCheckedChanged(EventArgs e) => CheckedChanged?.Invoke(OwnerEditObject ?? this, e);
        public void RaiseCheckStateChanged(EventArgs e) => CheckStateChanged?.Invoke(OwnerEditObject ?? this, e);
        /// <summary>The CheckEdit that owns these settings (a CheckEdit is a WinForms check box, not a BaseEdit).</summary>
        public object OwnerEditObject { get; internal set; }
        public override BaseEdit CreateEditor() => new TextEdit();
        public CheckState GetCheckState(object value)
        {
            if (QueryCheckStateByValue != null) { var e = new QueryCheckStateByValueEventArgs(value); QueryCheckStateByValue(this, e); if (e.Handled) return e.CheckState; }
            if (Equals(value, ValueChecked) || (value is bool b && b && ValueChecked is bool)) return CheckState.Checked;
            if (Equals(value, ValueUnchecked) || (value is bool b2 && !b2 && ValueUnchecked is bool)) return CheckState.Unchecked;
            return AllowGrayed ? CheckState.Indeterminate : CheckState.Unchecked;
        }
        public object GetValue(CheckState state)
        {
            if (QueryValueByCheckState != null) { var e = new QueryValueByCheckStateEventArgs(state); QueryValueByCheckState(OwnerEditObject ?? this, e); if (e.Handled) return e.Value; }
            return state == CheckState.Checked ? ValueChecked : state == CheckState.Unchecked ? ValueUnchecked : ValueGrayed;
        }
        public override string GetDisplayText(object editValue) => GetCheckState(editValue) == CheckState.Checked ? "Checked" : "Unchecked";
    }
}
