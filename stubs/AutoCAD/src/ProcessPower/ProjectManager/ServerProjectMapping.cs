// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Where a server project is copied to on this machine, for one user.</summary>
    public class ServerProjectMapping
    {
        public string ServerProjectId { get; set; }

        public string ServerType { get; set; }

        public string ServerProjectFile { get; set; }

        public string UserId { get; set; }

        public string LocalPath { get; set; }
    }
}
