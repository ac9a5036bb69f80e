using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using FenroNor.PlantSpecDriven.Bootstrapper;
using Xunit;

namespace FenroNor.Tests.Part018
{
    public class PSDBootstrapperTests
    {
        private const string ProbeName = "PlantToolsResolveProbe";

        /// <summary>
        /// Under host version 25.1 the bootstrapper probes Libraries/2026, then Libraries/NetCore,
        /// then Libraries; an assembly that the host can't find and that lies in both 2026 and
        /// NetCore is loaded from 2026.
        /// </summary>
        [Fact]
        public void HostVersion25_1_ResolvesFromThe2026FolderFirst()
        {
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Version = new Version(25, 1);
            RuntimeHelpers.RunModuleConstructor(typeof(PSDBootstrapper).Module.ModuleHandle);

            string libraries = PSDBootstrapper.GeneralDllPath;
            var directories = (List<string>)typeof(PSDBootstrapper)
                .GetField("_moduleDirectories", BindingFlags.NonPublic | BindingFlags.Static)
                .GetValue(null);
            Assert.Equal(
                new[] { Path.Combine(libraries, "2026"), Path.Combine(libraries, "NetCore"), libraries },
                directories);

            string probe = Path.Combine(AppContext.BaseDirectory, "..", "ResolveProbe", "bin", ProbeName + ".dll");
            var laidOut = new List<string>();
            try
            {
                foreach (string folder in new[] { "NetCore", "2026" })
                {
                    string dir = Path.Combine(libraries, folder);
                    Directory.CreateDirectory(dir);
                    string target = Path.Combine(dir, ProbeName + ".dll");
                    File.Copy(probe, target, true);
                    laidOut.Add(target);
                }

                Assembly loaded = Assembly.Load(new AssemblyName(ProbeName));

                Assert.Equal(Path.Combine(libraries, "2026", ProbeName + ".dll"), loaded.Location);
            }
            finally
            {
                laidOut.ForEach(File.Delete);
            }
        }
    }
}
