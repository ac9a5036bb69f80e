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
    /// <summary>A step of a drag: what is dragged, where, and what the drop will do.</summary>
    public class DragDropEventArgsBase : EventArgs
    {
        internal DragDropEventArgsBase(object source, object target, object data, Point location, InsertType insertType) { Source = source; Target = target; Data = data; Location = location; InsertType = insertType; DefaultInsertType = insertType; }
        public object Source { get; }
        public object Target { get; }
        public object Data { get; set; }
        public Point Location { get; }
        public InsertType InsertType { get; set; }
        internal InsertType DefaultInsertType { get; }
        public DragDropActions Action { get; set; } = DragDropActions.None;
        public Cursor Cursor { get; set; }
        public Size InsertIndicatorSize { get; set; }
        public bool Handled { get; set; }
        /// <summary>Takes the default: move the dragged items to the place under the pointer.</summary>
        public virtual void Default() { InsertType = DefaultInsertType; Action = InsertType == InsertType.None ? DragDropActions.None : DragDropActions.Move; }
    }
}
