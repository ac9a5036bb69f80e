using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantLink;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantToolsCommon;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.Tests.Part038
{
    /// <summary>
    /// PlantLink's update of the current drawing behind its licence check (as <see cref="LinkUpdateTests"/> starts it), on a
    /// P&amp;ID project with two drawings whose rows the host adds after the pumps' rows: the drawing that the host's OPEN made
    /// current is the one updated.
    /// </summary>
    [Collection("PlantApplication")]
    public class CurrentDrawingTests
    {
        [Fact]
        public void UpdateLinksInCurrentDrawingFillsTheObjectsOfTheDrawingOpenedInTheHost()
        {
            string folder = TestPaths.NewTempDir("plant038_");
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG"));
            File.WriteAllText(Path.Combine(folder, "PID DWG", "D-1.dwg"), string.Empty);
            File.WriteAllText(Path.Combine(folder, "PID DWG", "D-2.dwg"), string.Empty);
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<Project Name=\"Demo\" Version=\"8.0\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" />" +
                "<ProjectName>Demo</ProjectName>" +
                "<ProjectParts><ProjectPart name=\"PnId\" relativeFileName=\"PnIdPart.xml\" /></ProjectParts>" +
                "</Project>");
            var db = new PnPDatabase();
            PnPTable links = Part039.QueryTests.AddTable(db, "PnPDataLinks", db.Tables[PnPDatabase.PnPBase], "RowId", typeof(int), "DwgId", typeof(int));
            PnPTable equipment = Part039.QueryTests.AddTable(db, "Equipment", db.Tables[PnPDatabase.PnPBase], "Tag", typeof(string), "Vendor", typeof(string));
            int[] pumps = { Part039.QueryTests.AddRow(equipment, "Tag", "P-101"), Part039.QueryTests.AddRow(equipment, "Tag", "P-102") };
            db.SaveAs(Path.Combine(folder, "ProcessPower.dcf"));
            string source = Path.Combine(folder, "Source.sqlite");
            using (var connection = new SQLiteConnection("Data Source=" + source))
            {
                connection.Open();
                new SQLiteCommand("CREATE TABLE PumpData (TagNo TEXT, Vendor TEXT); INSERT INTO PumpData VALUES ('P-101', 'Acme'), ('P-102', 'Borg');", connection).ExecuteNonQuery();
            }

            TextReader input = Editor.Input;
            TextWriter output = Editor.Output;
            PropertyInfo currentProjectManager = typeof(Manager).GetProperty(nameof(Manager.CurrentProjectManager), BindingFlags.Instance | BindingFlags.NonPublic);
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            ProjectManager projectManager = null;
            try
            {
                // P-101 is on D-1, P-102 on D-2: linked under the ids the host gives the drawings.
                Project part = PlantApplication.CurrentProject.ProjectParts["PnId"];
                PnPTable partLinks = part.DataLinksManager.GetPnPDatabase().Tables["PnPDataLinks"];
                for (int i = 0; i < 2; i++)
                    Part039.QueryTests.AddRow(partLinks, "RowId", pumps[i], "DwgId", part.GetDwgFileByName(Path.Combine(folder, "PID DWG", "D-" + (i + 1) + ".dwg")).Id);

                var link = new LinkConfiguration { Name = "PumpVendors", LinkType = LinkConfigType.Source, ClassType = ClassType.PID };
                link.ClassName = "Equipment";
                link.DataSource.DataSourceType = DataSourceType.SQLite;
                link.DataSource.DataSourceFileNameInternal = source;
                link.DataSource.ExternalTableName = "PumpData";
                link.LinkedColumns.Add(new LinkedColumnInfo { ClassColumn = "Tag", ExternalColumn = "TagNo" });
                link.MappedColumns.Add(new MappedColumnInfo { ClassColumn = "Vendor", ExternalColumn = "Vendor" });
                LinkConfigurationCollection collection = SettingsManager.Instance.LinkConfigurationCollection;
                link.Save(true);
                collection.Add(link.FileName);
                collection.Save(true);

                // As Initialize and EnableAllFunctionality(true) go on after a valid licence check.
                Manager.Instance.LoadSharedSettings();
                SettingsManager.Instance.CollaborationUtils = new CollaborationUtils();
                SettingsManager.Instance.MiscUtils = new MiscUtils();
                projectManager = new ProjectManager(PlantApplication.CurrentProject);
                currentProjectManager.SetValue(Manager.Instance, projectManager);
                projectManager.EnsureLinksManagerInitialized();

                // The user opens D-2 in the host, then runs the update of the current drawing (its dialogs answered OK).
                Type hostType = Assembly.LoadFrom(Path.Combine(TestPaths.BinDir, "AcadHost.exe")).GetType("AcadHost.CommandHost");
                hostType.GetMethod("Execute").Invoke(Activator.CreateInstance(hostType, input, TextWriter.Null), new object[] { "OPEN PID DWG/D-2.dwg" });
                using (var timer = new Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) =>
                    {
                        GenericDialogForm form = Application.OpenForms.OfType<GenericDialogForm>().FirstOrDefault(f => f.Visible);
                        if (form != null)
                            form.DialogResult = form.Controls.Find("YesButton", true).Any() ? DialogResult.Yes : DialogResult.OK;
                    };
                    timer.Start();
                    PelberaPlantLinkCommands.PelberaPlUpdateLinksInCurrentDrawingCommand();
                }

                Assert.Equal(Path.Combine(folder, "PID DWG", "D-2.dwg"), AcadApp.DocumentManager.MdiActiveDocument.Name);
                Assert.Equal(new[] { "", "Borg" }, part.DataLinksManager.GetPnPDatabase().Tables["Equipment"].Select().Select(r => Convert.ToString(r["Vendor"])).ToArray());
            }
            finally
            {
                Editor.Input = input;
                Editor.Output = output;
                currentProjectManager.SetValue(Manager.Instance, null);
                projectManager?.Dispose();
                AcadApp.DocumentManager.Cast<Autodesk.AutoCAD.ApplicationServices.Document>().FirstOrDefault(d => d.Name.StartsWith(folder))?.CloseAndDiscard();
                SettingsManager.Instance.CurrentProjectClosing();
                PlantApplication.CloseProject();
            }
        }
    }
}
