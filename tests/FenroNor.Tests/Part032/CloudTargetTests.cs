using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.ProjectManagerUI;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantSync;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Xunit;

namespace FenroNor.Tests.Part032
{
    /// <summary>
    /// PlantSync behind its licence check with a target kept on a cloud or Vault document service (the host
    /// stand-in's local one, its store root a setting): the target is chosen in the add-from-server dialog
    /// and downloaded into the working folder (the host's options), then checked out, synchronised (project
    /// properties, a pick list, a folder that the source adds, folders that it lacks) and checked in by the sync run; run from
    /// the window, the revert question after it.
    /// </summary>
    [Collection("PlantApplication")]
    public class CloudTargetTests : IDisposable
    {
        private readonly string _storeVariable = Environment.GetEnvironmentVariable("ACAD_STUB_DOCUMENT_STORE");
        private readonly string _storeRoot = TestPaths.NewTempDir("p032store_");
        private readonly string _workingFolder = TestPaths.NewTempDir("p032work_");
        private readonly bool _enforce = Commands.P360EnforceWorkingFolder;
        private readonly string _working = Commands.P360WorkingFolder;
        // The host's record of downloaded server projects (the user's application data), put back as found.
        private static readonly string MappingFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", "ServerProjectMapping.xml");
        private readonly byte[] _mappings = File.Exists(MappingFile) ? File.ReadAllBytes(MappingFile) : null;

        public CloudTargetTests()
        {
            Environment.SetEnvironmentVariable("ACAD_STUB_DOCUMENT_STORE", _storeRoot);
            Commands.P360EnforceWorkingFolder = true;
            Commands.P360WorkingFolder = _workingFolder;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ACAD_STUB_DOCUMENT_STORE", _storeVariable);
            Commands.P360EnforceWorkingFolder = _enforce;
            Commands.P360WorkingFolder = _working;
            if (_mappings != null)
                File.WriteAllBytes(MappingFile, _mappings);
            else
                File.Delete(MappingFile);
        }

        /// <summary>The entry of the file at the path (relative, '/'-joined) in the index of the host stand-in's store folder.</summary>
        internal static XElement StoreItem(string store, string path) =>
            XDocument.Load(Path.Combine(store, "DocumentStore.xml")).Root.Elements("Item").Single(i => (string)i.Attribute("Path") == path);

