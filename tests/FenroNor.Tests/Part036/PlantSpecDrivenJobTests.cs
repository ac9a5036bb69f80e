using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using FenroNor.ElriTor;
using FenroNor.PlantSpecDriven;
using FenroNor.PlantSpecDriven.Tree;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.Tests.Part017;
using Xunit;

namespace FenroNor.Tests.Part036
{
    /// <summary>
    /// The spec-driven plug-in's jobs behind its licence check: its project manager runs on a
    /// project with a P&amp;ID and a Piping part laid out with the host stand-in, with one
    /// spec-driven and one non-spec-driven link configuration, and its commands are run.
    /// </summary>
    [Collection("PlantApplication")]
    public class PlantSpecDrivenJobTests
    {
        private static IEnumerable<DevExpress.XtraTreeList.Nodes.TreeListNode> Nodes(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes) => nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        private static IEnumerable<Control> All(Control c) => new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All));

        /// <summary>Runs the job on the UI thread on the open project; each window it opens is handed to <paramref name="onForm"/>, which closes it.</summary>
        private static void RunOnProject(System.Action<ProjectManager> job, System.Action<Form> onForm)
        {
            string folder = PsdTestProject.Create();
            WinFormsThread.Run(() =>
            {
                ProjectManager projectManager = PsdTestProject.Open(folder);
                try
                {
                    job(projectManager);
                }
                finally
                {
                    PsdTestProject.Close();
                }
            }, onForm, 20000);
        }

        [Fact]
        public void PelberaPSDOpensTheMainWindowWithTheLinkConfigurations()
        {
            List<string> listed = null;
            RunOnProject(pm => PlantSpecDrivenCommands.PelberaPSDCommand(), top =>
            {
                if (top is MainForm)
                {
                    var grid = All(top).OfType<DevExpress.XtraGrid.GridControl>().Single();
                    listed = ((IEnumerable<ConfigurationsUserDisplayClass>)grid.DataSource).Select(d => d.LinkName + ":" + d.LinkType).ToList();
                }
                top.Close();
            });

            Assert.Equal(new[] { "Pumps:NonSpecDriven", "Valves:SpecDriven" }, listed);
        }

        [Fact]
        public void PelberaPSDInconsistenciesListsADifferingPropertyAndCopyingMakesThemAgree()
        {
            List<string> differing = null;
            string copied = null;
            ObjectLocation after = ObjectLocation.None;
            bool paletteShown = false;
            RunOnProject(pm =>
            {
                // The 3D pump placed in its (open) model drawing and linked to the P&ID pump, as
                // linking it does: its link property holds the P&ID object's PnPID.
                var pidPump = new PlantObjectId(PsdTestProject.PidPumpRowId, PlantObjectType.Placed);
                var p3dPump = new PlantObjectId(PsdTestProject.P3dPumpRowId, PlantObjectType.Placed);
                PsdTestProject.PlaceP3dPump(pm, PSDUtils.FormatPnPID(pidPump, pm.PidProjectPartManager));

                new PlantSpecDrivenCommands().PelberaPSDInconsistenciesCommand();
                paletteShown = Application.OpenForms.Cast<Form>().Where(f => f.Visible).SelectMany(All).OfType<InconsistenciesUserControl>().Any(c => c.Visible);

                IBaseLink link = pm.ConfigsMng.LinkHandlers.Single(h => h.Name == "Pumps").BaseLink;
                Assert.Equal(ObjectLocation.Inconsistent, link.GetPIDObjectLocation(pidPump, out _, out List<InconsistencyData> inconsistencies));
                differing = inconsistencies.SelectMany(i => i.PropertiesList).Select(p => p.PidProperty + "=" + p.PidPropertyValue + "/" + p.P3dPropertyValue).ToList();

                pm.CopyPidToP3d(pidPump, p3dPump, "Description", "Description");
                copied = pm.PipingProjectPartManager.GetObjectPropertyAsString(p3dPump, "Description");
                after = link.GetPIDObjectLocation(pidPump, out _, out _);
                Manager.HideInconsistenciesPalette();
            }, top => top.Close());

            Assert.True(paletteShown);
            Assert.Equal(new[] { "Description=Feed pump/Old text" }, differing);
            Assert.Equal("Feed pump", copied);
            Assert.Equal(ObjectLocation.ObjectInPIDAndP3D, after);
        }

        [Fact]
        public void PelberaPSDPaletteShowsThePaletteWithTheProjectTree()
        {
            bool visible = false;
            List<string> nodes = null;
            RunOnProject(pm =>
            {
                // Opening the project with an active configuration shows the palette already; the
                // command toggles it, so it starts hidden here.
                Manager.HidePalette();
                new PlantSpecDrivenCommands().PelberaPSDPaletteCommand();
                visible = Manager.IsPSDPaletteVisible();
                var tree = Application.OpenForms.Cast<Form>().Where(f => f.Visible).SelectMany(All).OfType<DevExpress.XtraTreeList.TreeList>().Single();
                // The P&ID folder is opened as a click on its expand button does: its drawings are listed under it.
                tree.Nodes[0].Expanded = true;
                nodes = Nodes(tree.Nodes).Select(n => n.Text).ToList();
                Manager.HidePalette();
            }, top => top.Close());

            Assert.True(visible);
            Assert.Equal(new[] { "P&ID", "PID-001" }, nodes);
        }

        /// <summary>The palette's equipment of a model drawing: a drawing holding the pump and a pipe, while a second pump is placed in no drawing, gives the pump alone.</summary>
        [Fact]
        public void AModelDrawingsEquipmentIsTheEquipmentPlacedInIt()
        {
            List<int> equipment = null;
            RunOnProject(pm =>
            {
                var part = pm.PipingProjectPartManager;
                int dwgId = part.Project.GetPnPDrawingFiles().Single().Id;
                PsdTestProject.AddRow(part.PnPDatabase.Tables["Equipment"], "Tag", "P-102");
                int pipe = PsdTestProject.AddRow(part.PnPDatabase.Tables["Pipe"], "Tag", "100-CS300-001");
                // The part's links table (as the host's part database has it): the pump and the pipe are in the drawing.
                var links = PsdTestProject.AddTable(part.PnPDatabase, "PnPDataLinks", part.PnPDatabase.Tables["PnPBase"], "RowId", typeof(int), "DwgId", typeof(int));
                foreach (int rowId in new[] { PsdTestProject.P3dPumpRowId, pipe })
                {
                    PsdTestProject.AddRow(links, "RowId", rowId, "DwgId", dwgId);
                }

                equipment = part.GetEquipmentInDrawing(dwgId);
            }, top => top.Close());

            Assert.Equal(new[] { PsdTestProject.P3dPumpRowId }, equipment);
        }

        [Fact]
        public void ClearingThePaletteSettingsAlsoClearsTheShownClassFilter()
        {
            var settings = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PaletteSettings();
            settings.SetClassFilter("EngineeringItems", "[Tag] = 'P-101'", false);
            var shown = new List<string>();
            RunOnProject(pm => { using (var editor = new PaletteSettingsEditor(pm, settings)) editor.ShowDialog(); }, top =>
            {
                if (top is PaletteSettingsEditor)
                {
                    var tree = All(top).OfType<DevExpress.XtraTreeList.TreeList>().Single();
                    var filter = All(top).OfType<DevExpress.XtraFilterEditor.FilterEditorControl>().Single();
                    tree.FocusedNode = tree.Nodes[0];
                    shown.Add(tree.FocusedNode.Text + ": " + filter.FilterString);
                    All(top).OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Name == "_clearSettingsBtn").PerformClick();
                    shown.Add(filter.FilterString);
                }
                top.Close();
            });

            Assert.Equal(new[] { "EngineeringItems: [Tag] = 'P-101'", "" }, shown);
        }

        /// <summary>
        /// A working copy of a cloud project on the host stand-in's local document service, whose store is the laid-out
        /// project: the drawings are only on the server. Opening the P&amp;ID drawing for editing downloads and checks it out.
        /// </summary>
        [Fact]
        public void ADrawingOnlyOnTheServerIsDownloadedAndCheckedOutWhenOpenedForEditing()
        {
            string store = PsdTestProject.Create();
            string folder = PsdTestProject.CloudWorkingCopy(store);
            bool opened = false;
            WinFormsThread.Run(() =>
            {
                ProjectManager pm = PsdTestProject.Open(folder, () => { });
                try
                {
                    var part = pm.PidProjectPartManager;
                    opened = pm.OpenDrawingWithDwgId(part.Project.GetPnPDrawingFiles().Single().Id, false, part.DataLinksManager) != null;
                }
                finally
                {
                    PsdTestProject.Close();
                }
            }, top => top.Close(), 20000);

            Assert.True(opened);
            Assert.True(File.Exists(Path.Combine(folder, "PID DWG", "PID-001.dwg")));
            XElement item = Part032.CloudTargetTests.StoreItem(store, "PID DWG/PID-001.dwg");
            Assert.Equal(System.Environment.UserName, (string)item.Attribute("CheckedOutBy"));
        }

        [Fact]
        public void PelberaPSDPlantProjectSetupOpensTheProjectSetupDialog()
        {
            List<string> shown = new List<string>();
            RunOnProject(pm => PlantSpecDrivenCommands.PDSPlantProjectSetup(), top =>
            {
                shown.Add(top.GetType().FullName);
                top.Close();
            });

            Assert.Contains("FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup", shown);
        }

        [Fact]
        public void PelberaGetObjectIdTestReportsTheRowOfTheDrawing()
        {
            var output = new System.IO.StringWriter();
            System.IO.TextWriter previousOutput = Autodesk.AutoCAD.EditorInput.Editor.Output;
            System.IO.TextReader previousInput = Autodesk.AutoCAD.EditorInput.Editor.Input;
            try
            {
                Autodesk.AutoCAD.EditorInput.Editor.Output = output;
                RunOnProject(pm =>
                {
                    // In a new drawing, as the host starts, the command prompts for the P&ID drawing's id and the row id.
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Add(null);
                    int dwgId = pm.PidProjectPartManager.Project.GetPnPDrawingFiles().Single().Id;
                    Autodesk.AutoCAD.EditorInput.Editor.Input = new System.IO.StringReader(dwgId + "\n" + PsdTestProject.PidPumpRowId + "\n");
                    PlantSpecDrivenCommands.GetObjectId();
                }, top => top.Close());
            }
            finally
            {
                Autodesk.AutoCAD.EditorInput.Editor.Output = previousOutput;
                Autodesk.AutoCAD.EditorInput.Editor.Input = previousInput;
            }

            Assert.Contains("rowId: <" + PsdTestProject.PidPumpRowId + "> (<Equipment>, <Feed pump>)", output.ToString());
        }

        [Fact]
        public void ANewAcpDatabaseTakesTheRelationshipTypesTheProjectSaved()
        {
            List<string> types = null;
            string owner = "Tank" + System.Guid.NewGuid().ToString("N");
            RunOnProject(pm =>
            {
                // The data manager saved the project's P&ID relationship types (into its PlantTools.zip).
                var saved = new FenroNor.AcPlant.ACP.ACPRelationshipTypes(ProjectPartType.PnId);
                saved.AddRelationshipType(owner, "Nozzle", false);
                saved.Save(true);
                // The user answers Yes to creating the ACP database (TreeDataModel.EditACPRelationshipTypes), twice.
                pm.PidProjectPartManager.CreateACPDatabase();
                pm.PidProjectPartManager.CreateACPDatabase();
                types = pm.PidProjectPartManager.ACPDatabase.RelationshipTypes.RelationshipTypes.Select(t => t.Owner + "/" + t.Owned).ToList();
            }, top => top.Close());

            Assert.Equal(new[] { owner + "/Nozzle" }, types);
            // At most one temporary copy of the project's types file stays behind (a file that another job removes meanwhile is no copy).
            Assert.InRange(Directory.GetFiles(Path.GetTempPath()).Count(f =>
            {
                try
                {
                    return new FileInfo(f).Length is long n && n > 0 && n < 4096 && File.ReadAllText(f).Contains(owner);
                }
                catch (IOException)
                {
                    return false;
                }
            }), 0, 1);
        }

        /// <summary>
        /// The palette tree's "Edit ACP relationship types": the user deletes a type and presses OK; the project keeps the edited set for its next
        /// open, and in a working copy of a cloud project, with the data manager plug-in taking the project first or with 036 alone, the server does
        /// (its PlantTools.zip checked out and in), for the next working copy.
        /// </summary>
        [Theory]
        [InlineData(false, false)]
        [InlineData(true, true)]
        [InlineData(true, false)]
        public void TheRelationshipTypesEditorsOkKeepsTheEditedSetAtTheNextOpen(bool cloud, bool dataManagerFirst)
        {
            string store = PsdTestProject.Create();
            PsdTestProject.AddMiscPart(store);
            string folder = cloud ? PsdTestProject.CloudWorkingCopy(store) : store;
            List<string> reopened = null;
            WinFormsThread.Run(() =>
            {
                if (cloud)
                {
                    // The project managers of earlier tests, still listening after their close, are put aside: 036's, and 049's when 036 is
                    // alone. The data manager plug-in, loaded in the same host session, can take the project before 036 does (on the first idle
                    // after its opening), so that its listener is told first; otherwise 036's listener alone answers.
                    var listeners = typeof(FenroNor.AcPlant.ACP.ACPDatabase).GetField("ACPRelationshipTypesChanged", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
                    listeners.SetValue(null, System.Delegate.Combine(((System.Delegate)listeners.GetValue(null))?.GetInvocationList()
                        .Where(l => !(l.Target is ProjectManager) && (dataManagerFirst || !(l.Target is FenroNor.PlantDataManagerPlugin.ProjectManager))).ToArray()));
                    if (dataManagerFirst)
                    {
                        Autodesk.ProcessPower.PlantInstance.PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
                        new FenroNor.PlantDataManagerPlugin.PlantDataManagerExtApp().Initialize();
                        Autodesk.AutoCAD.ApplicationServices.Core.Application.RaiseIdle();
                    }
                }

                ProjectManager pm = PsdTestProject.Open(folder);
                try
                {
                    var saved = new FenroNor.AcPlant.ACP.ACPRelationshipTypes(ProjectPartType.PnId);
                    saved.AddRelationshipType("Equipment", "PipeLines", false);
                    saved.AddRelationshipType("EngineeringItems", "PipeLines", false);
                    saved.Save(true);
                    pm.PidProjectPartManager.CreateACPDatabase();
                    TreeUserControl tree = PsdTestProject.ShowPalette();
                    ((ToolStripMenuItem)typeof(TreeUserControl).GetField("_editACPRelationshipTypesMenuItem", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(tree)).PerformClick();
                    Manager.HidePalette();
                }
                finally
                {
                    PsdTestProject.Close();
                }

                // What the next open of the project (or of a new working copy) loads as the part's types (the ACP database's constructor).
                FenroNor.AcPlant.ACP.ACPRelationshipTypes.ProjectFolderPath = store;
                try
                {
                    reopened = FenroNor.AcPlant.ACP.ACPRelationshipTypes.Instance.Load(ProjectPartType.PnId, null).RelationshipTypes.Select(t => t.Owner + "/" + t.Owned).ToList();
                }
                finally
                {
                    FenroNor.AcPlant.ACP.ACPRelationshipTypes.ProjectFolderPath = null;
                }
            }, top =>
            {
                if (top is FenroNor.PlantCommonUI.RelationshipTypesForm)
                {
                    var rows = WinFormsThread.Find<DevExpress.XtraTreeList.TreeList>(top).First();
                    var group = WinFormsThread.Find<DevExpress.XtraEditors.GroupControl>(top).Single();
                    rows.Selection.Set(rows.Nodes[0]);
                    group.PerformHeaderButtonClick(group.CustomHeaderButtons[1]);   // Delete
                    WinFormsThread.Find<DevExpress.XtraEditors.SimpleButton>(top).Single(b => b.Name == "_btnOk").PerformClick();
                }
                else
                {
                    top.Close();
                }
            }, 20000);

            Assert.Equal(new[] { "EngineeringItems/PipeLines" }, reopened);
        }
    }
}
