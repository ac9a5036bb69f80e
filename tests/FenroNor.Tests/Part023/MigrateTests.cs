/*
 * Runs the migration tool's main window through reflection against a TDS server listening on the
 * loopback address, then checks both what the server recorded and what became of the project's
 * SQLite files. Each test builds a temporary project with NewProject, whose link file points Data
 * Source at the server's port. Migrate then opens that project on a WinForms thread, answers the
 * sign-in and confirmation windows, and collects every other message. Within one test, both
 * migrations share the server's state and its log. Dispose restores the static loaded flag, clears
 * the SqlClient pools before stopping the server, and only then deletes the projects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using FenroNor.MigrationTool;
using FenroNor.PlantToolsCommon;
using FenroNor.Tests.Part017;
using MigrationTool;
using SqlServerStub;
using Xunit;

namespace FenroNor.Tests.Part023
{
    /// <summary>
    /// The MigrationTool's Migrate, run by its window (under Xvfb) on a project whose link names the
    /// SQL Server stand-in (stubs/SqlServer), started here on 127.0.0.1 at a free port. The
    /// project-relative names use backslashes, so these run with MONO_IOMAP=all (as build.sh sets).
    /// </summary>
    public class MigrateTests : IDisposable
    {
        /// <summary>
        /// The server state writes its log here: logins, and statements with their parameter
        /// values. The tests match substrings of this text.
        /// </summary>
        private readonly StringWriter _log = new StringWriter();
        private readonly TdsListener _server;
        private readonly List<string> _projects = new List<string>();

        public MigrateTests()
        {
            _server = new TdsListener(new ServerState(_log));
            // Port 0 lets the system pick a free port; NewProject reads the chosen one from
            // _server.Port.
            _server.Start(IPAddress.Loopback, 0);
        }

        // The tool's window marks the migration tool loaded for the whole process; put back what the test found.
        private readonly bool _migrationToolLoaded = FenroNor.PlantToolsAllModule.AllModuleSettings.IsMigrationToolEXELoaded;

        public void Dispose()
        {
            FenroNor.PlantToolsAllModule.AllModuleSettings.IsMigrationToolEXELoaded = _migrationToolLoaded;
            // Pools are cleared before Stop so that no pooled connection to this server is kept
            // for a later test.
            System.Data.SqlClient.SqlConnection.ClearAllPools();
            _server.Stop();
            // Deletes each project recursively; this runs after the server has stopped.
            _projects.ForEach(p => Directory.Delete(p, true));
        }

        /// <summary>A project with two SQLite databases and a link to the stand-in with SQL authentication.</summary>
        private string NewProject()
        {
            // The folder is recorded at once, so Dispose removes it even if a later step throws.
            string project = TestPaths.NewTempDir("mtmigrate_");
            _projects.Add(project);
            Directory.CreateDirectory(Path.Combine(project, "ACPlantTools"));
            File.WriteAllText(Path.Combine(project, "Project.xml"), "<PlantProject><Name>Demo</Name></PlantProject>");
            File.WriteAllText(Path.Combine(project, "ProcessPower.dcf"),
                "<?xml version=\"1.0\"?><DatabaseLink xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                "<Parameter><Name>DatabaseEngine</Name><Value xsi:type=\"xsd:string\">SQLServer</Value></Parameter>" +
                "<Parameter><Name>Data Source</Name><Value xsi:type=\"xsd:string\">127.0.0.1," + _server.Port + "</Value></Parameter>" +
                "<Parameter><Name>Initial Catalog</Name><Value xsi:type=\"xsd:string\">DemoPnId</Value></Parameter>" +
                "<Parameter><Name>Integrated Security</Name><Value xsi:type=\"xsd:string\">False</Value></Parameter></DatabaseLink>");
            // A SQLite database under a .dcf name. The unique index and the view let the tests
            // check that constraints and views reach the server. INTEGER PRIMARY KEY gives the two
            // rows PnPID 1 and 2.
            Sql(Path.Combine(project, "ACPlantTools", "ACPProcessPower.dcf"),
                "CREATE TABLE PnPSys_PnPBase_PnPID (PnPID INTEGER PRIMARY KEY, Tag TEXT, Size REAL);" +
                "CREATE UNIQUE INDEX ix_tag ON PnPSys_PnPBase_PnPID (Tag);" +
                "INSERT INTO PnPSys_PnPBase_PnPID (Tag, Size) VALUES ('P-101', 2.5), ('P-102', 4.0);" +
                "CREATE VIEW BigPumps AS SELECT Tag FROM PnPSys_PnPBase_PnPID WHERE Size > 3;");
            // A second SQLite file, so the migration has to make one server database per file.
            Sql(Path.Combine(project, "ACPlantTools", "ACPChangeLog.dcf"),
                "CREATE TABLE PnPChangeLog (Id INTEGER PRIMARY KEY, Note TEXT);" +
                "INSERT INTO PnPChangeLog (Note) VALUES ('pump added');");
            return project;
        }

        private static void Sql(string path, string sql)
        {
            // Opening a path that does not exist creates the file, so one helper both makes a
            // database and adds to an existing one.
            using (var connection = new SQLiteConnection("Data Source=" + path))
            {
                connection.Open();
                // The whole batch of statements runs through one command.
                using (var command = new SQLiteCommand(sql, connection)) command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Calls a private event handler with the form as sender and empty arguments. An exception
        /// thrown inside the handler reaches the caller wrapped in TargetInvocationException.
        /// </summary>
        private static object Invoke(MainForm form, string method) =>
            typeof(MainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });

        /// <summary>
        /// Static is included so the same helper reads static fields too; GetValue ignores the
        /// instance for those.
        /// </summary>
        private static T Field<T>(MainForm form, string name) =>
            (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(form);

        /// <summary>
        /// Opens the project in the tool's window as choosing it does (signing in as the user given,
        /// or cancelling the sign-in for null), then presses Migrate and confirms. Returns the SQL
        /// Server names the window showed and the messages that came up.
        /// </summary>
        private List<string> Migrate(string project, string user, List<string> messages)
        {
            var shown = new List<string>();
            // The first delegate drives the window. The second answers each window that comes up
            // while the first runs.
            WinFormsThread.Run(() =>
            {
                using (var form = new MainForm(new string[0]))
                {
                    // These are static, so an earlier Migrate in the same process would otherwise
                    // leave its credentials in place. Emptying them makes the sign-in come up
                    // again.
                    typeof(MainForm).GetField("_user", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
                    typeof(MainForm).GetField("_password", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
                    Field<Control>(form, "_projectFileLocationTextbox").Text = Path.Combine(project, "Project.xml");
                    // Validating the path loads the project the way choosing it does, including
                    // the sign-in and filling the SQL name list.
                    Invoke(form, "OnProjectPathTextBoxValidated");
                    // Read before Migrate is pressed. After a cancelled sign-in this list stays
                    // empty.
                    shown.AddRange(Field<BindingList<MainForm.SqlDbNameRow>>(form, "_sqlDbNames").Select(r => r.SqlName));
                    try
                    {
                        Invoke(form, "OnMigrateButtonClick");
                    }
                    catch (TargetInvocationException ex)
                    {
                        // The handler's exception is kept as a message, so a test can look for a
                        // message id such as #00354.
                        messages.Add(ex.InnerException.Message);
                    }
                    // After the migration the window lists the project again: no SQLite database is left.
                    if (user != null) Assert.Empty(Field<BindingList<MainForm.SqliteFileRow>>(form, "_sqliteFiles"));
                }
            }, top =>
            {
                // With a null user the sign-in form falls through to the last branch, where it is
                // recorded and closed, which cancels it.
                if (top is SignInForm signIn && user != null)
                {
                    signIn.Controls.Find("_userTextEdit", true).Single().Text = user;
                    signIn.Controls.Find("_passwordTextEdit", true).Single().Text = "secret";
                    signIn.Controls.Find("_okButton", true).OfType<Button>().Single().PerformClick();
                }
                else if (top is GenericDialogForm dialog && dialog.Controls.Find("DialogId", true).Single().Text == "#00355")
                {
                    // The #00355 dialog is the confirmation for Migrate, so OK is pressed on it.
                    dialog.DialogButtons.Single(b => b.DialogResult == DialogResult.OK).PerformClick();
                }
                else if (!(top is ProgressForm))
                {
                    // Progress windows are left alone. Anything else is recorded and closed, so an
                    // unexpected window makes Assert.Empty(messages) fail.
                    messages.Add(string.Join(" | ", WinFormsThread.Texts(top)));
                    top.Close();
                }
            });
            return shown;
        }

        private Database ServerDatabase(string name)
        {
            // Reads under the lock on State, so the lookup does not interleave with other code
            // holding that lock.
            lock (_server.State)
            {
                Database database;
                return _server.State.Databases.TryGetValue(name, out database) ? database : null;
            }
        }

        [Fact]
        public void MigrateCreatesADatabasePerSqliteFileAndReplacesTheFilesByTheirLinks()
        {
            string project = NewProject();
            var messages = new List<string>();
            List<string> shown = Migrate(project, "planner", messages);

            Assert.Empty(messages);
            // Each server name is the project name Demo followed by the file name without its
            // extension, e.g. Demo + ACPChangeLog.
            Assert.Equal(new[] { "DemoACPChangeLog", "DemoACPProcessPower" }, shown.OrderBy(n => n).ToArray());
            // master already exists before any migration, so three keys are expected.
            Assert.Equal(new[] { "DemoACPChangeLog", "DemoACPProcessPower", "master" }, _server.State.Databases.Keys.OrderBy(n => n).ToArray());
            Database power = ServerDatabase("DemoACPProcessPower");
            Table pumps = power.Tables["PnPSys_PnPBase_PnPID"];
            Assert.Equal(new object[] { "P-101", "P-102" }, pumps.Rows.Select(r => r["Tag"]).ToArray());
            // The ids are kept as SQLite gave them (1 and 2), not renumbered by the server.
            Assert.Equal(new object[] { 1L, 2L }, pumps.Rows.Select(r => r["PnPID"]).ToArray());
            Assert.Contains("UNIQUE([Tag])", pumps.Definition);
            Assert.Contains("Size > 3", power.Views["BigPumps"]);
            Assert.Equal("pump added", ServerDatabase("DemoACPChangeLog").Tables["PnPChangeLog"].Rows.Single()["Note"]);

            string log = _log.ToString();
            Assert.Contains("-- login 'planner'", log);
            Assert.Contains("CREATE TABLE [PnPSys_PnPBase_PnPID] (", log);
            // The second row's insert passes PnPID 2 as a parameter, which shows the ids are sent
            // explicitly.
            Assert.Contains("INSERT INTO [PnPSys_PnPBase_PnPID] ([PnPID], [Tag], [Size]) VALUES (@p0, @p1, @p2);  -- @p0 = 2, @p1 = N'P-102', @p2 = 4", log);
            Assert.Contains("CREATE VIEW [BigPumps] AS ", log);
            // The link names no GrantPublicRole: the new databases give the server's users no rights of their own.
            Assert.DoesNotContain("grant control to public", log);

            // Each SQLite file is now its link to its server database; its backup copy stays beside it.
            string tools = Path.Combine(project, "ACPlantTools");
            foreach (string name in new[] { "ACPProcessPower", "ACPChangeLog" })
            {
                string file = Path.Combine(tools, name + ".dcf");
                // The .dcf is now an XML link whose Initial Catalog names the server database. The
                // single name_*.dcf beside it is still SQLite.
                Assert.False(SettingsLoader.IsSQLiteFile(file));
                Assert.Equal("Demo" + name, DataLink.FromXmlFile(file).GetParameter("Initial Catalog").ToString());
                Assert.True(SettingsLoader.IsSQLiteFile(Directory.GetFiles(tools, name + "_*.dcf").Single()));
            }
            // No .sql file is left in the tools folder after the migration.
            Assert.Empty(Directory.GetFiles(tools, "*.sql"));

            // A fresh copy of the project, with the databases already on the server: they are dropped and made anew.
            int oldId = power.Id;
            // A fresh project with the same names, so the server databases already exist when it
            // migrates.
            Migrate(NewProject(), "planner", messages);

            Assert.Empty(messages);
            // Each existing database is switched to single-user and dropped before it is made
            // again.
            Assert.Contains("USE master;ALTER DATABASE [DemoACPProcessPower] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;DROP DATABASE [DemoACPProcessPower];", _log.ToString());
            Database again = ServerDatabase("DemoACPProcessPower");
            // A new Id shows the database was recreated rather than reused. It still holds exactly
            // the two rows.
            Assert.NotEqual(oldId, again.Id);
            Assert.Equal(2, again.Tables["PnPSys_PnPBase_PnPID"].Rows.Count);
        }

        [Fact]
        public void CancelledSignInMigratesNothing()
        {
            string project = NewProject();
            var messages = new List<string>();
            List<string> shown = Migrate(project, null, messages);

            // Without a sign-in, the server has nothing but master.
            Assert.Equal(new[] { "master" }, _server.State.Databases.Keys.ToArray());
            Assert.Empty(shown);
            // The project file is still a SQLite database, untouched.
            Assert.True(SettingsLoader.IsSQLiteFile(Path.Combine(project, "ACPlantTools", "ACPProcessPower.dcf")));
        }

        [Fact]
        public void MigrateGivesATinyintColumnItsType()
        {
            string project = NewProject();
            // Adds a TINYINT column to the change-log file after NewProject has made it.
            Sql(Path.Combine(project, "ACPlantTools", "ACPChangeLog.dcf"), "CREATE TABLE Flags (Id INTEGER PRIMARY KEY, Level TINYINT);");
            var messages = new List<string>();
            Migrate(project, "planner", messages);

            Assert.Empty(messages);
            // The column keeps tinyint on the server rather than taking a wider integer type.
            Assert.Contains("[Level] tinyint", _log.ToString());
        }

        [Fact]
        public void AMigrationWhoseServerDatabaseCannotBeMadeLeavesTheProjectAsItWas()
        {
            // with integrated security the server connection fails here (see README), before any database is made
            string project = NewProject();
            string link = Path.Combine(project, "ProcessPower.dcf");
            // With integrated security on, the connection fails before any database is made.
            File.WriteAllText(link, File.ReadAllText(link).Replace(">False<", ">True<"));
            var messages = new List<string>();
            // A null user means any sign-in form is closed rather than filled in.
            Migrate(project, null, messages);

            // The failure reaches the messages as #00354, either from the handler's exception or
            // from a dialog.
            Assert.Contains(messages, m => m.Contains("#00354"));
            Assert.Equal(new[] { "master" }, _server.State.Databases.Keys.ToArray());
            string tools = Path.Combine(project, "ACPlantTools");
            foreach (string name in new[] { "ACPProcessPower", "ACPChangeLog" })
            {
                Assert.True(SettingsLoader.IsSQLiteFile(Path.Combine(tools, name + ".dcf")));
                // No backup copy is made when nothing was migrated.
                Assert.Empty(Directory.GetFiles(tools, name + "_*.dcf"));
            }
            // no link to a database that was never made stays behind
            Assert.Empty(Directory.GetFiles(tools, "*.sql"));
        }
    }
}
