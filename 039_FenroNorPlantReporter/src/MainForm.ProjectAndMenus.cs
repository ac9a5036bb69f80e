/*
 * Keeps the reporter's main window in step with the current plant project and handles its menu
 * commands. Changing the project runs UpdateCurrentProject, which rebuilds the drawing tree
 * through UpdateDrawings. UpdateSelectedDrawings then re-checks the drawings each ProjectManager
 * lists as selected. PrePrint runs before a report is printed and decides whether printing goes
 * on. The flags _suppressDataTabChange, _suppressCategoryChange and _updatingSelectedDwgs are
 * raised around changes the code makes itself, so the matching event handlers can tell those apart
 * from user input. The license handlers share one sequence: clear the "do not show again" flags,
 * act, then enable or disable features, run Initialize once, and refresh the menus.
 */
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions;
using FenroNor.PlantProjectSetup.PlantProjectSetup;
using FenroNor.PlantReporter.Revisions;
using FenroNor.PlantReporterCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.Swp;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils.Drawing;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// MainForm of PlantReporter
    /// </summary>
    public partial class MainForm : XtraFormWithHelpButton
    {
        #region Private methods

        /// <summary>
        /// Rebuilds the form for whatever project set Manager.Instance now holds. With a valid
        /// project it sets up collaboration utils and the revision key, fills the labels and the
        /// tree, selects the project combo entry and sets the Bim 360 and Vault flags. Without one
        /// it clears the combo and disables the category and config controls. Buttons and the
        /// reports tab are refreshed in both cases. The finally block registers the trusted
        /// assemblies again, even if any step throws.
        /// </summary>
        void UpdateCurrentProject()
        {
            try
            {
                // update gui

                _dwgsTreeView.Nodes.Clear();

                // this triggers OnDataTabChanged and this method will trigger the update of
                // settings for the selected data tab ...
                _suppressDataTabChange = true;

                // This assignment can raise the tab-changed event, which the flag set just above
                // makes the handler skip. UseProjectData picks the project-data tab; otherwise the
                // drawing tab is used.
                _dataTabControl.SelectedTabPage =
                    Manager.Instance.UseProjectData ? _projectDataTab : _drawingDataTab;

                // and bind the tree view to the select data tab
                _dwgsTreeView.Parent = _dataTabControl.SelectedTabPage;

                // The flag is cleared straight after the programmatic switch, so later tab changes
                // made by the user are handled normally.
                _suppressDataTabChange = false;

                // if no category (dwgs or prj-data) is selected then set the default category
                if (_dataSourceRadioGroup.SelectedIndex < 0)
                {
                    // SelectedIndex below zero means no category is chosen. Index 0 is applied
                    // under its own guard flag so the category-change handler does not react to
                    // this default.
                    _suppressCategoryChange = true;
                    _dataSourceRadioGroup.SelectedIndex = 0;
                    _suppressCategoryChange = false;
                }

                // reset project name and description, we will query it below ..
                _projectNameLbl.Text = string.Empty;
                _projectDescriptionLbl.Text = string.Empty;

                // The old handler is disposed before the validity check, so a previous project's
                // revisions handler does not outlive the switch, even when the new project is
                // invalid.
                Manager.Instance.DisposeRevisionsHandler();
                if (IsCurrentProjectValid)
                {
                    // create the collaboration utils instance, if needed
                    // the collaboration utils instance is the default
                    // if not set the cloud-revisions are disabled
                    if (SettingsManager.Instance.CollaborationUtils == null)
                    {
                        // Collaboration detection uses the folder of the first project's file. The
                        // instance is created only while none exists, so later projects keep the
                        // first one.
                        var filePath = Manager.Instance.CurrentProjectManagers[0].FilePath;
                        var isCollaborationProject =
                            Utils.IsCollaborationProject(Path.GetDirectoryName(filePath));

                        SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(
                            Path.GetDirectoryName(filePath),
                            isCollaborationProject);
                    }

                    // set revision key from the first project
                    SettingsManager.Instance.PRSharedSettings
                        .UpdateRevisionDefinitionKey(out var updatedKey);
                    // Save runs only when UpdateRevisionDefinitionKey reports that it changed the
                    // key, so an unchanged key causes no write.
                    if (updatedKey)
                    {
                        SettingsManager.Instance.PRSharedSettings.Save(false);
                    }

                    // project switched and there was already 1..n projects selected for the previous project
                    _dataSourceRadioGroup.Properties.Items[0].Enabled = true;
                    // Both categories are enabled again, because the invalid-project branch below
                    // disables them.
                    _dataSourceRadioGroup.Properties.Items[1].Enabled = true;
                    _repConfigCmbBox.Enabled = true;
                    // Checkboxes are shown only when UseProjectData is false, that is, in drawing
                    // mode.
                    _dwgsTreeView.OptionsView.ShowCheckBoxes = !Manager.Instance.UseProjectData;

                    // set prj name and description ...
                    if (CurrentProjectManagers.Count == 1)
                    {
                        // The labels are filled only for a single project. With two or more they
                        // stay empty.
                        ProjectManager pm = CurrentProjectManagers[0];
                        _projectNameLbl.Text = pm.Name;
                        _projectDescriptionLbl.Text = pm.Description;
                    }
                    else
                    {
                        // multiple prjs, project name and description is more confusing than benefitial
                        _projectNameLbl.Text = string.Empty;
                        _projectDescriptionLbl.Text = string.Empty;
                    }

                    // now update drawings for selected category!
                    UpdateDrawings();

                    // Combo entries are matched by file path, and only the first project's path is
                    // used.
                    var firstProjectFilePath = CurrentProjectManagers[0].FilePath;
                    ComboBoxProjectItem prjItem = null;

                    try
                    {
                        // Single throws InvalidOperationException both when nothing matches and
                        // when more than one entry matches. The catch treats both cases as not
                        // found, so a fresh entry is created below.
                        prjItem =
                            _prjComboBoxEdit.Properties.Items.Single(o =>
                                    (o as ComboBoxProjectItem).Value.Equals(firstProjectFilePath)) as
                                ComboBoxProjectItem;
                    }
                    catch (InvalidOperationException)
                    {
                        prjItem = null;
                    }

                    if (prjItem == null)
                    {
                        // The new entry goes to the top of the list.
                        // _autocadProjectComboBoxNextItemIndex is raised by one to match the item
                        // inserted in front.
                        prjItem = CreateComboBoxProjectItem(firstProjectFilePath);
                        _prjComboBoxEdit.Properties.Items.Insert(0, prjItem);
                        _autocadProjectComboBoxNextItemIndex++;
                    }

                    // set context for plant project (Bim 360 or vault)
                    var prjContextIndex =
                        _projectMruTypes[prjItem.Value];
                    // The context index stored for this project path is compared against the Bim
                    // 360 and Vault indices, and each flag is true only on an exact match.
                    IsBim360Project = _prjBim360Idx == prjContextIndex;
                    IsVaultProject = _prjVaultIdx == prjContextIndex;

                    // The three flags are written into the shared revision settings before
                    // RevisionsHandler is read a few lines below, so that read happens with this
                    // project's context already set.
                    Manager.Instance.PRSharedSettings.RevisionSettings.IsBim360Project =
                        IsBim360Project;
                    // The vault flag is set next to the Bim 360 flag.
                    Manager.Instance.PRSharedSettings.RevisionSettings.IsVaultProject =
                        IsVaultProject;
                    Manager.Instance.PRSharedSettings.RevisionSettings.IsNoCollaborationProject =
                        IsNoCollaborationProject;
                    // init revisions
                    var inituator = Manager.Instance.RevisionsHandler;

                    // Selecting the matched or inserted entry makes the combo show the project
                    // that is now current.
                    _prjComboBoxEdit.SelectedItem = prjItem;
                }
                else
                {
                    // no valid project selected
                    _prjComboBoxEdit.SelectedIndex = -1;

                    // disable category selection
                    _dataSourceRadioGroup.Properties.Items[0].Enabled = false;
                    // With no valid project, both categories, the tree checkboxes and the report
                    // config combo are turned off, and the combo selection was cleared just above.
                    _dataSourceRadioGroup.Properties.Items[1].Enabled = false;
                    _dwgsTreeView.OptionsView.ShowCheckBoxes = false;

                    _repConfigCmbBox.Enabled = false;
                }

                // These refreshes run after either branch, so buttons and the reports tab always
                // reflect the validity just determined.
                UpdatePrintPreviewButtonsState();
                UpdateReportUIAvailability();
                UpdateReportsTab(); // this also updates buttons 
            }
            finally
            {
                // just to ensure that these are set again (useful if a project was opened in a VC project)
                SettingsManager.Instance.AddTrustedAssemblies(typeof(ReportingFacade).Assembly);
            }
        }

        /// <summary>
        /// Maps the radio index to a category string. Index 1 gives "Piping", and every other
        /// value, including 0 and -1, gives "PnId". UpdateDrawings compares against the literal
        /// "Piping", so the two places must stay in step.
        /// </summary>
        string SelectedCategory
        {
            get
            {
                switch (_dataSourceRadioGroup.SelectedIndex)
                {
                    case 1: return "Piping";
                    default: return "PnId";
                }
            }
        }

        /// <summary>
        /// Rebuilds the drawing tree between BeginUpdate and EndUpdate. The finally block makes
        /// sure EndUpdate also runs on the early return, which leaves the tree empty when no valid
        /// project is open.
        /// </summary>
        void UpdateDrawings()
        {
            _dwgsTreeView.BeginUpdate();
            try
            {
                _dwgsTreeView.Nodes.Clear();

                if (!IsCurrentProjectValid)
                {
                    return;
                }

                // update root lvl
                // is category "piping" or "pid" selected
                var category = SelectedCategory;
                // With one project its folders and drawings become top-level nodes, because
                // itemsRootNode stays null. With several, each project gets its own root node.
                var multipleProjects = CurrentProjectManagers.Count > 1;

                // iterate over projects (if more than one project then each
                // project is the root folder in the tree view)
                foreach (var currProjMan in CurrentProjectManagers)
                {
                    // Any category other than "Piping" loads the P&ID drawings and folders.
                    var currProjDrwgItem = category == "Piping"
                        ? currProjMan.GetPipingDrawingsAndFolders()
                        : currProjMan
                            .GetPidDrawingsAndFolders(); // update all dwgs and folders of this project

                    TreeListNode itemsRootNode = null;
                    // if more than 1 project is selected then project is root folder 
                    // (because project can also contain drawings in the project root folder)
                    if (multipleProjects)
                    {
                        // add a root node for the project, it holds the ('real' folders of a project)
                        itemsRootNode = _dwgsTreeView.AppendNode(null, null);
                        // Column 0 holds the display text. The Tag holds the ProjectManager, so
                        // FindDwgTreeNode, which matches only DrawingFileProjectItem tags, never
                        // returns a project node.
                        itemsRootNode[0] = currProjMan.Name;
                        itemsRootNode.Tag = currProjMan;
                        itemsRootNode.ImageIndex = itemsRootNode.SelectImageIndex = 2;
                    }

                    // add child nodes for project (itemsRootNode)
                    AddCategoryItems(itemsRootNode, currProjDrwgItem, currProjMan);
                }

                // sort tree by name
                foreach (TreeListNode node in _dwgsTreeView.Nodes)
                {
                    // Sort is called only for top-level nodes that have children, each with a
                    // fresh TreeNodeComparer.
                    if (node.HasChildren)
                    {
                        _dwgsTreeView.Sort(node, new TreeNodeComparer(), true);
                    }
                }

                // last of all collapse the projects after we updated them
                _dwgsTreeView.CollapseAll();
                // After collapsing everything, each project root is expanded again when there are
                // several projects, so the project folders stay visible while their contents start
                // collapsed.
                if (multipleProjects)
                {
                    // expand at root level
                    foreach (TreeListNode item in _dwgsTreeView.Nodes)
                    {
                        item.Expand(false);
                    }
                }
            }
            finally
            {
                _dwgsTreeView.EndUpdate();
            }
        }

        /// <summary>
        /// Applies each ProjectManager's SelectedDrawings as check marks. _updatingSelectedDwgs
        /// stays raised for the whole run, and the finally block resets it, including on the early
        /// return. Everything is unchecked first, so an invalid project leaves the tree fully
        /// unchecked. Selected drawings that have no node in the current category's tree are
        /// skipped.
        /// </summary>
        void UpdateSelectedDrawings()
        {
            try
            {
                _updatingSelectedDwgs = true;

                // uncheck all items first
                CheckDwgTreeNodes(null, false);

                if (!IsCurrentProjectValid)
                {
                    return;
                }

                // now check all items which are in ProjectManager.SelectedDrawings
                foreach (var projectManager in CurrentProjectManagers)
                {
                    if (projectManager.SelectedDrawings != null)
                    {
                        foreach (var dwg in projectManager.SelectedDrawings)
                        {
                            // Each lookup searches from the tree roots, so the work grows with the
                            // node count times the number of selected drawings.
                            var node = FindDwgTreeNode(null, dwg);
                            if (node != null)
                            {
                                node.Checked = true;
                                // Parents are updated after every single check, so folder states
                                // match their children once the loop ends.
                                UpdateParentNodesCheckState(node);
                            }
                        }
                    }
                }
            }
            finally
            {
                _updatingSelectedDwgs = false;
            }
        }

        /// <summary>
        /// Depth-first search in pre-order, starting at the tree roots when parentNode is null. A
        /// node's Tag is compared before its children are searched. The first match wins, and null
        /// means no node holds that drawing.
        /// </summary>
        TreeListNode FindDwgTreeNode(TreeListNode parentNode, DrawingFileProjectItem dwg)
        {
            foreach (TreeListNode item in (parentNode == null) ? _dwgsTreeView.Nodes : parentNode.Nodes)
            {
                DrawingFileProjectItem itemInfo = item.Tag as DrawingFileProjectItem;
                if (itemInfo != null && itemInfo.Equals(dwg))
                {
                    return item;
                }
                else
                {
                    TreeListNode node = FindDwgTreeNode(item, dwg);
                    if (node != null)
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the check state of every descendant of parentNode, or of the whole tree when it is
        /// null, by recursion. parentNode itself is left unchanged.
        /// </summary>
        void CheckDwgTreeNodes(TreeListNode parentNode, bool check)
        {
            foreach (TreeListNode item in (parentNode == null) ? _dwgsTreeView.Nodes : parentNode.Nodes)
            {
                item.Checked = check;
                CheckDwgTreeNodes(item, check);
            }
        }

        /// <summary>
        /// Walks all descendants breadth-first with a queue, copies the node's check state to each,
        /// and collects the drawings found. The node itself is never added. For a checked folder
        /// whose children are subfolder S (holding drawing A) and then drawing B, S is visited,
        /// then B, then A, so the result is [B, A]. A leaf gives an empty list.
        /// </summary>
        List<DrawingFileProjectItem> UpdateChildNodesAndGetDrawings(TreeListNode node)
        {
            List<DrawingFileProjectItem> items = new List<DrawingFileProjectItem>();

            bool newState = node.Checked;
            // walk the child tree of the parent and update the check state of each treenode and also return all child drawings
            Queue<TreeListNode> queue = new Queue<TreeListNode>();
            foreach (TreeListNode item in node.Nodes)
            {
                queue.Enqueue(item);
            }

            while (queue.Count > 0)
            {
                TreeListNode currentNode = queue.Dequeue();

                currentNode.Checked = newState;
                DrawingFileProjectItem itemInfo = currentNode.Tag as DrawingFileProjectItem;
                if (itemInfo != null)
                {
                    items.Add(itemInfo);
                }

                foreach (TreeListNode item in currentNode.Nodes)
                {
                    queue.Enqueue(item);
                }
            }

            return items;
        }

        /// <summary>
        /// At present the initial state only involves the print preview buttons.
        /// </summary>
        void SetGuiInitialState()
        {
            UpdatePrintPreviewButtonsState();
        }

        /// <summary>
        /// Acts only on indices listed in disabledIndexList and returns straight away for all
        /// others. The text colour is set to the skin's disabled colour and a line is drawn along
        /// the item's bottom edge. A leftMargin above -1 insets both ends, so bounds 0..200 with
        /// margin 4 give a line from x=4 to x=196 at Bottom-1.
        /// </summary>
        void DrawComboBoxWithDisabledItems(ListBoxDrawItemEventArgs e, List<int> disabledIndexList, int leftMargin = -1)
        {
            if (!disabledIndexList.Contains(e.Index))
            {
                return;
            }

            Skin skin = CommonSkins.GetSkin(LookAndFeel);
            e.Appearance.ForeColor = skin.Colors[CommonColors.DisabledText];
            int leftPen = e.Bounds.Left + (leftMargin > -1 ? leftMargin : 0);
            int rightPen = e.Bounds.Right - (leftMargin > -1 ? leftMargin : 0);
            e.Graphics.DrawLine(new Pen(e.Appearance.ForeColor), new Point(leftPen, e.Bounds.Bottom - 1),
                new Point(rightPen, e.Bounds.Bottom - 1));
        }

        /// <summary>
        /// Returns true when normal printing should go on, and false on cancel, after a comparison
        /// has already printed, or after an error. When revisions are disabled or the report config
        /// forbids setting them, it returns true at once without querying. reusableQueryTable is
        /// filled only on OK without comparison, and otherwise stays null.
        /// </summary>
        bool PrePrint(out DataTable reusableQueryTable)
        {
            reusableQueryTable = null;

            List<string> queryWarnings = null;
            // Reset on every call, so a mapping from an earlier run does not remain when the
            // dialog is skipped or cancelled.
            Manager.Instance.SelectedFolderNamesByDrawingGuid = null;

            // display prepare print form for reports where the revision column was add
            bool revisionDefinitionEnabled = false;
            if (Manager.Instance.IsCurrentProjectValid)
            {
                // requires project context
                revisionDefinitionEnabled = SettingsManager.Instance.PRSharedSettings
                    .RevisionDefinitionEnabled;
            }

            // Without a current report configuration, setting revisions counts as allowed.
            bool isUserAllowedToSetRev = Manager.Instance.CurrentReportConfiguration?.CreateVersionRevision ?? true;

            if (!revisionDefinitionEnabled || !isUserAllowedToSetRev)
            {
                // no need for prepare print form
                return true;
            }
           
            string projectFolder = null;
            try
            {
                QueryDefinition qd = Manager.Instance.CurrentReportConfiguration.Query;
                DataTable queryTable = null;

                // query() might show a warning list view ..
                // run query now but do not show it if user cancels

                bool queryClassCountIsAvailable =
                    qd.QueryType == QueryType.PIDClasses ||
                    qd.QueryType == QueryType.Plant3DClasses;

                ProgressDialog progressDialog = null;
                try
                {
                    Action<int, int, string> countCallback = null;
                    // A progress dialog appears only for class queries. Its maximum is projects
                    // times query items, at least 1: 2 projects with 3 items give 6 steps, and 0
                    // items still give 1.
                    if (queryClassCountIsAvailable)
                    {
                        // count all classes to be queried for the progress bar
                        int totalClasses = Math.Max(1, CurrentProjectManagers.Count * qd.Items.Count);

                        progressDialog = new ProgressDialog(
                            PlantToolsResources.PrePrintForm_CreateProgress_Header, null,
                            PlantToolsResources.ProgressBar_Comment, null, totalClasses, true);
                        progressDialog.Show(this, false);
                        progressDialog.Location = new Point(
                            Left + (Width - progressDialog.Width) / 2,
                            Top + (Height - progressDialog.Height) / 2);

                        var pd = progressDialog;
                        int done = 0;
                        // The callback ignores its own index and total and counts calls in the
                        // captured done. On the first call with 6 classes the text reads step 1 of
                        // 6 while the bar is set to 0, and done becomes 1 afterwards.
                        countCallback =
                            (currentIndex, total, className) =>
                            {
                                string progressComment = string.Format(
                                    PlantToolsResources.PrePrintForm_QueryProgress,
                                    done + 1, totalClasses, className);
                                pd.UpdateProgress(done, progressComment);
                                done++;
                            };
                    }

                    queryTable = Manager.Instance.GetQueryData(qd, ref queryWarnings, countCallback);
                }
                finally
                {
                    // Runs even when the query throws. progressDialog is null when no dialog was
                    // shown.
                    progressDialog?.Close();
                }

                var rdbName     = Manager.Instance.CurrentReportConfiguration.Name;
                var rdbFolder   = Manager.Instance.GetRevisionsDatabaseFolderForAutocad();
                var settFolder  = Manager.Instance.GetRevisionsSettingsFolderForAutocad();
                // projectFolder comes from the first project and is passed to PrintComparison on
                // the compare path.
                projectFolder   = CurrentProjectManagers[0].ProjectFolder;
                var report      = ReportingFacade.GetReportFromConfiguration(Manager.Instance.CurrentReportConfiguration);
                
                PrePrintForm prePrintForm = new PrePrintForm(rdbFolder, settFolder, rdbName, report, 
                    queryTable,  qd);
                prePrintForm.LookAndFeel.Assign(LookAndFeel);
                prePrintForm.StartPosition = FormStartPosition.CenterParent;
                prePrintForm.Owner = this;
                prePrintForm.TreeNodes = _dwgsTreeView.Nodes; // because nodes are added to the list and do not exist in _dwgsTreeView
                prePrintForm.OutputType = Manager.Instance.CurrentReportConfiguration.OutputType;
                prePrintForm.UseProjectData = Manager.Instance.UseProjectData;
                var dialogResult = prePrintForm.ShowDialog();

                // The chosen revisions are written back to the configuration before the dialog
                // result is checked, so they are kept even after Cancel. A null revision clears
                // the matching field.
                var resultRev1 = prePrintForm.Model.Revision1;
                var resultRev2 = prePrintForm.Model.Revision2;

                Manager.Instance.CurrentReportConfiguration.Revision1 =
                    resultRev1 == null ? null : new Revision(resultRev1);
                Manager.Instance.CurrentReportConfiguration.Revision2 =
                    resultRev2 == null ? null : new Revision(resultRev2);

                if (dialogResult == DialogResult.OK )
                {
                    // The comparison prints inside PrintComparison, and the false return stops the
                    // caller's own print.
                    if (prePrintForm.Model.Compare)
                    {
                        PrintComparison(prePrintForm.Model, projectFolder, true);
                        // end process because the print was triggered inside prepare print form
                        return false;
                    }
                    else
                    {
                        // The query result is handed back for reuse unless the output is one
                        // report per drawing and the table lacks a drawing GUID column.
                        if (Manager.Instance.CurrentReportConfiguration.OutputType != OutputType.OneReportPerDrawing ||
                            ReportDataGenerator.HasDrawingGuidColumn(queryTable))
                        {
                            reusableQueryTable = queryTable;
                        }

                        Manager.Instance.SelectedFolderNamesByDrawingGuid = prePrintForm.FolderNamesByDrawingGuid;
                        return true;
                    }
                }
                else
                {
                    // cancel print report
                    return false;
                }
            }
            catch (QueryColumnNameTooLongException ex)
            {
                // Column names that are too long get their own dialog. Other errors show the
                // message with the query warnings as bullet lines: message "X" with warnings a and
                // b becomes "X", an empty line, "* a", "* b".
                QueryColumnNameTooLongDialog.Show(ex);

                Log.Error(ex.Message, ex);
                return false;
            }
            catch (Exception ex)
            {
                string errText = ex.Message;
                var additionalSpace = Environment.NewLine + @"* ";
                if (queryWarnings != null && queryWarnings.Count > 0)
                {

                    errText +=
                        // ReSharper disable once LocalizableElement
                        Environment.NewLine +
                        (additionalSpace + string.Join(additionalSpace, queryWarnings.ToArray()));
                }
                GenericDialog.ShowError(676, PlantToolsResources.ErrorText, errText, ex);

                Log.Error(ex.Message, ex);
                return false;
            }
        }

        /// <summary>
        /// Checks the report DB in, removes leftover cloud CLI temp profiles and stores the window
        /// settings in the registry, then saves the recent projects. The list keeps combo entries
        /// whose files still exist, in combo order, up to MaxRecentlyUsedItems. With a cap of 10
        /// and 12 entries, one of them missing, the first 10 existing paths are kept.
        /// </summary>
        void HandleClose()
        {
            // check in report db, if handling a db query report
            CheckInReportsDbIfNeeded();

            // clean up orphaned temporary profiles of the cloud cli
            CloudCliConsole.CleanOrphanedTempProfiles();

            RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPR_Name, MainFormRegAlias, this,
                @"Software\FenroNor\PlantTools\");

            StringCollection projectsCol = new StringCollection();
            int itemsCount = 0;
            foreach (ComboBoxProjectItem item in _prjComboBoxEdit.Properties.Items)
            {
                if (File.Exists(item.Value) && itemsCount < MaxRecentlyUsedItems)
                {
                    projectsCol.Add(item.Value);
                    ++itemsCount;
                }
            }
            Manager.Instance.SaveMRUProjects(projectsCol);
        }

        #endregion

        #region Eventhandler

        void OnSettingsToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            ShowSettings();
        }

        /// <summary>
        /// Both conditions are captured before the try, so the finally block closes the cloud CLI
        /// only when this handler started it. A CLI that was already running for this process is
        /// left running. clu cannot be null there, because isCollaborationPrj requires it.
        /// </summary>
        private void OnPlantProjectSetupToolMenuItem_Click(
            object sender, ItemClickEventArgs e)
        {
            var clu                 = SettingsManager.Instance.CollaborationUtils;
            var isCollaborationPrj  = clu != null && clu.IsCollaborationProject();
            var isCloudCliReady     = CloudCliConsole.IsReady(System.Diagnostics.Process.GetCurrentProcess().Id);
            
            try
            {
                if (isCollaborationPrj && !isCloudCliReady)
                {
                    clu.Start(Manager.Instance.CurrentAutoCADVersion); // init cloud cli only when needed
                }
                
                // The using block disposes the setup dialog after it closes and the status bar has
                // been refreshed.
                using (var psDialog = new PlantProjectSetup.PlantProjectSetup.PlantProjectSetup(ModuleKey.PlantReporterEXE, PlantToolsResources.ApplicationIconPR))
                {
                    psDialog.ShowDialog();
                    
                    UpdateStatusBar(); // because this may run without a project context
                }
            }
            finally
            {
                if (isCollaborationPrj && !isCloudCliReady)
                {
                    clu.Close(); // do not leave an inactive cli console behind
                }
            }
        }

        void OnExitToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            Close();
        }

        void OnHelpToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            Manager.Instance.ShowHelp();
        }

        /// <summary>
        /// Without a license manager it returns after clearing the flags, leaving the menus
        /// untouched. Otherwise it activates when allowed. A valid license enables the features and
        /// runs Initialize only if it has not run yet. The menus are refreshed whether or not the
        /// license is valid.
        /// </summary>
        void OnActivateToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            // remove all dont show this dialog again flags from settings
            LicenseManager.ClearDoNotShowSoonAgainDialog();

            // silent checks will fail, since no gui exists
            if (Manager.Instance.LicenseManager == null)
            {
                return;
            }

            if (Manager.Instance.LicenseManager.IsActivationAllowed)
            {
                Manager.Instance.LicenseManager.Activate();
            }

            if (Manager.Instance.LicenseManager.IsLicenseValid)
            {
                EnableAllFunctionality();

                if (!_initialized)
                {
                    Initialize();
                }
            }
            UpdateMenus();
        }

        /// <summary>
        /// The wait cursor is restored in the finally block. Only SwpException is caught and shown;
        /// other exceptions are not. After a successful import with a license that is still
        /// invalid, nothing is disabled and only the menus are refreshed.
        /// </summary>
        void OnImportLicenseToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            // remove all dont show this dialog again flags from settings
            LicenseManager.ClearDoNotShowSoonAgainDialog();

            // silent checks will fail, since no gui exists
            if (Manager.Instance.LicenseManager == null)
                return;

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = LicenseManager.FileDialogLicenseFilter;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    Manager.Instance.LicenseManager.ImportLicense(openFileDialog.FileName);
                    if (Manager.Instance.LicenseManager.IsLicenseValid)
                    {
                        EnableAllFunctionality();

                        if (!_initialized)
                        {
                            Initialize();
                        }
                    }
                    UpdateMenus();
                }
                catch (SwpException ex)
                {
                    Log.Error("[OnImportLicenseToolStripMenuItem_Click] - exception caught", ex);
                    GenericDialog.ShowError(677, ex, PlantToolsResources.ErrorText);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// After a successful export the menus are refreshed and all features are disabled,
        /// whatever the license state. An SwpException skips both steps.
        /// </summary>
        void OnExportLicenseToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            // remove all dont show this dialog again flags from settings
            LicenseManager.ClearDoNotShowSoonAgainDialog();

            // silent checks will fail, since no gui exists
            if (Manager.Instance.LicenseManager == null)
                return;

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = LicenseManager.FileDialogLicenseFilter;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Manager.Instance.LicenseManager.ExportLicense(saveFileDialog.FileName);
                    UpdateMenus();
                    DisableAllFunctionality();
                }
                catch (SwpException ex)
                {
                    Log.Error("[OnExportToolStripMenuItem_Click] - exception caught", ex);
                    GenericDialog.ShowError(678, ex, PlantToolsResources.ErrorText);
                }
            }
        }

        /// <summary>
        /// Any borrow error is shown and logged. The license state is still checked afterwards: a
        /// valid license runs Initialize once and enables features, and otherwise features are
        /// disabled.
        /// </summary>
        void OnBorrowLicenseToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            // remove all dont show this dialog again flags from settings
            LicenseManager.ClearDoNotShowSoonAgainDialog();

            // silent checks will fail, since no gui exists
            if (Manager.Instance.LicenseManager == null)
                return;

            try
            {
                if (Manager.Instance.LicenseManager.IsBorrowLicenseAllowed)
                {
                    Manager.Instance.LicenseManager.BorrowLicense();
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(679, ex, PlantToolsResources.ErrorText);
                Log.Error(ex.Message, ex);
            }

            if (Manager.Instance.LicenseManager.IsLicenseValid)
            {
                if (!_initialized)
                {
                    Initialize();
                }
                EnableAllFunctionality();
            }
            else
            {
                DisableAllFunctionality();
            }
            UpdateMenus();
        }

        /// <summary>
        /// Same sequence as borrowing. After the return attempt, with or without an error, features
        /// are enabled or disabled by the license state and the menus are refreshed.
        /// </summary>
        void OnReturnBorrowedLicenseToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            // remove all dont show this dialog again flags from settings
            LicenseManager.ClearDoNotShowSoonAgainDialog();

            // silent checks will fail, since no gui exists
            if (Manager.Instance.LicenseManager == null)
                return;

            try
            {
                if (Manager.Instance.LicenseManager.IsReturnBorrowLicenseAllowed)
                {
                    Manager.Instance.LicenseManager.ReturnBorrowedLicense();
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(680, ex, PlantToolsResources.ErrorText);
                Log.Error(ex.Message, ex);
            }

            if (Manager.Instance.LicenseManager.IsLicenseValid)
            {
                if (!_initialized)
                {
                    Initialize();
                }
                EnableAllFunctionality();
            }
            else
            {
                DisableAllFunctionality();
            }
            UpdateMenus();
        }

        /// <summary>
        /// The version comes from the executing assembly. The license fields stay empty strings
        /// when no license manager exists.
        /// </summary>
        private void OnInfoToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string productTitle = PlantToolsResources.ApplicationPR_About;
            string productName = PlantToolsResources.ApplicationPR_Name;
            string productDescription = PlantToolsResources.ApplicationPR_Description;
            string productVersion = executingAssembly.GetName().Version.ToString();

            string licenseInfo = string.Empty;
            string expirationInfo = string.Empty;
            string rentalPeriod = string.Empty;
            string borrowPeriod = string.Empty;
            string supportedVersions = string.Empty;

            // silent checks will fail, since no gui exists
            if (Manager.Instance.LicenseManager != null)
            {
                licenseInfo = Manager.Instance.LicenseManager.LicenseInfo;
                expirationInfo = Manager.Instance.LicenseManager.ExpirationDateInfo;
                rentalPeriod = Manager.Instance.LicenseManager.RentalPeriod;
                borrowPeriod = Manager.Instance.LicenseManager.BorrowPeriod;
                supportedVersions = Manager.Instance.LicenseManager.SupportedVersionsInfo;
            }

            using (AboutBox dialog = new AboutBox(
                productTitle,
                productName,
                productVersion,
                licenseInfo,
                productDescription,
                expirationInfo,
                rentalPeriod,
                borrowPeriod,
                supportedVersions))
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Refreshed each time the menu opens, so item states match the current license.
        /// </summary>
        void OnFileMenu_DropDownOpening(object sender, EventArgs e)
        {
            UpdateMenus();
        }

        void OnHelpMenu_DropDownOpening(object sender, EventArgs e)
        {
            UpdateMenus();
        }

        /// <summary>
        /// A new report files location means the list of available report configs is loaded again.
        /// </summary>
        void OnManager_ReportFilesLocationChanged(object sender, EventArgs e)
        {
            UpdateAvailableReportConfigs();
        }

        /// <summary>
        /// After relocalizing, the tree is rebuilt only for a valid project. UpdateDrawings clears
        /// all nodes, so UpdateSelectedDrawings must run after it to restore the check marks.
        /// </summary>
        void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            LocalizeForm();
            UpdateStatusBar();

            if (IsCurrentProjectValid)
            {
                UpdateDrawings();
                UpdateSelectedDrawings();
            }
        }

        /// <summary>
        /// The report DB is checked in before SettingsManager is told the project is closing.
        /// </summary>
        void OnManager_CurrentProjectClosing(object sender, EventArgs e)
        {
            // check in report db, because this is handling a db query report
            CheckInReportsDbIfNeeded();

            SettingsManager.Instance.CurrentProjectClosing();
        }

        /// <summary>
        /// RaiseProjectClose runs first, then the whole UI is rebuilt for the new project.
        /// </summary>
        void OnManager_CurrentProjectChanged(object sender, EventArgs e)
        {
            Manager.Instance.RaiseProjectClose();

            UpdateCurrentProject();
        }

        /// <summary>
        /// Reloads the fields that depend on the report configuration that is now current.
        /// </summary>
        void OnManager_CurrentReportConfigChanged(object sender, EventArgs e)
        {
            UpdateCurrentReportConfigFields();
        }

        #endregion
    }
}
