// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P3dProjectParts): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.IO;
using System.Linq;

namespace Autodesk.ProcessPower.P3dProjectParts
{
    /// <summary>The isometric styles of the current project: the folders of its Iso part.</summary>
    public static class PnPIsoPathHelper
    {
        public static string[] GetIsoTypes()
        {
            string folder = PlantInstance.PlantApplication.CurrentProject?.ProjectParts["Iso"]?.ProjectDwgDirectory;
            return folder != null && Directory.Exists(folder)
                ? Directory.GetDirectories(folder).Select(Path.GetFileName).ToArray()
                : new string[0];
        }
    }
}
