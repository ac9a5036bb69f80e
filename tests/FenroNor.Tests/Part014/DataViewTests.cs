/*
 * Builds a small P&ID project on disk, opens it as the host's current project, and checks how
 * multi-class data views and the ACP database read it. OpenProject writes Project.xml and a part
 * database with drawing, data-link, equipment, pipe-line and placed hand-valve rows, and relates
 * the line to the first pump. It then creates the ACP database and adds not placed valves, an
 * ownership rule and their drawing links. Each test opens that project and works through
 * PlantDatabase, MultiClassDataView or ACPDatabase. Each test closes the project in finally, so
 * the next test in the serial collection starts with none open.
 */
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using FenroNor.AcPlant.ACP;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.DataViews;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolsCommon;
using Xunit;

namespace FenroNor.Tests.Part014
{
    /// <summary>
    /// The data views and the ACP database on a project laid out with drawings and data links
    /// (P-101 in D-1, P-102 in D-1 and D-2, P-103 in none; pipe line L-1) and an ACP database
    /// (ACPlantTools/ACPProcessPower.dcf) with not placed hand valves that pipe lines may own.
    /// </summary>
    [Collection("PlantApplication")]
    public class DataViewTests
    {
        /// <summary>
        /// Row ids of the rows OpenProject creates. xUnit makes a new instance for each test, so
        /// each test compares against the ids of its own project.
        /// </summary>
        private int _pump1, _pump2, _pump3, _line, _placedValve, _valve1, _valve2, _valve3;

