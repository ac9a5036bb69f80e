/*
 * Tests the report program's jobs on a throwaway project folder. CreateProject writes a project
 * XML and two part databases. Each test opens the project either directly through OpenProject or
 * as the manager's current project through InManager, runs a query, load script, external link,
 * export or revision job, and checks the rows it gives. InManager sets the manager's non-public
 * current report configuration by reflection and, in a finally block, disposes and clears the
 * manager's projects and resets that configuration. This keeps tests in the shared
 * PlantApplication collection from seeing each other's project. Columns are found by name suffix
 * rather than exact name, so the assertions don't depend on how the query data prefixes its column
 * names.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.ProcessPower.DataObjects;
using DevExpress.XtraReports.UI;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions;
using FenroNor.PlantReporter;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Xunit;

namespace FenroNor.Tests.Part039
{
    /// <summary>
    /// The report program's jobs behind its licence check, on a project with a P&amp;ID and a Piping
    /// part laid out with the host stand-in: 3D class queries, the project's load scripts, external
    /// link columns, report export and revisions.
    /// </summary>
    [Collection("PlantApplication")]
    public class ReporterJobTests
    {
        /// <summary>
        /// Builds a project folder with a P&amp;ID part and a Piping part and returns its path.
        /// Each part's database file name matches the Database attribute in Project.xml.
        /// </summary>
        private static string CreateProject()
        {
            // A fresh temporary folder per call, so tests never share or overwrite each other's
            // project files.
            string folder = TestPaths.NewTempDir("plant039_");
            // Both part folders are the ones named by the Folder attributes in Project.xml.
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG"));
            Directory.CreateDirectory(Path.Combine(folder, "Plant 3D Models"));
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<Project Name=\"Demo\" Version=\"24.3\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" />" +
                "<ProjectPart Name=\"Piping\" Folder=\"Plant 3D Models\" Database=\"Piping.dcf\" />" +
                "<ProjectName>Demo</ProjectName>" +
                "<ProjectParts><ProjectPart name=\"PnId\" relativeFileName=\"PnIdPart.xml\" /><ProjectPart name=\"Piping\" relativeFileName=\"PipingPart.xml\" /></ProjectParts>" +
                "</Project>");
            // Pumps are written in tag order. The load-script and link tests expect P-101 before
            // P-102, which holds through the ascending tag sort anyway.
            SavePart(Path.Combine(folder, "ProcessPower.dcf"), "Equipment", "Tag", new[] { "P-101", "P-102" });
            // Line tags are written out of order (L-300, L-100, L-200), so only the query's
            // ascending sort can produce the sorted result the 3D class test expects.
            SavePart(Path.Combine(folder, "Piping.dcf"), "Pipe", "LineNumberTag", new[] { "L-300", "L-100", "L-200" });
            return folder;
        }

        /// <summary>A part database with one drawing and a class whose objects (placed on it) hold the given tags.</summary>
        private static void SavePart(string file, string className, string tagColumn, string[] tags)
        {
            // Every table is derived from the database's base table, which the query code relies
            // on to treat the rows as plant objects.
            var db = new PnPDatabase();
            PnPTable root = db.Tables[PnPDatabase.PnPBase];
            PnPTable drawings = QueryTests.AddTable(db, "PnPDrawings", root, "PnPDrawingGuid", typeof(string), "Number", typeof(string));
            // PnPDataLinks ties an object row (RowId) to the drawing it sits on (DwgId). An object
            // without such a row would not be placed on any drawing.
            PnPTable links = QueryTests.AddTable(db, "PnPDataLinks", root, "RowId", typeof(int), "DwgId", typeof(int));
            // Every object gets Size 50.0. The load-script test expects 50 for the pump its script
            // leaves alone.
            PnPTable items = QueryTests.AddTable(db, className, root, tagColumn, typeof(string), "Size", typeof(double));
            int drawing = QueryTests.AddRow(drawings, "PnPDrawingGuid", "g-" + className, "Number", "D-1");
            foreach (string tag in tags)
            {
                // The id AddRow returns for the new object row becomes the link's RowId, and the
                // drawing row's id becomes its DwgId.
                QueryTests.AddRow(links, "RowId", QueryTests.AddRow(items, tagColumn, tag, "Size", 50.0), "DwgId", drawing);
            }

            // The part database must be on disk before ProjectManager reads the project.
            db.SaveAs(file);
        }

        private static ProjectManager OpenProject(string folder)
        {
            // As the main window does before it opens a project.
            SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(folder, false);
            // The collaboration utilities must be set before the ProjectManager is built, because
            // the project is opened through them.
            return new ProjectManager(Path.Combine(folder, "Project.xml"), null);
        }

        /// <summary>
        /// A query on one class with a single column sorted ascending. That sort is what orders the
        /// rows every test below compares.
        /// </summary>
        private static QueryDefinition Query(QueryType type, string className, string column)
        {
            var query = new QueryDefinition { QueryType = type };
            var item = new QueryDefinitionItem(className);
            item.AddColumnInfo(column, null, SortOrderType.Ascending, 0);
            query.Items.Add(item);
            return query;
        }

        /// <summary>Runs a job of the report program's manager with the project opened as its current one (as the main window opens it) and the report configuration as its current one.</summary>
        private static T InManager<T>(string folder, System.Func<ProjectManager, ReportConfiguration> config, System.Func<T> job)
        {
            // CurrentReportConfiguration has no public setter, so it is reached by reflection.
            PropertyInfo report = typeof(Manager).GetProperty(nameof(Manager.CurrentReportConfiguration), BindingFlags.Instance | BindingFlags.NonPublic);
            SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(folder, false);
            // The manager must report success in opening the project, or the job would run on no
            // project.
            Assert.True(Manager.Instance.SetCurrentProjects(new List<string> { Path.Combine(folder, "Project.xml") }));
            try
            {
                // The configuration factory gets the one project manager just opened, so it can
                // ask that project for its column names.
                report.SetValue(Manager.Instance, config(Manager.Instance.CurrentProjectManagers.Single()));
                return job();
            }
            finally
            {
                // Disposing and clearing the projects, then nulling the configuration, returns the
                // shared manager to an empty state even if the job throws.
                Manager.Instance.CurrentProjectManagers.ForEach(p => p.Dispose());
                Manager.Instance.CurrentProjectManagers.Clear();
                report.SetValue(Manager.Instance, null);
            }
        }

        /// <summary>The name the query rows give the tag column of the pumps.</summary>
        private static string TagColumn(ProjectManager project)
        {
            // GetQueryData takes the error list by ref, and null is passed in as its starting
            // value.
            List<string> errors = null;
            // A P&ID query on the pumps' tag is run only to learn the generated column name.
            // Single requires exactly one column ending in "Tag".
            return ReportDataGenerator.GetQueryData(new List<ProjectManager> { project }, Query(QueryType.PIDClasses, "Equipment", "Tag"), true, ref errors, null, new ReportConfiguration())
                .Columns.Cast<DataColumn>().Single(c => c.ColumnName.EndsWith("Tag")).ColumnName;
        }

        /// <summary>A report of one field a row: the query's tag column.</summary>
        internal static ReportConfiguration TagReport(string tagColumn)
        {
            var layout = new XtraReport();
            var detail = new DetailBand();
            var label = new XRLabel { Name = "TagLabel" };
            // The label's text binds to the given column through an expression in square brackets,
            // so tagColumn must be the exact name the query data uses.
            label.ExpressionBindings.Add(new ExpressionBinding("Text", "[" + tagColumn + "]"));
            detail.Controls.Add(label);
            layout.Bands.Add(detail);
            using (var stream = new MemoryStream())
            {
                // The layout is serialised to XML and kept as a UTF-8 string in ReportLayout,
                // which is how the configuration carries a report layout.
                layout.SaveLayoutToXml(stream);
                return new ReportConfiguration
                {
                    Name = "Pumps",
                    OutputType = OutputType.OneReportPerProject,
                    Query = Query(QueryType.PIDClasses, "Equipment", "Tag"),
                    ReportLayout = Encoding.UTF8.GetString(stream.ToArray())
                };
            }
        }

        /// <summary>Runs the report program's /REVISION or /VERSION argument on the Pumps report, as its command line does.</summary>
        internal static object RunVersionArgument(string folder, string action, string number) =>
            typeof(Manager).GetMethod("HandleVersionRevisionArguments", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Manager.Instance, new object[] { new Manager.CommandLineArguments(new[] { "/PROJECT", Path.Combine(folder, "Project.xml"), "/CONFIG", "Pumps", action, number, "/QUIET" }), null });

        private static string[] Column(DataTable table, string name)
        {
            // Single throws if no column, or more than one, ends with the name.
            string column = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Single(n => n.EndsWith(name));
            // Convert.ToString turns each cell into text, so a stored double 80.0 compares as
            // "80".
            return table.Rows.Cast<DataRow>().Select(r => System.Convert.ToString(r[column])).ToArray();
        }

        [Fact]
        public void AQueryOfA3DClassGivesItsRows()
        {
            using (ProjectManager project = OpenProject(CreateProject()))
            {
                List<string> errors = null;
                // A Plant3DClasses query reads the Piping part's Pipe class rather than the P&ID
                // part.
                DataTable table = ReportDataGenerator.GetQueryData(new List<ProjectManager> { project }, Query(QueryType.Plant3DClasses, "Pipe", "LineNumberTag"), true, ref errors, null, new ReportConfiguration());

                // L-100, L-200, L-300 comes from the ascending sort; the rows were stored as
                // L-300, L-100, L-200.
                Assert.Equal(new[] { "L-100", "L-200", "L-300" }, Column(table, "LineNumberTag"));
            }
        }

        [Fact]
        public void AProjectsLoadScriptRunsAgainstItsDatabase()
        {
            string folder = CreateProject();
            // The script goes into the project's zip under the name GetSqlScriptName(true, false)
            // returns. The test expects it to run against the part database when the project is
            // opened.
            new PTZipFileManager(folder).AddFileToZip(Path.Combine(folder, PlantLinkCommon.PlantLinkCommon.GetSqlScriptName(true, false)),
                "UPDATE Equipment SET Size = 80 WHERE Tag = 'P-101';");

            using (ProjectManager project = OpenProject(folder))
            {
                List<string> errors = null;
                QueryDefinition query = Query(QueryType.PIDClasses, "Equipment", "Tag");
                // Size is added with no sort, so the row order stays the tag order: P-101 then
                // P-102.
                query.Items[0].AddColumnInfo("Size", null, SortOrderType.None, 1);
                DataTable table = ReportDataGenerator.GetQueryData(new List<ProjectManager> { project }, query, true, ref errors, null, new ReportConfiguration());

                // Only P-101 matches the script's WHERE clause, giving 80; P-102 keeps the 50 that
                // SavePart stored.
                Assert.Equal(new[] { "80", "50" }, Column(table, "Size"));
            }
        }

        [Fact]
        public void AQueryWithAnExternalLinkColumnGivesTheLinkedValues()
        {
            string folder = CreateProject();
            string pumps = Path.Combine(folder, "Pumps.sqlite");
            // An external SQLite file whose rows are inserted in the opposite order to the pump
            // tags. The result must therefore follow the pumps' order, not the file's.
            using (var connection = new SQLiteConnection("Data Source=" + pumps))
            {
                connection.Open();
                new SQLiteCommand("CREATE TABLE PumpData (TagNo TEXT, Vendor TEXT); INSERT INTO PumpData VALUES ('P-102', 'Acme'), ('P-101', 'Borg');", connection).ExecuteNonQuery();
            }

            // The link configuration is saved into the project's link folder, then the project is opened anew.
            using (OpenProject(folder))
            {
                // An Extension link on a P&ID class adds external columns to that class's rows.
                var link = new LinkConfiguration { Name = "PumpVendors", LinkType = LinkConfigType.Extension, ClassType = ClassType.PID };
                link.ClassName = "Equipment";
                link.DataSource.DataSourceType = DataSourceType.SQLite;
                link.DataSource.DataSourceFileNameInternal = pumps;
                link.DataSource.ExternalTableName = "PumpData";
                // Each pump row is matched to the external row whose TagNo equals its Tag.
                link.LinkedColumns.Add(new LinkedColumnInfo { ClassColumn = "Tag", ExternalColumn = "TagNo" });
                link.ExtensionColumns.Add(new ExtensionColumnInfo { ExternalColumn = "Vendor" });
                // The link file and the link collection are both saved while this project is open.
                // The next opening of the project reads them back.
                link.Save(true);
                SettingsManager.Instance.LinkConfigurationCollection.Add(link.FileName);
                SettingsManager.Instance.LinkConfigurationCollection.Save(true);
            }

            using (ProjectManager project = OpenProject(folder))
            {
                List<string> errors = null;
                QueryDefinition query = Query(QueryType.PIDClasses, "Equipment", "Tag");
                query.Items[0].AddColumnInfo("Vendor", null, SortOrderType.None, 1);
                DataTable table = ReportDataGenerator.GetQueryData(new List<ProjectManager> { project }, query, true, ref errors, null, new ReportConfiguration());

                // The vendors come out in pump order: P-101's value first, then P-102's.
                Assert.Equal(new[] { "Borg", "Acme" }, Column(table, "Vendor"));
            }
        }

        [Fact]
        public void AReportOfAQueryIsExportedToAFileHoldingItsRows()
        {
            // InManager returns whatever Print returns, here the path of the exported file.
            string file = InManager(CreateProject(), project =>
            {
                // TagColumn is called with the opened project to get the exact column name the
                // layout must bind to.
                ReportConfiguration config = TagReport(TagColumn(project));
                config.TargetType = TargetType.Csv;
                config.ExportFilePath = "[PP]/Reports/Pumps";
                config.ExportFileOverwrite = true;
                // Print options are switched off so the export runs without asking for them.
                config.ShowPrintOptions = false;
                return config;
            }, () => Manager.Instance.Print());

            // The CSV holds exactly one line per row, with only the tag field and no header line.
            Assert.Equal(new[] { "P-101", "P-102" }, File.ReadAllLines(file));
        }

        [Fact]
        public void ANewRevisionOfAReportIsCreatedAndReadBackWithItsNumber()
        {
            string folder = CreateProject();

            // Versions and revisions are switched on in the project's reporter settings. A
            // version of the same number is not the revision's duplicate.
            object[] results = InManager(folder, project =>
            {
                // Revisions are switched on in the shared reporter settings before the arguments
                // run.
                SettingsManager.Instance.PRSharedSettings.RevisionDefinitionEnabled = true;
                return TagReport("Tag");
            }, () => new[] { RunVersionArgument(folder, "/REVISION", "B"), RunVersionArgument(folder, "/VERSION", "B") });

            Assert.Equal(new object[] { AppReturnCode.Success, AppReturnCode.Success }, results);
            // A new handler on the project's ACPlantTools folder reads back what the two arguments
            // stored.
            var revisions = new RevisionsHandler(Path.Combine(folder, "ACPlantTools"), null, folder, null, null);
            try
            {
                revisions.LoadRevisionsDatabase();
                // Passing null as the guid returns the report's records. Two records share number
                // B and differ only by type, so neither replaced the other.
                Assert.Equal(new[] { "Revision B", "Version B" }, revisions.GetRevisionsByGuid("Pumps", null).Select(r => r.RevisionType + " " + r.Number).OrderBy(r => r));
            }
            finally
            {
                revisions.Dispose();
            }
        }

        [Fact]
        public void TheRevisionTableOfAReportWithoutVersionsListsItsRevisionsAndNoVersion()
        {
            string folder = CreateProject();
            // The report program's facade (the data manager holds another of the same name).
            System.Type facadeType = typeof(Manager).Assembly.GetType("FenroNor.PlantReporter.ReportingFacade");
            // BindRevisionSubreport is non-public, so it is called by reflection on the facade
            // instance.
            MethodInfo bind = facadeType.GetMethod("BindRevisionSubreport", BindingFlags.Instance | BindingFlags.NonPublic);

            // A revision and a version of the report, then the revision table of a report printed without versions.
            DataTable table = InManager(folder, project =>
            {
                SettingsManager.Instance.PRSharedSettings.RevisionDefinitionEnabled = true;
                return TagReport("Tag");
            }, () =>
            {
                // Stores revision B and version C of the Pumps report before the revision table is
                // bound.
                Assert.Equal(new object[] { AppReturnCode.Success, AppReturnCode.Success }, new[] { RunVersionArgument(folder, "/REVISION", "B"), RunVersionArgument(folder, "/VERSION", "C") });
                ReportConfiguration config = TagReport("Tag");
                config.IncludeRevisionTable = true;
                // With versions excluded, only revisions should reach the revision table.
                config.IncludeVersions = false;
                var layout = new XtraReport();
                var detail = new DetailBand();
                // The subreport is named ACP_RevisionTable; that is the name the bound table is
                // looked up by after binding.
                detail.Controls.Add(new XRSubreport { Name = "ACP_RevisionTable" });
                layout.Bands.Add(detail);
                // One empty query result is enough; the revision table comes from the stored
                // revisions, not from these rows.
                var data = new System.Collections.ObjectModel.Collection<ReportData> { new ReportData(new DataTable(), null) };
                // The facade's constructor is non-public, so it is built through Activator with
                // the data and the configuration.
                using (var facade = (System.IDisposable)System.Activator.CreateInstance(facadeType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { data, config }, null))
                {
                    bind.Invoke(facade, new object[] { layout, null });
                    // The bound table is read from the subreport's report source.
                    return (DataTable)((XRSubreport)layout.FindControl("ACP_RevisionTable", true)).ReportSource.DataSource;
                }
            });

            // Only revision B remains, with its type shown as "R". Version C is left out because
            // IncludeVersions is false.
            Assert.Equal(new[] { "R B" }, table.Rows.Cast<DataRow>().Select(r => r["VersionType"] + " " + r["VersionNumber"]));
        }
    }
}
