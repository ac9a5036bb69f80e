// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>The part of a Plant project that holds its other files (related files, documents).</summary>
    public class MiscProject : Project
    {
        internal MiscProject(PlantProject owner, string name, string drawingFolder, string databaseFile)
            : base(owner, name, drawingFolder, databaseFile)
        {
        }

        /// <summary>A new Misc part of the owner project: its files in the drawing folder, its data in the linked database file.</summary>
        public static MiscProject CreateProject(CreateProjectSettings settings)
        {
            System.IO.Directory.CreateDirectory(settings.DrawingFolder);
            string databaseFile = settings.DatabaseLink?.GetParameter("Data Source") as string;
            return new MiscProject(settings.Owner, "Misc", settings.DrawingFolder, databaseFile);
        }

        /// <summary>Adds a file to the part under the parent folder (null or empty: at the top); returns the global id of its item.</summary>
        public string AddPnPMiscFile(string filePath, string parentGuid, string name, ref bool propagateTimeStamps)
        {
            propagateTimeStamps = false;
            return AddFile(filePath, parentGuid, name);
        }
    }
}
