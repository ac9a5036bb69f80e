// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManagerUI): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.ProjectManagerUI
{
    /// <summary>The host's open-cloud-project dialog state.</summary>
    public static class P360OpenProjectViewModel
    {
        public static DocA360Project LastUsedA360Project { get; set; }
    }
}