        private static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// Puts a target with a pick list and its tools archive (a file of its Misc part) into the store
        /// folder <paramref name="storePath"/>, as the host stand-in's README says; the store folder.
        /// </summary>
        private string PutTargetOnServer(string storePath)
        {
            string target = SyncRunTests.CreateProject("Target", new[] { "Site/Area" }, new string[0]);
            SyncRunTests.AddSelectionList(target, "Fluids", "W=Wasser");
            string local = Path.GetDirectoryName(target);
            File.WriteAllText(target, File.ReadAllText(target).Replace("</PlantProject>", "<ProjectPart Name=\"Misc\" Folder=\"ACPlantTools\" /></PlantProject>"));
            Directory.CreateDirectory(Path.Combine(local, "ACPlantTools"));
            File.WriteAllBytes(Path.Combine(local, "ACPlantTools", "PlantTools.zip"), new byte[] { 0x50, 0x4b, 5, 6 }.Concat(new byte[18]).ToArray());
            Directory.CreateDirectory(Path.Combine(local, "PID DWG", "Legacy", "Sub"));
            foreach (string drawing in Drawings)
                File.WriteAllText(Path.Combine(local, "PID DWG", drawing), string.Empty);
            string store = Path.Combine(_storeRoot, storePath);
            foreach (string file in Directory.GetFiles(local, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(store, file.Substring(local.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            return store;
        }

        // The target's drawings in the folders Legacy and Legacy/Sub of its P&ID part, which the source lacks.
        private static readonly string[] Drawings = { "Legacy/L-1.dwg", "Legacy/L-2.dwg", "Legacy/Sub/L-9.dwg" };

        /// <summary>
        /// A source that adds the project property Site/Unit, the pick list value S=Steam and the folders Area200 and Area200/Sub
        /// to the target, and a saved configuration that takes them and drops the target's folders that the source lacks.
        /// </summary>
        private static (string Source, string Configuration) SourceAndConfiguration()
        {
            string source = SyncRunTests.CreateProject("Source", new[] { "Site/Area", "Site/Unit" }, new string[0]);
            SyncRunTests.AddSelectionList(source, "Fluids", "W=Water", "S=Steam");
            Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(source), "PID DWG", "Area200", "Sub"));
            var config = SyncConfiguration.CreateNewSyncConfig(TestPaths.NewTempDir("pscf032_"));
            config.ProjectCategsProps.AddMissingItems = config.SelectionLists.AddMissingItems = config.SelectionLists.RemoveItemsNotInSource = true;
            config.VirtualFolders.AddMissingItems = config.VirtualFolders.RemoveItemsNotInSource = true;
            config.ToXmlFile();
            return (source, config.FullFileName);
        }

        /// <summary>A new working copy of the target's project on the server, downloaded as the host downloads it; its project file.</summary>
        private static string NewWorkingCopy(string target, string store)
        {
            DocumentServer server = PlantProject.LoadProject(target, false).DocumentService;
            return PlantProject.LoadProjectFromServer(server, server.GetDocProject(store), TestPaths.NewTempDir("p032c_")).FileName;
        }

        /// <summary>Synchronises the downloaded target from a source and checks that the run checked its settings in.</summary>
        private static void SynchroniseAndCheckIn(string target, string store)
        {
            (string source, string config) = SourceAndConfiguration();
            SyncManager manager = SyncRunTests.CreateSyncManager(config, source, target);
            manager.Presync();
            ProjectSyncResult result = Assert.Single(SyncRunTests.Synchronize(manager));

            Assert.Equal(SyncResultType.Success, result.ResultType);
            Assert.Equal(new[] { "Site/Area", "Site/Unit" }, SyncRunTests.ProjectProperties(target));
            // The project file and the tools archive are checked in: their next versions are on the server, the project checked in.
            Assert.Equal("2", (string)StoreItem(store, "Project.xml").Attribute("Version"));
            Assert.Equal(File.ReadAllText(target), File.ReadAllText(Path.Combine(store, "Project.xml")));
            // The synced pick lists, kept in the part's data file, are checked in with the project: what another working copy gets.
            Assert.Equal(new[] { "S=Steam", "W=Water" }, SyncRunTests.SelectionList(Path.Combine(store, "Project.xml"), "Fluids"));
            Assert.Equal("2", (string)StoreItem(store, "ACPlantTools/PlantTools.zip").Attribute("Version"));
            Assert.Equal("", (string)StoreItem(store, "ACPlantTools/PlantTools.zip").Attribute("CheckedOutBy"));
            Assert.Equal("", (string)XDocument.Load(Path.Combine(store, "DocumentStore.xml")).Root.Attribute("CheckedOutBy"));
            // Legacy and Sub are gone and the source's Area200 and Area200/Sub are there, on the server too: the target
            // opened again and a new working copy list the drawings and Area200 at the top, and a presync on the copy changes no folder.
            string[] kept = Drawings.Select(Path.GetFileName).Concat(new[] { "Area200" }).OrderBy(n => n).ToArray();
            string copy = NewWorkingCopy(target, store);
            foreach (string project in new[] { target, copy })
                Assert.Equal(kept, PlantProject.LoadProject(project, false).ProjectParts["PnId"].ProjectItems.Select(i => i.Name).OrderBy(n => n).ToArray());
            foreach (string folder in new[] { Path.GetDirectoryName(target), Path.GetDirectoryName(copy), store })
                Assert.Equal(kept.Concat(new[] { "Sub" }).OrderBy(n => n),
                    Directory.GetFileSystemEntries(Path.Combine(folder, "PID DWG"), "*", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(n => n).ToArray());
            manager = SyncRunTests.CreateSyncManager(config, source, copy);
            manager.Presync();
            Assert.Equal(new[] { "Area200 NotModified" }, SyncRunTests.FolderItems(manager).Select(i => i.Name + " " + i.Status));
        }

        /// <summary>
        /// Adds the cloud target from the server, as PlantSync's window does: the dialog lists the store's Plant projects, the chosen
        /// one is downloaded; its project file.
        /// </summary>
        private static string ChooseAndDownloadTheCloudTarget()
        {
            DocumentServer server = PnPDocumentServerFactoryRegistry.GetFactory("Cloud").CreateInstance();
            DocLogIn login = server.LogIn();
            server.SignIn(login, server.SignInUrl);
            string target;
            using (var dialog = new SelectCollaborationProjectDialog(login, true))
            {
                dialog.Show();
                Application.DoEvents();
                GridControl grid = All(dialog).OfType<GridControl>().Single();
                Assert.Equal(new[] { "Target" }, ((System.Collections.IEnumerable)grid.DataSource).Cast<object>().Select(o => o.ToString()));
                ((GridView)grid.MainView).SelectRow(0);
                All(dialog).OfType<SimpleButton>().Single().PerformClick();
                DocProject chosen = Assert.Single(dialog.SelectedDocProjects);
                server = PnPDocumentServerFactoryRegistry.GetFactory("Cloud").CreateInstance(chosen.GetProjectProperty("Id"));
                login = server.LogIn();
                server.SignIn(login, string.Empty);
                server.Region = dialog.SelectedA360Projects[0].Region;
                target = CollaborationUtils.DownloadProject(chosen, server, login, 0, 1);
            }
            return target;
        }

        [Fact]
        public void ACloudTargetIsChosenOnTheServerDownloadedThenCheckedOutSynchronisedAndCheckedIn()
        {
            string store = PutTargetOnServer(Path.Combine("Cloud", "Hub", "Plant", "Target"));
            string target = ChooseAndDownloadTheCloudTarget();
            Assert.Equal(Path.Combine(_workingFolder, "Target", "Project.xml"), target);

            SynchroniseAndCheckIn(target, store);
        }

        [Fact]
        public void AVaultTargetIsChosenInTheVaultPickerDownloadedThenCheckedOutSynchronisedAndCheckedIn()
        {
            string store = PutTargetOnServer(Path.Combine("Vault", "Projects", "Target"));

            // The add-Vault-project menu's dialog lists the Vault's projects and downloads the chosen one.
            string target;
            using (OpenVaultProjectDialog dialog = VaultProjectPicker.CreateDialog())
            {
                dialog.Show();
                Application.DoEvents();
                ListView projects = All(dialog).OfType<ListView>().Single();
                Assert.Equal("$/Projects", Assert.Single(projects.Items.Cast<ListViewItem>()).SubItems[3].Text);
                projects.Items[0].Selected = true;
                All(dialog).OfType<Button>().Single(b => b.Name == "OkButton").PerformClick();
                target = dialog.ResultingProjectFilePath;
            }
            Assert.Equal(Path.Combine(_workingFolder, "Target", "Project.xml"), target);

            SynchroniseAndCheckIn(target, store);
        }

        /// <summary>
        /// Synchronises the targets from the source as PlantSync's window does after its presync (Manager.Instance.Synchronize), the
        /// plug-in started: the commit warning is answered OK, a revert question with <paramref name="revert"/>, and the results
        /// window is closed. The ids of the dialogs shown and the results window's project lines (name and result).
        /// </summary>
        private static (List<string> Dialogs, string[] Results) SynchronizeInTheWindow(string config, string source, bool revert, params string[] targets)
        {
            new PlantSyncExtApp().Initialize();
            Manager.Instance.SetTemplateProject(source);
            var collection = new System.Collections.Specialized.StringCollection();
            collection.AddRange(targets);
            Manager.Instance.SetTargets(collection);
            Manager.Instance.SyncManager.SetSyncConfiguration(config);
            Manager.Instance.SyncManager.Presync();
            var dialogs = new List<string>();
            string[] results = null;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    Form window = Application.OpenForms.OfType<SyncResultsForm>().FirstOrDefault(f => f.Visible);
                    results = window == null ? results : All(window).OfType<ListView>().Single().Items.Cast<ListViewItem>()
                        .Where(i => i.Text.Length > 0).Select(i => i.Text + " " + i.SubItems[2].Text).ToArray();
                    GenericDialogForm form = Application.OpenForms.OfType<GenericDialogForm>().FirstOrDefault(f => f.Visible);
                    if (form != null)
                    {
                        dialogs.Add(form.Controls.Find("DialogId", true).Single().Text);
                        form.DialogResult = !form.Controls.Find("YesButton", true).Any() ? DialogResult.OK : revert ? DialogResult.Yes : DialogResult.No;
                    }
                    else if (window != null)
                        window.DialogResult = DialogResult.OK;
                };
                timer.Start();
                Assert.True(Manager.Instance.Synchronize());
                timer.Stop();
            }
            return (dialogs, results);
        }

        /// <summary>
        /// A cloud target synchronised from the window is a collaboration project, so the revert question is asked; Yes gives the
        /// project back: released, and the working copy, the server's heads and a new working copy keep the target's property and
        /// pick list.
        /// </summary>
        [Fact]
        public void RevertingASynchronisedCloudTargetGivesBackTheServersSettings()
        {
            string store = PutTargetOnServer(Path.Combine("Cloud", "Hub", "Plant", "Target"));
            string target = ChooseAndDownloadTheCloudTarget();
            (string source, string config) = SourceAndConfiguration();

            (List<string> dialogs, string[] results) = SynchronizeInTheWindow(config, source, true, target);

            Assert.Equal(new[] { "Target Success" }, results);
            Assert.Equal(new[] { "#03202", "#03203" }, dialogs);
            Assert.Equal("", (string)XDocument.Load(Path.Combine(store, "DocumentStore.xml")).Root.Attribute("CheckedOutBy"));
            Assert.Equal("1", (string)StoreItem(store, "Project.xml").Attribute("Version"));
            Assert.Equal("1", (string)StoreItem(store, "ProcessPower.dcf").Attribute("Version"));
            string copy = NewWorkingCopy(target, store);
            foreach (string project in new[] { target, copy })
            {
                Assert.Equal(new[] { "Site/Area" }, SyncRunTests.ProjectProperties(project));
                Assert.Equal(new[] { "W=Wasser" }, SyncRunTests.SelectionList(project, "Fluids"));
            }
        }

        /// <summary>
        /// A target that is not there beside a cloud target: the results window shows its error and the cloud target's success, and
        /// the cloud target's changes are checked in when the revert question is answered No.
        /// </summary>
        [Fact]
        public void AMissingTargetBesideACloudTargetIsReportedAndTheCloudTargetIsCheckedIn()
        {
            string store = PutTargetOnServer(Path.Combine("Cloud", "Hub", "Plant", "Target"));
            string target = ChooseAndDownloadTheCloudTarget();
            (string source, string config) = SourceAndConfiguration();
            string missing = Path.Combine(TestPaths.NewTempDir("p032m_"), "Missing", "Project.xml");

            (List<string> dialogs, string[] results) = SynchronizeInTheWindow(config, source, false, target, missing);

            Assert.Equal(new[] { "Target Success", Path.Combine("Missing", "Project.xml") + " Error" }, results);
            Assert.Equal(new[] { "#03202", "#03203" }, dialogs);
            Assert.Equal("", (string)XDocument.Load(Path.Combine(store, "DocumentStore.xml")).Root.Attribute("CheckedOutBy"));
            Assert.Equal("2", (string)StoreItem(store, "Project.xml").Attribute("Version"));
            string copy = NewWorkingCopy(target, store);
            Assert.Equal(new[] { "Site/Area", "Site/Unit" }, SyncRunTests.ProjectProperties(copy));
            Assert.Equal(new[] { "S=Steam", "W=Water" }, SyncRunTests.SelectionList(copy, "Fluids"));
        }

        /// <summary>
        /// The run works on the server's current settings: a project property that another working copy
        /// of the target checked in with the project is in the target when the run has added the source's.
        /// </summary>
        [Fact]
        public void TheRunTakesTheProjectPropertyCheckedInFromAnotherWorkingCopy()
        {
            string source = SyncRunTests.CreateProject("Source", new[] { "Site/Area", "Site/Unit" }, new string[0]);
            string store = Path.GetDirectoryName(SyncRunTests.CreateProject("Target", new[] { "Site/Area" }, new string[0]));
            // Two working copies downloaded from the server copy; A checks the project out, adds a property and checks it in.
            DocumentServer server = PnPDocumentServerFactoryRegistry.GetFactory("Cloud").CreateInstance();
            string target = PlantProject.LoadProjectFromServer(server, server.GetDocProject(store), TestPaths.NewTempDir("p032b_")).FileName;
            PlantProject a = PlantProject.LoadProjectFromServer(server, server.GetDocProject(store), TestPaths.NewTempDir("p032a_"));
            a.DocumentService.CheckOutProject(a);
            a.ProjectParts["PnId"].AddProjectProperty(new ProjectProperty("Site", "Extra"));
            Assert.True(a.DocumentService.CheckInProject(a, string.Empty, null));

            var config = SyncConfiguration.CreateNewSyncConfig(TestPaths.NewTempDir("pscf032_"));
            config.ProjectCategsProps.AddMissingItems = true;
            config.ToXmlFile();
            SyncManager manager = SyncRunTests.CreateSyncManager(config.FullFileName, source, target);
            manager.Presync();
            Assert.Equal(SyncResultType.Success, Assert.Single(SyncRunTests.Synchronize(manager)).ResultType);
            Assert.Equal(new[] { "Site/Area", "Site/Extra", "Site/Unit" }, SyncRunTests.ProjectProperties(target));
        }
    }
}
