// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    /// <summary>A docking panel: a WinForms panel docked on its form.</summary>
    public class DockPanel : Panel
    {
        private DockingStyle _dock;
        private DockVisibility _visibility;
        public DockPanel() { ControlContainer = new ControlContainer(); ControlContainer.Dock = System.Windows.Forms.DockStyle.Fill; Controls.Add(ControlContainer); }
        public ControlContainer ControlContainer { get; }
        public DockManager DockManager { get; set; }
        public Guid ID { get; set; }
        public Size OriginalSize { get; set; }
        public DockingStyle Dock { get => _dock; set { _dock = value; base.Dock = value == DockingStyle.Top ? System.Windows.Forms.DockStyle.Top : value == DockingStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom : value == DockingStyle.Left ? System.Windows.Forms.DockStyle.Left : value == DockingStyle.Right ? System.Windows.Forms.DockStyle.Right : value == DockingStyle.Fill ? System.Windows.Forms.DockStyle.Fill : System.Windows.Forms.DockStyle.None; } }
        public DockVisibility Visibility { get => _visibility; set { _visibility = value; Visible = value != DockVisibility.Hidden; } }
        public DockPanelOptions Options { get; } = new DockPanelOptions();
        public DockingStyle SavedDock { get; set; }
        public int SavedIndex { get; set; }
        public new string Text { get => base.Text; set => base.Text = value; }
        public void Show() => Visibility = DockVisibility.Visible;
        public new void Hide() => Visibility = DockVisibility.Hidden;
        public void Close() => Visibility = DockVisibility.Hidden;
    }
}
