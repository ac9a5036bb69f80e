// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraBars
{
    /// <summary>Places its bars as WinForms tool strips into the dock controls of its form.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        private int _init;
        private readonly List<BarDockControl> _dockControls = new List<BarDockControl>();
        public BarManager() { Bars = new Bars(this); Items = new BarItems(this); DockControls = new BarDockControls(this); LookAndFeel = new UserLookAndFeel(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }
        public Bars Bars { get; }
        public BarItems Items { get; }
        public BarDockControls DockControls { get; }
        public Control Form { get; set; }
        public int MaxItemId { get; set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public BarAndDockingController Controller { get; set; }
        public UserLookAndFeel LookAndFeel { get; }
        public ToolTipController ToolTipController { get; set; }
        /// <summary>
        /// Images is stored but never read in this stub, so ImageIndex does not pick a picture from
        /// it, as it does in DevExpress.
        /// </summary>
        public object Images { get; set; }
        public object LargeImages { get; set; }
        /// <summary>
        /// The customization settings are stored but never read in this stub, and it offers no
        /// customization interface.
        /// </summary>
        public bool AllowCustomization { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;
        public bool AllowMoveBarOnToolbar { get; set; } = true;
        public bool ShowScreenTipsInToolbars { get; set; } = true;
        public bool ShowScreenTipsInMenus { get; set; }
        public bool ShowFullMenus { get; set; }
        public bool AllowHtmlText { get; set; }
        public DevExpress.XtraBars.Docking.DockManager DockManager { get; set; }
        public BarManagerOptionsLayout OptionsLayout { get; } = new BarManagerOptionsLayout();
        public event ItemClickEventHandler ItemClick;
        public int GetNewItemId() => MaxItemId++;
        internal void RaiseItemClick(ItemClickEventArgs e) => ItemClick?.Invoke(this, e);

        public void BeginInit() => _init++;
        public void EndInit() { if (--_init <= 0) { _init = 0; Layout(); } }
        public void BeginUpdate() => _init++;
        public void EndUpdate() => EndInit();
        public void ForceInitialize() => Layout();
        internal void RegisterDockControl(BarDockControl c) { if (!_dockControls.Contains(c)) _dockControls.Add(c); if (!DockControls.Contains(c)) DockControls.Add(c); if (_init == 0) Layout(); }
        internal void OnBarsChanged() { if (_init == 0) Layout(); }

        /// <summary>Puts each bar's tool strip into the dock control of its side.</summary>
        private void Layout()
        {
            foreach (var dc in _dockControls) { foreach (Control c in dc.Controls.OfType<ToolStrip>().ToList()) { dc.Controls.Remove(c); c.Dispose(); } }
            foreach (var bar in Bars.OrderByDescending(b => b.DockRow))
            {
                var dc = bar.StandaloneBarDockControl ?? _dockControls.FirstOrDefault(d => d.BarSide == bar.DockStyle) ?? _dockControls.FirstOrDefault(d => d.BarSide == BarDockStyle.Top);
                if (dc == null) continue;
                var strip = bar.CreateStrip();
                if (dc.BarSide == BarDockStyle.Left || dc.BarSide == BarDockStyle.Right) { strip.Dock = DockStyle.Left; strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow; }
                dc.Controls.Add(strip);
            }
        }
    }
}
