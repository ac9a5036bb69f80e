/*
 * Round-trips a sync configuration through XML. SampleSyncConfiguration derives from
 * SyncConfigurationBase, with two sync infos assigned through SetNewSyncInfo and a minimum version
 * that depends on whether P&ID class sync is on. The tests save it with ToXmlFile and check its
 * file name, version and unsaved-change tracking, then load it back through FromXmlFile. Saving
 * into a folder under a project's ACPlantTools path puts the file in the project zip instead of on
 * disk. Loading compares the stored version with CurrentVersion and refuses a newer file.
 */
using System.IO;
using System.Xml.Serialization;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;
using Xunit;

namespace FenroNor.Tests.Part029
{
    /// <summary>A sync configuration is saved as .pscf XML (loose, or into the project zip) and loaded back.</summary>
    public class SyncConfigurationTests
    {
        /// <summary>A configuration shaped as the plug-in's own: sync infos wired through SetNewSyncInfo, a format level that rises with what is selected.</summary>
        [XmlRoot("SyncConfigurationSample")]
        public class SampleSyncConfiguration : SyncConfigurationBase
        {
            /// <summary>
            /// This is the highest version Load accepts, so a file stored with version 3 is
            /// refused.
            /// </summary>
            public const int CurrentVersion = 2;
            private OptionsSyncInfo _reports;
            private PidClassesSyncInfo _pidClasses;

            public SampleSyncConfiguration()
            {
                // Version starts at 1 and is 2 after saving. The test sets only OverwriteBlocks on
                // PidClasses, so that setting is expected to turn PidClasses.Synchronize on and
                // raise the required minimum.
                Version = 1;
                Reports = new OptionsSyncInfo();
                PidClasses = new PidClassesSyncInfo();
            }

            /// <summary>
            /// The unsaved-change checks rely on infos assigned here: an edit made later through
            /// loaded.Reports marks the configuration unsaved.
            /// </summary>
            public OptionsSyncInfo Reports { get => _reports; set => SetNewSyncInfo(ref _reports, value); }
            public PidClassesSyncInfo PidClasses { get => _pidClasses; set => SetNewSyncInfo(ref _pidClasses, value); }

            public override bool ValidateData() => true;
            /// <summary>
            /// Worked cases: with PidClasses.Synchronize false the minimum is 1; with it true the
            /// minimum is 2.
            /// </summary>
            protected override int GetRequiredMinimumVersion() => PidClasses.Synchronize ? 2 : 1;

            /// <summary>
            /// The default name comes from the folder. It is Standard1 while the folder holds no
            /// configuration and Standard2 once Standard1.pscf exists.
            /// </summary>
            public static SampleSyncConfiguration CreateNew(string path) =>
                new SampleSyncConfiguration { Name = GetDefaultFileName(path), Path = path, Saved = false, IsNew = true };

            /// <summary>
            /// FromXmlFile is given the concrete type to deserialize and the highest version it may
            /// accept, so the cast matches what it builds.
            /// </summary>
            public static SampleSyncConfiguration Load(string fileName) =>
                (SampleSyncConfiguration)FromXmlFile(fileName, typeof(SampleSyncConfiguration), CurrentVersion);
        }

        private static SampleSyncConfiguration NewConfiguration(string folder)
        {
            var config = SampleSyncConfiguration.CreateNew(folder);
            config.Backup = false;
            config.Reports.AddMissingItems = true;
            config.PidClasses.SymbolsAndLines.OverwriteBlocks = true;
            return config;
        }

        [Fact]
        public void SavedConfigurationLoadsBackWithItsChoices()
        {
            string folder = Path.Combine(TestPaths.NewTempDir("p029_"), "configs");
            var config = NewConfiguration(folder);
            Assert.True(config.HasUnsavedChanges);

            config.ToXmlFile();

            // The file is named after Name with the .pscf extension and written into Path.
            Assert.True(File.Exists(Path.Combine(folder, "Standard1.pscf")));
            Assert.Equal("Standard2", SampleSyncConfiguration.CreateNew(folder).Name);
            Assert.False(config.HasUnsavedChanges);
            Assert.Equal(2, config.Version);
            Assert.Equal(new[] { config.FullFileName }, SyncConfigurationBase.GetConfigFiles(folder));

            var loaded = SampleSyncConfiguration.Load(config.FullFileName);
            Assert.Equal("Standard1", loaded.Name);
            Assert.False(loaded.Backup);
            Assert.True(loaded.Reports.AddMissingItems);
            // RemoveItemsNotInSource was never set, and it loads back false.
            Assert.False(loaded.Reports.RemoveItemsNotInSource);
            Assert.True(loaded.PidClasses.SymbolsAndLines.OverwriteBlocks);
            Assert.False(loaded.HasUnsavedChanges);

            // an edit through a sync info marks the loaded configuration unsaved again
            loaded.Reports.OverwriteExistingItems = true;
            Assert.True(loaded.HasUnsavedChanges);
        }

        [Fact]
        public void InsideAProjectTheConfigurationGoesIntoTheProjectZip()
        {
            string project = TestPaths.NewTempDir("p029_");
            // A folder under ACPlantTools/SyncConfigurations inside the project sends the save
            // into the project zip.
            string folder = Path.Combine(project, "ACPlantTools", "SyncConfigurations");
            Directory.CreateDirectory(folder);
            var config = NewConfiguration(folder);

            config.ToXmlFile();

            // No loose file is written; the configuration is found through PTZipFileManager and
            // ConfigFileExists, and Load reads it from there.
            Assert.False(File.Exists(config.FullFileName));
            Assert.True(new PTZipFileManager(project).FileExists(config.FullFileName));
            Assert.True(SyncConfigurationBase.ConfigFileExists(config.FullFileName));
            Assert.True(SampleSyncConfiguration.Load(config.FullFileName).PidClasses.SymbolsAndLines.OverwriteBlocks);
        }

        [Fact]
        public void AnOlderVersionLoadsAndANewerOneIsRefused()
        {
            string folder = TestPaths.NewTempDir("p029_");
            string older = Path.Combine(folder, "Old.pscf");
            // A hand-written version-1 file with no PidClasses element loads, and the missing
            // section keeps its constructor defaults.
            File.WriteAllText(older,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><SyncConfigurationSample><Backup>true</Backup><SubstituteProjectName>false</SubstituteProjectName>" +
                "<Version>1</Version><Reports><AddMissingItems>false</AddMissingItems><RemoveItemsNotInSource>true</RemoveItemsNotInSource></Reports></SyncConfigurationSample>");

            var loaded = SampleSyncConfiguration.Load(older);
            Assert.Equal(1, loaded.Version);
            Assert.False(loaded.SubstituteProjectName);
            Assert.True(loaded.Reports.RemoveItemsNotInSource);
            Assert.False(loaded.PidClasses.Synchronize);

            string newer = Path.Combine(folder, "New.pscf");
            // The same XML stamped with version 3, above CurrentVersion 2, must raise
            // PlantSyncException with the unsupported-version message.
            File.WriteAllText(newer, File.ReadAllText(older).Replace("<Version>1</Version>", "<Version>3</Version>"));
            var ex = Assert.Throws<PlantSyncException>(() => SampleSyncConfiguration.Load(newer));
            Assert.Equal(PlantToolResources.Resources.PlantToolsResources.Msg_UnsupportedVersion, ex.Message);

            // A file that does not exist is also reported as PlantSyncException.
            Assert.Throws<PlantSyncException>(() => SampleSyncConfiguration.Load(Path.Combine(folder, "Missing.pscf")));
        }
    }
}
