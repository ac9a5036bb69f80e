using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantSpecDriven;
using FenroNor.PlantSpecDriven.Tree;
using FenroNor.Tests.Part017;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.Tests.Part036
{
    /// <summary>
    /// The palette's Properties of a P&amp;ID object (behind the licence check, as the other 036
    /// tests): the properties form, whose Tag row opens the tag editing form with the tags already
    /// in use and the drawings they are on.
    /// </summary>
    [Collection("PlantApplication")]
    public class PropertiesTagTests
    {
        private static PnPTable AddTable(PnPDatabase db, string name, PnPTable baseTable, params object[] columns) => Part039.QueryTests.AddTable(db, name, baseTable, columns);

        private static int AddRow(PnPTable table, params object[] values) => Part039.QueryTests.AddRow(table, values);

        /// <summary>
        /// Yields the control itself and then every descendant, depth first, so a control nested at
        /// any level of a form can be found.
        /// </summary>
        private static IEnumerable<Control> All(Control c) => new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All));

        /// <summary>
        /// Flattens the tree with each parent ahead of its children. It reaches only nodes that
        /// already exist, which is why the test expands the tree before searching.
        /// </summary>
        private static IEnumerable<DevExpress.XtraTreeList.Nodes.TreeListNode> Nodes(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes) =>
            nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        /// <summary>A second pump, P-102, and both pumps on the P&amp;ID drawing (its PnPDrawings row numbered D-001), and the project's ACP database.</summary>
        private static void AddSecondPumpOnTheDrawing(string folder)
        {
            string file = Path.Combine(folder, "ProcessPower.dcf");
            PnPDatabase pid = PnPDatabase.Open(file);
            PnPTable root = pid.Tables[PnPDatabase.PnPBase];
            PnPTable drawings = AddTable(pid, "PnPDrawings", root, "PnPDrawingGuid", typeof(string), "Number", typeof(string));
            PnPTable links = AddTable(pid, "PnPDataLinks", root, "RowId", typeof(int), "DwgId", typeof(int));
            Autodesk.ProcessPower.ProjectManager.PlantProject project = Autodesk.ProcessPower.ProjectManager.PlantProject.LoadProject(Path.Combine(folder, "Project.xml"), false);
            // The project has exactly one P&ID drawing, and Single throws otherwise. The
            // PnPDrawings row takes that drawing's guid so that its number D-001 belongs to the
            // open file.
            string guid = project.ProjectParts["PnId"].GetPnPDrawingFiles().Single().Guid;
            project.Close();
            int drawing = AddRow(drawings, "PnPDrawingGuid", guid, "Number", "D-001");
            int secondPump = AddRow(pid.Tables["Equipment"], "Tag", "P-102", "Description", "Spare pump");
            // Both pumps are linked to the same drawing row, so the tag form can list the other
            // pump together with D-001.
            foreach (int pump in new[] { PsdTestProject.PidPumpRowId, secondPump })
                AddRow(links, "RowId", pump, "DwgId", drawing);
            pid.SaveAs(file);

            // The project's ACP database (the plug-in tags objects only in a project that has one), over the part's classes.
            var acp = new PnPDatabase();
            PnPTable acpRoot = acp.Tables[PnPDatabase.PnPBase];
            // Added on the base table, so every class created below it carries the object type
            // column.
            acpRoot.Columns.Add(new PnPColumn(FenroNor.AcPlant.ACP.ACPDatabase.ObjectTypeColumn, typeof(int)));
            // Equipment derives from EngineeringItems, which holds Tag and Description.
            AddTable(acp, "Equipment", AddTable(acp, "EngineeringItems", acpRoot, "Tag", typeof(string), "Description", typeof(string)));
            AddTable(acp, "ACPRelationshipTypes", acpRoot, "Owner", typeof(string), "Owned", typeof(string));
            Directory.CreateDirectory(Path.Combine(folder, "ACPlantTools"));
            acp.SaveAs(Path.Combine(folder, "ACPlantTools", FenroNor.AcPlant.Database.PlantDatabase.ACPProcessPowerFileName));
        }

        /// <summary>The equipment tag format, saved in the project's zip (there once the project is open).</summary>
        private static void SaveTagFormats(string folder)
        {
            var formats = new PIDTagFormats { FileName = Path.Combine(folder, "ACPlantTools", PIDTagFormats.PIDTagFormatsConfigurationFile) };
            formats.AddTagFormat("Equipment", "Equipment", "#(TargetObject.Description^AAAA)");
            formats.Save(folder, true);
        }

        [Fact]
        public void TheTagRowOfThePalettesPropertiesListsTheOtherTagsWithTheirDrawingNumbers()
        {
            string folder = PsdTestProject.Create();
            AddSecondPumpOnTheDrawing(folder);
            List<string> existing = null;
            WinFormsThread.Run(() =>
            {
                ProjectManager pm = PsdTestProject.Open(folder);
                try
                {
                    // This must follow Open, because the formats are kept in the project's zip,
                    // which exists only once the project is open.
                    SaveTagFormats(folder);
                    // The pump on the open P&ID drawing, shown in the palette's tree and selected; Properties is clicked.
                    var pidPart = pm.PidProjectPartManager;
                    var pidDrawing = pidPart.Project.GetPnPDrawingFiles().Single();
                    var document = AcadApp.DocumentManager.Open(pidDrawing.AbsoluteFileName, false);
                    using (var tr = document.Database.TransactionManager.StartTransaction())
                    {
                        var space = (BlockTableRecord)tr.GetObject(document.Database.CurrentSpaceId, OpenMode.ForWrite);
                        var symbol = new Autodesk.ProcessPower.PnIDObjects.Asset();
                        space.AppendEntity(symbol);
                        tr.AddNewlyCreatedDBObject(symbol, true);
                        pidPart.DataLinksManager.Link(symbol.ObjectId, PsdTestProject.PidPumpRowId, pidDrawing.Id);
                        tr.Commit();
                    }

                    // The palette is hidden first so that the command shows it anew. The Single
                    // below needs exactly one visible TreeList across all open forms.
                    Manager.HidePalette();
                    new PlantSpecDrivenCommands().PelberaPSDPaletteCommand();
                    var tree = Application.OpenForms.Cast<Form>().Where(f => f.Visible).SelectMany(All).OfType<DevExpress.XtraTreeList.TreeList>().Single();
                    // Each pass expands the nodes that the previous pass created, so four passes
                    // reach objects down to four levels deep.
                    for (int depth = 0; depth < 4; depth++)
                        Nodes(tree.Nodes).ToList().ForEach(n => n.Expanded = true);
                    // Throws if the pump appears in the tree anywhere other than exactly once.
                    tree.FocusedNode = Nodes(tree.Nodes).Single(n => n.Tag is ObjectDataNode node && node.PlantObjectId.RowId == PsdTestProject.PidPumpRowId);
                    // The Properties menu item is a private field, so it is read by reflection and
                    // clicked directly.
                    var properties = (ToolStripMenuItem)typeof(TreeUserControl).GetField("_propertiesToolStripMenuItem", BindingFlags.Instance | BindingFlags.NonPublic)
                        .GetValue(All(tree.FindForm()).OfType<TreeUserControl>().Single());
                    properties.PerformClick();
                    Manager.HidePalette();
                }
                finally
                {
                    PsdTestProject.Close();
                }
            }, top =>
            {
                if (top is FenroNor.PlantCommonUI.PlantObjectPropertiesForm)
                {
                    // The user clicks into the Tag row: the tag editing form opens over it.
                    DataGridView grid = WinFormsThread.Find<DataGridView>(top).First();
                    // The edit is queued so that it runs after this callback returns. The
                    // properties form is closed only once the edit has started.
                    top.BeginInvoke(new System.Action(() =>
                    {
                        // Row 0 is the Tag row, and column 1 holds its value.
                        grid.CurrentCell = grid[1, 0];
                        grid.BeginEdit(true);
                        top.Close();
                    }));
                    // Returning here keeps the properties form open until the queued edit runs.
                    return;
                }

                if (top.Name == "TagEditingForm")
                {
                    // Column 0 is the tag and column 2 is the drawing number. The pump being
                    // edited, P-101, is not expected in the list.
                    existing = WinFormsThread.Find<DataGridView>(top).Single().Rows.Cast<DataGridViewRow>()
                        .Select(r => r.Cells[0].Value + "@" + r.Cells[2].Value).ToList();
                }

                // Any other window is closed so the run does not stall on it.
                top.Close();
            }, 20000);

            // If the tag editing form never opened, existing stays null and this fails.
            Assert.Equal(new[] { "P-102@D-001" }, existing);
        }
    }
}
