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

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Lets a handler paint a row object (such as a group row) itself; Handled suppresses the default drawing.</summary>
    public class RowObjectCustomDrawEventArgs : EventArgs
    {
        public RowObjectCustomDrawEventArgs(GraphicsCache cache, int rowHandle, ObjectPainter painter, ObjectInfoArgs info, AppearanceObject appearance)
        { Cache = cache; RowHandle = rowHandle; Painter = painter; Info = info; Appearance = appearance; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache?.Graphics;
        public int RowHandle { get; }
        public ObjectPainter Painter { get; }
        public ObjectInfoArgs Info { get; }
        public AppearanceObject Appearance { get; }
        public Rectangle Bounds => Info?.Bounds ?? Rectangle.Empty;
        public bool Handled { get; set; }
    }
}
