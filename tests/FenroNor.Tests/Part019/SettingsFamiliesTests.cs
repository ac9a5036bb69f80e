/*
 * Round-trips project settings. Each test writes values through SettingsManager.Instance and saves
 * them, then reopens the test project so the settings are saved, forgotten and read back, and
 * checks the values it gets. The legend test instead saves a LegendConfiguration to a folder
 * outside the open project and loads it from its file path. Every test closes the project in
 * finally, so the next test in the PlantApplication collection starts with none open.
 */
using System.IO;
using System.Linq;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using Xunit;

namespace FenroNor.Tests.Part019
{
    [Collection("PlantApplication")]
    public class SettingsFamiliesTests
    {
        [Fact]
        public void EachFamilyIsSavedInTheProjectAndLoadedBackEqual()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                string drawing = Path.Combine(folder, "PID DWG", "A.dwg");
                SettingsManager settings = SettingsManager.Instance;
                // An ignored clash is keyed by the drawing path and the two numbers, so the check
                // after the reopen must pass the same three values.
                settings.ClashSettings.AddIgnoredClash(drawing, 11, 12);
                settings.ClashSettings.Save();
                settings.ChangeLoggingSettings.LogWhenSavingTheDrawing = false;
                settings.ChangeLoggingSettings.ChangeLogOrder = 2;
                settings.ChangeLoggingSettings.Save();
                settings.OPCSettings.OPCLinkStatus = "LinkState";
                settings.OPCSettings.Save();

                SettingsTestProject.Reopen(folder);

                // Instance is read again after the reopen, so the assertions look at the settings
                // of the reopened project.
                settings = SettingsManager.Instance;
                Assert.True(settings.ClashSettings.IsClashIgnored(drawing, 11, 12));
                Assert.False(settings.ChangeLoggingSettings.LogWhenSavingTheDrawing);
                Assert.Equal(2, settings.ChangeLoggingSettings.ChangeLogOrder);
                Assert.Equal("LinkState", settings.OPCSettings.OPCLinkStatus);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void AssignTagStatesOtherThanSelectedAreLoadedBackAsSaved()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                UsedClasses config = SettingsManager.Instance.AssignTagPropertiesConfiguration;
                var pump = new UsedClass("Pump");
                pump.Properties.Add(new UsedProperty("Size", PropertyStates.NotSelected, null, "Line"));
                pump.Properties.Add(new UsedProperty("Tag", PropertyStates.Mandatory));
                var classes = config.PnIdClasses;
                classes.Add(pump);
                // The edited list is assigned back to PnIdClasses before Save, so the test does
                // not depend on the getter handing out the stored list.
                config.PnIdClasses = classes;
                config.Save();

                SettingsTestProject.Reopen(folder);

                // Single fails on a missing or duplicated Pump class or property, so the reloaded
                // data must hold each exactly once.
                var properties = SettingsManager.Instance.AssignTagPropertiesConfiguration.PnIdClasses.Single(c => c.Name == "Pump").Properties;
                Assert.Equal(PropertyStates.NotSelected, properties.Single(p => p.Name == "Size").State);
                Assert.Equal(PropertyStates.Mandatory, properties.Single(p => p.Name == "Tag").State);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void ALegendOutsideTheOpenProjectIsSavedAndLoadedFromItsOwnFolder()
        {
            string other = TestPaths.NewTempDir("legend_");
            SettingsTestProject.Open();
            try
            {
                var legend = LegendConfiguration.CreateNew(other);
                legend.Name = "Site.North";
                legend.Save(true);
                // The file name is the legend's Name, dot included, with .lgdcf appended.
                string file = Path.Combine(other, "Site.North.lgdcf");
                Assert.True(File.Exists(file));

                LegendConfiguration loaded = LegendConfiguration.Load(file);

                Assert.NotNull(loaded);
                Assert.Equal("Site.North", loaded.Name);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }
    }
}
