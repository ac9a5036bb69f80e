// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>One item that differs between a document server and the local project.</summary>
    public class ProjectDifference
    {
        /// <summary>The id of the local item it was synchronized with; null when never synchronized.</summary>
        public SyncId ClientSyncId { get; set; }
    }
}
