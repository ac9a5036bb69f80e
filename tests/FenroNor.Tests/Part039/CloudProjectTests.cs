using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantReporter;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Microsoft.Win32;
using Xunit;

namespace FenroNor.Tests.Part039
{
    /// <summary>
    /// The report program, behind its licence check, on a cloud project put on the host stand-in's
    /// local document service: opened as the main window opens a collaboration project (through the
    /// cloud console), its queries give the project's rows.
    /// </summary>
    [Collection("PlantApplication")]
    public class CloudProjectTests
    {
        [Fact]
        public void ACloudProjectOpensThroughTheConsoleAndItsQueryGivesRows()
        {
            string folder = TestPaths.NewTempDir("plant039cloud_");
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG"));
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<Project Name=\"Demo\" Version=\"24.3\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" />" +
                "<ProjectName>Demo</ProjectName>" +
                "<ProjectParts><ProjectPart name=\"PnId\" relativeFileName=\"PnIdPart.xml\" /></ProjectParts>" +
                "</Project>");
            var db = new PnPDatabase();
            PnPTable root = db.Tables[PnPDatabase.PnPBase];
            PnPTable drawings = QueryTests.AddTable(db, "PnPDrawings", root, "PnPDrawingGuid", typeof(string), "Number", typeof(string));
            PnPTable links = QueryTests.AddTable(db, "PnPDataLinks", root, "RowId", typeof(int), "DwgId", typeof(int));
            PnPTable equipment = QueryTests.AddTable(db, "Equipment", root, "Tag", typeof(string));
            int drawing = QueryTests.AddRow(drawings, "PnPDrawingGuid", "g1", "Number", "D-1");
            QueryTests.AddRow(links, "RowId", QueryTests.AddRow(equipment, "Tag", "P-101"), "DwgId", drawing);
            QueryTests.AddRow(links, "RowId", QueryTests.AddRow(equipment, "Tag", "P-102"), "DwgId", drawing);
            db.SaveAs(Path.Combine(folder, "ProcessPower.dcf"));

            // Put on the local server as the host stand-in's README says: the files in a store folder, the link in the project.
            string store = Path.Combine(TestPaths.NewTempDir("plant039store_"), "Cloud", "Hub", "Plant", "Demo");
            Directory.CreateDirectory(store);
            File.Copy(Path.Combine(folder, "Project.xml"), Path.Combine(store, "Project.xml"));
            File.Copy(Path.Combine(folder, "ProcessPower.dcf"), Path.Combine(store, "ProcessPower.dcf"));
            File.WriteAllText(Path.Combine(folder, "DocumentServer.slnk"), $"<DocumentServerLink><CloudDocumentService Name=\"Cloud\" Folder=\"{store}\" /></DocumentServerLink>");
            string projectFile = Path.Combine(folder, "Project.xml");

            // The console is the installed host's program, found through its product key: registered, put back after.
            object acadLocation;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(HostApplicationServices.Current.MachineRegistryProductRootKey))
            {
                acadLocation = key.GetValue("AcadLocation");
                key.SetValue("AcadLocation", TestPaths.BinDir);
            }
            int pid = Process.GetCurrentProcess().Id;
            try
            {
                // The settings as StartApplication loads them before its licence check, then as MainForm.OpenProject does for a collaboration project.
                Manager.Instance.LoadSettings();
                Assert.True(CloudCliConsole.IsCloudSupportingAutoCADInstalled());
                Assert.True(Utils.IsCollaborationProject(folder));
                SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(folder, true);
                CloudCliConsole.Start(pid, Manager.Instance.CurrentAutoCADVersion).GetAwaiter().GetResult();
                Assert.True(CloudCliConsole.EnsureProjectLoggedIn(pid, projectFile).GetAwaiter().GetResult());
                CloudCliConsole.LoadProject(pid, projectFile).GetAwaiter().GetResult();
                CloudCliConsole.RefreshFromProject(pid).GetAwaiter().GetResult();
                CloudCliConsole.DeleteObsoleteCaches(pid).GetAwaiter().GetResult();
                SettingsManager.Instance.MigrateToZip(folder);
                Assert.True(Manager.Instance.SetCurrentProjects(new List<string> { projectFile }));

                var query = new QueryDefinition { QueryType = QueryType.PIDClasses };
                var item = new QueryDefinitionItem("Equipment");
                item.AddColumnInfo("Tag", null, SortOrderType.Ascending, 0);
                query.Items.Add(item);
                List<string> errors = null;
                DataTable table = ReportDataGenerator.GetQueryData(Manager.Instance.CurrentProjectManagers, query, true, ref errors, null, new ReportConfiguration());
                Assert.Equal(new[] { "P-101", "P-102" }, QueryTests.Tags(table));
            }
            finally
            {
                Manager.Instance.CurrentProjectManagers.ForEach(p => p.Dispose());
                Manager.Instance.CurrentProjectManagers.Clear();
                CloudCliConsole.Close(pid);
                SettingsManager.Instance.CollaborationUtils = null;
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(HostApplicationServices.Current.MachineRegistryProductRootKey))
                {
                    if (acadLocation == null)
                        key.DeleteValue("AcadLocation", false);
                    else
                        key.SetValue("AcadLocation", acadLocation);
                }
            }
        }
    }
}
