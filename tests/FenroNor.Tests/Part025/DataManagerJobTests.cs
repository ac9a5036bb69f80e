using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.AcPlant.ACP;
using FenroNor.ElriTor.ACP;
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Tag;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManager.DataImportExport;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using FenroNor.PlantDataManager;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantCommonUI.AssignTag;
using Microsoft.Win32;
using FenroNor.Tests.Part017;
using Xunit;

namespace FenroNor.Tests.Part025
{
    /// <summary>
    /// The data manager's jobs behind its licence check: the program's own manager opens a project
    /// laid out with the host stand-in (a P&amp;ID part with pumps and a tank on a drawing, a custom
    /// view, a 3D part with a pipe on a model and a report, the ACP database with a not placed valve,
    /// the P&amp;ID tag formats), as AppMain goes on after a valid check; dialogs are answered as a user would.
    /// </summary>
    [Collection("PlantApplication")]
    public class DataManagerJobTests
    {
        private static int AddRow(PnPTable table, params object[] values)
        {
            PnPRow row = table.NewRow();
            for (int i = 0; i < values.Length; i += 2)
            {
                row[(string)values[i]] = values[i + 1];
            }

            table.Rows.Add(row);
            return row.RowId;
        }

        private static PnPTable AddTable(PnPDatabase db, string name, PnPTable baseTable, params object[] columns)
        {
            var table = new PnPTable(name, baseTable, false);
            db.Tables.Add(table);
            for (int i = 0; i < columns.Length; i += 2)
            {
                table.Columns.Add(new PnPColumn((string)columns[i], (Type)columns[i + 1]));
            }

            return table;
        }

        /// <summary>The Guid the host gives the drawing file of a part (the drawing is laid out before the databases that name it).</summary>
        private static string DrawingGuid(string projectFile, string partName)
        {
            PlantProject project = PlantProject.LoadProject(projectFile, false);
            try
            {
                return project.ProjectParts[partName].GetPnPDrawingFiles().Single().Guid;
            }
            finally
            {
                project.Close();
            }
        }

        private static string CreateProject()
        {
            string folder = TestPaths.NewTempDir("plant025_");
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG"));
            Directory.CreateDirectory(Path.Combine(folder, "Plant 3D Models"));
            File.WriteAllText(Path.Combine(folder, "PID DWG", "D-1.dwg"), string.Empty);
            File.WriteAllText(Path.Combine(folder, "Plant 3D Models", "M-1.dwg"), string.Empty);
            Directory.CreateDirectory(Path.Combine(folder, "Report Queries"));
            File.WriteAllText(Path.Combine(folder, "Report Queries", "PipeList.xml"), "<Report><Class Name=\"Pipe\" /></Report>");
            string projectFile = Path.Combine(folder, "Project.xml");
            File.WriteAllText(projectFile,
                "<PlantProject Name=\"Demo\" Description=\"Test plant\" Version=\"24.3\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\">" +
                "<View Name=\"Pumps by type\" Scope=\"Project\"><Level Object=\"Equipment\" Property=\"Type\" /></View>" +
                "<Rule Name=\"Valve size\" Class=\"HandValves\" Column=\"Size\" Table=\"Equipment\" TableColumn=\"Type\" /></ProjectPart>" +
                "<ProjectPart Name=\"Piping\" Folder=\"Plant 3D Models\" Database=\"Piping.dcf\">" +
                "<Report Name=\"Pipe list\" File=\"PipeList.xml\" /></ProjectPart>" +
                "</PlantProject>");

            var pid = new PnPDatabase();
            PnPTable root = pid.Tables[PnPDatabase.PnPBase];
            PnPTable drawings = AddTable(pid, "PnPDrawings", root, "PnPDrawingGuid", typeof(string), "Number", typeof(string));
            PnPTable links = AddTable(pid, "PnPDataLinks", root, "RowId", typeof(int), "DwgId", typeof(int));
            PnPTable items = AddTable(pid, "EngineeringItems", root, "Tag", typeof(string));
            PnPTable equipment = AddTable(pid, "Equipment", items, "Flow", typeof(double), "Type", typeof(string), "Number", typeof(string));
            equipment.SetColumnAttribute("Type", "PICKLISTNAME", "EquipmentTypes");
            // Hand valves have a symbol: they can be added as graphical not placed objects, equipment can't.
            AddTable(pid, "HandValves", items, "Size", typeof(string)).SetTableAttribute("GraphicalStyleName", "HV", "String");
            AddTable(pid, "PipeLines", root, "Tag", typeof(string));
            int d1 = AddRow(drawings, "PnPDrawingGuid", DrawingGuid(projectFile, "PnId"), "Number", "D-1");
            AddRow(links, "RowId", AddRow(equipment, "Tag", "PU-101", "Flow", 12.5, "Type", "PU", "Number", "101"), "DwgId", d1);
            AddRow(links, "RowId", AddRow(equipment, "Tag", "PU-102", "Flow", 3.0, "Type", "PU", "Number", "102"), "DwgId", d1);
            AddRow(equipment, "Tag", "TK-201", "Type", "TK", "Number", "201");
            pid.SaveAs(Path.Combine(folder, "ProcessPower.dcf"));

            var piping = new PnPDatabase();
            PnPTable pipingRoot = piping.Tables[PnPDatabase.PnPBase];
            PnPTable models = AddTable(piping, "PnPDrawings", pipingRoot, "PnPDrawingGuid", typeof(string), "Number", typeof(string));
            PnPTable modelLinks = AddTable(piping, "PnPDataLinks", pipingRoot, "RowId", typeof(int), "DwgId", typeof(int));
            PnPTable pipes = AddTable(piping, "Pipe", pipingRoot, "Tag", typeof(string));
            int m1 = AddRow(models, "PnPDrawingGuid", DrawingGuid(projectFile, "Piping"), "Number", "M-1");
            AddRow(modelLinks, "RowId", AddRow(pipes, "Tag", "PIPE-1"), "DwgId", m1);
            piping.SaveAs(Path.Combine(folder, "Piping.dcf"));

            // The product's own objects (not placed objects, their relationships) live in the ACP database, made as the data
            // manager makes it from the P&ID part's classes as the host reads them (ProjectPartManager.CreateACPDatabase).
            PlantProject host = PlantProject.LoadProject(projectFile, false);
            try
            {
                new PlantDatabase(host.ProjectParts["PnId"].DataLinksManager.GetPnPDatabase(), StandardType.ISO, null, ProjectPartType.PnId).CreateACPDatabase(folder, null);
            }
            finally
            {
                host.Close();
            }

            string acpFile = Path.Combine(folder, "ACPlantTools", PlantDatabase.ACPProcessPowerFileName);
            PnPDatabase acp = PnPDatabase.Open(acpFile);
            AddRow(acp.Tables["HandValves"], "Tag", "HV-1", ACPDatabase.ObjectTypeColumn, (int)PlantObjectType.NonGraphicalNotPlaced);
            AddRow(acp.Tables["ACPRelationshipTypes"], "Owner", "Equipment", "Owned", "HandValves");
            // The piping part's class, which the piping views look up there too and one made from the P&ID part lacks.
            AddTable(acp, "Pipe", acp.Tables[PnPDatabase.PnPBase], "Tag", typeof(string));
            acp.SaveAs(acpFile);

            var formats = new PIDTagFormats { FileName = Path.Combine(folder, "ACPlantTools", PIDTagFormats.PIDTagFormatsConfigurationFile) };
            formats.AddTagFormat("Equipment", "Equipment", "#(TargetObject.Type^AA)-#(TargetObject.Number^NNN)");
            formats.Save(folder, true);
            return folder;
        }

