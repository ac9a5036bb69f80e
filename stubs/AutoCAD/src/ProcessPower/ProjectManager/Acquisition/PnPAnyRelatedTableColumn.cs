// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A column of any row related to the object.</summary>
    public class PnPAnyRelatedTableColumn : PnPRuleOperator
    {
        public string TableName { get; set; }

        public string ColumnName { get; set; }
    }
}
