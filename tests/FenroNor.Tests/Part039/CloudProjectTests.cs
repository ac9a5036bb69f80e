/*
 * Tests the report program on a cloud project through the cloud console. CreateCloudProject builds
 * a working copy of a P&ID project with two equipment rows, copies only its Project.xml and
 * ProcessPower.dcf into a store folder, and links the copy to that store. InOpenedProject points
 * the host's AcadLocation registry value at the test binaries, opens the project through the
 * console, fetches or creates the revisions database, closes the console and runs a job. Its
 * finally block always disposes the project managers and puts the registry value back, so later
 * tests start clean. Both tests build on these two helpers.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantReporter;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Microsoft.Win32;
using Xunit;

namespace FenroNor.Tests.Part039
{
    /// <summary>
    /// The report program, behind its licence check, on a cloud project put on the host stand-in's
    /// local document service: opened as the main window opens a collaboration project (through the
    /// cloud console), its queries give the project's rows and its revisions database goes to the
    /// server and comes from it.
    /// </summary>
    [Collection("PlantApplication")]
    public class CloudProjectTests
    {
        /// <summary>A project of a P&amp;ID and a Misc part put on the local server as the host stand-in's README says: its files in a store folder, the link in the project.</summary>
        private static string CreateCloudProject(out string store)
        {
            // This folder is the working copy that gets opened; the store made below is the server
            // side.
            string folder = TestPaths.NewTempDir("plant039cloud_");
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG"));
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<Project Name=\"Demo\" Version=\"24.3\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" />" +
                "<ProjectPart Name=\"Misc\" Folder=\"Related Files\" Database=\"Misc.dcf\" />" +
                "<ProjectName>Demo</ProjectName>" +
                "<ProjectParts><ProjectPart name=\"PnId\" relativeFileName=\"PnIdPart.xml\" /><ProjectPart name=\"Misc\" relativeFileName=\"MiscPart.xml\" /></ProjectParts>" +
                "</Project>");
            var db = new PnPDatabase();
            PnPTable root = db.Tables[PnPDatabase.PnPBase];
            // Each table derives from the base table, and the helper takes column names and types
            // in pairs.
            PnPTable drawings = QueryTests.AddTable(db, "PnPDrawings", root, "PnPDrawingGuid", typeof(string), "Number", typeof(string));
            PnPTable links = QueryTests.AddTable(db, "PnPDataLinks", root, "RowId", typeof(int), "DwgId", typeof(int));
            PnPTable equipment = QueryTests.AddTable(db, "Equipment", root, "Tag", typeof(string));
            int drawing = QueryTests.AddRow(drawings, "PnPDrawingGuid", "g1", "Number", "D-1");
            // The nested AddRow adds the equipment row first, and its row id then becomes the
            // RowId of a PnPDataLinks row that points at the D-1 drawing row.
            QueryTests.AddRow(links, "RowId", QueryTests.AddRow(equipment, "Tag", "P-101"), "DwgId", drawing);
            QueryTests.AddRow(links, "RowId", QueryTests.AddRow(equipment, "Tag", "P-102"), "DwgId", drawing);
            db.SaveAs(Path.Combine(folder, "ProcessPower.dcf"));

            // The store holds only the project file and the P&ID database, so the Misc part's
            // files exist on no side until the revisions database is added below.
            store = Path.Combine(TestPaths.NewTempDir("plant039store_"), "Cloud", "Hub", "Plant", "Demo");
            Directory.CreateDirectory(store);
            File.Copy(Path.Combine(folder, "Project.xml"), Path.Combine(store, "Project.xml"));
            File.Copy(Path.Combine(folder, "ProcessPower.dcf"), Path.Combine(store, "ProcessPower.dcf"));
            // The link file is written only into the working copy; the store has no link of its
            // own.
            File.WriteAllText(Path.Combine(folder, "DocumentServer.slnk"), $"<DocumentServerLink><CloudDocumentService Name=\"Cloud\" Folder=\"{store}\" /></DocumentServerLink>");
            return folder;
        }

        /// <summary>
        /// Opens the cloud project as MainForm.LoadProjects opens a collaboration project (the
        /// console, the manager's SetCurrentProjects, the revisions database), runs the job on it and closes it.
        /// </summary>
        private static void InOpenedProject(string folder, System.Action job)
        {
            string projectFile = Path.Combine(folder, "Project.xml");
            // The console is the installed host's program, found through its product key: registered, put back after.
            object acadLocation;
            // CreateSubKey opens the key or creates it, and the old value is kept so that the
            // finally block can restore or remove it.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(HostApplicationServices.Current.MachineRegistryProductRootKey))
            {
                acadLocation = key.GetValue("AcadLocation");
                key.SetValue("AcadLocation", TestPaths.BinDir);
            }
            // Every console call is keyed by this process id.
            int pid = Process.GetCurrentProcess().Id;
            try
            {
                // The settings as StartApplication loads them before its licence check, then as MainForm.LoadProjects does for a collaboration project.
                Manager.Instance.LoadSettings();
                // These asserts check the setup: that the console is found through the registry
                // value just set, and that the folder counts as a collaboration project.
                Assert.True(CloudCliConsole.IsCloudSupportingAutoCADInstalled());
                Assert.True(Utils.IsCollaborationProject(folder));
                SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(folder, true);
                // GetAwaiter().GetResult() blocks on each console step in turn and rethrows a
                // failure as its own exception rather than as an AggregateException.
                CloudCliConsole.Start(pid, Manager.Instance.CurrentAutoCADVersion).GetAwaiter().GetResult();
                Assert.True(CloudCliConsole.EnsureProjectLoggedIn(pid, projectFile).GetAwaiter().GetResult());
                CloudCliConsole.LoadProject(pid, projectFile).GetAwaiter().GetResult();
                CloudCliConsole.RefreshFromProject(pid).GetAwaiter().GetResult();
                CloudCliConsole.DeleteObsoleteCaches(pid).GetAwaiter().GetResult();
                // The settings move into the project's zip before SetCurrentProjects opens the
                // project.
                SettingsManager.Instance.MigrateToZip(folder);
                Assert.True(Manager.Instance.SetCurrentProjects(new List<string> { projectFile }));

                // The revisions database: the server's fetched, else made and added to the server.
                ICollaborationUtils utils = SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(folder, true);
                SettingsManager.Instance.MiscUtils = Manager.Instance.CurrentProjectManagers[0].MiscUtils;
                string revisionsDb = Path.Combine(Manager.Instance.GetRevisionsDatabaseFolderForAutocad(), "ACProject.db");
                // A check-out left by this user is released first, so the download and any later
                // check-in are not blocked by it.
                StuckCheckOutRecovery.ReleaseOwnStuckCheckOut(utils, revisionsDb);
                utils.Download(revisionsDb, true);
                // If the server had no revisions database, the download leaves no file, and
                // building and disposing a RevisionsHandler makes one.
                if (!File.Exists(revisionsDb))
                    new RevisionsHandler(Manager.Instance.GetRevisionsDatabaseFolderForAutocad(), Manager.Instance.GetRevisionsSettingsFolderForAutocad(), folder, null, null).Dispose();
                // The file is only created and added when the Misc part does not list it yet; on a
                // reopened store it is already there.
                if (!utils.ExistsInMisc(revisionsDb))
                {
                    utils.CreateProjectFile(revisionsDb);
                    utils.AddFileToServer(revisionsDb);
                }
                // The console is closed before the job, so the job runs against the opened project
                // alone.
                CloudCliConsole.Close(pid);
                job();
            }
            finally
            {
                // The list is disposed and then cleared so the next SetCurrentProjects starts with
                // no managers left over.
                Manager.Instance.CurrentProjectManagers.ForEach(p => p.Dispose());
                Manager.Instance.CurrentProjectManagers.Clear();
                // Close runs again here because an exception may have skipped the close before the
                // job.
                CloudCliConsole.Close(pid);
                SettingsManager.Instance.CollaborationUtils = null;
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(HostApplicationServices.Current.MachineRegistryProductRootKey))
                {
                    // If the value did not exist before, it is deleted; passing false means a
                    // missing value does not throw.
                    if (acadLocation == null)
                        key.DeleteValue("AcadLocation", false);
                    else
                        key.SetValue("AcadLocation", acadLocation);
                }
            }
        }

        [Fact]
        public void ACloudProjectOpensThroughTheConsoleAndItsQueryGivesRows()
        {
            InOpenedProject(CreateCloudProject(out _), () =>
            {
                // The query reads the Equipment class of the P&ID part, with the Tag column sorted
                // ascending.
                var query = new QueryDefinition { QueryType = QueryType.PIDClasses };
                var item = new QueryDefinitionItem("Equipment");
                item.AddColumnInfo("Tag", null, SortOrderType.Ascending, 0);
                query.Items.Add(item);
                List<string> errors = null;
                DataTable table = ReportDataGenerator.GetQueryData(Manager.Instance.CurrentProjectManagers, query, true, ref errors, null, new ReportConfiguration());
                // The order P-101, P-102 comes from the ascending sort on Tag.
                Assert.Equal(new[] { "P-101", "P-102" }, QueryTests.Tags(table));
            });
        }

        [Fact]
        public void ARevisionOfACloudProjectIsCheckedInWithItsRevisionsDatabaseWhichAnotherWorkingCopyFetches()
        {
            string folder = CreateCloudProject(out string store);
            // The second working copy gets only the three top files, so its revisions database can
            // only come from the server.
            string other = TestPaths.NewTempDir("plant039other_");
            foreach (string file in new[] { "Project.xml", "ProcessPower.dcf", "DocumentServer.slnk" })
                File.Copy(Path.Combine(folder, file), Path.Combine(other, file));
            // The report configuration property is non-public, so it is set by reflection and
            // reset in finally to keep later tests from seeing it.
            PropertyInfo report = typeof(Manager).GetProperty(nameof(Manager.CurrentReportConfiguration), BindingFlags.Instance | BindingFlags.NonPublic);
            object result = null;
            InOpenedProject(folder, () =>
            {
                SettingsManager.Instance.PRSharedSettings.RevisionDefinitionEnabled = true;
                report.SetValue(Manager.Instance, ReporterJobTests.TagReport("Tag"));
                try
                {
                    // The revision runs with the argument /REVISION and the number B, and its
                    // return code is kept for the assert outside the opened project.
                    result = ReporterJobTests.RunVersionArgument(folder, "/REVISION", "B");
                }
                finally
                {
                    report.SetValue(Manager.Instance, null);
                }
            });
            Assert.Equal(AppReturnCode.Success, result);
            XElement item = Part032.CloudTargetTests.StoreItem(store, "ACPlantTools/ACProject.db");
            // Version 2 is expected because InOpenedProject added the first version and the
            // revision's check-in made the second; an empty CheckedOutBy means it was checked back
            // in.
            Assert.Equal(new[] { "2", "" }, new[] { (string)item.Attribute("Version"), (string)item.Attribute("CheckedOutBy") });

            // Opening the other copy with an empty job is enough to download the revisions
            // database into its ACPlantTools folder.
            InOpenedProject(other, () => { });
            var revisions = new RevisionsHandler(Path.Combine(other, "ACPlantTools"), null, other, null, null);
            try
            {
                revisions.LoadRevisionsDatabase();
                // The fetched database must hold the revision made from the first working copy,
                // shown as its type and number.
                Assert.Equal(new[] { "Revision B" }, revisions.GetRevisionsByGuid("Pumps", null).Select(r => r.RevisionType + " " + r.Number));
            }
            finally
            {
                revisions.Dispose();
            }
        }
    }
}
