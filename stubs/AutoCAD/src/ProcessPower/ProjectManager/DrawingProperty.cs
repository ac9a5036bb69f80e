// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Definition of a property of each drawing.</summary>
    public class DrawingProperty : PropertyMetadata
    {
        public DrawingProperty(string category, string name)
            : this(category, name, name, string.Empty)
        {
        }

        public DrawingProperty(string category, string name, string displayName, string description)
            : base(category, name, displayName, description)
        {
        }
    }
}
