// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>Draws a toggle switch: its track (GlyphRect), its thumb (SwitchRect) and the On/Off caption.</summary>
    public class ToggleSwitchPainter : CheckEditPainter
    {
        protected override void DrawContent(ControlGraphicsInfoArgs info)
        {
            if (info.ViewInfo is BaseCheckEditViewInfo vi && vi.CheckInfo is ToggleObjectInfoArgs t)
            {
                bool on = t.IsOn;
                using (var track = new SolidBrush(on ? SystemColors.Highlight : SystemColors.ControlDark)) info.Graphics.FillRectangle(track, t.GlyphRect);
                using (var thumb = new SolidBrush(SystemColors.Window)) info.Graphics.FillRectangle(thumb, Rectangle.Inflate(t.SwitchRect, -2, -2));
            }
            base.DrawContent(info);
        }
    }
}
