/*
 * Tests the module key helpers and the settings shared by all modules. The key tests map ModuleKey
 * values and localized application names to short codes. The settings tests show that
 * AllModuleSettings and AllModuleStaticVariableStorage read and write the same static values. The
 * class is therefore in the AllModuleStaticVariableStorage collection, and the tests undo their
 * list, dictionary, flag and event changes in finally blocks.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using Xunit;

namespace FenroNor.Tests.Part004
{
    /// <summary>
    /// Module keys and the settings shared by all modules (004).
    /// </summary>
    [Collection("AllModuleStaticVariableStorage")]
    public class PlantToolsAllModuleTests
    {
        [Fact]
        public void ModuleKeysMapToTheirShortCodesAndNames()
        {
            Assert.Equal("PDM", ModuleKey.PlantDataManagerAPI.AsStringKey());
            // The API and EXE forms of the same tool share one code.
            Assert.Equal("PDM", ModuleKey.PlantDataManagerEXE.AsStringKey());
            Assert.Equal("PET", ModuleKey.PlantExpressToolsAPI_TELRERIX.AsStringKey());
            Assert.Equal("PL", ModuleKey.PlantLinkAPI_TELRERIX.AsStringKey());
            Assert.Equal("PB", ModuleKey.PlantBatchEXE.AsStringKey());
            Assert.Equal("PR", ModuleKey.PlantReporterEXE.AsStringKey());
            Assert.Equal("PS", ModuleKey.PlantSyncAPI.AsStringKey());
            Assert.Equal("PSD", ModuleKey.PlantSpecDrivenAPI.AsStringKey());

            // AsAbbreviation starts from the localized application name in the resources and gives
            // the same codes as the keys.
            Assert.Equal("PDM", PlantToolsResources.ApplicationPDM_Plg_Name.AsAbbreviation());
            Assert.Equal("PL", PlantToolsResources.ApplicationPL_Name.AsAbbreviation());
            Assert.Equal("PSD", PlantToolsResources.ApplicationPSD_Name.AsAbbreviation());

            Assert.True(ModuleKey.MigrationToolEXE.IsExe());
            Assert.False(ModuleKey.PlantLinkAPI.IsExe());
        }

        [Fact]
        public void KeysWithoutACodeGiveNullAndNullNameThrows()
        {
            // None, All, the migration tool and project create have no code and give null.
            foreach (var key in new[] { ModuleKey.None, ModuleKey.All, ModuleKey.MigrationToolEXE, ModuleKey.PlantProjectCreateEXE })
                Assert.Null(key.AsStringKey());
            Assert.Null("Unknown module".AsAbbreviation());
            // A known application name can still have no code: the batch tool's name gives null,
            // though its EXE key maps to PB.
            Assert.Null(PlantToolsResources.ApplicationPB_Name.AsAbbreviation());
            // A null name is not guarded and throws NullReferenceException.
            Assert.Throws<NullReferenceException>(() => ((string)null).AsAbbreviation());
        }

        [Fact]
        public void SettingsAreStoredForAllModulesAndReadBack()
        {
            AllModuleSettings.PreferredLanguage = Language.German;
            AllModuleSettings.PreferredSkinStyle = "Office 2019";
            AllModuleSettings.LastTimeConnectionSettingsChanged["PL"] = new DateTime(2026, 1, 2);
            var lockId = Guid.NewGuid();
            AllModuleSettings.NonModalLocks.Add(lockId);
            try
            {
                // Values written through AllModuleSettings are read back through the storage
                // class, including the dictionary entry and the lock list.
                Assert.Equal(Language.German, AllModuleStaticVariableStorage.PreferredLanguage);
                Assert.Equal("Office 2019", AllModuleStaticVariableStorage.PreferredSkinStyle);
                Assert.Equal(new DateTime(2026, 1, 2), AllModuleStaticVariableStorage.LastTimeConnectionSettingsChanged["PL"]);
                Assert.Contains(lockId, AllModuleStaticVariableStorage.NonModalLocks);

                // Writes made through the storage class also show through the settings class.
                AllModuleStaticVariableStorage.AcadLanguage = Language.French;
                Assert.Equal(Language.French, AllModuleSettings.AcadLanguage);
            }
            finally
            {
                AllModuleSettings.NonModalLocks.Remove(lockId);
                AllModuleSettings.LastTimeConnectionSettingsChanged.Remove("PL");
            }
        }

        [Fact]
        public void OnlyExeModulesCountAsInsideExe()
        {
            // Both flags this test changes are static, so they are saved first and restored in
            // finally.
            bool savedLink = AllModuleSettings.IsPlantLinkAPILoaded, savedReporter = AllModuleSettings.IsPlantReporterEXELoaded;
            try
            {
                AllModuleSettings.IsPlantReporterEXELoaded = false;
                AllModuleSettings.IsPlantLinkAPILoaded = true;
                // The other EXE flags keep whatever earlier code left in them. IsInsideExe must
                // equal their OR while the reporter flag is off and the PlantLink API flag is on,
                // so an API flag does not count.
                bool insideOthers = AllModuleSettings.IsMigrationToolEXELoaded || AllModuleSettings.IsPlantBatchEXELoaded || AllModuleSettings.IsPlantDataManagerEXELoaded || AllModuleSettings.IsPlantProjectCreateEXELoaded;
                Assert.Equal(insideOthers, AllModuleSettings.IsInsideExe);

                AllModuleSettings.IsPlantReporterEXELoaded = true;
                Assert.True(AllModuleStaticVariableStorage.IsPlantReporterEXELoaded);
                // Setting the reporter EXE flag alone makes IsInsideExe true.
                Assert.True(AllModuleSettings.IsInsideExe);
            }
            finally
            {
                AllModuleSettings.IsPlantLinkAPILoaded = savedLink;
                AllModuleSettings.IsPlantReporterEXELoaded = savedReporter;
            }
        }

        [Fact]
        public void SchemaChangeReachesSubscribersWithItsNames()
        {
            var seen = new List<SchemaChangedEventArgs>();
            EventHandler<SchemaChangedEventArgs> handler = (s, e) => seen.Add(e);
            AllModuleSettings.DatabaseSchemaChanged += handler;
            try
            {
                // Without the last argument, the extension column flag is false.
                AllModuleSettings.RaiseDatabaseSchemaChanged(this, "ProcessPower", "Pipe", "Size");
                AllModuleSettings.RaiseDatabaseSchemaChanged(this, "PnId", "Pump", "Tag", true);
            }
            finally
            {
                AllModuleSettings.DatabaseSchemaChanged -= handler;
            }
            // Both raises reached the handler before it was removed, so delivery is synchronous.
            Assert.Equal(2, seen.Count);
            Assert.Equal(new[] { "ProcessPower", "Pipe", "Size" }, new[] { seen[0].DataBaseName, seen[0].TableName, seen[0].ColumnName });
            Assert.False(seen[0].IsExtensionColumn);
            Assert.True(seen[1].IsExtensionColumn);
        }
    }
}