        /// <summary>The tree node of a view at the path of display names below its root (explored as the window explores it).</summary>
        private static TreeListNode Node(ViewHandler view, params string[] path)
        {
            var tree = new TreeList();
            tree.Columns.AddVisible("Name");
            TreeListNode node = view.GetTreeRoot(false, tree);
            foreach (string name in path)
            {
                ViewHandler.ExploreNode(node);
                TreeListNode child = node.Nodes.Cast<TreeListNode>().FirstOrDefault(n => (string)n[0] == name);
                Assert.True(child != null, name + " not among " + string.Join(", ", node.Nodes.Cast<TreeListNode>().Select(n => n[0])));
                node = child;
            }

            return node;
        }

        /// <summary>The values of the (first) column named like <paramref name="column"/> in the rows a view shows for a node.</summary>
        private static string[] Values(ViewHandler view, TreeListNode node, string column)
        {
            DataTable table = view.GetData(node).Table;
            string name = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).First(n => n == column || n.EndsWith("_" + column));
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[name])).OrderBy(v => v).ToArray();
        }

        /// <summary>
        /// As AppMain goes on after a valid licence check: the manager is initialized and opens the
        /// project (its main window needs the licence manager that only a valid check creates, so it stays out).
        /// </summary>
        private static void RunBehindTheLicenceCheck(Action<ProjectManager> job, Action<string> changeLayout = null, Action<string> beforeOpen = null)
        {
            string folder = CreateProject();
            changeLayout?.Invoke(folder);
            var dialogs = new System.Collections.Generic.List<string>();
            // Initialize marks the program loaded (its main window clears the mark on closing) and its
            // first start in the user's registry: put back what was there.
            bool exeLoaded = AllModuleSettings.IsPlantDataManagerEXELoaded;
            const string firstStartKey = @"Software\FenroNor\PlantTools\PlantDataManager";
            bool hadKey, hadValue;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(firstStartKey))
            {
                hadKey = key != null;
                hadValue = key?.GetValue("FirstStartDone") != null;
            }
            // A direct write goes through the cloud console (the CAD host's console program), found through
            // the installed host's product key: registered as the host's installer does, put back after.
            string hostKey = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.MachineRegistryProductRootKey;
            object acadLocation;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(hostKey))
            {
                acadLocation = key.GetValue("AcadLocation");
                key.SetValue("AcadLocation", TestPaths.BinDir);
            }
            WinFormsThread.Run(() =>
            {
                Manager.Instance.Initialize();
                try
                {
                    beforeOpen?.Invoke(Path.Combine(folder, "Project.xml"));
                    Assert.True(Manager.Instance.SetCurrentProject(Path.Combine(folder, "Project.xml")));
                    job(Manager.Instance.CurrentProject);
                }
                finally
                {
                    Manager.Instance.SetCurrentProject(null);
                    AllModuleSettings.IsPlantDataManagerEXELoaded = exeLoaded;
                    if (!hadKey)
                        Registry.CurrentUser.DeleteSubKeyTree(firstStartKey, false);
                    else if (!hadValue)
                        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(firstStartKey, true))
                            key?.DeleteValue("FirstStartDone", false);
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(hostKey))
                    {
                        if (acadLocation == null)
                            key.DeleteValue("AcadLocation", false);
                        else
                            key.SetValue("AcadLocation", acadLocation);
                    }
                }
            }, top =>
            {
                string texts = string.Join(" | ", WinFormsThread.Texts(top));
                if (texts.Contains("#" + ((int)NotPlacedObjDialog.AddRelationshipConfirmation).ToString("D5")) ||
                    texts.Contains("#" + ((int)NotPlacedObjDialog.ReplaceRelationshipConfirmation).ToString("D5")))
                {
                    // The user confirms the new relationship (or the new owner).
                    Button yes = WinFormsThread.Find<Button>(top).First(b => b.DialogResult == DialogResult.Yes);
                    top.BeginInvoke(new Action(yes.PerformClick));
                    return;
                }

                if (top.GetType().Name == "AddNotPlacedObjectForm")
                {
                    // The user picks the class among those offered and adds one object (once).
                    if (OfferedClasses.Count > 0)
                    {
                        return;
                    }

                    TreeList classes = WinFormsThread.Find<TreeList>(top).Single();
                    TreeListNode[] nodes = All(classes.Nodes).ToArray();
                    OfferedClasses.AddRange(nodes.Select(n => (string)n[0]));
                    classes.Selection.Set(nodes.First(n => (string)n[0] == ClassToAdd));
                    var addAndClose = (Button)top.GetType().GetField("_btnAddAndClose", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(top);
                    top.BeginInvoke(new Action(addAndClose.PerformClick));
                    return;
                }

                if (top is BodyActuatorSelectionForm)
                {
                    // A control valve's body and actuator: the user takes those focused at opening (the first offered).
                    foreach (string tree in new[] { "m_bodyTreeList", "m_actuatorTreeList" })
                        OfferedClasses.Add(string.Join(">", All(((TreeList)top.GetType().GetField(tree, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(top)).Nodes).Select(n => (string)n[0])));
                    var ok = (Button)top.GetType().GetField("m_okBtn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(top);
                    top.BeginInvoke(new Action(ok.PerformClick));
                    return;
                }

                if (top is FenroNor.PlantCommonUI.RelationshipTypesForm)
                {
                    // The user deletes the part's relationship type, adds another (below), then presses OK or Cancel.
                    TreeList rows = WinFormsThread.Find<TreeList>(top).First();
                    var group = WinFormsThread.Find<DevExpress.XtraEditors.GroupControl>(top).Single();
                    if (rows.Nodes.Count > 0 && ((ACPRelationshipType)rows.Nodes[0].Tag).Owner == "Equipment")
                    {
                        rows.Selection.Set(rows.Nodes[0]);
                        group.PerformHeaderButtonClick(group.CustomHeaderButtons[1]);   // Delete
                        top.BeginInvoke(new Action(() => group.PerformHeaderButtonClick(group.CustomHeaderButtons[0])));   // New
                    }
                    else
                        WinFormsThread.Find<DevExpress.XtraEditors.SimpleButton>(top).Single(b => b.Name == RelationshipTypesButton).PerformClick();
                    return;
                }

                if (top is FenroNor.PlantCommonUI.RelationshipTypeOwnerOwnedSelectionForm)
                {
                    // The new type: pipe lines own hand valves.
                    TreeList[] trees = WinFormsThread.Find<TreeList>(top).ToArray();
                    trees[0].FocusedNode = All(trees[0].Nodes).First(n => ((IClassDefinition)n.Tag).Name == "PipeLines");
                    trees[1].FocusedNode = All(trees[1].Nodes).First(n => ((IClassDefinition)n.Tag).Name == "HandValves");
                    WinFormsThread.Find<DevExpress.XtraEditors.SimpleButton>(top).Single(b => b.Name == "_btnOk").PerformClick();
                    return;
                }

                if (top is NPOAddDrawingSelector)
                {
                    // In the project view the new object's drawing is asked for: the user picks the drawing.
                    TreeList drawingsTree = WinFormsThread.Find<TreeList>(top).Single();
                    drawingsTree.Selection.Set(All(drawingsTree.Nodes).First(n => n.Tag is DrawingFileProjectItem));
                    var add = (Button)top.GetType().GetField("_btnAdd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(top);
                    top.BeginInvoke(new Action(add.PerformClick));
                    return;
                }

                if (top.GetType().Name == "PTAssignTagForm")
                {
                    // The selection lists that the form offers for tag parts.
                    PickListValues.AddRange(WinFormsThread.Find<DevExpress.XtraEditors.ComboBoxEdit>(top).SelectMany(c => c.Properties.Items.Cast<object>().Select(Convert.ToString)));
                    // The user types the tag parts (Type, Number) and assigns.
                    if (TagEntries.Count == 0)
                    {
                        return;
                    }

                    string[] parts = TagEntries.Dequeue();
                    // A part with a selection list is a combo box: the user picks the value.
                    System.Windows.Forms.Control[] edits = WinFormsThread.Find<System.Windows.Forms.Control>(top).Where(c => c is TextBox t ? t.Visible && t.Enabled && !t.ReadOnly
                        : c is DevExpress.XtraEditors.ComboBoxEdit b && b.Visible && b.Enabled && !b.Properties.ReadOnly).ToArray();
                    for (int i = 0; i < parts.Length; i++)
                    {
                        if (edits[i] is DevExpress.XtraEditors.ComboBoxEdit combo)
                        {
                            combo.EditValue = parts[i];
                            continue;
                        }

                        edits[i].Focus();
                        edits[i].Text = parts[i];
                    }

                    top.BeginInvoke(new Action(top.AcceptButton.PerformClick));
                    return;
                }

                if (Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "PTAssignTagForm"))
                {
                    // Shown over the assign-tag form: the tag is refused.
                    Refusals.Add(texts);
                    top.Close();
                    return;
                }

                // The palette configuration names classes this project lacks: the program asks whether to clean it up (kept).
                if (!texts.Contains("RemoveMissingClassesAndPropertieCheck"))
                {
                    dialogs.Add(texts);
                }

                top.Close();
            });
            Assert.Empty(dialogs);
        }

        [Fact]
        public void OpensAProjectWithPidAnd3dPartsAndSwitchesBetweenThem()
        {
            RunBehindTheLicenceCheck(project =>
            {
                Assert.Equal(ProjectPartType.PnId, project.ActivePart.PartType);
                project.SetActivePartType(ProjectPartType.Piping);
                Assert.Equal(ProjectPartType.Piping, project.ActivePart.PartType);
                project.SetActivePartType(ProjectPartType.PnId);
                Assert.Equal(ProjectPartType.PnId, project.ActivePart.PartType);
                // Opened again after another project, it reads back the settings its first open wrote.
                string file = project.ProjectFilePath;
                Assert.True(Manager.Instance.SetCurrentProject(Path.Combine(CreateProject(), "Project.xml")));
                Assert.True(Manager.Instance.SetCurrentProject(file));
            });
        }

        [Fact]
        public void ACloudProjectOpensThroughTheConsoleAndItsViewShowsRows()
        {
            int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
            string store = Path.Combine(TestPaths.NewTempDir("plant025store_"), "Cloud", "Hub", "Plant", "Demo");
            try
            {
                RunBehindTheLicenceCheck(project =>
                {
                    var classes = (ViewHandler)project.ActivePart.GetViewByType(DataViewType.ProjectData);
                    Assert.Equal(new[] { "PU-101", "PU-102", "TK-201" }, Values(classes, Node(classes, "EngineeringItems", "Equipment"), "Tag"));
                }, folder =>
                {
                    // A cloud project's Misc part holds its PlantTools files (the project zip) on the server.
                    string projectXml = Path.Combine(folder, "Project.xml");
                    File.WriteAllText(projectXml, File.ReadAllText(projectXml).Replace("</PlantProject>", "<ProjectPart Name=\"Misc\" Folder=\"ACPlantTools\" /></PlantProject>"));
                    // Put on the local server as the host stand-in's README says: the files in a store folder, the link in the project.
                    foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                    {
                        string copy = Path.Combine(store, file.Substring(folder.Length + 1));
                        Directory.CreateDirectory(Path.GetDirectoryName(copy));
                        File.Copy(file, copy);
                    }
                    File.WriteAllText(Path.Combine(folder, "DocumentServer.slnk"), $"<DocumentServerLink><CloudDocumentService Name=\"Cloud\" Folder=\"{store}\" /></DocumentServerLink>");
                }, projectFile => System.Threading.Tasks.Task.Run(async () =>
                {
                    // As MainForm.LoadProject does for a collaboration project before it sets it current.
                    Assert.True(FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(Path.GetDirectoryName(projectFile)));
                    await CloudCliConsole.Start(pid, Manager.Instance.Settings.AutoCADVersion);
                    await CloudCliConsole.LoadProject(pid, projectFile);
                    await CloudCliConsole.RefreshFromProject(pid);
                    await CloudCliConsole.DeleteObsoleteCaches(pid);
                    await CloudCliConsole.DownloadOtherUserCaches(pid);
                    await CloudCliConsole.DownloadAllNpoCaches(pid);
                }).GetAwaiter().GetResult());
            }
            finally
            {
                CloudCliConsole.Close(pid);
            }
        }

        [Fact]
        public void TheClassDrawingAreaCustomAndReportViewsShowTheirRows()
        {
            RunBehindTheLicenceCheck(project =>
            {
                ProjectPartManager pid = project.ActivePart;
                var classes = (ViewHandler)pid.GetViewByType(DataViewType.ProjectData);
                Assert.Equal(new[] { "PU-101", "PU-102", "TK-201" }, Values(classes, Node(classes, "EngineeringItems", "Equipment"), "Tag"));

                Assert.True(pid.SelectDrawings(new[] { pid.GetDrawings().Single().ResolvedFileName }));
                var drawing = (ViewHandler)pid.GetViewByType(DataViewType.DrawingData);
                Assert.Equal(new[] { "PU-101", "PU-102" }, Values(drawing, Node(drawing, "EngineeringItems", "Equipment"), "Tag"));

                var custom = (ViewHandler)pid.GetViewByType(DataViewType.CustomView);
                Assert.Equal(new[] { "PU-101", "PU-102" }, Values(custom, Node(custom, "Pumps by type", "PU"), "Tag"));

                project.SetActivePartType(ProjectPartType.Piping);
                var area = (ViewHandler)project.ActivePart.GetViewByType(DataViewType.ProjectAreaData);
                Assert.Equal(new[] { "PIPE-1" }, Values(area, Node(area, "Pipe"), "Tag"));
                var reports = (ViewHandler)project.ActivePart.GetViewByType(DataViewType.ProjectReports);
                Assert.Equal(new[] { "PIPE-1" }, Values(reports, Node(reports, "Project Reports", "Pipe list"), "Tag"));
            });
        }

        private static PlantObjectId Valve(ProjectPartManager pid) =>
            pid.Database.ACPDatabase.GetObjectsOfClassType("HandValves", (object)null).Single();

        /// <summary>The objects the class view shows for the class (below EngineeringItems).</summary>
        private static PlantObjectId[] ViewIds(ProjectPartManager pid, string className)
        {
            var classes = (ViewHandler)pid.GetViewByType(DataViewType.ProjectData);
            return classes.GetData(Node(classes, "EngineeringItems", className)).Table.Rows.Cast<PelberaDataRow>().Select(r => r.PlantObjectId).ToArray();
        }

        private static PlantObjectId Pump(ProjectPartManager pid, string tag) =>
            pid.Database.GetObjectsOfClassType("Equipment").Single(id => (string)pid.Database.GetObjectProperty(id, "Tag") == tag);

        [Fact]
        public void APropertyEditGoesIntoTheDataCacheAndIsAcceptedIntoTheProject()
        {
            RunBehindTheLicenceCheck(project =>
            {
                ProjectPartManager pid = project.ActivePart;
                PlantObjectId pump = Pump(pid, "PU-101");
                pid.ChangesManager.SetNewData(pump, "Flow", 20.0);
                Assert.NotEqual(ChangeStatus.None, pid.ChangesManager.GetPropChangeStatus(pump, "Flow"));
                Assert.Equal(20.0, pid.ChangesManager.GetPropertyDataChange(pump, "Flow").PDMNewValue);
                Assert.True(project.ChangesManager.HasUnsavedChanges);
                project.ChangesManager.SaveDataCache();
                Assert.False(project.ChangesManager.HasUnsavedChanges);
                Assert.Equal(12.5, pid.Database.GetObjectProperty(pump, "Flow"));

                // A not placed object's edit is taken into the project's ACP database at once.
                PlantObjectId valve = Valve(pid);
                pid.ChangesManager.SetNewData(valve, "Tag", "HV-9");
                Assert.Equal("HV-9", pid.Database.GetObjectProperty(valve, "Tag"));
                Assert.Equal("HV-9", PnPDatabase.Open(Path.Combine(project.ProjectFolder, "ACPlantTools", PlantDatabase.ACPProcessPowerFileName))
                    .Tables["HandValves"].Select().Single()["Tag"]);
            });
        }

        [Fact]
        public void AddsANotPlacedObjectAndDeletesIt()
        {
            RunBehindTheLicenceCheck(project =>
            {
                ProjectPartManager pid = project.ActivePart;
                OfferedClasses.Clear();
                long first = Valve(pid).RowId;
                // Through the add dialog, as the program's menu opens it: a graphical object offers only classes with a symbol.
                NPOUtils.LaunchAddNPODialog(pid, PlantObjectId.Null, true);
                Assert.Equal(new[] { "EngineeringItems", "HandValves" }, OfferedClasses);
                // The object added in drawing D-1 is a pending task of the drawing's NPO task file (the plug-in adds it when
                // the drawing opens): the class view shows it as an object of the XML data cache; the ACP database is as it was.
                PlantObjectId added = Assert.Single(ViewIds(pid, "HandValves"), id => id.IsInXmlDataCache);
                Assert.True(added.IsGraphicalNotPlaced);
                Assert.Equal("HandValves", added.ClassName);
                Assert.Equal(first, Valve(pid).RowId);
                Assert.True(project.HasACPChanges);

                pid.ChangesManager.DeleteNPO_Xml(new System.Collections.Generic.List<PlantObjectId> { added }, false);
                Assert.DoesNotContain(ViewIds(pid, "HandValves"), id => id.IsInXmlDataCache);
                Assert.False(pid.NPOxUtils.HasTasks());
            });
        }

        /// <summary>Adds a class of that name, derived from <paramref name="baseClass"/>, for the standards given (SupportedStandards: bit n for StandardType n).</summary>
        private static PnPTable AddClass(PnPDatabase db, string name, string baseClass, params StandardType[] standards)
        {
            PnPTable table = AddTable(db, name, db.Tables[baseClass]);
            if (standards.Length > 0)
                table.SetTableAttribute("SupportedStandards", standards.Aggregate(0u, (bits, s) => bits | 1u << (int)s).ToString(), "UInt32");
            return table;
        }

        [Fact]
        public void AddsAControlValveWithTheBodyAndActuatorOfTheProjectsStandard()
        {
            RunBehindTheLicenceCheck(project =>
            {
                ProjectPartManager pid = project.ActivePart;
                OfferedClasses.Clear();
                ClassToAdd = "ControlValve";
                try
                {
                    // Through the add dialog, as the program's menu opens it; a control valve asks for its body and actuator.
                    NPOUtils.LaunchAddNPODialog(pid, PlantObjectId.Null, false);
                }
                finally
                {
                    ClassToAdd = "HandValves";
                }

                // The project is an ISO one: the DIN-only valve and actuator are not offered.
                Assert.Equal(new[] { "EngineeringItems>InLineAssets>HandValves>GateValve", "NonEngineeringItems>Actuators>Diaphragm" }, OfferedClasses.Skip(OfferedClasses.Count - 2));
                // The valve, added in drawing D-1, is a pending task that keeps its body's class and owns its actuator, as 049's placer reads them.
                PlantObjectId valve = Assert.Single(pid.NPOxUtils.GetRelatedTaskObjectIds(NPOTaskAction.Add), t => t.PlantObjectId.ClassName == "ControlValve").PlantObjectId;
                Assert.Equal("GateValve", pid.NPOxUtils.GetObjectProperty(valve, "ACPBodyTypeClassName", out _));
                PlantObjectId actuator = Assert.Single(pid.Database.ACPDatabase.GetOwnedObjects(valve, false));
                Assert.Equal("Diaphragm", actuator.ClassName);
                // and the actuator's owner is the valve (asked from the owned side, whose class the relationship's second role names)
                Assert.Equal(valve.RowGuid, Assert.Single(pid.Database.ACPDatabase.GetOwners(actuator)).RowGuid);
            }, folder =>
            {
                // Hand valves below in-line assets, control valves beside them, actuators below non-engineering items, in the part and the ACP database.
                string file = Path.Combine(folder, "ProcessPower.dcf");
                PnPDatabase pid = PnPDatabase.Open(file);
                pid.Tables.Remove("HandValves");
                AddClass(pid, "InLineAssets", "EngineeringItems");
                AddTable(pid, "HandValves", pid.Tables["InLineAssets"], "Size", typeof(string)).SetTableAttribute("GraphicalStyleName", "HV", "String");
                AddClass(pid, "GateValve", "HandValves", StandardType.ISO, StandardType.ISA);
                AddClass(pid, "BallValve", "HandValves", StandardType.DIN);
                AddClass(pid, "ControlValve", "InLineAssets");
                AddClass(pid, "NonEngineeringItems", PnPDatabase.PnPBase);
                AddClass(pid, "Actuators", "NonEngineeringItems");
                AddClass(pid, "Diaphragm", "Actuators", StandardType.ISO);
                AddClass(pid, "Motor", "Actuators", StandardType.DIN);
                pid.SaveAs(file);

                file = Path.Combine(folder, "ACPlantTools", PlantDatabase.ACPProcessPowerFileName);
                PnPDatabase acp = PnPDatabase.Open(file);
                AddClass(acp, "ControlValve", "EngineeringItems");
                AddClass(acp, "NonEngineeringItems", PnPDatabase.PnPBase);
                AddClass(acp, "Actuators", "NonEngineeringItems");
                AddClass(acp, "Diaphragm", "Actuators");
                AddRow(acp.Tables["ACPRelationshipTypes"], "Owner", "ControlValve", "Owned", "Actuators");
                acp.SaveAs(file);
            });
        }

        [Fact]
        public void CreatesTheACPDatabaseWhenTheFirstNotPlacedObjectIsAdded()
        {
            RunBehindTheLicenceCheck(project =>
            {
                ProjectPartManager pid = project.ActivePart;
                Assert.Null(pid.Database.ACPDatabase);
                // The user answers Yes to creating the project's ACP database (MainForm.CheckCreateACPDatabaseForNPO).
                pid.CreateACPDatabase();

                PlantObjectId added = NPOUtils.AddNPO(pid, false, pid.Database.GetClassDefinition("HandValves"), 1, null).Single();
                Assert.Equal("HandValves", pid.Database.GetObjectClassName(added));
                PnPDatabase acp = PnPDatabase.Open(Path.Combine(project.ProjectFolder, "ACPlantTools", PlantDatabase.ACPProcessPowerFileName));
                Assert.Single(acp.Tables["HandValves"].Select());
                Assert.True(acp.Tables["Equipment"].IsKindOf("EngineeringItems"));
            }, folder => File.Delete(Path.Combine(folder, "ACPlantTools", PlantDatabase.ACPProcessPowerFileName)));
        }

        [Fact]
        public void AddsARelationshipBetweenTwoObjects()
        {
            RunBehindTheLicenceCheck(project =>
            {
                ProjectPartManager pid = project.ActivePart;
                PlantObjectId pump = Pump(pid, "PU-102");
                PlantObjectId valve = Valve(pid);
                OwnerOwnedRelator.Instance.RelateWithOwned(valve, PlantObjectId.Null, pump);

                Assert.Equal(pump.RowId, Assert.Single(pid.Database.ACPDatabase.GetOwners(valve, "Equipment")).RowId);

                // Related to another pump, the valve changes owner (confirmation asked).
                PlantObjectId other = Pump(pid, "PU-101");
                OwnerOwnedRelator.Instance.RelateWithOwned(valve, PlantObjectId.Null, other);
                Assert.Equal(other.RowId, Assert.Single(pid.Database.ACPDatabase.GetOwners(valve, "Equipment")).RowId);
            });
        }

        [Fact]
        public void AnOwnerChosenInOnePartIsDroppedWhenTheActivePartChanges()
        {
            RunBehindTheLicenceCheck(project =>
            {
                // The relator is first used while the project is open (as after a start that opens the last project).
                typeof(OwnerOwnedRelator).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
                OwnerOwnedRelator.Instance.OwnerId = Pump(project.ActivePart, "PU-101");
                project.SetActivePartType(ProjectPartType.Piping);
                Assert.False(OwnerOwnedRelator.Instance.IsOwnerSet);
            });
        }

        [Fact]
        public void MakesANotPlacedObjectGraphicalAndNonGraphicalAgain()
        {
            RunBehindTheLicenceCheck(project =>
            {
                ProjectPartManager pid = project.ActivePart;
                pid.ChangesManager.ToggleNPOGraphicalProperty_Xml(new System.Collections.Generic.List<PlantObjectId> { Valve(pid) });
                Assert.True(Valve(pid).IsGraphicalNotPlaced);
                pid.ChangesManager.ToggleNPOGraphicalProperty_Xml(new System.Collections.Generic.List<PlantObjectId> { Valve(pid) });
                Assert.True(Valve(pid).IsNonGraphicalNotPlaced);
            });
        }

        [Fact]
        public void SetsTheAcquisitionModeOfANotPlacedObjectsProperty()
        {
            RunBehindTheLicenceCheck(project =>
            {
                ProjectPartManager pid = project.ActivePart;
                PlantObjectId valve = Valve(pid);
                Assert.Equal(FenroNor.PlantToolsCommon.AcquisitionMode.Acquire, pid.ChangesManager.GetAcquisitionMode(valve, "Size"));
                pid.ChangesManager.SetAcquisitionMode(valve, "Size", FenroNor.PlantToolsCommon.AcquisitionMode.Override);
                Assert.Equal(FenroNor.PlantToolsCommon.AcquisitionMode.Override, pid.ChangesManager.GetAcquisitionMode(valve, "Size"));
            });
        }

        /// <summary>The button the user presses in the relationship types editor.</summary>
        private static string RelationshipTypesButton = "_btnOk";

        [Theory]
        [InlineData("_btnOk", "PipeLines/HandValves")]
        [InlineData("_btnCancel", "Equipment/HandValves")]
        public void TheRelationshipTypesEditorsSetIsThePartsNowAndAtTheNextOpen(string button, string set)
        {
            RelationshipTypesButton = button;
            string[] Types() => Manager.Instance.CurrentProject.ActivePart.Database.ACPDatabase.RelationshipTypes.RelationshipTypes.Select(t => t.Owner + "/" + t.Owned).ToArray();
            RunBehindTheLicenceCheck(project =>
            {
                // As the main window's relationship types button: the editor over a copy of the part's types, the change raised, the part's types reset.
                IDatabase_ db = project.ActivePart.Database;
                var types = new ACPRelationshipTypes(db.ACPDatabase.RelationshipTypes);
                using (var form = new FenroNor.PlantCommonUI.RelationshipTypesForm(types, db.GetRootClassDefiniton(true), "Tests", true, true))
                    form.ShowDialog();
                ACPDatabase.RaiseACPRelationshipTypesChanged(types, ACPRelationshipTypesChangedArgs.CollaborationMode.GlobalExport, ProjectPartType.Unknown);
                db.ACPDatabase.ResetRelationshipTypes();
                Assert.Equal(new[] { set }, Types());

                string file = project.ProjectFilePath;
                Manager.Instance.SetCurrentProject(null);
                Assert.True(Manager.Instance.SetCurrentProject(file));
                Assert.Equal(new[] { set }, Types());
            });
        }

        /// <summary>What the assign-tag form is to do on its next look: the tag parts to type, or nothing more.</summary>
        private static readonly System.Collections.Generic.Queue<string[]> TagEntries = new System.Collections.Generic.Queue<string[]>();

        private static readonly System.Collections.Generic.List<string> Refusals = new System.Collections.Generic.List<string>();

        /// <summary>The classes the add dialog offered (its tree's nodes, in order).</summary>
        private static readonly System.Collections.Generic.List<string> OfferedClasses = new System.Collections.Generic.List<string>();

        /// <summary>The class the user picks in the add dialog.</summary>
        private static string ClassToAdd = "HandValves";

        /// <summary>The values of the selection lists the assign-tag form offered.</summary>
        private static readonly System.Collections.Generic.List<string> PickListValues = new System.Collections.Generic.List<string>();

        private static System.Collections.Generic.IEnumerable<TreeListNode> All(TreeListNodes nodes) =>
            nodes.Cast<TreeListNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

        [Fact]
        public void AssignsATagThroughTheAssignTagFormAndRefusesADuplicate()
        {
            RunBehindTheLicenceCheck(project =>
            {
                ProjectPartManager pid = project.ActivePart;
                PlantObjectId tank = Pump(pid, "TK-201");
                TagEntries.Clear();
                Refusals.Clear();
                PickListValues.Clear();
                // The equipment types are a selection list of the part, which the Type column names.
                var types = ((PlantDatabase)pid.Database).HostPart.Picklists.Add("EquipmentTypes", "Equipment types", false);
                types.Add("PU", "Pump");
                types.Add("TK", "Tank");
                TagEntries.Enqueue(new[] { "PU", "101" });   // the tag of pump PU-101
                TagEntries.Enqueue(new[] { "PU", "105" });

                Assert.Equal(DialogResult.OK, TagUIUtils.LaunchTagDialog(pid, tank));

                Assert.Contains("PU-101", Assert.Single(Refusals));
                Assert.Equal(new[] { "PU", "TK" }, PickListValues.Distinct());
                Assert.Equal("PU-105", pid.ChangesManager.GetPropertyDataChange(tank, "Tag").PDMNewValue);
            });
        }

        [Fact]
        public void ForcingAClasssColumnSettingsOnItsSubclassesKeepsThoseOfTheOtherClasses()
        {
            RunBehindTheLicenceCheck(project =>
            {
                ProjectPartManager pid = project.ActivePart;
                var classes = (ViewHandler)pid.GetViewByType(DataViewType.ProjectData);
                // The user has laid out the columns of the equipment (a subclass of engineering items) and of the pipe lines.
                TreeListNode equipment = Node(classes, "EngineeringItems", "Equipment"), lines = Node(classes, "PipeLines");
                foreach (TreeListNode node in new[] { equipment, lines })
                    pid.ProjectUserSettings.SetViewSettings(pid.PartTypeName, classes.Name, new ViewNodeSettings(ViewHandler.GetNodeName(node), ViewHandler.GetNodePath(node, "\\")));

                classes.ForceColumnSettingsToSubClasses(Node(classes, "EngineeringItems"));

                Assert.Null(pid.ProjectUserSettings.GetViewNodeColumnsSettings(pid.PartTypeName, classes.Name, ViewHandler.GetNodeName(equipment)));
                Assert.NotNull(pid.ProjectUserSettings.GetViewNodeColumnsSettings(pid.PartTypeName, classes.Name, ViewHandler.GetNodeName(lines)));
            });
        }

        [Fact]
        public void TheTagSettingsKeepAPropertysStateBesideARelatedClassEntryOfTheSameName()
        {
            RunBehindTheLicenceCheck(project =>
            {
                var provider = new PDMAssignTagDataProvider(project.ActivePart, Pump(project.ActivePart, "TK-201"));
                // The user picks the Type of the equipment's hand valves, then in a later session the equipment's own Type.
                provider.BeginPickerSession();
                provider.SetPickerPropertyState("Equipment", "Type", PickerPropertyState.Selected, PickerProjectType.PnId, false, "HandValves");
                provider.CommitPickerSession();
                provider.BeginPickerSession();
                provider.SetPickerPropertyState("Equipment", "Type", PickerPropertyState.Mandatory, PickerProjectType.PnId, false);
                provider.CommitPickerSession();

                Assert.Equal(PickerPropertyState.Mandatory, provider.GetPickerPropertyState("Equipment", "Type", PickerProjectType.PnId));
                Assert.Equal(PickerPropertyState.Selected, provider.GetPickerPropertyState("Equipment", "Type", PickerProjectType.PnId, "HandValves"));
            });
        }

        [Fact]
        public void APropertyPickedAfterAMoveMovesInTheSameSession()
        {
            RunBehindTheLicenceCheck(project =>
            {
                var provider = new PDMAssignTagDataProvider(project.ActivePart, Pump(project.ActivePart, "TK-201"));
                // The user picks the equipment's Type and Number, moves Number up, then picks Flow and moves it up.
                provider.BeginPickerSession();
                provider.SetPickerPropertyState("Equipment", "Type", PickerPropertyState.Selected, PickerProjectType.PnId, false);
                provider.SetPickerPropertyState("Equipment", "Number", PickerPropertyState.Selected, PickerProjectType.PnId, false);
                provider.MovePickerProperty("Equipment", "Number", -1, PickerProjectType.PnId);
                provider.SetPickerPropertyState("Equipment", "Flow", PickerPropertyState.Selected, PickerProjectType.PnId, false);
                int flow = provider.GetPickerClassPropertyOrder("Equipment", PickerProjectType.PnId).ToList().IndexOf("Flow");
                provider.MovePickerProperty("Equipment", "Flow", -1, PickerProjectType.PnId);

                Assert.Equal(flow - 1, provider.GetPickerClassPropertyOrder("Equipment", PickerProjectType.PnId).ToList().IndexOf("Flow"));
            });
        }

        /// <summary>
        /// Exports the equipment node of the class view to a workbook in the project folder. The export and import
        /// run what their progress windows run once shown (the windows start them on Activated, which no window
        /// manager raises under Xvfb), with the grid's layout of the node (its columns and rows in order) as the
        /// main window hands it on.
        /// </summary>
        private static string ExportEquipment(ProjectManager project)
        {
            var classes = (ViewHandler)project.ActivePart.GetViewByType(DataViewType.ProjectData);
            string file = Path.Combine(project.ProjectFolder, "Equipment.xlsx");
            TreeListNode equipment = Node(classes, "EngineeringItems", "Equipment");
            DataTable shown = classes.GetData(equipment).Table;
            var layout = new ViewConfiguration(
                shown.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(c => c != "PnPGuid" && c != "PT_ObjectType").ToList(),
                shown.Rows.Cast<PelberaDataRow>().Select(r => r.RowId).ToList());
            using (var export = new ExportProgressForm(file, false, equipment, classes, layout))
            {
                new ExportToExcel(export, file, false).Export();
            }

            return file;
        }

        private static DataImportResult ImportWorkbook(string file)
        {
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var sheets = ImportUtils.GetSpreadsheets(stream, out SpreadsheetDocument spreadsheet, out int columns, null);
                using (spreadsheet)
                using (var import = new ImportProgressForm(file, spreadsheet, sheets, true, columns))
                {
                    var drawings = new System.Collections.Generic.List<string>();
                    var importer = new ImportFromExcel(import, file, spreadsheet, sheets, true, columns);
                    importer.Import(ref drawings);
                    return importer.DataImportResult;
                }
            }
        }

        /// <summary>Changes a cell of the workbook as a user would (the first cell holding <paramref name="text"/>).</summary>
        private static void ChangeCell(string file, string text, string newText)
        {
            using (SpreadsheetDocument workbook = SpreadsheetDocument.Open(file, true))
            {
                Worksheet sheet = workbook.WorkbookPart.WorksheetParts.First(w => w.Worksheet.Descendants<CellValue>().Any(v => v.Text == text)).Worksheet;
                sheet.Descendants<CellValue>().First(v => v.Text == text).Text = newText;
                sheet.Save();
            }
        }

        [Fact]
        public void ExportsAViewToXlsxAndImportsItBack()
        {
            RunBehindTheLicenceCheck(project =>
            {
                ProjectPartManager pid = project.ActivePart;
                string file = ExportEquipment(project);

                // The workbook holds the node's rows.
                using (SpreadsheetDocument workbook = SpreadsheetDocument.Open(file, false))
                {
                    string[] texts = workbook.WorkbookPart.WorksheetParts.SelectMany(w => w.Worksheet.Descendants<CellValue>()).Select(v => v.Text).ToArray();
                    Assert.Contains("Equipment_Flow", texts);
                    Assert.Contains("PU-101", texts);
                    Assert.Contains("12.5", texts);
                    Assert.Contains("TK-201", texts);
                }

                // Pump PU-101's flow changed in the workbook: each row is found again as its object in the
                // project, and the changed value goes into the data cache.
                ChangeCell(file, "12.5", "20");
                DataImportResult result = ImportWorkbook(file);
                Assert.False(result.HasErrors, string.Join("; ", result.DataImportErrors.Select(e => e.Description)));
                Assert.Equal(20.0, pid.ChangesManager.GetPropertyDataChange(Pump(pid, "PU-101"), "Flow").PDMNewValue);
                Assert.Null(pid.ChangesManager.GetPropertyDataChange(Pump(pid, "PU-102"), "Flow"));

                // A sheet without its global id column is reported as that sheet's error, naming the column.
                ChangeCell(file, "PnPGuid", "Guid");
                result = ImportWorkbook(file);
                DataImportError error = Assert.Single(result.DataImportErrors);
                Assert.Equal(string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.DataImport_Excel_ObjectIdentifyingColumnMissing, "PnPGuid"), error.Description);
                Assert.False(string.IsNullOrEmpty(error.Worksheet));
                Assert.True(result.AreExcelErrors);
                Assert.Equal(file, result.DataFileName);
            });
        }

        [Fact]
        public void ExportsAViewToCsvAndImportsItBack()
        {
            RunBehindTheLicenceCheck(project =>
            {
                ProjectPartManager pid = project.ActivePart;
                var classes = (ViewHandler)pid.GetViewByType(DataViewType.ProjectData);
                string file = Path.Combine(project.ProjectFolder, "Equipment.csv");
                using (var export = new ExportProgressForm(file, false, Node(classes, "EngineeringItems", "Equipment"), classes, null))
                {
                    new ExportToCsv(export, file, false).Export();
                }

                // In a spreadsheet the user adds a blank spacer column after the tag, names the flow column after its
                // property and changes pump PU-101's flow; the tank's type, quotes and all, stays one cell of its row.
                string text = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(file), "^([^,\r\n]*,[^,\r\n]*),", "$1,,",
                    System.Text.RegularExpressions.RegexOptions.Multiline);
                File.WriteAllText(file, text.Replace("Equipment_Flow", "Flow").Replace("12.5", "20"));
                var drawings = new System.Collections.Generic.List<string>();
                using (var import = new ImportProgressForm(file))
                {
                    var importer = new ImportFromCsv(import, file);
                    importer.Import(ref drawings);
                    Assert.False(importer.DataImportResult.HasErrors, string.Join("; ", importer.DataImportResult.DataImportErrors.Select(e => e.Description)));
                }
                Assert.Equal(20.0, pid.ChangesManager.GetPropertyDataChange(Pump(pid, "PU-101"), "Flow").PDMNewValue);
                Assert.Null(pid.ChangesManager.GetPropertyDataChange(Pump(pid, "PU-102"), "Flow"));
            }, folder =>
            {
                string file = Path.Combine(folder, "ProcessPower.dcf");
                PnPDatabase db = PnPDatabase.Open(file);
                db.Tables["Equipment"].Select().Single(r => (string)r["Tag"] == "TK-201")["Type"] = "\"Big\" tank";
                db.SaveAs(file);
            });
        }

        [Fact]
        public void ExportsAViewNodeWithItsChildrenToCsvEachNodeInAFileOfItsOwn()
        {
            RunBehindTheLicenceCheck(project =>
            {
                var custom = (ViewHandler)project.ActivePart.GetViewByType(DataViewType.CustomView);
                TreeListNode view = Node(custom, "Pumps by type");
                ViewHandler.ExploreNode(view);
                string file = Path.Combine(project.ProjectFolder, "Pumps.csv");
                using (var export = new ExportProgressForm(file, true, view, custom, null))
                {
                    new ExportToCsv(export, file, true).Export();
                }

                // The type PU holds both pumps; the number PU below it (the second pump) has a file of its own.
                string[] type = File.ReadAllLines(Path.Combine(project.ProjectFolder, "Pumps-PU.csv"));
                Assert.Contains(type, l => l.Contains("PU-101"));
                Assert.Contains(type, l => l.Contains("PU-102"));
                Assert.Contains(File.ReadAllLines(Path.Combine(project.ProjectFolder, "Pumps-PU-PU.csv")), l => l.Contains("PU-102"));
            }, folder =>
            {
                string projectFile = Path.Combine(folder, "Project.xml");
                File.WriteAllText(projectFile, File.ReadAllText(projectFile).Replace("</View>", "<Level Object=\"Equipment\" Property=\"Number\" /></View>"));
                string file = Path.Combine(folder, "ProcessPower.dcf");
                PnPDatabase db = PnPDatabase.Open(file);
                db.Tables["Equipment"].Select().Single(r => (string)r["Tag"] == "PU-102")["Number"] = "PU";
                db.SaveAs(file);
            });
        }

        [Fact]
        public void ImportsAnXlsxValueOfAPropertyWithADisplayName()
        {
            RunBehindTheLicenceCheck(project =>
            {
                ProjectPartManager pid = project.ActivePart;
                string file = ExportEquipment(project);
                ChangeCell(file, "12.5", "20");
                DataImportResult result = ImportWorkbook(file);
                Assert.False(result.HasErrors, string.Join("; ", result.DataImportErrors.Select(e => e.Description)));
                Assert.Equal(20.0, pid.ChangesManager.GetPropertyDataChange(Pump(pid, "PU-101"), "Flow").PDMNewValue);
            }, folder =>
            {
                string file = Path.Combine(folder, "ProcessPower.dcf");
                PnPDatabase db = PnPDatabase.Open(file);
                db.Tables["Equipment"].SetColumnAttribute("Flow", PnPDatabase.DisplayNameAttribute, "Flow rate");
                db.SaveAs(file);
            });
        }

        [Fact]
        public void ImportsAnXlsxNumberCellUnderACultureWithADecimalComma()
        {
            RunBehindTheLicenceCheck(project =>
            {
                ProjectPartManager pid = project.ActivePart;
                System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try
                {
                    string file = ExportEquipment(project);
                    // The user types 20.5 over pump PU-101's flow (12,5 as exported): the workbook stores a number cell.
                    using (SpreadsheetDocument workbook = SpreadsheetDocument.Open(file, true))
                    {
                        Worksheet sheet = workbook.WorkbookPart.WorksheetParts.First(w => w.Worksheet.Descendants<CellValue>().Any(v => v.Text == "12,5")).Worksheet;
                        CellValue value = sheet.Descendants<CellValue>().First(v => v.Text == "12,5");
                        value.Text = "20.5";
                        ((Cell)value.Parent).DataType = null;
                        sheet.Save();
                    }

                    DataImportResult result = ImportWorkbook(file);
                    Assert.False(result.HasErrors, string.Join("; ", result.DataImportErrors.Select(e => e.Description)));
                    Assert.Equal(20.5, pid.ChangesManager.GetPropertyDataChange(Pump(pid, "PU-101"), "Flow").PDMNewValue);
                    Assert.Null(pid.ChangesManager.GetPropertyDataChange(Pump(pid, "PU-102"), "Flow"));
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
            });
        }

        [Fact]
        public void PreviewingAReportLeavesReportScriptsDeniedOnceItsDocumentIsMade()
        {
            RunBehindTheLicenceCheck(project =>
            {
                var layout = new DevExpress.XtraReports.UI.XtraReport();
                layout.Bands.Add(new DevExpress.XtraReports.UI.ReportHeaderBand());
                var config = new FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.ReportConfiguration { Name = "Pumps" };
                using (var stream = new MemoryStream())
                {
                    layout.SaveLayoutToXml(stream);
                    config.ReportLayout = System.Text.Encoding.UTF8.GetString(stream.ToArray());
                }

                // The data manager's facade (the report program holds another of the same name).
                Type facadeType = typeof(Manager).Assembly.GetType("FenroNor.PlantReporter.ReportingFacade");
                const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                using (var viewer = new DevExpress.XtraPrinting.Preview.DocumentViewer())
                using (var facade = (IDisposable)Activator.CreateInstance(facadeType, flags, null, new object[] { project.ActivePart, config, viewer }, null))
                {
                    // While the document is made, its scripts run as the report settings allow (by default they do).
                    var report = (DevExpress.XtraReports.UI.XtraReport)facadeType.GetField("_report", flags).GetValue(facade);
                    var modes = new System.Collections.Generic.List<DevExpress.XtraReports.Security.ExecutionMode>();
                    report.Bands[DevExpress.XtraReports.UI.BandKind.ReportHeader].BeforePrint += (s, e) => modes.Add(DevExpress.XtraReports.Security.ScriptPermissionManager.GlobalInstance.Mode);
                    facadeType.GetMethod("Preview", flags).Invoke(facade, null);
                    Assert.Equal(DevExpress.XtraReports.Security.ExecutionMode.Unrestricted, Assert.Single(modes));
                    Assert.Equal(DevExpress.XtraReports.Security.ExecutionMode.Deny, DevExpress.XtraReports.Security.ScriptPermissionManager.GlobalInstance.Mode);
                }
            });
        }
    }
}
