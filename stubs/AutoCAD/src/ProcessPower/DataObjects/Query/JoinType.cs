// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>How two query specifications are joined.</summary>
    public enum JoinType
    {
        Inner,
        Left
    }
}
