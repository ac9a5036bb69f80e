// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager.Acquisition): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.ProjectManager.Acquisition
{
    /// <summary>A property of the objects of a class.</summary>
    public class PnPObjectProperty : PnPProperty
    {
        public PnPObjectProperty(string className, string propertyName)
            : base(className, propertyName)
        {
        }
    }
}
