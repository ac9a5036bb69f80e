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
    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public TreeListMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public bool SelectNodesOnRightClick { get; set; }
        public bool UseIndicatorForSelection { get; set; }
        public bool InvertSelection { get; set; }
        public bool KeepSelectedOnClick { get; set; }
    }
}
