using System;
using System.Drawing;

namespace FenroNor.AcPlant
{
    /// <summary>The icons the shell shows for files, as bitmaps for trees and lists.</summary>
    public static class IconManager
    {
        /// <summary>The shell's sizes of its large, extra large and jumbo icons.</summary>
        private const int LargeSize = 32;
        private const int ExtraLargeSize = 48;
        private const int JumboSize = 256;

        /// <summary>
        /// The file's associated icon as a jumbo (256x256) image. With <paramref name="isLargeImage"/> false the
        /// caller scales the image itself: the icon comes at its own size, not enlarged. Throws when the file
        /// has no icon (callers fall back to a smaller one).
        /// </summary>
        public static Bitmap GetJumboIconAsBitmap(string filePath, bool isLargeImage = true) =>
            GetIconAsBitmap(filePath, isLargeImage ? JumboSize : 0);

        /// <summary>The file's associated icon as an extra large (48x48) image; <paramref name="isLargeImage"/> as for the jumbo one.</summary>
        public static Bitmap GetExtraLargeIconAsBitmap(string filePath, bool isLargeImage = true) =>
            GetIconAsBitmap(filePath, isLargeImage ? ExtraLargeSize : 0);

        /// <summary>The file's associated icon at 32x32. Throws when the file has no icon.</summary>
        public static Bitmap GetLargeIconAsBitmap(string filePath) => GetIconAsBitmap(filePath, LargeSize);

        /// <summary>The file's associated icon at the size given (0: its own size); throws when it has none.</summary>
        private static Bitmap GetIconAsBitmap(string filePath, int size)
        {
            using (Icon icon = Icon.ExtractAssociatedIcon(filePath))
            {
                if (icon == null)
                {
                    throw new ArgumentException($"No icon for <{filePath}>.", nameof(filePath));
                }

                using (Bitmap bitmap = icon.ToBitmap())
                {
                    return size > 0 ? new Bitmap(bitmap, new Size(size, size)) : new Bitmap(bitmap);
                }
            }
        }

        /// <summary>The file's associated icon at 16x16; null when the file has none (or does not exist).</summary>
        public static Bitmap GetSmallIconAsBitmap(string filePath)
        {
            try
            {
                using (Icon icon = Icon.ExtractAssociatedIcon(filePath))
                {
                    return icon == null ? null : new Bitmap(icon.ToBitmap(), new Size(16, 16));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
