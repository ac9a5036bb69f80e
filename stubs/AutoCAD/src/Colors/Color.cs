// Stand-in for the CAD host's API (Autodesk.AutoCAD.Colors): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Colors
{
    /// <summary>
    /// A drawing colour: by layer, by block, an index of the 255-colour palette, or true colour.
    /// The stand-in's palette maps the first seven indexes to the basic colours and the rest to grey.
    /// </summary>
    public sealed class Color
    {
        private static readonly int[] BasicColors = { 0x000000, 0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF, 0xFF00FF, 0xFFFFFF };

        private Color(ColorMethod method, short index, byte red, byte green, byte blue)
        {
            ColorMethod = method;
            ColorIndex = index;
            Red = red;
            Green = green;
            Blue = blue;
        }

        public ColorMethod ColorMethod { get; }

        public short ColorIndex { get; }

        public byte Red { get; }

        public byte Green { get; }

        public byte Blue { get; }

        public bool IsByLayer => ColorMethod == ColorMethod.ByLayer;

        public bool IsByBlock => ColorMethod == ColorMethod.ByBlock;

        public bool IsByAci => ColorMethod == ColorMethod.ByAci;

        public bool IsNone => ColorMethod == ColorMethod.None;

        public System.Drawing.Color ColorValue => System.Drawing.Color.FromArgb(Red, Green, Blue);

        public string ColorNameForDisplay
        {
            get
            {
                switch (ColorMethod)
                {
                    case ColorMethod.ByLayer: return "ByLayer";
                    case ColorMethod.ByBlock: return "ByBlock";
                    case ColorMethod.ByAci: return ColorIndex.ToString();
                    default: return Red + "," + Green + "," + Blue;
                }
            }
        }

        public static Color FromColorIndex(ColorMethod colorMethod, short colorIndex)
        {
            int rgb = colorIndex >= 0 && colorIndex < BasicColors.Length ? BasicColors[colorIndex] : 0x808080;
            return new Color(colorMethod, colorIndex, (byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
        }

        public static Color FromRgb(byte red, byte green, byte blue) => new Color(ColorMethod.ByColor, 256, red, green, blue);

        public static Color FromColor(System.Drawing.Color value) => FromRgb(value.R, value.G, value.B);

        public override bool Equals(object obj) => obj is Color other && other.ColorMethod == ColorMethod
            && other.ColorIndex == ColorIndex && other.Red == Red && other.Green == Green && other.Blue == Blue;

        public override int GetHashCode() => ((int)ColorMethod << 24) ^ (Red << 16) ^ (Green << 8) ^ Blue ^ ColorIndex;

        public override string ToString() => ColorNameForDisplay;
    }
}