        private PlantDatabase OpenProject()
        {
            string folder = TestPaths.NewTempDir("plant014dv_");
            // Project.xml names one PnId part whose drawings folder is PID DWG and whose database
            // is the ProcessPower.dcf saved further down in the same folder.
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<PlantProject Name=\"Demo\" Version=\"8.0\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" /></PlantProject>");
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG"));

            var db = new PnPDatabase();
            // Every table derives from PnPBase, and Equipment derives from EngineeringItems. An
            // Equipment row therefore also carries the Tag column, which the view reports as
            // EngineeringItems_Tag.
            PnPTable root = db.Tables[PnPDatabase.PnPBase];
            // AddTable takes the column definitions as name/type pairs after the base table.
            PnPTable drawings = AddTable(db, "PnPDrawings", root, "PnPDrawingGuid", typeof(string), "Number", typeof(string));
            // PnPDataLinks joins an object row (RowId) to a drawing row (DwgId). One object may
            // have several such rows or none.
            PnPTable links = AddTable(db, "PnPDataLinks", root, "RowId", typeof(int), "DwgId", typeof(int));
            PnPTable items = AddTable(db, "EngineeringItems", root, "Tag", typeof(string));
            PnPTable equipment = AddTable(db, "Equipment", items, "Flow", typeof(double));
            PnPTable lines = AddTable(db, "PipeLines", root, "Tag", typeof(string));
            PnPTable placedValves = AddTable(db, "HandValves", root, "Tag", typeof(string));
            // The drawing guids g1 and g2 are what a view is later restricted by; the numbers D-1
            // and D-2 are what it reports.
            int d1 = AddRow(drawings, "PnPDrawingGuid", "g1", "Number", "D-1");
            int d2 = AddRow(drawings, "PnPDrawingGuid", "g2", "Number", "D-2");
            _pump1 = AddRow(equipment, "Tag", "P-101", "Flow", 12.5);
            _pump2 = AddRow(equipment, "Tag", "P-102", "Flow", 3.0);
            _pump3 = AddRow(equipment, "Tag", "P-103", "Flow", 7.0);
            _line = AddRow(lines, "Tag", "L-1");
            // The placed valve lives in the part database and is linked to D-1 below. The not
            // placed valves exist only in the ACP database.
            _placedValve = AddRow(placedValves, "Tag", "HV-P");
            AddRow(links, "RowId", _placedValve, "DwgId", d1);
            AddRow(links, "RowId", _pump1, "DwgId", d1);
            AddRow(links, "RowId", _pump2, "DwgId", d1);
            AddRow(links, "RowId", _pump2, "DwgId", d2);
            // The relationship type has two Many roles, Line on PipeLines and Asset on
            // EngineeringItems. Relating L-1 to P-101 here is what GetRelationships later reports
            // as LineAssetRelationship.
            var lineAssets = new PnPRelationshipType("LineAssetRelationship");
            lineAssets.RoleTypes.Add(new PnPRoleType("Line", "PipeLines", RoleCardinality.Many));
            lineAssets.RoleTypes.Add(new PnPRoleType("Asset", "EngineeringItems", RoleCardinality.Many));
            db.RelationshipTypes.Add(lineAssets);
            lineAssets.Relate(_line, _pump1);
            // The database is saved before the project opens, so the opened part reads these
            // tables and rows.
            db.SaveAs(Path.Combine(folder, "ProcessPower.dcf"));

            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            // The part's PnPDatabase, as the opened project supplies it, is what PlantDatabase
            // wraps and what CreateACPDatabase builds from.
            PnPDatabase partDb = ProjectUtils.GetCurrentProjectPnIdPart().DataLinksManager.GetPnPDatabase();
            var database = new PlantDatabase(partDb, StandardType.ISO, null, ProjectPartType.PnId);
            // The ACP database, made from the part's classes as the host reads them.
            database.CreateACPDatabase(folder, null);
            // CreateACPDatabase leaves its file under ACPlantTools in the project folder. It is
            // reopened here to add rows and saved again before the tests read it.
            string acpFile = Path.Combine(folder, "ACPlantTools", PlantDatabase.ACPProcessPowerFileName);
            PnPDatabase acp = PnPDatabase.Open(acpFile);
            PnPTable valves = acp.Tables["HandValves"];
            PnPTable acpDrawings = acp.Tables["PnPDrawings"];
            PnPTable acpLinks = acp.Tables["PnPDataLinks"];
            // This row allows PipeLines to own HandValves. The ownership relationship that the ACP
            // database reports for it is named PipeLinesHandValvesOwnership.
            AddRow(acp.Tables["ACPRelationshipTypes"], "Owner", "PipeLines", "Owned", "HandValves");
            _valve1 = AddRow(valves, "Tag", "HV-1", ACPDatabase.ObjectTypeColumn, (int)PlantObjectType.NonGraphicalNotPlaced);
            // HV-2 gets no object type. GetObjectType later reports it as NonGraphicalNotPlaced,
            // the same as HV-1.
            _valve2 = AddRow(valves, "Tag", "HV-2");
            _valve3 = AddRow(valves, "Tag", "HV-3", ACPDatabase.ObjectTypeColumn, (int)PlantObjectType.GraphicalNotPlaced);
            // The ACP database keeps its own drawing row, with the same guid g1, for its not
            // placed objects to link to.
            int acpD1 = AddRow(acpDrawings, "PnPDrawingGuid", "g1", "Number", "D-1");
            // HV-1 and HV-3 are linked to D-1. HV-2 has no drawing link.
            AddRow(acpLinks, "RowId", _valve1, "DwgId", acpD1);
            AddRow(acpLinks, "RowId", _valve3, "DwgId", acpD1);
            acp.SaveAs(acpFile);
            return database;
        }

