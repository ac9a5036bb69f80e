// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>A role of a relationship type: its name and the class of the rows that play it.</summary>
    public class PnPRoleType
    {
        public PnPRoleType(string name, string className, RoleCardinality cardinality)
        {
            Name = name;
            ClassName = className;
            Cardinality = cardinality;
        }

        public string Name { get; }

        public string ClassName { get; }

        public RoleCardinality Cardinality { get; }
    }
}
