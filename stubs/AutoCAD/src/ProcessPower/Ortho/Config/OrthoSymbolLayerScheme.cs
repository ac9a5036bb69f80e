// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Ortho.Config): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.Ortho.Config
{
    /// <summary>One layer scheme of an ortho symbol configuration.</summary>
    public class OrthoSymbolLayerScheme
    {
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public string Filter { get; set; }
        public string LayerName { get; set; }
        public string Size { get; set; }
    }
}
