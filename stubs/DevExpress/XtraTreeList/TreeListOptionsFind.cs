// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList
{
    /// <summary>Option settings the view reads.</summary>
    public class TreeListOptionsFind
    {
        public bool AlwaysVisible { get; set; }
        public bool ShowFindButton { get; set; } = true;
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowClearButton { get; set; } = true;
        public FindMode FindMode { get; set; }
        public bool ExpandNodesOnIncrementalSearch { get; set; }
        public bool AllowFindPanel { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; }
        public string FindNullPrompt { get; set; }
        public string FindFilterColumns { get; set; } = "*";
        public int FindDelay { get; set; } = 1000;
        public bool HighlightFindResults { get; set; } = true;
        public bool ClearFindOnClose { get; set; } = true;
        public DevExpress.XtraEditors.FindPanelBehavior Behavior { get; set; }
        public bool ShowSearchNavButtons { get; set; }
    }
}
