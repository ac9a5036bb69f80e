// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P3dProjectParts): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.P3dProjectParts
{
    /// <summary>The orthographic drawings part of a Plant project.</summary>
    public class OrthoProject : DwgProject
    {
        internal OrthoProject(PlantProject owner, string name, string drawingFolder, string databaseFile)
            : base(owner, name, drawingFolder, databaseFile)
        {
        }
    }
}
