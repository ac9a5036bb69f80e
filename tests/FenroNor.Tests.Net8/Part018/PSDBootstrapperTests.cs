/*
 * Checks that the bootstrapper, loaded by the command host, lets a plug-in command load a library
 * that sits only in the bootstrapper's library subfolders. The test copies one probe assembly into
 * two of those subfolders and runs the command through the host. It then deletes the copies.
 * Finally it reads the bootstrapper's private static directory list by reflection and checks the
 * assembly location that the command printed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AcadHost;
using FenroNor.PlantSpecDriven.Bootstrapper;
using Xunit;

namespace FenroNor.Tests.Part018
{
    public class PSDBootstrapperTests
    {
        private const string ProbeName = "PlantToolsResolveProbe";

        /// <summary>
        /// The host (version 25.1) loads the bootstrapper and a plug-in whose command needs a
        /// library that lies only in the bootstrapper's library folders, in NetCore and in 2026:
        /// the command runs, with the library loaded from the 2026 folder, which is probed first.
        /// </summary>
        [Fact]
        public void HostVersion25_1_ResolvesFromThe2026FolderFirst()
        {
            // Set before the host runs so that the run sees version 25.1; the expected folder
            // order asserted below is tied to this value.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Version = new Version(25, 1);
            string libraries = PSDBootstrapper.GeneralDllPath;
            // Parent of the test output folder, where the builds of ResolveProbe and
            // ResolveProbePlugin are expected under their bin folders.
            string tests = Path.Combine(AppContext.BaseDirectory, "..");
            var laidOut = new List<string>();
            var output = new StringWriter();
            try
            {
                // The same assembly goes into both folders, so only the printed location shows
                // which folder was probed first.
                foreach (string folder in new[] { "NetCore", "2026" })
                {
                    string dir = Path.Combine(libraries, folder);
                    Directory.CreateDirectory(dir);
                    string target = Path.Combine(dir, ProbeName + ".dll");
                    // Overwrite is true, so a copy left behind by an earlier run does not make
                    // File.Copy throw.
                    File.Copy(Path.Combine(tests, "ResolveProbe", "bin", ProbeName + ".dll"), target, true);
                    laidOut.Add(target);
                }

                // The empty input reader means the command gets no prompt answers; the
                // bootstrapper assembly is listed before the plug-in.
                int exitCode = new CommandHost(new StringReader(string.Empty), output).Run(
                    null,
                    new[] { typeof(PSDBootstrapper).Assembly.Location, Path.Combine(tests, "ResolveProbePlugin", "bin", "ResolveProbePlugin.dll") },
                    new[] { "RESOLVEPROBE" });

                Assert.Equal(0, exitCode);
            }
            finally
            {
                // Runs even when the host run or the assertion fails, and deletes only the files
                // that were actually copied.
                laidOut.ForEach(File.Delete);
            }

            var directories = (List<string>)typeof(PSDBootstrapper)
                .GetField("_moduleDirectories", BindingFlags.NonPublic | BindingFlags.Static)
                .GetValue(null);
            // Expected order is the 2026 subfolder, then NetCore, then the library root itself.
            Assert.Equal(new[] { Path.Combine(libraries, "2026"), Path.Combine(libraries, "NetCore"), libraries }, directories);
            Assert.Contains("probe library probe from " + Path.Combine(libraries, "2026", ProbeName + ".dll"), output.ToString());
        }
    }
}
