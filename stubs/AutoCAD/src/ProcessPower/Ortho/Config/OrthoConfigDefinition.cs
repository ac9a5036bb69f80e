// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Ortho.Config): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.ObjectModel;

namespace Autodesk.ProcessPower.Ortho.Config
{
    /// <summary>An ortho style file: its themes.</summary>
    public class OrthoConfigDefinition
    {
        public Collection<OrthoConfig> Themes { get; set; } = new Collection<OrthoConfig>();
    }
}
