/*
 * Tests SqliteHelper against a new SQLite file in a fresh temp folder for each test. Each test
 * creates a helper, writes tables with CreateAndInsertTable and reads them back with
 * GetTableFromDatabase. CloseConnection runs in a finally block, so it is called even when an
 * assertion fails. The shared Snapshot table has two rows of string, int, bool and double values.
 * With it the tests check that types survive a round trip, that a revision append adds new
 * columns, that a dropped column leaves the other data and constraints in place, and that a
 * failing batch leaves the stored rows as they were.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using FenroNor.PlantReporterCommon.Revisions;
using Xunit;

namespace FenroNor.Tests.Part041
{
    /// <summary>The revisions store on a SQLite file that each test lays out.</summary>
    public class SqliteHelperTests
    {
        /// <summary>
        /// Builds a two-row table with one string, int, bool and double column each, so a round
        /// trip can be checked value by value and type by type. The given name is also the SQLite
        /// table name the helper writes.
        /// </summary>
        private static DataTable Snapshot(string name)
        {
            var dt = new DataTable(name);
            dt.Columns.Add("Tag", typeof(string));
            dt.Columns.Add("Count", typeof(int));
            dt.Columns.Add("Checked", typeof(bool));
            dt.Columns.Add("Flow", typeof(double));
            dt.Rows.Add("P-101", 3, true, 12.5);
            dt.Rows.Add("P-102", 1, false, 3.0);
            return dt;
        }

        [Fact]
        public void ATableIsWrittenAndReadBackWithItsTypes()
        {
            string path = Path.Combine(TestPaths.NewTempDir(), "ACProject.db");
            var helper = new SqliteHelper(path);
            try
            {
                helper.CreateAndInsertTable(Snapshot("RCFData_Pumps"), false);

                DataTable read = helper.GetTableFromDatabase("RCFData_Pumps");
                // The int and bool columns must come back with those .NET types, not just with
                // equal-looking values.
                Assert.Equal(typeof(int), read.Columns["Count"].DataType);
                Assert.Equal(typeof(bool), read.Columns["Checked"].DataType);
                Assert.Equal(new object[] { "P-101", 3, true, 12.5 }, read.Rows[0].ItemArray);
                Assert.Equal(new object[] { "P-102", 1, false, 3.0 }, read.Rows[1].ItemArray);
                // A table name that is not in the file yields null rather than an exception.
                Assert.Null(helper.GetTableFromDatabase("Missing"));
            }
            finally
            {
                helper.CloseConnection();
            }
        }

        [Fact]
        public void ARevisionIsAppendedWithItsNewColumnsInOneTransaction()
        {
            string path = Path.Combine(TestPaths.NewTempDir(), "ACProject.db");
            var helper = new SqliteHelper(path);
            try
            {
                helper.CreateAndInsertTable(Snapshot("RCFData_Pumps"), false);
                // The revision has the stored table's name and its Tag column, plus a Size column
                // the stored table does not have yet.
                var next = new DataTable("RCFData_Pumps");
                next.Columns.Add("Tag", typeof(string));
                next.Columns.Add("Size", typeof(string));
                next.Rows.Add("P-103", "DN50");
                var record = new DataTable("Records");
                record.Columns.Add("Name", typeof(string));
                // Records is created while still empty, so its row reaches the file only through
                // the insert command passed to the transaction below.
                helper.CreateAndInsertTable(record, false);
                // The parameter names match the @p0 placeholder in the insert SQL, one name per
                // column of the record table.
                var parameters = new List<string> { "@p0" };
                record.Rows.Add("Pumps");

                // The record's insert commands and the appending of the revision's rows are handed
                // over together, so they run as one transaction.
                helper.AppendRevisionTransaction(helper.InsertTableCommands(record, "INSERT INTO [Records] ([Name]) VALUES (@p0);", parameters), new[] { next });

                DataTable read = helper.GetTableFromDatabase("RCFData_Pumps");
                // Two snapshot rows plus the one appended revision row give 3.
                Assert.Equal(3, read.Rows.Count);
                Assert.Equal("DN50", read.Rows[2]["Size"]);
                // Rows stored before the revision have no Size value, so they read back DBNull in
                // the new column.
                Assert.Equal(DBNull.Value, read.Rows[0]["Size"]);
                Assert.Single(helper.GetTableFromDatabase("Records").Rows);
            }
            finally
            {
                helper.CloseConnection();
            }
        }

        [Fact]
        public void AColumnIsDroppedAndTheOtherDataKept()
        {
            string path = Path.Combine(TestPaths.NewTempDir(), "ACProject.db");
            var helper = new SqliteHelper(path);
            try
            {
                DataTable dt = Snapshot("ReportRevisions");
                // A length limit and NOT NULL on Tag let the test check that these constraints
                // survive the drop of another column.
                dt.Columns["Tag"].MaxLength = 40;
                dt.Columns["Tag"].AllowDBNull = false;
                helper.CreateAndInsertTable(dt, false);

                helper.DeleteColumnFromTable(dt, dt.Columns["Flow"]);
                // A column the table does not have is not wrapped in Assert.Throws, so the helper
                // must ignore it without throwing.
                helper.DeleteColumnFromTable(dt, new DataColumn("Unknown"));

                DataTable read = helper.GetTableFromDatabase("ReportRevisions");
                Assert.False(read.Columns.Contains("Flow"));
                Assert.Equal(new object[] { "P-101", 3, true }, read.Rows[0].ItemArray);
                // Exactly one name is expected, so dropping a column must leave no further table
                // or view in the file.
                Assert.Equal(new List<string> { "ReportRevisions" }, helper.GetTableOrViewNames(true));
                DataTable info = helper.GetTableInfo("ReportRevisions");
                Assert.Equal(1L, info.Rows[0]["notnull"]);
            }
            finally
            {
                helper.CloseConnection();
            }
        }

        [Fact]
        public void AFailingCommandRollsTheWholeBatchBack()
        {
            string path = Path.Combine(TestPaths.NewTempDir(), "ACProject.db");
            var helper = new SqliteHelper(path);
            try
            {
                DataTable dt = Snapshot("RCFData_Pumps");
                helper.CreateAndInsertTable(dt, false);

                // The table already exists, so creating it a second time must fail.
                Assert.ThrowsAny<Exception>(() => helper.CreateAndInsertTable(dt, false));
                var again = Snapshot("RCFData_Pumps");
                // A closing bracket in the column name is expected to break the statement built
                // for this table.
                again.Columns["Tag"].ColumnName = "Tag]";
                Assert.ThrowsAny<Exception>(() => helper.CreateAndInsertTable(again, true));

                // Still the 2 snapshot rows: neither failing call left any row behind.
                Assert.Equal(2, helper.GetTableFromDatabase("RCFData_Pumps").Rows.Count);
                // Assert.Throws matches the exact type, so a clash with an existing column name
                // must raise exactly System.Exception, not a subclass.
                Assert.Throws<Exception>(() => helper.AddColumnToTable(dt, new DataColumn("Tag", typeof(string))));
            }
            finally
            {
                helper.CloseConnection();
            }
        }
    }
}
