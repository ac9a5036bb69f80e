// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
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

        public DocumentServer CreateInstance(string projectId) => new DocumentServer(Name);


        /// <summary>A server of this kind read back from a file that DocumentServer.Serialize wrote.</summary>
        public DocumentServer Load(string fileName) => new DocumentServer(Name);
}
}
