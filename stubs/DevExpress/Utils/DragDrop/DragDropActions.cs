// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils.DragDrop
{
    [Flags]
    public enum DragDropActions { None = 0, Copy = 1, Move = 2, Link = 4, All = 7 }
}
