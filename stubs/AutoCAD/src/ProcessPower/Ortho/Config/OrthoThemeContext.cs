// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Ortho.Config): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.Ortho.Config
{
    /// <summary>The drawing styles that an ortho theme uses.</summary>
    public class OrthoThemeContext
    {
        public string DimensionStyle { get; set; }
        public string MultileaderStyle { get; set; }
        public string TextStyle { get; set; }
    }
}
