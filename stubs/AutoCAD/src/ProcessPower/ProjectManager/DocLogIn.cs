// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;
using System.Threading;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// A sign-in to a document server. Sign-in services are not rebuilt: the stand-in has no
    /// server, so no sign-in succeeds and a sign-in lists no hubs or projects.
    /// </summary>
    public class DocLogIn
    {
        public bool LoggedIn { get; set; }

        public string UserId { get; set; }

        /// <summary>The server connection of this login, as name=value pairs (empty when not known).</summary>
        public string ConnectionString { get; set; } = string.Empty;

        public List<DocA360Hub> SelectA360Hubs(string filter = "", CancellationToken cancellationToken = default) => new List<DocA360Hub>();

        public List<DocA360Project> SelectA360ProjectsFromHub(DocA360Hub hub, CancellationToken cancellationToken = default) => new List<DocA360Project>();


        /// <summary>The user's id on the server.</summary>
        public string ServerUserId { get; set; }

        /// <summary>Round-trip time to the server in milliseconds.</summary>
        public int Latency { get; set; }

        /// <summary>The document projects of a cloud project (the sign-in reaches no server: none).</summary>
        public DocProject[] SelectDocProjects(object a360Project) => new DocProject[0];
}
}
