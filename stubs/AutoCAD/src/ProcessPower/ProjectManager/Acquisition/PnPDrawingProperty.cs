// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A property of the drawing that holds the object.</summary>
    public class PnPDrawingProperty : PnPRuleOperator
    {
        public string CategoryName { get; set; }

        public string PropertyName { get; set; }
    }
}
