// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Skins
{
    /// <summary>Draws a skin element: a separator-like element as a line in the control-dark colour, others as their back colour.</summary>
    public class SkinElementPainter : ObjectPainter
    {
        public static SkinElementPainter Default { get; } = new SkinElementPainter();
        public override void DrawObject(ObjectInfoArgs e)
        {
            if (!(e is SkinElementInfo info) || e.Graphics == null || info.Bounds.IsEmpty) return;
            if ((info.Element?.ElementName ?? "").IndexOf("Separator", StringComparison.OrdinalIgnoreCase) >= 0)
                using (var pen = new Pen(SystemColors.ControlDark)) e.Graphics.DrawLine(pen, info.Bounds.Left, info.Bounds.Top + info.Bounds.Height / 2, info.Bounds.Right, info.Bounds.Top + info.Bounds.Height / 2);
            else using (var brush = new SolidBrush(info.Element?.Color.BackColor ?? SystemColors.Control)) e.Graphics.FillRectangle(brush, info.Bounds);
        }
    }
}
