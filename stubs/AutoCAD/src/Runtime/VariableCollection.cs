// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>The host's system variables by name; an unknown name gives null.</summary>
    public class VariableCollection
    {
        public Variable this[string name]
        {
            get
            {
                object value = ApplicationServices.Core.Application.GetSystemVariable(name);
                return value == null ? null : new Variable(name, value);
            }
        }
    }
}
