// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A hub (account) of the cloud document service.</summary>
    public class DocA360Hub
    {
        public string Name { get; set; }

        public string Region { get; set; }
    }
}
