// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Ortho.Config): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.ObjectModel;

namespace Autodesk.ProcessPower.Ortho.Config
{
    /// <summary>The symbol settings of an ortho theme: its layer schemes.</summary>
    public class OrthoSymbolConfig
    {
        public Collection<OrthoSymbolLayerScheme> LayerSchemes { get; set; }

        public OrthoSymbolConfig Clone()
        {
            if (LayerSchemes == null)
                return new OrthoSymbolConfig();
            var schemes = new Collection<OrthoSymbolLayerScheme>();
            foreach (var s in LayerSchemes)
                schemes.Add(new OrthoSymbolLayerScheme { Name = s.Name, Enabled = s.Enabled, Filter = s.Filter, LayerName = s.LayerName, Size = s.Size });
            return new OrthoSymbolConfig { LayerSchemes = schemes };
        }
    }
}
