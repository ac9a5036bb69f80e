// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTreeList
{
    /// <summary>Option settings the view reads.</summary>
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowRecursiveNodeChecking { get; set; }
        public bool AllowIndeterminateCheckState { get; set; }
        public bool AllowExpandOnDblClick { get; set; } = true;
        public bool EnableFiltering { get; set; }
        public bool PopulateServiceColumns { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool ImmediateEditor { get; set; } = true;
        public bool AllowCopyToClipboard { get; set; } = true;
        public bool AutoNodeHeight { get; set; } = true;
        public bool CloseEditorOnLostFocus { get; set; } = true;
        public EditorShowMode EditorShowMode { get; set; }
        public bool ExpandNodesOnIncrementalSearch { get; set; }
        public bool AllowIncrementalSearch { get; set; }
        public bool AllowQuickHideColumns { get; set; }
        public bool KeepSelectedOnClick { get; set; }
        public bool AllowBoundCheckBoxesInVirtualMode { get; set; }
        public bool AutoChangeParent { get; set; }
        public bool AllowPixelScrolling { get; set; }
    }
}
