/*
 * Tests the migration of old equipment (.edc) and nozzle (.ndc) link files into non-spec-driven
 * link configurations, and the rules a link name must meet. Each test opens the shared settings
 * test project and closes it in a finally block. The xUnit collection keeps these tests from
 * running in parallel with others that use the same host application. Migrate takes the project's
 * link folder, turns each old file into a new configuration file, and removes the old file. The
 * name rules are checked against files stored in the project zip, not on disk.
 */
using System.IO;
using System.Linq;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.NonSpecDrivenLinkConfig;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolsCommon;
using FenroNor.Tests.Part019;
using Xunit;

namespace FenroNor.Tests.Part042
{
    /// <summary>
    /// The spec-driven palette migrates the old equipment (.edc) and nozzle (.ndc) link files of a
    /// project into non-spec-driven link configurations when it opens the project's link folder.
    /// </summary>
    [Collection("PlantApplication")]
    public class LinkConfigMigrationTests
    {
        /// <summary>
        /// Builds one Equipment_PropertyPair element from raw text, without escaping. The map value
        /// defaults to "true" and can be given a non-boolean value to check that such a pair is
        /// dropped.
        /// </summary>
        private static string Pair(string pid, string p3d, string map = "true") =>
            "<Equipment_PropertyPair><PIDProperty>" + pid + "</PIDProperty><P3DProperty>" + p3d + "</P3DProperty>" +
            "<MapProperty>" + map + "</MapProperty><UseForInconsistencyCheck>true</UseForInconsistencyCheck>" +
            "<InconsistencyUpdateType>PIDToP3DCopy</InconsistencyUpdateType>" +
            "<AllowIgnoringInconsistency>false</AllowIgnoringInconsistency></Equipment_PropertyPair>";

        [Fact]
        public void AnOldEquipmentLinkFileBecomesANonSpecDrivenLinkConfiguration()
        {
            SettingsTestProject.Open();
            try
            {
                // The folder depends on the opened project and may not exist yet, hence the
                // CreateDirectory.
                string folder = SpecDrivenLinkConfigurationCollection.SpecDrivenLinkConfigurationFolder;
                Directory.CreateDirectory(folder);
                string oldFile = Path.Combine(folder, "Pump.edc");
                // The old file has a PnPID property, two pairs (the second marked "maybe") and
                // LinkDisabled set to true, so each of these can be traced into the new
                // configuration.
                File.WriteAllText(oldFile,
                    "<EquipmentLinkConfiguration><P3D_PIDPnPIDProperty>PnPID</P3D_PIDPnPIDProperty>" +
                    "<PIDToP3DPropertiesMap><ClassPropertiesMap_Equip><MappedProperties>" +
                    Pair("Tag", "Tag") + Pair("Description", "Desc", "maybe") +
                    "</MappedProperties></ClassPropertiesMap_Equip></PIDToP3DPropertiesMap>" +
                    "<LinkDisabled>true</LinkDisabled></EquipmentLinkConfiguration>");

                MigrateOldEquipmentAndNozzleConfigs.Migrate(folder);

                // Migrating consumes the old file.
                Assert.False(File.Exists(oldFile));
                // The new file's path comes from GetFileName on a fresh configuration, so the test
                // does not hard-code the new extension.
                var config = NonSpecDrivenLinkConfiguration.Load(NonSpecDrivenLinkConfiguration.CreateNew().GetFileName("Pump"));
                // The file holds no class names; both sides come out as Equipment because the file
                // is an equipment link file.
                Assert.Equal("Equipment", config.PIDClassName);
                Assert.Equal("Equipment", config.P3DClassName);
                Assert.Equal("PnPID", config.P3D_PIDPnPIDProperty);
                Assert.True(config.LinkDisabled);
                // The pair whose MapProperty is no boolean is dropped; the rest of the file is kept.
                var pair = Assert.Single(config.PIDToP3DPropertiesMap);
                Assert.Equal("Tag", pair.PIDProperty);
                // The update type text from the old file is parsed into the enum value.
                Assert.Equal(InconsistencyUpdateType.PIDToP3DCopy, pair.InconsistencyUpdateType);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }
        [Fact]
        public void AnOldNozzleFileTakesASuffixedNameWhenTheLinkNameIsTaken()
        {
            SettingsTestProject.Open();
            try
            {
                string folder = SpecDrivenLinkConfigurationCollection.SpecDrivenLinkConfigurationFolder;
                Directory.CreateDirectory(folder);
                // An existing spec-driven link named Pump already takes that name in the folder.
                File.WriteAllText(Path.Combine(folder, "Pump.sdc"), "<kept/>");
                File.WriteAllText(Path.Combine(folder, "Pump.ndc"),
                    "<NozzleLinkConfiguration><LinkDisabled>yes</LinkDisabled></NozzleLinkConfiguration>");
                File.WriteAllText(Path.Combine(folder, "Pump.NDC"), "<NozzleLinkConfiguration/>");

                MigrateOldEquipmentAndNozzleConfigs.Migrate(folder);

                // The existing link file is left as it was.
                Assert.Equal("<kept/>", File.ReadAllText(Path.Combine(folder, "Pump.sdc")));
                // With "Pump" taken, the nozzle configuration is saved under the name
                // "Pump_Nozzle".
                var config = NonSpecDrivenLinkConfiguration.Load(NonSpecDrivenLinkConfiguration.CreateNew().GetFileName("Pump_Nozzle"));
                // Nozzle links get the plural class name on the P&ID side and the singular one on
                // the 3D side.
                Assert.Equal("Nozzles", config.PIDClassName);
                Assert.Equal("Nozzle", config.P3DClassName);
                Assert.False(config.LinkDisabled);
                // An old file without MappedProperties gives an empty property map.
                Assert.Empty(config.PIDToP3DPropertiesMap);
                // Only the lower-case extensions are old link files.
                Assert.True(File.Exists(Path.Combine(folder, "Pump.NDC")));
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void ALinkNameMustBeFilledFileSafeAndFree()
        {
            string project = SettingsTestProject.Open();
            try
            {
                string taken = Path.Combine(SpecDrivenLinkConfigurationCollection.SpecDrivenLinkConfigurationFolder, "Pump.sdc");
                // The clashing link exists only inside the project zip, so the name check has to
                // look into the zip rather than the folder on disk.
                new PTZipFileManager(project).AddFileToZip(taken, "<Settings/>");

                // The arguments are the project, the proposed name, the extension and the link's
                // current name; an empty name is rejected.
                Assert.Throws<ValidationException>(() => ConfigUtils.ValidateLinkConfigName(project, "", ".sdc", "Old"));
                // A slash makes the name unusable as a file name.
                Assert.Throws<ValidationException>(() => ConfigUtils.ValidateLinkConfigName(project, "Pu/mp", ".sdc", "Old"));
                // Renaming the link called Old to Pump clashes with the Pump.sdc stored in the
                // zip.
                Assert.Throws<ValidationException>(() => ConfigUtils.ValidateLinkConfigName(project, "Pump", ".sdc", "Old"));
                // Keeping its own name is no clash, and a free name passes.
                ConfigUtils.ValidateLinkConfigName(project, "Pump", ".sdc", "Pump");
                ConfigUtils.ValidateLinkConfigName(project, "Valve", ".sdc", "Old");
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }
    }
}
