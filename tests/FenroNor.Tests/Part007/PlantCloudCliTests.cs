using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Microsoft.Win32;
using Xunit;

namespace FenroNor.Tests.Part007
{
    /// <summary>
    /// The PlantCloudCLI plug-in as the programs drive it: CloudCliConsole starts the CAD host
    /// (bin/AcadHost.exe, found through the host's product key) with the plug-in and its
    /// PlantCLIStartPlantCloud command, then writes commands to the shared command file, which
    /// the plug-in's CommandManager answers.
    /// </summary>
    public class PlantCloudCliTests : IDisposable
    {
        private static int AppId => Process.GetCurrentProcess().Id;

        private readonly object _acadLocation;

        public PlantCloudCliTests()
        {
            // The installed host, as its installer (and the host program itself) registers it; put back after.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(HostApplicationServices.Current.MachineRegistryProductRootKey))
            {
                _acadLocation = key.GetValue("AcadLocation");
                key.SetValue("AcadLocation", TestPaths.BinDir);
            }
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(HostApplicationServices.Current.MachineRegistryProductRootKey))
            {
                if (_acadLocation == null)
                    key.DeleteValue("AcadLocation", false);
                else
                    key.SetValue("AcadLocation", _acadLocation);
            }
        }

        private static string NewProject(bool onCloud)
        {
            string folder = TestPaths.NewTempDir("p007_");
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<PlantProject Name=\"P\"><ProjectPart Name=\"Misc\" Folder=\"Misc\" /></PlantProject>");
            if (onCloud)
            {
                File.WriteAllText(Path.Combine(folder, "DocumentServer.slnk"), "<DocumentServerLink>\n  <CloudDocumentService Name=\"Cloud\" />\n</DocumentServerLink>");
            }
            return Path.Combine(folder, "Project.xml");
        }

        [Fact]
        public void ConsoleStartsAnswersTheAppsCommandsAndCloses()
        {
            string project = NewProject(false);
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                Assert.True(CloudCliConsole.IsReady(AppId));
                int console = CloudCliProcessList.Load().FindByApp(AppId).Cli;

                CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                Assert.True(CloudCliConsole.EnsureProjectLoggedIn(AppId, project).GetAwaiter().GetResult());

                CloudCliConsole.Close(AppId);
                Assert.False(CloudCliConsole.IsReady(AppId));
                Assert.Throws<ArgumentException>(() => Process.GetProcessById(console));
                Assert.Null(CloudCliProcessList.Load()?.FindByApp(AppId));
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        [Fact]
        public void RefusedSignInAndUnknownCommandsAreAnsweredAsSuch()
        {
            string project = NewProject(true);
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                // Sign-in to the project's server is refused: reported, not thrown, by the console.
                Assert.False(CloudCliConsole.EnsureProjectLoggedIn(AppId, project).GetAwaiter().GetResult());
                Assert.Throws<CloudLoginFailedException>(() => CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult());
                var orphaned = CloudCliConsole.IsFileOrphanedOnServer(AppId, project, "Misc", "x.txt");
                Assert.True(orphaned.Wait(TimeSpan.FromSeconds(30)), "IsFileOrphanedOnServer left unanswered");
                Assert.False(orphaned.Result);

                // A name the console does not know gets no answer; the next command still does.
                var file = new CloudCliCommandFile(AppId);
                CloudCliCommand unknown = file.AddCommand("NoSuchCommand", project);
                Assert.False(CloudCliConsole.ExistsInMisc(AppId, project, "x.txt").GetAwaiter().GetResult());
                Assert.False(file.GetCommand(unknown.Id).Ended);
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        [Fact]
        public void StartedWithoutAnAppTheCommandFailsAfterWaitingForItsEntry()
        {
            var start = new ProcessStartInfo("mono", $"\"{Path.Combine(TestPaths.BinDir, "AcadHost.exe")}\" PlantCloudCLI.dll PlantCLIStartPlantCloud")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (Process host = Process.Start(start))
            {
                host.StandardInput.Close();
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                Assert.Contains("Command PlantCLIStartPlantCloud failed: System.InvalidOperationException: accoreconsole.exe not started yet", output);
            }
        }
    }
}
