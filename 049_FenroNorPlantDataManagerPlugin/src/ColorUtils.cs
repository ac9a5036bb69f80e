using System.Drawing;

namespace FenroNor.PlantDataManagerPlugin
{
    public static class ColorUtils
    {
        /// <summary>
        /// Color for selected cell elements.
        /// </summary>
        public static readonly Color CellSelectionColor = Color.FromArgb(255, 245, 245, 245);

        /// <summary>
        /// Compute a selection color by the given base and mask color.
        /// </summary>
        /// <param name="baseColor"></param>
        /// <param name="maskColor"></param>
        /// <returns></returns>
        public static Color ComputeSelectionColor(Color baseColor, Color maskColor)
        {
            // Each channel is the integer average of the two colors, e.g. R 255 and 245 give 250;
            // the base color's alpha is dropped and the result is opaque.
            var argb1 = (baseColor.R + maskColor.R) / 2;
            var argb2 = (baseColor.G + maskColor.G) / 2;
            var argb3 = (baseColor.B + maskColor.B) / 2;

            return Color.FromArgb(255, argb1, argb2, argb3);
        }
    }
}
