/*
 * Exercises the migration tool's local steps on a temporary project folder that the constructor
 * builds. The folder holds Project.xml and an ACPlantTools folder. In it, ACPProcessPower.dcf is a
 * SQLite database with one table, a unique index, two rows and a view, and ACPChangeLog.dcf is
 * plain XML text. xUnit creates a new instance for each test, so every test gets a fresh folder,
 * which Dispose deletes. The tests cover listing the SQLite databases, reading tables and views, a
 * table round trip through SqliteHelper, and statements built on an MsSqlHelper made without its
 * constructor. They also read, change and rewrite a database link file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using FenroNor.MigrationTool;
using FenroNor.PlantReporter.Revisions;
using MigrationTool;
using Xunit;

namespace FenroNor.Tests.Part023
{
    /// <summary>
    /// The MigrationTool's steps before the SQL Server connection, on a project folder laid out
    /// here: its SQLite databases (ACPlantTools\…) and its SQL Server database link (ProcessPower.dcf).
    /// The project-relative names use backslashes, so these run with MONO_IOMAP=all (as build.sh sets).
    /// </summary>
    public class MigrationToolTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so separate runs never share a
        /// folder.
        /// </summary>
        private readonly string _project = Path.Combine(Path.GetTempPath(), "mtproj_" + Guid.NewGuid().ToString("N"));

        public MigrationToolTests()
        {
            Directory.CreateDirectory(Path.Combine(_project, "ACPlantTools"));
            File.WriteAllText(Path.Combine(_project, "Project.xml"), "<PlantProject><Name>Demo</Name></PlantProject>");
            // The unique index on Tag is what the processor test later expects in the table's
            // unique-column list. The view's WHERE clause is checked by substring.
            Sql(Path.Combine(_project, "ACPlantTools", "ACPProcessPower.dcf"),
                "CREATE TABLE PnPSys_PnPBase_PnPID (PnPID INTEGER PRIMARY KEY, Tag TEXT, Size REAL);" +
                "CREATE UNIQUE INDEX ix_tag ON PnPSys_PnPBase_PnPID (Tag);" +
                "INSERT INTO PnPSys_PnPBase_PnPID (Tag, Size) VALUES ('P-101', 2.5), ('P-102', 4.0);" +
                "CREATE VIEW BigPumps AS SELECT Tag FROM PnPSys_PnPBase_PnPID WHERE Size > 3;");
            // Already migrated: the change log is a SQL Server link, not a SQLite file.
            File.WriteAllText(Path.Combine(_project, "ACPlantTools", "ACPChangeLog.dcf"), "<DatabaseLink />");
        }

        /// <summary>
        /// Deletes the folder and everything in it after each test.
        /// </summary>
        public void Dispose() => Directory.Delete(_project, true);

        /// <summary>
        /// Opens the SQLite file, creating it if it is absent, and runs the whole
        /// semicolon-separated batch in one command. The using blocks close the connection before
        /// the test continues.
        /// </summary>
        private static void Sql(string path, string sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + path))
            {
                connection.Open();
                using (var command = new SQLiteCommand(sql, connection)) command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void SettingsLoaderListsTheProjectsSqliteDatabases()
        {
            // The loader takes the Project.xml path, and its keys are paths relative to the
            // project folder.
            var databases = new SettingsLoader(Path.Combine(_project, "Project.xml")).GetSqliteDatabases();

            // Only the process power file is listed. The change log file is left out because it is
            // not SQLite, which the last assertion checks directly.
            Assert.Equal(new[] { @"ACPlantTools\ACPProcessPower.dcf" }, databases.Keys.ToArray());
            Assert.Contains("PlantSpecDriven", databases[@"ACPlantTools\ACPProcessPower.dcf"]);
            Assert.False(SettingsLoader.IsSQLiteFile(Path.Combine(_project, "ACPlantTools", "ACPChangeLog.dcf")));
        }

        [Fact]
        public void ProcessorReadsTablesWithTheirUniqueColumnsAndTheViews()
        {
            var processor = new DBProcessor(Path.Combine(_project, "ACPlantTools", "ACPProcessPower.dcf"), "", "");
            List<DataTable> data = processor.GetSqliteData();

            // Each returned DataTable carries an isTable flag in ExtendedProperties. Single
            // asserts there is exactly one real table and exactly one views table.
            DataTable pumps = data.Single(t => (bool)t.ExtendedProperties["isTable"]);
            Assert.Equal("PnPSys_PnPBase_PnPID", pumps.TableName);
            Assert.Equal(new object[] { "P-101", "P-102" }, pumps.Rows.Cast<DataRow>().Select(r => r["Tag"]).ToArray());
            // Tag comes from ix_tag. The INTEGER PRIMARY KEY column PnPID is not in the list.
            Assert.Equal(new List<string> { "Tag" }, pumps.ExtendedProperties["unique"]);

            DataTable views = data.Single(t => !(bool)t.ExtendedProperties["isTable"]);
            // The views table has one row per view, with the name in TABLE_NAME and the SQL in
            // VIEW_DEFINITION.
            DataRow view = views.Rows.Cast<DataRow>().Single();
            Assert.Equal("BigPumps", view["TABLE_NAME"]);
            Assert.Contains("Size > 3", view["VIEW_DEFINITION"].ToString());
        }

        [Fact]
        public void SqliteHelperWritesARevisionsTableAndReadsItBack()
        {
            // An int, a string and a DateTime column, so the round trip shows whether column types
            // come back as written.
            var revisions = new DataTable("PR_Revisions");
            revisions.Columns.Add("Revision", typeof(int));
            revisions.Columns.Add("Description", typeof(string));
            revisions.Columns.Add("Created", typeof(DateTime));
            revisions.Rows.Add(1, "Issued for review", new DateTime(2026, 3, 1));
            revisions.Rows.Add(2, "Issued for construction", new DateTime(2026, 4, 15));

            var helper = new SqliteHelper(Path.Combine(_project, "revisions.db"));
            // Builds the CREATE and INSERT commands for the table and runs them together in one
            // transaction.
            helper.ExecuteNonQueryTransaction(helper.CreateAndInsertTableCommands(revisions, null, false, false, false));
            DataTable back = helper.GetTableFromDatabase("PR_Revisions");

            // SQLite has no date column type, so this checks that the helper maps the column back
            // to DateTime.
            Assert.Equal(typeof(DateTime), back.Columns["Created"].DataType);
            Assert.Equal(new object[] { "Issued for review", "Issued for construction" }, back.Rows.Cast<DataRow>().Select(r => r["Description"]).ToArray());
            Assert.Equal(new DateTime(2026, 4, 15), back.Rows[1]["Created"]);
            // A table that does not exist yields null rather than an exception.
            Assert.Null(helper.GetTableFromDatabase("PR_Missing"));
            // Asking for the same table's commands a second time throws, and the message names the
            // table.
            var ex = Assert.Throws<Exception>(() => helper.CreateAndInsertTableCommands(revisions, null, false, false, false));
            Assert.Equal("Table PR_Revisions already exists in the database.", ex.Message);
            // Closes the connection before Dispose deletes the folder holding revisions.db.
            helper.CloseConnection();
        }

        [Fact]
        public void MsSqlHelperBuildsTheStatementsItSendsToTheServer()
        {
            // The helper opens its server connection in its constructor; no SQL Server runs here,
            // so the statements are built on an instance made without it.
            var helper = (MsSqlHelper)FormatterServices.GetUninitializedObject(typeof(MsSqlHelper));
            // Models a key column that is auto-increment, non-null and the primary key, plus a Tag
            // column limited to 100 characters.
            var table = new DataTable("PnPSys_PnPBase_PnPID");
            DataColumn id = table.Columns.Add("PnPID", typeof(long));
            id.AutoIncrement = true;
            id.AllowDBNull = false;
            table.Columns.Add("Tag", typeof(string)).MaxLength = 100;
            table.PrimaryKey = new[] { id };
            table.Rows.Add(7L, "P-101");

            // The array is kept so the fifth argument can be read after Invoke, because reflection
            // copies by-ref and out values back into the argument array.
            object[] args = { table, 100L, true, false, null };
            string create = (string)typeof(MsSqlHelper).GetMethod("GetSqlCreateStatement", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(helper, args);
            Assert.StartsWith("CREATE TABLE [PnPSys_PnPBase_PnPID] (", create);
            // The seed 100 passed in args becomes IDENTITY (100,1): numbering starts at 100 and
            // steps by 1.
            Assert.Contains("IDENTITY (100,1)", create);
            // MaxLength 100 becomes varchar(100).
            Assert.Contains("[Tag] varchar(100)", create);
            Assert.Contains("CLUSTERED", create);
            // For this table the method sets its fifth argument to true.
            Assert.True((bool)args[4]);

            // Single asserts one command for the one row. Its parameters @p0 and @p1 take the
            // row's values in column order.
            var insert = helper.InsertTableCommands(table, "INSERT INTO [PnPSys_PnPBase_PnPID] ([PnPID], [Tag]) VALUES (@p0, @p1);", new List<string> { "@p0", "@p1" }).Single();
            Assert.Equal(new object[] { 7L, "P-101" }, insert.Parameters.Cast<System.Data.Common.DbParameter>().Select(p => p.Value).ToArray());
        }

        [Fact]
        public void DatabaseLinkIsReadChangedAndWrittenBack()
        {
            // The project-level link file: four parameters, each with a Name and a string-typed
            // Value.
            string dcf = Path.Combine(_project, "ProcessPower.dcf");
            File.WriteAllText(dcf,
                "<?xml version=\"1.0\"?><DatabaseLink xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                "<Parameter><Name>DatabaseEngine</Name><Value xsi:type=\"xsd:string\">SQLServer</Value></Parameter>" +
                "<Parameter><Name>Data Source</Name><Value xsi:type=\"xsd:string\">localhost</Value></Parameter>" +
                "<Parameter><Name>Initial Catalog</Name><Value xsi:type=\"xsd:string\">DemoPnId</Value></Parameter>" +
                "<Parameter><Name>GrantPublicRole</Name><Value xsi:type=\"xsd:string\">False</Value></Parameter></DatabaseLink>");

            // The migration writes each database's link as a copy of the project's, its catalog
            // named after the database.
            string copy = Path.Combine(_project, "ACPlantTools", "ACPChangeLog.sql");
            // The copy keeps Data Source localhost, and its catalog becomes DemoACPChangeLog, the
            // name Demo followed by the file's base name ACPChangeLog.
            DBProcessor.CreateDbFileCopyAsSQLConnection(_project, copy);
            DataLink link = DataLink.FromXmlFile(copy);
            Assert.Equal("DemoACPChangeLog", link.GetParameter("Initial Catalog").ToString());
            Assert.Equal("localhost", link.GetParameter("Data Source").ToString());

            // Integrated Security is not in the file, so SetParameter adds it. It then survives a
            // write and a re-read.
            link.SetParameter("Integrated Security", "False");
            link.ToXmlFile(copy);
            DataLink back = DataLink.FromXmlFile(copy);
            Assert.Equal("False", back.GetParameter("Integrated Security").ToString());

            var helper = (MsSqlHelper)FormatterServices.GetUninitializedObject(typeof(MsSqlHelper));
            // The output is name=value pairs, each ending in a semicolon, in the order shown.
            // DatabaseEngine and GrantPublicRole do not appear in it.
            Assert.Equal("Data Source=localhost;Initial Catalog=DemoACPChangeLog;Integrated Security=False;", helper.ToConnectionString(back));
            // Calling GetParameter with a name the link does not contain throws
            // NullReferenceException.
            Assert.Throws<NullReferenceException>(() => back.GetParameter("User ID"));
        }
    }
}
