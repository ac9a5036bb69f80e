/*
 * Drives the main window of a reporting tool. It fills the project drop-down from the recently
 * used project list, the report configuration drop-down from the manager's available configs, and
 * the drawings tree from each project's items. It keeps buttons, menus and the status bar in step
 * with the current project, report configuration, licence state and module version. Most state
 * lives in the Manager and SettingsManager singletons, so the Update methods must run again after
 * the manager's current project or configuration changes. Comparison printing gathers data, builds
 * colour and formatting options, passes them to a ReportingFacade and then shows the resulting
 * file paths.
 */
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;

namespace FenroNor.PlantReporter {
    public partial class MainForm : XtraFormWithHelpButton {
        #region

        /// <summary>
        /// HandleClose runs and the temporary command-line args file is written before the
        /// manager's restart call; restartWithNoArgs is passed through unchanged.
        /// </summary>
        internal void RestartApplication(bool restartWithNoArgs) {
            HandleClose();
            CreateTempCommandLineArgsFile();
            Manager.Instance.RestartApplication(restartWithNoArgs);
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// The image index is worked out once per project path and cached in the static
        /// _projectMruTypes dictionary, so the sidecar file is read at most once per path; it
        /// starts as _prjDefaultIdx.
        /// </summary>
        private static ComboBoxProjectItem CreateComboBoxProjectItem(string prjPath) {
            string prjName = GetProjectNameFromPath(prjPath);
            int imageIndex = _prjDefaultIdx;
            if (_projectMruTypes.ContainsKey(prjPath)) {
                imageIndex = _projectMruTypes[prjPath];
            } else {
                // The DocumentServer.slnk file is looked for beside the project file; a null
                // directory falls back to an empty string, which makes Path.Combine yield the bare
                // relative name.
                string slnk = Path.Combine(Path.GetDirectoryName(prjPath) ?? string.Empty, "DocumentServer.slnk");
                if (File.Exists(slnk)) {
                    IEnumerable<string> contentLines = File.ReadLines(slnk);
                    // Lines are read lazily and the first line holding either marker decides the
                    // image, e.g. a cloud marker on line three wins even if a vault marker
                    // follows. Matching ignores case under the current culture, and the trailing
                    // space in each marker keeps longer element names from matching.
                    foreach (string line in contentLines) {
                        if (line.Contains("<CloudDocumentService ", StringComparison.CurrentCultureIgnoreCase)) {
                            imageIndex = _prjBim360Idx;
                            break;
                        }

                        if (line.Contains("<VaultDocumentServer ", StringComparison.CurrentCultureIgnoreCase)) {
                            imageIndex = _prjVaultIdx;
                            break;
                        }
                    }
                }

                // The default index is cached too when no sidecar or marker is found, so a sidecar
                // file added later is not seen for that path.
                _projectMruTypes[prjPath] = imageIndex;
            }

            return new ComboBoxProjectItem(prjPath, prjName, prjPath, imageIndex);
        }

        /// <summary>
        /// Uses the name of the folder holding the project file as the project name, e.g. a path
        /// ending in Pump\Project.xml gives "Pump". Returns null for an empty path, a file that no
        /// longer exists, or a path with no directory part.
        /// </summary>
        private static string GetProjectNameFromPath(string projectFilePath) {
            if (string.IsNullOrEmpty(projectFilePath)) {
                return null;
            }

            if (!File.Exists(projectFilePath)) {
                return null;
            }

            string directoryName = Path.GetDirectoryName(projectFilePath);

            if (string.IsNullOrEmpty(directoryName)) {
                return null;
            }

            return new DirectoryInfo(directoryName).Name;
        }

        #endregion

        #region Reports Tab

        /// <summary>
        /// Decides whether the config combo and the import and new buttons can be used. With a
        /// valid project it creates the collaboration utils once, from the first project manager's
        /// folder, and reads the report file location type; otherwise the type stays General, which
        /// enables all three.
        /// </summary>
        private void UpdateReportUIAvailability() {
            var dataLocation = PlantProjectConfig.Configs.PRSettings.Enums.LocationType.General;
            if (Manager.Instance.IsCurrentProjectValid) {
                //init collaboration utils for the current project
                if (SettingsManager.Instance.CollaborationUtils == null) {
                    // Only the first entry of CurrentProjectManagers is used to find the
                    // collaboration folder.
                    string projectFilePath = Manager.Instance.CurrentProjectManagers[0].FilePath;
                    bool isCollaborationProject = Utils.IsCollaborationProject(Path.GetDirectoryName(projectFilePath));
                    SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(Path.GetDirectoryName(projectFilePath), isCollaborationProject);
                }
                //get report files location type
                dataLocation = SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType;
            }

            //check project folder mode
            if (dataLocation == PlantProjectConfig.Configs.PRSettings.Enums.LocationType.Project) {
                //check if PlantProject folder creation allowed
                string projectDir = AcPlant.Project.PlantProject_.ProjectFolderPath;
                // In Project location mode the three controls are enabled only when the project
                // folder path is set and the folder exists on disk.
                _repConfigCmbBox.Enabled = !string.IsNullOrEmpty(projectDir) && Directory.Exists(projectDir);
                _importConfigBtn.Enabled = _repConfigCmbBox.Enabled;
                _newConfigBtn.Enabled = _repConfigCmbBox.Enabled;
            } else {
                _repConfigCmbBox.Enabled = true;
                _importConfigBtn.Enabled = true;
                _newConfigBtn.Enabled = true;
            }

            // Runs last so that, with no project managers loaded, edit and new stay disabled
            // whatever the location mode.
            if (Manager.Instance.CurrentProjectManagers.Count == 0) {
                _editConfigBtn.Enabled = false;
                _newConfigBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Adds one node per top-level child of the drawings container; a null container adds
        /// nothing.
        /// </summary>
        private void AddCategoryItems(TreeListNode parentNode, FenroNor.ElriTor.DrawingsAndFoldersProjectItem dwgs, ProjectManager projectManager) {
            if (dwgs == null) {
                return;
            }

            foreach (FenroNor.ElriTor.ProjectItem item in dwgs.ChildItems) {
                AppendItemNode(parentNode, item, projectManager);
            }
        }

        /// <summary>
        /// Drawings become leaf nodes with image 0 and the manager's display name; folders get
        /// image 1 and recurse, so the tree mirrors folder nesting. Items of any other type are
        /// skipped. Tag holds the project item so handlers can get it back from the node.
        /// </summary>
        private void AppendItemNode(TreeListNode parentNode, FenroNor.ElriTor.ProjectItem item, ProjectManager projectManager) {
            //drawing item
            var dwg = item as FenroNor.ElriTor.DrawingFileProjectItem;
            if (dwg != null) {
                string title = projectManager.GetDrawingDisplayName(dwg);
                TreeListNode node = _dwgsTreeView.AppendNode(null, parentNode);
                node.SetValue(_dwgsTreeView.Columns[0], title);
                node.Tag = dwg;
                node.SelectImageIndex = node.ImageIndex = 0;
                return;
            }

            //folder proj. item
            var folder = item as FenroNor.ElriTor.FolderProjectItem;
            if (folder != null) {
                TreeListNode subNode = _dwgsTreeView.AppendNode(null, parentNode);
                subNode.SetValue(_dwgsTreeView.Columns[0], folder.Name);
                subNode.Tag = folder;
                subNode.SelectImageIndex = subNode.ImageIndex = 1;
                foreach (FenroNor.ElriTor.ProjectItem subItem in folder.ChildItems) {
                    AppendItemNode(subNode, subItem, projectManager);
                }
            }
        }

        /// <summary>
        /// Climbs to the level-1 ancestor, the level whose Tag GetProjectManager reads as a
        /// ProjectManager; e.g. a drawing at level 3 walks up twice. Null and root-level nodes give
        /// null.
        /// </summary>
        private static TreeListNode GetNodeWithProjectManager(TreeListNode node) {
            if (node == null || node.Level == 0) {
                return null;
            }

            while (node.Level > 1) {
                node = node.ParentNode;
            }

            return node;
        }

        private static ProjectManager GetProjectManager(TreeListNode node) {
            node = GetNodeWithProjectManager(node);
            // Gives null when there is no such ancestor or its Tag is not a ProjectManager.
            return (node?.Tag as ProjectManager);
        }

        /// <summary>
        /// Recomputes each ancestor's check state from its direct children, from the nearest parent
        /// up to the root; the node's own state is not changed.
        /// </summary>
        private static void UpdateParentNodesCheckState(TreeListNode node) {
            if (node == null) {
                return;
            }

            TreeListNode curNode = node.ParentNode;
            while (curNode != null) {
                int checkCount = 0;
                int uncheckCount = 0;
                int indeterminateCount = 0;
                foreach (TreeListNode child in curNode.Nodes) {
                    CheckState curState = child.CheckState;
                    switch (curState) {
                        case CheckState.Unchecked:
                            uncheckCount++;
                            break;

                        case CheckState.Checked:
                            checkCount++;
                            break;

                        default:
                            indeterminateCount++;
                            break;
                    }
                }

                // Any indeterminate child, or a mix of checked and unchecked, makes the parent
                // indeterminate: children Checked, Checked, Unchecked give Indeterminate, all
                // Checked gives Checked, and anything else, including no children, gives
                // Unchecked. Going upward matters because each level reads the state just written
                // below it.
                if ((indeterminateCount > 0) || ((checkCount > 0) && (uncheckCount > 0))) {
                    curNode.CheckState = CheckState.Indeterminate;
                } else if (checkCount > 0) {
                    curNode.CheckState = CheckState.Checked;
                } else {
                    curNode.CheckState = CheckState.Unchecked;
                }
                curNode = curNode.ParentNode;
            }
        }

        /// <summary>
        /// Throws PRException with the no-data message when the generator returns null or an empty
        /// list, so nothing is printed and no results dialog is shown.
        /// </summary>
        private void PrintComparison(Revisions.PrePrintModel model, string projectFolder, bool refreshReportsTree = true) {
            ReportingFacade facade;
            string resPaths;
            ReportConfiguration currConfig = Manager.Instance.CurrentReportConfiguration;
            List<Revisions.ComparisonData> reportData = Revisions.ComparisonDataGenerator.GetReportData(currConfig, model, projectFolder);
            if ((reportData == null) || (reportData.Count == 0)) {
                throw new PlantProjectConfig.Exceptions.PRException(PlantToolsResources.Msg_NoData);
            }

            bool useColorHighlighting = model.Settings.UseColors;
            PlantProjectConfig.Configs.RevisionSettings.RevisionsSettings settings = Manager.Instance.PRSharedSettings.RevisionSettings;

            // These assignments change the shared revision settings instance held by Manager, not
            // a copy local to this print.
            settings.IsBim360Project = IsBim360Project;
            settings.IsVaultProject = IsVaultProject;
            settings.IsNoCollaborationProject = IsNoCollaborationProject;

            // With colours off every status colour is Transparent; otherwise each comes from a
            // stored ARGB integer through Color.FromArgb.
            Color deletedPlanRowColor = useColorHighlighting ? Color.FromArgb(settings.SettingsColors.Status011Color) : Color.Transparent;
            Color editedPlanRowColor = useColorHighlighting ? Color.FromArgb(settings.SettingsColors.Status012Color) : Color.Transparent;
            Color editedAsbuiltRowColor = useColorHighlighting ? Color.FromArgb(settings.SettingsColors.Status013Color) : Color.Transparent;
            Color notExistingPlanRowColor = useColorHighlighting ? Color.FromArgb(settings.SettingsColors.Status014Color) : Color.Transparent;
            Color incrementedRevisionRowColor = useColorHighlighting ? Color.FromArgb(settings.SettingsColors.Status015Color) : Color.Transparent;

            var formattingOptions = new Revisions.FormattingOptions(model.Settings.GetShowValueParameters(),
                model.Settings.CompareMode,
                deletedPlanRowColor,
                editedPlanRowColor,
                editedAsbuiltRowColor,
                notExistingPlanRowColor,
                incrementedRevisionRowColor,
                model.Settings.FieldsSelectionMode);

            var plantChangeKeys = Revisions.ComparisonDataGenerator.GetAutocadPrimaryKeyColumns();

            var reports = new Collection<ReportData> { default(ReportData) };
            // The facade is disposed as soon as PrintComparison returns; its result is a
            // semicolon-separated list of output paths that ShowExportedFilePaths splits.
            using (facade = new ReportingFacade(reports, currConfig)) {
                resPaths = facade.PrintComparison(reportData, plantChangeKeys, formattingOptions);
            }

            ShowExportedFilePaths(resPaths, refreshReportsTree);
        }


        private void ShowExportedFilePaths(string paths, bool refreshReportsTree = true) {
            if (string.IsNullOrEmpty(paths)) {
                return;
            }

            // E.g. "a.pdf;b.pdf" gives two entries; empty parts from a trailing semicolon are
            // passed to the dialog as they are.
            string[] pathParts = paths.Split(';');
            if (pathParts.Length == 0) {
                return;
            }
            var dlg = new ExportResultsForm {
                Owner = this,
                StartPosition = FormStartPosition.CenterParent
            };
            // The dialog takes this form's look-and-feel so both share one skin.
            dlg.LookAndFeel.Assign(LookAndFeel);
            dlg.SetFiles(pathParts);
            dlg.ShowDialog();

            // The tree is rebuilt only after the modal dialog closes, only when asked, with the
            // reports tab selected and a valid project; the current config is then reselected by
            // name so the selection survives the rebuild.
            if (refreshReportsTree && ReferenceEquals(_dataTabControl.SelectedTabPage, _reportsTab) &&
                Manager.Instance.IsCurrentProjectValid) {
                BuildReportsTree();
                ReportConfiguration currConfig = Manager.Instance.CurrentReportConfiguration;
                if (currConfig != null) {
                    SelectReportInTree(currConfig.Name);
                }
            }
        }

        #endregion

        #region Private Routines

        /// <summary>
        /// Sets _initialized first, then refreshes in dependency order: controls, menus and status
        /// bar, then the project list, then the config list, so that the current project and config
        /// fields can select within filled combos, and drawings last.
        /// </summary>
        private void Initialize() {
            _initialized = true;
            EnableAllFunctionality();
            UpdateMRUProjects();
            UpdateAvailableReportConfigs();
            UpdateCurrentProject();
            UpdateCurrentReportConfigFields();

            UpdateSelectedDrawings();
        }

        public void EnableAllFunctionality(bool enable) {
            if (enable) {
                EnableAllFunctionality();
            } else {
                DisableAllFunctionality();
            }
        }

        /// <summary>
        /// Menus and the status bar are still refreshed so licence items keep their own
        /// permission-based state.
        /// </summary>
        public void DisableAllFunctionality() {
            _settingsToolStripMenuItem.Enabled = false;
            _rootPanel.Enabled = false;
            _previewBtn.Enabled = false;
            _printBtn.Enabled = false;
            UpdateMenus();
            UpdateStatusBar();
        }

        /// <summary>
        /// Print and preview are enabled without checks here; UpdatePrintPreviewButtonsState later
        /// narrows them to a valid project and config.
        /// </summary>
        public void EnableAllFunctionality() {
            _settingsToolStripMenuItem.Enabled = true;
            _rootPanel.Enabled = true;
            _previewBtn.Enabled = true;
            _printBtn.Enabled = true;

            UpdateMenus();
            UpdateStatusBar();
        }

        /// <summary>
        /// Rebuilds the project combo as five fixed entries followed by MRU paths.
        /// _autocadProjectComboBoxNextItemIndex starts at 3 and grows by one per MRU item added.
        /// When prevItem is given, the new item with the same path is selected after the rebuild.
        /// </summary>
        private void UpdateMRUProjects(ComboBoxProjectItem prevItem = null) {
            _autocadProjectComboBoxNextItemIndex = 3;
            _prjComboBoxEdit.Properties.DropDownRows = 25;

            ComboBoxProjectItem result = null;

            // The image list is built once and looked up by key; DropDownRows gains two rows only
            // on the call that assigns SmallImages, after being set to 25 each call.
            if (_prjComboBoxEdit.Properties.SmallImages == null) {
                _prjComboBoxEdit.Properties.DropDownRows = 25;
                if (_prjComboBoxEdit_ImageList == null) {
                    _prjComboBoxEdit_ImageList = new ImageList();
                    _prjComboBoxEdit_ImageList.Images.Add("DEFAULT", PlantToolsResources.PPM_Tree_Project);
                    // From AC2027 on, the cloud icon is the light or dark variant by colour
                    // scheme, taken from the preferred skin inside the exe and from the host's
                    // colour scheme otherwise; older versions use the collaboration cloud icon.
                    _prjComboBoxEdit_ImageList.Images.Add("BIM360", Manager.Instance.CurrentAutoCADVersion >= AutoCADVersion.AC2027 ? (AllModuleSettings.IsInsideExe ? FenroNor.ElriTor.ColorSchemeExtension.GetColorSchemeFromSkinName(SkinStyleManager.Instance.PreferedSkin) : AcPlant.AcadColorSchemeUtils.GetAutocadColorScheme()) == FenroNor.ElriTor.ColorScheme.Light ? PlantToolsResources.Forma_16x16 : PlantToolsResources.Forma_16x16_Dark : PlantToolsResources.AutodeskCollaborationCloud_16x16);
                    _prjComboBoxEdit_ImageList.Images.Add("VAULT", PlantToolsResources.PrjVault);
                }

                // These indices must be set before the fixed items below and
                // CreateComboBoxProjectItem read them.
                _prjBim360Idx = _prjComboBoxEdit_ImageList.Images.IndexOfKey("BIM360");
                _prjComboBoxEdit.Properties.DropDownRows += 1;
                _prjVaultIdx = _prjComboBoxEdit_ImageList.Images.IndexOfKey("VAULT");
                _prjComboBoxEdit.Properties.DropDownRows += 1;
                _prjComboBoxEdit.Properties.SmallImages = _prjComboBoxEdit_ImageList;
            }

            ImageComboBoxItemCollection itemCollection = _prjComboBoxEdit.Properties.Items;
            try {
                itemCollection.BeginUpdate();
                itemCollection.Clear();
                itemCollection.Add(new ComboBoxProjectItem(PlantToolsResources.Projects, PlantToolsResources.Projects));
                itemCollection.Add(new ComboBoxProjectItem(PlantToolsResources.OpenMruProject, PlantToolsResources.OpenMruProject));
                itemCollection.Add(new ComboBoxProjectItem(PlantToolsResources.PPM_OpenCollaborationProject, PlantToolsResources.PPM_OpenCollaborationProject, image: _prjBim360Idx));
                itemCollection.Add(new ComboBoxProjectItem(PlantToolsResources.PPM_OpenVaultProject, PlantToolsResources.PPM_OpenVaultProject, image: _prjVaultIdx));
                itemCollection.Add(new ComboBoxProjectItem("-", "-"));

                var mruList = Manager.Instance.GetMRUProjects();

                // This return still runs the finally block, so EndUpdate is called with only the
                // fixed entries listed.
                if (mruList == null) {
                    return;
                }

                foreach (string prjPath in mruList) {
                    // Skips paths the collection already contains and paths whose file no longer
                    // exists.
                    if (_prjComboBoxEdit.Properties.Items.Contains(prjPath) || !File.Exists(prjPath)) {
                        continue;
                    }

                    ComboBoxProjectItem item = CreateComboBoxProjectItem(prjPath);
                    itemCollection.Add(item);
                    // compare the last edited item with the one we are creating now
                    if (prevItem != null && prjPath.Equals(prevItem.Value)) {
                        // we found the matching item
                        result = item;
                    }
                    _autocadProjectComboBoxNextItemIndex += 1;
                }
            } finally {
                // EndUpdate sits in finally so the collection never stays in update mode after an
                // exception, and the selection is applied only after it.
                itemCollection.EndUpdate();

                if (result != null) {
                    // select the item if found
                    _prjComboBoxEdit.SelectedItem = result;
                }
            }

        }

        /// <summary>
        /// Reloads config names sorted case-insensitively and keeps the previous selection by name.
        /// If that name is gone, IndexOf gives -1, the selection clears and the manager's current
        /// config is reset to null. Errors are shown in a dialog and logged, not rethrown.
        /// </summary>
        private void UpdateAvailableReportConfigs() {
            try {
                string prevCfg = null;

                if (_repConfigCmbBox.SelectedItem != null) {
                    // A selected item that is not a string becomes null and counts as no previous
                    // selection.
                    prevCfg = _repConfigCmbBox.SelectedItem as string;
                }

                _repConfigCmbBox.Properties.Items.Clear();

                var configs = Manager.Instance.GetAvailableReportConfigs();

                if (configs != null) {
                    //sorting is needed because PR can return not sorted configs
                    foreach (string config in configs.Cast<string>().OrderBy(s => s, StringComparer.CurrentCultureIgnoreCase)) {
                        _repConfigCmbBox.Properties.Items.Add(config);
                    }
                }

                if (string.IsNullOrEmpty(prevCfg)) {
                    return;
                }

                int configIdx = _repConfigCmbBox.Properties.Items.IndexOf(prevCfg);
                _repConfigCmbBox.SelectedIndex = configIdx;
                if (configIdx == -1) {
                    Manager.Instance.SetCurrentReportConfig(null);
                }
            } catch (Exception ex) {
                GenericDialog.ShowError(669, ex, PlantToolsResources.ErrorText);
                Log.Error(ex.Message, ex);
            }

        }

        /// <summary>
        /// Clears labels and disables edit and delete first, so every early return leaves a blank,
        /// consistent state.
        /// </summary>
        private void UpdateCurrentReportConfigFields() {
            try {
                _editConfigBtn.Enabled = false;
                _deleteConfigBtn.Enabled = false;
                _repConfigFilePathLbl.Text = string.Empty;
                _repConfigOutputTypeLbl.Text = string.Empty;
                _repConfigTargetLbl.Text = string.Empty;
                UpdatePrintPreviewButtonsState();

                if (!Manager.Instance.IsCurrentReportConfigValid) {
                    _repConfigCmbBox.SelectedIndex = -1;
                    return;
                }

                var currConfig = Manager.Instance.CurrentReportConfiguration;
                if (currConfig == null) {
                    _repConfigCmbBox.SelectedIndex = -1;
                    return;
                }

                // Reloading the list can itself reset the manager's current config to null when
                // the old selection vanished; currConfig was captured beforehand.
                UpdateAvailableReportConfigs();

                string actName = currConfig.Name;
                int comboBoxIndex = -1;
                // A name missing from the list leaves the index at -1, so edit and delete stay
                // disabled and the labels stay blank.
                if (_repConfigCmbBox.Properties.Items.Contains(actName)) {
                    int index = _repConfigCmbBox.Properties.Items.IndexOf(actName);
                    if ((index >= 0) && index < _repConfigCmbBox.Properties.Items.Count) {
                        comboBoxIndex = index;
                    }
                }
                _repConfigCmbBox.SelectedIndex = comboBoxIndex;
                if (comboBoxIndex == -1) {
                    return;
                }

                _deleteConfigBtn.Enabled = true;
                _editConfigBtn.Enabled = true;

                _repConfigFilePathLbl.Text = currConfig.CalcFileName;
                // The label text comes from the enum type's TypeDescriptor converter, so a
                // converter attached to the enum decides the wording; the default EnumConverter
                // gives the member name.
                var converter = TypeDescriptor.GetConverter(currConfig.OutputType);
                var outputTypeString = converter.ConvertToString(currConfig.OutputType);
                _repConfigOutputTypeLbl.Text = outputTypeString;
                // Printer targets show the target type's name; file targets fall through and show
                // a path.
                if (currConfig.TargetType == TargetType.Printer) {
                    var converter2 = TypeDescriptor.GetConverter(currConfig.TargetType);
                    var targetString = converter2.ConvertToString(currConfig.TargetType);
                    _repConfigTargetLbl.Text = targetString;
                    return;
                }

                //custom file
                if (string.IsNullOrWhiteSpace(currConfig.ExportFilePath)) {
                    _repConfigTargetLbl.Text = string.Empty;
                    return;
                }

                // Path variables are resolved for display only. The target extension is appended
                // when missing, compared ignoring case: with ".pdf", "Report" becomes "Report.pdf"
                // while "Report.PDF" stays unchanged.
                string path = currConfig.PathVariables.ResolveKnownVariablesForDisplay(currConfig.ExportFilePath);
                string ext = PlantProjectConfig.Configs.PlantReporterConfig.Enums.TargetTypeUtils.GetTargetExtension(currConfig.TargetType, ImageFormat.Bmp);

                if (!string.IsNullOrWhiteSpace(ext) && !path.EndsWith(ext, StringComparison.InvariantCultureIgnoreCase)) {
                    path += ext;
                }

                _repConfigTargetLbl.Text = path;
            } finally {
                // The finally block runs after every return and on exceptions, so new and edit
                // follow the project manager count last; with projects loaded, edit keeps the
                // state set above and both tooltips are cleared.
                if (Manager.Instance.CurrentProjectManagers.Count == 0) {
                    _newConfigBtn.Enabled = false;
                    _editConfigBtn.Enabled = false;
                } else {
                    _newConfigBtn.Enabled = true;
                    _newConfigBtn.ToolTip = string.Empty;
                    _editConfigBtn.ToolTip = string.Empty;
                }
            }
        }

        /// <summary>
        /// Print and preview need both a valid project and a valid report config.
        /// </summary>
        private void UpdatePrintPreviewButtonsState() {
            bool enabled = false;
            enabled = Manager.Instance.IsCurrentProjectValid && Manager.Instance.IsCurrentReportConfigValid;
            _printBtn.Enabled = enabled;
            _previewBtn.Enabled = enabled;
        }

        /// <summary>
        /// With no licence manager all five licence items are disabled; otherwise each follows its
        /// own permission, and project setup is always enabled.
        /// </summary>
        private void UpdateMenus() {
            if (Manager.Instance.LicenseManager == null) {
                _activateToolStripMenuItem.Enabled = false;
                _importLicenseToolStripMenuItem.Enabled = false;
                _exportLicenseToolStripMenuItem.Enabled = false;
                _borrowLicenseToolStripMenuItem.Enabled = false;
                _returnBorrowedLicenseToolStripMenuItem.Enabled = false;
            } else {
                _activateToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsActivationAllowed;
                _importLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsImportAllowed;
                _exportLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsExportAllowed;
                _borrowLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsBorrowLicenseAllowed;
                _returnBorrowedLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsReturnBorrowLicenseAllowed;
            }

            _plantProjectSetupToolMenuItem.Enabled = true;
        }

        /// <summary>
        /// With automatic update checks on, reads the "PR" module info and subscribes to change
        /// events. Removing each handler before adding it keeps one subscription across repeated
        /// calls. With checks off or no info, shows the assembly version in the resource string.
        /// </summary>
        private void UpdateStatusBar() {
            ModuleVersionInfo mvi = null;

            if (SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck) {
                mvi = ModuleVersion.GetModuleVersionInfo("PR");
                ModuleVersion.ModuleVersionInfoDictChanged -= OnModuleVersionInfo_StatusChanged;
                ModuleVersion.ModuleVersionInfoDictChanged += OnModuleVersionInfo_StatusChanged;
            }

            if (mvi != null) {
                _toolStripStatusLbl.Caption = mvi.StatusInfo;
                _toolStripStatusLbl.Refresh();
                mvi.StatusChanged -= OnModuleVersionInfo_StatusChanged;
                mvi.StatusChanged += OnModuleVersionInfo_StatusChanged;
            } else {
                _toolStripStatusLbl.Caption = string.Format(PlantToolsResources.ModuleVersion_Status_ActualUsed, Manager.Instance.AssemblyVersion);
            }
        }

        /// <summary>
        /// Re-runs UpdateStatusBar, whose remove-then-add keeps the subscriptions from piling up
        /// when events repeat.
        /// </summary>
        private void OnModuleVersionInfo_StatusChanged(object sender, EventArgs e) {
            UpdateStatusBar();
        }

        #endregion
    }
}
