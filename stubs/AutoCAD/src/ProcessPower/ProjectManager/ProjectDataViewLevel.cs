// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A level of a data view: the class (object) it shows and the property that joins it to the level above.</summary>
    public class ProjectDataViewLevel
    {
        public ProjectDataViewLevel(string objectName, string property)
        {
            Object = objectName;
            Property = property;
        }

        public string Object { get; set; }
        public string Property { get; set; }
    }
}
