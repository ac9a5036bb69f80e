// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>A weld of a connector: its width.</summary>
    public class WeldSubPart : SubPart
    {
        public double Width { get; set; }
    }
}
