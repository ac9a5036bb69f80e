// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Option settings the view reads.</summary>
    public class GridOptionsBehavior
    {
        /// <summary>
        /// Unlike DevExpress, where setting a behavior option raises a change that updates the
        /// owning view, these are plain auto-properties that only store values.
        /// </summary>
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public DefaultBoolean AllowFixedGroups { get; set; }
        public DefaultBoolean AllowGroupExpandAnimation { get; set; }
        public DefaultBoolean AllowPartialGroups { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool AutoUpdateTotalSummary { get; set; } = true;
        public bool AutoExpandAllGroups { get; set; }
        public bool KeepGroupExpandedOnSorting { get; set; } = true;
        public bool ImmediateUpdateRowPosition { get; set; } = true;
        public bool CopyToClipboardWithColumnHeaders { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
        public GridEditingMode EditingMode { get; set; }
        public bool FocusLeaveOnTab { get; set; }
        public bool SmartVertScrollBar { get; set; } = true;
        public bool AutoSelectAllInEditor { get; set; } = true;
        public bool CacheValuesOnRowUpdating { get; set; } = true;
    }
}
