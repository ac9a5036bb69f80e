// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Definition of a property of the project.</summary>
    public class ProjectProperty : PropertyMetadata
    {
        public ProjectProperty(string category, string name)
            : this(category, name, name, string.Empty)
        {
        }

        public ProjectProperty(string category, string name, string displayName, string description)
            : base(category, name, displayName, description)
        {
        }
    }
}
