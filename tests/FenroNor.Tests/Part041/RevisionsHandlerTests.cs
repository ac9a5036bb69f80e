/*
 * Tests RevisionsHandler, which stores report revisions in ACProject.db under the project's
 * ACPlantTools folder. Unit builds a version record carrying its query rows, layout rows and a
 * ChangeDescription field. Tests add batches, then read back, filter, edit and convert records,
 * and check how the handler reacts to stale columns, a SQL Server project and an unreadable
 * database file. Each test disposes the handler before closing the test project, so the database
 * file is released first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolsCommon;
using FenroNor.Tests.Part019;
using Xunit;

namespace FenroNor.Tests.Part041
{
    /// <summary>The revisions of a report, kept by RevisionsHandler in the project's ACPlantTools folder.</summary>
    [Collection("PlantApplication")]
    public class RevisionsHandlerTests
    {
        /// <summary>
        /// Every query row gets Flow 1.5 beside its tag, and the layout table holds the tags only.
        /// The unit's Name, "Pumps " plus its number, is what a failing batch reports back.
        /// </summary>
        private static RevisionCreationUnit Unit(string number, string drawingGuid, params string[] tags)
        {
            var query = new DataTable();
            query.Columns.Add("Tag", typeof(string));
            query.Columns.Add("Flow", typeof(double));
            var layout = new DataTable();
            layout.Columns.Add("Tag", typeof(string));
            foreach (string tag in tags)
            {
                query.Rows.Add(tag, 1.5);
                layout.Rows.Add(tag);
            }

            return new RevisionCreationUnit
            {
                RevisionType = RevisionTypes.Version,
                Number = number,
                PnPDrawingGuid = drawingGuid,
                Name = "Pumps " + number,
                QueryTable = query,
                LayoutTable = layout,
                CustomFieldValues = new Dictionary<string, object> { { "ChangeDescription", "rev " + number } },
            };
        }

        [Fact]
        public void ARevisionIsStoredAndReadBackByItsReport()
        {
            string folder = SettingsTestProject.Open();
            var handler = new RevisionsHandler(Path.Combine(folder, "ACPlantTools"), null, folder, null, null);
            try
            {
                handler.LoadRevisionsDatabase();
                RevisionCreationUnit first = Unit("1", "{D1}", "P-101", "P-102");
                RevisionCreationUnit second = Unit("2", "{D1}", "P-101");

                // Two separate batches add two records to the same report. After a success the
                // failed-unit name comes back as null.
                Assert.True(handler.AddRevisionUnitsBatch("Pumps", new List<RevisionCreationUnit> { first }, out string failed));
                Assert.True(handler.AddRevisionUnitsBatch("Pumps", new List<RevisionCreationUnit> { second }, out failed));
                Assert.Null(failed);

                // The first batch creates the database file at ACPlantTools/ACProject.db.
                Assert.True(File.Exists(Path.Combine(folder, "ACPlantTools", "ACProject.db")));
                Assert.Equal(new List<string> { "Pumps" }, handler.GetReportNamesWithRevisions());
                List<Revision> revisions = handler.GetRevisionsByGuid("Pumps", "{D1}").OrderBy(r => r.Number).ToList();
                Assert.Equal(new[] { "1", "2" }, revisions.Select(r => r.Number));
                Assert.Equal(RevisionTypes.Version, revisions[0].RevisionType);
                // The stored record keeps the unit's RecordGuid, which later identifies it for
                // data lookups.
                Assert.Equal(first.RecordGuid, revisions[0].RecordGuid);
                Assert.Equal("rev 1", revisions[0].FieldValues["ChangeDescription"]);
                // Records are kept per drawing guid, so a guid with no records gives an empty
                // list.
                Assert.Empty(handler.GetRevisionsByGuid("Pumps", "{D2}"));

                // The Source table gives back the unit's query table with its columns in their
                // original order.
                DataTable data = handler.GetRevisionData("Pumps", RevisionTypes.Version, "1", ReportTableTypes.Source, "{D1}", first.RecordGuid);
                Assert.Equal(new[] { "Tag", "Flow" }, data.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Equal(new[] { "P-101", "P-102" }, data.Rows.Cast<DataRow>().Select(r => r["Tag"]));
                // The Layout table of version 2 holds its single tag row.
                Assert.Single(handler.GetRevisionData("Pumps", RevisionTypes.Version, "2", ReportTableTypes.Layout, "{D1}").Rows);
                Assert.Equal(2, handler.GetRevisionsTable().Rows.Count);
            }
            finally
            {
                handler.Dispose();
                SettingsTestProject.Close();
            }
        }
        [Fact]
        public void TheRevisionsTableIsFilteredAndSortedForTheReport()
        {
            string folder = SettingsTestProject.Open();
            var handler = new RevisionsHandler(Path.Combine(folder, "ACPlantTools"), null, folder, null, null);
            try
            {
                // No LoadRevisionsDatabase call comes first; the test expects the batch to succeed
                // without one.
                var units = new List<RevisionCreationUnit> { Unit("1", "{D1}", "P-101"), Unit("2", "{D1}", "P-101"), Unit("3", "{D2}", "P-102") };
                Assert.True(handler.AddRevisionUnitsBatch("Pumps", units, out _));

                // The filter text is applied to its column, and a descending sort orders by
                // number. A column the table lacks is ignored rather than failing the call.
                DataTable table = handler.GetRevisionsTable(new List<ColumnInfo>
                {
                    new ColumnInfo { ColumnName = "PnPDrawingGuid", Filter = "= '{D1}'" },
                    new ColumnInfo { ColumnName = "VersionNumber", SortOrder = SortOrderType.Descending },
                    new ColumnInfo { ColumnName = "NotAColumn", Filter = "= 'x'", SortOrder = SortOrderType.Ascending },
                });

                Assert.Equal(new[] { "2", "1" }, table.Rows.Cast<DataRow>().Select(r => r["VersionNumber"]));
                // One guid per drawing with records, whatever their number: "{D1}" appears once
                // despite two records.
                Assert.Equal(new List<string> { "{D1}", "{D2}" }, handler.GetReportEntityGuids("Pumps").OrderBy(g => g).ToList());
            }
            finally
            {
                handler.Dispose();
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void ARevisionRecordIsEditedThroughItsGuid()
        {
            string folder = SettingsTestProject.Open();
            var handler = new RevisionsHandler(Path.Combine(folder, "ACPlantTools"), null, folder, null, null);
            try
            {
                RevisionCreationUnit first = Unit("1", "{D1}", "P-101");
                Assert.True(handler.AddRevisionUnitsBatch("Pumps", new List<RevisionCreationUnit> { first, Unit("2", "{D2}", "P-102") }, out _));
                // Only the records of the listed drawing are returned, here the single one on
                // "{D1}".
                DataTable records = handler.GetReportRevisionData("Pumps", new List<string> { "{D1}" });
                DataRow row = records.Rows.Cast<DataRow>().Single();

                row["ChangeDescription"] = "checked";
                // The edited row is written back to its record, matched through the record's guid.
                Assert.True(handler.UpdateReportRevisionData(row));

                Dictionary<string, object> fields = handler.GetRevisionsByGuid("Pumps", "{D1}").Single().FieldValues;
                Assert.Equal("checked", fields["ChangeDescription"]);
                // The Guid field of the record equals the unit's RecordGuid.
                Assert.Equal(first.RecordGuid, fields["Guid"]);
                // The record on the other drawing keeps its value.
                Assert.Equal("rev 2", handler.GetRevisionsByGuid("Pumps", "{D2}").Single().FieldValues["ChangeDescription"]);
                // A null row is refused with false.
                Assert.False(handler.UpdateReportRevisionData(null));
            }
            finally
            {
                handler.Dispose();
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void DatesStoredInALocalFormatAreConvertedToUtc()
        {
            string folder = SettingsTestProject.Open();
            string db = Path.Combine(folder, "ACPlantTools", "ACProject.db");
            var handler = new RevisionsHandler(Path.Combine(folder, "ACPlantTools"), null, folder, null, null);
            try
            {
                Assert.True(handler.AddRevisionUnitsBatch("Pumps", new List<RevisionCreationUnit> { Unit("1", "{D1}", "P-101") }, out _));
                // Dates the handler writes itself need no conversion.
                Assert.False(handler.NeedsDateTimeConversion());
                // The handler's connection is closed before the file is opened separately and
                // altered directly.
                handler.CloseConnection();
                var sqlite = new SqliteHelper(db);
                sqlite.AddColumnToTable(sqlite.GetTableFromDatabase("ReportRevisions"), new DataColumn("Approved", typeof(string)));
                // Every DateTime value is overwritten with a local-format string, and a value is
                // put into a column the configuration doesn't know.
                sqlite.ExecuteSql("UPDATE [ReportRevisions] SET [DateTime] = '12/31/2023 23:00:00', [Approved] = 'J. Berg'");
                sqlite.CloseConnection();

                Assert.True(handler.NeedsDateTimeConversion());
                handler.ConvertDateTimesToUtc();

                Assert.False(handler.NeedsDateTimeConversion());
                // The expected value is the string parsed with the invariant culture, converted to
                // UTC and written in round-trip ("o") format.
                string expected = DateTime.Parse("12/31/2023 23:00:00", CultureInfo.InvariantCulture).ToUniversalTime().ToString("o");
                Assert.Equal(expected, handler.GetRevisionsTable().Rows[0]["DateTime"]);
                Assert.Single(handler.GetRevisionsByGuid("Pumps", "{D1}"));
                // A column outside the configuration keeps its data through the conversion.
                DataRow row = handler.GetRevisionsTable().Rows.Cast<DataRow>().Single();
                Assert.Equal("J. Berg", row["Approved"]);
            }
            finally
            {
                handler.Dispose();
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void PrintSettingsAreKeptInTheProjectZip()
        {
            string folder = SettingsTestProject.Open();
            string settingsFolder = Path.Combine(folder, "ACPlantTools", "PlantReporter");
            var handler = new RevisionsHandler(Path.Combine(folder, "ACPlantTools"), settingsFolder, folder, null, null);
            try
            {
                // A new handler starts with colours on.
                Assert.True(handler.PrePrintSettings.UseColors);
                handler.PrePrintSettings = new PrePrintSettings { UseColors = false, ValuesShowMode = ValuesShowModes.ShowOnlyNew };
                handler.SavePrePrintSettings();
                handler.Dispose();
                // The saved settings don't appear as a loose RevisionSettings.xml in the settings
                // folder.
                Assert.False(File.Exists(Path.Combine(settingsFolder, "RevisionSettings.xml")));

                // After reopening the project, a new handler reads the saved settings back.
                SettingsTestProject.Reopen(folder);
                handler = new RevisionsHandler(Path.Combine(folder, "ACPlantTools"), settingsFolder, folder, null, null);

                Assert.False(handler.PrePrintSettings.UseColors);
                Assert.Equal(ValuesShowModes.ShowOnlyNew, handler.PrePrintSettings.ValuesShowMode);
            }
            finally
            {
                handler.Dispose();
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void AColumnNoLongerConfiguredAndEmptyIsDroppedOnLoad()
        {
            string folder = SettingsTestProject.Open();
            string db = Path.Combine(folder, "ACPlantTools", "ACProject.db");
            var handler = new RevisionsHandler(Path.Combine(folder, "ACPlantTools"), null, folder, null, null);
            try
            {
                handler.LoadRevisionsDatabase();
                Assert.True(handler.AddRevisionUnitsBatch("Pumps", new List<RevisionCreationUnit> { Unit("1", "{D1}", "P-101") }, out _));
                handler.CloseConnection();
                var sqlite = new SqliteHelper(db);
                // Two columns outside the configuration are added and left empty; one name
                // contains a space.
                sqlite.AddColumnToTable(sqlite.GetTableFromDatabase("ReportRevisions"), new DataColumn("Obsolete", typeof(string)));
                sqlite.AddColumnToTable(sqlite.GetTableFromDatabase("ReportRevisions"), new DataColumn("Checked By", typeof(string)));
                sqlite.CloseConnection();

                // Loading again drops both columns, because they are empty and not configured. The
                // existing record is kept.
                handler.LoadRevisionsDatabase();

                DataTable table = handler.GetRevisionsTable();
                Assert.False(table.Columns.Contains("Obsolete"));
                Assert.False(table.Columns.Contains("Checked By"));
                Assert.Single(table.Rows);
                // After the load the table holds exactly the configured revision columns.
                Assert.Equal(handler.GetRevisionTableColumnNames().OrderBy(n => n), table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).OrderBy(n => n));
            }
            finally
            {
                handler.Dispose();
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void AFailingBatchNamesItsUnitAndStoresNothing()
        {
            string folder = SettingsTestProject.Open();
            var handler = new RevisionsHandler(Path.Combine(folder, "ACPlantTools"), null, folder, null, null);
            try
            {
                handler.LoadRevisionsDatabase();
                RevisionCreationUnit good = Unit("1", "{D1}", "P-101");
                RevisionCreationUnit bad = Unit("2", "{D2}", "P-102");
                // A column name ending in "]" makes storing this unit fail.
                bad.QueryTable.Columns["Flow"].ColumnName = "Flow]";

                Assert.False(handler.AddRevisionUnitsBatch("Pumps", new List<RevisionCreationUnit> { good, bad }, out string failed));
                // The failure reports the failing unit's Name.
                Assert.Equal("Pumps 2", failed);
                // A blank report name also fails the batch.
                Assert.False(handler.AddRevisionUnitsBatch(" ", new List<RevisionCreationUnit> { good }, out failed));

                // Nothing is stored, not even the good unit that came before the failing one in
                // the same batch.
                Assert.Empty(handler.GetReportNamesWithRevisions());
                Assert.Empty(handler.GetRevisionsTable().Rows);
            }
            finally
            {
                handler.Dispose();
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void AProjectOnSqlServerGetsADataLinkAndAFailedConnectionIsReported()
        {
            string folder = SettingsTestProject.Open();
            string db = Path.Combine(folder, "ACPlantTools", "ACProject.db");
            // The P&ID database file is replaced by a SQL Server data link. It points to port 1
            // with a two-second timeout, so the connection fails quickly.
            File.WriteAllText(Path.Combine(folder, "ProcessPower.dcf"),
                "<DatabaseLink xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                "<Parameter><Name>DatabaseEngine</Name><Value xsi:type=\"xsd:string\">SqlServer</Value></Parameter>" +
                "<Parameter><Name>Data Source</Name><Value xsi:type=\"xsd:string\">localhost,1</Value></Parameter>" +
                "<Parameter><Name>Initial Catalog</Name><Value xsi:type=\"xsd:string\">Demo_PnId</Value></Parameter>" +
                "<Parameter><Name>Connect Timeout</Name><Value xsi:type=\"xsd:string\">2</Value></Parameter>" +
                "</DatabaseLink>");
            try
            {
                // Building the handler for a SQL Server project tries to connect and throws the
                // SqlException from the failed connection.
                Assert.ThrowsAny<SqlException>(() => new RevisionsHandler(Path.Combine(folder, "ACPlantTools"), null, folder, "bob", "secret"));

                // ACProject.db is written as a data link on the same server, with the catalog
                // Demo_ACProject beside the part's Demo_PnId.
                Assert.Equal("Demo_ACProject", DataLink.FromXmlFile(db).GetParameter("Initial Catalog"));
                Assert.Equal("localhost,1", DataLink.FromXmlFile(db).GetParameter("Data Source"));
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void AFileThatIsNeitherADataLinkNorSqliteIsKept()
        {
            string folder = SettingsTestProject.Open();
            string db = Path.Combine(folder, "ACPlantTools", "ACProject.db");
            Directory.CreateDirectory(Path.GetDirectoryName(db));
            // A plain text file sits where the database file belongs.
            File.WriteAllText(db, "not a database");
            try
            {
                // The handler refuses a file it cannot read as either format.
                Assert.Throws<InvalidDataException>(() => new RevisionsHandler(Path.Combine(folder, "ACPlantTools"), null, folder, null, null));
                // The unreadable file is left exactly as it was.
                Assert.Equal("not a database", File.ReadAllText(db));
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }
    }
}
