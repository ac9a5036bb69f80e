// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A project part made of drawings (P&amp;ID, Piping, Ortho, Iso).</summary>
    public class DwgProject : Project
    {
        /// <summary>What <see cref="PnPProjectUtils.DoesDocumentBelongToCurrentProject"/> returns for a drawing of the current project.</summary>
        public const DocumentProjectMembership CurrentProject = DocumentProjectMembership.CurrentProject;

        internal DwgProject(PlantProject owner, string name, string drawingFolder, string databaseFile)
            : base(owner, name, drawingFolder, databaseFile)
        {
        }
    }
}
