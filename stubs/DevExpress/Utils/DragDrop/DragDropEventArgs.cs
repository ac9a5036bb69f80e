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
    public class DragDropEventArgs : DragDropEventArgsBase
    {
        internal DragDropEventArgs(object source, object target, object data, Point location, InsertType insertType, Action<DragDropEventArgs> defaultDrop) : base(source, target, data, location, insertType) { _defaultDrop = defaultDrop; }
        private readonly Action<DragDropEventArgs> _defaultDrop;
        /// <summary>Drops as the control does by default: the dragged nodes move to the target place.</summary>
        public override void Default() { base.Default(); _defaultDrop?.Invoke(this); }
    }
}
