// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P360.Data): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.P360.Data
{
    /// <summary>The server-side record of a project item (file or folder).</summary>
    public class ProjectItemInfo
    {
        public string Id { get; set; }

        public long Sequence { get; set; }

        public string CheckedOutBy { get; set; }

        public string A360Link { get; set; }
    }
}
