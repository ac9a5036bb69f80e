// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>The routing settings of the host's piping tools: current spec, size and line number.</summary>
    public class UISettings
    {
        public string CurrentSpec { get; set; }

        public string CurrentSize { get; set; }

        public string CurrentLineNumber { get; set; }
    }
}
