/*
 * Drives the bolt calculation pages of the Project Setup dialog against a real opened project,
 * whose bolt catalog is filled through the settings' own table checks and data handler.
 * OpenProjectWithBoltCatalog writes the project files, a piping data model and both catalogs.
 * After that, a test either opens the dialog through Run, where a WinForms timer answers messages
 * and file dialogs and posts the test's action once the dialog is visible, or works on the
 * settings' object model directly through RunOnPressureClasses. The static FileDialogAnswer and
 * the shared SettingsManager instance carry state between the helpers, so every test clears the
 * answer and closes the project in its finally. Tests that point the host's AcadLocation registry
 * value at the project folder restore it afterwards and remove any content folder they created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltExImport;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using Microsoft.Win32;
using Xunit;
using ProjectSetupDialog = FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup;

namespace FenroNor.Tests.Part022
{
    /// <summary>
    /// The bolt calculation pages of the Project Setup dialog, opened from the express tools, on a
    /// project whose bolt catalog (SQLite) holds one bolt length standard and one spec.
    /// </summary>
    [Collection("PlantApplication")]
    public class BoltCalculationPagesTests
    {
        /// <summary>
        /// Depth-first walk over every nested control, each control yielded before its descendants,
        /// so a lookup by name finds controls inside pages and panels and not only the top-level
        /// ones.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// The same walk for tree list nodes: each parent comes before its children, through every
        /// level.
        /// </summary>
        private static IEnumerable<TreeListNode> AllNodes(IEnumerable<TreeListNode> nodes) =>
            nodes.SelectMany(n => new[] { n }.Concat(AllNodes(n.Nodes.Cast<TreeListNode>())));

        /// <summary>A project with a piping part and a bolt catalog made by the settings' own table checks.</summary>
        internal static string OpenProjectWithBoltCatalog()
        {
            // The test project only supplies the folder; both out values are discarded.
            string folder = Part014.TestProject.Create(out _, out _);
            // Project.xml names two parts, PnId and Piping, each with its folder and .dcf
            // database. Only the piping database is written below.
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<Project Name=\"Demo\" Description=\"Test plant\" Version=\"8.0\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" />" +
                "<ProjectPart Name=\"Piping\" Folder=\"Plant 3D Models\" Database=\"Piping.dcf\" />" +
                "<ProjectName>Demo</ProjectName>" +
                "<ProjectParts><ProjectPart name=\"PnId\" relativeFileName=\"PnIdPart.xml\" /><ProjectPart name=\"Piping\" relativeFileName=\"PipingPart.xml\" /></ProjectParts>" +
                "</Project>");
            // the piping part's data model: engineering items (the flange standard property is
            // one of their text columns) and bolt sets
            var piping = new PnPDatabase();
            // Each table is built on a parent table: EngineeringItems on the base table, and
            // BoltSet on EngineeringItems.
            var items = new PnPTable("EngineeringItems", piping.Tables[PnPDatabase.PnPBase], false);
            piping.Tables.Add(items);
            items.Columns.Add(new PnPColumn("Spec", typeof(string)));
            items.Columns.Add(new PnPColumn("FlangeStd", typeof(string)));
            var boltSets = new PnPTable("BoltSet", items, false);
            piping.Tables.Add(boltSets);
            boltSets.Columns.Add(new PnPColumn("BoltLength", typeof(double)));
            // The Plant 3D Models folder named by Project.xml is created, but Piping.dcf itself is
            // saved at the project root, where Project.xml names it.
            Directory.CreateDirectory(Path.Combine(folder, "Plant 3D Models"));
            piping.SaveAs(Path.Combine(folder, "Piping.dcf"));
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            // until the project names its catalog, the settings find none installed and say so (#281)
            var closer = new Timer { Interval = 100 };
            // Every 100 ms, each visible message form is confirmed with OK. Because a modal
            // message pumps its own loop, these ticks still run, so a message raised while the
            // catalog is prepared cannot block the test.
            closer.Tick += (s, e) =>
            {
                foreach (GenericDialogForm message in Application.OpenForms.OfType<GenericDialogForm>().Where(f => f.Visible).ToList())
                {
                    message.DialogResult = DialogResult.OK;
                }
            };
            // Started before PrepareBoltCatalog, since the messages come from the settings calls
            // made inside it.
            closer.Start();
            try
            {
                PrepareBoltCatalog(folder);
            }
            finally
            {
                // Stopped in finally so it cannot go on silently closing messages that later
                // helpers record and fail on.
                closer.Stop();
            }
            return folder;
        }

        private static void PrepareBoltCatalog(string folder)
        {
            // An empty file is enough, because the table checks below create the catalog's tables
            // in it.
            string catalog = Path.Combine(folder, "BoltCatalog.db");
            File.WriteAllBytes(catalog, new byte[0]);
            BoltCalculationSettings settings = SettingsManager.Instance.BoltCalculationData.Settings;
            // The catalog paths, the flange standard property and Enabled are all set before the
            // table checks and Save, so both run against this configuration.
            settings.BoltCatalog = catalog;
            string referenceCatalog = Path.Combine(folder, "ReferenceCatalog.db");
            File.WriteAllBytes(referenceCatalog, new byte[0]);
            settings.ReferenceCatalog = referenceCatalog;
            settings.FlangeStandardProperty = "FlangeStd";
            settings.Enabled = true;
            // Both table checks run before the data handler is opened below, so the tables exist
            // for the inserts.
            BoltParts.CheckBoltPartTables();
            BoltLengthStandards.CheckBoltLengthStandardTables();
            settings.Save();

            // The handler opens the internal catalog path, which can differ from BoltCatalog as
            // the project names it (the first test shows the project's form).
            var dataHandler = SettingsManager.Instance.BoltCalculationData.GetDataHandler(settings.BoltCatalogInternal, settings.BoltCatalogDbType);
            // Rows link by Guid. The standard's Parent is the part type and the length's Parent is
            // the standard, while the spec row has no parent.
            Guid partType = Guid.NewGuid(), standard = Guid.NewGuid();
            Insert(dataHandler, "PartTypes", "Guid", partType, "PartType", "Bolt", "IsBolt", true);
            Insert(dataHandler, "Standards", "Guid", standard, "Standard", "ISO 4014", "LengthUnit", "mm", "WeightUnit", "kg", "Comment", "hex bolts", "Parent", partType);
            // One M12 size of 60 mm weighing 0.07. The export/import test changes this weight and
            // expects 0.07 back from the file.
            Insert(dataHandler, "StandardLengths", "Guid", Guid.NewGuid(), "SizeKey", "M12", "StandardLength", 60.0, "Weight", 0.07, "Parent", standard);
            Insert(dataHandler, "Specs", "Guid", Guid.NewGuid(), "Spec", "CS300");
            // All four inserts are written together by this one Commit.
            dataHandler.Commit();
        }

        /// <summary>
        /// Takes name/value pairs: values[0] is a column name, values[1] its value, and so on, so
        /// the count must be even. The row comes from the table's own structure, so an unknown
        /// column name throws from the DataRow indexer. The insert must also report success.
        /// </summary>
        internal static void Insert(PlantProjectConfig.DataHandler.DataHandler dataHandler, string table, params object[] values)
        {
            DataTable structure = dataHandler.GetStructure(table);
            DataRow row = structure.NewRow();
            for (int i = 0; i < values.Length; i += 2)
            {
                row[(string)values[i]] = values[i + 1];
            }
            Assert.True(dataHandler.InsertData(table, row));
        }

        /// <summary>
        /// The settings are told about the closing before the project itself closes; each test
        /// calls this in its finally.
        /// </summary>
        internal static void CloseProject()
        {
            SettingsManager.Instance.CurrentProjectClosing();
            PlantApplication.CloseProject();
        }

        /// <summary>
        /// Opens the dialog from the express tools, runs <paramref name="act"/> posted once it is
        /// shown, and closes the messages it raises (their texts are returned).
        /// </summary>
        internal static DialogResult Run(Action<ProjectSetupDialog> act, List<string> messages)
        {
            // The flag is set for the dialog's lifetime, and its earlier value is put back in
            // finally so other tests see it unchanged.
            bool loaded = AllModuleSettings.IsPlantExpressToolsAPILoaded;
            AllModuleSettings.IsPlantExpressToolsAPILoaded = true;
            Exception failure = null;
            ProjectSetupDialog dialog = null;
            bool acted = false;
            // Thirty seconds after Run starts, a dialog that is still open is closed and reported
            // as a timeout.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            var timer = new Timer { Interval = 100 };
            // The tick runs on the UI thread inside ShowDialog's message loop. Each tick handles
            // at most one thing, in this order: a message, then a file dialog, then the dialog
            // itself.
            timer.Tick += (s, e) =>
            {
                // the messages, and the import's list of rows in error
                foreach (Form message in Application.OpenForms.Cast<Form>().Where(f => f.Visible && (f is GenericDialogForm || f is ExportToExcelValidationErrors)).ToList())
                {
                    messages.Add(message.GetType().Name + ": " + string.Join(" | ", All(message).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t))));
                    message.DialogResult = DialogResult.OK;
                    // Returning after one message lets the next tick see the state once it has
                    // closed, for example a second message raised by the answer to the first.
                    return;
                }
                // Mono's managed file dialogs are forms in the System.Windows.Forms namespace
                // whose type name contains DialogForm; FileDialogAnswer fills them in.
                foreach (Form fileDialog in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Namespace == "System.Windows.Forms" && f.GetType().Name.Contains("DialogForm")).ToList())
                {
                    FileDialogAnswer?.Invoke(fileDialog);
                    return;
                }
                // Before ShowDialog makes the dialog visible, and after it closes, there is
                // nothing to act on.
                if (dialog == null || !dialog.Visible)
                {
                    return;
                }
                if (DateTime.Now > deadline)
                {
                    // The first failure wins, so a timeout does not hide an exception the action
                    // has already stored.
                    failure = failure ?? new TimeoutException("the dialog was still open; messages: " + string.Join(" // ", messages));
                    dialog.Close();
                    return;
                }
                // The action is posted only once; later ticks only watch for messages, file
                // dialogs and the deadline.
                if (acted)
                {
                    return;
                }
                acted = true;
                // BeginInvoke posts the action to run from the dialog's message loop after this
                // tick returns. Messages that the action's clicks raise are then answered by later
                // ticks while the action waits on them.
                dialog.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        act(dialog);
                    }
                    catch (Exception ex)
                    {
                        // An assertion that fails inside the dialog is kept and the dialog closed,
                        // so ShowDialog returns and Run rethrows the failure on the test thread.
                        failure = ex;
                        dialog.Close();
                    }
                }));
            };
            timer.Start();
            DialogResult result;
            try
            {
                // Assigned inside the using, so the tick sees the dialog only once it is built; it
                // is disposed once ShowDialog returns.
                using (dialog = new ProjectSetupDialog(ModuleKey.PlantExpressToolsAPI, null))
                {
                    result = dialog.ShowDialog();
                }
            }
            finally
            {
                timer.Stop();
                AllModuleSettings.IsPlantExpressToolsAPILoaded = loaded;
            }
            if (failure != null)
            {
                // Wrapping keeps the action's own exception, with its stack trace, as the inner
                // exception.
                throw new Exception("in the dialog", failure);
            }
            return result;
        }

        /// <summary>What the test answers in a file dialog (Mono's own dialog form).</summary>
        internal static Action<Form> FileDialogAnswer;

        /// <summary>
        /// Single throws unless exactly one tree of that name is found in the dialog. The texts of
        /// all its nodes are returned, each parent before its children.
        /// </summary>
        internal static List<string> TreeTexts(ProjectSetupDialog dialog, string treeName)
        {
            TreeList tree = All(dialog).OfType<TreeList>().Single(t => t.Name == treeName);
            return AllNodes(tree.Nodes.Cast<TreeListNode>()).Select(n => n.Text).ToList();
        }

        [Fact]
        public void PagesShowTheProjectsBoltSettingsAndOkSavesAChange()
        {
            string folder = OpenProjectWithBoltCatalog();
            try
            {
                // Read before the dialog opens, so the saved value can be checked against its
                // opposite.
                bool before = SettingsManager.Instance.BoltCalculationData.Settings.UseNominalUnitForBlockLengthConversion;
                // as the project names it: "[PP]" for the project folder
                string catalogSetting = SettingsManager.Instance.BoltCalculationData.Settings.BoltCatalog;
                var messages = new List<string>();
                string catalogShown = null;
                List<string> standards = null, specs = null;

                DialogResult result = Run(dialog =>
                {
                    // SelectNode must return true for each page name, and each page is selected
                    // before its controls are looked up.
                    Assert.True(dialog.SelectNode("BoltCalculationLength"));
                    standards = TreeTexts(dialog, "_tlStandards");
                    Assert.True(dialog.SelectNode("BoltCalculationParts"));
                    specs = TreeTexts(dialog, "_tlPartsTree");
                    Assert.True(dialog.SelectNode("BoltCalculationSetup"));
                    catalogShown = All(dialog).OfType<ButtonEdit>().Single(b => b.Name == "_beBoltCatalog").Text;
                    CheckEdit useNominalUnit = All(dialog).OfType<CheckEdit>().Single(c => c.Name == "_ccUseNominalUnit");
                    // Flipping the box makes a change that OK has to save, whatever the starting
                    // value was.
                    useNominalUnit.Checked = !useNominalUnit.Checked;
                    // OK closes the dialog, so ShowDialog ends with DialogResult.OK.
                    All(dialog).OfType<SimpleButton>().Single(b => b.Name == "_btnOk").PerformClick();
                }, messages);

                Assert.Empty(messages);
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(catalogSetting, catalogShown);
                // a node shows its columns' values: name, then unit, comment …
                Assert.Contains(standards, t => t.StartsWith("Bolt"));
                // The part type node is Bolt, and below it the ISO 4014 standard node shows its
                // unit and comment.
                Assert.Contains(standards, t => t.StartsWith("ISO 4014") && t.Contains("mm") && t.Contains("hex bolts"));
                Assert.Contains(specs, t => t.StartsWith("CS300"));
                // A new settings object loaded from storage, rather than the one in memory, shows
                // that OK saved the change.
                Assert.Equal(!before, new BoltCalculationSettings().Load().UseNominalUnitForBlockLengthConversion);
            }
            finally
            {
                CloseProject();
            }
        }
    
        [Fact]
        public void BoltLengthStandardsAreExportedToXlsxAndImportedBackTheSame()
        {
            string folder = OpenProjectWithBoltCatalog();
            // The export's Save dialog and the import's Open dialog both get this same path.
            string xlsx = Path.Combine(folder, "BoltLength.xlsx");
            // the file dialogs of the export and the import: the file name typed, then Save/Open
            FileDialogAnswer = form =>
            {
                // The file name box is the visible editable combo box. Button texts are compared
                // with the & mnemonic marker removed, so &Save matches Save.
                ComboBox fileName = All(form).OfType<ComboBox>().First(c => c.Visible && c.DropDownStyle == ComboBoxStyle.DropDown);
                fileName.Text = xlsx;
                All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open").PerformClick();
            };
            try
            {
                var messages = new List<string>();
                bool exported = false;
                double changed = 0, imported = 0;
                Run(dialog =>
                {
                    Assert.True(dialog.SelectNode("BoltCalculationLength"));
                    Form page = All(dialog).OfType<Form>().Single(f => f.GetType().Name == "PlantProjectSetupControlBoltCalculationLengthContent");
                    TreeList standards = All(page).OfType<TreeList>().Single(t => t.Name == "_tlStandards");
                    // The Bolt part type node is selected before the popup items are used.
                    standards.Selection.Set(AllNodes(standards.Nodes.Cast<TreeListNode>()).First(n => n.Text.StartsWith("Bolt")));

                    // the standards' popup menu: Export, then Import
                    PopupItem(page, "_bbStandardsExport").PerformClick();
                    exported = File.Exists(xlsx);
                    // The weight is changed in memory after the export, so only an import from the
                    // file can bring back 0.07.
                    BoltLengthStandardsSize size = SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards["Bolt"]["ISO 4014"]["M12"].Single();
                    size.Weight = 1.5;
                    changed = size.Weight;
                    PopupItem(page, "_bbStandardsImport").PerformClick();
                    imported = SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards["Bolt"]["ISO 4014"]["M12"].Single().Weight;
                    // Cancel closes the dialog and ends Run with the catalog as it was prepared.
                    All(dialog).OfType<SimpleButton>().Single(b => b.Name == "_btnCancel").PerformClick();
                }, messages);

                Assert.True(messages.Count == 0, string.Join("\n", messages));
                Assert.True(exported);
                Assert.Equal(1.5, changed);
                // the size (key and length) read back with the weight it was exported with
                Assert.Equal(0.07, imported);
            }
            finally
            {
                FileDialogAnswer = null;
                CloseProject();
            }
        }

        [Fact]
        public void ATextCellInANumericColumnIsARowErrorAndTheImportGoesOn()
        {
            // Both columns hold text, as read from a sheet: heavy cannot be parsed as a number,
            // and 2.5 is not an integer.
            var table = new DataTable();
            table.Columns.Add("Weight", typeof(string));
            table.Columns.Add("NumberInSet", typeof(string));
            DataRow row = table.Rows.Add("heavy", "2.5");
            try
            {
                // Each call returns false for its bad cell instead of throwing, which lets an
                // import go on to the next row.
                Assert.False(ExcelExImportBase.ValidateDouble(2, row, "Weight", false, true, true, false));
                Assert.False(ExcelExImportBase.ValidateInt(2, row, "NumberInSet", true, true, true, false));
            }
            finally
            {
                // The errors are static state of ExcelExImportBase, so they are cleared to keep
                // other tests' imports from seeing them.
                ExcelExImportBase.CleanErrors();
            }
        }

        [Fact]
        public void BoltPartsAreExportedToXlsxAndImportedBackTheSame()
        {
            string folder = OpenProjectWithBoltCatalog();
            string xlsx = Path.Combine(folder, "BoltPart.xlsx");
            // the installed Plant (at the project folder here): its end codes (FL a flange) and nominal
            // sizes in its support folder, its metric placeholder catalog in its shared content folder;
            // the project's flange joint FL-FL; the reference catalog's flange standard
            string hostKey = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.MachineRegistryProductRootKey;
            object acadLocation;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(hostKey))
            {
                // The old value, null if there was none, is kept so the finally can restore or
                // delete it.
                acadLocation = key.GetValue("AcadLocation");
                key.SetValue("AcadLocation", folder);
            }
            string content = AutoCADRegistryUtil.GetPlantContentFolder(AutoCADVersionHelper.GetVersionFromMajor(Autodesk.AutoCAD.ApplicationServices.Application.Version), PlantType.PlantProject);
            // Records what to delete afterwards. If the parent folder is missing, that parent is
            // recorded; if only the content folder is missing, that folder is recorded. If both
            // exist, null is recorded and only the copied file is removed.
            string contentCreated = Directory.Exists(Path.GetDirectoryName(content)) ? (Directory.Exists(content) ? null : content) : Path.GetDirectoryName(content);
            try
            {
                string support = Directory.CreateDirectory(Path.Combine(folder, "PLNT3D", "Support")).FullName;
                using (Stream endCodes = File.Create(Path.Combine(support, "EndCodesConfig.xml")))
                {
                    // Serialized with the same type the end codes are read as, so the file has the
                    // shape expected of it.
                    new XmlSerializer(typeof(EndConditionsConfiguration)).Serialize(endCodes,
                        new EndConditionsConfiguration { EndConditions = { new EndCondition { Key = "FL", Name = "FL", IsFlangeLike = true } } });
                }
                // One nominal size row, 100 mm, matching the diameter inserted below.
                File.WriteAllText(Path.Combine(support, "NominalDiameterMap.csv"), "NominalSizeValue,NominalSizeUnit,NominalSizeDisplay\n100,mm,100\n");
                File.WriteAllText(Path.Combine(folder, "DefaultConnectorsConfig.xml"),
                    "<ConnectorsConfiguration Name=\"Default\"><Joints><Joint xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                    "<Name>FL-FL</Name><EndConditions1><anyType xsi:type=\"xsd:string\">FL</anyType></EndConditions1><EndConditions2><anyType xsi:type=\"xsd:string\">FL</anyType></EndConditions2></Joint></Joints></ConnectorsConfiguration>");
                BoltCalculationSettings settings = SettingsManager.Instance.BoltCalculationData.Settings;
                var reference = SettingsManager.Instance.BoltCalculationData.GetDataHandler(settings.ReferenceCatalogInternal, PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData.BoltCalculationData.DatabaseType.SQLite);
                var engineeringItems = new DataTable("EngineeringItems");
                engineeringItems.Columns.Add("FlangeStd", typeof(string));
                engineeringItems.Columns.Add("ShortDescription", typeof(string));
                engineeringItems.Columns.Add("PressureClass", typeof(string));
                engineeringItems.Columns.Add("NominalDiameter", typeof(double));
                engineeringItems.Columns.Add("NominalUnit", typeof(string));
                // UpdateClass gives the reference catalog's EngineeringItems these columns before
                // a row is inserted into it.
                reference.UpdateClass("EngineeringItems", engineeringItems);
                Insert(reference, "EngineeringItems", "FlangeStd", "ASME B16.5", "ShortDescription", "flanges", "PressureClass", "300", "NominalDiameter", 100.0, "NominalUnit", "mm");
                reference.Commit();
                // The reference catalog is copied in as the placeholder catalog, replacing any
                // earlier copy.
                File.Copy(settings.ReferenceCatalogInternal, Path.Combine(Directory.CreateDirectory(content).FullName, "PlaceHolder Metric.pspc"), true);
                // one bolt part of spec CS300 down its flange standard, joint, pressure class and diameter
                var dataHandler = settings.BoltParts.DataHandler;
                // The spec is looked up by name, because PrepareBoltCatalog gave it a fresh Guid.
                Guid spec = (Guid)dataHandler.GetValues("Specs", null, null, false).Select("Spec = 'CS300'")[0]["Guid"];
                Guid flangeStandard = Guid.NewGuid(), joint = Guid.NewGuid(), pressureClass = Guid.NewGuid(), diameter = Guid.NewGuid();
                // Each row's Parent is the row before it: spec, flange standard ASME B16.5, joint
                // FL-FL, pressure class 300, diameter 100 mm, then the bolt part.
                Insert(dataHandler, "FlangeStandards", "Guid", flangeStandard, "FlangeStandard", "ASME B16.5", "Comment", "flanges", "Parent", spec);
                Insert(dataHandler, "Joints", "Guid", joint, "JointName", "FL-FL", "EndConditions1", "FL", "EndConditions2", "FL", "IsLugSet", false, "Parent", flangeStandard);
                Insert(dataHandler, "PressureClasses", "Guid", pressureClass, "PressureClass", "300", "Parent", joint);
                Insert(dataHandler, "NominalDiameters", "Guid", diameter, "NominalDiameter", 100.0, "NominalUnit", "mm", "Parent", pressureClass);
                Insert(dataHandler, "BoltPartDefinitions", "Guid", Guid.NewGuid(), "PartType", "Bolt", "BoltCompatibleStd", "ISO 4014", "BoltSize", "M12",
                    "NumberInSet", 8, "ShortDescription", "Bolt M12", "PartFamilyLongDesc", "Bolt", "PartSizeLongDesc", "M12", "ContentIsoSymbolTypeDefinition", "BOLT",
                    "Material", "A193 B7", "Weight", 0.07, "WeightUnit", "kg", "Parent", diameter);
                Assert.True(dataHandler.Commit());
                FileDialogAnswer = form =>
                {
                    All(form).OfType<ComboBox>().First(c => c.Visible && c.DropDownStyle == ComboBoxStyle.DropDown).Text = xlsx;
                    All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open").PerformClick();
                };
                var messages = new List<string>();
                bool exported = false;
                string changed = null, imported = null, weightUnit = null;
                // A function rather than a value, so each call walks the settings tree again and
                // sees the object the import left there.
                Func<BoltPartsPart> part = () => SettingsManager.Instance.BoltCalculationData.Settings.BoltParts["CS300"]["ASME B16.5"]["FL-FL"]["300"][100.0, "mm"]["Bolt"];
                Run(dialog =>
                {
                    Assert.True(dialog.SelectNode("BoltCalculationParts"));
                    Form page = All(dialog).OfType<Form>().Single(f => f.GetType().Name == "PlantProjectSetupControlBoltCalculationPartsContent");
                    TreeList parts = All(page).OfType<TreeList>().Single(t => t.Name == "_tlPartsTree");
                    parts.Selection.Set(AllNodes(parts.Nodes.Cast<TreeListNode>()).First(n => n.Text.StartsWith("CS300")));

                    // the parts' popup menu: Export, then Import
                    PopupItem(page, "_bbPartsExport").PerformClick();
                    exported = File.Exists(xlsx);
                    // Changed after the export, so only the import can restore A193 B7.
                    part().SetValue("Material", "A320 L7");
                    changed = part()["Material"].Value;
                    PopupItem(page, "_bbPartsImport").PerformClick();
                    imported = part()["Material"].Value;
                    weightUnit = part().WeightUnit;
                    All(dialog).OfType<SimpleButton>().Single(b => b.Name == "_btnCancel").PerformClick();
                }, messages);

                Assert.True(messages.Count == 0, string.Join("\n", messages));
                Assert.True(exported);
                Assert.Equal("A320 L7", changed);
                // the part read back with the material it was exported with, and its own weight unit
                Assert.Equal("A193 B7", imported);
                Assert.Equal("kg", weightUnit);
            }
            finally
            {
                FileDialogAnswer = null;
                CloseProject();
                // AcadLocation is deleted if it had no value before and set back otherwise.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(hostKey))
                {
                    if (acadLocation == null)
                        key.DeleteValue("AcadLocation", false);
                    else
                        key.SetValue("AcadLocation", acadLocation);
                }
                // A folder this test created is removed whole; otherwise only the copied catalog
                // file is deleted.
                if (contentCreated != null && Directory.Exists(contentCreated))
                    Directory.Delete(contentCreated, true);
                else
                    File.Delete(Path.Combine(content, "PlaceHolder Metric.pspc"));
            }
        }

        /// <summary>
        /// The popup items are private instance fields of the page, read by reflection under their
        /// field name; a wrong name leaves GetField null and fails on GetValue.
        /// </summary>
        private static DevExpress.XtraBars.BarItem PopupItem(Form page, string name) =>
            (DevExpress.XtraBars.BarItem)page.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);

        /// <summary>
        /// Runs <paramref name="act"/> on the bolt catalog of <see cref="OpenProjectWithBoltCatalog"/> with spec
        /// CS300's flange standard ASME B16.5, its joint FL-FL and the given pressure classes (their Guids
        /// given in order), and the installed Plant's nominal sizes (100 mm) and shared content folder, which a
        /// diameter reads.
        /// </summary>
        private static void RunOnPressureClasses(Action<PlantProjectConfig.DataHandler.DataHandler, Guid[]> act, params string[] pressureClasses)
        {
            // Sets up the same project, registry value and content folder bookkeeping as the parts
            // export test, and the cleanup is restored the same way.
            string folder = OpenProjectWithBoltCatalog();
            string hostKey = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.MachineRegistryProductRootKey;
            object acadLocation;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(hostKey))
            {
                acadLocation = key.GetValue("AcadLocation");
                key.SetValue("AcadLocation", folder);
            }
            string content = AutoCADRegistryUtil.GetPlantContentFolder(AutoCADVersionHelper.GetVersionFromMajor(Autodesk.AutoCAD.ApplicationServices.Application.Version), PlantType.PlantProject);
            string contentCreated = Directory.Exists(Path.GetDirectoryName(content)) ? (Directory.Exists(content) ? null : content) : Path.GetDirectoryName(content);
            Timer closer = null;
            try
            {
                // Here the content folder is only created; no placeholder catalog is copied into
                // it.
                Directory.CreateDirectory(content);
                string support = Directory.CreateDirectory(Path.Combine(folder, "PLNT3D", "Support")).FullName;
                File.WriteAllText(Path.Combine(support, "NominalDiameterMap.csv"), "NominalSizeValue,NominalSizeUnit,NominalSizeDisplay\n100,mm,100\n");
                var dataHandler = SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.DataHandler;
                Guid spec = (Guid)dataHandler.GetValues("Specs", null, null, false).Select("Spec = 'CS300'")[0]["Guid"];
                Guid flangeStandard = Guid.NewGuid(), joint = Guid.NewGuid();
                Insert(dataHandler, "FlangeStandards", "Guid", flangeStandard, "FlangeStandard", "ASME B16.5", "Comment", "flanges", "Parent", spec);
                Insert(dataHandler, "Joints", "Guid", joint, "JointName", "FL-FL", "EndConditions1", "FL", "EndConditions2", "FL", "IsLugSet", false, "Parent", flangeStandard);
                // One fresh Guid for each class name, in the same order, so pressures[i] belongs
                // to pressureClasses[i]. For example, "300" and "600" give pressures[1] for 600.
                Guid[] pressures = pressureClasses.Select(p => Guid.NewGuid()).ToArray();
                for (int i = 0; i < pressures.Length; i++)
                {
                    Insert(dataHandler, "PressureClasses", "Guid", pressures[i], "PressureClass", pressureClasses[i], "Parent", joint);
                }
                // the reference catalog's sizes, which the diameters' size list reads
                BoltCalculationSettings settings = SettingsManager.Instance.BoltCalculationData.Settings;
                // The reference catalog gets only the nominal size columns here, enough for the
                // diameters' size list.
                var reference = SettingsManager.Instance.BoltCalculationData.GetDataHandler(settings.ReferenceCatalogInternal, PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData.BoltCalculationData.DatabaseType.SQLite);
                var engineeringItems = new DataTable("EngineeringItems");
                engineeringItems.Columns.Add("NominalDiameter", typeof(double));
                engineeringItems.Columns.Add("NominalUnit", typeof(string));
                reference.UpdateClass("EngineeringItems", engineeringItems);
                Insert(reference, "EngineeringItems", "NominalDiameter", 100.0, "NominalUnit", "mm");
                reference.Commit();
                // a message shown is closed and fails the test
                var messages = new List<string>();
                // Unlike Run, this closes every open message in one tick and keeps their texts,
                // which fail the test once act returns.
                closer = new Timer { Interval = 100 };
                closer.Tick += (s, e) =>
                {
                    foreach (GenericDialogForm message in Application.OpenForms.OfType<GenericDialogForm>().Where(f => f.Visible).ToList())
                    {
                        messages.Add(string.Join(" | ", All(message).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t))));
                        message.DialogResult = DialogResult.OK;
                    }
                };
                closer.Start();
                // act runs on the test thread; the timer ticks only while a message loop runs,
                // such as that of a modal form.
                act(dataHandler, pressures);
                Assert.True(messages.Count == 0, string.Join("\n", messages));
            }
            finally
            {
                // Stopped first so it closes no messages during the cleanup.
                closer?.Stop();
                CloseProject();
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(hostKey))
                {
                    if (acadLocation == null)
                        key.DeleteValue("AcadLocation", false);
                    else
                        key.SetValue("AcadLocation", acadLocation);
                }
                // Only a folder this helper created is removed, since nothing was copied into an
                // existing one.
                if (contentCreated != null && Directory.Exists(contentCreated))
                    Directory.Delete(contentCreated, true);
            }
        }

        /// <summary>A 100 mm diameter of the pressure class, with one bolt part of the given material.</summary>
        private static Guid InsertDiameterWithBolt(PlantProjectConfig.DataHandler.DataHandler dataHandler, Guid pressureClass, string material)
        {
            // The material is the only value that differs between calls, so tests tell parts apart
            // by it.
            Guid diameter = Guid.NewGuid();
            Insert(dataHandler, "NominalDiameters", "Guid", diameter, "NominalDiameter", 100.0, "NominalUnit", "mm", "Parent", pressureClass);
            Insert(dataHandler, "BoltPartDefinitions", "Guid", Guid.NewGuid(), "PartType", "Bolt", "BoltCompatibleStd", "ISO 4014", "BoltSize", "M12",
                "NumberInSet", 8, "ShortDescription", "Bolt M12", "PartFamilyLongDesc", "Bolt", "PartSizeLongDesc", "M12", "ContentIsoSymbolTypeDefinition", "BOLT",
                "Material", material, "Weight", 0.07, "WeightUnit", "kg", "Parent", diameter);
            return diameter;
        }

        /// <summary>The parts page's OK: the bolt parts' changes applied to the catalog.</summary>
        private static void ApplyBoltParts()
        {
            // ApplyChanges reports through the ref flag whether it changed the database, and the
            // assertion requires that it did.
            bool dbChanges = false;
            SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.ApplyChanges(FenroNor.AcPlant.Project.ProjectUtils.GetCurrentProjectPnIdPart(), true, ref dbChanges, new Dictionary<string, object>());
            Assert.True(dbChanges);
        }

        [Fact]
        public void ADiameterAddedWhereNoBoltIsDefinedGetsItsBoltSet()
        {
            RunOnPressureClasses((dataHandler, pressures) =>
            {
                // The inserted flange standard, joint and class are committed before the settings
                // tree is read from the catalog.
                Assert.True(dataHandler.Commit());
                BoltPartsPressure pressure = SettingsManager.Instance.BoltCalculationData.Settings.BoltParts["CS300"]["ASME B16.5"]["FL-FL"]["300"];
                // as the parts page's add button makes a diameter
                var diameter = new BoltPartsDiameter(pressure, 100.0, "mm", Guid.NewGuid(), false);
                diameter.SaveCopy = diameter.Clone();
                diameter.IsNew = true;
                pressure.NominalDiameters.Add(diameter);
                diameter.AddDefaultParts();

                Assert.Equal(new[] { "BoltSet" }, diameter.BoltPartNames);
            }, "300");
        }

        [Fact]
        public void ARemovedPressureClassTakesTheBoltPartsOfItsDiametersAlong()
        {
            RunOnPressureClasses((dataHandler, pressures) =>
            {
                // A diameter with one bolt part under class 300; its Guid is kept so the test can
                // check that its parts are gone.
                Guid diameter = InsertDiameterWithBolt(dataHandler, pressures[0], "A193 B7");
                Assert.True(dataHandler.Commit());
                // removed in the parts tree, its diameters not expanded
                SettingsManager.Instance.BoltCalculationData.Settings.BoltParts["CS300"]["ASME B16.5"]["FL-FL"]["300"].SetIsDeleted(true, true);
                ApplyBoltParts();

                // After apply, both the diameter rows under the class and the bolt parts under the
                // diameter are gone from the catalog.
                Assert.Equal(0, dataHandler.GetValuesByParent("NominalDiameters", "Parent", pressures[0]).Rows.Count);
                Assert.Equal(0, dataHandler.GetValuesByParent("BoltPartDefinitions", "Parent", diameter).Rows.Count);
            }, "300");
        }

        [Fact]
        public void ADiameterCopiedOverTheSameDiameterReplacesItsBoltParts()
        {
            RunOnPressureClasses((dataHandler, pressures) =>
            {
                // target is the 300 class's diameter; the 600 class's diameter, with A320 L7, is
                // the source of the copy.
                Guid target = InsertDiameterWithBolt(dataHandler, pressures[0], "A193 B7");
                InsertDiameterWithBolt(dataHandler, pressures[1], "A320 L7");
                Assert.True(dataHandler.Commit());
                BoltPartsJoint joint = SettingsManager.Instance.BoltCalculationData.Settings.BoltParts["CS300"]["ASME B16.5"]["FL-FL"];
                // dragged onto the other pressure class, the diameter there replaced (the drop's answer)
                joint["600"][100.0, "mm"].CopyTo(joint["300"], out bool copied, true, true, false);
                Assert.True(copied);
                ApplyBoltParts();

                // The target diameter keeps its Guid while its bolt parts are replaced: A320 L7 is
                // the only material left under it, with A193 B7 gone.
                Assert.Equal(new[] { "A320 L7" }, dataHandler.GetValuesByParent("BoltPartDefinitions", "Parent", target).Rows.Cast<DataRow>().Select(r => (string)r["Material"]));
            }, "300", "600");
        }
    }
}