        [Fact]
        public void MultiClassDataViewReadsAClassWithItsDrawingsFilteredAndSortedByColumnFilters()
        {
            PlantDatabase db = OpenProject();
            try
            {
                // With a null drawing list all three pumps come back, so no drawing restriction
                // applies. MergeSymbolRows folds an object's rows for several drawings into one
                // row, joining the drawing numbers with the delimiter, e.g. P-102 gives "D-1;
                // D-2".
                var view = new MultiClassDataView(db, null, true, DataViewObjectType.Placed, false, null)
                {
                    MergeSymbolRows = true,
                    SymbolRowsDrawingNumberDelimiter = DataView.DrawingNumberDelimiter
                };
                // The LIKE filter matches all three tags. SortIndex 0 makes Tag the first sort
                // key, applied descending.
                view.AddColumnInfo("Equipment", new ColumnInfo { ColumnName = "Tag", Filter = "LIKE 'P-10%'", SortOrder = SortOrderType.Descending, SortIndex = 0 });
                PelberaDataTable table = view.GetDataTable();

                // One row per pump (P-102 merged over its two drawings), sorted by tag descending.
                Assert.Equal(new[] { "P-103", "P-102", "P-101" }, table.Rows.Cast<PelberaDataRow>().Select(r => (string)r["EngineeringItems_Tag"]));
                // RowId on each view row is the part-database row id of the object.
                Assert.Equal(new[] { _pump3, _pump2, _pump1 }, table.Rows.Cast<PelberaDataRow>().Select(r => r.RowId));
                Assert.All(table.Rows.Cast<PelberaDataRow>(), r => Assert.Equal(PlantObjectType.Placed, r.PlantObjectType));
                // "PO" is the ACP_ObjectType text for placed rows. The second test expects "NGNPO"
                // for non-graphical not placed ones.
                Assert.All(table.Rows.Cast<PelberaDataRow>(), r => Assert.Equal("PO", r["ACP_ObjectType"]));
                // Row 1 is P-102 after the descending sort, so both of its drawing numbers appear
                // in the merged cell.
                Assert.Equal("D-1; D-2", table.Rows[1]["PnPDrawings_Number"]);
                // Row 0 is P-103, which has no data link, so its drawing number cell is DBNull
                // rather than an empty string.
                Assert.Equal(System.DBNull.Value, table.Rows[0]["PnPDrawings_Number"]);
                Assert.Equal(12.5, table.Rows[2]["Equipment_Flow"]);
                Assert.True(table.Columns["EngineeringItems_Tag"].ReadOnly);

                // A filter on the same column replaces the first; a property the class lacks is refused.
                view.AddColumnInfo("Equipment", new ColumnInfo { ColumnName = "Tag", Filter = "= 'P-101'" });
                // With the filter replaced by equality on P-101, only the first pump's row id
                // remains.
                Assert.Equal(new[] { _pump1 }, view.GetDataTable().Rows.Cast<PelberaDataRow>().Select(r => r.RowId));
                // Size is a column of PipeLines, not of Equipment or its base, so the column info
                // is rejected with ClassDefinitionColumnNotFound.
                var error = Assert.Throws<AcPlantException>(() => view.AddColumnInfo("Equipment", new ColumnInfo { ColumnName = "Size" }));
                Assert.Equal(ErrorType.ClassDefinitionColumnNotFound, error.ErrorType);
                Assert.Throws<AcPlantException>(() => view.AddClassDefinition("NoSuchClass"));

                // Restricted to drawing D-2, only the pump in it is left.
                var inDrawing = new MultiClassDataView(db, new StringCollection { "g2" }, false, DataViewObjectType.Placed, true, null);
                // This view is restricted to drawing guid g2 and is given its class without column
                // infos. P-102 is the only pump linked to D-2.
                inDrawing.AddClassDefinition("Equipment");
                PelberaDataTable d2 = inDrawing.GetDataTable();
                Assert.Equal(new[] { _pump2 }, d2.Rows.Cast<PelberaDataRow>().Select(r => r.RowId));
                // ACP_ClassOrder is expected to be 1 for rows of the only class added to this
                // view.
                Assert.Equal(1, d2.Rows[0]["ACP_ClassOrder"]);
            }
            finally
            {
                // Closing in finally runs even after a failed assertion, so the current project
                // does not leak into the next test.
                PlantApplication.CloseProject();
            }
        }

