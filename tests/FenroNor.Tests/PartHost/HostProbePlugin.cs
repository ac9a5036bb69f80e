/*
 * Plug-in loaded by the host test. It prints a line when it is initialised and when it is
 * terminated, and its HOSTPROBE command writes the current project's name and the active drawing's
 * name to the editor; the host test then looks for these lines in the host's output.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.PlantInstance;

[assembly: ExtensionApplication(typeof(FenroNor.Tests.PartHost.HostProbePlugin))]

namespace FenroNor.Tests.PartHost
{
    /// <summary>Test plug-in for the host program: reports each call the host makes on it.</summary>
    public class HostProbePlugin : IExtensionApplication
    {
        public void Initialize() => Console.WriteLine("probe: initialize");

        public void Terminate() => Console.WriteLine("probe: terminate");

        [CommandMethod("HOSTPROBE")]
        public static void Probe()
        {
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(
                "probe: command in project {0}, drawing {1}\n",
                PlantApplication.CurrentProject.Name,
                Application.DocumentManager.MdiActiveDocument.Name);
        }
    }
}
