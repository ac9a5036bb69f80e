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
    }
}
