// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A column of the row related to the object by a relationship (source and target roles).</summary>
    public class PnPRelatedTableColumn : PnPRuleOperator
    {
        public string RelationshipTypeName { get; set; }

        public string SourceRole { get; set; }

        public string TargetRole { get; set; }

        public string TableName { get; set; }

        public string ColumnName { get; set; }
    }
}
