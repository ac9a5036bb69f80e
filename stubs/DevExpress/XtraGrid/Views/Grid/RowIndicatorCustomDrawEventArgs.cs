// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class RowIndicatorCustomDrawEventArgs : EventArgs
    {
        public RowIndicatorCustomDrawEventArgs(GraphicsCache cache, int rowHandle, Rectangle bounds) { Cache = cache; RowHandle = rowHandle; Bounds = bounds; Info = new DevExpress.XtraGrid.Views.Grid.ViewInfo.IndicatorObjectInfoArgs { RowHandle = rowHandle, IsRowIndicator = rowHandle >= 0, Bounds = bounds }; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public int RowHandle { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public DevExpress.XtraGrid.Views.Grid.ViewInfo.IndicatorObjectInfoArgs Info { get; }
        public bool Handled { get; set; }
        /// <summary>Draws the indicator in its default look.</summary>
        public DevExpress.Utils.Drawing.ObjectPainter Painter { get; set; } = new DevExpress.Utils.Drawing.ObjectPainter();
        public void DefaultDraw() { }
    }
}
