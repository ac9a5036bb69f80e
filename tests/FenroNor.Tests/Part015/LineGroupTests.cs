/*
 * Builds a small project on disk and opens it through PlantApplication. The project has a project
 * file naming a PnId part, and a saved database with link, line and group tables plus a
 * group-to-line relationship. The drawing-scoped queries of DataLinksManagerUtils are then checked
 * against it. OpenProject fills the row-id fields that the assertions compare against, so it must
 * run before them. The project is closed in a finally block, so the next test in the shared
 * collection starts with no project open.
 */
using System.IO;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using FenroNor.PluginUtils;
using Xunit;

namespace FenroNor.Tests.Part015
{
    /// <summary>
    /// The line groups of a drawing and their lines in it, on a project the host stand-in opened:
    /// group G holds L-1 (linked in drawing 1), L-2 (drawing 2) and L-3 (in no drawing).
    /// </summary>
    [Collection("PlantApplication")]
    public class LineGroupTests
    {
        /// <summary>
        /// Row ids recorded as OpenProject adds the rows, and compared against by the test's
        /// assertions.
        /// </summary>
        private int _group, _line1, _line2;

        private DataLinksManager OpenProject()
        {
            string folder = TestPaths.NewTempDir("plant015lg_");
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<PlantProject Name=\"Demo\" Version=\"8.0\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" /></PlantProject>");
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG"));

            var db = new PnPDatabase();
            PnPTable root = db.Tables[PnPDatabase.PnPBase];
            // A link row ties a row id to a drawing id. Lines get a drawing only through these
            // rows, so L-3, which has no link row, is in no drawing.
            PnPTable links = AddTable(db, "PnPDataLinks", root, "RowId", typeof(int), "DwgId", typeof(int));
            PnPTable lines = AddTable(db, "PipeLines", root, "Tag", typeof(string));
            PnPTable groups = AddTable(db, "PipeLineGroups", root, "Tag", typeof(string));
            _group = AddRow(groups, "Tag", "G");
            _line1 = AddRow(lines, "Tag", "L-1");
            _line2 = AddRow(lines, "Tag", "L-2");
            int line3 = AddRow(lines, "Tag", "L-3");
            AddRow(links, "RowId", _line1, "DwgId", 1);
            AddRow(links, "RowId", _line2, "DwgId", 2);
            // One group to many lines. Relating all three lines puts L-3 in the group even though
            // it is drawn nowhere, which is what the final count of 3 relies on.
            var groupLines = new PnPRelationshipType("PipeLineGroupRelationship");
            groupLines.RoleTypes.Add(new PnPRoleType("PipeLineGroup", "PipeLineGroups", RoleCardinality.One));
            groupLines.RoleTypes.Add(new PnPRoleType("PipeLine", "PipeLines", RoleCardinality.Many));
            db.RelationshipTypes.Add(groupLines);
            groupLines.Relate(_group, _line1);
            groupLines.Relate(_group, _line2);
            groupLines.Relate(_group, line3);
            // Saved under the file name that the project XML gives as the part's database.
            db.SaveAs(Path.Combine(folder, "ProcessPower.dcf"));

            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            return PlantApplication.CurrentProject.ProjectParts["PnId"].DataLinksManager;
        }

        [Fact]
        public void ADrawingShowsItsLineGroupsAndOnlyTheLinesDrawnInIt()
        {
            DataLinksManager dlm = OpenProject();
            try
            {
                // Drawing 1 holds L-1, a member of G, so G is listed. Drawing 3 has no link rows,
                // so it lists no group.
                Assert.Equal(new[] { _group }, DataLinksManagerUtils.GetPipeLineGroupsInDrawing(dlm, 1));
                Assert.Equal(new[] { _line1 }, DataLinksManagerUtils.GetPipeLineGroupLinesInDrawing(dlm, _group, 1));
                Assert.Equal(new[] { _line2 }, DataLinksManagerUtils.GetPipeLineGroupLinesInDrawing(dlm, _group, 2));
                Assert.Empty(DataLinksManagerUtils.GetPipeLineGroupsInDrawing(dlm, 3));
                // Without a drawing filter the group still reports all three lines. The
                // per-drawing results above are therefore narrowed by the link rows, not by the
                // relationship.
                Assert.Equal(3, dlm.GetPipeLineIds(_group).Count);
            }
            finally
            {
                PlantApplication.CloseProject();
            }
        }

        /// <summary>
        /// Columns come as alternating name/type pairs, for example ("Tag", typeof(string)). Each
        /// pair becomes one PnPColumn.
        /// </summary>
        private static PnPTable AddTable(PnPDatabase db, string name, PnPTable baseTable, params object[] columns)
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
        /// Values come as alternating column/value pairs. The row's RowId is returned after the row
        /// is added, and the link rows and relationships refer to it.
        /// </summary>
        private static int AddRow(PnPTable table, params object[] values)
        {
            PnPRow row = table.NewRow();
            for (int i = 0; i < values.Length; i += 2)
            {
                row[(string)values[i]] = values[i + 1];
            }

            table.Rows.Add(row);
            return row.RowId;
        }
    }
}
