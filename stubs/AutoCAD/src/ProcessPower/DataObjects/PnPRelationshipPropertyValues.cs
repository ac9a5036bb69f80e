// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The values of a relationship by column name; null for no value or an unknown name.</summary>
    public class PnPRelationshipPropertyValues : System.Collections.Hashtable
    {
        public bool IsNull(string name) => this[name] == null;
    }
}
