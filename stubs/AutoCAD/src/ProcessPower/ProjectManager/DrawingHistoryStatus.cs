// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A status that a drawing's history entries may take.</summary>
    public class DrawingHistoryStatus
    {
        public DrawingHistoryStatus(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
