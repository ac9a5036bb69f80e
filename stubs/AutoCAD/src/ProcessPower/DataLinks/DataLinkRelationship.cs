// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>The two ends (role and row) of a relationship that a data link operation is about.</summary>
    public class DataLinkRelationship
    {
        public string Role1 { get; set; }

        public int RowId1 { get; set; }

        public string Role2 { get; set; }

        public int RowId2 { get; set; }
    }
}
