// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Where a data view is shown: in the whole project, or in a report set.</summary>
    public enum ProjectDataViewScope
    {
        Project,
        ReportSet,
    }
}
