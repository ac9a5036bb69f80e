// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.PnIDObjects
{
    /// <summary>The objects on a line segment, in their order along it.</summary>
    public class LineObjectCollection : List<LineObject>
    {
    }
}
