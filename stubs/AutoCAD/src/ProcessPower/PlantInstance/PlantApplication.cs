// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PlantInstance): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.PlantInstance
{
    /// <summary>The host's Plant session: the project currently open, and the events of opening and closing it.</summary>
    public static class PlantApplication
    {
        public delegate void CurrentProjectOpenedEventHandler();

        public delegate void CurrentProjectToBeClosedEventHandler();

        public delegate void CurrentProjectClosedEventHandler();

        public static event CurrentProjectOpenedEventHandler CurrentProjectOpenedEvent;

        public static event CurrentProjectToBeClosedEventHandler CurrentProjectToBeClosedEvent;

        public static event CurrentProjectClosedEventHandler CurrentProjectClosedEvent;

        /// <summary>The open project, or null.</summary>
        public static PlantProject CurrentProject { get; private set; }

        /// <summary>Opens the project of this project file (closing the one open before) and makes it current.</summary>
        public static PlantProject OpenProject(string projectFile)
        {
            PlantProject project = PlantProject.LoadProject(projectFile, true);
            CloseProject();
            CurrentProject = project;
            CurrentProjectOpenedEvent?.Invoke();
            return project;
        }

        /// <summary>The part of the current project with this name, or null.</summary>
        public static Project ProjectPart(string name) => CurrentProject?.ProjectParts[name];

        public static void CloseProject()
        {
            if (CurrentProject == null)
            {
                return;
            }

            CurrentProjectToBeClosedEvent?.Invoke();
            CurrentProject.Close();
            CurrentProject = null;
            CurrentProjectClosedEvent?.Invoke();
        }
    }
}
