/*
 * Starts the host program under mono with a throwaway project folder, this test assembly as the
 * plug-in and two command names. It then reads the host's console output and checks that five
 * expected lines appear in order.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace FenroNor.Tests.PartHost
{
    /// <summary>Runs the host program (bin/AcadHost.exe) as a plug-in is started: project, plug-in and commands on its command line.</summary>
    public class AcadHostTests
    {
        [Fact]
        public void LoadsInitialisesRunsCommandsReportsUnknownAndTerminates()
        {
            string project = Path.Combine(Path.GetTempPath(), "host_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(project);
            File.WriteAllText(Path.Combine(project, "Project.xml"),
                "<PlantProject Name=\"Demo\"><ProjectPart Name=\"PnId\" Folder=\"PID DWG\" /></PlantProject>");
            // bin is taken to be three directory levels above the test's base directory.
            string bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin"));
            string plugin = new Uri(typeof(HostProbePlugin).Assembly.CodeBase).LocalPath;
            // HOSTPROBE is the plug-in's command; NOSUCH has no handler, so the host must report
            // it as unknown.
            var start = new ProcessStartInfo("mono", $"\"{Path.Combine(bin, "AcadHost.exe")}\" --project \"{project}\" \"{plugin}\" HOSTPROBE NOSUCH")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };

            string output;
            using (Process host = Process.Start(start))
            {
                // Standard input is closed right away, so any read of it by the host sees end of
                // input.
                host.StandardInput.Close();
                output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                // The captured output is the failure message, so a non-zero exit code shows what
                // the host printed.
                Assert.True(host.ExitCode == 0, output);
            }

            string[] expected =
            {
                "Project Demo opened",
                "probe: initialize",
                "probe: command in project Demo, drawing Drawing1.dwg",
                "Unknown command \"NOSUCH\".",
                "probe: terminate",
            };
            // Each search starts just after the previous match, so the lines must appear in this
            // order, with any other output allowed between them.
            int at = 0;
            foreach (string line in expected)
            {
                int found = output.IndexOf(line, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "missing in order: " + line + "\n" + output);
                at = found + line.Length;
            }
        }
    }
}
