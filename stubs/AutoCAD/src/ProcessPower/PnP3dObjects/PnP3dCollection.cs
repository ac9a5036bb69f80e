// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>A collection of piping objects handed out by the piping API.</summary>
    public class PnP3dCollection : List<object>
    {
    }
}
