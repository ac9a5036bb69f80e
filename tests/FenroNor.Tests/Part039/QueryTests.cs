/*
 * Tests the report program's query path on a P&ID project written to a temp folder. CreateProject
 * saves three Equipment rows, a class derived from EngineeringItems, that the data file links to
 * drawing D-1. RunQuery sets the collaboration utilities before creating a ProjectManager, then
 * calls ReportDataGenerator.GetQueryData for that single project. AddTable, AddRow and Tags are
 * internal and are also used by the Part038 tests to lay out their data files.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantProjectConfig.Exceptions;
using FenroNor.PlantReporter;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Xunit;

namespace FenroNor.Tests.Part039
{
    /// <summary>
    /// The report program's query job, behind its licence check: a query definition runs over a
    /// P&amp;ID project laid out with the host stand-in (pumps placed on a drawing) and gives the
    /// rows of the queried class in the order the definition asks for.
    /// </summary>
    [Collection("PlantApplication")]
    public class QueryTests
    {
        /// <summary>A P&amp;ID project whose part's data file is not there yet: the host stand-in makes it.</summary>
        private static string CreateProjectFolder()
        {
            // Each call makes a new folder, so the tests never share a project.
            string folder = TestPaths.NewTempDir("plant039_");
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG"));
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<Project Name=\"Demo\" Version=\"8.0\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" />" +
                "<ProjectName>Demo</ProjectName>" +
                "<ProjectParts><ProjectPart name=\"PnId\" relativeFileName=\"PnIdPart.xml\" /></ProjectParts>" +
                "</Project>");
            return folder;
        }

        private static string CreateProject()
        {
            string folder = CreateProjectFolder();
            var db = new PnPDatabase();
            PnPTable root = db.Tables[PnPDatabase.PnPBase];
            // Unlike Part038, the drawing guid here is a fixed string.
            PnPTable drawings = AddTable(db, "PnPDrawings", root, "PnPDrawingGuid", typeof(string), "Number", typeof(string));
            PnPTable links = AddTable(db, "PnPDataLinks", root, "RowId", typeof(int), "DwgId", typeof(int));
            PnPTable items = AddTable(db, "EngineeringItems", root, "Tag", typeof(string));
            // Equipment derives from EngineeringItems, so its rows carry the Tag column of the
            // base table.
            PnPTable equipment = AddTable(db, "Equipment", items, "Flow", typeof(double));
            int drawing = AddRow(drawings, "PnPDrawingGuid", "g1", "Number", "D-1");
            // Rows go in as P-101, P-102, P-103 with Flow 12.5, 3.0 and 7.0, so insertion order is
            // also ascending tag order.
            AddRow(links, "RowId", AddRow(equipment, "Tag", "P-101", "Flow", 12.5), "DwgId", drawing);
            AddRow(links, "RowId", AddRow(equipment, "Tag", "P-102", "Flow", 3.0), "DwgId", drawing);
            AddRow(links, "RowId", AddRow(equipment, "Tag", "P-103", "Flow", 7.0), "DwgId", drawing);
            // The file name matches the Database attribute of the PnId part in Project.xml.
            db.SaveAs(Path.Combine(folder, "ProcessPower.dcf"));
            return folder;
        }

        /// <summary>
        /// Columns come in name/type pairs, for example ("Tag", typeof(string), "Flow",
        /// typeof(double)) adds two columns. An odd count runs past the array's end, and a wrong
        /// element type fails the cast.
        /// </summary>
        internal static PnPTable AddTable(PnPDatabase db, string name, PnPTable baseTable, params object[] columns)
        {
            var table = new PnPTable(name, baseTable, false);
            db.Tables.Add(table);
            for (int i = 0; i < columns.Length; i += 2)
            {
                table.Columns.Add(new PnPColumn((string)columns[i], (System.Type)columns[i + 1]));
            }

            return table;
        }

        /// <summary>
        /// Values come in column/value pairs. The RowId is read after the row is added, and callers
        /// use it as the RowId or DwgId of PnPDataLinks rows.
        /// </summary>
        internal static int AddRow(PnPTable table, params object[] values)
        {
            PnPRow row = table.NewRow();
            for (int i = 0; i < values.Length; i += 2)
            {
                row[(string)values[i]] = values[i + 1];
            }

            table.Rows.Add(row);
            return row.RowId;
        }

        private static DataTable RunQuery(string projectFolder, QueryDefinition query)
        {
            // As the main window does before it opens a project.
            SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(projectFolder, false);
            using (var project = new ProjectManager(Path.Combine(projectFolder, "Project.xml"), null))
            {
                List<string> errors = null;
                // The error list is passed by ref, starting as null.
                return ReportDataGenerator.GetQueryData(new List<ProjectManager> { project }, query, true, ref errors, null, new ReportConfiguration());
            }
        }

        private static QueryDefinition EquipmentQuery(SortOrderType tagOrder)
        {
            var query = new QueryDefinition { QueryType = QueryType.PIDClasses };
            var item = new QueryDefinitionItem("Equipment");
            // A single Tag column carries the sort order under test.
            item.AddColumnInfo("Tag", null, tagOrder, 0);
            query.Items.Add(item);
            return query;
        }

        internal static string[] Tags(DataTable table)
        {
            // The tag column is found by its name ending, so it need not be named exactly "Tag";
            // Single throws if no column or several columns end in Tag.
            string tagColumn = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Single(n => n.EndsWith("Tag"));
            // Each value is cast to string, so a DBNull tag would throw here.
            return table.Rows.Cast<DataRow>().Select(r => (string)r[tagColumn]).ToArray();
        }

        [Fact]
        public void AQueryDefinitionGivesTheRowsOfItsClassInItsOrder()
        {
            DataTable table = RunQuery(CreateProject(), EquipmentQuery(SortOrderType.Descending));

            // A descending sort over P-101, P-102 and P-103 gives them in reverse order.
            Assert.Equal(new[] { "P-103", "P-102", "P-101" }, Tags(table));
        }

        [Fact]
        public void AReportPerProjectGetsTheQueryRowsAsItsData()
        {
            string folder = CreateProject();
            SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(folder, false);
            // With one project and one report per project, exactly one report is expected.
            var config = new ReportConfiguration { Name = "Pumps", OutputType = OutputType.OneReportPerProject, Query = EquipmentQuery(SortOrderType.Ascending) };
            using (var project = new ProjectManager(Path.Combine(folder, "Project.xml"), null))
            {
                List<string> errors = null;
                var reports = ReportDataGenerator.GetReportData(new List<ProjectManager> { project }, config, true, ref errors);

                ReportData report = Assert.Single(reports);
                Assert.Equal(new[] { "P-101", "P-102", "P-103" }, Tags(report.DataTable));
            }
        }

        [Fact]
        public void ADrawingsQueryListsTheDrawingsOfTheHostsProjectAndNoFolder()
        {
            string folder = CreateProjectFolder();
            // The drawing sits in a subfolder, so the test checks that the folder itself gives no
            // row.
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG", "Area 1"));
            File.WriteAllText(Path.Combine(folder, "PID DWG", "Area 1", "PID-001.dwg"), string.Empty);
            var query = new QueryDefinition { QueryType = QueryType.Drawings };
            var item = new QueryDefinitionItem("PnPDrawings");
            item.AddColumnInfo("Dwg Name", null, SortOrderType.Ascending, 0);
            query.Items.Add(item);

            DataTable table;
            SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(folder, false);
            using (var project = new ProjectManager(Path.Combine(folder, "Project.xml"), null))
            {
                // As the main window does when it shows the project's drawing tree.
                project.GetPidDrawingsAndFolders();
                List<string> errors = null;
                table = ReportDataGenerator.GetQueryData(new List<ProjectManager> { project }, query, true, ref errors, null, new ReportConfiguration());
            }

            // Only the drawing appears, as "PID-001.dwg PID"; Area 1 gives no row of its own.
            Assert.Equal(new[] { "PID-001.dwg PID" }, table.Rows.Cast<DataRow>().Select(r => r["Dwg Name"] + " " + r["DrawingType"]));
        }

        [Fact]
        public void AQueryWithAnOptionFileRunsWithTheVersion2021Setting()
        {
            QueryDefinition query = EquipmentQuery(SortOrderType.Ascending);
            query.Items[0].QueryDefinitionFile = "Equipment.xml";
            var plantData = SettingsManager.Instance.PRSettings.PlantDataSettings;
            AutoCADVersion version = plantData.AutoCADVersion;
            // The setting lives on the shared settings singleton, so the finally block restores
            // the old value for later tests.
            plantData.AutoCADVersion = AutoCADVersion.AC2021;
            try
            {
                Assert.Equal(new[] { "P-101", "P-102", "P-103" }, Tags(RunQuery(CreateProject(), query)));
            }
            finally
            {
                plantData.AutoCADVersion = version;
            }
        }

        [Fact]
        public void AQueryOfAClassTheProjectLacksIsRefused()
        {
            QueryDefinition query = EquipmentQuery(SortOrderType.None);
            // The project has no Instruments class, so running the query throws PRException.
            query.Items[0].ClassName = "Instruments";

            Assert.Throws<PRException>(() => RunQuery(CreateProject(), query));
        }

        [Fact]
        public void AQueryWithoutADefinitionIsRefused()
        {
            // A null query definition is likewise refused with PRException.
            Assert.Throws<PRException>(() => RunQuery(CreateProject(), null));
        }
    }
}
