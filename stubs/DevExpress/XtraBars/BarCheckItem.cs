// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>A check button of bars and menus.</summary>
    public class BarCheckItem : BarItem
    {
        private bool _checked;
        public bool Checked { get => _checked; set { if (_checked == value) return; _checked = value; Update(); CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null)); } }
        public bool BindableChecked { get => Checked; set => Checked = value; }
        public int GroupIndex { get; set; }
        public CheckBoxVisibility CheckBoxVisibility { get; set; }
        public event ItemClickEventHandler CheckedChanged;
        protected override void OnItemClickCore(ItemClickEventArgs e) => Checked = !_checked;
        protected override void UpdateView(ToolStripItem v)
        {
            base.UpdateView(v);
            if (v is ToolStripButton b) b.Checked = _checked;
            else if (v is ToolStripMenuItem m) m.Checked = _checked;
        }
    }
}
