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
    public class DragEnterEventArgs : DragDropEventArgsBase
    {
        internal DragEnterEventArgs(object source, object target, object data, Point location) : base(source, target, data, location, InsertType.None) { Action = DragDropActions.Move; }
    }
}
