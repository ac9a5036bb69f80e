// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Whether a document is a drawing of the current project (see <see cref="PnPProjectUtils.DoesDocumentBelongToCurrentProject"/>).</summary>
    public enum DocumentProjectMembership
    {
        CurrentProject,
        NotInCurrentProject,
    }
}
