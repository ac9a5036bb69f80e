// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The (two) roles of a relationship type, in order.</summary>
    public class PnPRoleTypes : List<PnPRoleType>
    {
    }
}
