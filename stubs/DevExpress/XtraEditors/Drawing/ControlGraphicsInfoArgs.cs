// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>What a painter draws: the view-info, on a cache, in bounds.</summary>
    public class ControlGraphicsInfoArgs
    {
        public ControlGraphicsInfoArgs(BaseControlViewInfo viewInfo, GraphicsCache cache, Rectangle bounds) { ViewInfo = viewInfo; Cache = cache; Bounds = bounds; }
        public BaseControlViewInfo ViewInfo { get; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
    }
}
