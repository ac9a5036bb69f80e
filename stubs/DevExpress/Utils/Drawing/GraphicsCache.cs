// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils.Drawing
{
    /// <summary>Holds the Graphics a painter draws on.</summary>
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics g) { Graphics = g; }
        public GraphicsCache(PaintEventArgs e) { Graphics = e.Graphics; }
        public Graphics Graphics { get; }
        public void FillRectangle(Brush brush, Rectangle r) => Graphics.FillRectangle(brush, r);
        public void FillRectangle(Color color, Rectangle r) { using (var b = new SolidBrush(color)) Graphics.FillRectangle(b, r); }
        public void DrawRectangle(Pen pen, Rectangle r) => Graphics.DrawRectangle(pen, r);
        public void DrawImage(Image image, Rectangle r) { if (image != null) Graphics.DrawImage(image, r); }
        public void DrawImage(Image image, int x, int y) { if (image != null) Graphics.DrawImage(image, x, y); }
        public void DrawImageUnscaled(Image image, int x, int y) { if (image != null) Graphics.DrawImageUnscaled(image, x, y); }
        public void DrawString(string s, Font font, Brush brush, Rectangle r, StringFormat f) => Graphics.DrawString(s, font, brush, r, f);
        /// <summary>
        /// Each call returns a new brush or pen, and Dispose frees nothing. DevExpress instead
        /// hands out cached ones and releases them when the cache is disposed.
        /// </summary>
        public Brush GetSolidBrush(Color color) => new SolidBrush(color);
        public Pen GetPen(Color color) => new Pen(color);
        public void Dispose() { }
    }
}
