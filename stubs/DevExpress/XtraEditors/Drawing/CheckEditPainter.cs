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
    /// <summary>Draws a check editor's caption in its caption rectangle.</summary>
    public class CheckEditPainter : BaseEditPainter
    {
        protected override void DrawContent(ControlGraphicsInfoArgs info)
        {
            if (!(info.ViewInfo is BaseCheckEditViewInfo vi)) return;
            var ci = vi.CheckInfo;
            if (!string.IsNullOrEmpty(ci.Caption) && ci.CaptionRect.Width > 0)
                using (var brush = new SolidBrush(ci.Appearance.GetForeColor()))
                using (var f = ci.Appearance.TextOptions.GetStringFormat())
                    info.Graphics.DrawString(ci.Caption, ci.Appearance.GetFont(), brush, ci.CaptionRect, f);
        }
    }
}
