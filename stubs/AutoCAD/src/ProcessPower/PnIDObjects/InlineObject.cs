// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PnIDObjects
{
    /// <summary>An object placed inside a line segment, between its start and end point.</summary>
    public class InlineObject : InlineEntity
    {
    }
}
