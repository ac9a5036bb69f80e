// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Specialized;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The local side of a reference: the class table and its foreign-key columns.</summary>
    public class PnPXDbReferencing
    {
        public string TableName { get; set; }

        public StringCollection ForeignKey { get; } = new StringCollection();
    }
}
