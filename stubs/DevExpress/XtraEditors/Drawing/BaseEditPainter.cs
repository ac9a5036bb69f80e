// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>Draws an editor from its view-info.</summary>
    public class BaseEditPainter
    {
        public virtual void Draw(ControlGraphicsInfoArgs info) => DrawContent(info);
        protected virtual void DrawContent(ControlGraphicsInfoArgs info) { }
    }
}
