// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P3dConnectionManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.P3dConnectionManager
{
    /// <summary>Name, description and options of a set of joint rules.</summary>
    public class P3dJointsConfiguration
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public bool ConnectPipeToBendWithWeld { get; set; }
    }
}
