// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDGUIUtil): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PnIDGUIUtil
{
    /// <summary>The kinds of class whose last used class the P&amp;ID part remembers for its tools.</summary>
    public enum ClassType
    {
        BodyType,
        ActuatorType
    }
}
