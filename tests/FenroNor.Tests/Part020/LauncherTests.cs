using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using FenroNor.PlantProjectConfig.Configs.PDMSettings;
using FenroNor.PlantToolsCommon;
using Xunit;

namespace FenroNor.Tests.Part020
{
    /// <summary>
    /// The PlantDataManager (020) and PlantReporter (048) launchers as a user starts them from bin/:
    /// each reads the version from its program's machine-wide settings and starts the real program
    /// built beside it, which goes as far as its licence refusal. The settings folder is put back as
    /// it was found.
    /// </summary>
    public class LauncherTests
    {
        /// <summary>The files of a module's folder under CommonApplicationData, put back on Dispose.</summary>
        private sealed class MachineSettings : IDisposable
        {
            private readonly Dictionary<string, byte[]> _found = new Dictionary<string, byte[]>();
            public readonly string Folder;

            public MachineSettings(string module)
            {
                Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", module);
                Directory.CreateDirectory(Folder);
                foreach (string file in Directory.GetFiles(Folder)) _found[file] = File.ReadAllBytes(file);
            }

            public void Dispose()
            {
                foreach (string file in Directory.GetFiles(Folder))
                    if (!_found.ContainsKey(file)) File.Delete(file);
                foreach (var entry in _found) File.WriteAllBytes(entry.Key, entry.Value);
            }
        }

        /// <summary>
        /// Starts bin/&lt;module&gt;.exe in a process group of its own, waits until the program's log
        /// shows its licence refusal (or its end), ends the group and returns what was logged.
        /// </summary>
        private static string RunUntilRefusal(string module)
        {
            string log = Path.Combine(Path.GetTempPath(), "FenroNor", module + ".FrameWork.log");
            long before = File.Exists(log) ? new FileInfo(log).Length : 0;
            var psi = new ProcessStartInfo("setsid", "mono \"" + Path.Combine(TestPaths.BinDir, module + ".exe") + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            var output = new StringBuilder();
            string added = "";
            using (Process launcher = Process.Start(psi))
            {
                launcher.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                launcher.BeginOutputReadLine();
                try
                {
                    for (int i = 0; i < 300 && !added.Contains("Msg_AppCannotStart") && !added.Contains("Desktop] ... ended"); i++)
                    {
                        System.Threading.Thread.Sleep(200);
                        if (!File.Exists(log)) continue;
                        using (var stream = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            stream.Seek(Math.Min(before, stream.Length), SeekOrigin.Begin);
                            added = new StreamReader(stream).ReadToEnd();
                        }
                    }
                }
                finally
                {
                    // setsid made the launcher the leader of a new group: the program it started is in it.
                    Process.Start("kill", "-KILL -- -" + launcher.Id).WaitForExit();
                }
            }
            lock (output) return output + added;
        }

        [Fact]
        public void DataManagerLauncherStartsTheDataManagerUpToItsLicenceRefusal()
        {
            using (var settings = new MachineSettings("PlantDataManager"))
            {
                File.WriteAllText(Path.Combine(settings.Folder, "PlantDataManagerEXE.xml"),
                    "<Settings><SettingsVersion>3</SettingsVersion><AutocadVersion>v2024</AutocadVersion></Settings>");

                string run = RunUntilRefusal("PlantDataManager");

                Assert.Contains("Autocad Version: <AC2024>", run);
                Assert.True(run.Contains("Msg_AppCannotStart") || run.Contains("ended: <-8>"), run);
            }
        }

        [Fact]
        public void ReporterLauncherStartsTheReporterUpToItsLicenceRefusal()
        {
            using (var settings = new MachineSettings("PlantReporter"))
            {
                File.WriteAllText(Path.Combine(settings.Folder, "PlantReporter.xml"),
                    "<Settings><SettingsVersion>3</SettingsVersion><PlantData autocadVersion=\"v2024\" /></Settings>");

                string run = RunUntilRefusal("PlantReporter");

                Assert.Contains("Autocad Version: <AC2024>", run);
                Assert.Contains("Msg_AppCannotStart", run);
            }
        }

        [Fact]
        public void TheVersionALauncherWritesBackIsReadByTheDataManager()
        {
            using (var settings = new MachineSettings("PlantDataManager"))
            {
                string file = Path.Combine(settings.Folder, "PlantDataManagerEXE.xml");
                File.WriteAllText(file, "<Settings><SettingsVersion>3</SettingsVersion><AutocadVersion>v2021</AutocadVersion></Settings>");

                // v2021 is not one the launcher starts: it writes back v2027 (and finds no NetCore build here).
                var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(TestPaths.BinDir, "PlantDataManager.exe") + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                using (Process launcher = Process.Start(psi))
                {
                    Assert.Contains("Executable not found", launcher.StandardOutput.ReadToEnd());
                    launcher.WaitForExit();
                }

                Assert.Equal(AutoCADVersion.AC2027, BaseSettingsRaw.FromXmlFile<PDMSettingsEXE>(file).AutoCADVersion);
            }
        }
    }
}
