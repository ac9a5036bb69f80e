// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>Option settings the view reads.</summary>
    public class BarOptions
    {
        public bool DrawDragBorder { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool UseWholeRow { get; set; }
        public bool DrawSizeGrip { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool DrawBorder { get; set; } = true;
        public bool MultiLine { get; set; }
        public bool AllowRename { get; set; }
        public bool AllowCollapse { get; set; }
        public bool RotateWhenVertical { get; set; } = true;
        public bool Hidden { get; set; }
        public bool AllowDelete { get; set; }
    }
}
