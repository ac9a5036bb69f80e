// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>Option settings the view reads.</summary>
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowFocus { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool ShowInExpressionEditor { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public DevExpress.Utils.DefaultBoolean Printable { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public bool TabStop { get; set; } = true;
        public bool ShowCaption { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowMerge { get; set; }
        public bool ShowWhenDisabled { get; set; }
    }
}
