/*
 * Builds a small plant project on disk and drives the spec-driven link plug-in against it through
 * its palette, its commands and its link handler, then asserts what landed in the model's database
 * and drawing. AddSpecAndValve writes the spec sheet, the SQLite catalog, the P&ID rows and the
 * Piping tables, and stores the new row ids in static fields. AddValveConfiguration runs while the
 * project opens, DrawValveAndOpenModel draws the P&ID symbols, and the tests then place, route or
 * check parts. Each test therefore has to call AddSpecAndValve before the others. The Collection
 * attribute stops xUnit from running these tests in parallel with others in that collection, which
 * matters because they share the host application, the static ids and Editor.Input.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PnP3dObjects;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantSpecDriven;
using FenroNor.PlantSpecDriven.Tree;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.Tests.Part017;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.Tests.Part036
{
    /// <summary>
    /// Job 2 behind the licence check: a P&amp;ID valve on a line, whose spec and catalog part
    /// (part family, size record) are assigned, is placed as a 3D part in the open model drawing
    /// with the palette's Place (the spec-driven link's PartPlacer, the host's part tool); the
    /// line is routed as a 3D pipe (PipePlacer, the host's pipe routing command).
    /// </summary>
    [Collection("PlantApplication")]
    public class PlacePartTests
    {
        /// <summary>
        /// One text value per key goes into the spec sheet, the catalog's EngineeringItems row and
        /// the P&amp;ID valve, so the key columns in the configuration match across all three; the
        /// assertions compare the placed SizeRecordId with these same constants.
        /// </summary>
        private const string PartFamily = "3f1c0a52-7d1e-4c8e-9a41-0c6a5b2e8d11";
        private const string SizeRecord = "b2d7e6a0-1c5f-4e3a-8f90-6d4c2a1b3e77";
        private const string PipeSizeRecord = "5e0c2b7a-9d43-4f1e-8b6a-2c7d9e1f4a30";
        /// <summary>
        /// Written by AddSpecAndValve and read later by the drawing helper, the tests and the node
        /// predicates. They are static, so each test must call AddSpecAndValve again to overwrite
        /// the values left by the previous one.
        /// </summary>
        private static int _valveRowId, _lineRowId, _groupRowId, _p3dGroupRowId;

        /// <summary>
        /// Flattens a tree list in pre-order, each node before its descendants: a root A with
        /// children B (which holds C) and D gives A, B, C, D. It only sees nodes that exist at call
        /// time, which is why PlaceFromPalette calls it again after each round of expanding.
        /// </summary>
        private static IEnumerable<DevExpress.XtraTreeList.Nodes.TreeListNode> Nodes(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes) => nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        /// <summary>
        /// Yields the control itself and then every nested child control, depth-first, so callers
        /// can search a whole form for one control type.
        /// </summary>
        private static IEnumerable<System.Windows.Forms.Control> All(System.Windows.Forms.Control c) => new[] { c }.Concat(c.Controls.Cast<System.Windows.Forms.Control>().SelectMany(All));

        /// <summary>
        /// Creates a table derived from baseTable, registers it in the database and adds only
        /// string columns; callers add numeric columns themselves. The base table must already
        /// exist, because it is looked up by name.
        /// </summary>
        private static PnPTable AddTable(PnPDatabase db, string name, string baseTable, params string[] columns)
        {
            var table = new PnPTable(name, db.Tables[baseTable], false);
            db.Tables.Add(table);
            foreach (string column in columns)
            {
                table.Columns.Add(new PnPColumn(column, typeof(string)));
            }

            return table;
        }

        /// <summary>
        /// Adds to the project: the spec CS300 (its spec sheet, a valve and a pipe of DN 100, and its
        /// catalog, which the link configuration reads), a P&amp;ID valve on a line of that spec and
        /// size with the catalog part assigned, the Piping part's valve and piping classes, and the
        /// folder of the spec sheets.
        /// </summary>
        private static void AddSpecAndValve(string folder)
        {
            // The spec files go in a "Spec Sheets" folder, and Project.xml registers it under the
            // name SpecSheets by inserting a ProjectPartDirectories element before the closing
            // Project tag.
            string specs = Path.Combine(folder, "Spec Sheets");
            Directory.CreateDirectory(specs);
            string project = File.ReadAllText(Path.Combine(folder, "Project.xml"));
            File.WriteAllText(Path.Combine(folder, "Project.xml"), project.Replace("</Project>",
                "<ProjectPartDirectories><ProjectPartDirectory name=\"SpecSheets\" relativeDirectoryName=\"Spec Sheets\" /></ProjectPartDirectories></Project>"));

            // The spec sheet is a PnPDatabase saved as CS300.pspx, named after the Spec value that
            // both the line and the valve carry. It has one valve row and one pipe row of DN 100
            // mm.
            var sheet = new PnPDatabase();
            // NominalDiameter is added on its own as a double because AddTable only creates string
            // columns; the pipe table below does the same.
            PnPTable sheetValves = AddTable(sheet, "Valve", PnPDatabase.PnPBase, "PartFamilyId", "NominalUnit", "PartFamilyLongDesc");
            sheetValves.Columns.Add(new PnPColumn("NominalDiameter", typeof(double)));
            // The row's GUID comes from SizeRecord and is set before the row is added; the other
            // values are set after the add.
            PnPRow part = sheetValves.NewRow();
            part[PnPDatabase.PnPGuid] = new Guid(SizeRecord);
            sheetValves.Rows.Add(part);
            part["PartFamilyId"] = PartFamily;
            part["NominalDiameter"] = 100.0;
            part["NominalUnit"] = "mm";
            part["PartFamilyLongDesc"] = "GATE VALVE, FL RF, CL300";
            PnPTable sheetPipes = AddTable(sheet, "Pipe", PnPDatabase.PnPBase, "NominalUnit", "PartFamilyLongDesc");
            sheetPipes.Columns.Add(new PnPColumn("NominalDiameter", typeof(double)));
            // Only the spec sheet holds a pipe row (PipeSizeRecord), since the catalog below has
            // only the valve. The routing test expects this GUID in the routed pipe's
            // SizeRecordId.
            PnPRow pipe = sheetPipes.NewRow();
            pipe[PnPDatabase.PnPGuid] = new Guid(PipeSizeRecord);
            sheetPipes.Rows.Add(pipe);
            pipe["NominalDiameter"] = 100.0;
            pipe["NominalUnit"] = "mm";
            pipe["PartFamilyLongDesc"] = "PIPE, SMLS, PE, ASME B36.10";
            sheet.SaveAs(Path.Combine(specs, "CS300.pspx"));

            // The SQLite catalog CS300.pspc is the data source that AddValveConfiguration points
            // to. Its EngineeringItems row carries the same part family, size record and diameter
            // as the spec sheet's valve, and PnPBase gives that row the class Valve.
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(specs, "CS300.pspc")))
            {
                connection.Open();
                // The statements run in array order, so the tables exist before the inserts.
                foreach (string sql in new[]
                {
                    "create table PnPBase (PnPID integer primary key, PnPClassName text)",
                    "create table EngineeringItems (PnPID integer primary key, PartFamilyId text, SizeRecordId text, NominalDiameter real, NominalUnit text, PartFamilyLongDesc text)",
                    "create table Port (PnPID integer primary key, PortName text, NominalDiameter real, NominalUnit text, EndType text)",
                    "insert into PnPBase values (1, 'Valve')",
                    $"insert into EngineeringItems values (1, '{PartFamily}', '{SizeRecord}', 100, 'mm', 'GATE VALVE, FL RF, CL300')",
                })
                {
                    new SQLiteCommand(sql, connection).ExecuteNonQuery();
                }
            }

            // The P&ID database gets InLineAssets and then HandValves, which derives from it; the
            // order is required because AddTable looks up the base table by name. HandValves adds
            // the columns that the configuration reads: Spec, Size and the two catalog keys.
            var pid = PnPDatabase.Open(Path.Combine(folder, "ProcessPower.dcf"));
            AddTable(pid, "InLineAssets", "EngineeringItems");
            PnPTable valves = AddTable(pid, "HandValves", "InLineAssets", "Spec", "Size", "PartFamilyId", "SizeRecordId");
            // The relationship's role order is Line (one) and then Asset (many), which is also the
            // order of the ids passed to Relate below.
            var lineValves = new PnPRelationshipType("LineInlineAsset");
            lineValves.RoleTypes.Add(new PnPRoleType("Line", "PipeLines", RoleCardinality.One));
            lineValves.RoleTypes.Add(new PnPRoleType("Asset", "EngineeringItems", RoleCardinality.Many));
            pid.RelationshipTypes.Add(lineValves);
            // Spec and Size are added to the existing PipeLines table so the line can carry CS300
            // and 100. The palette's Route takes the line's size and spec from these columns.
            pid.Tables["PipeLines"].Columns.Add(new PnPColumn("Spec", typeof(string)));
            pid.Tables["PipeLines"].Columns.Add(new PnPColumn("Size", typeof(string)));
            // Tag 100-CS300-001 is the value the routing test expects on the 3D pipe, through the
            // PipeLines-to-Pipe map in the configuration.
            PnPRow line = pid.Tables["PipeLines"].NewRow();
            pid.Tables["PipeLines"].Rows.Add(line);
            line["Tag"] = "100-CS300-001";
            line["Spec"] = "CS300";
            line["Size"] = "100";
            PnPRow valve = valves.NewRow();
            valves.Rows.Add(valve);
            // Size is the text "100". The configuration matches it against the catalog's numeric
            // NominalDiameter of 100, while PartFamilyId and SizeRecordId are the keys of the
            // assigned part.
            foreach (var value in new Dictionary<string, string> { ["Tag"] = "HV-101", ["Description"] = "Isolation valve", ["Spec"] = "CS300", ["Size"] = "100", ["PartFamilyId"] = PartFamily, ["SizeRecordId"] = SizeRecord })
            {
                valve[value.Key] = value.Value;
            }

            // The ids are kept for DrawValveAndOpenModel, the palette node predicates and the
            // PnPID checks in the tests.
            _valveRowId = valve.RowId;
            _lineRowId = line.RowId;
            lineValves.Relate(line.RowId, valve.RowId);
            // A P&ID line group tagged 100 holds the line. It gives the palette tree its
            // line-group level, and the routing test expects the model's line group to be linked
            // to it.
            PnPTable groups = AddTable(pid, "PipeLineGroups", PnPDatabase.PnPBase, "Tag");
            PnPRow group = groups.NewRow();
            groups.Rows.Add(group);
            group["Tag"] = "100";
            var groupLines = new PnPRelationshipType("PipeLineGroupRelationship");
            groupLines.RoleTypes.Add(new PnPRoleType("PipeLineGroup", "PipeLineGroups", RoleCardinality.One));
            groupLines.RoleTypes.Add(new PnPRoleType("PipeLine", "PipeLines", RoleCardinality.Many));
            pid.RelationshipTypes.Add(groupLines);
            groupLines.Relate(group.RowId, line.RowId);
            _groupRowId = group.RowId;
            // The database is saved and disposed before the project is opened, so the project
            // loads these rows from disk.
            pid.Save();
            pid.Dispose();

            // The Piping database gets PipeRunComponent with the spec and catalog columns, then
            // Valve and three fitting classes derived from it. The existing Pipe table gets the
            // spec, size and length columns that the routing test reads.
            var piping = PnPDatabase.Open(Path.Combine(folder, "Piping.dcf"));
            AddTable(piping, "PipeRunComponent", "EngineeringItems", "Spec", "PartFamilyId", "SizeRecordId", "PartFamilyLongDesc");
            AddTable(piping, "Valve", "PipeRunComponent");
            foreach (string fitting in new[] { "Elbow", "Reducer", "SingleBranchFitting" })
            {
                AddTable(piping, fitting, "PipeRunComponent");
            }

            foreach (string column in new[] { "Spec", "SizeRecordId", "NominalUnit", "PartFamilyLongDesc" })
            {
                piping.Tables["Pipe"].Columns.Add(new PnPColumn(column, typeof(string)));
            }

            // NominalDiameter and Length are doubles; the test formats them with the invariant
            // culture, so 100.0 reads as "100" and a pipe from x 1200 to x 3200 reads as "2000".
            piping.Tables["Pipe"].Columns.Add(new PnPColumn("NominalDiameter", typeof(double)));
            piping.Tables["Pipe"].Columns.Add(new PnPColumn("Length", typeof(double)));
            // The model's line group of the line number 100, into which the host routes the pipes of that line.
            PnPTable lineGroups = AddTable(piping, "P3dLineGroup", "EngineeringItems", "LineNumberTag");
            PnPRow lineGroup = lineGroups.NewRow();
            lineGroups.Rows.Add(lineGroup);
            lineGroup["LineNumberTag"] = "100";
            _p3dGroupRowId = lineGroup.RowId;
            // The routing test reads this relationship by name and roles, from Part to LineGroup,
            // to find the group the routed pipe was put into.
            var groupParts = new PnPRelationshipType("P3dLineGroupPartRelationship");
            groupParts.RoleTypes.Add(new PnPRoleType("LineGroup", "P3dLineGroup", RoleCardinality.One));
            groupParts.RoleTypes.Add(new PnPRoleType("Part", "EngineeringItems", RoleCardinality.Many));
            piping.RelationshipTypes.Add(groupParts);
            var connections = new PnPRelationshipType("P3dPartConnection");
            connections.RoleTypes.Add(new PnPRoleType("Part1", PnPDatabase.PnPBase, RoleCardinality.Many));
            connections.RoleTypes.Add(new PnPRoleType("Part2", PnPDatabase.PnPBase, RoleCardinality.Many));
            piping.RelationshipTypes.Add(connections);
            piping.Save();
            piping.Dispose();
        }

        /// <summary>
        /// The spec-driven configuration of the P&amp;ID hand valves (and <paramref name="moreClasses"/>): its catalog is the spec's, the
        /// spec is read from the valve's Spec, the part found by its Size, its part family and size
        /// record are the keys of the assigned part, and the placed part gets the valve's Tag and
        /// Description and its PnPID in PIDPnPID; a pipe routed for a line gets the line's Tag.
        /// </summary>
        private static void AddValveConfiguration(string folder, params string[] moreClasses)
        {
            // The settings zip is opened before editing and closed in finally, so it is closed
            // even when building or saving the configuration throws.
            SettingsManager.Instance.OpenZipFile();
            try
            {
                var config = SpecDrivenLinkConfiguration.CreateNew();
                config.Name = "Hand valves";
                // The link reads its catalog from the SQLite file that AddSpecAndValve wrote.
                config.DataSourceSettings.DataSourceType = FenroNor.ElriTor.ExternalData.DataSourceType.SQLite;
                config.DataSourceSettings.DataSourceFileNameInternal = Path.Combine(folder, "Spec Sheets", "CS300.pspc");
                // HandValves always comes first, followed by any extra classes: with "CheckValves"
                // the list is HandValves, CheckValves.
                config.ClassSelectedSettings.ClassNames = new[] { "HandValves" }.Concat(moreClasses).ToList();
                // The name must match the catalog table created with CREATE TABLE
                // EngineeringItems.
                config.ExternalTableSettings.ExternalTableName = "EngineeringItems";
                config.LinkedFieldsSettings.SpecColumn = "Spec";
                // The P&ID Size is compared with the catalog's NominalDiameter, so the valve's
                // "100" finds the catalog row with 100.
                config.LinkedFieldsSettings.ClassSpecColumns = new List<LinkedColumnInfo> { new LinkedColumnInfo { ClassColumn = "Size", ExternalColumn = "NominalDiameter" } };
                // Both catalog keys are marked IsKey. That is why the first test can make Place
                // refuse the valve just by clearing its PartFamilyId.
                config.MappedColumns.Add(new MappedColumnInfo { ClassColumn = "PartFamilyId", ExternalColumn = "PartFamilyId", IsKey = true });
                config.MappedColumns.Add(new MappedColumnInfo { ClassColumn = "SizeRecordId", ExternalColumn = "SizeRecordId", IsKey = true });
                config.AssignCatalogSettings.PartFamilyClassProperty = "PartFamilyId";
                config.AssignCatalogSettings.PartFamilySpecProperty = "PartFamilyId";
                config.OpposingFlangesSettings.AutoPipeEnabled = false;
                // PIDPnPID is the column on 3D rows that holds the P&ID object's PnPID. Add3dValve
                // writes it and the tests read it.
                config.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty = "PIDPnPID";
                // The HandValves-to-Valve map must stay the first entry, because the
                // size-inconsistency test adds its Size pair to element 0.
                config.PID3DRelationshipsSettings.PIDToP3DPropertiesMap = new List<ClassPropertiesMap>
                {
                    new ClassPropertiesMap
                    {
                        PIDClass = "HandValves",
                        P3DClass = "Valve",
                        MappedProperties = new List<PropertyPair>
                        {
                            new PropertyPair { PIDProperty = "Tag", P3DProperty = "Tag", MapProperty = true },
                            new PropertyPair { PIDProperty = "Description", P3DProperty = "Description", MapProperty = true },
                        },
                    },
                    new ClassPropertiesMap
                    {
                        PIDClass = "PipeLines",
                        P3DClass = "Pipe",
                        MappedProperties = new List<PropertyPair> { new PropertyPair { PIDProperty = "Tag", P3DProperty = "Tag", MapProperty = true } },
                    },
                };
                // Save returns the configuration file's path. Its backslashes become forward
                // slashes before the path is added to the collection, and the collection is saved.
                string file = config.Save();
                SettingsManager.Instance.SpecDrivenLinkConfigurationCollection.Add(file.Replace('\\', '/'), true);
                SettingsManager.Instance.SpecDrivenLinkConfigurationCollection.Save(true);
            }
            finally
            {
                SettingsManager.Instance.CloseZipFile();
            }
        }

        /// <summary>Draws the line and the valve in the P&amp;ID drawing (symbols linked to their rows), then opens the model drawing, which becomes the active one.</summary>
        private static void DrawValveAndOpenModel(ProjectManager pm)
        {
            // Single() requires the P&ID part to have exactly one drawing, and the same holds for
            // the model drawing opened at the end.
            var pidPart = pm.PidProjectPartManager;
            var pidDrawing = pidPart.Project.GetPnPDrawingFiles().Single();
            var pidDocument = AcadApp.DocumentManager.Open(pidDrawing.AbsoluteFileName, false);
            using (var tr = pidDocument.Database.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(pidDocument.Database.CurrentSpaceId, OpenMode.ForWrite);
                // The line and then the valve each get a bare Asset symbol in the current space,
                // linked to its row in that drawing. The link call runs inside the transaction,
                // before the commit.
                foreach (int rowId in new[] { _lineRowId, _valveRowId })
                {
                    var symbol = new Autodesk.ProcessPower.PnIDObjects.Asset();
                    space.AppendEntity(symbol);
                    tr.AddNewlyCreatedDBObject(symbol, true);
                    pidPart.DataLinksManager.Link(symbol.ObjectId, rowId, pidDrawing.Id);
                }

                tr.Commit();
            }

            // Opening the model drawing last makes it the active document, and Add3dValve depends
            // on that through MdiActiveDocument.
            AcadApp.DocumentManager.Open(pm.PipingProjectPartManager.Project.GetPnPDrawingFiles().Single().AbsoluteFileName, false);
        }

        /// <summary>A 3D valve in the model drawing (the active one): a new row holding <paramref name="pidPnPId"/> (and the given size), and a part linked to it.</summary>
        private static void Add3dValve(ProjectManager pm, string pidPnPId, string size = null)
        {
            // A new row in the model's Valve table holds the given PnPID. Two calls with the same
            // value give two 3D valves linked to one P&ID valve.
            var part = pm.PipingProjectPartManager;
            PnPTable valves = part.PnPDatabase.Tables["Valve"];
            PnPRow row = valves.NewRow();
            valves.Rows.Add(row);
            row["PIDPnPID"] = pidPnPId;
            // Size is written only when given, because the Valve table has a Size column only in
            // the test that adds one.
            if (size != null)
            {
                row["Size"] = size;
            }

            // The part goes into whatever document is active, so DrawValveAndOpenModel must have
            // opened the model drawing first.
            var document = AcadApp.DocumentManager.MdiActiveDocument;
            using (var tr = document.Database.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(document.Database.CurrentSpaceId, OpenMode.ForWrite);
                var valve = new Part();
                space.AppendEntity(valve);
                tr.AddNewlyCreatedDBObject(valve, true);
                // The entity is committed and then linked to the row, using the id of the model
                // part's single drawing file.
                tr.Commit();
                part.DataLinksManager.Link(valve.ObjectId, row.RowId, part.Project.GetPnPDrawingFiles().Single().Id);
            }
        }

        /// <summary>
        /// Opens the palette, expands its tree (P&amp;ID, the drawing, its line group, the line), selects
        /// the node and clicks Place, with <paramref name="input"/> for the host's prompts; placing
        /// runs from the message queue, as after the click in the host. The palette is hidden again.
        /// </summary>
        private static void PlaceFromPalette(Func<object, bool> isNode, string input)
        {
            // Any palette left open by an earlier call is hidden before the command shows the
            // palette again.
            Manager.HidePalette();
            new PlantSpecDrivenCommands().PelberaPSDPaletteCommand();
            // Searches every visible open form for tree list controls. Single throws unless there
            // is exactly one, so a second visible tree makes the helper fail at once.
            var tree = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Visible).SelectMany(All).OfType<DevExpress.XtraTreeList.TreeList>().Single();
            // Each pass expands the nodes found so far, and their children show up in the next
            // pass. Four passes reach the four levels: P&ID, drawing, line group and line, with
            // the valve under the line.
            for (int depth = 0; depth < 4; depth++)
            {
                Nodes(tree.Nodes).ToList().ForEach(n => n.Expanded = true);
            }

            // The predicate checks each node's Tag. Exactly one node must match, or Single throws.
            tree.FocusedNode = Nodes(tree.Nodes).Single(n => isNode(n.Tag));
            // The Place menu item is a private field of the palette's single TreeUserControl, so
            // it is read by reflection and clicked directly.
            var place = (System.Windows.Forms.ToolStripMenuItem)typeof(TreeUserControl).GetField("_placeToolStripMenuItem", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(All(tree.FindForm()).OfType<TreeUserControl>().Single());
            // Each newline-ended line answers one host prompt; "1200,350,0\n" answers the
            // insertion point. The callers restore the previous input afterwards.
            Editor.Input = new StringReader(input);
            place.PerformClick();
            // Pumps the message queue 20 times with 50 ms pauses, about one second, so the placing
            // work that the click queued can run before the palette is hidden.
            for (int i = 0; i < 20; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }

            Manager.HidePalette();
        }

        [Fact]
        public void APidValveIsPlacedFromThePaletteAsA3dPartWithItsLinkedProperties()
        {
            string folder = PsdTestProject.Create();
            AddSpecAndValve(folder);
            // The shared editor input is saved here and restored in finally, so later tests get it
            // back even if this one fails.
            TextReader previousInput = Editor.Input;
            Dictionary<string, string> placed = null;
            string pidPnPId = null;
            Point3d? placedAt = null;
            bool refused = false;
            try
            {
                // Everything runs on the WinForms thread. The results go into the outer locals and
                // are asserted only after Run returns, outside the project's lifetime.
                WinFormsThread.Run(() =>
                {
                    ProjectManager pm = PsdTestProject.Open(folder, () => AddValveConfiguration(folder));
                    try
                    {
                        DrawValveAndOpenModel(pm);

                        // Without its part family the valve's assigned catalog row differs from it:
                        // Place refuses it and adds no part.
                        PnPRow pidValve = pm.PidProjectPartManager.PnPDatabase.Tables["HandValves"].Select().Single();
                        // An empty part family no longer matches the catalog row's key.
                        // PartFamilyId is restored right after the refused attempt, so the second
                        // Place uses matching data.
                        pidValve["PartFamilyId"] = string.Empty;
                        PlaceFromPalette(tag => tag is InlineObjectDataNode node && node.PlantObjectId.RowId == _valveRowId, "1200,350,0\n");
                        // The refusal is measured as no row at all in the model's Valve table.
                        refused = pm.PipingProjectPartManager.PnPDatabase.Tables["Valve"].Select().Length == 0;
                        pidValve["PartFamilyId"] = PartFamily;

                        // In the palette's tree (P&ID, the drawing, its line group, the line) the
                        // valve is selected and Place is clicked; the host asks for the insertion point.
                        PlaceFromPalette(tag => tag is InlineObjectDataNode node && node.PlantObjectId.RowId == _valveRowId, "1200,350,0\n");
                        // The expected PIDPnPID is formatted by the same utility, from the placed
                        // P&ID valve's id.
                        pidPnPId = PSDUtils.FormatPnPID(new PlantObjectId(_valveRowId, PlantObjectType.Placed), pm.PidProjectPartManager);
                        // SingleOrDefault gives null when nothing was placed; placed then stays
                        // null and Assert.NotNull fails. Two rows would throw instead.
                        PnPRow row = pm.PipingProjectPartManager.PnPDatabase.Tables["Valve"].Select().SingleOrDefault();
                        if (row != null)
                        {
                            placed = new[] { "Tag", "Description", "PIDPnPID", "SizeRecordId" }.ToDictionary(c => c, c => Convert.ToString(row[c]));
                            // The row is mapped back to its drawing entity so the test can check
                            // the insertion point that was typed.
                            ObjectId partId = pm.PipingProjectPartManager.DataLinksManager.RowIdToObjectId(row.RowId);
                            using (var tr = partId.Database.TransactionManager.StartTransaction())
                            {
                                placedAt = ((Part)tr.GetObject(partId, OpenMode.ForRead)).Position;
                            }
                        }
                    }
                    finally
                    {
                        PsdTestProject.Close();
                    }
                }, top => top.Close(), 20000);
            }
            finally
            {
                Editor.Input = previousInput;
            }

            // The refusal is checked before the placed values, so a failure shows which of the two
            // Place runs went wrong.
            Assert.True(refused);
            Assert.NotNull(placed);
            Assert.Equal(new Point3d(1200, 350, 0), placedAt);
            Assert.Equal("HV-101", placed["Tag"]);
            Assert.Equal("Isolation valve", placed["Description"]);
            Assert.Equal(pidPnPId, placed["PIDPnPID"]);
            Assert.Equal(SizeRecord, placed["SizeRecordId"]);
        }

        /// <summary>
        /// A cloud project whose configuration selects a second valve class, added after the
        /// configuration was made and without its columns: opening a working copy loads the
        /// configuration and, after the checking pass and the project's check-out, gives that
        /// class the columns as the class that defines them has them (the spec column's display
        /// name), as in a local project.
        /// </summary>
        [Fact]
        public void OpeningACloudWorkingCopyGivesASelectedClassTheColumnsOfTheClassThatDefinesThem()
        {
            // The store project is first opened with CheckValves already in the configuration,
            // before that class exists. Afterwards the HandValves Spec column gets the display
            // name "Line spec", and CheckValves is created from InLineAssets without any of the
            // configured columns.
            string store = PsdTestProject.Create();
            AddSpecAndValve(store);
            PsdTestProject.AddMiscPart(store);
            WinFormsThread.Run(() =>
            {
                PsdTestProject.Open(store, () => AddValveConfiguration(store, "CheckValves"));
                PsdTestProject.Close();
            }, top => top.Close(), 20000);
            // The store's P&ID database is edited directly on disk while no project is open.
            var pid = PnPDatabase.Open(Path.Combine(store, "ProcessPower.dcf"));
            pid.Tables["HandValves"].SetColumnAttribute("Spec", PnPDatabase.DisplayNameAttribute, "Line spec");
            AddTable(pid, "CheckValves", "InLineAssets");
            pid.Save();
            pid.Dispose();
            // The working copy is made after the edits, so it holds CheckValves without its
            // columns.
            string folder = PsdTestProject.CloudWorkingCopy(store);
            WinFormsThread.Run(() =>
            {
                // The empty callback adds no configuration. Whatever CheckValves gains here comes
                // from opening the working copy with the configuration it already has.
                PsdTestProject.Open(folder, () => { });
                PsdTestProject.Close();
            }, top => top.Close(), 20000);

            // The working copy's own database is read, not the store's, to see what opening it
            // changed.
            pid = PnPDatabase.Open(Path.Combine(folder, "ProcessPower.dcf"));
            string displayName = pid.Tables["CheckValves"].GetColumnAttribute("Spec", PnPDatabase.DisplayNameAttribute);
            pid.Dispose();
            Assert.Equal("Line spec", displayName);
        }

        [Fact]
        public void APidValveLinkedToTwo3dPartsIsReportedWithItsOwnTag()
        {
            string folder = PsdTestProject.Create();
            AddSpecAndValve(folder);
            ObjectLocation location = ObjectLocation.None;
            List<InconsistencyData> inconsistencies = null;
            WinFormsThread.Run(() =>
            {
                ProjectManager pm = PsdTestProject.Open(folder, () => AddValveConfiguration(folder));
                try
                {
                    // Setup matches the placing test, but the check goes straight to the link
                    // handler instead of the palette.
                    DrawValveAndOpenModel(pm);
                    var pidValve = new PlantObjectId(_valveRowId, PlantObjectType.Placed);
                    string pidPnPId = PSDUtils.FormatPnPID(pidValve, pm.PidProjectPartManager);

                    // Two 3D valves in the model drawing both hold the P&ID valve's PnPID in their link property.
                    Add3dValve(pm, pidPnPId);
                    Add3dValve(pm, pidPnPId);

                    // The handler is found by the configuration's name, "Hand valves", set in
                    // AddValveConfiguration.
                    IBaseLink link = pm.ConfigsMng.LinkHandlers.Single(h => h.Name == "Hand valves").BaseLink;
                    // The first out value is discarded; only the location and the list of
                    // inconsistencies are asserted.
                    location = link.GetPIDObjectLocation(pidValve, out _, out inconsistencies);
                }
                finally
                {
                    PsdTestProject.Close();
                }
            }, top => top.Close(), 20000);

            Assert.Equal(ObjectLocation.Inconsistent, location);
            InconsistencyData inconsistency = Assert.Single(inconsistencies);
            Assert.Equal(InconsistencyReason.MultipleLinked3DObject, inconsistency.Reason);
            Assert.Equal("HV-101", inconsistency.PidTag);
        }

        [Fact]
        public void ASizeOnlyThe3dValveHoldsIsReportedAsAnInconsistency()
        {
            string folder = PsdTestProject.Create();
            AddSpecAndValve(folder);
            // The model's Valve table gets a Size column before the project opens, so Add3dValve
            // can write "100" into it.
            var piping = PnPDatabase.Open(Path.Combine(folder, "Piping.dcf"));
            piping.Tables["Valve"].Columns.Add(new PnPColumn("Size", typeof(string)));
            piping.Save();
            piping.Dispose();
            ObjectLocation location = ObjectLocation.None;
            List<InconsistencyData> inconsistencies = null;
            WinFormsThread.Run(() =>
            {
                ProjectManager pm = PsdTestProject.Open(folder, () => AddValveConfiguration(folder));
                try
                {
                    DrawValveAndOpenModel(pm);
                    var pidValve = new PlantObjectId(_valveRowId, PlantObjectType.Placed);

                    // The P&ID valve has no Size; the 3D valve linked to it has Size 100.
                    pm.PidProjectPartManager.DataLinksManager.GetPnPDatabase().GetRow(_valveRowId)["Size"] = null;
                    Add3dValve(pm, PSDUtils.FormatPnPID(pidValve, pm.PidProjectPartManager), "100");

                    var link = (SpecDrivenClassLink)pm.ConfigsMng.LinkHandlers.Single(h => h.Name == "Hand valves").BaseLink;
                    // The Size pair is added to the loaded configuration's HandValves map, element
                    // 0, and marked for the inconsistency check. It exists only in memory, for
                    // this one call.
                    link.LinkConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap[0].MappedProperties.Add(new PropertyPair { PIDProperty = "Size", P3DProperty = "Size", UseForInconsistencyCheck = true });
                    location = link.GetPIDObjectLocation(pidValve, out _, out inconsistencies);
                }
                finally
                {
                    PsdTestProject.Close();
                }
            }, top => top.Close(), 20000);

            Assert.Equal(ObjectLocation.Inconsistent, location);
            var size = Assert.Single(Assert.Single(inconsistencies).PropertiesList);
            // The text joins the property name, the P&ID value and the 3D value: name Size, empty
            // P&ID value, 3D value 100, so "Size=/100".
            Assert.Equal("Size=/100", size.PidProperty + "=" + size.PidPropertyValue + "/" + size.P3dPropertyValue);
        }

        [Fact]
        public void TheMainWindowKeepsTheSpecDrivenConfigurationOnceA3dObjectIsLinked()
        {
            string folder = PsdTestProject.Create();
            AddSpecAndValve(folder);
            Status? status = null;
            bool active = false;
            WinFormsThread.Run(() =>
            {
                ProjectManager pm = PsdTestProject.Open(folder, () => AddValveConfiguration(folder));
                try
                {
                    // A 3D object linked to its P&ID object holds that object's id (a GUID) in PIDPnPID; then the main window opens.
                    PsdTestProject.PlaceP3dPump(pm, PSDUtils.FormatPnPID(new PlantObjectId(PsdTestProject.PidPumpRowId, PlantObjectType.Placed), pm.PidProjectPartManager));
                    PlantSpecDrivenCommands.PelberaPSDCommand();
                    IConfigHandler handler = pm.ConfigsMng.LinkHandlers.Single(h => h.Name == "Hand valves");
                    status = handler.ConfigStatus.Status;
                    // Being active is compared by reference with the handler found by its name.
                    active = pm.ConfigsMng.ActiveSpecConfigHandler == handler;
                }
                finally
                {
                    PsdTestProject.Close();
                }
            }, top => top.Close(), 20000);

            Assert.Equal(Status.Success, status);
            Assert.True(active);
        }

        /// <summary><paramref name="groupLinkedBefore"/>: the model's line group already holds the PnPID of another P&amp;ID line group, which then stays its link.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void APidLineIsRoutedFromThePaletteAsA3dPipeWithItsLinkedProperties(bool groupLinkedBefore)
        {
            string folder = PsdTestProject.Create();
            AddSpecAndValve(folder);
            TextReader previousInput = Editor.Input;
            TextWriter previousOutput = Editor.Output;
            Dictionary<string, string> placed = null;
            string pidPnPId = null, groupPnPId = null, linkedGroupPnPId = null;
            int[] groupOfPipe = null;
            Pipe pipe = null;
            try
            {
                WinFormsThread.Run(() =>
                {
                    ProjectManager pm = PsdTestProject.Open(folder, () => AddValveConfiguration(folder));
                    try
                    {
                        DrawValveAndOpenModel(pm);
                        // By default the expected link is the P&ID group that holds the line. With
                        // groupLinkedBefore, a new P&ID group row is added and the model's line
                        // group is linked to it first, and that group is then expected to stay its
                        // link.
                        int linkedGroup = _groupRowId;
                        if (groupLinkedBefore)
                        {
                            PnPTable pidGroups = pm.PidProjectPartManager.PnPDatabase.Tables["PipeLineGroups"];
                            PnPRow other = pidGroups.NewRow();
                            pidGroups.Rows.Add(other);
                            linkedGroup = other.RowId;
                            pm.PipingProjectPartManager.PnPDatabase.GetRow(_p3dGroupRowId)["PIDPnPID"] = PSDUtils.FormatPnPID(new PlantObjectId(linkedGroup, PlantObjectType.Placed), pm.PidProjectPartManager);
                        }

                        // Route on the line sends the host's pipe routing command, with the line's
                        // size and spec, to the command line; the host runs it after the click and
                        // it asks for the points of the pipe.
                        PlaceFromPalette(tag => tag is ObjectDataNode node && node.NodeType == DataNodeType.PipeLineSegment && node.PlantObjectId.RowId == _lineRowId, "1200,350,0\n3200,350,0\n\n");
                        // The host's command runner is loaded by reflection from AcadHost.exe in
                        // the test bin folder. It reads from Editor.Input and writes to a null
                        // writer, and each queued line is passed to Execute until no queued input
                        // is left.
                        Type hostType = Assembly.LoadFrom(Path.Combine(TestPaths.BinDir, "AcadHost.exe")).GetType("AcadHost.CommandHost");
                        object host = Activator.CreateInstance(hostType, Editor.Input, TextWriter.Null);
                        while (Editor.HasQueuedInput)
                        {
                            hostType.GetMethod("Execute").Invoke(host, new object[] { Editor.ReadInputLine() });
                        }

                        // The expected PnPIDs are formatted for the line and for the group that
                        // should end up linked, which is the other group when groupLinkedBefore is
                        // true.
                        pidPnPId = PSDUtils.FormatPnPID(new PlantObjectId(_lineRowId, PlantObjectType.Placed), pm.PidProjectPartManager);
                        groupPnPId = PSDUtils.FormatPnPID(new PlantObjectId(linkedGroup, PlantObjectType.Placed), pm.PidProjectPartManager);
                        linkedGroupPnPId = Convert.ToString(pm.PipingProjectPartManager.PnPDatabase.GetRow(_p3dGroupRowId)["PIDPnPID"]);
                        PnPRow row = pm.PipingProjectPartManager.PnPDatabase.Tables["Pipe"].Select().SingleOrDefault();
                        if (row != null)
                        {
                            // The relationship is followed from the pipe in role Part to its
                            // LineGroup row ids. A single id equal to the model's group row means
                            // the pipe went into that group.
                            groupOfPipe = pm.PipingProjectPartManager.DataLinksManager.GetRelatedRowIds("P3dLineGroupPartRelationship", "Part", row.RowId, "LineGroup").Cast<int>().ToArray();
                            // The invariant culture makes the double columns compare as "100" and
                            // "2000" whatever the machine's culture is.
                            placed = new[] { "Tag", "PIDPnPID", "Spec", "NominalDiameter", "SizeRecordId", "Length" }.ToDictionary(c => c, c => Convert.ToString(row[c], System.Globalization.CultureInfo.InvariantCulture));
                            ObjectId pipeId = pm.PipingProjectPartManager.DataLinksManager.RowIdToObjectId(row.RowId);
                            using (var tr = pipeId.Database.TransactionManager.StartTransaction())
                            {
                                pipe = (Pipe)tr.GetObject(pipeId, OpenMode.ForRead);
                            }
                        }
                    }
                    finally
                    {
                        PsdTestProject.Close();
                    }
                }, top => top.Close(), 20000);
            }
            finally
            {
                // Both shared editor streams are restored, since routing replaced the input and
                // may write output.
                Editor.Input = previousInput;
                Editor.Output = previousOutput;
            }

            Assert.NotNull(placed);
            Assert.Equal(new Point3d(1200, 350, 0), pipe.StartPoint);
            Assert.Equal(new Point3d(3200, 350, 0), pipe.EndPoint);
            Assert.Equal("100-CS300-001", placed["Tag"]);
            Assert.Equal(pidPnPId, placed["PIDPnPID"]);
            Assert.Equal("CS300", placed["Spec"]);
            Assert.Equal("100", placed["NominalDiameter"]);
            Assert.Equal(PipeSizeRecord, placed["SizeRecordId"]);
            // 2000 is the distance between the two typed points, 3200 minus 1200 along x.
            Assert.Equal("2000", placed["Length"]);

            // The host routed the pipe into the model's line group of the line's number, and the plug-in linked that group to the P&ID line group
            // (or kept the one it was linked to).
            Assert.Equal(new[] { _p3dGroupRowId }, groupOfPipe);
            Assert.Equal(groupPnPId, linkedGroupPnPId);
        }
    }
}
