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
        public Guid XtraID { get => ID; set => ID = value; }
        public DevExpress.XtraEditors.ButtonPanel.BaseButtonCollection CustomHeaderButtons { get; } = new DevExpress.XtraEditors.ButtonPanel.BaseButtonCollection();
        /// <summary>Clicks a caption button, as the user does.</summary>
        public void PerformHeaderButtonClick(DevExpress.XtraEditors.ButtonPanel.IBaseButton button) => CustomButtonClick?.Invoke(this, new DevExpress.XtraBars.Docking2010.ButtonEventArgs(button));
        public Size OriginalSize { get; set; }
        /// <summary>
        /// Float maps to no WinForms docking, so the panel stays on its form undocked; DevExpress
        /// instead moves a floating panel into a separate floating window.
        /// </summary>
        public DockingStyle Dock { get => _dock; set { _dock = value; base.Dock = value == DockingStyle.Top ? System.Windows.Forms.DockStyle.Top : value == DockingStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom : value == DockingStyle.Left ? System.Windows.Forms.DockStyle.Left : value == DockingStyle.Right ? System.Windows.Forms.DockStyle.Right : value == DockingStyle.Fill ? System.Windows.Forms.DockStyle.Fill : System.Windows.Forms.DockStyle.None; } }
        /// <summary>
        /// AutoHide counts as shown here, so the panel stays fully open; DevExpress collapses an
        /// auto-hidden panel to a tab on the form edge.
        /// </summary>
        public DockVisibility Visibility { get => _visibility; set { var old = _visibility; _visibility = value; Visible = value != DockVisibility.Hidden; if (old != value) VisibilityChanged?.Invoke(this, new VisibilityChangedEventArgs(this, value, old)); } }
        public DockPanelOptions Options { get; } = new DockPanelOptions();
        public DockingStyle SavedDock { get; set; }
        public int SavedIndex { get; set; }
        public new string Text { get => base.Text; set => base.Text = value; }
        public event DockPanelCancelEventHandler ClosingPanel;
        public event DockPanelEventHandler ClosedPanel;
        public event DevExpress.XtraBars.Docking2010.ButtonEventHandler CustomButtonClick;
        public event VisibilityChangedEventHandler VisibilityChanged;
        public void Show() => Visibility = DockVisibility.Visible;
        public new void Hide() => Visibility = DockVisibility.Hidden;
        /// <summary>Closes the panel unless a ClosingPanel handler cancels.</summary>
        public void Close() { var e = new DockPanelCancelEventArgs(this); ClosingPanel?.Invoke(this, e); if (e.Cancel) return; Visibility = DockVisibility.Hidden; ClosedPanel?.Invoke(this, new DockPanelEventArgs(this)); }
    }
}
