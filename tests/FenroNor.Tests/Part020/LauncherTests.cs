using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace FenroNor.Tests.Part020
{
    /// <summary>
    /// Starts the PlantDataManager (020) and PlantReporter (048) launchers from a copy in a folder of
    /// their own, with a child program beside them that records the arguments it gets.
    /// </summary>
    public class LauncherTests
    {
        private sealed class Launcher
        {
            public string Module, Dir, SettingsFile;

            public Launcher(string module, string settingsFileName)
            {
                Module = module;
                Dir = TestPaths.NewTempDir("launch_");
                File.Copy(Path.Combine(TestPaths.BinDir, module + ".exe"), Path.Combine(Dir, module + ".exe"));
                foreach (string mode in new[] { "FrameWork", "NetCore" })
                {
                    string child = Path.Combine(Dir, $"{module}.{mode}", $"{module}.{mode}.exe");
                    Directory.CreateDirectory(Path.GetDirectoryName(child));
                    File.WriteAllText(child, "#!/bin/sh\nfor a in \"$@\"; do echo \"$a\"; done > \"$(dirname \"$0\")/args.tmp\"; mv \"$(dirname \"$0\")/args.tmp\" \"$(dirname \"$0\")/args.txt\"\n");
                    Process.Start("chmod", $"+x \"{child}\"").WaitForExit();
                }
                SettingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", module, settingsFileName);
            }

            public string[] Run(params string[] args)
            {
                var psi = new ProcessStartInfo("mono", string.Join(" ", new[] { Path.Combine(Dir, Module + ".exe") }.Concat(args.Select(a => "\"" + a + "\""))))
                { UseShellExecute = false, RedirectStandardOutput = true };
                foreach (string old in Directory.GetFiles(Dir, "args.txt", SearchOption.AllDirectories)) File.Delete(old);
                using (Process p = Process.Start(psi)) { p.StandardOutput.ReadToEnd(); p.WaitForExit(); }
                for (int i = 0; i < 50; i++, System.Threading.Thread.Sleep(100))
                    foreach (string mode in new[] { "FrameWork", "NetCore" })
                    {
                        string argsFile = Path.Combine(Dir, $"{Module}.{mode}", "args.txt");
                        if (File.Exists(argsFile))
                            return new[] { mode }.Concat(File.ReadAllLines(argsFile)).ToArray();
                    }
                return null;
            }

            public void WriteSettings(XElement root)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
                root.Save(SettingsFile);
            }
        }

        [Fact]
        public void DataManagerLauncherStartsTheBuildOfTheSavedVersion()
        {
            var launcher = new Launcher("PlantDataManager", "PlantDataManagerEXE.xml");
            launcher.WriteSettings(new XElement("Settings", new XElement("AutocadVersion", "v2024")));

            Assert.Equal(new[] { "FrameWork", "-p", "my project" }, launcher.Run("-p", "my project"));
            Assert.Equal("v2024", XDocument.Load(launcher.SettingsFile).Root.Element("AutocadVersion").Value);
        }

        [Fact]
        public void DataManagerLauncherReplacesAnUnknownVersionAndWritesItBack()
        {
            var launcher = new Launcher("PlantDataManager", "PlantDataManagerEXE.xml");
            launcher.WriteSettings(new XElement("Settings", new XElement("AutocadVersion", "v2021")));

            Assert.Equal(new[] { "NetCore", "x", "/PrevAcadVersion", "v2021", "/NewAcadVersion", "v2027" }, launcher.Run("x"));
            Assert.Equal("v2027", XDocument.Load(launcher.SettingsFile).Root.Element("AutocadVersion").Value);
        }

        [Fact]
        public void ReporterLauncherReadsItsPlantDataAttribute()
        {
            var launcher = new Launcher("PlantReporter", "PlantReporter.xml");
            launcher.WriteSettings(new XElement("Settings", new XElement("PlantData", new XAttribute("autocadVersion", "v2023"))));
            Assert.Equal(new[] { "FrameWork" }, launcher.Run());

            launcher.WriteSettings(new XElement("Settings", new XElement("PlantData", new XAttribute("autocadVersion", "v1999"))));
            Assert.Equal(new[] { "NetCore", "/PrevAcadVersion", "v1999", "/NewAcadVersion", "v2027" }, launcher.Run());
            Assert.Equal("v2027", XDocument.Load(launcher.SettingsFile).Root.Element("PlantData").Attribute("autocadVersion").Value);
        }

        [Fact]
        public void ReporterLauncherWithoutSettingsStartsTheDefaultBuild()
        {
            var launcher = new Launcher("PlantReporter", "PlantReporter.xml");
            if (File.Exists(launcher.SettingsFile)) File.Delete(launcher.SettingsFile);
            Assert.Equal(new[] { "NetCore", "a" }, launcher.Run("a"));
            Assert.False(File.Exists(launcher.SettingsFile));
        }
    }
}
