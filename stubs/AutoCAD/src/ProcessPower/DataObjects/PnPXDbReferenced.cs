// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Specialized;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The external side of a reference: the data source, its table and primary-key columns.</summary>
    public class PnPXDbReferenced
    {
        public string DatasourceName { get; set; }

        public string TableName { get; set; }

        public StringCollection PrimaryKey { get; } = new StringCollection();
    }
}
