using Autodesk.AutoCAD.Colors;
using AcColor = Autodesk.AutoCAD.Colors.Color;
using DrawingColor = System.Drawing.Color;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    /// <summary>
    /// Conversions between RGB colours, AutoCAD colour indexes (ACI) and the packed colour number
    /// of the tool XML: the colour method in the top byte, the RGB value (or the index) below.
    /// </summary>
    public static class ColorProcessing
    {
        private const int MaxColorIndex = 255;

        /// <summary>
        /// The index (1-255) whose palette colour equals the RGB value, or -1 when none does.
        /// </summary>
        public static short GetAutocadColorIndexFromColor(DrawingColor color)
        {
            int rgb = color.ToArgb() & 0xFFFFFF;
            for (short index = 1; index <= MaxColorIndex; index++)
            {
                if ((AcColor.FromColorIndex(ColorMethod.ByAci, index).ColorValue.ToArgb() & 0xFFFFFF) == rgb)
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// The packed colour number of a true colour: the ByColor method byte over the RGB value.
        /// </summary>
        public static string ConvertRgbToAcCmColor(DrawingColor color)
        {
            uint value = ((uint)ColorMethod.ByColor << 24) | (uint)(color.ToArgb() & 0xFFFFFF);
            return value.ToString();
        }

        /// <summary>
        /// Unpacks a colour number. Returns false for an unknown colour method.
        /// </summary>
        public static bool ConvertAcCmColorToRgb(long colorNumber, out DrawingColor color, out bool byBlock, out bool byLayer, out short colorIndex)
        {
            color = DrawingColor.Empty;
            byBlock = false;
            byLayer = false;
            colorIndex = 0;
            switch ((ColorMethod)((colorNumber >> 24) & 0xFF))
            {
                case ColorMethod.ByLayer:
                    byLayer = true;
                    return true;
                case ColorMethod.ByBlock:
                    byBlock = true;
                    return true;
                case ColorMethod.ByAci:
                    colorIndex = (short)(colorNumber & 0xFF);
                    color = AcColor.FromColorIndex(ColorMethod.ByAci, colorIndex).ColorValue;
                    return true;
                case ColorMethod.ByColor:
                    color = DrawingColor.FromArgb((int)((colorNumber >> 16) & 0xFF), (int)((colorNumber >> 8) & 0xFF), (int)(colorNumber & 0xFF));
                    return true;
                default:
                    return false;
            }
        }
    }
}
