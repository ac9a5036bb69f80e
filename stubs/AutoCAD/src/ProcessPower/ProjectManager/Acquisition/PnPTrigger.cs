// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A trigger of a project part: on a change of rows of the table, the rule runs on the target.</summary>
    public class PnPTrigger
    {
        public string Name { get; set; }

        public string RuleName { get; set; }

        public string TableName { get; set; }

        public PnPTriggerAction Action { get; set; }

        public PnPTargetObject Target { get; set; }
    }
}
