// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>A list of images of one size (image combo boxes, menus, tree nodes).</summary>
    public class ImageCollection : Component
    {
        public ImageCollection() { Images = new ImageCollectionImages(this); }
        public ImageCollection(IContainer container) : this() { container?.Add(this); }
        public ImageCollectionImages Images { get; }
        public Size ImageSize { get; set; } = new Size(16, 16);
        public Color TransparentColor { get; set; } = Color.Transparent;
        public int Count => Images.Count;
        public object ImageStream { get; set; }
        public void AddImage(Image image) => Images.Add(image);
        public void AddImage(Image image, string key) => Images.Add(image, key);
        public void AddImages(Image images) => Images.Add(images);
        public void Clear() => Images.Clear();
        /// <summary>The size of the images of an image list (an ImageCollection or a WinForms ImageList).</summary>
        public static Size GetImageListSize(object images) =>
            images is ImageCollection c ? c.ImageSize : images is ImageList l ? l.ImageSize : Size.Empty;
        /// <summary>Draws the image at <paramref name="index"/> of an image list into <paramref name="bounds"/>.</summary>
        public static void DrawImageListImage(DevExpress.Utils.Drawing.GraphicsCache cache, object images, int index, Rectangle bounds)
        {
            Image image = images is ImageCollection c ? (index >= 0 && index < c.Images.Count ? c.Images[index] : null)
                : images is ImageList l && index >= 0 && index < l.Images.Count ? l.Images[index] : null;
            if (image != null) cache.Graphics.DrawImage(image, bounds);
        }
        public Image this[int index] => Images[index];
        /// <summary>The images as a WinForms image list.</summary>
        public ImageList ToImageList() { var l = new ImageList { ImageSize = ImageSize, ColorDepth = ColorDepth.Depth32Bit }; foreach (var i in Images) l.Images.Add(i); return l; }
    }
}
