// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A file that a document server moves together with a project file (an external reference and the like).</summary>
    public class ProjectFileAssociation
    {
        public ProjectFileAssociation(PnPProjectFile projectFile, string associatedFile, bool isRelative)
        {
            ProjectFile = projectFile;
            AssociatedFile = associatedFile;
            IsRelative = isRelative;
        }

        public PnPProjectFile ProjectFile { get; }

        public string AssociatedFile { get; }

        public bool IsRelative { get; }
    }
}
