// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.ProcessPower.PartsRepository;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>A part of a connector (bolt set, gasket, weld).</summary>
    public class SubPart
    {
        public PartSizeProperties PartSizeProperties { get; set; } = new PartSizeProperties();
    }
}
