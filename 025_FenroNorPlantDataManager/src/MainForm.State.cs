/*
 * Keeps the main window's user interface in step with the application state held by
 * Manager.Instance. Static accessors walk from the current project to its active part, database
 * and current data view, and the toolbar gating properties and keyboard routing rely on them.
 * CheckState turns the license result into enabled or disabled controls, runs Initialize once and
 * then refreshes the menus. Localize and SetVisualStyle assign the resource captions and images.
 * Helper methods build and check-sync the drawings tree, route Ctrl+F/H/C/X/V and F3, show the
 * autosave notice, and relaunch the application through Application.Restart or a fresh process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PDMSettings;
using FenroNor.PlantProjectSetup;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantDataManager.DrawingProperties;
using FenroNor.PlantDataManager.PropertiesPalette;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;
using DocumentFormat.OpenXml;
using log4net;
using FormStartPosition = System.Windows.Forms.FormStartPosition;

namespace FenroNor.PlantDataManager
{
    internal partial class MainForm : XtraFormWithHelpButton, IPalettesControler
    {
        private void DismissScanUiNow()
        {
            // The flag makes this run only once, so repeated calls from progress or completion
            // handlers don't touch the status bar again.
            if (_scanUiDismissed) return;
            _scanUiDismissed = true;
            try
            {
                Manager.Instance.TagConflictsPaletteManager.HideProgress();
                _scanProgressLbl.Caption = string.Empty;
                _scanProgressLbl.Visibility = BarItemVisibility.Never;
                _scanCancelBtn.Visibility = BarItemVisibility.Never;
                // The cancel button is hidden but left enabled, so nothing disabled carries over
                // when the scan controls are shown again.
                _scanCancelBtn.Enabled = true;
            }
            catch (Exception ex) { Log.Warn("DismissScanUiNow: " + ex.Message); }
        }

        private void BeginInvokeIfRequired(Action action)
        {
            // A null action does nothing, so callers don't need their own check.
            if (action == null) return;

            try
            {
                // From a worker thread the action is queued with BeginInvoke and this returns
                // without waiting. On the UI thread it runs at once. An exception the action
                // throws later on the queued path is not caught here, only one from BeginInvoke
                // itself or from the direct call.
                if (InvokeRequired)
                    BeginInvoke(action);
                else
                    action();
            }
            catch (Exception ex)
            {
                Log.Warn("BeginInvokeIfRequired: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the display name of the target framework the assembly was built for.
        /// </summary>
        /// <returns></returns>
        private string GetCurrentPlatform()
        {
            var assembly = System.Reflection.Assembly.GetAssembly(GetType());

            string currentPlatform = "Unknown";
            // Reads the TargetFrameworkAttribute baked into this form's assembly. Inherited
            // attributes are included.
            var attributes = assembly.GetCustomAttributes(typeof(System.Runtime.Versioning.TargetFrameworkAttribute), true);
            if (attributes.Length > 0)
            {
                var targetFramework = attributes.First() as System.Runtime.Versioning.TargetFrameworkAttribute;
                // If the attribute is missing, the "Unknown" default set above is returned.
                currentPlatform = targetFramework.FrameworkDisplayName;
            }

            return currentPlatform;
        }

        /// <summary>
        /// Sets the dialog title text based on the current setting of selected AutoCAD version and the target framework of the app
        /// </summary>
        public void SetDialogTitle()
        {
            var autoCADVersionIndicator = PlantToolsCommon.AutoCADVersionHelper.GetAutoCADVersionDisplayName(Manager.Instance.Settings.AutoCADVersion);

            // This value is replaced by the next assignment, which adds the platform name after
            // the AutoCAD version inside the parentheses.
            Text = PlantToolsResources.ApplicationPDM_Name + " (" + autoCADVersionIndicator + ")";

            var platformName = GetCurrentPlatform();
            Text = $"{PlantToolsResources.ApplicationPDM_Name} ({autoCADVersionIndicator}, {platformName})";
        }

        private void Localize()
        {
            // The title comes first because it is also built from resources and settings.
            SetDialogTitle();
            _projectLbl.Text = PlantToolsResources.MainForm_ProjectLabel;
            _viewsLbl.Text = PlantToolsResources.MainForm_ViewsLabel;
            _drawingsLbl.Text = PlantToolsResources.MainForm_DrawingsLabel;
            _projectNameAttributeLbl.Text = PlantToolsResources.MainForm_ProjectNameLabel;
            _projectVersionAttributeLbl.Text = PlantToolsResources.MainForm_ProjectVersionLabel;
            _projectDescriptionAttributeLbl.Text = PlantToolsResources.MainForm_ProjectDescriptionLabel;
            _pidRadioBtn.Description = PlantToolsResources.PIDClasses;
            _p3dRadioBtn.Description = PlantToolsResources.P3DClasses;
            _settingsToolStripMenuItem.Caption = PlantToolsResources.SettingsBtn;
            _plantProjectSetupToolMenuItem.Caption = PlantToolsResources.PlantProjectSetup_Text;
            _helpMenu.Caption = PlantToolsResources.HelpText;
            _helpToolStripMenuItem.Caption = PlantToolsResources.HelpText;
            _infoToolStripMenuItem.Caption = PlantToolsResources.InfoMenuItem;
            _activateToolStripMenuItem.Caption = PlantToolsResources.ActivateMenuText;
            _importLicenseToolStripMenuItem.Caption = PlantToolsResources.ImportLicenseMenuText;
            _exportLicenseToolStripMenuItem.Caption = PlantToolsResources.ExportLicenseMenuText;
            _borrowLicenseToolStripMenuItem.Caption = PlantToolsResources.BorrowLicenseMenuText;
            _returnBorrowedLicenseToolStripMenuItem.Caption = PlantToolsResources.ReturnBorrowedLicenseMenuText;
            _exitToolStripMenuItem.Caption = PlantToolsResources.ExitText;
            _fileMenu.Caption = PlantToolsResources.File;
            _linkConfigurationsToolStripMenuItem.Caption = PlantToolsResources.LinkConfigurationsMenu;
            _updateLinksToolStripMenuItem.Caption = PlantToolsResources.UpdateLinksMenu;
            _calculationsToolStripMenuItem.Caption = PlantToolsResources.Calculations;
            _editCalculationsToolStripMenuItem.Caption = PlantToolsResources.Calculations_EditCalculations;
            _updateCalculationsToolStripMenuItem.Caption = PlantToolsResources.Calculations_UpdateCalculationsInProject;
            _propertiesPaletteMenuItem.Caption = PlantToolsResources.Menu_PropertesPalette;
            _propertiesPaletteSettingsMenuItem.Caption = PlantToolsResources.Menu_PropertiesPaletteSettings;
           
            _saveToolStripBtn.Caption = PlantToolsResources.Tooltip_SaveBtn;
            // Toggle captions name the action a click will take. When ShowAllObjects is on, the
            // button offers to show only changed objects, and the reverse when it is off. The same
            // holds for HideEmptyColumns in the next line.
            _showAllBtn.Caption = Manager.Instance.Settings.ViewOptions.ShowAllObjects ? PlantToolsResources.Tooltip_ShowOnlyChangedObjects : PlantToolsResources.Tooltip_ShowAllObjects;
            _hideEmptyColumnsBtn.Caption = Manager.Instance.Settings.ViewOptions.HideEmptyColumns ? PlantToolsResources.ShowEmptyColumns : PlantToolsResources.HideEmptyColumns;
            _removeUserChanges.Caption = PlantToolsResources.PDM_RemoveChanges_IconTooltip;
            _refreshToolStripBtn.Caption = PlantToolsResources.Refresh;
            _refreshToolStripBtn.ImageOptions.Image = PlantToolsResources.RefreshGreen16x16;
            _findToolStripBtn.Caption = PlantToolsResources.FindText;
            _replaceToolStripBtn.Caption = PlantToolsResources.ReplaceText;
            _addNGNPOToolStripBtn.Caption = PlantToolsResources.Toolbar_AddNGNPO;
            _addGNPOToolStripBtn.Caption = PlantToolsResources.Toolbar_AddGNPO;
            _relTypesToolStripButton.Caption = PlantToolsResources.Toolbar_RelationshipTypes;
            _exportToolStripBtn.Caption = PlantToolsResources.Tooltip_ExportBtn;
            _importToolStripBtn.Caption = PlantToolsResources.Tooltip_ImportBtn;
            _freezePanesToolStripDropDownBtn.Caption = PlantToolsResources.FreezePanes;
            _closeProjectToolStripBtn.Caption = PlantToolsResources.Tooltip_CloseProjectBtn;
            _hideRecordsWithoutChangeHistory.Caption = PlantToolsResources.ChangeLog_ShowObjectsWithChangeHistory;
            _freezePanesToolStripMenuItem.Caption = PlantToolsResources.FreezePanes;
            _freezeFirstColumnToolStripMenuItem.Caption = PlantToolsResources.FreezeFirstColumn;
            _dwgPropertiesMenuItem.Text = PlantToolsResources.PropertiesContextMenuItem;
            _dwgViewMenuItem.Text = PlantToolsResources.View;
            _dwgSelectAllMenuItem.Text = PlantToolsResources.DrawingsTreeView_ContextMenu_SelectAll;
            _dwgDeselectAllMenuItem.Text = PlantToolsResources.DrawingsTreeView_ContextMenu_DeSelectAll;
            _dwgInvertSelectionMenuItem.Text = PlantToolsResources.DrawingsTreeView_ContextMenu_InvertSelection;
      
            // The data views container and the properties palette localize their own child
            // controls.
            _dataViewsContainer.Localize();
            UpdatePropertiesPalette();
            // The dock panels may not exist yet, so they are only retitled when created.
            if (_propertiesDockPanel != null) _propertiesDockPanel.Text = PlantToolsResources.PropertiesFormTitle;
            if (_relationshipsDockPanel != null) _relationshipsDockPanel.Text = PlantToolsResources.Relationships;
            _toolTip.SetToolTip(_morePropertiesBtn, PlantToolsResources.MorePropertiesTooltip);
            _forceColumnSettingsToSubClassesMenuItem.Text = PlantToolsResources.ForceColumnSettingsToSubClasses;
            _resetAllColumnSettingsMenuItem.Text = PlantToolsResources.ResetAllColumnSetting;
            _exportProjectUserSettings.Text = PlantToolsResources.ExportViewsColumnSettings;
            _importProjectUserSettings.Text = PlantToolsResources.ImportViewsColumnSettings;
            _viewsCmbBox.Refresh(); //Fix Dev Express defect in SP15. Clears the last item in the combobox if it has been dropped down. Refresh the combobox
            // Rebuilds the most-recently-used project list so its entries pick up the current
            // language.
            UpdateMRUProjects(null);
        }

        internal void SetVisualStyle()
        {
            // Image order matters: index 0 is the drawing image and index 1 the folder image,
            // matching the ImageIndex values that ExploreDwgTreeNode assigns.
            var imageList = new ImageList();
            imageList.Images.Add(PlantToolsResources.PPM_Tree_DrawingImage);
            imageList.Images.Add(PlantToolsResources.PPM_Tree_FolderImage);
            _drawingsTreeView.SelectImageList = imageList;
            
            _saveToolStripBtn.ImageOptions.Image = PlantToolsResources.SaveImage;
            _showAllBtn.ImageOptions.Image = PlantToolsResources.ShowAllObjects;
            _hideEmptyColumnsBtn.ImageOptions.Image = PlantToolsResources.HideEmptyColumnsBmp;
            _hideRecordsWithoutChangeHistory.ImageOptions.Image = PlantToolsResources.history_green16x16;

            _addNGNPOToolStripBtn.ImageOptions.Image = PlantToolsResources.AddNGNPOBmp;
            _addGNPOToolStripBtn.ImageOptions.Image = PlantToolsResources.AddGNPOBmp;
            _relTypesToolStripButton.ImageOptions.Image = PlantToolsResources.ACPRelationshipTypes;
            _exportToolStripBtn.ImageOptions.Image = PlantToolsResources.ExportImage;
            _importToolStripBtn.ImageOptions.Image = PlantToolsResources.ImportImage;
            _closeProjectToolStripBtn.ImageOptions.Image = PlantToolsResources.CloseImage;
            _freezePanesToolStripDropDownBtn.ImageOptions.Image = PlantToolsResources.FreezePanesImage;
            _freezePanesToolStripMenuItem.ImageOptions.Image = PlantToolsResources.FreezePanesImage;
            _freezeFirstColumnToolStripMenuItem.ImageOptions.Image = PlantToolsResources.FreezeFirstColumnImage;
        }

        public void CheckState()
        {
            // Passing true to IsValidLicense is decided by the manager; its bool result enables or
            // disables every control below.
            CheckState(Manager.Instance.IsValidLicense(true));
        }

        public void CheckState(bool enable)
        {
            // Guards against re-entry: a call that arrives while a check is already running, for
            // example one raised from Initialize or UpdateMenus, returns at once.
            if (_isInCheckState) return;

            _isInCheckState = true;
            // Controls are enabled or disabled first. Initialize then runs only on the first pass,
            // and UpdateMenus runs last so menu states reflect both.
            EnableAllFunctionality(enable);
            if (!_initialized) Initialize();
            UpdateMenus();
            _isInCheckState = false;
        }

        internal void DisableAllFunctionality()
        {
            EnableAllFunctionality(false);
        }

        internal void EnableAllFunctionality()
        {
            EnableAllFunctionality(true);
        }

        internal void EnableAllFunctionality(bool enable)
        {
            _dataViewsContainer.Enabled = enable;
            _drawingsTreeView.Enabled = enable;
            _prjComboBoxEdit.Enabled = enable;
            _settingsToolStripMenuItem.Enabled = enable;
            _plantProjectSetupToolMenuItem.Enabled = enable;
            _importDataCacheToolStripMenuItem.Enabled = enable;
            _viewTreeView.Enabled = enable;
            _morePropertiesBtn.Enabled = enable;
            _viewsCmbBox.Enabled = enable;
            // Toolbar buttons are handled by UpdateToolbarButtons rather than here, so
            // view-specific rules such as IsAddingGNPOEnabled can still apply.
            UpdateToolbarButtons(enable);
        }

        internal void SelectRowForObjectID(PlantObjectId objId)
        {
            try
            {
                // Selection is best effort: any exception from the container is swallowed and the
                // grid keeps its current row.
                _dataViewsContainer.SelectRowForObjectId(objId);
            }
            catch
            { }
        }

        internal async void RestartApplication(bool restartWithNoArgs)
        {
            // Save command line received so that the restarted application picks it up
            CreateTempCommandLineArgsFile();
            
            // The result of HandleClose is stored, but the restart below goes ahead whatever it
            // returns.
            _mainFormClosed = await HandleClose();
            if (restartWithNoArgs)
            {
                // The folder that holds the running assembly is the starting point for finding the
                // executable.
                var path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location)!;

                if (!string.IsNullOrEmpty(path))
                {
                    const string exeName = "PlantDataManager.exe";
                    // First, try to find the exe in the runtime directory.
                    // From there, determine the directory in which to look for the exe to launch.
                    // This avoids launching a wrong exe if there are multiple architectures supported
                    var executablePath = Path.Combine(path, exeName);
                    // Example: with the assembly in <root>\x64, a PlantDataManager.exe directly in
                    // <root> is preferred. Otherwise the one beside the assembly is launched.
                    // GetFiles with this plain name searches only that one folder.
                    var parentDirectory = Path.GetDirectoryName(path);
                    if (!string.IsNullOrWhiteSpace(parentDirectory))
                    {
                        var exeFiles = Directory.GetFiles(parentDirectory, exeName);
                        if (exeFiles.Length > 0)
                            executablePath = exeFiles.First();
                    }

                    // The new process starts without arguments, and Application.Exit then closes
                    // this instance. If the assembly folder is empty, nothing is launched and the
                    // application keeps running.
                    Process.Start(executablePath);
                    Application.Exit();
                }
            }
            else
            {
                // Application.Restart relaunches with the original command line.
                Application.Restart();
            }
        }

        void AutocadVersionChangeForReporterLayoutMigrationRequestedEventHandler(object sender, EventArgs e)
        {
            var settings = SettingsManager.Instance.PDMSettingsEXE;
            // Switches the saved executable settings to AutoCAD 2024 before relaunching, so the
            // new process starts with that version.
            settings.AutoCADVersion = PlantToolsCommon.AutoCADVersion.AC2024;
            settings.Save(false);
            RestartApplication(true);
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            // Ctrl+F opens find and Ctrl+H opens replace, but only when the current view is a
            // ViewHandler that supports it. Otherwise the key falls through to the base handler.
            if (keyData == (Keys.F | Keys.Control))
            {
                ViewHandler handler = CurrentView as ViewHandler;
                if (handler != null && handler.SupportsFindAndReplace)
                {
                    ShowFindForm(false);
                    return true;                    
                }               
            }
            else if (keyData == (Keys.H | Keys.Control))
            {
                ViewHandler handler = CurrentView as ViewHandler;
                if (handler != null && handler.SupportsFindAndReplace)
                {
                    ShowFindForm(true);
                    return true;
                }               
            }
            else if (keyData == Keys.F3)
            {
                // F3 searches forward but doesn't return true, so the base class still processes
                // the key.
                FindNext(false);
            }
            else if (keyData == (Keys.C | Keys.Control))
            {
                // Copy, cut and paste go to the grid container only when neither the find box nor
                // a cell editor has focus, so those editors keep their normal clipboard behaviour.
                if (!_dataViewsContainer.IsFindControlActive() && !_dataViewsContainer.IsEditing())
                {
                    _dataViewsContainer.HandleCopy();
                    return true;
                }
            }
            else if (keyData == (Keys.X | Keys.Control))
            {
                if (!_dataViewsContainer.IsFindControlActive() && !_dataViewsContainer.IsEditing())
                {
                    _dataViewsContainer.HandleCut();
                    return true;
                }
            }
            else if (keyData == (Keys.V | Keys.Control))
            {
                if (!_dataViewsContainer.IsFindControlActive() && !_dataViewsContainer.IsEditing())
                {
                    _dataViewsContainer.HandlePaste();
                    return true;
                }
            }
           
            // Keys not consumed above get the default form handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }
    
        static ViewHandlerBase CurrentView
        {
            get
            {
                // Returns null when no project or active part exists, so callers must check before
                // using the view.
                if (CurrentProject != null && CurrentProject.ActivePart != null)
                    return CurrentProject.ActivePart.CurrentDataView;
                return null;
            }
        }

        static ProjectManager CurrentProject => Manager.Instance.CurrentProject;
        /// <summary>
        /// The null-conditional chain gives null at any missing link from project to part to
        /// database.
        /// </summary>
        static IDatabase_ CurrentDatabase => ActivePart?.Database;
        static IACPDatabase CurrentACPDatabase => CurrentDatabase?.ACPDatabase;

        static ProjectPartManager ActivePart
        {
            get
            {
                if (CurrentProject != null)
                    return CurrentProject.ActivePart;
                return null;
            }
        }

        public static bool IsBim360Project => _isBim360Project;
        public static bool IsVaultProject => _isVaultProject;
        /// <summary>
        /// True only when neither collaboration flag is set.
        /// </summary>
        public static bool IsNoCollaborationProject => !_isBim360Project && !_isVaultProject;

        static bool IsAddingNGNPOEnabled
        {
            get
            {
                ViewHandlerBase view = CurrentView;
                // A non-null view implies a non-null ActivePart, since CurrentView needs one, so
                // ActivePart is safe to dereference here. Drawing-data views also need at least
                // one selected drawing.
                return (view != null &&
                    ActivePart.PartType == ProjectPartType.Piping &&
                    (view.ViewType == DataViewType.ProjectData ||
                     view.ViewType == DataViewType.ProjectReports ||
                    (view.ViewType == DataViewType.DrawingData && ActivePart.SelectedDrawings.Count > 0)));
            }
        }

        static bool IsAddingGNPOEnabled
        {
            get
            {
                // Same rule as IsAddingNGNPOEnabled, except it is always false when running as an
                // independent application.
                if (Manager.Instance.Settings.AutoCADVersion == PlantToolsCommon.AutoCADVersion.IndependentApplication)
                    return false;

                ViewHandlerBase view = CurrentView;
                return (view != null &&
                    ActivePart.PartType == ProjectPartType.Piping &&
                    (view.ViewType == DataViewType.ProjectData ||
                     view.ViewType == DataViewType.ProjectReports ||
                    (view.ViewType == DataViewType.DrawingData && ActivePart.SelectedDrawings.Count > 0)));
            }
        }

        static void ExploreDwgTreeNode(TreeListNode node)
        {
            // Only folder nodes are expanded; any other node is left as it is.
            FolderProjectItem folder = node.Tag as FolderProjectItem;
            if (folder == null)
                return;
            // Builds the subtree depth-first. Drawings become leaves with image 0, folders get
            // image 1 and are filled by recursion. Items of any other type are skipped.
            foreach (ProjectItem item in folder.ChildItems)
            {
                DrawingFileProjectItem file = item as DrawingFileProjectItem;
                if (file != null)
                {
                    // Drawing labels come from the project's display-name rule, not from the file
                    // item itself.
                    string drawingName = CurrentProject.GetDrawingDisplayName(file);

                    TreeListNode drwNode = node.TreeList.AppendNode((object)null, node);
                    drwNode[0] = drawingName;
                    drwNode.Tag = file;
                    drwNode.ImageIndex = drwNode.SelectImageIndex = 0;
                }
                else
                {
                    FolderProjectItem nextFolder = item as FolderProjectItem;
                    if (nextFolder != null)
                    {
                        TreeListNode folderNode = node.TreeList.AppendNode((object)null, node);
                        folderNode[0] = nextFolder.Name;
                        folderNode.Tag = nextFolder;
                        folderNode.ImageIndex = folderNode.SelectImageIndex = 1;
                        ExploreDwgTreeNode(folderNode);
                    }
                }
            }
        }

        async void ShowAutoSaveMessage()
        {
            try
            {
                _autoSaveStatusLabel.Caption = PlantToolsResources.AutosaveCompleted;
                // The notice stays for 10 seconds. The caption is only cleared if the form still
                // exists, since the form may have closed during the wait.
                await Task.Delay(10000);

                if (!this.IsDisposed && !this.Disposing)
                {
                    _autoSaveStatusLabel.Caption = string.Empty;
                }
            }
            catch (Exception e)
            {
                // The method is async void, so an exception is logged here rather than raised to a
                // caller.
                Log.Error("Error displaying autosave message", e);
            }
        }

        static void ShowCategorizedPropertiesForm(CategorizedProperties entProp)
        {
            DrawingPropertiesDialog.Show(entProp, null, null, null, false);
        }

        static void UpdateParentNodeCheckState(TreeListNode node)
        {
            if (node.ParentNode != null)
            {
                // Compares every sibling, the node itself included, with the node's new check
                // state.
                bool childsHaveSameCheckState = true;
                foreach (TreeListNode childNode in node.ParentNode.Nodes)
                {
                    if (childNode.Checked != node.Checked)
                    {
                        childsHaveSameCheckState = false;
                        break;
                    }
                }
                // Example: three children all checked gives a checked parent, and the check then
                // travels further up. If one child is unchecked, the parent is left as it was and
                // the recursion stops.
                if (childsHaveSameCheckState)
                {
                    node.ParentNode.Checked = node.Checked;
                    UpdateParentNodeCheckState(node.ParentNode);
                }
            }
        }

        static bool IsDataTypeMatch(string text, Type type)
        {
            // Strings and any type not listed here always match. Only bool, int and double are
            // checked by parsing.
            if (type == typeof(string))
            {
                return true;
            }
            //bool?
            else if (type == typeof(bool))
            {
                bool value;
                // Boolean.TryParse accepts only "true" or "false", in any letter case.
                return Boolean.TryParse(text, out value);
            }
            //int?
            else if (type == typeof(int))
            {
                int value;
                // Example: "12" matches int, but "12.5" doesn't.
                return Int32.TryParse(text, out value);
            }
            //double?
            else if (type == typeof(double))
            {
                double value;
                // Double.TryParse uses the current culture, so whether a decimal separator is
                // accepted depends on the user's locale.
                return Double.TryParse(text,out value);
            }
            else
            {
                return true;
            }
        }

        static void SetupFiltering(DevExpress.XtraTreeList.TreeList treeList)
        {
            treeList.OptionsBehavior.EnableFiltering = true;
            treeList.OptionsFilter.FilterMode = DevExpress.XtraTreeList.FilterMode.Extended;
            treeList.FilterNode += (sender, e) =>
            {
                // Child nodes are left to the tree's Extended filter. Root nodes are hidden by
                // this handler and marked handled, so the built-in filter doesn't decide for them.
                if (e.Node.ParentNode != null)
                    return;
                e.Node.Visible = false;
                e.Handled = true;
            };
        }
        
        private void ResetFindInfo()
        {
            // Both stored find values are cleared together, so neither is left behind from an
            // earlier search.
            _initialFindInfo = null;
            _initialFindContext = null;
        }
    }
}
