/*
 * Helpers for grid cell selection colours.
 */
using System.Drawing;

namespace FenroNor.PlantDataManager
{
    public static class ColorUtils
    {
        /// <summary>
        /// Averages each channel, with alpha forced opaque.
        /// </summary>
        public static Color ComputeSelectionColor(Color baseColor, Color maskColor)
        {
            int r = (baseColor.R + maskColor.R) / 2;
            int g = (baseColor.G + maskColor.G) / 2;
            int b = (baseColor.B + maskColor.B) / 2;

            return Color.FromArgb(255, r, g, b);
        }
        
        public static readonly Color CellSelectionColor = Color.FromArgb(255, 245, 245, 245);
    }
}