        [Fact]
        public void MultiClassDataViewAddsTheNotPlacedObjectsOfTheKindsItShows()
        {
            PlantDatabase db = OpenProject();
            try
            {
                // The object types are flags combined with OR. HV-3 is GraphicalNotPlaced, a kind
                // this view does not ask for.
                var view = new MultiClassDataView(db, null, true, DataViewObjectType.Placed | DataViewObjectType.NonGraphicalNotPlaced, false, null);
                view.AddClassDefinition("HandValves");
                PelberaDataTable table = view.GetDataTable();

                // The placed valve, and of the not placed ones the non-graphical one in a drawing.
                Assert.Equal(new[] { "HV-P", "HV-1" }, table.Rows.Cast<PelberaDataRow>().Select(r => (string)r["HandValves_Tag"]));
                Assert.Equal(new[] { "PO", "NGNPO" }, table.Rows.Cast<PelberaDataRow>().Select(r => (string)r["ACP_ObjectType"]));
                // The placed valve's id comes from the part database and HV-1's from the ACP
                // database. One view holds rows from both.
                Assert.Equal(new[] { _placedValve, _valve1 }, table.Rows.Cast<PelberaDataRow>().Select(r => r.RowId));
                // HV-1's drawing number comes from the ACP database's own D-1 row and its link
                // row.
                Assert.Equal("D-1", table.Rows[1]["PnPDrawings_Number"]);
            }
            finally
            {
                PlantApplication.CloseProject();
            }
        }

        [Fact]
        public void AcpDatabaseFindsOwnersAndObjectTypesOfRows()
        {
            PlantDatabase db = OpenProject();
            try
            {
                ACPDatabase acp = db.ACPDatabaseInternal;
                // HV-1 and HV-3 report the types stored in their object type column. HV-2, with
                // none stored, reports NonGraphicalNotPlaced.
                Assert.Equal(PlantObjectType.NonGraphicalNotPlaced, acp.GetObjectType(_valve1));
                Assert.Equal(PlantObjectType.NonGraphicalNotPlaced, acp.GetObjectType(_valve2));
                Assert.Equal(PlantObjectType.GraphicalNotPlaced, acp.GetObjectType(_valve3));
                // The line's row id passed negated reports Placed. An id found nowhere, 999,
                // reports None.
                Assert.Equal(PlantObjectType.Placed, acp.GetObjectType(-_line));
                Assert.Equal(PlantObjectType.None, acp.GetObjectType(999));
                // The static RelationsManager gives the same type as the ACP database for HV-1.
                Assert.Equal(PlantObjectType.NonGraphicalNotPlaced, RelationsManager.GetObjectType(_valve1));

                // The line's id is built by hand from its part-database row. The valves' ids are
                // built from their ACP row ids by RowIdToPlantObjectId.
                PlantObjectId line = new PlantObjectId(_line, PlantObjectType.Placed, "PipeLines");
                PlantObjectId valve1 = acp.RowIdToPlantObjectId(_valve1);
                PlantObjectId valve2 = acp.RowIdToPlantObjectId(_valve2);
                // AddRelationship takes the owner first. Line over valve succeeds because the only
                // ownership row names PipeLines as owner, while valve over line returns false.
                Assert.True(acp.AddRelationship(line, valve1));
                Assert.False(acp.AddRelationship(valve2, line));

                // GetOwners filtered by class name returns only owners of that class. Filtering by
                // Equipment gives none.
                PlantObjectId owner = Assert.Single(acp.GetOwners(valve1, "PipeLines"));
                Assert.Equal(_line, owner.RowId);
                Assert.True(owner.IsPlaced);
                Assert.Equal("PipeLines", owner.ClassName);
                Assert.Empty(acp.GetOwners(valve1, "Equipment"));
                Assert.Empty(acp.GetOwners(valve2, "PipeLines"));
                // GetOwnedObjects reads the same relationship from the owner's side.
                Assert.Equal(_valve1, Assert.Single(acp.GetOwnedObjects(line, "HandValves")).RowId);
                // The owner id returned by the ACP database can be used to read properties from
                // the part database.
                Assert.Equal("L-1", db.GetObjectProperty(owner, "Tag"));

                // The part's relationships hold those of the part database and those of the ACP database.
                var related = db.GetRelationships(line, RelationshipRole.Main, true);
                // The part database's relationships come first, then the ACP ownership, in that
                // order.
                Assert.Equal(new[] { "LineAssetRelationship", "PipeLinesHandValvesOwnership" }, related.Select(r => r.RelationshipName));
                // RelatedPlantObjectId.RowId is a long, hence the cast of the first element.
                Assert.Equal(new[] { (long)_pump1, _valve1 }, related.Select(r => r.RelatedPlantObjectId.RowId));
                Assert.Equal(new[] { false, true }, related.Select(r => r.IsACPRelationshipType));
                // The line takes the main role in both relationships, so asking for the second
                // role gives nothing.
                Assert.Empty(db.GetRelationships(line, RelationshipRole.Second, false));

                // The same from the relationships read once for all objects.
                acp.UseCacheForRelationships = true;
                // With the cache on, the owners are read from relationships loaded once for all
                // objects. The answers must match the uncached reads.
                Assert.Equal(_line, Assert.Single(acp.GetOwners(valve1, "PipeLines")).RowId);
                // GetOwners without a class name returns owners of any class. HV-2 has none.
                Assert.Empty(acp.GetOwners(valve2));

                acp.DeleteRelationshipBetween(line, valve1);
                // After the relationship is deleted, HV-1 has no owner of any class.
                Assert.Empty(acp.GetOwners(valve1));
            }
            finally
            {
                PlantApplication.CloseProject();
            }
        }

