/*
 * Covers the external data readers and writers. DataHandlerSQLite connects, lists tables, reads
 * rows, and queues updates and inserts that Commit writes. CsvDataSource reads a line with a stray
 * trailing separator, and ExcelXlsxUtility output is read back with both the Open XML SDK and
 * ExcelDataSource. Each test builds its input in a fresh temporary folder, and most results are
 * checked through a second handler or reader on the same file, so only what reached disk counts. A
 * Commit that fails on one query is expected to show an error dialog and leave the file as it was.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using FenroNor.PlantProjectConfig.DataHandler;
using FenroNor.PlantProjectConfig.Utilities;
using Xunit;

namespace FenroNor.Tests.Part019
{
    public class ExternalDataTests
    {
        [Fact]
        public void TheSQLiteHandlerReadsAndWritesAnExternalTable()
        {
            string file = Path.Combine(TestPaths.NewTempDir("sqlite_"), "Bolts.db");
            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                // The table is made with plain ADO.NET so the handler reads data it did not write
                // itself; the using block closes this connection before the handler opens the
                // file.
                new SQLiteCommand("CREATE TABLE Bolts (Guid TEXT, Size TEXT, Length REAL); INSERT INTO Bolts VALUES ('{A}', 'M12', 60);", connection).ExecuteNonQuery();
            }

            var handler = new DataHandlerSQLite(file);
            Assert.True(handler.TryConnect());
            Assert.Contains("Bolts", handler.GetTableNames());
            DataTable bolts = handler.GetValues("Bolts");
            Assert.Equal("M12", bolts.Rows[0]["Size"]);

            // changed is an existing row edited in place, while added comes from NewRow and is
            // never added to the table; the handler is given each row on its own.
            DataRow changed = bolts.Rows[0];
            changed["Size"] = "M16";
            DataRow added = bolts.NewRow();
            added["Guid"] = "{B}";
            added["Size"] = "M20";
            added["Length"] = 80.0;
            Assert.True(handler.UpdateData("Bolts", changed));
            Assert.True(handler.InsertData("Bolts", added));
            // The writes are expected to be queued by UpdateData and InsertData and stored by
            // Commit.
            Assert.True(handler.Commit());

            DataTable reread = new DataHandlerSQLite(file).GetValues("Bolts");
            // Sizes are sorted because the order of rows read back is not part of the check. M16
            // from the update and M20 from the insert must both be present, and M12 gone.
            Assert.Equal(new[] { "M16", "M20" }, reread.Rows.Cast<DataRow>().Select(r => (string)r["Size"]).OrderBy(s => s));
        }

        [Fact]
        public void TheSQLiteHandlerDoesNotConnectToAFileThatCannotBeOpened()
        {
            // The Missing folder is never created, so the file cannot be opened, and TryConnect is
            // expected to return false instead of throwing.
            string file = Path.Combine(TestPaths.NewTempDir("sqlite_"), "Missing", "Bolts.db");

            Assert.False(new DataHandlerSQLite(file).TryConnect());
        }

        [Fact]
        public void ACsvLineWithATrailingSeparatorIsReadWithTheOtherLines()
        {
            string file = Path.Combine(TestPaths.NewTempDir("csv_"), "Pumps.csv");
            // The P-1 line ends with an extra ';', giving it one more field than the header; that
            // row must still be kept, with Text read as Feed pump.
            File.WriteAllText(file, "Tag;Text\nP-1;Feed pump;\nP-2;Spare pump\n");

            // The true argument goes with reading the first line as column names, which the lookup
            // by Text relies on.
            DataTable read = new CsvDataSource(file, ";").GetSheetData(true);

            Assert.Equal(new[] { "Feed pump", "Spare pump" }, read.Rows.Cast<DataRow>().Select(r => (string)r["Text"]));
        }

        [Fact]
        public void TheXlsxWriterProducesAWorkbookThatReadsBackWithTheSameCells()
        {
            string file = Path.Combine(TestPaths.NewTempDir("xlsx_"), "Export.xlsx");
            var table = new DataTable("Bolts");
            table.Columns.Add("Size", typeof(string));
            table.Columns.Add("Length", typeof(double));
            table.Rows.Add("M12", 60.5);
            table.Rows.Add("M16", 80.0);

            new ExcelXlsxUtility(file).SaveDataTablesToExcel(new List<DataTable> { table }, file, new ExportDataSetDefinitions());

            using (SpreadsheetDocument document = SpreadsheetDocument.Open(file, false))
            {
                Sheet sheet = document.WorkbookPart.Workbook.Sheets.Elements<Sheet>().Single();
                Assert.Equal("Bolts", sheet.Name.Value);
                var worksheet = ((WorksheetPart)document.WorkbookPart.GetPartById(sheet.Id)).Worksheet;
                // Text cells may be written inline, so their text comes from InlineString and
                // numbers from CellValue; a missing DataType counts as a plain value.
                string[][] cells = worksheet.Descendants<Row>()
                    .Select(r => r.Elements<Cell>().Select(c => c.DataType?.Value == CellValues.InlineString ? c.InlineString.InnerText : c.CellValue.Text).ToArray())
                    .ToArray();
                Assert.Equal(new[] { "Size", "Length" }, cells[0]);
                Assert.Equal(new[] { "M12", "60.5" }, cells[1]);
                // 80.0 is expected to be written as 80, while 60.5 keeps its fraction.
                Assert.Equal(new[] { "M16", "80" }, cells[2]);
            }

            var source = new ExcelDataSource(file);
            DataTable read = source.GetSheetData("Bolts", true);
            Assert.Equal("M16", read.Rows[1]["Size"]);
            // NameVsAANotation maps a header name to its column letter; Size is the first column,
            // so A.
            Assert.Equal("A", source.NameVsAANotation["Size"]);
        }

        [Fact]
        public void ACommitThatFailsOnAStoredQueryIsReportedAndSavesNothing()
        {
            string file = Path.Combine(TestPaths.NewTempDir("sqlite_"), "Bolts.db");
            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                // The UNIQUE constraint on Guid makes the later insert of {A} fail inside Commit,
                // after the update of that same row has been queued.
                new SQLiteCommand("CREATE TABLE Bolts (Guid TEXT UNIQUE, Size TEXT); INSERT INTO Bolts VALUES ('{A}', 'M12');", connection).ExecuteNonQuery();
            }

            var handler = new DataHandlerSQLite(file);
            DataTable bolts = handler.GetValues("Bolts");
            DataRow changed = bolts.Rows[0];
            changed["Size"] = "M16";
            DataRow sameGuid = bolts.NewRow();
            sameGuid["Guid"] = "{A}";
            sameGuid["Size"] = "M20";
            Assert.True(handler.UpdateData("Bolts", changed));
            // Both calls still return true; the duplicate only surfaces when Commit runs the
            // queries.
            Assert.True(handler.InsertData("Bolts", sameGuid));

            // the user is told, by the error dialog, that the changes were not saved
            string shown = null;
            bool committed;
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // Commit blocks while its modal error dialog is open, so this timer reads the
                // dialog's Content text and presses OK. It stops itself first so it cannot act
                // twice.
                timer.Tick += (s, e) =>
                {
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<FenroNor.PlantToolsCommon.GenericDialogForm>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    timer.Stop();
                    shown = dialog.Controls.Find("Content", true).Single().Text;
                    dialog.DialogButtons.Single(b => b.DialogResult == System.Windows.Forms.DialogResult.OK).PerformClick();
                };
                timer.Start();
                committed = handler.Commit();
            }

            Assert.False(committed);
            Assert.Contains("UNIQUE", shown);
            // M12 remaining shows that the update queued before the failing insert was not kept
            // either.
            Assert.Equal("M12", new DataHandlerSQLite(file).GetValues("Bolts").Rows.Cast<DataRow>().Single()["Size"]);
        }

        [Fact]
        public void AnAutoIncrementColumnOfANewTableNumbersItsRows()
        {
            string file = Path.Combine(TestPaths.NewTempDir("sqlite_"), "Bolts.db");
            // An empty file opens as an empty SQLite database, so Bolts does not exist until
            // UpdateClass creates it from the column layout.
            File.WriteAllBytes(file, new byte[0]);
            var columns = new DataTable("Bolts");
            columns.Columns.Add("Id", typeof(long)).AutoIncrement = true;
            columns.Columns.Add("Size", typeof(string));

            var handler = new DataHandlerSQLite(file);
            handler.UpdateClass("Bolts", columns);
            foreach (string size in new[] { "M12", "M16" })
            {
                // Each row comes from the table GetStructure returns and leaves Id unset; the
                // expected Ids 1 and 2 show that the column numbers rows on insert.
                DataRow row = handler.GetStructure("Bolts").NewRow();
                row["Size"] = size;
                Assert.True(handler.InsertData("Bolts", row));
            }
            Assert.True(handler.Commit());

            DataTable bolts = new DataHandlerSQLite(file).GetValues("Bolts");
            Assert.Equal(new object[] { 1L, 2L }, bolts.Rows.Cast<DataRow>().Select(r => r["Id"]).ToArray());
        }
    }
}
