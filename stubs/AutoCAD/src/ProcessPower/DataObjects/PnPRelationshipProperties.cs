// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The names of the properties (the columns besides id and roles) of a relationship type.</summary>
    public class PnPRelationshipProperties : List<string>
    {
    }
}