        [Fact]
        public void AcpDatabaseAddsTogglesAndDeletesNotPlacedObjects()
        {
            PlantDatabase db = OpenProject();
            try
            {
                ACPDatabase acp = db.ACPDatabaseInternal;
                PlantObjectId line = new PlantObjectId(_line, PlantObjectType.Placed, "PipeLines");
                // The class definition is built over the ACP database's HandValves table, where
                // new not placed valves are added.
                IClassDefinition valves = new ClassDefinition(acp.PnPDatabase.Tables["HandValves"]);

                // The new valve is created as a non-graphical not placed object owned by the line.
                PlantObjectId added = acp.AddOwnedNPO(line, valves, null, null, false, User.CurrentUser);
                Assert.Equal(PlantObjectType.NonGraphicalNotPlaced, added.ObjectType);
                Assert.Equal("HandValves", added.ClassName);
                Assert.Equal(_line, Assert.Single(acp.GetOwners(added)).RowId);

                // Toggling switches the non-graphical type to the graphical one. The result is
                // read back from the stored type.
                acp.ToggleNPOGraphicalProperty(added);
                Assert.Equal(PlantObjectType.GraphicalNotPlaced, acp.GetObjectType(added.RowId));

                // The three valves of the layout have no owner; the added one keeps its owner.
                Assert.Equal(3, acp.DeleteOrphanNPOs(new System.Collections.Generic.List<string> { "HandValves" }, true));
                // HV-1, HV-2 and HV-3 have no owner and are deleted, leaving only the added valve.
                // The cast to object selects the intended GetObjectsOfClassType overload for the
                // null argument.
                Assert.Equal(new[] { added.RowId }, acp.GetObjectsOfClassType("HandValves", (object)null).Select(o => o.RowId));

                acp.DeleteNPO(added);
                // A deleted not placed object reports None, as an unknown id does.
                Assert.Equal(PlantObjectType.None, acp.GetObjectType(added.RowId));
                // Deleting the valve also removes its ownership, so the line owns nothing.
                Assert.Empty(acp.GetOwnedObjects(line));
            }
            finally
            {
                PlantApplication.CloseProject();
            }
        }

        /// <summary>
        /// The columns arrive as alternating name and type. An odd count runs past the array on the
        /// last pair.
        /// </summary>
        private static PnPTable AddTable(PnPDatabase db, string name, PnPTable baseTable, params object[] columns)
        {
            // The table is added to the database before its columns, so the columns are added to a
            // table the database already holds.
            var table = new PnPTable(name, baseTable, false);
            db.Tables.Add(table);
            for (int i = 0; i < columns.Length; i += 2)
            {
                table.Columns.Add(new PnPColumn((string)columns[i], (System.Type)columns[i + 1]));
            }

            return table;
        }

        /// <summary>
        /// The values arrive as alternating column name and value. The row id is returned after the
        /// row is added, for use as a link or relationship end.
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
