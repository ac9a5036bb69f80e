/*
 * Runs the data manager plug-in inside the host that PdmTestProject.RunInHost drives. Each test
 * creates a project, mostly with another user's data cache holding edits to the pump row (written
 * by SaveAlicesEdit), then opens the project, initialises the plug-in and works the Data Import
 * page or the question at open through their controls. Manager.Instance and PlantApplication are
 * static and shared across tests, so the class is in the PlantApplication collection, and a test
 * that changes their settings puts them back in a finally block. Values read inside the host
 * callback are copied into locals and checked after RunInHost returns.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using FenroNor.AcPlant.Database;
using FenroNor.DataCacheLibrary;
using FenroNor.ElriTor;
using FenroNor.PlantDataManagerPlugin;
using FenroNor.PlantDataManagerPlugin.DataImport;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.Tests.Part017;
using Moq;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.Tests.Part049
{
    /// <summary>
    /// PelberaImportData (under Xvfb) on a project the host stand-in opened: the palette set opens
    /// with its three pages, and the Data Import page lists another user's pending edits, ticks
    /// their drawing and accepts them (a text and a number) into the drawing's object.
    /// </summary>
    [Collection("PlantApplication")]
    public class DataImportTests
    {
        /// <summary>
        /// Alice's data cache: she changed the pump's Description from "old" to "new" and its Flow from 10 to 20 (the cache names
        /// the pump by its row id and global id, as the data manager writes it); with <paramref name="singleFile"/>, in the
        /// project's old single-file cache.
        /// </summary>
        internal static void SaveAlicesEdit(string folder, int pumpRowId, bool description = true, bool flow = true, bool singleFile = false)
        {
            // Members that are not set up return mocks; only ProjectFolder and the pump's
            // GetObjectGuid are given real values here.
            var project = new Mock<IPlantProject_> { DefaultValue = DefaultValue.Mock };
            project.Setup(p => p.ProjectFolder).Returns(folder);
            // The global id is read from the project's own ProcessPower.dcf, so the cache names
            // the same row the project holds.
            string pumpGuid = Autodesk.ProcessPower.DataObjects.PnPDatabase.Open(Path.Combine(folder, "ProcessPower.dcf")).GetRow(pumpRowId).RowGuid.ToString();
            project.Setup(p => p.GetObjectGuid(pumpRowId)).Returns(pumpGuid);
            // The single-file path is the project's shared cache; otherwise it is the user's own
            // file in the multiple-cache directory.
            string file = singleFile ? SingleDataCacheHandler.GetProjectDataCacheFilePath(folder) : Path.Combine(MultipleDataCacheHandler.GetDataCacheDirectory(folder), "PDMDataCache_alice.dcf");
            // A new project may not yet have the cache folder; CreateDirectory does nothing when
            // it already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // The multiple-cache handler gets a collaboration helper whose IsCollaborationProject
            // returns false.
            DataCacheHandlerBase handler = singleFile ? (DataCacheHandlerBase)new SingleDataCacheHandler(ADBProcessor.GetProcessor(file, null, null), project.Object)
                : new MultipleDataCacheHandler(new List<IADBProcessor> { ADBProcessor.GetProcessor(file, null, null) }, project.Object,
                    Mock.Of<ICollaborationUtils>(c => !c.IsCollaborationProject()), null);
            var cache = new DataCache { User = LockingInfo.WithUser("alice") };
            // Each edit is optional: with flow false the cache holds one change, which the page
            // counts as "1".
            if (description)
                cache.PIDPartChanges.AddChange(pumpRowId, new StringCollection { PdmTestProject.DrawingGuid }, "Description", "old", "new",
                    ChangeSource.User, null, LockingInfo.WithUser("alice"));
            if (flow)
                cache.PIDPartChanges.AddChange(pumpRowId, new StringCollection { PdmTestProject.DrawingGuid }, "Flow", 10.0, 20.0,
                    ChangeSource.User, null, LockingInfo.WithUser("alice"));
            // Save and then Close, so the file is written and released before the host opens it;
            // the second test calls this again while the page is open, after which the page counts
            // "2".
            handler.Save(cache, true);
            handler.Close();
        }

        /// <summary>A project whose ACP database holds the drawing's row (as the plug-ins' drawing sync writes it), with alice's data cache.</summary>
        private static string ProjectWithAlicesEdit(out int pumpRowId, bool flow = true)
        {
            string folder = PdmTestProject.Create(out pumpRowId);
            string acpFile = Path.Combine(folder, "ACPlantTools", PlantDatabase.ACPProcessPowerFileName);
            var acp = PnPDatabase.Open(acpFile);
            // The drawing row carries the DrawingGuid that both edits name, and the number "D-1".
            PdmTestProject.AddRow(acp.Tables["PnPDrawings"], "PnPDrawingGuid", PdmTestProject.DrawingGuid, "Number", "D-1");
            acp.SaveAs(acpFile);
            SaveAlicesEdit(folder, pumpRowId, flow: flow);
            return folder;
        }

        [Fact]
        public void ImportDataListsAnotherUsersEditAndAcceptsItIntoTheDrawingsObject()
        {
            string folder = ProjectWithAlicesEdit(out int pumpRowId);
            var pages = new List<string>();
            object[] accepted = null;
            PdmTestProject.RunInHost(() =>
            {
                // The order matters: the project opens first, then the plug-in initialises, then
                // the command opens the palette set.
                PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
                new PlantDataManagerExtApp().Initialize();
                new PelberaPlantDataManagerCommands().ImportData();

                Form palette = Application.OpenForms.Cast<Form>().Single(f => f.Text == "PlantDataManager");
                // The tab page texts are recorded and counted after the host returns: three pages.
                pages.AddRange(WinFormsThread.Find<TabControl>(palette).Single().TabPages.Cast<TabPage>().Select(p => p.Text));

                var controller = (DIController)Manager.Instance.GetControllerFromName(Manager.Instance.DataImport);
                var view = (DIView)controller.ViewControl;
                DataCacheFileInfo alice = view.DataCacheItems.Single(f => f.DisplayName == "alice");
                // Choosing the cache in the combo box makes it the model's current file, as the
                // next assert checks.
                WinFormsThread.Find<ComboBoxEdit>(view).Single().SelectedItem = alice;
                Assert.Equal(alice, controller.ActiveProjectModel.CurrentDataCacheFile);
                Assert.Equal(new[] { PdmTestProject.DrawingGuid }, view.DrawingItems);
                // "2": one change each for Description and Flow.
                Assert.Equal("2", view.ChangeCountText);

                TreeList drawings = WinFormsThread.Find<TreeList>(view).Single();
                // Checking the drawing's node selects it in the part model; accepting acts on the
                // selected drawings.
                drawings.SetNodeCheckState(drawings.Nodes[0], CheckState.Checked);
                Assert.Equal(new[] { PdmTestProject.DrawingGuid }, controller.ActiveProjectModel.ActivePartModel.SelectedDrawings.Cast<string>());

                // The button is found by its resource text, Accept All Changes, which is matched
                // in the current culture.
                WinFormsThread.Find<SimpleButton>(view).Single(b => b.Text == FenroNor.PlantToolResources.Resources.PlantToolsResources.AcceptAllChanges).PerformClick();

                // The values are read back from the P&ID part's live database: the Equipment row
                // whose PnPID is the pump's row id.
                var pump = PlantApplication.ProjectPart("PnId").DataLinksManager.GetPnPDatabase().Tables["Equipment"].Select("PnPID=" + pumpRowId)[0];
                accepted = new[] { pump["Description"], pump["Flow"] };
                palette.Hide();
            });

            Assert.Equal(3, pages.Count);
            Assert.Equal(new object[] { "new", 20.0 }, accepted);
        }

        /// <summary>
        /// Alice's cache, chosen again after she saved it with a second edit, shows both of her edits; with accepted edits
        /// logged, accepting them writes both to the project's change log.
        /// </summary>
        [Fact]
        public void ACacheChosenAgainShowsItsLaterEditAndAcceptedEditsAreLogged()
        {
            // The cache starts with the Description edit alone.
            string folder = ProjectWithAlicesEdit(out int pumpRowId, flow: false);
            var counts = new List<string>();
            PdmTestProject.RunInHost(() =>
            {
                PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
                new PlantDataManagerExtApp().Initialize();
                new PelberaPlantDataManagerCommands().ImportData();
                // The setting is global to Manager.Instance, so it is reset in finally even if an
                // assert fails.
                Manager.Instance.Settings.LoggingSettings.LogAcceptedChanges = true;
                try
                {
                    var controller = (DIController)Manager.Instance.GetControllerFromName(Manager.Instance.DataImport);
                    var view = (DIView)controller.ViewControl;
                    DataCacheFileInfo alice = view.DataCacheItems.Single(f => f.DisplayName == "alice");
                    WinFormsThread.Find<ComboBoxEdit>(view).Single().SelectedItem = alice;
                    counts.Add(view.ChangeCountText);

                    SaveAlicesEdit(folder, pumpRowId);
                    // Clearing CurrentDataCacheFile before setting it back to the same entry makes
                    // the page read the file again, which now holds both edits, taking the count
                    // from "1" to "2".
                    controller.ActiveProjectModel.CurrentDataCacheFile = null;
                    controller.ActiveProjectModel.CurrentDataCacheFile = alice;
                    counts.Add(view.ChangeCountText);

                    TreeList drawings = WinFormsThread.Find<TreeList>(view).Single();
                    drawings.SetNodeCheckState(drawings.Nodes[0], CheckState.Checked);
                    WinFormsThread.Find<SimpleButton>(view).Single(b => b.Text == FenroNor.PlantToolResources.Resources.PlantToolsResources.AcceptAllChanges).PerformClick();
                }
                finally
                {
                    Manager.Instance.Settings.LoggingSettings.LogAcceptedChanges = false;
                }
            });

            Assert.Equal(new[] { "1", "2" }, counts);
            // The change log is read from the project folder; the rows are sorted so the check
            // does not depend on the order in which they were written.
            var log = new FenroNor.AcPlant.ChangeLog.ChangeLog(folder, null, null).GetAsDataTable().Rows.Cast<System.Data.DataRow>();
            Assert.Equal(new[] { "Description:Accept", "Flow:Accept" }, log.Select(r => r["PropertyName"] + ":" + r["Status"]).OrderBy(s => s));
        }

        [Fact]
        public void TheQuestionAtOpenAcceptsAReadyCacheIntoTheProjectsDataFile()
        {
            string folder = ProjectWithAlicesEdit(out int pumpRowId);
            var questions = new List<string>();
            PdmTestProject.RunInHost(() =>
            {
                // As the host starts: the project opens, the plug-in initialises, the question comes on the first idle.
                PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
                new PlantDataManagerExtApp().Initialize();
                // The question comes on the first idle; RaiseIdle fires it.
                AcadApp.RaiseIdle();
            }, top =>
            {
                // The question is answered Accept.
                if (top is GenericDialogForm question && question.Controls.Find("Task0", true).SingleOrDefault() is RadioButton accept)
                {
                    questions.Add(question.Text);
                    accept.Checked = true;
                    // Accept is chosen, then the first dialog button is clicked.
                    question.DialogButtons[0].PerformClick();
                }
                else
                    top.Close();
            });

            Assert.Single(questions);
            // The project's data file is opened again from disk, so the accepted values must have
            // been saved, not only held in memory.
            PnPRow pump = PnPDatabase.Open(Path.Combine(folder, "ProcessPower.dcf")).GetRow(pumpRowId);
            Assert.Equal(new object[] { "new", 20.0 }, new[] { pump["Description"], pump["Flow"] });
        }

        /// <summary>
        /// The page, shown with no project open and left for another page while a project opens, builds the
        /// project's model when it is shown again.
        /// </summary>
        [Fact]
        public void APageShownBeforeTheProjectOpensBuildsItsModelWhenShownAgain()
        {
            // No cache here and no pump id needed: the test checks only the page's model.
            string folder = PdmTestProject.Create(out _);
            object model = null;
            PdmTestProject.RunInHost(() =>
            {
                // The plug-in initialises and the palette opens before any project is open.
                new PlantDataManagerExtApp().Initialize();
                new PelberaPlantDataManagerCommands().ImportData();
                Form palette = Application.OpenForms.Cast<Form>().Single(f => f.Text == "PlantDataManager");
                TabControl pages = WinFormsThread.Find<TabControl>(palette).Single();
                // Another page is shown while the project opens, so the Data Import page is hidden
                // at that moment.
                pages.SelectedTab = pages.TabPages.Cast<TabPage>().Single(p => p.Text == Manager.Instance.GNPO);
                PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
                pages.SelectedTab = pages.TabPages.Cast<TabPage>().Single(p => p.Text == Manager.Instance.DataImport);
                // Showing the Data Import page again is when its model has to be built.
                model = ((DIController)Manager.Instance.GetControllerFromName(Manager.Instance.DataImport)).ActiveProjectModel;
                palette.Hide();
            });

            Assert.NotNull(model);
        }

        /// <summary>
        /// With all objects shown (and empty columns shown), the reports view is not narrowed to the changed objects.
        /// </summary>
        [Fact]
        public void WithAllObjectsShownTheReportsViewIsNotNarrowedToTheChangedObjects()
        {
            string folder = PdmTestProject.Create(out int pumpRowId);
            List<PlantObjectId> filter = new List<PlantObjectId>();
            PdmTestProject.RunInHost(() =>
            {
                PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
                var options = Manager.Instance.Settings.ViewOptions;
                // Both view options are shared settings, saved here and restored in finally.
                bool showAll = options.ShowAllObjects, hideEmpty = options.HideEmptyColumns;
                options.ShowAllObjects = true;
                options.HideEmptyColumns = false;
                try
                {
                    IProjectPart_ part = FenroNor.PlantDataManagerPlugin.ProjectManager.GetCurrentProject().GetProjectPartManager(ProjectPartType.PnId);
                    // The changes manager reports the pump as the only changed object; a narrowed
                    // view would filter on its id alone.
                    var changes = Mock.Of<PlantDataManagerCommon.IProjectPartChangesManager>(c =>
                        c.GetChangedObjectIds() == new List<PlantObjectId> { new PlantObjectId(pumpRowId, PlantObjectType.Placed) });
                    var reports = new System.Collections.ObjectModel.Collection<ReportFileProjectItem> { new ReportFileProjectItem(part, Path.Combine(folder, "R.xml"), "R", false) };
                    var handler = new ProjectReportsViewHandler(part, changes, FenroNor.ElriTor.Enums.DataViewObjectType.Placed, reports);
                    handler.CreateRootTreeNode(new TreeList());
                    filter = handler.ActiveNodeView.NodeView.ParentDataView.FilteredObjectIds;
                }
                finally
                {
                    options.ShowAllObjects = showAll;
                    options.HideEmptyColumns = hideEmpty;
                }
            });

            // A null FilteredObjectIds means the view shows all objects, not just the changed
            // ones.
            Assert.Null(filter);
        }
    }
}
