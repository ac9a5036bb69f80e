// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A folder as a document server holds it.</summary>
    public class DocFolder : DocItem
    {
        public bool IsLocked { get; set; }


        /// <summary>The folder's path on the server.</summary>
        public string Path { get; set; }

        public override string ToString() => Path;
}
}
