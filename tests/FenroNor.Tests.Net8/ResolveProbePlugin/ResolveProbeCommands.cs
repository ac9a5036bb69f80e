using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Runtime;

namespace ResolveProbePlugin
{
    /// <summary>Test data: a command that uses a library the host can only find through the PSD bootstrapper.</summary>
    public static class ResolveProbeCommands
    {
        [CommandMethod("RESOLVEPROBE")]
        public static void ResolveProbe()
        {
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(
                "probe library {0} from {1}\n", PlantToolsResolveProbe.ResolveProbe.Name, typeof(PlantToolsResolveProbe.ResolveProbe).Assembly.Location);
        }
    }
}
