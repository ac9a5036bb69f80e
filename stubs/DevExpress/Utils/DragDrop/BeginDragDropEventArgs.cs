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
    public class BeginDragDropEventArgs : DragDropEventArgsBase
    {
        internal BeginDragDropEventArgs(object source, object data) : base(source, null, data, Cursor.Position, InsertType.None) { }
        public bool Cancel { get; set; }
    }
}
