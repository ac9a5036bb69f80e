// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P3dConnectionManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.P3dConnectionManager
{
    /// <summary>The piping connection rules of a project: its joints and their options.</summary>
    public class P3dConnectorsConfiguration
    {
        public P3dJointCollection Joints { get; } = new P3dJointCollection();

        public P3dJointsConfiguration JointsConfiguration { get; } = new P3dJointsConfiguration();
    }
}
