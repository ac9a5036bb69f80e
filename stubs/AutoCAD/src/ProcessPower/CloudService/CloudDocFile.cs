// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.CloudService): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.CloudService
{
    /// <summary>A file as the cloud document service holds it.</summary>
    public class CloudDocFile : DocFile
    {
        public Autodesk.ProcessPower.P360.Data.ProjectItemInfo ItemInfo { get; set; }
    }
}
