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
    public class TreeListOptionsDragAndDrop
    {
        public DragNodesMode DragNodesMode { get; set; }
        public bool ExpandNodeOnDrag { get; set; } = true;
        public bool CanCloneNodesOnDrop { get; set; }
        public bool InsertNodesInSelectionOrder { get; set; }
        public bool AcceptOuterNodes { get; set; }
    }
}
