// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Receives the progress of a project-metadata transfer with a document server.</summary>
    public class MetadataSyncHandler : SyncHandler
    {
    }
}
