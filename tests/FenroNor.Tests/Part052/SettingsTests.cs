/*
 * Checks the XML settings base class and the per-user registry settings. A nested settings class
 * stamps version 2 and writes itself. Saving twice to one path must leave the newer content in the
 * file and the older content in a .bak beside it, and the version reader accepts or rejects a file
 * by the version it is given. The registry test writes string, bool, double and form-bound values
 * under a test application name and reads them back.
 */
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using FenroNor.PlantToolsCommon;
using Xunit;

namespace FenroNor.Tests.Part052
{
    /// <summary>XML settings files (save, load, version, backups) and per-user registry settings.</summary>
    public class SettingsTests
    {
        /// <summary>
        /// It sets SettingsVersion on every save, so each file it writes carries version 2.
        /// </summary>
        public class SampleSettings : BaseSettingsRaw
        {
            public string ProjectName { get; set; }

            public void Save(string fileName)
            {
                SettingsVersion = 2;
                ToXmlFileInternal(this, fileName, false);
            }
        }

        [Fact]
        public void SettingsFileSavesLoadsBackAndKeepsBackups()
        {
            // The ACPlantTools subfolder does not exist yet inside the fresh temp directory, so
            // the save must create it.
            string file = Path.Combine(TestPaths.NewTempDir("p052_"), "ACPlantTools", "Sample.xml");

            new SampleSettings { ProjectName = "First" }.Save(file);
            // This second save, over an existing file, is what produces the .bak checked below.
            new SampleSettings { ProjectName = "Second" }.Save(file);

            SampleSettings loaded = BaseSettingsRaw.FromXmlFile<SampleSettings>(file);
            Assert.Equal("Second", loaded.ProjectName);
            Assert.Equal(2, loaded.SettingsVersion);
            Assert.Equal(file, loaded.FileName);
            Assert.Equal("First", BaseSettingsRaw.FromXmlFile<SampleSettings>(file + ".bak").ProjectName);

            // Given 2, GetVersion returns the stamped 2; given 1, it throws, since the file's
            // version 2 is above it.
            Assert.Equal(2, BaseSettingsRaw.GetVersion(file, 2));
            Assert.Throws<SettingsException>(() => BaseSettingsRaw.GetVersion(file, 1));
            // CreateBakFile returns the path of the copy it makes, which holds the current
            // 'Second' content.
            string bak = BaseSettingsRaw.CreateBakFile(file, 2);
            Assert.Equal("Second", BaseSettingsRaw.FromXmlFile<SampleSettings>(bak).ProjectName);
        }

        [Fact]
        public void VersionOfAnUnstampedFileIsTheGivenOne()
        {
            string file = Path.Combine(TestPaths.NewTempDir("p052_"), "Old.xml");
            File.WriteAllText(file, "<SampleSettings><ProjectName>Old</ProjectName></SampleSettings>");
            // A file without a version stamp reads as version 1, even though 2 is passed in.
            Assert.Equal(1, BaseSettingsRaw.GetVersion(file, 2));
        }

        [Fact]
        public void RegistrySettingsRoundTrip()
        {
            string app = "Part052Test";
            RegistrySettings.SaveSetting(app, "SymbolPalette", "ViewMode", "Tiles");
            RegistrySettings.SaveBoolSetting(app, "SymbolPalette", "ShowClassesTree", true);
            RegistrySettings.SaveDoubleSetting(app, "StructureTreePalette", "RelativeSplitterDistance", 0.375);

            Assert.Equal("Tiles", RegistrySettings.LoadSetting(app, "SymbolPalette", "ViewMode"));
            Assert.True(RegistrySettings.LoadBoolSetting(app, "SymbolPalette", "ShowClassesTree", out bool found));
            Assert.True(found);
            Assert.Equal(0.375, RegistrySettings.LoadDoubleSetting(app, "StructureTreePalette", "RelativeSplitterDistance", out found));
            // A missing value returns false with found false, which tells it apart from a stored
            // false.
            Assert.False(RegistrySettings.LoadBoolSetting(app, "SymbolPalette", "Missing", out found));
            Assert.False(found);

            // The form is never shown; its Bounds are set directly, with a manual start position,
            // before it is saved.
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(40, 30, 420, 310) })
            {
                RegistrySettings.SaveFormSettings(app, "FindForm", form);
            }
            using (var form = new Form())
            {
                Assert.True(RegistrySettings.LoadFormSettings(app, "FindForm", form));
                // Only the size is checked after the settings are loaded into a new form.
                Assert.Equal(new Size(420, 310), form.Size);
            }
        }
    }
}
