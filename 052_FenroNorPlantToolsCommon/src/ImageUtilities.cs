using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Image helpers for forms.
    /// </summary>
    public static class ImageUtilities
    {
        /// <summary>
        /// A copy of <paramref name="image"/> scaled to fit into <paramref name="maxWidth"/> x
        /// <paramref name="maxHeight"/>, keeping its aspect ratio; null stays null.
        /// </summary>
        public static Image ScaleImage(Image image, int maxWidth, int maxHeight)
        {
            if (image == null || maxWidth <= 0 || maxHeight <= 0)
            {
                return image;
            }
            double ratio = Math.Min((double)maxWidth / image.Width, (double)maxHeight / image.Height);
            int width = Math.Max(1, (int)(image.Width * ratio));
            int height = Math.Max(1, (int)(image.Height * ratio));
            var result = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, 0, 0, width, height);
            }
            return result;
        }

        /// <summary>A copy of the image drawn at the given size; null stays null.</summary>
        public static Image ResizeImage(this Image image, Size size)
        {
            if (image == null)
            {
                return null;
            }
            var result = new Bitmap(size.Width, size.Height);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, 0, 0, size.Width, size.Height);
            }
            return result;
        }

        /// <summary>A copy of the image with its alpha scaled by <paramref name="opacity"/> (0 to 1).</summary>
        public static Image CreateTransparentBitmap(this Image image, double opacity)
        {
            if (image == null)
            {
                return null;
            }
            var result = new Bitmap(image.Width, image.Height);
            using (Graphics graphics = Graphics.FromImage(result))
            using (var attributes = new System.Drawing.Imaging.ImageAttributes())
            {
                var matrix = new System.Drawing.Imaging.ColorMatrix { Matrix33 = (float)Math.Max(0, Math.Min(1, opacity)) };
                attributes.SetColorMatrix(matrix);
                graphics.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
            return result;
        }
    }
}
