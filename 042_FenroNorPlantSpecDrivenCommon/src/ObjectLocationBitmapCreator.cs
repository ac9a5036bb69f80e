/*
 * Draws small 16x16 status icons for object locations, each made of one or more filled,
 * antialiased dots on a new Bitmap. Every method reads its colors from a PaletteSettings instance
 * and falls back to the PaletteSettings default constants when settings is null. The methods share
 * no state and can be called in any order. Each call returns a fresh bitmap that the caller owns
 * and should dispose.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;

namespace FenroNor.PlantSpecDrivenCommon
{
    public static class ObjectLocationBitmapCreator
    {
        /// <summary>
        /// Builds a composite icon of four 5x5 dots around the center: the PID color at top (4,0),
        /// the P3D color at right (9,4), the PID+P3D color at bottom (4,9) and the inconsistent
        /// color at left (0,5).
        /// </summary>
        public static Bitmap CreateObjectLocationAllBitmap(PaletteSettings settings)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            // The Graphics and each brush are disposed inside the method, so only the bitmap
            // leaves it.
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // Color.FromArgb receives the packed ARGB integer from settings, or the matching
                // default constant when settings is null, so a null argument still yields a fully
                // drawn icon.
                using (Brush brush = new SolidBrush(Color.FromArgb(settings != null? settings.LinkStatusPIDColor : PaletteSettings.DefaultLinkStatusPIDColor)))
                {
                    // HighQuality smoothing antialiases the ellipse edges, so the 5-pixel dots
                    // look round rather than stepped.
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // Rectangle(4,0,5,5) covers pixels x 4..8 and y 0..4; the P3D dot drawn next
                    // starts at x 9, so these two pixel boxes do not overlap.
                    g.FillEllipse(brush, new Rectangle(4, 0, 5, 5));
                }
                using (Brush brush = new SolidBrush(Color.FromArgb(settings != null ? settings.LinkStatusP3DColor : PaletteSettings.DefaultLinkStatusP3DColor)))
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    g.FillEllipse(brush, new Rectangle(9, 4, 5, 5));
                }
                using (Brush brush = new SolidBrush(Color.FromArgb(settings != null ? settings.LinkStatusPIDP3DColor : PaletteSettings.DefaultLinkStatusPIDP3DColor)))
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    g.FillEllipse(brush, new Rectangle(4, 9, 5, 5));
                }
                using (Brush brush = new SolidBrush(Color.FromArgb(settings != null ? settings.LinkStatusInconsistentColor : PaletteSettings.DefaultLinkStatusInconsistentColor)))
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    g.FillEllipse(brush, new Rectangle(0, 5, 5, 5));
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Single-dot icon in the PID color; the three single-status methods that follow differ
        /// from it only in the color they read.
        /// </summary>
        public static Bitmap CreateObjectLocationPIDBitmap(PaletteSettings settings)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(settings != null ? settings.LinkStatusPIDColor : PaletteSettings.DefaultLinkStatusPIDColor)))
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    // A 13x13 ellipse at (2,2) spans pixels 2..14, leaving 2 pixels of margin at
                    // top and left and 1 pixel at right and bottom of the 16-pixel canvas.
                    g.FillEllipse(brush, new Rectangle(2, 2, 13, 13));
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Same single-dot layout as the PID icon, filled with the P3D color.
        /// </summary>
        public static Bitmap CreateObjectLocationP3DBitmap(PaletteSettings settings)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(settings != null ? settings.LinkStatusP3DColor : PaletteSettings.DefaultLinkStatusP3DColor)))
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    g.FillEllipse(brush, new Rectangle(2, 2, 13, 13));
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Same single-dot layout, filled with the PID+P3D color.
        /// </summary>
        public static Bitmap CreateObjectLocationPIDP3DBitmap(PaletteSettings settings)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(settings != null ? settings.LinkStatusPIDP3DColor : PaletteSettings.DefaultLinkStatusPIDP3DColor)))
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    g.FillEllipse(brush, new Rectangle(2, 2, 13, 13));
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Same single-dot layout, filled with the inconsistent color.
        /// </summary>
        public static Bitmap CreateObjectLocationInconsistentBitmap(PaletteSettings settings)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(settings != null ? settings.LinkStatusInconsistentColor : PaletteSettings.DefaultLinkStatusInconsistentColor)))
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    g.FillEllipse(brush, new Rectangle(2, 2, 13, 13));
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Create a bitmap with three dots in the inconsistent color
        /// </summary>
        public static Bitmap CreateObjectLocationInconsistenciesBitmap(PaletteSettings settings)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(settings != null ? settings.LinkStatusInconsistentColor : PaletteSettings.DefaultLinkStatusInconsistentColor)))
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    // The three dots share one brush: the top one at x 5..9, y 0..4, the lower one
                    // at x 5..9, y 8..12, and the left one at x 0..4, y 4..8.
                    g.FillEllipse(brush, new Rectangle(5, 0, 5, 5));
                    g.FillEllipse(brush, new Rectangle(5, 8, 5, 5));
                    g.FillEllipse(brush, new Rectangle(0, 4, 5, 5));
                }
            }
            return bitmap;
        }
    }
}
