// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Definition of a property of a category: its name, display name and description.</summary>
    public abstract class PropertyMetadata
    {
        protected PropertyMetadata(string category, string name, string displayName, string description)
        {
            Category = category;
            Name = name;
            DisplayName = displayName;
            Description = description;
        }

        public string Category { get; }

        public string Name { get; }

        public string DisplayName { get; set; }

        public string Description { get; set; }
    }
}
