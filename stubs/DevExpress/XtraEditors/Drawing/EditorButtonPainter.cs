// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>Measures an editor button as the WinForms button that shows it.</summary>
    public class EditorButtonPainter : ObjectPainter
    {
        public override Rectangle CalcObjectMinBounds(ObjectInfoArgs e)
        {
            var b = (e as EditorButtonObjectInfoArgs)?.Button;
            int w = b == null ? 20 : b.Width > 0 ? b.Width : Math.Max(20, TextRenderer.MeasureText(b.Caption ?? "…", Control.DefaultFont).Width + 8);
            return new Rectangle(0, 0, w, 20);
        }
    }
}
