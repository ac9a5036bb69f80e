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
        public string[] TopZIndexControls { get; set; }
        public BarAndDockingController Controller { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
