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
    /// <summary>The strip of a form where the manager's bars of one side stand (a WinForms panel).</summary>
    public class BarDockControl : Panel
    {
        private BarManager _manager;
        public BarDockControl() { AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink; }
        public BarManager Manager { get => _manager; set { _manager = value; _manager?.RegisterDockControl(this); } }
        public new BarDockStyle DockStyle
        {
            get => base.Dock == System.Windows.Forms.DockStyle.Left ? BarDockStyle.Left : base.Dock == System.Windows.Forms.DockStyle.Right ? BarDockStyle.Right : base.Dock == System.Windows.Forms.DockStyle.Bottom ? BarDockStyle.Bottom : base.Dock == System.Windows.Forms.DockStyle.Top ? BarDockStyle.Top : BarDockStyle.None;
            set => base.Dock = value == BarDockStyle.Left ? System.Windows.Forms.DockStyle.Left : value == BarDockStyle.Right ? System.Windows.Forms.DockStyle.Right : value == BarDockStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom : value == BarDockStyle.Top ? System.Windows.Forms.DockStyle.Top : System.Windows.Forms.DockStyle.None;
        }
        internal virtual BarDockStyle BarSide => DockStyle;
    }
}
