// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>The drawing objects linked to one row, in the order they were linked.</summary>
    public class PpObjectIdArray : LinkedList<PpObjectId>
    {
    }
}
