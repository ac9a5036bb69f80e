// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>Geometry of an image combo box: where the image of the selected item goes.</summary>
    public class ImageComboBoxEditViewInfo : ComboBoxViewInfo
    {
        public ImageComboBoxEditViewInfo(RepositoryItem item) : base(item) { }
        public Rectangle GlyphBounds { get; private set; }
        protected virtual Rectangle CalcGlyphBounds() => new Rectangle(Bounds.X + 2, Bounds.Y + (Bounds.Height - 16) / 2, 16, 16);
        public override void CalcViewInfo(Graphics g) { base.CalcViewInfo(g); GlyphBounds = CalcGlyphBounds(); }
    }
}
