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


        /// <summary>The global ids of the two associated items.</summary>
        public string ItemGuid1 { get; set; }

        public string ItemGuid2 { get; set; }

        /// <summary>An association of two files of the project (<paramref name="relation"/>: its kind, e.g. "XRef").</summary>
        public ProjectFileAssociation(PnPProjectFile projectFile, PnPProjectFile associatedFile, string relation)
            : this(projectFile, associatedFile?.AbsoluteFileName, false)
        {
            ItemGuid1 = projectFile?.Guid;
            ItemGuid2 = associatedFile?.Guid;
            Relation = relation;
        }

        public string Relation { get; }
}
}
