using System;
using System.Drawing;
using System.IO;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Image helpers.
    /// </summary>
    public static class ImageProcessing
    {
        /// <summary>
        /// An image from file bytes that holds no lock on any stream (a copy of the decoded
        /// bitmap); null when the bytes are no readable image.
        /// </summary>
        public static Image LoadImageSafeMode(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }
            try
            {
                using (var stream = new MemoryStream(bytes))
                using (Image image = Image.FromStream(stream))
                {
                    return new Bitmap(image);
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (OutOfMemoryException)
            {
                // GDI+ reports unknown formats this way.
                return null;
            }
        }
    }
}
