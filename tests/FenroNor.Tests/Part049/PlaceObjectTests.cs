using System.IO;
using System.Linq;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.Styles;
using FenroNor.AcPlant.ACP;
using FenroNor.ElriTor;
using FenroNor.PlantDataManagerPlugin;
using FenroNor.PlantDataManagerPlugin.GNPO;
using FenroNor.Tests.Part017;
using System.Windows.Forms;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.Tests.Part049
{
    /// <summary>
    /// The not placed objects page (under Xvfb): the project's not placed hand valve HV-1 is placed in the
    /// open drawing D-1 with its class's symbol, and is then an object of the drawing, no longer a not placed one;
    /// a not placed control valve, added as the data manager adds it, is placed with its not placed actuator.
    /// </summary>
    [Collection("PlantApplication")]
    public class PlaceObjectTests
    {
        [Fact]
        public void NotPlacedControlValveIsPlacedWithItsActuator()
        {
            string folder = PdmTestProject.Create(out _);
            // The project's ACP classes of control valves, valve bodies and actuators; a control valve owns its actuator.
            string acpFile = Path.Combine(folder, "ACPlantTools", AcPlant.Database.PlantDatabase.ACPProcessPowerFileName);
            PnPDatabase acp = PnPDatabase.Open(acpFile);
            PnPTable acpRoot = acp.Tables[PnPDatabase.PnPBase];
            PdmTestProject.AddTable(acp, "ControlValve", acpRoot, "Tag", typeof(string));
            PdmTestProject.AddTable(acp, "GateValveBody", acpRoot);
            PdmTestProject.AddTable(acp, "DiaphragmActuator", PdmTestProject.AddTable(acp, "Actuators", acpRoot));
            PdmTestProject.AddRow(acp.Tables["ACPRelationshipTypes"], "Owner", "ControlValve", "Owned", "Actuators");
            acp.SaveAs(acpFile);

            PnPRow[] valves = null, actuators = null;
            int npos = -1;
            Place(folder, new AssetStyle { Name = "CV", ClassName = "ControlValve", SymbolName = "CV" }, pid =>
            {
                PnPTable root = pid.Tables[PnPDatabase.PnPBase];
                PdmTestProject.AddTable(pid, "ControlValve", root, "Tag", typeof(string)).SetTableAttribute("GraphicalStyleName", "CV", "String");
                PdmTestProject.AddTable(pid, "GateValveBody", root);
                PdmTestProject.AddTable(pid, "DiaphragmActuator", PdmTestProject.AddTable(pid, "Actuators", root));
                var valveActuators = new PnPRelationshipType("AssetNonEngineeringRelationship");
                valveActuators.RoleTypes.Add(new PnPRoleType("Asset", "ControlValve", RoleCardinality.Many));
                valveActuators.RoleTypes.Add(new PnPRoleType("NonEngineering", "Actuators", RoleCardinality.Many));
                pid.RelationshipTypes.Add(valveActuators);
            }, a => a.AddNPO(ClassOf(a, "ControlValve"), ClassOf(a, "GateValveBody"), ClassOf(a, "DiaphragmActuator"), null, true, PlantToolsCommon.User.CurrentUser), (a, pid) =>
            {
                // The graphical control valve of body GateValveBody and actuator DiaphragmActuator, as the data manager adds it.
                valves = pid.Tables["ControlValve"].Select();
                actuators = pid.Tables["DiaphragmActuator"].Select();
                npos = a.GetObjectsOfClassType("ControlValve").Count + a.GetObjectsOfClassType("Actuators").Count;
            });

            Assert.Single(valves);
            Assert.Single(actuators);
            Assert.Equal(0, npos);
        }

        [Fact]
        public void NotPlacedPipeLineIsDrawnWithItsGroup()
        {
            string folder = PdmTestProject.Create(out _);
            // The project's not placed pipe line PL-1, owned by its not placed line group.
            string acpFile = Path.Combine(folder, "ACPlantTools", AcPlant.Database.PlantDatabase.ACPProcessPowerFileName);
            PnPDatabase acp = PnPDatabase.Open(acpFile);
            PnPTable acpRoot = acp.Tables[PnPDatabase.PnPBase];
            int line = PdmTestProject.AddRow(PdmTestProject.AddTable(acp, "PipeLines", PdmTestProject.AddTable(acp, "Lines", acpRoot), "Tag", typeof(string)),
                "Tag", "PL-1", ACPDatabase.ObjectTypeColumn, (int)PlantObjectType.GraphicalNotPlaced);
            int group = PdmTestProject.AddRow(PdmTestProject.AddTable(acp, "PipeLineGroup", acpRoot, "Tag", typeof(string)), "Tag", "G-1");
            Own(acp, "PipeLineGroup", group, "Lines", line);
            acp.SaveAs(acpFile);

            PnPRow[] lines = null, groups = null;
            int npos = -1;
            System.IO.TextReader previousInput = Editor.Input;
            // The line's points, as typed at the prompts of the line command, then Enter.
            Editor.Input = new StringReader("0,0\n100,0\n\n");
            try
            {
                Place(folder, new LineStyle { Name = "PL", ClassName = "PipeLines" }, pid =>
                {
                    PnPTable root = pid.Tables[PnPDatabase.PnPBase];
                    PdmTestProject.AddTable(pid, "PipeLines", PdmTestProject.AddTable(pid, "Lines", root), "Tag", typeof(string)).SetTableAttribute("GraphicalStyleName", "PL", "String");
                    PdmTestProject.AddTable(pid, "PipeLineGroup", root, "Tag", typeof(string));
                    var groupLines = new PnPRelationshipType("PipeLineGroupRelationship");
                    groupLines.RoleTypes.Add(new PnPRoleType("PipeLine", "PipeLines", RoleCardinality.Many));
                    groupLines.RoleTypes.Add(new PnPRoleType("PipeLineGroup", "PipeLineGroup", RoleCardinality.One));
                    pid.RelationshipTypes.Add(groupLines);
                }, a => a.GetObjectsOfClassType("PipeLines").Single(), (a, pid) =>
                {
                    lines = pid.Tables["PipeLines"].Select("Tag = 'PL-1'");
                    groups = pid.Tables["PipeLineGroup"].Select("Tag = 'G-1'");
                    npos = a.GetObjectsOfClassType("Lines").Count + a.GetObjectsOfClassType("PipeLineGroup").Count;
                });
            }
            finally
            {
                Editor.Input = previousInput;
            }

            Assert.Single(lines);
            Assert.Single(groups);
            Assert.Equal(0, npos);
        }

        [Fact]
        public void NotPlacedObjectIsPlacedInTheDrawing()
        {
            string folder = PdmTestProject.Create(out _);
            PnPRow[] placed = null;
            int links = 0;
            int npos = -1;
            Place(folder, new AssetStyle { Name = "HV", ClassName = "HandValves", SymbolName = "HV" }, pid =>
            {
                // The P&ID class of hand valves, drawn with the symbol style "HV" of the drawing.
                var valves = new PnPTable("HandValves", pid.Tables[PnPDatabase.PnPBase], false);
                pid.Tables.Add(valves);
                valves.Columns.Add(new PnPColumn("Tag", typeof(string)));
                valves.SetTableAttribute("GraphicalStyleName", "HV", "String");
            }, a => a.GetObjectsOfClassType("HandValves").Single(), (a, pid) =>
            {
                placed = pid.Tables["HandValves"].Select("Tag = 'HV-1'");
                links = placed.Length == 1 ? PlantApplication.ProjectPart("PnId").DataLinksManager.FindAcPpObjectIds(placed[0].RowId).Count : 0;
                npos = a.GetObjectsOfClassType("HandValves").Count;
            });

            Assert.Single(placed);
            Assert.Equal(1, links);
            Assert.Equal(0, npos);
        }

        /// <summary>
        /// The placer of HV-1 places it; once the placement command has ended and the placer has let its tool go, a further
        /// Eval runs no tool again: the drawing gets no second hand valve.
        /// </summary>
        [Fact]
        public void PlacerWhosePlacementEndedRunsNoToolAgain()
        {
            string folder = PdmTestProject.Create(out _);
            int rows = -1;
            PlaceAndEvalAgain(folder, new AssetStyle { Name = "HV", ClassName = "HandValves", SymbolName = "HV" }, pid =>
            {
                PdmTestProject.AddTable(pid, "HandValves", pid.Tables[PnPDatabase.PnPBase], "Tag", typeof(string)).SetTableAttribute("GraphicalStyleName", "HV", "String");
            }, (database, doc, dwgGuid) => new ObjectPlacerGraphicalObject(PlantApplication.ProjectPart("PnId"), database, doc, dwgGuid,
                ((ACPDatabase)database.ACPDatabase).GetObjectsOfClassType("HandValves").Single()),
                pid => rows = pid.Tables["HandValves"].Select().Length);

            Assert.Equal(1, rows);
        }

        /// <summary>The same for the placer of a not placed control valve: Eval after its placement places no second valve.</summary>
        [Fact]
        public void ControlValvePlacerWhosePlacementEndedRunsNoToolAgain()
        {
            string folder = PdmTestProject.Create(out _);
            string acpFile = Path.Combine(folder, "ACPlantTools", AcPlant.Database.PlantDatabase.ACPProcessPowerFileName);
            PnPDatabase acp = PnPDatabase.Open(acpFile);
            PnPTable acpRoot = acp.Tables[PnPDatabase.PnPBase];
            PdmTestProject.AddTable(acp, "ControlValve", acpRoot, "Tag", typeof(string));
            PdmTestProject.AddTable(acp, "GateValveBody", acpRoot);
            PdmTestProject.AddTable(acp, "DiaphragmActuator", PdmTestProject.AddTable(acp, "Actuators", acpRoot));
            PdmTestProject.AddRow(acp.Tables["ACPRelationshipTypes"], "Owner", "ControlValve", "Owned", "Actuators");
            acp.SaveAs(acpFile);

            int rows = -1;
            PlaceAndEvalAgain(folder, new AssetStyle { Name = "CV", ClassName = "ControlValve", SymbolName = "CV" }, pid =>
            {
                PnPTable root = pid.Tables[PnPDatabase.PnPBase];
                PdmTestProject.AddTable(pid, "ControlValve", root, "Tag", typeof(string)).SetTableAttribute("GraphicalStyleName", "CV", "String");
                PdmTestProject.AddTable(pid, "GateValveBody", root);
                PdmTestProject.AddTable(pid, "DiaphragmActuator", PdmTestProject.AddTable(pid, "Actuators", root));
                var valveActuators = new PnPRelationshipType("AssetNonEngineeringRelationship");
                valveActuators.RoleTypes.Add(new PnPRoleType("Asset", "ControlValve", RoleCardinality.Many));
                valveActuators.RoleTypes.Add(new PnPRoleType("NonEngineering", "Actuators", RoleCardinality.Many));
                pid.RelationshipTypes.Add(valveActuators);
            }, (database, doc, dwgGuid) =>
            {
                var a = (ACPDatabase)database.ACPDatabase;
                PlantObjectId valve = a.AddNPO(ClassOf(a, "ControlValve"), ClassOf(a, "GateValveBody"), ClassOf(a, "DiaphragmActuator"), null, true, PlantToolsCommon.User.CurrentUser);
                return new ObjectPlacerGraphicalObjectControlValve(PlantApplication.ProjectPart("PnId"), database, doc, dwgGuid, valve, a.GetOwnedObjects(valve, false).Single());
            }, pid => rows = pid.Tables["ControlValve"].Select().Length);

            Assert.Equal(1, rows);
        }

        /// <summary>The same for the placer of a not placed pipe line: Eval after its line is drawn draws no second line.</summary>
        [Fact]
        public void LinePlacerWhosePlacementEndedRunsNoToolAgain()
        {
            string folder = PdmTestProject.Create(out _);
            string acpFile = Path.Combine(folder, "ACPlantTools", AcPlant.Database.PlantDatabase.ACPProcessPowerFileName);
            PnPDatabase acp = PnPDatabase.Open(acpFile);
            PnPTable acpRoot = acp.Tables[PnPDatabase.PnPBase];
            int line = PdmTestProject.AddRow(PdmTestProject.AddTable(acp, "PipeLines", PdmTestProject.AddTable(acp, "Lines", acpRoot), "Tag", typeof(string)),
                "Tag", "PL-1", ACPDatabase.ObjectTypeColumn, (int)PlantObjectType.GraphicalNotPlaced);
            int group = PdmTestProject.AddRow(PdmTestProject.AddTable(acp, "PipeLineGroup", acpRoot, "Tag", typeof(string)), "Tag", "G-1");
            Own(acp, "PipeLineGroup", group, "Lines", line);
            acp.SaveAs(acpFile);

            int rows = -1;
            System.IO.TextReader previousInput = Editor.Input;
            // The points of the line, then Enter; and the same again for any second line command.
            Editor.Input = new StringReader("0,0\n100,0\n\n0,50\n100,50\n\n");
            try
            {
                PlaceAndEvalAgain(folder, new LineStyle { Name = "PL", ClassName = "PipeLines" }, pid =>
                {
                    PnPTable root = pid.Tables[PnPDatabase.PnPBase];
                    PdmTestProject.AddTable(pid, "PipeLines", PdmTestProject.AddTable(pid, "Lines", root), "Tag", typeof(string)).SetTableAttribute("GraphicalStyleName", "PL", "String");
                    PdmTestProject.AddTable(pid, "PipeLineGroup", root, "Tag", typeof(string));
                    var groupLines = new PnPRelationshipType("PipeLineGroupRelationship");
                    groupLines.RoleTypes.Add(new PnPRoleType("PipeLine", "PipeLines", RoleCardinality.Many));
                    groupLines.RoleTypes.Add(new PnPRoleType("PipeLineGroup", "PipeLineGroup", RoleCardinality.One));
                    pid.RelationshipTypes.Add(groupLines);
                }, (database, doc, dwgGuid) =>
                {
                    var a = (ACPDatabase)database.ACPDatabase;
                    PlantObjectId lineId = a.GetObjectsOfClassType("PipeLines").Single();
                    return new ObjectPlacerLine(PlantApplication.ProjectPart("PnId"), database, doc, dwgGuid, lineId, a.GetOwners(lineId, "PipeLineGroup")[0]);
                }, pid => rows = pid.Tables["PipeLines"].Select().Length);
            }
            finally
            {
                Editor.Input = previousInput;
            }

            Assert.Equal(1, rows);
        }

        /// <summary>
        /// A fresh project (no data files: the host makes the parts' databases) opens the page's view with no error; the page's
        /// drawings tree, whose checks pick the drawings it shows the objects of, lists the P&amp;ID part's drawings, one in a folder under the folder;
        /// the project view's root class lists no object (the host's project and drawing rows are none).
        /// </summary>
        [Fact]
        public void PageOpensOnAProjectWhoseDataFilesTheHostMade()
        {
            string folder = TestPaths.NewTempDir("plant049_");
            File.WriteAllText(Path.Combine(folder, "Project.xml"), "<PlantProject Name=\"New\" Version=\"24.3\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" /><ProjectPart Name=\"Piping\" Folder=\"Plant 3D Models\" Database=\"Piping.dcf\" />" +
                "<ProjectPart Name=\"Misc\" Folder=\"Related Files\" /></PlantProject>");
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG", "Area 1"));
            File.WriteAllText(Path.Combine(folder, "PID DWG", "D-1.dwg"), "");
            File.WriteAllText(Path.Combine(folder, "PID DWG", "Area 1", "D-2.dwg"), "");
            string[] listed = null;
            int objects = -1;
            PdmTestProject.RunInHostShowingNoWindow(() =>
            {
                PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
                new PlantDataManagerExtApp().Initialize();
                new PelberaPlantDataManagerCommands().ImportData();
                Form palette = Application.OpenForms.Cast<Form>().Single(f => f.Text == "PlantDataManager");
                TabControl pages = WinFormsThread.Find<TabControl>(palette).Single();
                pages.SelectedTab = pages.TabPages.Cast<TabPage>().Single(p => p.Text == Manager.Instance.GNPO);
                System.Collections.Generic.IEnumerable<string> Paths(DevExpress.XtraTreeList.Nodes.TreeListNode node, string path) =>
                    node.Nodes.SelectMany(n => Paths(n, path + "/" + n.GetDisplayText(0)).Prepend(path + "/" + n.GetDisplayText(0)));
                listed = WinFormsThread.Find<DevExpress.XtraTreeList.TreeList>(palette).Single(t => t.Name == "_treeListDrawings").Nodes.SelectMany(root => Paths(root, "")).ToArray();
                var classes = WinFormsThread.Find<DevExpress.XtraTreeList.TreeList>(palette).Single(t => t.Name == "treeListViews");
                classes.FocusedNode = classes.Nodes[0];
                objects = ((DevExpress.XtraGrid.Views.Grid.GridView)WinFormsThread.Find<DevExpress.XtraGrid.GridControl>(palette).Single(g => g.Name == "gridControlRecords").MainView).RowCount;
                palette.Hide();
            });

            Assert.Equal(new[] { "/Area 1", "/Area 1/D-2", "/D-1" }, listed);
            Assert.Equal(0, objects);
        }

        /// <summary>
        /// On the page's drawing view the user checks drawing D-1 in the drawings tree (the space key on its node) and picks the class
        /// of hand valves: the page lists D-1's not placed HV-2 (added in D-1 as the data manager adds it), not HV-1, which is in no drawing;
        /// unchecked again, D-1 leaves the page listing nothing.
        /// </summary>
        [Fact]
        public void CheckedDrawingShowsItsNotPlacedObjects()
        {
            string folder = PdmTestProject.Create(out _);
            object[] listed = null, afterUncheck = null;
            PdmTestProject.RunInHostShowingNoWindow(() =>
            {
                PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
                PnPDatabase pid = PlantApplication.ProjectPart("PnId").DataLinksManager.GetPnPDatabase();
                PdmTestProject.AddTable(pid, "HandValves", pid.Tables[PnPDatabase.PnPBase], "Tag", typeof(string));
                new PlantDataManagerExtApp().Initialize();
                new PelberaPlantDataManagerCommands().ImportData();
                Form palette = Application.OpenForms.Cast<Form>().Single(f => f.Text == "PlantDataManager");
                TabControl pages = WinFormsThread.Find<TabControl>(palette).Single();
                pages.SelectedTab = pages.TabPages.Cast<TabPage>().Single(p => p.Text == Manager.Instance.GNPO);
                var acp = (ACPDatabase)((GNPOController)Manager.Instance.GetControllerFromName(Manager.Instance.GNPO)).ActiveProjectPartModel.Database.ACPDatabase;
                acp.SetObjectProperty(acp.AddNPO(ClassOf(acp, "HandValves"), null, null, PdmTestProject.DrawingGuid, true, PlantToolsCommon.User.CurrentUser), "Tag", "HV-2");

                var views = WinFormsThread.Find<DevExpress.XtraEditors.ComboBoxEdit>(palette).Single(c => c.Name == "comboBoxEditViews");
                views.SelectedItem = views.Properties.Items.OfType<DrawingViewHandler>().Single();
                var drawings = WinFormsThread.Find<DevExpress.XtraTreeList.TreeList>(palette).Single(t => t.Name == "_treeListDrawings");
                drawings.FocusedNode = drawings.FindNode(n => n.GetDisplayText(0) == "D-1");
                void PressSpace() => typeof(TreeView).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(drawings, new object[] { new KeyEventArgs(Keys.Space) });
                PressSpace();
                var classes = WinFormsThread.Find<DevExpress.XtraTreeList.TreeList>(palette).Single(t => t.Name == "treeListViews");
                classes.FocusedNode = classes.FindNode(n => n.GetDisplayText(0) == "HandValves");
                var records = (DevExpress.XtraGrid.Views.Grid.GridView)WinFormsThread.Find<DevExpress.XtraGrid.GridControl>(palette).Single(g => g.Name == "gridControlRecords").MainView;
                listed = Enumerable.Range(0, records.RowCount).Select(i => records.GetRowCellValue(i, "HandValves_Tag")).ToArray();
                PressSpace();
                afterUncheck = Enumerable.Range(0, records.RowCount).Select(i => records.GetRowCellValue(i, "HandValves_Tag")).ToArray();
                palette.Hide();
            });

            Assert.Equal(new object[] { "HV-2" }, listed);
            Assert.Empty(afterUncheck);
        }

        /// <summary>The project closes with the page shown: the page lets its views go with no error (#01053).</summary>
        [Fact]
        public void ProjectClosesWithThePageShown()
        {
            string folder = PdmTestProject.Create(out _);
            PdmTestProject.RunInHostShowingNoWindow(() =>
            {
                PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
                new PlantDataManagerExtApp().Initialize();
                new PelberaPlantDataManagerCommands().ImportData();
                TabControl pages = WinFormsThread.Find<TabControl>(Application.OpenForms.Cast<Form>().Single(f => f.Text == "PlantDataManager")).Single();
                pages.SelectedTab = pages.TabPages.Cast<TabPage>().Single(p => p.Text == Manager.Instance.GNPO);
                PlantApplication.CloseProject();
            });
        }

        /// <summary>
        /// The page shown before any project opens loads the project that opens then; with only drawings shown (not all
        /// objects), Select All of the drawings tree's menu selects the drawing in a folder too.
        /// </summary>
        [Fact]
        public void PageShownBeforeTheProjectOpensLoadsItAndSelectAllTakesDrawingsInFolders()
        {
            string folder = TestPaths.NewTempDir("plant049_");
            File.WriteAllText(Path.Combine(folder, "Project.xml"), "<PlantProject Name=\"New\" Version=\"24.3\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" /><ProjectPart Name=\"Misc\" Folder=\"Related Files\" /></PlantProject>");
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG", "Area 1"));
            File.WriteAllText(Path.Combine(folder, "PID DWG", "D-1.dwg"), "");
            File.WriteAllText(Path.Combine(folder, "PID DWG", "Area 1", "D-2.dwg"), "");
            int selected = -1;
            PdmTestProject.RunInHostShowingNoWindow(() =>
            {
                new PlantDataManagerExtApp().Initialize();
                new PelberaPlantDataManagerCommands().ImportData();
                Form palette = Application.OpenForms.Cast<Form>().Single(f => f.Text == "PlantDataManager");
                TabControl pages = WinFormsThread.Find<TabControl>(palette).Single();
                pages.SelectedTab = pages.TabPages.Cast<TabPage>().Single(p => p.Text == Manager.Instance.GNPO);
                PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
                var views = WinFormsThread.Find<DevExpress.XtraEditors.ComboBoxEdit>(palette).Single(c => c.Name == "comboBoxEditViews");
                views.SelectedItem = views.Properties.Items.OfType<DrawingViewHandler>().Single();
                var options = Manager.Instance.Settings.ViewOptions;
                bool showAll = options.ShowAllObjects;
                options.ShowAllObjects = false;
                try
                {
                    var args = new DevExpress.XtraTreeList.PopupMenuShowingEventArgs(null, System.Drawing.Point.Empty) { Menu = new DevExpress.Utils.Menu.DXPopupMenu() };
                    typeof(GNPOView).GetMethod("OnTreeListDrawingsPopupMenuShowing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(WinFormsThread.Find<GNPOView>(palette).Single(), new object[] { null, args });
                    args.Menu.Items[0].PerformClick();
                    selected = ((GNPOController)Manager.Instance.GetControllerFromName(Manager.Instance.GNPO)).ActiveProjectPartModel?.SelectedDrawings.Count ?? 0;
                }
                finally
                {
                    options.ShowAllObjects = showAll;
                }
                palette.Hide();
            });

            Assert.Equal(2, selected);
        }

        private static AcPlant.Database.ClassDefinition ClassOf(ACPDatabase acp, string name) => new AcPlant.Database.ClassDefinition(acp.PnPDatabase.Tables[name]);

        /// <summary>The ACP relationship type of the two classes (as the ACP database names it) and the owner row owning the owned one.</summary>
        private static void Own(PnPDatabase acp, string ownerClass, int owner, string ownedClass, int owned)
        {
            PdmTestProject.AddRow(acp.Tables["ACPRelationshipTypes"], "Owner", ownerClass, "Owned", ownedClass);
            var ownership = new PnPRelationshipType(ownerClass + ownedClass + "Ownership");
            ownership.RoleTypes.Add(new PnPRoleType(ACPDatabase.OwnerRole, ownerClass, RoleCardinality.Many));
            ownership.RoleTypes.Add(new PnPRoleType(ACPDatabase.OwnedRole, ownedClass, RoleCardinality.Many));
            acp.RelationshipTypes.Add(ownership);
            ownership.Relate(owner, owned);
        }

        /// <summary>
        /// Opens the project with the P&amp;ID classes <paramref name="classes"/> adds and the open drawing D-1 holding the
        /// style <paramref name="style"/>, places the not placed object <paramref name="pick"/> names from the GNPO page,
        /// closes the drawing and hands the ACP and P&amp;ID databases to <paramref name="check"/>; the page shows no window (an error) on the way.
        /// </summary>
        private static void Place(string folder, Style style, System.Action<PnPDatabase> classes, System.Func<ACPDatabase, PlantObjectId> pick, System.Action<ACPDatabase, PnPDatabase> check)
        {
            OnGnpoPage(folder, style, classes, (controller, pid, doc) =>
            {
                var acp = (ACPDatabase)controller.ActiveProjectPartModel.Database.ACPDatabase;

                controller.ActiveProjectPartModel.PlaceObject(pick(acp));
                // The drawing is closed after placing: the page keeps the drawing's changes of not placed objects.
                doc.CloseAndDiscard();

                check(acp, pid);
            });
        }

        /// <summary>
        /// As <see cref="Place"/>, but with the placer <paramref name="placer"/> makes for the open drawing D-1 (from the page's
        /// database and the drawing's guid): it places, then is evaluated again, then disposed; <paramref name="check"/> gets the
        /// P&amp;ID database before the drawing closes.
        /// </summary>
        private static void PlaceAndEvalAgain(string folder, Style style, System.Action<PnPDatabase> classes,
            System.Func<IDatabase_, Document, string, IObjectPlacer> placer, System.Action<PnPDatabase> check)
        {
            OnGnpoPage(folder, style, classes, (controller, pid, doc) =>
            {
                DataLinksManager links = PlantApplication.ProjectPart("PnId").DataLinksManager;
                using (IObjectPlacer objectPlacer = placer(controller.ActiveProjectPartModel.Database, doc, links.GetDrawingGuid(links.GetDrawingId(doc.Database))))
                {
                    objectPlacer.Place();
                    objectPlacer.Eval();
                }

                check(pid);
                doc.CloseAndDiscard();
            });
        }

        /// <summary>
        /// Opens the project with the P&amp;ID classes <paramref name="classes"/> adds and the drawing D-1 holding the style
        /// <paramref name="style"/>, shows the data manager's GNPO page and hands its controller, the P&amp;ID database and the
        /// drawing to <paramref name="act"/>; the page shows no window (an error) on the way.
        /// </summary>
        private static void OnGnpoPage(string folder, Style style, System.Action<PnPDatabase> classes, System.Action<GNPOController, PnPDatabase, Document> act)
        {
            PdmTestProject.RunInHostShowingNoWindow(() =>
            {
                PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
                PnPDatabase pid = PlantApplication.ProjectPart("PnId").DataLinksManager.GetPnPDatabase();
                classes(pid);
                Document doc = AcadApp.DocumentManager.Open(Path.Combine(folder, PdmTestProject.DrawingFile));
                using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var nod = (DBDictionary)tr.GetObject(doc.Database.NamedObjectsDictionaryId, OpenMode.ForWrite);
                    nod.SetAt(style.Name, style);
                    tr.Commit();
                }

                new PlantDataManagerExtApp().Initialize();
                new PelberaPlantDataManagerCommands().ImportData();
                Form palette = Application.OpenForms.Cast<Form>().Single(f => f.Text == "PlantDataManager");
                TabControl pages = WinFormsThread.Find<TabControl>(palette).Single();
                pages.SelectedTab = pages.TabPages.Cast<TabPage>().Single(p => p.Text == Manager.Instance.GNPO);

                act((GNPOController)Manager.Instance.GetControllerFromName(Manager.Instance.GNPO), pid, doc);
                palette.Hide();
            });
        }
    }
}
