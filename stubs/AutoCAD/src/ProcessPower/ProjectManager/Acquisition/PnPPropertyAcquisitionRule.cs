// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A rule that fills a column of a class from where its operator points.</summary>
    public class PnPPropertyAcquisitionRule : PnPAcquisitionRule
    {
        public string Classname { get; set; }

        public string ColumnName { get; set; }

        public bool InitializeOnly { get; set; }

        public bool NotOverridable { get; set; }

        public PnPRuleOperator Operator { get; set; }
    }
}
