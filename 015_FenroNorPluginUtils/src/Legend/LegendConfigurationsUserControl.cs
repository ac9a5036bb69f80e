/*
 * Lists the legend configurations held by an ILegendConfigurationsManager in a DevExpress grid and
 * lets the user create, edit, import, delete, enable and disable them, with a details panel for
 * the single selected row. SetCurrentProject stores the project, manager and utilities, reloads
 * the manager and fills the grid; every other action reads `_legendConfigsMng`, so it has to run
 * first. Each mutating action changes the manager and the shared SettingsManager legend
 * collection, saves the collection, then rebuilds the grid with UpdateConfigList (optionally
 * reselecting affected rows) and refreshes button states with UpdateConfigActions. Selection and
 * focus events refresh the buttons and details labels, tooltips are built as HTML super tips, and
 * ClosingInProgress flushes changed configurations and the collection on shutdown.
 */
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Wizard;
using FenroNor.PluginUtils.Legend.Wizard;
using DevExpress.Data;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;


namespace FenroNor.PluginUtils.Legend
{
    public partial class LegendConfigurationsUserControl : XtraUserControl
    {
        /// <summary>
        /// Project given to SetCurrentProject; passed to the wizard, used as the import base folder
        /// and queried for P&amp;ID class definitions before editing.
        /// </summary>
        private IPlantProject_ _project;
        /// <summary>
        /// Utilities object passed through unchanged to every LegendConfigWizard this control
        /// opens.
        /// </summary>
        private IExpressToolsUtils _expressToolsUtils;
        /// <summary>
        /// Source of all grid rows and target of add, remove and reload calls; null until
        /// SetCurrentProject, and several handlers return early while it is null.
        /// </summary>
        private ILegendConfigurationsManager _legendConfigsMng;
        /// <summary>
        /// Expression-bodied, so the logger is fetched from PlantToolLogger on every access rather
        /// than cached in a field.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        #region Construction and Initialization

        /// <summary>
        /// Subscribes to language changes, builds the controls, wires MouseUp in code, then applies
        /// texts and glyphs; Localize and SetVisualStyle write to controls created by
        /// InitializeComponent, so they must follow it.
        /// </summary>
        public LegendConfigurationsUserControl()
        {            
            // Removing before adding keeps at most one subscription from this instance on the
            // static language event, even if this code runs again.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            // MouseUp is attached here with the same remove-then-add pattern; it drives the
            // multi-row toggle in OnConfig_MouseUp.
            _gcvConfig.MouseUp -= OnConfig_MouseUp;
            _gcvConfig.MouseUp += OnConfig_MouseUp;
            Localize();
            SetVisualStyle();
        }
        /// <summary>
        /// Replaces the placeholder texts set by InitializeComponent with resource strings, clears
        /// the value labels, then refills them from the current selection so a language switch does
        /// not leave the details panel empty.
        /// </summary>
        public void Localize()
        {
            _bbiNewConfig.Caption = PlantToolsResources.NewText;
            _bbiEditConfig.Caption = PlantToolsResources.Edit;
            _bbiDeleteConfig.Caption = PlantToolsResources.DeleteText;
            _bbiImportConfig.Caption = PlantToolsResources.Configs_ImportFiles;
            _bbiRefreshConfig.Caption = PlantToolsResources.Refresh;

            _bbiNewConfig_Menu.Caption = PlantToolsResources.NewText;
            _bbiEditConfig_Menu.Caption = PlantToolsResources.Edit;
            _bbiDeleteConfig_Menu.Caption = PlantToolsResources.DeleteText;
            _bbiImportConfig_Menu.Caption = PlantToolsResources.Configs_ImportFiles;
            _bbiRefreshConfig_Menu.Caption = PlantToolsResources.Refresh;
            _bbiDisableConfig_Menu.Caption = PlantToolsResources.Disable;
            _bbiEnableConfig_Menu.Caption = PlantToolsResources.Enable;

            _bbiErrorDetails_Menu.Caption = PlantToolsResources.ErrorDetails;

            _grbDetails.Text = PlantToolsResources.Details;
            _lblTitelBlkAttributeName.Text = PlantToolsResources.Details_TitelBlk;
            // Value labels are blanked here and only get text back through
            // UpdateConfigurationFields below, when a single row with a configuration is selected.
            _lblTitelBlkAttributeValue.Text = string.Empty;
            _lblSpaceTypeAttributeName.Text = PlantToolsResources.Details_SpaceType;
            _lblSpaceTypeAttributeValue.Text = string.Empty;
            _lblClassAttributeName.Text = PlantToolsResources.Details_Class;
            _lblClassAttributeValue.Text = string.Empty;

            _gvcConfigName.Caption = PlantToolsResources.NameColumn;
            _gvcConfigType.Caption = PlantToolsResources.TypeColumn;
            _gvcConfigStatus.Caption = PlantToolsResources.StatusColumn;
            _gvcConfigDisabled.Caption = PlantToolsResources.DisabledColumn;

            // Called last so the details reflect whichever row is selected or focused at the time
            // of the language change.
            UpdateConfigurationFields();
        }
        /// <summary>
        /// Assigns resource images to the toolbar buttons and their context menu twins, and hides
        /// both Refresh items.
        /// </summary>
        private void SetVisualStyle()
        {
            _bbiNewConfig.Glyph = PlantToolsResources.NewImage;
            _bbiEditConfig.Glyph = PlantToolsResources.EditImage;
            _bbiDeleteConfig.Glyph = PlantToolsResources.DeleteImage;
            _bbiImportConfig.Glyph = PlantToolsResources.ImportFiles;
            _bbiRefreshConfig.Glyph = PlantToolsResources.RefreshGreen16x16;
            
            _bbiNewConfig_Menu.Glyph = PlantToolsResources.NewImage;
            _bbiEditConfig_Menu.Glyph = PlantToolsResources.EditImage;
            _bbiDeleteConfig_Menu.Glyph = PlantToolsResources.DeleteImage;
            _bbiImportConfig_Menu.Glyph = PlantToolsResources.ImportFiles;
            _bbiRefreshConfig_Menu.Glyph = PlantToolsResources.RefreshGreen16x16;
            _bbiDisableConfig_Menu.Glyph = PlantToolsResources.LampOff_16;
            _bbiEnableConfig_Menu.Glyph = PlantToolsResources.LampOn_16;

            // Both Refresh items are hidden; OnConfig_BeforePopup also forces the menu copy to
            // Never each time, so reloading happens through SetCurrentProject or the public
            // ReloadOnRefresh.
            _bbiRefreshConfig.Visibility = BarItemVisibility.Never;
            _bbiRefreshConfig_Menu.Visibility = BarItemVisibility.Never;
        }

