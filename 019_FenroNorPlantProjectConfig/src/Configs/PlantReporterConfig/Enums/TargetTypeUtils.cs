/*
 * Maps an export target type to the file extension, leading dot included, for its output file.
 * Only Image targets use the DevExpress image format to choose the extension. Any target type or
 * image format not listed here yields an empty string rather than an error, so callers must be
 * ready for an empty extension.
 */
using DevExpress.Drawing;
using System;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums
{
    /// <summary>
    /// methods for defined target Types.
    /// </summary>
    public static class TargetTypeUtils
    {
        /// <summary>
        /// returns the extension for the given target type.
        /// </summary>
        /// <param name="target">target Type</param>
        /// <param name="imageFormat">image Format</param>
        /// <returns></returns>
        public static string GetTargetExtension(this TargetType target, DXImageFormat imageFormat)
        {
            // imageFormat is read only in the Image case; every other target ignores it.
            switch (target)
            {
                case TargetType.Pdf:
                    return ".pdf";

                case TargetType.Html:
                    return ".html";

                case TargetType.Mht:
                    return ".mht";

                case TargetType.Text:
                    return ".txt";

                case TargetType.Csv:
                    return ".csv";

                case TargetType.Xls:
                    return ".xls";

                case TargetType.Rtf:
                    return ".rtf";

                case TargetType.Image:
                    // Formats are tested one by one with ==. For example, Jpeg gives ".jpg" and
                    // Tiff gives ".tiff".
                    if (imageFormat == DXImageFormat.Bmp)
                    {
                        return ".bmp";
                    }

                    if (imageFormat == DXImageFormat.Gif)
                    {
                        return ".gif";
                    }

                    if (imageFormat == DXImageFormat.Jpeg)
                    {
                        return ".jpg";
                    }

                    if (imageFormat == DXImageFormat.Png)
                    {
                        return ".png";
                    }

                    if (imageFormat == DXImageFormat.Tiff)
                    {
                        return ".tiff";
                    }

                    if (imageFormat == DXImageFormat.Emf)
                    {
                        return ".emf";
                    }

                    if (imageFormat == DXImageFormat.Wmf)
                    {
                        return ".wmf";
                    }

                    // Any image format other than the seven above gets the same empty result as an
                    // unknown target type.
                    return string.Empty;

                case TargetType.Xlsx:
                    return ".xlsx";

                case TargetType.Docx:
                    return ".docx";

                // Unlisted target types fall through to here and return an empty string; no
                // exception is thrown.
                default:
                    return string.Empty;
            }
        }
    }
}
