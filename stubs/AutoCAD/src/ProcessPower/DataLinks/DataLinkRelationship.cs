// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>The two ends (role and row) of a relationship that a data link operation is about.</summary>
    public class DataLinkRelationship
    {
        /// <summary>Name of the relationship type.</summary>
        public string Type { get; set; }

        /// <summary>The row in the role of that name, or -1.</summary>
        public int GetRole(string roleName) => roleName == Role1 ? RowId1 : roleName == Role2 ? RowId2 : -1;

        public string Role1 { get; set; }

        public int RowId1 { get; set; }

        public string Role2 { get; set; }

        public int RowId2 { get; set; }
    }
}
