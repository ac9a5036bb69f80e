/*
 * Tests PlantLink's update, refresh, on-save and wizard behaviour against a P&ID project that each
 * test instance builds in its own temp folder. The constructor writes Project.xml and a data file
 * in which P-101 and P-102 are linked to drawing D-1. It then fills a SQLite source and opens the
 * project. Next it adds P-103's link to D-2 in the live database, saves three link configurations
 * and installs a ProjectManager through a non-public property. Tests drive commands through Run,
 * which answers dialogs from a timer, and read results back through Column. Dispose undoes the
 * setup in reverse order.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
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
using FenroNor.PlantToolsCommon.Wizard;
using FenroNor.PluginUtils.PlantLink.Wizard;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.Tests.Part038
{
    /// <summary>
    /// PlantLink's link jobs behind its licence check: the plug-in's manager holds the current
    /// project as EnableAllFunctionality(true) sets it after a valid check, a P&amp;ID project laid
    /// out with the host stand-in (a drawing with two pumps on it, a second drawing with the third
    /// pump) and link configurations to tables of a SQLite file.
    /// </summary>
    [Collection("PlantApplication")]
    public class LinkUpdateTests : IDisposable
    {
        private readonly string _folder;
        private readonly string _source;
        private readonly ProjectManager _projectManager;
        private readonly Document _drawing;
        /// <summary>
        /// Captured before the constructor redirects Editor.Output, so Dispose can put the original
        /// writer back.
        /// </summary>
        private readonly TextWriter _console = Editor.Output;
        /// <summary>
        /// Receives the command-line messages that the failure and on-save tests search for.
        /// </summary>
        private readonly StringWriter _commandLine = new StringWriter();

        public LinkUpdateTests()
        {
            // A fresh folder per instance keeps each test's project, data file and SQLite source
            // apart.
            _folder = TestPaths.NewTempDir("plant038_");
            Directory.CreateDirectory(Path.Combine(_folder, "PID DWG"));
            // The drawing files only need to exist under the part's folder named in Project.xml,
            // where GetDwgFileByName and DocumentManager.Open look them up.
            File.WriteAllText(Path.Combine(_folder, "PID DWG", "D-1.dwg"), string.Empty);
            File.WriteAllText(Path.Combine(_folder, "PID DWG", "D-2.dwg"), string.Empty);
            File.WriteAllText(Path.Combine(_folder, "Project.xml"),
                "<Project Name=\"Demo\" Version=\"8.0\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" />" +
                "<ProjectName>Demo</ProjectName>" +
                "<ProjectParts><ProjectPart name=\"PnId\" relativeFileName=\"PnIdPart.xml\" /></ProjectParts>" +
                "</Project>");

            // Built and saved before OpenProject, so the opened project reads these tables from
            // ProcessPower.dcf, the file the PnId part names.
            var db = new PnPDatabase();
            PnPTable root = db.Tables[PnPDatabase.PnPBase];
            // D-1's row (under the host's global id of D-1.dwg; its row id is the project drawing's id), laid out
            // with the Number that the drawing properties link matches; the host adds D-2's row.
            string drawingGuid = PlantProject.LoadProject(Path.Combine(_folder, "Project.xml"), false).ProjectParts["PnId"]
                .GetDwgFileByName(Path.Combine(_folder, "PID DWG", "D-1.dwg")).Guid;
            // AddTable takes name/type pairs, so each of these calls adds its columns in the order
            // given.
            PnPTable drawings = Part039.QueryTests.AddTable(db, "PnPDrawings", root, "PnPDrawingGuid", typeof(string), "Number", typeof(string), "Title", typeof(string));
            PnPTable links = Part039.QueryTests.AddTable(db, "PnPDataLinks", root, "RowId", typeof(int), "DwgId", typeof(int));
            // Vendor and Flow start empty and only links fill them, which is why untouched values
            // read back as "" through Column.
            PnPTable equipment = Part039.QueryTests.AddTable(db, "Equipment", root, "Tag", typeof(string), "Vendor", typeof(string), "Flow", typeof(string));
            // The returned row id of D-1 becomes the DwgId of the two link rows below, which
            // places P-101 and P-102 on D-1.
            int drawing = Part039.QueryTests.AddRow(drawings, "PnPDrawingGuid", drawingGuid, "Number", "D-1");
            Part039.QueryTests.AddRow(links, "RowId", Part039.QueryTests.AddRow(equipment, "Tag", "P-101"), "DwgId", drawing);
            Part039.QueryTests.AddRow(links, "RowId", Part039.QueryTests.AddRow(equipment, "Tag", "P-102"), "DwgId", drawing);
            // P-103 gets no link row here; its row id is kept until the project is open and D-2's
            // id is known.
            int onSecondDrawing = Part039.QueryTests.AddRow(equipment, "Tag", "P-103");
            db.SaveAs(Path.Combine(_folder, "ProcessPower.dcf"));

            _source = Path.Combine(_folder, "Source.sqlite");
            // PumpData has one row per tag, while DwgData has only D-1, so after a
            // drawing-properties update D-2's Title stays empty.
            Sql("CREATE TABLE PumpData (TagNo TEXT, Vendor TEXT, Flow TEXT);" +
                "INSERT INTO PumpData VALUES ('P-101', 'Acme', '12'), ('P-102', 'Borg', '7'), ('P-103', 'Cato', '3');" +
                "CREATE TABLE DwgData (DwgNo TEXT, Title TEXT); INSERT INTO DwgData VALUES ('D-1', 'Pump area');");

            PlantApplication.OpenProject(Path.Combine(_folder, "Project.xml"));
            Project part = PlantApplication.CurrentProject.ProjectParts["PnId"];
            // This goes into the live database of the opened part rather than the file, because
            // D-2's Id comes from the opened project; from here P-103 sits on D-2.
            Part039.QueryTests.AddRow(part.DataLinksManager.GetPnPDatabase().Tables["PnPDataLinks"], "RowId", onSecondDrawing,
                "DwgId", part.GetDwgFileByName(Path.Combine(_folder, "PID DWG", "D-2.dwg")).Id);
            // D-1 is the open, current drawing; the on-save tests raise QSAVE on it and the
            // current-drawing test switches away from it.
            _drawing = AcadApp.DocumentManager.Open(Path.Combine(_folder, "PID DWG", "D-1.dwg"));
            // Both source links match Tag to TagNo and differ only in the column they fill.
            SaveLink(SourceLink("PumpVendors", "Vendor"));
            SaveLink(SourceLink("PumpFlows", "Flow"));
            // The drawing-properties link matches PnPDrawings.Number to DwgData.DwgNo and fills
            // Title, so for D-1 the Title becomes "Pump area".
            var titles = new LinkConfiguration { Name = "DwgTitles", LinkType = LinkConfigType.DrawingProperties, ClassType = ClassType.PID };
            titles.ClassName = "PnPDrawings";
            titles.MultiplyClassTypes.Add(ClassType.PID);
            titles.DataSource.DataSourceType = DataSourceType.SQLite;
            titles.DataSource.DataSourceFileNameInternal = _source;
            titles.DataSource.ExternalTableName = "DwgData";
            titles.LinkedColumns.Add(new LinkedColumnInfo { ClassColumn = "Number", ExternalColumn = "DwgNo" });
            titles.MappedColumns.Add(new MappedColumnInfo { ClassColumn = "Title", ExternalColumn = "Title" });
            SaveLink(titles);

            // As Initialize and EnableAllFunctionality(true) go on after a valid licence check: the
            // project's shared settings, the project manager of the current project, its links
            // loaded (on the first idle in the host).
            Manager.Instance.LoadSharedSettings();
            // The utilities are set before the ProjectManager is created.
            SettingsManager.Instance.CollaborationUtils = new CollaborationUtils();
            SettingsManager.Instance.MiscUtils = new MiscUtils();
            _projectManager = new ProjectManager(PlantApplication.CurrentProject);
            // CurrentProjectManager is looked up as a non-public instance property, so it is set
            // by reflection; Dispose sets it back to null.
            CurrentProjectManagerProperty.SetValue(Manager.Instance, _projectManager);
            // The links are loaded after the three SaveLink calls, so all three configurations are
            // among the handlers the tests query.
            _projectManager.EnsureLinksManagerInitialized();
            // Redirected last, so only the output of the test's own commands lands in
            // _commandLine.
            Editor.Output = _commandLine;
        }

        public void Dispose()
        {
            Editor.Output = _console;
            // The manager's reference is cleared before the ProjectManager is disposed.
            CurrentProjectManagerProperty.SetValue(Manager.Instance, null);
            _projectManager.Dispose();
            // ToList takes a snapshot first, because closing a document changes the collection
            // being enumerated; only documents under this test's folder are closed.
            foreach (Document open in AcadApp.DocumentManager.Cast<Document>().Where(d => d.Name.StartsWith(_folder)).ToList())
                open.CloseAndDiscard();
            SettingsManager.Instance.CurrentProjectClosing();
            // The project closes last, after its drawings and the settings' project-closing step.
            PlantApplication.CloseProject();
        }

        private static PropertyInfo CurrentProjectManagerProperty =>
            typeof(Manager).GetProperty(nameof(Manager.CurrentProjectManager), BindingFlags.Instance | BindingFlags.NonPublic);

        private void Sql(string sql)
        {
            // A new connection per call; the whole text, which may hold several statements, runs
            // through one ExecuteNonQuery.
            using (var connection = new SQLiteConnection("Data Source=" + _source))
            {
                connection.Open();
                new SQLiteCommand(sql, connection).ExecuteNonQuery();
            }
        }

        /// <summary>A source link of the pumps (Tag = TagNo) that fills the property from the column of the same name, in the P&amp;ID part unless another class type is given.</summary>
        private LinkConfiguration SourceLink(string name, string column, ClassType classType = ClassType.PID)
        {
            // The link keys each pump by Tag = TagNo in PumpData of the shared SQLite source.
            var link = new LinkConfiguration { Name = name, LinkType = LinkConfigType.Source, ClassType = classType };
            link.ClassName = "Equipment";
            link.DataSource.DataSourceType = DataSourceType.SQLite;
            link.DataSource.DataSourceFileNameInternal = _source;
            link.DataSource.ExternalTableName = "PumpData";
            link.LinkedColumns.Add(new LinkedColumnInfo { ClassColumn = "Tag", ExternalColumn = "TagNo" });
            // The same name is used on both sides, so SourceLink("PumpFlows", "Flow") maps
            // Equipment.Flow from PumpData.Flow.
            link.MappedColumns.Add(new MappedColumnInfo { ClassColumn = column, ExternalColumn = column });
            return link;
        }

        private static void SaveLink(LinkConfiguration link)
        {
            // The collection (read first) gives the link its place in the project.
            LinkConfigurationCollection collection = SettingsManager.Instance.LinkConfigurationCollection;
            // The link is saved before it is added, because the collection stores the file name
            // that saving gives it.
            link.Save(true);
            collection.Add(link.FileName);
            // Saving the collection makes the added link part of the project's configuration for
            // the later EnsureLinksManagerInitialized.
            collection.Save(true);
        }

        /// <summary>Runs a command, answering its dialogs as a user would (the first task, Yes, OK); returns the ids of the dialogs shown.</summary>
        private static List<string> Run(Action command)
        {
            // The dialog ids are collected in the order shown, which is why tests can compare them
            // with an ordered array.
            var shown = new List<string>();
            // The WinForms timer ticks on the UI thread, so it can act while a modal dialog of the
            // command pumps messages.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Each tick handles at most one visible GenericDialogForm; a tick with none
                    // does nothing.
                    GenericDialogForm form = Application.OpenForms.OfType<GenericDialogForm>().FirstOrDefault(f => f.Visible);
                    if (form == null)
                        return;
                    // Single throws if the form has no DialogId control or more than one.
                    shown.Add(form.Controls.Find("DialogId", true).Single().Text);
                    // Setting DialogResult closes the modal form; a form with a Yes button gets
                    // Yes, any other gets OK.
                    form.DialogResult = form.Controls.Find("YesButton", true).Any() ? DialogResult.Yes : DialogResult.OK;
                };
                timer.Start();
                command();
                // Stopped right after the command returns, so no later dialog is answered.
                timer.Stop();
            }

            return shown;
        }

        /// <summary>
        /// Rows are ordered by RowId, which follows insertion order (P-101, P-102, P-103 for
        /// Equipment, D-1 then D-2 for drawings). Convert.ToString turns DBNull into "", so an
        /// unfilled value reads as "".
        /// </summary>
        private string[] Column(string table, string column) =>
            PlantApplication.CurrentProject.ProjectParts["PnId"].DataLinksManager.GetPnPDatabase().Tables[table].Select()
                .OrderBy(r => r.RowId).Select(r => Convert.ToString(r[column])).ToArray();

        [Fact]
        public void UpdateLinksFillsTheLinkedPropertiesOfTheProjectsObjectsAndQsaveKeepsThem()
        {
            // The update runs over every drawing of the project.
            List<string> dialogs = Run(PelberaPlantLinkCommands.PelberaPlUpdateLinksCommand);

            // Exactly one dialog appears during the update.
            Assert.Equal(new[] { "#01399" }, dialogs);
            Assert.Equal(new[] { "Acme", "Borg", "Cato" }, Column("Equipment", "Vendor"));
            Assert.Equal(new[] { "12", "7", "3" }, Column("Equipment", "Flow"));
            // Drawing properties links wait for their own command.
            Assert.Equal(new[] { "", "" }, Column("PnPDrawings", "Title"));

            // QSAVE, as the host runs it.
            _drawing.Database.SaveAs(_drawing.Name, Autodesk.AutoCAD.DatabaseServices.DwgVersion.Current);

            // The data file, as the next session reads it.
            PnPDatabase saved = PnPDatabase.Open(Path.Combine(_folder, "ProcessPower.dcf"));
            // The file is opened anew, so this checks what was written to disk rather than the
            // live database.
            Assert.Equal(new[] { "Acme", "Borg", "Cato" }, saved.Tables["Equipment"].Select().Select(r => Convert.ToString(r["Vendor"])).ToArray());
        }

        [Fact]
        public void UpdateLinksInCurrentDrawingFillsOnlyTheObjectsOnIt()
        {
            // The user opens D-2 in the host (D-1 was current), then updates the current drawing.
            Type hostType = Assembly.LoadFrom(Path.Combine(TestPaths.BinDir, "AcadHost.exe")).GetType("AcadHost.CommandHost");
            // The host executable is loaded by reflection and runs OPEN with a path relative to
            // the project, which makes D-2 the current drawing.
            hostType.GetMethod("Execute").Invoke(Activator.CreateInstance(hostType, Editor.Input, _commandLine), new object[] { "OPEN PID DWG/D-2.dwg" });
            Run(PelberaPlantLinkCommands.PelberaPlUpdateLinksInCurrentDrawingCommand);

            // Only P-103 is on D-2, so only the third Vendor is filled, with "Cato".
            Assert.Equal(new[] { "", "", "Cato" }, Column("Equipment", "Vendor"));
        }

        [Fact]
        public void UpdateDwgPropertiesLinksFillTheDrawingsProperties()
        {
            List<string> dialogs = Run(PelberaPlantLinkCommands.PelberaPlUpdateDwgPropertiesLinksCommand);

            // The two dialogs are expected in this order.
            Assert.Equal(new[] { "#01400", "#00647" }, dialogs);
            // D-1 matches DwgNo "D-1" and gets "Pump area"; D-2 has no DwgData row and stays "".
            Assert.Equal(new[] { "Pump area", "" }, Column("PnPDrawings", "Title"));
            // A drawing-properties update leaves the source links' values unfilled.
            Assert.Equal(new[] { "", "", "" }, Column("Equipment", "Vendor"));
        }

        [Fact]
        public void ALinkWhoseSourceIsGoneIsReportedFailedAndTheOthersStillUpdate()
        {
            // The source of PumpFlows loses its Flow column after the links were loaded.
            Sql("ALTER TABLE PumpData RENAME TO OldPumpData; CREATE TABLE PumpData (TagNo TEXT, Vendor TEXT);" +
                "INSERT INTO PumpData SELECT TagNo, Vendor FROM OldPumpData;");

            Run(PelberaPlantLinkCommands.PelberaPlUpdateLinksCommand);

            string commandLine = _commandLine.ToString();
            // Each result line is prefixed with the link name in brackets, which tells PumpFlows'
            // failure apart from PumpVendors' success.
            Assert.Contains("[PumpFlows] " + string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.LinkUpdateFailed, ""), commandLine);
            Assert.Contains("[PumpVendors] " + FenroNor.PlantToolResources.Resources.PlantToolsResources.LinkUpdateSucceeded, commandLine);
            // PumpVendors still fills all three pumps although PumpFlows failed in the same run.
            Assert.Equal(new[] { "Acme", "Borg", "Cato" }, Column("Equipment", "Vendor"));
            Assert.Equal(new[] { "", "", "" }, Column("Equipment", "Flow"));
        }

        [Fact]
        public void ASaveAfterADrawingPropertiesUpdateUpdatesTheLinksThatUpdateOnSave()
        {
            LinkConfiguration onSave = SourceLink("PumpVendorsOnSave", "Vendor");
            // Only this link's single mapped column updates on drawing save; the saved PumpVendors
            // link keeps its default mode.
            onSave.MappedColumns[0].SyncMode = SyncMode.OnDrawingSave;
            // Added at runtime to the links manager without saving it to the project.
            _projectManager.LinksManager.AddNewLinkConfig(onSave);
            Run(PelberaPlantLinkCommands.PelberaPlUpdateDwgPropertiesLinksCommand);

            // QSAVE, as the host ends it.
            _drawing.RaiseCommandEnded("QSAVE", false);

            // D-1 is the saved drawing, so P-101 and P-102 get Acme and Borg while P-103 on D-2
            // stays "".
            Assert.Equal(new[] { "Acme", "Borg", "" }, Column("Equipment", "Vendor"));
        }

        [Fact]
        public void ASaveAfterADrawingPropertiesUpdateOfTheCurrentDrawingUpdatesTheLinksThatUpdateOnSave()
        {
            LinkConfiguration onSave = SourceLink("PumpVendorsOnSave", "Vendor");
            onSave.MappedColumns[0].SyncMode = SyncMode.OnDrawingSave;
            _projectManager.LinksManager.AddNewLinkConfig(onSave);
            // The same sequence as the previous test, with the current-drawing variant of the
            // drawing-properties command.
            Run(PelberaPlantLinkCommands.PelberaPlUpdateDwgPropertiesLinksInCurrentDrawingCommand);

            _drawing.RaiseCommandEnded("QSAVE", false);

            Assert.Equal(new[] { "Acme", "Borg", "" }, Column("Equipment", "Vendor"));
        }

        [Fact]
        public void ASaveOfAPnIdDrawingLeavesOutTheOrthoLinksThatUpdateOnSave()
        {
            // The project gets an Ortho part whose pumps have an on-save link of their own.
            var db = new PnPDatabase();
            // The Ortho data file has its own Equipment table with Tag and Vendor.
            Part039.QueryTests.AddTable(db, "Equipment", db.Tables[PnPDatabase.PnPBase], "Tag", typeof(string), "Vendor", typeof(string));
            db.SaveAs(Path.Combine(_folder, "Ortho.dcf"));
            File.WriteAllText(Path.Combine(_folder, "Ortho.xml"), "<Project Name=\"Demo\"><ProjectPart Name=\"Ortho\" Folder=\"Orthos\" Database=\"Ortho.dcf\" /></Project>");
            Project ortho = PlantProject.LoadProject(Path.Combine(_folder, "Ortho.xml"), false).ProjectParts["Ortho"];
            // The part is attached to the open project in memory only.
            ortho.OwnerPlantProject = PlantApplication.CurrentProject;
            PlantApplication.CurrentProject.ProjectParts.Add("Ortho", ortho);
            // The same pump link, but for the Ortho class type.
            LinkConfiguration onSave = SourceLink("OrthoVendorsOnSave", "Vendor", ClassType.ORTHO);
            onSave.MappedColumns[0].SyncMode = SyncMode.OnDrawingSave;
            _projectManager.LinksManager.AddNewLinkConfig(onSave);
            // The link loads without an error, so its absence from the output below is not caused
            // by a failed load.
            Assert.Null(_projectManager.LinksManager.LinkConfigurationHandlers.Single(h => h.Name == "OrthoVendorsOnSave").LinkStatus.Error);

            _drawing.RaiseCommandEnded("QSAVE", false);

            // Saving the P&ID drawing D-1 writes no result line for the Ortho link.
            Assert.DoesNotContain("[OrthoVendorsOnSave]", _commandLine.ToString());
        }

        [Fact]
        public void ALinkToAnExcelSourceLeavesALinkToAnotherSourceWorking()
        {
            LinkConfiguration sheet = SourceLink("PumpSheet", "Vendor");
            sheet.DataSource.DataSourceType = DataSourceType.Excel;
            sheet.DataSource.DataSourceFileNameInternal = Path.Combine(_folder, "Pumps.xlsx");
            // An empty file is enough for the Excel link's path to exist.
            File.WriteAllText(sheet.DataSource.DataSourceFileNameInternal, string.Empty);
            _projectManager.LinksManager.AddNewLinkConfig(sheet);
            // A copy gives the second link a source file of its own, separate from Source.sqlite.
            File.Copy(_source, Path.Combine(_folder, "Other.sqlite"));
            LinkConfiguration other = SourceLink("OtherVendors", "Vendor");
            other.DataSource.DataSourceFileNameInternal = Path.Combine(_folder, "Other.sqlite");
            _projectManager.LinksManager.AddNewLinkConfig(other);

            // Only the SQLite link is checked; the Excel link's own status is left aside.
            Assert.Null(_projectManager.LinksManager.LinkConfigurationHandlers.Single(h => h.Name == "OtherVendors").LinkStatus.Error);
        }

        [Fact]
        public void RefreshLinksShowsChangedSourceValues()
        {
            // The local function reads the handler's external data view, joining the Vendor values
            // in row order.
            string Vendors() => string.Join(",", _projectManager.LinksManager.LinkConfigurationHandlers.Single(h => h.Name == "PumpVendors")
                .GetExternalDataView().Cast<DataRowView>().Select(r => r["Vendor"]));
            Assert.Equal("Acme,Borg,Cato", Vendors());
            Sql("UPDATE PumpData SET Vendor = 'Delta' WHERE TagNo = 'P-101';");
            // The view still shows the old value after the source changes, until a refresh.
            Assert.Equal("Acme,Borg,Cato", Vendors());

            // After the refresh the view reflects the source, so P-101's vendor becomes Delta.
            Run(PelberaPlantLinkCommands.PelberaPlRefeshLinksCommand);

            Assert.Equal("Delta,Borg,Cato", Vendors());
        }

        [Fact]
        public void RemovingAClassPropertyFailsOnlyTheLinksThatUseIt()
        {
            // An AutoCAD properties link of the pumps (Tag = TagNo) that sets their layer from the vendor.
            var layers = new LinkConfiguration { Name = "PumpLayers", LinkType = LinkConfigType.AcadProperties, ClassType = ClassType.PID };
            layers.ClassName = "Equipment";
            layers.DataSource.DataSourceType = DataSourceType.SQLite;
            layers.DataSource.DataSourceFileNameInternal = _source;
            layers.DataSource.ExternalTableName = "PumpData";
            layers.LinkedColumns.Add(new LinkedColumnInfo { ClassColumn = "Tag", ExternalColumn = "TagNo" });
            layers.MappedAcadProperties.Add(new MappedAcadPropertyInfo { ExternalColumn = "Vendor", AcProperty = AcProperty.Layer });
            _projectManager.LinksManager.AddNewLinkConfig(layers);
            // The local function finds the handler by name; Single throws if none or several
            // match.
            Exception Error(string link) => _projectManager.LinksManager.LinkConfigurationHandlers.Single(h => h.Name == link).LinkStatus.Error;
            Assert.Null(Error("PumpLayers"));

            // The user removes Flow, which only PumpFlows uses, from the pumps' class.
            PnPTable equipment = PlantApplication.CurrentProject.ProjectParts["PnId"].DataLinksManager.GetPnPDatabase().Tables["Equipment"];
            // Flow is removed from the live table after the links loaded, so the handlers have to
            // react to the change.
            equipment.Columns.Remove(equipment.Columns["Flow"]);

            // PumpFlows maps Flow and fails, while PumpVendors (Vendor) and PumpLayers (Tag,
            // Vendor) keep no error.
            Assert.NotNull(Error("PumpFlows"));
            Assert.Null(Error("PumpVendors"));
            Assert.Null(Error("PumpLayers"));
        }

        [Fact]
        public void TheLinkWizardDropsATableThatTheViewListLacks()
        {
            // The source now offers a view, PumpView, that has no table of the same name.
            Sql("CREATE VIEW PumpView AS SELECT TagNo, Vendor FROM PumpData;");
            LinkConfiguration link = SourceLink("PumpViews", "Vendor");
            // The link starts as a table link to PumpData.
            link.DataSource.ExternalDbEntityType = DataSourceEntityType.Table;
            link.DataSource.ExternalTableName = "PumpData";
            using (var wizard = new LinkConfigWizard(_projectManager, _projectManager.LinksManager, link, new StringCollection(), false))
            using (var form = new Form())
            {
                IWizardPage page = wizard.GetPage(4);
                form.Controls.Add(page.Control);
                // The page is entered before the radio button changes, as the wizard would do.
                page.OnEnterWizardPage();
                ((RadioButton)page.Control.Controls.Find("_viewsRadioBtn", true)[0]).Checked = true;

                // Switching to views drops PumpData, since the view list holds only PumpView, and
                // leaves the page incomplete.
                Assert.Equal(DataSourceEntityType.View, link.DataSource.ExternalDbEntityType);
                Assert.Null(link.DataSource.ExternalTableName);
                Assert.False(page.IsCompleted);
            }
        }

        [Fact]
        public void TheSettingsDialogOpenedReadOnlyLeavesTheSqlScriptsClosed()
        {
            Manager.Instance.SharedSettings.SqlScripting.ExecuteSqlScriptsOnProjectLoad = true;
            using (var form = new SettingsForm { ReadOnly = true })
            {
                form.Show();
                // The test fails if either SQL-script edit button is enabled.
                Assert.False(form.Controls.Find("_btnEditSqlPid", true)[0].Enabled || form.Controls.Find("_btnEditSqlP3d", true)[0].Enabled);
            }
        }

        [Fact]
        public void TheLinkWizardShowsEachPropertyOfAnAdvancedConditionUnderItsOwnDisplayName()
        {
            PnPTable equipment = PlantApplication.CurrentProject.ProjectParts["PnId"].DataLinksManager.GetPnPDatabase().Tables["Equipment"];
            // FlowMax gets no display name, while Flow gets "Flow Rate".
            equipment.Columns.Add(new PnPColumn("FlowMax", typeof(string)));
            equipment.SetColumnAttribute("Flow", PnPDatabase.DisplayNameAttribute, "Flow Rate");
            LinkConfiguration link = SourceLink("PumpLimits", "Vendor");
            link.LinkingMode = LinkingMode.Complex;
            // The condition refers to properties by name in both its columns and its parameters.
            link.ComplexLinkingData = new ComplexLinkingData { Condition = "[Flow] = ?Flow And [Vendor] = ?FlowMax" };
            using (var wizard = new LinkConfigWizard(_projectManager, _projectManager.LinksManager, link, new StringCollection(), false))
            using (var form = new Form())
            {
                IWizardPage page = wizard.GetPage(5);
                form.Controls.Add(page.Control);
                page.OnEnterWizardPage();

                var editor = (DevExpress.XtraFilterEditor.FilterEditorControl)page.Control.Controls.Find("_filterEditorControl", true)[0];
                // The editor shows Flow's parameter as ?FlowRate, its display name without the
                // space, while ?FlowMax has no display name and stays as written.
                Assert.Equal("[Flow] = ?FlowRate And [Vendor] = ?FlowMax", editor.FilterString);
                Assert.True(page.OnLeaveWizardPage());
                // Leaving the page maps the display names back, so the stored condition keeps the
                // property names.
                Assert.Equal("[Flow] = ?Flow And [Vendor] = ?FlowMax", link.ComplexLinkingData.Condition);
            }
        }
    }
}
