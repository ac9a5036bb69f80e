// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>What a new project part is made from: names, folders, its database link and the template part.</summary>
    public class CreateProjectSettings
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string ProjectFolder { get; set; }

        public string DrawingFolder { get; set; }

        public PnPDatabaseLink DatabaseLink { get; set; }

        public Project Template { get; set; }

        public PlantProject Owner { get; set; }
    }
}
