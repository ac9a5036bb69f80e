/*
 * Creates selection list source controls through SettingsControlFactory.Create, passing a name, a
 * source and the settings by ref, and reads back through GetSettings what each control would save.
 * The cases are an SQLite table whose saved column order differs from its column list, a project
 * source opened for a part other than the one in its settings, and a file of an unknown type after
 * an earlier source was created.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.PlantProjectSetup.LookupSettings;
using Xunit;

namespace FenroNor.Tests.Part022
{
    /// <summary>The source controls of the selection list settings, made by the factory as the dialog makes them.</summary>
    public class LookupSettingsControlTests
    {
        [Fact]
        public void ASQLiteSourceKeepsItsSavedColumnOrder()
        {
            string file = Path.Combine(TestPaths.NewTempDir("lookup_"), "Sizes.db");
            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                // The table is created and the connection disposed before the factory opens the
                // same file.
                connection.Open();
                new SQLiteCommand("CREATE TABLE Sizes (A TEXT, B TEXT, C TEXT)", connection).ExecuteNonQuery();
            }
            // ColumnOrder differs from Columns, so a swap or a reset of either shows in the
            // assertions.
            ASLSettings settings = new SQLiteSLSettings
            {
                Name = "Sizes", FileNameInternal = file, TableName = "Sizes", ValueColumnName = "A", DescriptionColumnName = "B",
                Columns = new List<string> { "A", "B", "C" }, ColumnOrder = new List<string> { "C", "A", "B" }
            };

            using (var control = new SettingsControlFactory().Create("Sizes", file, ref settings))
            {
                var saved = (SQLiteSLSettings)((SQLiteDataControl)control).GetSettings();
                Assert.Equal(new[] { "C", "A", "B" }, saved.ColumnOrder);
                Assert.Equal(new[] { "A", "B", "C" }, saved.Columns);
            }
        }

        [Fact]
        public void AProjectSourceOpenedForAnotherPartSavesThatPart()
        {
            ASLSettings settings = new ProjectDataSLSettings { Name = "Sizes", ProjectType = "PnId", PickListName = "Sizes" };

            // The source argument is Piping while the settings say PnId; the saved settings are
            // expected to take Piping.
            using (var control = new SettingsControlFactory().Create("Sizes", "Piping", ref settings))
            {
                Assert.Equal("Piping", ((ProjectDataSLSettings)((ProjectDataControl)control).GetSettings()).ProjectType);
            }
        }

        [Fact]
        public void AFileOfAnUnknownTypeGivesNoControlAfterAnEarlierSource()
        {
            string file = Path.Combine(TestPaths.NewTempDir("lookup_"), "Sizes.txt");
            File.WriteAllText(file, "A;B");
            var factory = new SettingsControlFactory();
            ASLSettings settings = new ProjectDataSLSettings { Name = "Sizes", ProjectType = "PnId", PickListName = "Sizes" };

            using (factory.Create("Sizes", "PnId", ref settings))
            {
                ASLSettings other = null;
                // Null is expected here, not the control the factory made for the earlier source.
                Assert.Null(factory.Create("Sizes", file, ref other));
            }
        }
    }
}
