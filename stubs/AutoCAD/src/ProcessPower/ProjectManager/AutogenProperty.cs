// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>An automatically numbered property: its key, the last number used and the step.</summary>
    public class AutogenProperty
    {
        public string Key { get; set; }

        public int LastUsed { get; set; }

        public int Increment { get; set; } = 1;
    }
}
