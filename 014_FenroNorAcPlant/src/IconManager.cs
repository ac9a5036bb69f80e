using System;
using System.Drawing;

namespace FenroNor.AcPlant
{
    /// <summary>The icons the shell shows for files, as bitmaps for trees and lists.</summary>
    public static class IconManager
    {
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
