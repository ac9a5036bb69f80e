// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>An image viewer over a WinForms picture box; EditValue is the image (or its bytes).</summary>
    public class PictureEdit : BaseEdit
    {
        public PictureEdit() { Size = new Size(100, 96); }
        private PictureBox Box => (PictureBox)InnerControl;
        protected override Control CreateInnerControl() => new PictureBox { SizeMode = PictureBoxSizeMode.Normal };
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPictureEdit();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;
        public Image Image { get => Box.Image; set => EditValue = value; }
        public Image SvgImage { get; set; }
        protected override void ShowValue(object value)
        {
            if (value is Image img) Box.Image = img;
            else if (value is byte[] bytes && bytes.Length > 0) { try { Box.Image = Image.FromStream(new System.IO.MemoryStream(bytes)); } catch (ArgumentException) { Box.Image = null; } }
            else Box.Image = null;
        }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            switch (Properties.SizeMode)
            {
                case PictureSizeMode.Stretch: Box.SizeMode = PictureBoxSizeMode.StretchImage; break;
                // Squeeze acts as Zoom here, so a small image is enlarged too, whereas in
                // DevExpress Squeeze keeps an image that fits at its own size and shrinks only
                // larger ones.
                case PictureSizeMode.Zoom: case PictureSizeMode.Squeeze: Box.SizeMode = PictureBoxSizeMode.Zoom; break;
                default: Box.SizeMode = Properties.PictureAlignment == ContentAlignment.MiddleCenter ? PictureBoxSizeMode.CenterImage : PictureBoxSizeMode.Normal; break;
            }
        }
    }
}
