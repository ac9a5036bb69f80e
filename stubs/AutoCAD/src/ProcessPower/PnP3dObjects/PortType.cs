// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>Which ports of a part are asked for.</summary>
    public enum PortType
    {
        All,
        AllPorts,
        Nominal,
        Inline,
        Static
    }
}
