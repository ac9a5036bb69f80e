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
    public class DragOverEventArgs : DragDropEventArgsBase
    {
        internal DragOverEventArgs(object source, object target, object data, Point location, InsertType insertType) : base(source, target, data, location, insertType) { }
    }
}
