// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.InternalUtils): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.InternalUtils
{
    /// <summary>Whether a file's visualization (DWF) is included when it is checked in; the project only holds it, unset.</summary>
    public enum DSDIncludeOverride
    {
    }
}
