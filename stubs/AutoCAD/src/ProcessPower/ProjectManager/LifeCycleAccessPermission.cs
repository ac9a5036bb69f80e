// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>What a life cycle state of a server file allows.</summary>
    public enum LifeCycleAccessPermission
    {
        Edit,
        WRITE,
    }
}
