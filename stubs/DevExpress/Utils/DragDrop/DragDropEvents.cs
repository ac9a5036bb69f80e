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
    /// <summary>The events of a drag-and-drop behaviour.</summary>
    public class DragDropEvents : Component
    {
        public DragDropEvents() { }
        public DragDropEvents(IContainer container) { container?.Add(this); }
        public event BeginDragDropEventHandler BeginDragDrop;
        public event DragEnterEventHandler DragEnter;
        public event DragOverEventHandler DragOver;
        public event DragDropEventHandler DragDrop;
        public event EventHandler DragLeave;
        public event EndDragDropEventHandler EndDragDrop;
        internal void RaiseBeginDragDrop(object s, BeginDragDropEventArgs e) => BeginDragDrop?.Invoke(s, e);
        internal void RaiseDragEnter(object s, DragEnterEventArgs e) => DragEnter?.Invoke(s, e);
        internal bool RaiseDragOver(object s, DragOverEventArgs e) { if (DragOver == null) return false; DragOver(s, e); return true; }
        /// <summary>
        /// Handled is never read: any attached DragDrop handler stops the default drop, unlike
        /// DevExpress, where the default move still runs unless the handler sets Handled.
        /// </summary>
        internal bool RaiseDragDrop(object s, DragDropEventArgs e) { if (DragDrop == null) return false; DragDrop(s, e); return true; }
        internal void RaiseDragLeave(object s) => DragLeave?.Invoke(s, EventArgs.Empty);
        internal void RaiseEndDragDrop(object s, EndDragDropEventArgs e) => EndDragDrop?.Invoke(s, e);
    }
}
