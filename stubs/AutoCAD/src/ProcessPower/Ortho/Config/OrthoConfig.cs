// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Ortho.Config): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.Ortho.Config
{
    /// <summary>One theme of an ortho style: placement and how the model is drawn.</summary>
    public class OrthoConfig
    {
        public string Name { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        public double OffsetZ { get; set; }
        public double Rotation { get; set; }
        public bool BeUseLayerAsModel { get; set; }
        public bool UseModelProperties { get; set; }
        public OrthoThemeContext ThemeContext { get; set; }
        public OrthoSymbolConfig Symbols { get; set; }
    }
}
