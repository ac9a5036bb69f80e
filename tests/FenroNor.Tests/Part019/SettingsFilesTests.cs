/*
 * Exercises how SettingsManager loads project and machine-wide settings files that are absent,
 * malformed or of an older version. Each project test opens a fresh project through
 * SettingsTestProject and writes files into the project's settings zip through PTZipFileManager,
 * or onto disk. It then reads a setting from the singleton and closes the project in finally. The
 * malformed files are unclosed XML fragments. The tests check which settings raise PTException,
 * which fall back to defaults, and that the zip entry still holds exactly the text that was
 * written.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.RevisionFieldsPropertyConfig;
using FenroNor.PlantProjectConfig.Configs.SelectionListSettings.V1;
using FenroNor.PlantProjectConfig.Configs.PETSettings;
using FenroNor.PlantProjectConfig.Exceptions;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using Xunit;

namespace FenroNor.Tests.Part019
{
    /// <summary>
    /// Sharing the PlantApplication xUnit collection keeps these tests from running in parallel
    /// with the other classes in that collection, which use the same singleton and open project.
    /// </summary>
    [Collection("PlantApplication")]
    public class SettingsFilesTests
    {
        [Fact]
        public void AProjectWithoutSettingsFilesGetsTheDefaults()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                // Nothing is written before these reads, so the values come from the defaults:
                // both flags on, order 0, and no pending changes straight after loading.
                var changeLogging = SettingsManager.Instance.ChangeLoggingSettings;
                Assert.True(changeLogging.LogWhenSavingTheDrawing);
                Assert.True(changeLogging.ShowHistoryIconsInDataGrid);
                Assert.Equal(0, changeLogging.ChangeLogOrder);
                Assert.False(changeLogging.HasChanges());
                // With no clash file present, the pair 1, 2 in A.dwg is not reported as ignored.
                Assert.False(SettingsManager.Instance.ClashSettings.IsClashIgnored(Path.Combine(folder, "A.dwg"), 1, 2));
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void ACorruptSettingsFileRaisesThePlantToolsException()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                string file = Path.Combine(folder, "ACPlantTools", "PlantExpressTools", "Renumber", "ObjectRenumber.xml");
                // The path is absolute under the project folder. AddFileToZip stores the text
                // under that entry, here an unclosed element that cannot be parsed.
                new PTZipFileManager(folder).AddFileToZip(file, "<Settings><PidDetails>");

                // Reading the property is enough to start the load and raise the exception.
                Assert.Throws<PTException>(() => SettingsManager.Instance.ObjectRenumberSettings);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void AVersion1ExpressToolsFileIsMigratedToTheCurrentVersion()
        {
            // A machine-wide file under CommonApplicationData, outside any project. Its current
            // content is captured so that finally can put it back, or delete the file if it did
            // not exist before.
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "FenroNor", "PlantTools", "PlantExpressTools", "PlantExpressTools.xml");
            string kept = File.Exists(file) ? File.ReadAllText(file) : null;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Version 1 content with only a rules path, put in place before the settings are first
            // read.
            File.WriteAllText(file,
                "<Settings><SettingsVersion>1</SettingsVersion><RulesFilePath>C:\\Rules\\Cut.cs</RulesFilePath></Settings>");
            SettingsTestProject.Open();
            try
            {
                PETSettings settings = SettingsManager.Instance.PETSettings;

                // The migrated settings keep the rules path, a version-1 backup named by
                // GetBakFileName(file, 1) now exists, and the file reads as version 3.
                Assert.Equal("C:\\Rules\\Cut.cs", settings.RulesFilePath);
                Assert.True(File.Exists(BaseSettingsRaw.GetBakFileName(file, 1)));
                Assert.Equal(3, BaseSettingsRaw.GetVersion(file, 3));
                // HasChanges being false shows that the migration leaves nothing pending to save.
                Assert.False(settings.HasChanges());
            }
            finally
            {
                SettingsTestProject.Close();
                // Removes both backup names the migration can leave behind before the original
                // file is restored.
                File.Delete(BaseSettingsRaw.GetBakFileName(file, 1));
                File.Delete(file + ".bak");
                if (kept == null) File.Delete(file); else File.WriteAllText(file, kept);
            }
        }

        [Fact]
        public void AnUnreadableRevisionFieldsFileIsNotOverwrittenWithTheDefaults()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                var zip = new PTZipFileManager(folder);
                zip.AddFileToZip(RevisionFields.FileName, "<RevisionFields><Properties>");

                // An unreadable file still gives an instance rather than an exception, unlike the
                // two link collections tested below.
                Assert.NotNull(SettingsManager.Instance.RevisionFields);

                // The broken text is still the entry's content after the load, so the defaults
                // were not written over it.
                Assert.Equal("<RevisionFields><Properties>", zip.ReadFileFromZip(RevisionFields.FileName));
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void AVersion1SelectionListFileWithAnEmptyElementIsRead()
        {
            // The file contains the empty element <FileName />, which is the case the test name
            // refers to.
            string file = Path.Combine(TestPaths.NewTempDir("sl_"), "Pumps_ClearAndImport.slcf");
            File.WriteAllText(file, "<SLImportSettings><SlName>Pumps</SlName><ImportMode>ClearAndImport</ImportMode>" +
                "<IsActive>false</IsActive><FileName /></SLImportSettings>");

            // The read runs on a worker task so that a reader that never returns fails the test
            // after 10 seconds instead of blocking the run.
            var read = Task.Run(() => PETHelper.FromXmlFile<SLImportSettings>(file));

            Assert.True(read.Wait(10000), "the reader did not finish");
            Assert.Equal("Pumps", read.Result.SlName);
            Assert.False(read.Result.IsActive);
        }

        [Fact]
        public void AnUnreadableLinkConfigurationListIsReportedAndKept()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                // The static ProjectFolderPath is pointed at this project before FileName is read
                // and the broken entry is written.
                PlantProjectConfig.Configs.PlantLinkConfig.LinkConfigurationCollection.ProjectFolderPath = folder;
                string file = PlantProjectConfig.Configs.PlantLinkConfig.LinkConfigurationCollection.FileName;
                var zip = new PTZipFileManager(folder);
                zip.AddFileToZip(file, "<LinkConfigurationCollection><Collection>");

                // Unlike RevisionFields, this collection reports the unreadable file as a
                // PTException. The next assert shows the entry is left unchanged.
                Assert.Throws<PTException>(() => SettingsManager.Instance.LinkConfigurationCollection);

                Assert.Equal("<LinkConfigurationCollection><Collection>", zip.ReadFileFromZip(file));
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void AnUnreadableSpecDrivenLinkConfigurationListIsReportedAndKept()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                // Same sequence as the previous test, for the spec-driven collection: set the
                // folder, write an unclosed entry, expect PTException, and check that the text was
                // kept.
                PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfigurationCollection.ProjectFolderPath = folder;
                string file = PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfigurationCollection.FileName;
                var zip = new PTZipFileManager(folder);
                zip.AddFileToZip(file, "<SpecDrivenLinkConfigurationCollection><Collection>");

                Assert.Throws<PTException>(() => SettingsManager.Instance.SpecDrivenLinkConfigurationCollection);

                Assert.Equal("<SpecDrivenLinkConfigurationCollection><Collection>", zip.ReadFileFromZip(file));
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void RevisionFieldsLoadedFromAnotherFileAreCompletedInThatFile()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                var zip = new PTZipFileManager(folder);
                // Loading first makes sure the project's own revision fields entry is present, so
                // its text can be captured as the reference.
                Assert.NotNull(SettingsManager.Instance.RevisionFields);
                string own = zip.ReadFileFromZip(RevisionFields.FileName);
                // A second file in the same folder as the project's own file, holding an empty
                // Properties list.
                string other = Path.Combine(Path.GetDirectoryName(RevisionFields.FileName), "RevisionFieldsOld.xml");
                zip.AddFileToZip(other, "<Settings><Properties /></Settings>");

                RevisionFields.Instance.Load(other, true, false);

                // The project's own entry must come out identical and the other entry must differ
                // from what was written. So the completion done by the load lands in the file it
                // was loaded from.
                Assert.Equal(own, zip.ReadFileFromZip(RevisionFields.FileName));
                Assert.NotEqual("<Settings><Properties /></Settings>", zip.ReadFileFromZip(other));
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }
    }
}
