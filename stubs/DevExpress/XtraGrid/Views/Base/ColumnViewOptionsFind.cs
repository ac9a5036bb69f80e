// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Option settings the view reads.</summary>
    public class ColumnViewOptionsFind
    {
        /// <summary>
        /// Unlike DevExpress, where a changed option notifies its view, these are plain
        /// auto-properties, so setting one here triggers nothing.
        /// </summary>
        public bool AlwaysVisible { get; set; }
        public bool ShowFindButton { get; set; } = true;
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowClearButton { get; set; } = true;
        public DevExpress.XtraEditors.FindPanelBehavior Behavior { get; set; }
        public FindMode FindMode { get; set; }
        public bool AllowFindPanel { get; set; } = true;
        public string FindNullPrompt { get; set; }
        public string FindFilterColumns { get; set; } = "*";
        public int FindDelay { get; set; } = 1000;
        public bool HighlightFindResults { get; set; } = true;
        public bool ClearFindOnClose { get; set; } = true;
        public bool SearchInPreview { get; set; }
        public bool ShowSearchNavButtons { get; set; } = true;
        public FindPanelLocation FindPanelLocation { get; set; }
        public DefaultBoolean ShowFindButtonValue { get; set; }
        public bool ExpandNodesOnIncrementalSearch { get; set; }
        public bool ExpandNodesOnFiltering { get; set; }
    }
}
