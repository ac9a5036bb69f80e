// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P3dConnectionManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.P3dConnectionManager
{
    /// <summary>A part of a joint, by its part type (BoltSet, Gasket, Buttweld …).</summary>
    public class P3dJointElement
    {
        public string PartType { get; set; }
    }
}
