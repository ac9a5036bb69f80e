// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { }
        public DXSubMenuItem(string caption) : base(caption) { }
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
        public event EventHandler BeforePopup;
        internal override ToolStripItem CreateItem()
        {
            var item = (ToolStripMenuItem)base.CreateItem();
            BeforePopup?.Invoke(this, EventArgs.Empty);
            foreach (var i in Items) { if (i.BeginGroup) item.DropDownItems.Add(new ToolStripSeparator()); item.DropDownItems.Add(i.CreateItem()); }
            return item;
        }
    }
}
