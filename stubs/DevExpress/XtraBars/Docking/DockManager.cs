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
    /// <summary>Docking panels manager: holds its panels; each panel is a plain WinForms panel docked on its form.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        public DockManager() { }
        public DockManager(IContainer container) { container?.Add(this); }
        public ContainerControl Form { get; set; }
        public List<DockPanel> Panels { get; } = new List<DockPanel>();
        public List<DockPanel> RootPanels { get; } = new List<DockPanel>();
        public System.Collections.Specialized.StringCollection TopZIndexControls { get; } = new System.Collections.Specialized.StringCollection();
        /// <summary>The bar manager whose menus the panels use.</summary>
        public object MenuManager { get; set; }
        public BarAndDockingController Controller { get; set; }
        public event SizingEventHandler Sizing;
        public event DockPanelCancelEventHandler ClosingPanel;
        public event DockPanelEventHandler ClosedPanel;
        /// <summary>A new panel docked on the form.</summary>
        public DockPanel AddPanel(DockingStyle dock)
        {
            var panel = new DockPanel { DockManager = this, ID = Guid.NewGuid(), Dock = dock, Size = new Size(200, 200) };
            Panels.Add(panel); RootPanels.Add(panel);
            Form?.Controls.Add(panel);
            return panel;
        }
        /// <summary>Docks an existing panel on the form.</summary>
        public DockPanel AddPanel(DockingStyle dock, DockPanel panel)
        {
            panel.DockManager = this; panel.Dock = dock;
            if (!Panels.Contains(panel)) { Panels.Add(panel); RootPanels.Add(panel); }
            Form?.Controls.Add(panel);
            return panel;
        }
        /// <summary>The panel with the focus: set by its id.</summary>
        public DockPanel ActivePanel { get => _active; set { _active = value; value?.BringToFront(); value?.Focus(); } }
        private DockPanel _active;
        public Guid ActivePanelID { get => _active?.ID ?? Guid.Empty; set => ActivePanel = Panels.FirstOrDefault(p => p.ID == value); }
        /// <summary>Writes each panel's visibility and size under the registry path (HKEY_CURRENT_USER).</summary>
        public void SaveLayoutToRegistry(string path)
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path.Replace("HKEY_CURRENT_USER\\", "")))
                foreach (var p in Panels) key?.SetValue(p.ID.ToString(), p.Visibility + ";" + p.Width + ";" + p.Height);
        }
        /// <summary>Reads back what SaveLayoutToRegistry wrote; panels without an entry stay as they are.</summary>
        public void RestoreLayoutFromRegistry(string path)
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(path.Replace("HKEY_CURRENT_USER\\", "")))
            {
                if (key == null) return;
                foreach (var p in Panels)
                {
                    var parts = (key.GetValue(p.ID.ToString()) as string)?.Split(';');
                    if (parts == null || parts.Length != 3) continue;
                    p.Visibility = (DockVisibility)Enum.Parse(typeof(DockVisibility), parts[0]);
                    p.Size = new Size(int.Parse(parts[1]), int.Parse(parts[2]));
                }
            }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
