// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// A sign-in to a document server (the local document service of <see cref="DocumentServer"/>:
    /// the machine's user). Its selections list the cloud side of the store root: the hubs are the
    /// folders of its Cloud folder, a hub's projects its folders, a project's Plant projects those
    /// of its folders that hold a Project.xml; a failed sign-in lists none.
    /// </summary>
    public class DocLogIn
    {
        public bool LoggedIn { get; set; }

        public string UserId { get; set; }

        /// <summary>The server connection of this login, as name=value pairs (empty when not known).</summary>
        public string ConnectionString { get; set; } = string.Empty;

        /// <summary>The hubs (their names containing <paramref name="filter"/>); a hub's region is its name.</summary>
        public List<DocA360Hub> SelectA360Hubs(string filter = "", CancellationToken cancellationToken = default) =>
            (LoggedIn ? DocumentStore.SubFolders(DocumentStore.KindFolder("Cloud")) : Enumerable.Empty<string>())
                .Select(Path.GetFileName).Where(name => name.IndexOf(filter ?? string.Empty, System.StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(name => new DocA360Hub { Name = name, Region = name }).ToList();

        public List<DocA360Project> SelectA360ProjectsFromHub(DocA360Hub hub, CancellationToken cancellationToken = default) =>
            (LoggedIn && hub != null ? DocumentStore.SubFolders(DocumentStore.KindFolder("Cloud") is string cloud ? Path.Combine(cloud, hub.Name) : null) : Enumerable.Empty<string>())
                .Select(folder => new DocA360Project { Name = Path.GetFileName(folder), HubName = hub.Name, Region = hub.Region, Id = folder, A360ProjectId = hub.Name + "/" + Path.GetFileName(folder) }).ToList();


        /// <summary>The user's id on the server.</summary>
        public string ServerUserId { get; set; }

        /// <summary>Round-trip time to the server in milliseconds.</summary>
        public int Latency { get; set; }

        /// <summary>The Plant projects of a cloud project.</summary>
        public DocProject[] SelectDocProjects(object a360Project) =>
            (LoggedIn && a360Project is DocA360Project project ? DocumentStore.SubFolders(project.Id).Where(DocumentStore.IsProjectFolder) : Enumerable.Empty<string>())
                .Select(folder => DocumentStore.DocProjectOf(folder, ((DocA360Project)a360Project).A360ProjectId, Path.GetFileName(folder))).ToArray();
}
}
