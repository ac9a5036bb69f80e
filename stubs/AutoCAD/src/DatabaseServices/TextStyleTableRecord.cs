// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A text style: its font (a TrueType font or a shape file), size, width and slant.</summary>
    public class TextStyleTableRecord : SymbolTableRecord
    {
        public string FileName { get; set; } = string.Empty;

        public string BigFontFileName { get; set; } = string.Empty;

        public FontDescriptor Font { get; set; }

        public bool IsShapeFile { get; set; }

        public bool IsVertical { get; set; }

        /// <summary>Bit 2: mirrored in X, bit 4: mirrored in Y.</summary>
        public int FlagBits { get; set; }

        public double XScale { get; set; } = 1.0;

        public double ObliquingAngle { get; set; }

        public double TextSize { get; set; }

        public double PriorSize { get; set; } = 2.5;
    }
}