        #endregion Construction and Initialization


        #region Public Functions
        /// <summary>
        /// Toggles New, Edit, Delete, Import and the whole grid together; UpdateConfigActions later
        /// sets these buttons from the selection alone, independent of the value passed here.
        /// </summary>
        public void EnableFunctionality(bool enable)
        {            
            _bbiNewConfig.Enabled = enable;
            _bbiEditConfig.Enabled = enable;
            _bbiDeleteConfig.Enabled = enable;
            _bbiImportConfig.Enabled = enable; //refresh button is always enabled

            _gccConfig.Enabled = enable;
        }
        public void DisableFunctionality()
        {        
            EnableFunctionality(false);
        }
        public void EnableFunctionality()
        {
            EnableFunctionality(true);
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// Raised by the static PlantToolsLanguageChanged event; re-runs Localize so captions and
        /// details follow the new language.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        #region Set Current Project & Update Panel
        /// <summary>
        /// Binds the control to a project and manager, then reloads and fills the grid; the
        /// SizeChanged handler is attached here with remove-then-add, so calling this again does
        /// not stack handlers.
        /// </summary>
        public void SetCurrentProject(IPlantProject_ project, ILegendConfigurationsManager manager, IExpressToolsUtils expressToolsUtils)
        {
            _gccConfig.SizeChanged -= OnConfig_SizeChanged;
            _gccConfig.SizeChanged += OnConfig_SizeChanged;
            _project = project;
            _legendConfigsMng = manager;
            _expressToolsUtils = expressToolsUtils;

            // ReloadOnRefresh already rebuilds the grid and button states; the two calls below
            // repeat that, again with the first row selected.
            HandleRefreshEvent();

            UpdateConfigList();
            UpdateConfigActions();
        }

        #region Configurations
        /// <summary>
        /// Rebuilds the grid from the manager's handlers, wrapping each in a new
        /// LegendConfigurationsUserDisplayClass, best-fits the columns, then selects rows; with
        /// selectHandler each listed item is located with FindRow and selected and the first handle
        /// found gets focus, otherwise row 0 is selected and focused. Example: two new items
        /// located at handles 3 and 5 end with both selected and row 3 focused.
        /// </summary>
        private void UpdateConfigList(List <LegendConfigurationsUserDisplayClass> selectHandler=null)
        {
            // Clearing the data source first means the grid stays empty when there is no manager
            // yet.
            _gccConfig.DataSource = null;
            if (_legendConfigsMng == null) return;

            List<LegendConfigurationsUserDisplayClass> displayHandlers = new List<LegendConfigurationsUserDisplayClass>();

            foreach (ILegendConfigurationHandler handler in _legendConfigsMng.LegendConfigurationHandlers)
            {
                displayHandlers.Add(new LegendConfigurationsUserDisplayClass(handler));
            }

            _gccConfig.DataSource = displayHandlers;

            _gcvConfig.OptionsView.ColumnAutoWidth = false;
            // ColumnAutoWidth off lets columns keep their best-fit widths instead of being
            // stretched to the grid; a max row count of -1 measures every row.
            _gcvConfig.OptionsView.BestFitMaxRowCount = -1;
            _gcvConfig.BestFitColumns();
            
            // With no rows there is nothing to select, so selection and focus are left untouched.
            if (_gcvConfig.RowCount == 0) return;
            
            int selectedRow = -1;
            // Cleared so only the rows chosen below end up selected.
            _gcvConfig.ClearSelection();

            if (selectHandler != null)
            {
                foreach (LegendConfigurationsUserDisplayClass handler in selectHandler)
                {
                    int rowHandle = _gcvConfig.FindRow(handler);
                    _gcvConfig.SelectRow(rowHandle);
                    if (selectedRow == -1) selectedRow = rowHandle;
                }
            }
            else
            {
                _gcvConfig.SelectRow(0);
                selectedRow = 0;
            }
            // Setting focus raises FocusedRowChanged, which refreshes the buttons and the details
            // panel.
            _gcvConfig.FocusedRowHandle = selectedRow;
        }

        /// <summary>
        /// Returns the wrapper of the first handle in GetSelectedRows, or of the focused row when
        /// nothing is selected; null when the chosen handle is negative. Example: no selection and
        /// focus on row 2 gives row 2's wrapper.
        /// </summary>
        private LegendConfigurationsUserDisplayClass GetFirstSelectedConfig()
        {
            LegendConfigurationsUserDisplayClass gridUser = null;
            int[] selectedRows = _gcvConfig.GetSelectedRows();

            int selectedRow = -1;
            if (selectedRows.Length > 0)
            {
                selectedRow = selectedRows[0];
            }
            else
            {
                selectedRow = _gcvConfig.FocusedRowHandle;
            }

            // Negative handles are treated as no row and yield null.
            if (selectedRow > -1)
            {
                gridUser = (LegendConfigurationsUserDisplayClass)_gcvConfig.GetRow(selectedRow);
            }

            return gridUser;
        }

        /// <summary>
        /// Fills the three detail value labels and the tooltips of both name and value labels from
        /// the selected configuration; with more than one row selected, or no configuration behind
        /// the row, everything is cleared instead.
        /// </summary>
        private void UpdateConfigurationFields()
        {
            var selectedRows = _gcvConfig.GetSelectedRows();
            // Several selected rows show no details at all; zero selected rows fall back to the
            // focused row via GetFirstSelectedConfig.
            LegendConfigurationsUserDisplayClass configSetting = selectedRows.Length > 1 ? null : GetFirstSelectedConfig();

            if (configSetting != null && configSetting.LegendConfig != null)
            {
                _lblTitelBlkAttributeValue.Text = configSetting.TitleBlockName;
                _lblTitelBlkAttributeName.ToolTip = configSetting.TitleBlockFullPath;
                _lblTitelBlkAttributeValue.ToolTip = configSetting.TitleBlockFullPath;

                _lblSpaceTypeAttributeValue.Text = configSetting.SpaceTypeLocalized;
                _lblSpaceTypeAttributeName.ToolTip = configSetting.SpaceTypeDescription;
                _lblSpaceTypeAttributeValue.ToolTip = configSetting.SpaceTypeDescription;

                _lblClassAttributeValue.Text = configSetting.Classes;
                _lblClassAttributeName.ToolTip = configSetting.Classes;
                _lblClassAttributeValue.ToolTip = configSetting.Classes;
            }
            else
            {
                _lblTitelBlkAttributeValue.Text = string.Empty;
                // A null ToolTip makes OnConfig_Tooltip_GetActiveObjectInfo skip the label, since
                // it only builds a tip for a non-empty ToolTip.
                _lblTitelBlkAttributeName.ToolTip = null;
                _lblTitelBlkAttributeValue.ToolTip = null;

                _lblSpaceTypeAttributeValue.Text = string.Empty;
                _lblSpaceTypeAttributeName.ToolTip = null;
                _lblSpaceTypeAttributeValue.ToolTip = null;

                _lblClassAttributeValue.Text = string.Empty;
                _lblClassAttributeName.ToolTip = null;
                _lblClassAttributeValue.ToolTip = null;
            }
        }
        #endregion

        #endregion New,Update,Delete

        #region New Config
        /// <summary>
        /// Both the toolbar New button and the context menu New item route here.
        /// </summary>
        private void OnNewConfig_Click(object sender, ItemClickEventArgs e)
        {
            HandleNewConfig();
        }
        /// <summary>
        /// Creates a configuration at the manager's current legend path, lets the user fill it in
        /// the wizard, and only after OK saves and registers it, saves the collection and rebuilds
        /// the grid with the new row selected; errors are shown and logged.
        /// </summary>
        private void HandleNewConfig()
        {
            try
            {
                if (_legendConfigsMng != null)
                {
                    // The project-folder flag is discarded here; the file-name overload of
                    // HandleNewConfig asks the manager for it again.
                    string path = _legendConfigsMng.GetCurrentLegendConfigPath(out _);

                    LegendConfiguration configuration = LegendConfiguration.CreateNew(path);

                    // GetList hands the wizard the distinct names of all configurations whose
                    // status is not Fail.
                    using (LegendConfigWizard wizard = new LegendConfigWizard(_project, _legendConfigsMng, configuration, _expressToolsUtils, GetList()))
                    {
                        // Inside the standalone executable the preferred skin is used; otherwise
                        // the skin is derived from the host colour scheme through
                        // AcadColorSchemeUtils.
                        string skin = AllModuleSettings.IsInsideExe ? SkinStyleManager.Instance.PreferedSkin : AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName();
                        WizardForm wForm = new WizardForm(wizard, skin, PlantToolsResources.PETLegendConfigWizard_HelpSource);
                        // Any result other than OK returns before the configuration is saved or
                        // registered.
                        if (wForm.ShowDialog() != DialogResult.OK) return;

                        List<LegendConfigurationsUserDisplayClass> selectHandler = new List<LegendConfigurationsUserDisplayClass>();
                        // Fills selectHandler with the wrapper of the registered handler so
                        // UpdateConfigList can select it.
                        HandleNewConfig(configuration, ref selectHandler);

                        // save new info in binding
                        SettingsManager.Instance.LegendConfigurationCollection.Save();

                        UpdateConfigList(selectHandler);
                        UpdateConfigActions();
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Writes the new configuration to disk, waits on the written file, then registers it by
        /// file name; failures are shown and logged here and not rethrown, so the caller still
        /// saves the collection and rebuilds the grid.
        /// </summary>
        private void HandleNewConfig(LegendConfiguration config, ref List<LegendConfigurationsUserDisplayClass> selectHandler)
        {
            try
            {
                if (_legendConfigsMng == null || config == null)  return;

                config.Save(false);

                string fullFileName = config.FileName;
                // The file is waited on before the manager is given its name in the next step.
                Utils.WaitForFile(fullFileName);

                HandleNewConfig(fullFileName, ref selectHandler);
            }
            catch (Exception ex)
            {
                ShowError(ex);
                Log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// Registers a configuration file with the manager, using the manager's project-folder
        /// flag, adds the file name to the settings collection and appends the new wrapper to
        /// selectHandler; blank names or a missing manager are ignored.
        /// </summary>
        private void HandleNewConfig(string fullFileName, ref List<LegendConfigurationsUserDisplayClass> selectHandler)
        {
            try
            {
                if (_legendConfigsMng != null && !string.IsNullOrWhiteSpace(fullFileName))
                {
                    _legendConfigsMng.GetCurrentLegendConfigPath(out var isProjectFolder);
                    ILegendConfigurationHandler handler = _legendConfigsMng.AddNewLegendConfig(fullFileName, isProjectFolder);
                    // The collection is only changed in memory here; both callers save it after
                    // all files are handled.
                    SettingsManager.Instance.LegendConfigurationCollection.Add(fullFileName);

                    // The list is passed by ref so it can be created here when a caller supplies
                    // null.
                    if (selectHandler == null)
                    {
                        selectHandler = new List<LegendConfigurationsUserDisplayClass>();
                    }
                    selectHandler.Add(new LegendConfigurationsUserDisplayClass(handler));
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
                Log.Error(ex.Message, ex);
            }
        }
        #endregion

        #region Import
        /// <summary>
        /// Both the toolbar Import button and the context menu Import item route here.
        /// </summary>
        private void OnImportConfig_Click(object sender, ItemClickEventArgs e)
        {
            HandleImportConfig();
        }
        /// <summary>
        /// Lets the user choose .lgdcf files, possibly extracted from a zip, copies each into the
        /// folder of the collection's settings file, registers the copies, saves the collection and
        /// rebuilds the grid selecting the imported rows; the finally block removes any temporary
        /// extraction folder.
        /// </summary>
        private void HandleImportConfig()
        {
            string tempZipFile = null;
            string[] fullFileNames = null;
            try
            {
                // A null project passes a null folder to the zip manager.
                PTZipFileManager unzipManager = new PTZipFileManager(_project?.ProjectFolder);

                var result = unzipManager.ShowImportDialog(".lgdcf",
                                    PlantToolsResources.FileExtension_Lgdcf_Description,
                                    "PlantExpressTools\\ListConfigurations",
                                    out fullFileNames,
                                    out tempZipFile,
                                    true);
                // Cancel returns early; the finally block still cleans up the temporary zip
                // folder.
                if (result != DialogResult.OK) return;

                if (fullFileNames == null || fullFileNames.Length == 0) return;

                List<string> configList = SettingsManager.Instance.LegendConfigurationCollection.Collection;
                // Imported files go next to the collection's settings file; Path.GetDirectoryName
                // yields null for a null or root path, which ends the import.
                string projectConfigFolder = Path.GetDirectoryName(SettingsManager.Instance.LegendConfigurationCollection.SettingsFullFileName);
                if (projectConfigFolder == null) return;

                List<LegendConfigurationsUserDisplayClass> selectHandler = new List<LegendConfigurationsUserDisplayClass>();
                foreach (string fullFileName in fullFileNames)
                {
                    string tagetConfigFileName = Path.GetFileName(fullFileName);
                    // Example: a chosen file named a.lgdcf lands as a.lgdcf inside
                    // projectConfigFolder, keeping its name.
                    string destFullFileName = Path.Combine(projectConfigFolder, tagetConfigFileName);

                    // The name check runs before ImportFile. For a name already in the collection,
                    // both the copy and the registration below are skipped.
                    if (configList.Contains(tagetConfigFileName))
                    {
                        Dialogs.ShowConfigurationExistsDialog(tagetConfigFileName);
                        continue;
                    }
                    unzipManager.ImportFile(fullFileName, destFullFileName);

                    // A failed registration is shown inside HandleNewConfig and the loop moves on
                    // to the next file.
                    HandleNewConfig(destFullFileName, ref selectHandler);
                }

                // save new info in binding
                SettingsManager.Instance.LegendConfigurationCollection.Save();

                // Imported rows found in the rebuilt grid become selected and the first one
                // focused.
                UpdateConfigList(selectHandler);
                UpdateConfigActions();
            }
            catch (Exception ex)
            {
                ShowError(ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                // Runs on every exit path, including the early returns, and receives the path by
                // ref.
                PTZipFileManager.CleanupTempFolder(ref tempZipFile);
            }
        }
        #endregion

        #region Delete
        /// <summary>
        /// Both the toolbar Delete button and the context menu Delete item route here.
        /// </summary>
        private void OnDeleteConfig_Click(object sender, ItemClickEventArgs e)
        {
            HandleDeleteConfig();
        }
        /// <summary>
        /// Needs a manager, at least one selected row and a Yes answer; all selected wrappers are
        /// read from the grid before any removal, then each is removed, the collection saved and
        /// the grid rebuilt with row 0 selected.
        /// </summary>
        private void HandleDeleteConfig()
        {
            try
            {
                if (_legendConfigsMng == null) return;
                var selectedRows = _gcvConfig.GetSelectedRows();
                if (selectedRows.Length <= 0) return;
                if (ShowYNQuestion(PlantToolsResources.Calculations_DeleteConfirmation) != DialogResult.Yes) return;

                List<LegendConfigurationsUserDisplayClass> legends = new List<LegendConfigurationsUserDisplayClass>();
                foreach (var rowHandle in selectedRows)
                {
                    LegendConfigurationsUserDisplayClass legend = (LegendConfigurationsUserDisplayClass)_gcvConfig.GetRow(rowHandle);                    
                    legends.Add(legend);
                }

                // An exception from one removal is rethrown, which ends the loop and skips the
                // collection save and grid rebuild below.
                foreach (LegendConfigurationsUserDisplayClass legend in legends)
                {
                    HandleDeleteConfig(legend);
                }

                // save new info in binding
                SettingsManager.Instance.LegendConfigurationCollection.Save();

                UpdateConfigList();
                UpdateConfigActions();
            }
            catch (Exception ex)
            {
                // Only the message is shown here; the per-item overload has already logged the
                // exception.
                ShowError(ex.Message);
                return;
            }
        }
        /// <summary>
        /// Removes one handler from the manager and, for project-related configurations, also
        /// removes its file name from the settings collection; exceptions are logged and rethrown
        /// to stop the outer loop.
        /// </summary>
        private void HandleDeleteConfig(LegendConfigurationsUserDisplayClass handler)
        {
            try
            {
                if (_legendConfigsMng != null && handler != null)
                {
                    // File name and project flag are read before the handler is removed from the
                    // manager.
                    string fullFileName = handler.Handler.LegendConfig.SettingsFullFileName;
                    bool isProjectRelated = handler.Handler.IsProjectRelated;

                    _legendConfigsMng.RemoveLegendHandler(handler.Handler);

                    // Configurations that are not project-related are only dropped from the
                    // manager; the collection is left unchanged.
                    if (isProjectRelated)
                    {
                        SettingsManager.Instance.LegendConfigurationCollection.Remove(fullFileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Wired to both Refresh items, which SetVisualStyle hides.
        /// </summary>
        private void OnRefreshConfig_Click(object sender, ItemClickEventArgs e)
        {
            HandleRefreshEvent();
        }

        private void HandleRefreshEvent()
        {
            ReloadOnRefresh();
        }

        /// <summary>
        /// Public entry that reloads all configurations in the manager and rebuilds the grid with
        /// the first row selected; errors are shown and logged.
        /// </summary>
        public void ReloadOnRefresh()
        {
            try
            {
                _legendConfigsMng.ReloadLegendConfigs();
                UpdateConfigList();
                UpdateConfigActions();
            }
            catch (Exception ex)
            {
                ShowError(ex);
                Log.Error(ex.Message, ex);
            }
        }
        #endregion

        #region Edit
        private void OnEditConfig_Click(object sender, ItemClickEventArgs e)
        {
            HandleEditConfig();
        }
        /// <summary>
        /// A double-click anywhere on the grid opens the editor for the first selected or focused
        /// row.
        /// </summary>
        private void OnConfig_DoubleClick(object sender, EventArgs e)
        {
            HandleEditConfig();
        }
        /// <summary>
        /// Edits the first selected or focused configuration: every mapped class must exist in the
        /// P&amp;ID database, the wizard works on a clone, and on OK the result is copied into the
        /// original and saved; only buttons and details are refreshed afterwards, the grid is not
        /// rebuilt.
        /// </summary>
        private void HandleEditConfig()
        {
            try
            {
                LegendConfigurationsUserDisplayClass gridValueList = GetFirstSelectedConfig();
                if (gridValueList != null)
                {
                    ILegendConfigurationHandler hand = gridValueList.Handler;
                    if (hand != null)
                    {
                        LegendConfiguration config = hand.LegendConfig;
                        if (config != null)
                        {
                            // The first mapped class column with no class definition aborts with a
                            // message before the wizard opens.
                            foreach(var mapInfo in config.MappedClassAnnotaion)
                            {
                                var classDef = _project.PnIdProjectPart.Database.GetClassDefinition(mapInfo.ClassColumn);
                                if (classDef == null)
                                {
                                    ShowError(PlantToolsResources.Msg_ClassDoesNotExist);
                                    return;
                                }
                            }

                            // Working on a clone leaves the stored configuration unchanged when
                            // the wizard is cancelled.
                            LegendConfiguration clonedConfiguration = config.Clone(true);
                            using (LegendConfigWizard wizard = new LegendConfigWizard(_project, _legendConfigsMng, clonedConfiguration, _expressToolsUtils, GetList()))
                            {
                                string skin = AllModuleSettings.IsInsideExe ? SkinStyleManager.Instance.PreferedSkin : AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName();
                                WizardForm wForm = new WizardForm(wizard, skin, PlantToolsResources.PETLegendConfigWizard_HelpSource);
                                if (wForm.ShowDialog() != DialogResult.OK) return;

                                // The wizard's LegendConfig is taken as the edited result.
                                clonedConfiguration = wizard.LegendConfig;
                                // Copying and saving happen only when the wizard's result and the
                                // original differ by the != comparison.
                                if (clonedConfiguration != config)
                                {
                                    config.AssignFrom(clonedConfiguration);
                                    config.Save();
                                }

                                // The grid keeps its current data source; the button states and
                                // the details panel are recomputed.
                                UpdateConfigActions();
                                UpdateConfigurationFields();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
                Log.Error(ex.Message, ex);
            }
        }
        #endregion

        #region Enable/Disable Config
        /// <summary>
        /// Context menu Disable passes true, which sets LegendDisabled on every selected row.
        /// </summary>
        private void OnDisableConfig_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleEnableDisableConfig(true);
        }
        /// <summary>
        /// Context menu Enable passes false, which clears LegendDisabled on every selected row.
        /// </summary>
        private void OnEnableConfig_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleEnableDisableConfig(false);
        }
        /// <summary>
        /// In-place check box of the Disabled column: acts only when that column is focused on a
        /// valid row, and writes the box's Checked value as LegendDisabled of the first selected or
        /// focused configuration; errors are logged only.
        /// </summary>
        private void OnDisabledRepositoryItemCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                CheckEdit itemData = sender as CheckEdit;
                if (itemData == null) return;
                if (_gcvConfig.FocusedColumn != _gvcConfigDisabled) return;
                if (_gcvConfig.FocusedRowHandle < 0) return;

                LegendConfigurationsUserDisplayClass gridValueList = GetFirstSelectedConfig();
                if(gridValueList == null) return;

                HandleEnableDisableConfig(gridValueList, itemData.Checked);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }        

        /// <summary>
        /// Applies the flag to every selected row, or to the focused row when none is selected,
        /// then RefreshData repaints the grid so status colours and check boxes follow.
        /// </summary>
        private void HandleEnableDisableConfig(bool forceDisable)
        {
            var selectedRows = _gcvConfig.GetSelectedRows();
            if (selectedRows.Length > 0)
            {
                foreach (var rowHandle in selectedRows)
                {
                    HandleEnableDisableConfig(rowHandle, forceDisable);
                }
            }
            else
            {
                HandleEnableDisableConfig(_gcvConfig.FocusedRowHandle, forceDisable);
            }

            _gcvConfig.RefreshData();
        }
        /// <summary>
        /// Negative handles are skipped; exceptions for a row are logged and do not stop the other
        /// rows.
        /// </summary>
        private void HandleEnableDisableConfig(int rowHandle, bool forceDisable)
        {
            try
            {
                if (rowHandle > -1)
                {
                    LegendConfigurationsUserDisplayClass gridValueList = (LegendConfigurationsUserDisplayClass)_gcvConfig.GetRow(rowHandle);
                    if (gridValueList != null)
                    {
                        HandleEnableDisableConfig(gridValueList, forceDisable);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// Sets LegendDisabled, saves the file, reloads the handler in the manager so its status
        /// follows, then commits any open in-place editor and refreshes the current row.
        /// </summary>
        private void HandleEnableDisableConfig(LegendConfigurationsUserDisplayClass handler, bool forceDisable)
        {
            try
            {
                if(handler == null) return;
                
                LegendConfiguration config = handler.Handler.LegendConfig;
                if (config == null) return;

                config.LegendDisabled = forceDisable;
                config.Save(false);
                _legendConfigsMng.ReloadLegendHandler(handler.Handler);
                // PostEditor commits the pending check-box value; UpdateCurrentRow runs only when
                // that commit succeeds.
                if (_gcvConfig.PostEditor())
                {
                    _gcvConfig.UpdateCurrentRow();
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
                Log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// A left click in a cell of the Disabled column, with several rows selected, toggles all
        /// of them. The new value is the inverse of the clicked row's value.
        /// </summary>
        private void OnConfig_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Left) return;
                var selRows = _gcvConfig.GetSelectedRows();

                // Single-row clicks are left to the check box's CheckedChanged handler.
                if (selRows == null || selRows.Length <= 1) return;
                GridHitInfo hitInfo = _gcvConfig.CalcHitInfo(e.Location);
                if (hitInfo == null || hitInfo.HitTest != GridHitTest.RowCell) return;
                int rowHandle = hitInfo.RowHandle;
                GridColumn column = hitInfo.Column;
                // The clicked row must be part of the selection and the hit must be in the
                // Disabled column; other clicks do nothing here.
                if (!_gcvConfig.IsRowSelected(rowHandle) || column != _gvcConfigDisabled) return;
                // Example: rows 1, 2 and 4 selected and the click lands on row 2, whose cell is
                // checked, so HandleEnableDisableConfig(false) clears the flag on all three.
                bool boolCase = Convert.ToBoolean(_gcvConfig.GetRowCellValue(rowHandle, column));
                HandleEnableDisableConfig(!boolCase);

            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }
        #endregion

        #region popup
        /// <summary>
        /// Chooses the context menu items before it opens: Disable if any selected row is enabled,
        /// Enable if any is disabled, Edit and Error details only when at most one row is selected.
        /// Example: first row enabled and second disabled ends the loop after two rows with both
        /// items shown; with no selection, Disable, Enable and Error details stay hidden.
        /// </summary>
        private void OnConfig_BeforePopup(object sender, CancelEventArgs e)
        {
            var selectedRows = _gcvConfig.GetSelectedRows();
            // True when more than one row is selected; it hides Edit and Error details below.
            bool showEditMenu = selectedRows.Length > 1;

            bool showDisable = false;
            bool showEnable = false;
            LegendConfigurationsUserDisplayClass config = null;
            foreach (int rowIndex in selectedRows)
            {
                config = (LegendConfigurationsUserDisplayClass)_gcvConfig.GetRow(rowIndex);
                if (!showDisable)
                {
                    showDisable = !config.LegendConfig.LegendDisabled;
                }

                if (!showEnable)
                {
                    showEnable = config.LegendConfig.LegendDisabled;
                }

                // Once both items are known to be needed, later rows cannot change the result.
                if (showDisable && showEnable) break;
            }

            _bbiDisableConfig_Menu.Visibility = showDisable ? BarItemVisibility.Always : BarItemVisibility.Never;
            _bbiEnableConfig_Menu.Visibility = showEnable ? BarItemVisibility.Always : BarItemVisibility.Never;
            _bbiNewConfig_Menu.Visibility = BarItemVisibility.Always;
            _bbiDeleteConfig_Menu.Visibility = BarItemVisibility.Always;
            _bbiImportConfig_Menu.Visibility = BarItemVisibility.Always;
            // The menu Refresh item stays hidden, like its toolbar twin.
            _bbiRefreshConfig_Menu.Visibility = BarItemVisibility.Never;

            _bbiEditConfig_Menu.Visibility = showEditMenu ? BarItemVisibility.Never : BarItemVisibility.Always;

            bool showErrorDetails = !showEditMenu;
            // With exactly one selected row, config is that row, and Error details appears only
            // when its status is Fail.
            if (showErrorDetails)
                showErrorDetails = config != null && config.LegendStatus.Status == Status.Fail;
            _bbiErrorDetails_Menu.Visibility = showErrorDetails ? BarItemVisibility.Always : BarItemVisibility.Never;
        }
        /// <summary>
        /// Right-click inside a row cell moves focus to that row and opens the context menu at the
        /// click point; clicks on headers, the indicator or empty space open nothing from here.
        /// </summary>
        private void OnConfig_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView gv = sender as GridView;
            GridHitInfo hitInfo = gv.CalcHitInfo(e.Point);
            if (hitInfo.InRowCell )
            {
                // Only focus moves; the selection read by OnConfig_BeforePopup is left as it was.
                gv.FocusedRowHandle = hitInfo.RowHandle;

                _pumConfig.ShowPopup(_barManager, gv.GridControl.PointToScreen(e.Point));
            }
        }
        /// <summary>
        /// For rows in Fail status with an Error, draws the indicator background without its image
        /// and centres the critical error icon in the cell shrunk by one pixel on each side.
        /// Example: bounds 20 by 18 at (0, 30) shrink to 18 by 16 at (1, 31); a 16 by 16 icon lands
        /// at x = 1 + (18 - 16) / 2 = 2, y = 31.
        /// </summary>
        private void OnConfig_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {

            if (e.Info.IsRowIndicator && _gcvConfig.IsValidRowHandle(e.RowHandle))
            {
                LegendConfigurationsUserDisplayClass legendUser = (LegendConfigurationsUserDisplayClass)_gcvConfig.GetRow(e.RowHandle);
                if (legendUser.LegendStatus.Status == Status.Fail)
                {
                    if (legendUser.LegendStatus.Error != null)
                    {
                        e.Info.ImageIndex = -1;
                        e.Painter.DrawObject(e.Info);
                        Rectangle rectangle = e.Bounds;
                        rectangle.Inflate(-1, -1);
                        Image errorIcon = DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider.GetErrorIconInternal(DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                        var x = rectangle.X + (rectangle.Width - errorIcon.Width) / 2;
                        var y = rectangle.Y + (rectangle.Height - errorIcon.Height) / 2;
                        e.Cache.DrawImageUnscaled(errorIcon, x, y);
                        // Handled stops the grid from painting its default indicator over the
                        // icon.
                        e.Handled = true;
                    }
                }
            }

        }
        /// <summary>
        /// Shows the stored error message of the first selected or focused row when its status is
        /// Fail and an Error is present.
        /// </summary>
        private void OnErrorDetails_ItemClick(object sender, ItemClickEventArgs e)
        {
            LegendConfigurationsUserDisplayClass legendItem = GetFirstSelectedConfig();
            if (legendItem.LegendStatus.Status == Status.Fail)
            {
                if (legendItem.LegendStatus.Error != null)
                {
                    ShowError(legendItem.LegendStatus.Error.Message);
                }
            }
        }
        #endregion

        #region Generic Utils

        /// <summary>
        /// Shows the exception in the shared dialog under the Legend Configurations title and logs
        /// it.
        /// </summary>
        private void ShowError(Exception ex)
        {
            GenericDialog.ShowError(304, this, PlantToolsResources.LegendConfigurations, ex);
            Log.Error(ex.Message, ex);
        }
        /// <summary>
        /// Message-only variant of ShowError; also logs the text.
        /// </summary>
        private void ShowError(string msg)
        {
            GenericDialog.ShowError(305, this, PlantToolsResources.LegendConfigurations, msg);
            Log.Error(msg);
        }

        /// <summary>
        /// Builds HTML super tips for two sources: detail labels with a non-empty ToolTip get a
        /// resource title plus that text, and grid cells or row indicators get the legend name, the
        /// space type description when over the Type column, the italic file name and, on error, a
        /// separator and the bold message with an error icon. e.Info is only set when an object, a
        /// tip and a title are all present.
        /// </summary>
        private void OnConfig_Tooltip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            object tipObj = null;
            string tipTitle = null;
            SuperToolTip superTip = null;
            if (e.SelectedControl is LabelControl lblC)
            {
                string toolTip = lblC.ToolTip;
                if (!string.IsNullOrEmpty(toolTip))
                {
                    tipObj = lblC;
                    tipTitle = lblC.Text;
                    string toolTipTitle = null;
                    string toolTipDescri = null;
                    if (lblC == _lblTitelBlkAttributeName || lblC == _lblTitelBlkAttributeValue)
                    {
                        toolTipTitle = PlantToolsResources.Details_TitelBlk;
                        toolTipDescri = toolTip;
                    }
                    else if (lblC == _lblSpaceTypeAttributeName || lblC == _lblSpaceTypeAttributeValue)
                    {
                        toolTipTitle = PlantToolsResources.Details_SpaceType;
                        toolTipDescri = toolTip;
                    }
                    else if (lblC == _lblClassAttributeName || lblC == _lblClassAttributeValue)
                    {
                        toolTipTitle = PlantToolsResources.Details_Class;
                        // Each class goes onto its own line; example: "A, B, C" becomes "A, "
                        // newline "B, " newline "C".
                        toolTipDescri = toolTip.Replace(", ", ", " + Environment.NewLine);
                    }

                    // Labels outside the three known pairs get no title, so no tip is built for
                    // them.
                    if (!string.IsNullOrWhiteSpace(toolTipTitle) && !string.IsNullOrWhiteSpace(toolTipDescri))
                    {
                        superTip = new SuperToolTip();
                        superTip.AllowHtmlText = DefaultBoolean.True;
                        superTip.FixedTooltipWidth = false;
                        ToolTipTitleItem superTipTitle = new ToolTipTitleItem();
                        superTipTitle.Text = toolTipTitle;
                        superTip.Items.Add(superTipTitle);

                        ToolTipItem superTipDescri = new ToolTipItem();
                        superTipDescri.Text = toolTipDescri;
                        superTip.Items.Add(superTipDescri);
                    }
                }
            }
            else if (e.SelectedControl == _gccConfig)
            {
                GridView view = _gccConfig.GetViewAt(e.ControlMousePosition) as GridView;
                if (view != null)
                {
                    var hitInfo = view.CalcHitInfo(e.ControlMousePosition);
                    if (hitInfo.HitTest == GridHitTest.RowIndicator || hitInfo.HitTest == GridHitTest.RowCell)
                    {
                        // The handle comes from the hit test; a null row gives no tip.
                        LegendConfigurationsUserDisplayClass legendUser = (LegendConfigurationsUserDisplayClass)_gcvConfig.GetRow(hitInfo.RowHandle);
                        if (legendUser != null)
                        {
                            tipTitle = legendUser.Handler.LegendConfigFileName;
                            string errorMsg = null;
                            if (legendUser.LegendStatus.Error != null)
                            {
                                errorMsg = legendUser.LegendStatus.Error.Message;
                            }

                            // A blank file name suppresses the grid tooltip even for a valid row.
                            if (!string.IsNullOrWhiteSpace(tipTitle))
                            {
                                string legendName = legendUser.LegendName ?? "";

                                superTip = new SuperToolTip();
                                superTip.AllowHtmlText = DefaultBoolean.True;
                                superTip.FixedTooltipWidth = false;
                                ToolTipTitleItem superTipTitle = new ToolTipTitleItem();
                                superTipTitle.Text = legendName;
                                superTip.Items.Add(superTipTitle);

                                // Over the Type column the description and a blank spacer item
                                // precede the file name.
                                if (hitInfo.Column == _gvcConfigType)
                                {
                                    string spaceTypeDes = legendUser.SpaceTypeDescription ?? "";

                                    ToolTipItem superTipSpaceType = new ToolTipItem();
                                    superTipSpaceType.Text = spaceTypeDes;
                                    superTip.Items.Add(superTipSpaceType);

                                    ToolTipItem superTipEmpty = new ToolTipItem();
                                    superTipEmpty.Text = string.Empty;
                                    superTip.Items.Add(superTipEmpty);
                                }

                                // AllowHtmlText is on, so the italic and bold tags render as
                                // formatting.
                                string filenameMsg = "<i>" + tipTitle + "</i>";
                                ToolTipItem superTipSecondTitle = new ToolTipItem();
                                superTipSecondTitle.Text = filenameMsg;
                                superTip.Items.Add(superTipSecondTitle);

                                if (!string.IsNullOrWhiteSpace(errorMsg))
                                {
                                    ToolTipSeparatorItem superTipSeparator = new ToolTipSeparatorItem();
                                    superTip.Items.Add(superTipSeparator);

                                    string errorMessage = "<b>" + errorMsg + "</b>";
                                    ToolTipItem superTipDescri = new ToolTipItem();
                                    superTipDescri.Text = errorMessage;
                                    superTipDescri.ImageOptions.Image = PlantToolsResources.SysIcon_Error_16x16;
                                    superTip.Items.Add(superTipDescri);
                                }

                                // The key is the hit type plus row handle, such as "RowCell3", so
                                // moving to another row or between the cell and indicator areas
                                // shows a fresh tip.
                                tipObj = hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString();
                            }
                        }

                    }
                }
            }

            if (tipObj != null && superTip != null && !string.IsNullOrWhiteSpace(tipTitle))
            {
                ToolTipControlInfo info_A = new ToolTipControlInfo(tipObj, tipTitle);
                info_A.ToolTipType = ToolTipType.SuperTip;
                info_A.SuperTip = superTip;
                e.Info = info_A;
            }
        }
        /// <summary>
        /// Widens super tips to the widest ToolTipItem, measured as its image width plus rendered
        /// text width, plus DistanceBetweenItems; the height is kept as calculated. Example: text
        /// widths 120 and 200 and an error line of a 16-pixel icon with 150 of text give 200 plus
        /// the spacing.
        /// </summary>
        private void OnConfig_Tooltip_CalcSize(object sender, ToolTipControllerCalcSizeEventArgs e)
        {
            if (e.ShowInfo.SuperTip == null) return;
            int imageWidth = 0;
            int imageHeight = 0;
            int textWidth = 0;
            int totalWidth = 0;

            System.Drawing.Graphics fmtGraphics = this.CreateGraphics();
            foreach (BaseToolTipItem item in e.ShowInfo.SuperTip.Items)
            {
                // Exact type match, so title and separator items do not take part in the width.
                if (item.GetType() == typeof(ToolTipItem))
                {
                    ToolTipItem itemData = (ToolTipItem)item;
                    Image tipImage = itemData.Image;
                    if (tipImage != null)
                    {
                        imageWidth = tipImage.Width;
                        imageHeight = imageHeight + tipImage.Height;
                    }
                    string description = itemData.Text;
                    if (description != null)
                    {
                        textWidth = Convert.ToInt32(fmtGraphics.MeasureString(description, e.ShowInfo.Appearance.Font).Width);
                    }
                    if ((imageWidth + textWidth) > totalWidth)
                    {
                        totalWidth = imageWidth + textWidth;
                    }
                }

            }

            e.Size = new System.Drawing.Size(totalWidth + e.ShowInfo.SuperTip.DistanceBetweenItems, e.Size.Height);
        }

        #endregion

        #region Update Controls
        /// <summary>
        /// New and Import are always enabled, Edit only with exactly one selected row, Delete with
        /// one or more; the focused row alone does not enable Edit or Delete.
        /// </summary>
        private void UpdateConfigActions()
        {
            var selRows = _gcvConfig.GetSelectedRows();

            _bbiNewConfig.Enabled = _bbiNewConfig.Enabled= true;
            _bbiImportConfig.Enabled = true;
            _bbiEditConfig.Enabled = selRows.Length > 0 && selRows.Length == 1; //only if exactly one item is selected
            _bbiDeleteConfig.Enabled = selRows.Length > 0;
        }
        #endregion

        #region CU
        #region General
        /// <summary>
        /// Yes/No confirmation under the Legend Configurations title; HandleDeleteConfig proceeds
        /// only on Yes.
        /// </summary>
        private DialogResult ShowYNQuestion(string msg)
        {
            return GenericDialog.ShowYNQuestion(306, this, PlantToolsResources.LegendConfigurations, msg);
        }
        
        #endregion

        #region Legend Config
        /// <summary>
        /// Collects handler names in manager order, skipping Fail status and duplicates. Example: A
        /// (Success), B (Fail), A (Disabled) gives ["A"].
        /// </summary>
        private List<string> GetList()
        {
            List<string> checkErr = new List<string>();
            foreach (var legend in _legendConfigsMng.LegendConfigurationHandlers)
            {
                if (legend.LegendStatus.Status != Status.Fail && !checkErr.Contains(legend.Name))
                {
                    checkErr.Add(legend.Name);
                }
            }

            return checkErr;
        }

        /// <summary>
        /// Selection changes refresh both the buttons and the details panel.
        /// </summary>
        private void OnConfig_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateConfigActions();
            UpdateConfigurationFields();

        }

        /// <summary>
        /// Focus changes do the same, since GetFirstSelectedConfig falls back to the focused row.
        /// </summary>
        private void OnConfig_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            UpdateConfigActions();
            UpdateConfigurationFields();
        }

        /// <summary>
        /// Only the Disabled column may open an in-place editor; every other column's editor is
        /// cancelled.
        /// </summary>
        private void OnConfigs_ShowingEditor(object sender, CancelEventArgs e)
        {
            GridView gridView = sender as GridView;
            if(gridView.FocusedColumn != _gvcConfigDisabled)
            {
                e.Cancel = true;
            }

        }

        /// <summary>
        /// Colours every cell by its row's status: NotInitialized and Success share the Question
        /// colour, Disabled uses the disabled text colour, Fail the Critical colour; any other
        /// status throws ArgumentOutOfRangeException.
        /// </summary>
        private void OnConfigs_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            LegendConfigurationsUserDisplayClass gridValueList = (LegendConfigurationsUserDisplayClass)_gcvConfig.GetRow(e.RowHandle);
            if (gridValueList != null)
            {
                switch (gridValueList.LegendStatus.Status)
                {
                    case Status.NotInitialized:
                    case Status.Success:
                        e.Appearance.ForeColor = DXSkinColors.ForeColors.Question;
                        break;
                    case Status.Disabled:
                        e.Appearance.ForeColor = DXSkinColors.ForeColors.DisabledText;
                        break;
                    case Status.Fail:
                        e.Appearance.ForeColor = DXSkinColors.ForeColors.Critical;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

        }

        /// <summary>
        /// Re-runs the same best fit as UpdateConfigList whenever the grid is resized; attached in
        /// SetCurrentProject, and errors are only logged.
        /// </summary>
        private void OnConfig_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                _gcvConfig.OptionsView.ColumnAutoWidth = false;
                _gcvConfig.OptionsView.BestFitMaxRowCount = -1;
                _gcvConfig.BestFitColumns();

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        #endregion
        #endregion

        #region Resizing
        private void OnMainTableLayoutPanel_Resize(object sender, EventArgs e)
        {
        }        
        #endregion

        #endregion
        /// <summary>
        /// Called on shutdown: each configuration with changes is saved, the rest have their
        /// external files registered under "LegendConfiguration", and null handlers or
        /// configurations are skipped. The collection is saved afterwards even when no manager is
        /// set.
        /// </summary>
        public void ClosingInProgress()
        {
            if (_legendConfigsMng != null)
            {
                foreach (ILegendConfigurationHandler handler in _legendConfigsMng.LegendConfigurationHandlers)
                {
                    LegendConfiguration conf = handler?.LegendConfig;
                    if (conf == null) continue;

                    if (conf.HasChanges())
                    {
                        conf.Save(false);
                    }
                    else
                    {
                        SettingsBase.EnsureExternalFilesRegisteredInMisc(conf, "LegendConfiguration");
                    }
                }
            }

            SettingsManager.Instance.LegendConfigurationCollection.Save(false);
        }
    }
}
