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
    /// <summary>A text shown on a bar (e.g. a status bar).</summary>
    public class BarStaticItem : BarItem
    {
        public StringAlignment TextAlignment { get; set; }
        public bool AutoSize { get; set; } = true;
        public bool AllowRightClickInMenu { get; set; }
        /// <summary>Repaints the item now.</summary>
        public void Refresh() { Manager?.Form?.Update(); }
        protected override ToolStripItem CreateViewCore(BarItemLink link, bool inMenu) => new ToolStripLabel();
        protected override void UpdateView(ToolStripItem v) { base.UpdateView(v); v.DisplayStyle = v.Image != null ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text; }
    }
}
