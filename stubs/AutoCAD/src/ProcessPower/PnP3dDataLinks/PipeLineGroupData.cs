// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dDataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PnP3dDataLinks
{
    /// <summary>A line group (line number) of the piping part.</summary>
    public class PipeLineGroupData
    {
        public string Number { get; set; }

        public bool Locked { get; set; }
    }
}
