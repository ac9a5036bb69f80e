// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Linq;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Makes the document servers of one kind ("Cloud", "Vault").</summary>
    public class PnPDocumentServerFactory
    {
        internal PnPDocumentServerFactory(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public DocumentServer CreateInstance() => new DocumentServer(Name);

        /// <summary>The server of one project: its id is its folder in the local document service's store.</summary>
        public DocumentServer CreateInstance(string projectId) => new DocumentServer(Name, projectId);


        /// <summary>A server of this kind read back from a file that DocumentServer.Serialize wrote (its store folder is on the second line).</summary>
        public DocumentServer Load(string fileName) => new DocumentServer(Name, System.IO.File.ReadAllLines(fileName).Skip(1).FirstOrDefault(l => l.Length > 0));
}
}
