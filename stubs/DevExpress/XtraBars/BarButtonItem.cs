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
    /// <summary>A push (or check) button of bars and menus.</summary>
    public class BarButtonItem : BarItem
    {
        private bool _down;
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) { Manager = manager; Caption = caption; manager?.Items.Add(this); }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : this(manager, caption) { ImageIndex = imageIndex; }
        public BarButtonStyle ButtonStyle { get; set; }
        public bool AllowAllUp { get; set; }
        public int GroupIndex { get; set; }
        public bool ActAsDropDown { get; set; }
        public PopupMenu DropDownControl { get; set; }
        public bool DropDownEnabled { get; set; } = true;
        public bool Down { get => _down; set { _down = value; Update(); DownChanged?.Invoke(this, new ItemClickEventArgs(this, null)); } }
        public event ItemClickEventHandler DownChanged;
        protected override void OnItemClickCore(ItemClickEventArgs e)
        {
            // Pressing a button with a nonzero GroupIndex here leaves the other buttons of that
            // group down, unlike DevExpress, where they are released.
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown) Down = GroupIndex != 0 && !AllowAllUp ? true : !_down;
        }
        protected override void UpdateView(ToolStripItem v)
        {
            base.UpdateView(v);
            if (v is ToolStripButton b) b.Checked = _down;
            else if (v is ToolStripMenuItem m) m.Checked = _down;
        }
    }
}
