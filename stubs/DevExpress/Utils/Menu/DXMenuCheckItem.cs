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
    public class DXMenuCheckItem : DXMenuItem
    {
        public DXMenuCheckItem() { }
        public DXMenuCheckItem(string caption) : base(caption) { }
        public DXMenuCheckItem(string caption, bool check) : base(caption) { Checked = check; }
        public DXMenuCheckItem(string caption, bool check, Image image, EventHandler checkedChanged) : base(caption, null, image) { Checked = check; if (checkedChanged != null) CheckedChanged += checkedChanged; }
        /// <summary>
        /// Setting Checked raises no CheckedChanged in this stub, unlike DevExpress, which raises
        /// it when the value changes.
        /// </summary>
        public bool Checked { get; set; }
        public event EventHandler CheckedChanged;
        internal override ToolStripItem CreateItem()
        {
            var item = (ToolStripMenuItem)base.CreateItem();
            item.Checked = Checked; item.CheckOnClick = true;
            item.CheckedChanged += (s, e) => { Checked = item.Checked; CheckedChanged?.Invoke(this, EventArgs.Empty); };
            return item;
        }
    }
}
