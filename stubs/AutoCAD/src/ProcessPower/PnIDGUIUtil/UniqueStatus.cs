// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDGUIUtil): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PnIDGUIUtil
{
    /// <summary>Outcome of a tag uniqueness check.</summary>
    public enum UniqueStatus
    {
        Unique,
        NotUnique
    }
}
