/*
 * Tests PTZipFileManager, which keeps the files of a project's ACPlantTools folder inside
 * ACPlantTools/PlantTools.zip instead of on disk. Callers give full disk paths below ACPlantTools,
 * and these map to entry names relative to that folder, with forward slashes. The tests cover
 * writing, overwriting, listing and removing entries, saving and loading PIDTagFormats through the
 * zip, and the lock file that records who holds the zip.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantToolsCommon;
using Xunit;

namespace FenroNor.Tests.Part043
{
    /// <summary>The project's ACPlantTools/PlantTools.zip: files and settings are written into it and read back.</summary>
    public class ZipTests
    {
        /// <summary>
        /// Each test gets its own temp project folder, so zips and lock files never carry over from
        /// one test to another.
        /// </summary>
        private static string NewProject() => TestPaths.NewTempDir("p043_");

        private static string ToolsPath(string project, params string[] parts) =>
            Path.Combine(new[] { project, "ACPlantTools" }.Concat(parts).ToArray());

        [Fact]
        public void FilesAreWrittenIntoTheProjectZipAndReadBack()
        {
            string project = NewProject();
            var zip = new PTZipFileManager(project);
            string lcf = ToolsPath(project, "PlantLink", "LinkConfigurations", "Pumps.lcf");

            zip.AddFileToZip(lcf, "<Link name=\"Pumps\"/>");
            zip.AddFileToZip(ToolsPath(project, "PlantLink", "LinkConfigurations", "Valves.lcf"), "v1");
            zip.AddFileToZip(ToolsPath(project, "PlantLink", "LinkConfigurations", "Valves.lcf"), "v2");

            Assert.Equal(ToolsPath(project, "PlantTools.zip"), zip.GetZipFilePath());
            // Writing goes into the zip only; nothing is created at the disk path.
            Assert.False(File.Exists(lcf));
            Assert.True(zip.FileExists(lcf));
            Assert.Equal("<Link name=\"Pumps\"/>", zip.ReadFileFromZip(lcf));
            Assert.Equal("v2", zip.ReadFileFromZip(ToolsPath(project, "PlantLink", "LinkConfigurations", "Valves.lcf")));
            // The names are sorted so the test does not depend on the order the entries come back
            // in.
            Assert.Equal(new[] { "Pumps.lcf", "Valves.lcf" },
                zip.GetEntriesInPath(ToolsPath(project, "PlantLink", "LinkConfigurations"), "*.lcf").Select(Path.GetFileName).OrderBy(n => n));
            using (var archive = ZipFile.OpenRead(zip.GetZipFilePath()))
                Assert.Contains("PlantLink/LinkConfigurations/Pumps.lcf", archive.Entries.Select(e => e.FullName));

            zip.RemoveFileFromZip(lcf, false);
            Assert.False(zip.FileExists(lcf));
            // Reading an entry that is not in the zip returns null rather than throwing.
            Assert.Null(zip.ReadFileFromZip(lcf));
        }

        [Fact]
        public void TagFormatsAreSavedIntoTheZipAndLoadedBack()
        {
            string project = NewProject();
            string file = ToolsPath(project, PIDTagFormats.PIDTagFormatsConfigurationFile);
            var formats = new PIDTagFormats { FileName = file };
            formats.AddTagFormat("Pump", "CentrifugalPump", "#(TargetObject.Type^AA)-#(TargetObject.Number^NNN)");
            // A second format with the name Pump replaces the first, so only
            // "#(TargetObject.Number)" remains for Pump.
            formats.AddTagFormat("Pump", "CentrifugalPump", "#(TargetObject.Number)");
            formats.AddTagFormat("Line", "Pipe", "#(TargetObject.Size)");

            formats.Save(project, true);
            PIDTagFormats loaded = new PIDTagFormats().Load(file, project);

            Assert.True(loaded == formats);
            // A set that has just been loaded has no pending changes.
            Assert.False(loaded.HasChanges());
            Assert.Equal(PIDTagFormats._settingsVersion, loaded.SettingsVersion);
            Assert.Equal("#(TargetObject.Number)", loaded.TagFormats.Single(f => f.Name == "Pump").FormatString);
            Assert.Single(new TagFormat("Pump", loaded.TagFormats[0].FormatString).Parts);

            string empty = ToolsPath(NewProject(), "Missing.xml");
            // Going up two directories from Missing.xml, past ACPlantTools, gives the project
            // folder.
            PIDTagFormats created = new PIDTagFormats().Load(empty, Path.GetDirectoryName(Path.GetDirectoryName(empty)));
            Assert.Empty(created.TagFormats);
            // Loading a file that does not exist creates an empty set and also writes it into the
            // project zip.
            Assert.True(new PTZipFileManager(Path.GetDirectoryName(Path.GetDirectoryName(empty))).FileExists(empty));
        }

        [Fact]
        public void LockFileNamesTheUserHoldingTheZip()
        {
            var zip = new PTZipFileManager(NewProject());
            // The a.xml path lies beside PlantTools.zip in the ACPlantTools folder.
            zip.AddFileToZip(zip.GetZipFilePath().Replace("PlantTools.zip", "a.xml"), "<a/>");
            Assert.False(zip.IsZipFileLocked());

            zip.CreateLockFile();
            // The lock records the user name and, through the out value, the lock time.
            LockingInfo info = zip.GetLockInfo(out var lockTime);

            Assert.True(zip.IsZipFileLocked());
            Assert.Equal(System.Environment.UserName, info.User);
            Assert.NotNull(lockTime);
            zip.RemoveLockFile();
            Assert.False(zip.IsZipFileLocked());
            // Once the lock file is removed there is no lock info, and null is returned.
            Assert.Null(zip.GetLockInfo(out lockTime));
        }
    }
}
