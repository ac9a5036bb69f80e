/*
 * Shows the link configurations of a plant project in a grid and lets the user create, import,
 * edit, delete, enable and disable them. SetCurrentProject hands in the project and the
 * configuration manager. Without that call, most actions return early. New, import, delete and a
 * confirmed edit all follow the same path: write the configuration file, update the manager's
 * handlers and the shared SettingsManager collection, save that collection, then rebuild the grid
 * with UpdateConfigList, followed by UpdateConfigActions and UpdateSelectedConfigFields. The
 * details panel, the toolbar state and the context menu follow the first selected row, or the
 * focused row when nothing is selected, while row colors, indicator icons and tooltips come from
 * each handler's status and disabled flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using log4net;

using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.NonSpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantSpecDrivenCommon.Wizard;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Wizard;
using ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType;

namespace FenroNor.PlantSpecDriven
{
    public partial class ConfigurationsUserControl : XtraUserControl
    {
        #region Private Members
        /// <summary>
        /// Project passed in by SetCurrentProject; the wizards, the import folder and the non-spec
        /// data source shown in the details panel all read it.
        /// </summary>
        private IPlantProject_ _project = null;
        /// <summary>
        /// Configuration manager whose LinkHandlers list feeds the grid; it stays null until
        /// SetCurrentProject, and most handlers return early while it is null.
        /// </summary>
        private IConfigsManager _configsMng = null;
        /// <summary>
        /// Handed to the wizard when a configuration is created or a spec-driven one is edited; the
        /// non-spec edit passes false instead.
        /// </summary>
        private bool _allowAddingNewPropertiesForMappedFields;
        /// <summary>
        /// Fetches the logger from the shared helper on every access, so no logger instance is
        /// stored in the control.
        /// </summary>
        private static ILog Log
        {
            get { return PlantToolLogger.LogHelper.Log(); }
        }
        #endregion Private Members

        #region Construction Functions
        /// <summary>
        /// Subscribes to language changes, builds the designer layout, then applies localized texts
        /// and images; no project is attached yet, so the grid starts empty.
        /// </summary>
        public ConfigurationsUserControl()
        {
            // Register to handle language changes
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // Removing the handler before adding it means the language event calls Localize only
            // once for this control, even if this code runs again.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Initialize the component
            InitializeComponent();

            // Register for events
            _gcvConfig.MouseUp -= OnConfig_MouseUp;
            // MouseUp is wired here rather than in the designer; it lets one click on the Disabled
            // column apply to a whole multi-row selection.
            _gcvConfig.MouseUp += OnConfig_MouseUp;

            // Set the form texts
            Localize();

            // Set visual style
            SetVisualStyle();
        }
        #endregion Construction Functions

        #region Public Properties
        /// <summary>
        /// Hidden from designer serialization, so the value is only set from code at run time and
        /// never written into a parent's designer file.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowAddingNewPropertiesForMappedFields
        {
            get { return _allowAddingNewPropertiesForMappedFields; }
            set { _allowAddingNewPropertiesForMappedFields = value; }
        }

        #endregion Public Properties

        #region Public Functions
        #region SetCurrentProject
        /// <summary>
        /// Attaches a project and its manager, forces a fresh load of the handlers, and refreshes
        /// grid, toolbar and details in that order, so the details read the newly focused row.
        /// </summary>
        public void SetCurrentProject(IPlantProject_ project, IConfigsManager manager)
        {
            // Unsubscribing first keeps a single SizeChanged subscription when a project is
            // attached more than once.
            _gccConfig.SizeChanged -= OnConfig_SizeChanged;
            _gccConfig.SizeChanged += OnConfig_SizeChanged;

            _project = project;
            _configsMng = manager;

            // Reset backing field to reload
            SettingsManager.Instance.SpecDrivenLinkConfigurationCollection = null;
            // Reload the handlers before UpdateConfigList, because the list is built from
            // _configsMng.LinkHandlers.
            _configsMng.ReloadLinkHandlers(false);

            // UpdateConfigList sets selection and focus, and UpdateConfigActions and
            // UpdateSelectedConfigFields then read that selection, so this order matters.
            UpdateConfigList();
            UpdateConfigActions();

            UpdateSelectedConfigFields();
        }
        #endregion SetCurrentProject

        #region EnableFunctionality
        /// <summary>
        /// Switches the grid and all five toolbar buttons together. UpdateConfigActions later sets
        /// New, Import, Edit and Delete again from the current selection.
        /// </summary>
        public void EnableFunctionality(bool enable)
        {
            _gccConfig.Enabled = enable;

            _bbiNewConfig.Enabled = enable;

            _bbiEditConfig.Enabled = enable;
            _bbiDeleteConfig.Enabled = enable;
            _bbiImportConfig.Enabled = enable;

            _bbiRefreshConfig.Enabled = enable;
        }
        #endregion

        #region DisableFunctionality
        public void DisableFunctionality()
        {
            EnableFunctionality(false);
        }
        #endregion DisableFunctionality

        #region EnableFunctionality
        public void EnableFunctionality()
        {
            EnableFunctionality(true);
        }
        #endregion EnableFunctionality

        #region Localize
        /// <summary>
        /// Reapplies every caption from the resources; value labels are blanked and then refilled
        /// by UpdateSelectedConfigFields for the current row.
        /// </summary>
        public void Localize()
        {
            // Panel texts
            _grbDetails.Text = PlantToolsResources.Details;

            _lblDataSourceAttributeName.Text = PlantToolsResources.Details_Datasource;
            _lblClassAttributeName.Text = PlantToolsResources.Details_Class;

            // Tools
            _bbiNewConfig.Caption = PlantToolsResources.NewText;
            _bbiEditConfig.Caption = PlantToolsResources.Edit;
            _bbiDeleteConfig.Caption = PlantToolsResources.DeleteText;
            _bbiImportConfig.Caption = PlantToolsResources.Configs_ImportFiles;
            _bbiRefreshConfig.Caption = PlantToolsResources.Refresh;

            // Menu items
            _bbiNewConfig_Menu.Caption = PlantToolsResources.NewText;
            _bbiEditConfig_Menu.Caption = PlantToolsResources.Edit;
            _bbiDeleteConfig_Menu.Caption = PlantToolsResources.DeleteText;
            _bbiImportConfig_Menu.Caption = PlantToolsResources.Configs_ImportFiles;
            _bbiRefreshConfig_Menu.Caption = PlantToolsResources.Refresh;

            _bbiDisableConfig_Menu.Caption = PlantToolsResources.Disable;
            _bbiEnableConfig_Menu.Caption = PlantToolsResources.Enable;
            _bbiErrorDetails_Menu.Caption = PlantToolsResources.ErrorDetails;

            // Group texts
            _grbDetails.Text = PlantToolsResources.Details;
            _lblDataSourceAttributeName.Text = PlantToolsResources.Details_Datasource;
            // Value labels hold data rather than captions, so they are cleared here and filled
            // again from the selected configuration at the end of this method.
            _lblDataSourceAttributeValue.Text = string.Empty;
            _lblLinkTypeAttributeLName.Text = PlantToolsResources.Details_LinkType;
            _lblLinkTypeAttributeLValue.Text = string.Empty;
            _lblClassAttributeName.Text = PlantToolsResources.Details_Class;
            _lblClassAttributeValue.Text = string.Empty;

            // Columns text
            _gvcConfigName.Caption = PlantToolsResources.NameColumn;
            _gvcConfigType.Caption = PlantToolsResources.TypeColumn;
            _gvcConfigStatus.Caption = PlantToolsResources.StatusColumn;
            _gvcConfigDisabled.Caption = PlantToolsResources.DisabledColumn;

            // Update header texts
            UpdateSelectedConfigFields();
        }
        #endregion Localize
        #endregion Public Functions

        #region Private Functions
        /// <summary>
        /// Raised through the static language-changed event subscribed in the constructor.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }
        
        #region UpdateConfigList
        /// <summary>
        /// Rebuilds the grid rows from the manager's handlers and restores selection. A null
        /// selectHandler selects and focuses the first row. A given list selects the matching rows
        /// and focuses the first of them, so an empty list leaves nothing selected and focus at -1.
        /// </summary>
        private void UpdateConfigList(List<ConfigurationsUserDisplayClass> selectHandler = null)
        {
            // The data source is cleared before the early return, so without a manager the grid
            // shows no rows rather than stale ones.
            _gccConfig.DataSource = null;

            if (_configsMng == null) return;

            // Reload configs files from disk
            List<string> configFilesLinkHandlers = new List<string>();
            List<IConfigHandler> linkHAndlersToRemove = new List<IConfigHandler>();
            List<ConfigurationsUserDisplayClass> displayed = new List<ConfigurationsUserDisplayClass>();

            foreach (IConfigHandler handler in _configsMng.LinkHandlers)
            {
                // Each rebuild reloads every handler's configuration from disk, so the status and
                // flags shown reflect the current files.
                handler.ReloadLinkConfig();

                // A disabled link is marked Disabled unless it failed. A Success handler with
                // LinkDisabled true becomes Disabled, while a Fail stays Fail so its error icon
                // and tooltip remain visible.
                if (handler.ConfigStatus.Status != Status.Fail && handler.LinkDisabled)
                {
                    handler.ConfigStatus.Status = Status.Disabled;
                }

                // Each row wraps its handler; the grid columns bind to paths through it such as
                // Handler.ConfigStatus.Description and Handler.LinkDisabled.
                displayed.Add(new ConfigurationsUserDisplayClass(handler));

                string linkConfigFileName = handler.LinkConfigFileName;
                configFilesLinkHandlers.Add(linkConfigFileName);
            }

            foreach (IConfigHandler configToRemove in linkHAndlersToRemove)
            {
                _configsMng.LinkHandlers.Remove(configToRemove);
            }

            // The list is assigned only after every handler has been reloaded and its status
            // adjusted.
            _gccConfig.DataSource = displayed;

            // Turning off auto width and setting BestFitMaxRowCount to -1 makes BestFitColumns
            // size each column from all rows, not just the visible ones.
            _gcvConfig.OptionsView.ColumnAutoWidth = false;
            _gcvConfig.OptionsView.BestFitMaxRowCount = -1;
            _gcvConfig.BestFitColumns();

            // With no rows there is nothing to select, so focus is left as the grid sets it.
            if (_gcvConfig.RowCount > 0)
            {
                int firstSelectedRowhandle = -1;
                _gcvConfig.ClearSelection();
                // Row handles for the requested configurations are found with FindRow against the
                // new data source objects.
                if (selectHandler != null)
                {
                    foreach (ConfigurationsUserDisplayClass handler in selectHandler)
                    {
                        int rowHandle = _gcvConfig.FindRow(handler);
                        _gcvConfig.SelectRow(rowHandle);
                        // Only the first handle found becomes the focused row; the others stay
                        // selected without focus.
                        if (firstSelectedRowhandle == -1) firstSelectedRowhandle = rowHandle;
                    }
                }
                else
                {
                    // Default after a plain reload: the first row is both selected and focused.
                    _gcvConfig.SelectRow(0);
                    firstSelectedRowhandle = 0;
                }

                // Setting focus raises FocusedRowChanged, which refreshes the toolbar state and
                // details for this row.
                _gcvConfig.FocusedRowHandle = firstSelectedRowhandle;
            }
        }
        #endregion UpdateConfigList

        #region SetVisualStyle
        /// <summary>
        /// Assigns toolbar and menu images from the shared resources; run once from the
        /// constructor.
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

            // The Refresh button and menu item are kept hidden; reloading is reached through
            // ReloadOnRefresh instead.
            _bbiRefreshConfig.Visibility = BarItemVisibility.Never;
            _bbiRefreshConfig_Menu.Visibility = BarItemVisibility.Never;
        }
        #endregion SetVisualStyle

        #region GetFirstSelectedConfig
        /// <summary>
        /// Returns the row object behind the first selected row, falling back to the focused row
        /// when nothing is selected; null when neither is a valid data row.
        /// </summary>
        private ConfigurationsUserDisplayClass GetFirstSelectedConfig()
        {
            ConfigurationsUserDisplayClass conf = null;

            int[] selected = _gcvConfig.GetSelectedRows();
            int rowHandle = -1;

            // GetSelectedRows lists handles in selection order, so the first entry is the first
            // row the user selected, not necessarily the topmost one.
            if (selected.Length > 0)
            {
                rowHandle = selected[0];
            }
            else
            {
                rowHandle = _gcvConfig.FocusedRowHandle;
            }

            // Negative handles, including -1 for no focus, are not data rows, so they give null
            // instead of a GetRow call.
            if (rowHandle > -1)
            {
                conf = _gcvConfig.GetRow(rowHandle) as ConfigurationsUserDisplayClass;
            }

            return conf;
        }
        #endregion GetFirstSelectedConfig

        #region ShowWizardForm
        /// <summary>
        /// Shows the wizard modally, skinned to the current color scheme with its help source, and
        /// disposes the form once it closes.
        /// </summary>
        private static DialogResult ShowWizardForm(LinkConfigWizard wizard)
        {
            using (var wizardForm = new WizardForm(wizard, AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName(), PlantToolsResources.PSDLinkConfigWizard_HelpSource))
            {
                return wizardForm.ShowDialog();
            }
        }
        #endregion ShowWizardForm

        #region UpdateSelectedConfigFields
        /// <summary>
        /// Refills the details panel from the first selected configuration. Spec-driven links show
        /// their data source file and class list; non-spec links show the project's database file
        /// and one class. Errors are logged only, so a failure leaves blank labels without a
        /// dialog.
        /// </summary>
        private void UpdateSelectedConfigFields()
        {
            try
            {
                // Everything is cleared first, so each early return below leaves an empty panel
                // with no stale tooltips.
                _lblDataSourceAttributeValue.Text = string.Empty;
                _toolTipProvider.SetToolTip(_lblDataSourceAttributeName, null);
                _toolTipProvider.SetToolTip(_lblDataSourceAttributeValue, null);

                _lblClassAttributeValue.Text = string.Empty;
                _toolTipProvider.SetToolTip(_lblClassAttributeName, null);
                _toolTipProvider.SetToolTip(_lblClassAttributeValue, null);

                _lblLinkTypeAttributeLValue.Text = null;

                // When nothing is selected or focused, the panel stays blank.
                ConfigurationsUserDisplayClass config = GetFirstSelectedConfig();
                if (config == null) return;

                IConfigHandler handler = config.Handler;
                if (handler == null) return;

                // The two link kinds read different configuration types; a handler that is neither
                // spec nor non-spec leaves the panel blank.
                if (handler.IsSpecLink)
                {
                    SpecDrivenLinkConfiguration spcLinkConfig = handler.Configuration as SpecDrivenLinkConfiguration;
                    if (spcLinkConfig == null) return;

                    _lblDataSourceAttributeValue.Text = spcLinkConfig.DataSourceSettings.DataSourceFileName;
                    _toolTipProvider.SetToolTip(_lblDataSourceAttributeName, spcLinkConfig.DataSourceSettings.DataSourceFileNameInternal);
                    _toolTipProvider.SetToolTip(_lblDataSourceAttributeValue, spcLinkConfig.DataSourceSettings.DataSourceFileNameInternal);

                    string classValue = string.Empty;
                    // Class names are joined with a comma and space; for example Pump and Valve
                    // give "Pump, Valve", and an empty list gives an empty label.
                    foreach (string className in spcLinkConfig.ClassSelectedSettings.ClassNames)
                    {
                        classValue += (string.IsNullOrWhiteSpace(classValue) ? string.Empty : ", ") + className;
                    }
                    _lblClassAttributeValue.Text = classValue;
                    _toolTipProvider.SetToolTip(_lblClassAttributeName, classValue);
                    _toolTipProvider.SetToolTip(_lblClassAttributeValue, classValue);

                    _lblLinkTypeAttributeLValue.Text = PlantToolsResources.ConfigurationType_SpecDriven;
                    _toolTipProvider.SetToolTip(_lblLinkTypeAttributeLName, PlantToolsResources.ConfigurationType_SpecDriven_Description);
                    _toolTipProvider.SetToolTip(_lblLinkTypeAttributeLValue, PlantToolsResources.ConfigurationType_SpecDriven_Description);
                }
                else if (handler.IsNonSpecLink)
                {
                    NonSpecDrivenLinkConfiguration nonSpecLinkConfig = handler.Configuration as NonSpecDrivenLinkConfiguration;
                    if (nonSpecLinkConfig == null) return;

                    // Non-spec links take their data source from the project's P&ID database file,
                    // so this branch needs _project to be set.
                    string dsFileName = _project.PnIdProjectPart.GetDatabaseFile();
                    _lblDataSourceAttributeValue.Text = dsFileName;
                    _toolTipProvider.SetToolTip(_lblDataSourceAttributeName, dsFileName);
                    _toolTipProvider.SetToolTip(_lblDataSourceAttributeValue, dsFileName);

                    _lblClassAttributeValue.Text = nonSpecLinkConfig.PIDClassName;
                    _toolTipProvider.SetToolTip(_lblClassAttributeName, nonSpecLinkConfig.PIDClassName);
                    _toolTipProvider.SetToolTip(_lblClassAttributeValue, nonSpecLinkConfig.PIDClassName);

                    _lblLinkTypeAttributeLValue.Text = PlantToolsResources.ConfigurationType_NonSpecDriven;
                    _toolTipProvider.SetToolTip(_lblLinkTypeAttributeLName, PlantToolsResources.ConfigurationType_NonSpecDriven_Description);
                    _toolTipProvider.SetToolTip(_lblLinkTypeAttributeLValue, PlantToolsResources.ConfigurationType_NonSpecDriven_Description);
                }
            }
            catch (Exception ex)
            {
                // Logged rather than shown, because this runs on every selection or focus change.
                Log.Error(ex.Message, ex);
            }
        }
        #endregion UpdateSelectedConfigFields

        #region OnNewConfig_Click
        private void OnNewConfig_Click(object sender, ItemClickEventArgs e)
        {
            HandleNewConfig();
        }
        #endregion OnNewConfig_Click

        #region HandleNewConfig
        /// <summary>
        /// Runs the wizard for a new configuration. When the user confirms, the result is saved to
        /// its own file, registered with the manager and the settings collection, and the
        /// collection is saved. The grid is then rebuilt with the new row selected. A cancelled
        /// wizard changes nothing.
        /// </summary>
        private void HandleNewConfig()
        {
            try
            {
                if (_configsMng == null) return;

                // Create wizard and form
                using (var wizard = new LinkConfigWizard(_project, _configsMng, null, _allowAddingNewPropertiesForMappedFields, true))
                {
                    // Show wizard
                    DialogResult result = ShowWizardForm(wizard);

                    // If not OK exit
                    if (result != DialogResult.OK) return;

                    // The wizard fills either SpecDrivenConfig or NonSpecDrivenConfig; when it
                    // fills neither, handler stays null and no configuration is added.
                    IConfigHandler handler = null;
                    string fullFileName = null;
                    // Spec-driven is checked first, so it wins if the wizard ever fills both.
                    if (wizard.SpecDrivenConfig != null)
                    {
                        handler = HandleNewConfig_SpecDrivenConfig(wizard.SpecDrivenConfig, out fullFileName);
                    }
                    else if (wizard.NonSpecDrivenConfig != null)
                    {
                        handler = HandleNewConfig_NonSpecDrivenConfig(wizard.NonSpecDrivenConfig, out fullFileName);
                    }

                    // A list rather than null is passed on, so when no handler is added
                    // UpdateConfigList selects no row instead of the first one.
                    List<ConfigurationsUserDisplayClass> selectHandler = new List<ConfigurationsUserDisplayClass>();
                    HandleNewConfig(handler, ref selectHandler, fullFileName);

                    // The settings collection is saved even when nothing was added, writing its
                    // current state back.
                    SettingsManager.Instance.SpecDrivenLinkConfigurationCollection.Save(true);

                    // The rebuild selects and focuses the new configuration when HandleNewConfig
                    // added one to selectHandler.
                    UpdateConfigList(selectHandler);
                    UpdateConfigActions();

                    UpdateSelectedConfigFields();
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
                Log.Error(ex.Message, ex);
            }
        }
        #endregion HandleNewConfig

        #region HandleNewConfig_SpecDrivenConfig
        /// <summary>
        /// Saves a spec-driven configuration to its file, then registers that file with the manager
        /// as a SpecDriven handler. It returns null when the manager or config is missing, or when
        /// the save throws before a handler exists.
        /// </summary>
        private IConfigHandler HandleNewConfig_SpecDrivenConfig(SpecDrivenLinkConfiguration specDrivenConfig, out string fullFileName)
        {
            fullFileName = null;
            IConfigHandler handler = null;
            try
            {
                if (_configsMng != null && specDrivenConfig != null)
                {
                    // Create new handler
                    fullFileName = specDrivenConfig.Save(-1);
                    // The manager needs the file on disk, so the save above must come first.
                    handler = _configsMng.AddNewConfig(ConfigurationType.SpecDriven, fullFileName);
                }

                return handler;
            }
            catch (Exception ex)
            {
                // The error is shown here and the caller carries on with the returned handler,
                // which may be null.
                ShowError(ex);
                Log.Error(ex.Message, ex);
                return handler;
            }
        }
        #endregion HandleNewConfig_SpecDrivenConfig

        #region HandleNewConfig_NonSpecDrivenConfig
        /// <summary>
        /// Same steps as the spec-driven version, registering the saved file as a NonSpecDriven
        /// handler.
        /// </summary>
        private IConfigHandler HandleNewConfig_NonSpecDrivenConfig(NonSpecDrivenLinkConfiguration nonSpecDrivenConfig, out string fullFileName)
        {
            fullFileName = null;
            IConfigHandler handler = null;
            try
            {
                if (_configsMng != null && nonSpecDrivenConfig != null)
                {
                    // Create new handler
                    fullFileName = nonSpecDrivenConfig.Save(-1);
                    handler = _configsMng.AddNewConfig(ConfigurationType.NonSpecDriven, fullFileName);
                }

                return handler;
            }
            catch (Exception ex)
            {
                ShowError(ex);
                Log.Error(ex.Message, ex);
                return handler;
            }
        }
        #endregion HandleNewConfig_NonSpecDrivenConfig

        #region HandleNewConfig
        /// <summary>
        /// Registers an added handler's file in the settings collection and queues a row object for
        /// it so UpdateConfigList can select it; a null handler or a blank file name adds nothing.
        /// </summary>
        private void HandleNewConfig(IConfigHandler handler, ref List<ConfigurationsUserDisplayClass> selectHandler, string fullFileName = null)
        {
            try
            {
                if (handler != null)
                {
                    // Without an explicit file name, the handler's own configuration file name is
                    // used.
                    if (string.IsNullOrWhiteSpace(fullFileName))
                    {
                        fullFileName = handler.LinkConfigFileName;
                    }

                    if (!string.IsNullOrWhiteSpace(fullFileName))
                    {
                        // Registration uses the full file path; delete and rename remove entries
                        // by that same path.
                        SettingsManager.Instance.SpecDrivenLinkConfigurationCollection.Add(fullFileName, true);

                        // The list is passed by ref, so a null list from the caller can be created
                        // here and handed back.
                        if (selectHandler == null) selectHandler = new List<ConfigurationsUserDisplayClass>();

                        selectHandler.Add(new ConfigurationsUserDisplayClass(handler));
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
                Log.Error(ex.Message, ex);
            }
        }
        #endregion HandleNewConfig

        #region OnImportConfig_Click
        private void OnImportConfig_Click(object sender, ItemClickEventArgs e)
        {
            HandleImportConfig();
        }
        #endregion OnImportConfig_Click

        #region HandleImportConfig
        /// <summary>
        /// Imports .sdc files chosen through the zip-aware import dialog. Each file is copied next
        /// to the settings file and its type is detected. Recognized files are registered like new
        /// configurations, then the collection is saved and the grid rebuilt with the imported rows
        /// selected. The temporary folder is removed in every case.
        /// </summary>
        private void HandleImportConfig()
        {
            string tmpInFolder = null;
            string[] sdcFiles = null;
            try
            {
                // The project folder is optional here; a null project passes null to the file
                // manager.
                PTZipFileManager zipFileManager = new PTZipFileManager(_project?.ProjectFolder);

                // The dialog returns the chosen files and any temporary folder used to unpack
                // them; cancel ends the import before anything is copied.
                DialogResult dlgResult = zipFileManager.ShowImportDialog(".sdc", PlantToolsResources.FileExtension_Sdc_Description, "PlantSpecDriven", out sdcFiles, out tmpInFolder, true);
                if (dlgResult != DialogResult.OK) return;

                // A confirmed dialog with no files also ends the import, and the finally block
                // still cleans up.
                if (sdcFiles == null || sdcFiles.Length == 0) return;

                var configFiles = SettingsManager.Instance.SpecDrivenLinkConfigurationCollection.Collection;

                // Imported files go to the folder of the settings file, not the project folder;
                // with no directory part the import stops.
                string projectFolder = System.IO.Path.GetDirectoryName(SettingsManager.Instance.SpecDrivenLinkConfigurationCollection.SettingsFullFileName);
                if (projectFolder == null) return;

                List<ConfigurationsUserDisplayClass> selectHandler = new List<ConfigurationsUserDisplayClass>();

                foreach (string sdcFile in sdcFiles)
                {
                    string fileName = System.IO.Path.GetFileName(sdcFile);

                    // Full File to import
                    string fullNamePath = System.IO.Path.Combine(projectFolder, fileName);

                    // Only the file name is kept, so x\Pumps.sdc lands in that folder as Pumps.sdc
                    // whatever its source path.
                    zipFileManager.ImportFile(sdcFile, fullNamePath);

                    // A file missing after the copy is skipped without a message.
                    if (zipFileManager.FileExists(fullNamePath))
                    {
                        IConfigHandler handler = null;

                        // The configuration type is read from the file itself; a file with no
                        // recognized type yields no handler and is skipped.
                        ConfigurationType? typeDescription = SpecDrivenBaseConfiguration.GetConfigurationFileType(fullNamePath);
                        if (typeDescription.HasValue)
                        {
                            handler = _configsMng.AddNewConfig(typeDescription.Value, fullNamePath);
                        }

                        if (handler != null)
                        {
                            HandleNewConfig(handler, ref selectHandler, fullNamePath);
                        }
                    }
                }

                // Saved once after the loop, so every imported file is written to the collection
                // in one save.
                SettingsManager.Instance.SpecDrivenLinkConfigurationCollection.Save(true);

                UpdateConfigList(selectHandler);
                UpdateConfigActions();

                UpdateSelectedConfigFields();
            }
            catch (Exception ex)
            {
                ShowError(ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                // Runs on success, cancel and failure, so unpacked temporary files are removed in
                // each case.
                if (!string.IsNullOrWhiteSpace(tmpInFolder)) PTZipFileManager.CleanupTempFolder(ref tmpInFolder);
            }
        }
        #endregion HandleImportConfig

        #region OnDeleteConfig_Click
        private void OnDeleteConfig_Click(object sender, ItemClickEventArgs e)
        {
            HandleDeleteConfig();
        }
        #endregion OnDeleteConfig_Click

        #region HandleDeleteConfig
        /// <summary>
        /// Deletes every selected configuration after a yes/no confirmation, then saves the
        /// settings collection and rebuilds the grid, which selects the first remaining row.
        /// </summary>
        private void HandleDeleteConfig()
        {
            try
            {
                if (_configsMng == null) return;

                int[] selected = _gcvConfig.GetSelectedRows();
                // Only selected rows count here; a focused row that is not selected is not
                // deleted.
                if (selected.Length == 0) return;

                // Any answer other than Yes leaves everything unchanged.
                if (ShowYNQuestion(PlantToolsResources.Calculations_DeleteConfirmation) != DialogResult.Yes)
                    return;

                List<ConfigurationsUserDisplayClass> configsToRemove = new List<ConfigurationsUserDisplayClass>();
                
                // Row objects are gathered before any removal, so every handle is read from the
                // same grid state.
                foreach (int rowHandle in selected)
                {
                    ConfigurationsUserDisplayClass conf = _gcvConfig.GetRow(rowHandle) as ConfigurationsUserDisplayClass;
                    configsToRemove.Add(conf);
                }

                // The inner overload rethrows, so one failure stops the remaining deletions and
                // skips the save and the rebuild below.
                foreach (ConfigurationsUserDisplayClass config in configsToRemove)
                {
                    HandleDeleteConfig(config);
                }

                SettingsManager.Instance.SpecDrivenLinkConfigurationCollection.Save(true);

                UpdateConfigList();
                UpdateConfigActions();
            }
            catch (Exception ex)
            {
                // Only the message is shown here; the inner method has already logged the
                // exception.
                ShowError(ex.Message);
            }
        }
        #endregion HandleDeleteConfig

        #region HandleDeleteConfig
        /// <summary>
        /// Removes one configuration from the settings collection, by its settings file path, and
        /// from the manager's handlers.
        /// </summary>
        private void HandleDeleteConfig(ConfigurationsUserDisplayClass handler)
        {
            try
            {
                if (_configsMng == null || handler == null) return;

                // Removal is by the configuration's SettingsFullFileName, the key it was added
                // under in HandleNewConfig.
                string fileName = handler.Handler.Configuration.SettingsFullFileName;
                SettingsManager.Instance.SpecDrivenLinkConfigurationCollection.Remove(fileName);

                _configsMng.RemoveLinkHandler(handler.Handler);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // Rethrown so the calling loop stops and reports the error.
                throw;
            }
        }
        #endregion HandleDeleteConfig

        #region OnRefreshConfig_Click
        private void OnRefreshConfig_Click(object sender, ItemClickEventArgs e)
        {
            HandleRefreshEvent();
        }
        #endregion OnRefreshConfig_Click

        #region HandleRefreshEvent
        /// <summary>
        /// Handler for the Refresh button and menu item; both are hidden by SetVisualStyle and
        /// OnConfig_BeforePopup.
        /// </summary>
        private void HandleRefreshEvent()
        {
            try
            {
                if (_configsMng == null) return;

                ReloadOnRefresh();
            }
            catch (Exception ex)
            {
                ShowError(ex);
                Log.Error(ex.Message, ex);
            }
        }
        #endregion HandleRefreshEvent
        /// <summary>
        /// Public reload: the manager re-reads its handlers, then grid, toolbar state and details
        /// refresh in the same order as SetCurrentProject, without resetting the settings
        /// collection.
        /// </summary>
        public void ReloadOnRefresh()
        {
            try
            {
                if (_configsMng != null)
                {
                    _configsMng.ReloadLinkHandlers(false);
                    UpdateConfigList();
                    UpdateConfigActions();

                    UpdateSelectedConfigFields();
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
                Log.Error(ex.Message, ex);
            }
        }

        #region OnEditConfig_Click
        private void OnEditConfig_Click(object sender, ItemClickEventArgs e)
        {
            HandleEditConfig();
        }

        /// <summary>
        /// Double-clicking a row opens the same edit wizard as the Edit button.
        /// </summary>
        private void OnConfig_DoubleClick(object sender, EventArgs e)
        {
            HandleEditConfig();
        }
        #endregion OnEditConfig_Click

        #region HandleEditConfig
        /// <summary>
        /// Edits the first selected configuration in the wizard. The handler is looked up again by
        /// file name and the settings collection must hold the file, loading it if needed. Only a
        /// confirmed wizard rebuilds the grid; the details panel is refreshed either way.
        /// </summary>
        private void HandleEditConfig()
        {
            try
            {
                if (_configsMng != null)
                {
                    ConfigurationsUserDisplayClass config = GetFirstSelectedConfig();
                    if (config != null)
                    {
                        // The manager's handler is matched by configuration file name, so the edit
                        // works on the manager's own instance rather than the grid row's.
                        IConfigHandler configHandler = _configsMng?.LinkHandlers.Find(o => o.LinkConfigFileName == config.Handler.LinkConfigFileName);
                        if (configHandler != null)
                        {
                            SpecDrivenLinkConfigurationCollection specDrivenLinkConfigurationCollection = SettingsManager.Instance.SpecDrivenLinkConfigurationCollection;

                            // ContainsSetting also reports the stored configuration type through
                            // typeDescription.
                            bool contains = specDrivenLinkConfigurationCollection.ContainsSetting(configHandler.LinkConfigFileName, out ConfigurationType? typeDescription);
                            if (!contains)
                            {
                                // A file the collection does not yet hold is loaded, then checked
                                // again; if it still is not there, the edit is skipped.
                                typeDescription = specDrivenLinkConfigurationCollection.LoadConfig(configHandler.LinkConfigFileName, true);
                                contains = specDrivenLinkConfigurationCollection.ContainsSetting(configHandler.LinkConfigFileName, out typeDescription);
                            }

                            if (contains)
                            {
                                bool refresh = false;
                                // The handler's LinkType picks the wizard branch; any other type
                                // does nothing.
                                if (configHandler.LinkType == ConfigurationType.SpecDriven)
                                {
                                    SpecDrivenLinkConfiguration spcLinkConfig = specDrivenLinkConfigurationCollection.GetSpecDrivenLinkConfigurationCollection(configHandler.LinkConfigFileName);
                                    refresh = HandleEditConfig_SpecDriven(spcLinkConfig, config, configHandler, specDrivenLinkConfigurationCollection);
                                }
                                else if(configHandler.LinkType == ConfigurationType.NonSpecDriven)
                                {
                                    NonSpecDrivenLinkConfiguration nspcLinkConfig = specDrivenLinkConfigurationCollection.GetNonSpecDrivenLinkConfigurationCollection(configHandler.LinkConfigFileName);
                                    refresh = HandleEditConfig_NonSpecDriven(nspcLinkConfig, config, configHandler, specDrivenLinkConfigurationCollection);
                                }

                                // Only a confirmed wizard returns true, so a cancel neither
                                // rebuilds the grid nor changes selection.
                                if (refresh)
                                {
                                    // A one-element list reselects and refocuses the edited
                                    // configuration after the rebuild.
                                    UpdateConfigList([config]);
                                    UpdateConfigActions();
                                }
                            }
                        }
                    }
                }

                // Runs whether or not anything was edited, so the panel matches the current row.
                UpdateSelectedConfigFields();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                ShowError(ex);
            }
        }
        #endregion HandleEditConfig

        #region HandleEditConfig
        /// <summary>
        /// Opens the wizard on an existing spec-driven configuration. On OK it saves the file and
        /// handles a rename; on cancel it copies the saved snapshot back into the object. It
        /// returns true only after a confirmed save.
        /// </summary>
        private bool HandleEditConfig_SpecDriven(SpecDrivenLinkConfiguration spcLinkConfig, ConfigurationsUserDisplayClass configurationsUserDisplayClass, IConfigHandler configHandler, SpecDrivenLinkConfigurationCollection specDrivenLinkConfigurationCollection)
        {
            bool refresh = false;
            try
            {
                if (spcLinkConfig != null && configurationsUserDisplayClass != null && configHandler != null && specDrivenLinkConfigurationCollection != null)
                {
                    string dsFile = spcLinkConfig.DataSourceSettings?.DataSourceFileNameInternal;
                    string prvName = spcLinkConfig.Name;
                    string prvFileName = configHandler.LinkConfigFileName;

                    // A snapshot is taken only when none exists, and a cancel restores the
                    // configuration from it.
                    if (spcLinkConfig.SaveCopy == null) spcLinkConfig.MakeSaveCopy();

                    // Create wizard from existing config handler
                    using (var wizard = new LinkConfigWizard(_project, _configsMng, spcLinkConfig, _allowAddingNewPropertiesForMappedFields, false))
                    {
                        // Show wizard
                        if (ShowWizardForm(wizard) == DialogResult.OK)
                        {
                            // Save returns the file name used, which the rename step compares
                            // against the name held before the edit.
                            string fileName = spcLinkConfig.Save(-1);
                            HandleEditConfig_RenameConfig(prvName, prvFileName, spcLinkConfig.Name, fileName, configHandler, specDrivenLinkConfigurationCollection);

                            refresh = true;
                        }
                        else
                        {
                            // The wizard edits the same object, so without this copy-back a
                            // cancelled edit would keep its changes in memory.
                            spcLinkConfig.AssignFrom(spcLinkConfig.SaveCopy, false);
                        }
                    }
                }

                return refresh;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                ShowError(ex);
                return refresh;
            }
        }

        /// <summary>
        /// Non-spec counterpart of HandleEditConfig_SpecDriven, with the same snapshot, save and
        /// rename steps.
        /// </summary>
        private bool HandleEditConfig_NonSpecDriven(NonSpecDrivenLinkConfiguration nspcLinkConfig, ConfigurationsUserDisplayClass configurationsUserDisplayClass, IConfigHandler configHandler, SpecDrivenLinkConfigurationCollection specDrivenLinkConfigurationCollection)
        {
            bool refresh = false;
            try
            {
                if (nspcLinkConfig != null && configurationsUserDisplayClass != null && configHandler != null && specDrivenLinkConfigurationCollection != null)
                {
                    string prvName = nspcLinkConfig.Name;
                    string prvFileName = configHandler.LinkConfigFileName;

                    // This wizard gets false for the mapped-fields flag rather than
                    // AllowAddingNewPropertiesForMappedFields.
                    if (nspcLinkConfig.SaveCopy == null) nspcLinkConfig.MakeSaveCopy();

                    // Create wizard from existing config handler
                    using (var wizard = new LinkConfigWizard(_project, _configsMng, nspcLinkConfig, false, false))
                    {
                        // Show wizard
                        if (ShowWizardForm(wizard) == DialogResult.OK)
                        {
                            string fileName = nspcLinkConfig.Save(-1);
                            HandleEditConfig_RenameConfig(prvName, prvFileName, nspcLinkConfig.Name, fileName, configHandler, specDrivenLinkConfigurationCollection);

                            refresh = true;
                        }
                        else
                        {
                            nspcLinkConfig.AssignFrom(nspcLinkConfig.SaveCopy, false);
                        }
                    }
                }

                return refresh;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                ShowError(ex);
                return refresh;
            }
        }
        #endregion

        #region HandleEditConfig_RenameConfig
        /// <summary>
        /// Moves a configuration's entries in the settings collection when its name changed: the
        /// old file and old keys are removed, the new file is added, the handler reloads from the
        /// new file, and the collection is saved.
        /// </summary>
        private void HandleEditConfig_RenameConfig(string previousName, string previousFile, string newName, string newFileName, IConfigHandler configHandler, SpecDrivenLinkConfigurationCollection specDrivenLinkConfigurationCollection)
        {
            try
            {
                if (configHandler != null && specDrivenLinkConfigurationCollection != null && !string.IsNullOrWhiteSpace(previousName) && !string.IsNullOrWhiteSpace(previousFile) && !string.IsNullOrWhiteSpace(newName) && !string.IsNullOrWhiteSpace(newFileName))
                {
                    // Only a name change triggers this; the comparison is ordinal and
                    // case-sensitive, so renaming Pumps to pumps counts.
                    if (!previousName.Equals(newName))
                    {
                        // The old entry is removed by file and its Collection keys by both name
                        // and file path.
                        specDrivenLinkConfigurationCollection.Remove(previousFile);
                        specDrivenLinkConfigurationCollection.Collection.Remove(previousName);
                        specDrivenLinkConfigurationCollection.Collection.Remove(previousFile);

                        specDrivenLinkConfigurationCollection.Add(newFileName, true);

                        // The handler must point at the new file, or the next reload would read
                        // the removed one.
                        configHandler.ReloadLinkConfig(newFileName);
                        specDrivenLinkConfigurationCollection.Save(true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                ShowError(ex);
            }
        }
        #endregion

        #region OnDisableConfig_ItemClick
        /// <summary>
        /// The Disable menu item sets LinkDisabled to true on each selected row.
        /// </summary>
        private void OnDisableConfig_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleEnableDisableConfig(true);
        }
        #endregion OnDisableConfig_ItemClick

        #region OnEnableConfig_ItemClick
        /// <summary>
        /// The Enable menu item sets LinkDisabled to false on each selected row.
        /// </summary>
        private void OnEnableConfig_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleEnableDisableConfig(false);
        }
        #endregion OnEnableConfig_ItemClick

        #region OnDisabledRepositoryItemCheckEdit_CheckedChanged
        /// <summary>
        /// Handles the in-place check box of the Disabled column, applying its new state to one
        /// configuration.
        /// </summary>
        private void OnDisabledRepositoryItemCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                CheckEdit sndr = sender as CheckEdit;
                // Acts only while the Disabled column of a real row is focused, so value changes
                // made elsewhere do not save.
                if (sndr != null && _gcvConfig.FocusedColumn == _gvcConfigDisabled && _gcvConfig.FocusedRowHandle >= 0)
                {
                    // With several rows selected this takes the first selected row, which can
                    // differ from the focused row.
                    ConfigurationsUserDisplayClass config = GetFirstSelectedConfig();
                    if (config == null) return;

                    HandleEnableDisableConfig(config, sndr.Checked);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        #endregion

        #region HandleEnableDisableConfig
        /// <summary>
        /// Applies one disabled state to every selected row, or to the focused row when none is
        /// selected, then refreshes the grid so cells and colors update.
        /// </summary>
        private void HandleEnableDisableConfig(bool forceDisable)
        {
            int[] selected = _gcvConfig.GetSelectedRows();

            // A negative focused handle is passed on as is; the row overload ignores handles below
            // zero.
            if (selected.Length > 0)
            {
                foreach (int rowHandle in selected)
                {
                    HandleEnableDisableConfig(rowHandle, forceDisable);
                }
            }
            else
            {
                HandleEnableDisableConfig(_gcvConfig.FocusedRowHandle, forceDisable);
            }

            // RefreshData re-reads the bound values once after all rows are changed.
            _gcvConfig.RefreshData();
        }
        #endregion HandleEnableDisableConfig

        #region HandleEnableDisableConfig
        /// <summary>
        /// Resolves a row handle to its configuration; negative handles and rows of another type
        /// are ignored and errors are only logged.
        /// </summary>
        private void HandleEnableDisableConfig(int rowHandle, bool forceDisable)
        {
            try
            {
                if (rowHandle > -1)
                {
                    ConfigurationsUserDisplayClass config = _gcvConfig.GetRow(rowHandle) as ConfigurationsUserDisplayClass;
                    if (config != null)
                    {
                        HandleEnableDisableConfig(config, forceDisable);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        #endregion HandleEnableDisableConfig

        #region HandleEnableDisableConfig
        /// <summary>
        /// Stores the disabled flag on the handler, writes the configuration file and reloads the
        /// handler. The value is then posted from any open check editor into the current row, and
        /// the handler is reloaded once more.
        /// </summary>
        private void HandleEnableDisableConfig(ConfigurationsUserDisplayClass handler, bool forceDisable)
        {
            try
            {
                if (handler == null) return;
                SpecDrivenBaseConfiguration config = handler.Handler.Configuration;
                if (config == null) return;

                // Enable/disable current row
                handler.Handler.LinkDisabled = forceDisable;
                // The flag is written to the configuration file at once, so it survives a later
                // reload from disk.
                config.Save(-1);
                // Reloads the handler from the just-saved file so its status follows the new flag.
                _configsMng.ReloadLinkHandler(handler.Handler);

                // PostEditor commits an open in-place editor value; the current row is updated
                // only when that succeeds.
                if (_gcvConfig.PostEditor())
                {
                    _gcvConfig.UpdateCurrentRow();
                }

                _configsMng.ReloadLinkHandler(handler.Handler);
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }
        #endregion HandleEnableDisableConfig

        #region Mouse events
        /// <summary>
        /// With more than one row selected, a left click on the Disabled cell of a selected row
        /// sets every selected row to the opposite of that row's current value.
        /// </summary>
        private void OnConfig_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    var selectedRows = _gcvConfig.GetSelectedRows();
                    // A single selected row is left to the check box's own CheckedChanged handler.
                    if (selectedRows != null && selectedRows.Length > 1)
                    {
                        // Determine if Greater than 1 are selected and clicked on the Checkbox
                        GridHitInfo hitInfo = (_gcvConfig as GridView).CalcHitInfo(e.Location);
                        if (hitInfo != null)
                        {
                            if (hitInfo.HitTest == GridHitTest.RowCell )
                            {
                                int rowHandle = hitInfo.RowHandle;
                                GridColumn column = hitInfo.Column;
                                // Clicks on unselected rows or other columns leave the selection
                                // unchanged.
                                if (_gcvConfig.IsRowSelected(rowHandle) && column == _gvcConfigDisabled)
                                {
                                    // For example, clicking a row whose Disabled value is true
                                    // passes false, enabling all selected rows.
                                    bool isDisabled = Convert.ToBoolean(_gcvConfig.GetRowCellValue(rowHandle, column));
                                    HandleEnableDisableConfig(!isDisabled);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }
        #endregion Mouse events

        #region OnConfig_BeforePopup
        /// <summary>
        /// Sets context-menu item visibility from the selected rows before the menu opens.
        /// </summary>
        private void OnConfig_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int[] selectedRows = _gcvConfig.GetSelectedRows();
            // True when more than one row is selected; Edit and Error details are hidden in that
            // case.
            bool onlyOneSelected = selectedRows.Length > 1;

            bool showDisable = false;
            bool showEnable = false;
            ConfigurationsUserDisplayClass config = null;
            // Each selected row sets showDisable when it is enabled and showEnable when it is
            // disabled; for example one enabled and one disabled row show both items.
            foreach (var selectedRow in selectedRows)
            {
                config = _gcvConfig.GetRow(selectedRow) as ConfigurationsUserDisplayClass;

                if (!showDisable)
                {
                    showDisable = !config.Handler.LinkDisabled;
                }
                if (!showEnable)
                {
                    showEnable = config.Handler.LinkDisabled;
                }

                // Once both items are needed, later rows cannot change the result, so the scan
                // stops.
                if (showDisable  &&  showEnable) break;
            }

            // With no selected rows both flags stay false and neither Enable nor Disable appears.
            _bbiDisableConfig_Menu.Visibility = showDisable ? BarItemVisibility.Always : BarItemVisibility.Never;
            _bbiEnableConfig_Menu.Visibility = showEnable ? BarItemVisibility.Always : BarItemVisibility.Never;

            _bbiNewConfig_Menu.Visibility = BarItemVisibility.Always;
            _bbiDeleteConfig_Menu.Visibility = BarItemVisibility.Always;

            _bbiImportConfig_Menu.Visibility = BarItemVisibility.Always;
            _bbiRefreshConfig_Menu.Visibility = BarItemVisibility.Never;

            // Edit is offered for zero or one selected row and hidden for two or more.
            _bbiEditConfig_Menu.Visibility = onlyOneSelected ? BarItemVisibility.Never : BarItemVisibility.Always;

            bool showErrorDetails = !onlyOneSelected;
            // Uses the last row scanned, which is the only row when one is selected; with none
            // selected config is null and the item is hidden.
            if (showErrorDetails) showErrorDetails = config != null && config.Handler.ConfigStatus.Status == Status.Fail;
            _bbiErrorDetails_Menu.Visibility = showErrorDetails ? BarItemVisibility.Always : BarItemVisibility.Never;
        }
        #endregion OnConfig_BeforePopup

        #region OnConfig_PopupMenuShowing
        /// <summary>
        /// Opens the configuration menu only on right-clicks inside a data cell, after focusing the
        /// clicked row so the menu acts on it.
        /// </summary>
        private void OnConfig_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            // Calc hit info from the click point
            var grid = sender as GridView;
            GridHitInfo hit = grid.CalcHitInfo(e.Point);

            //only the edit state highlighted row
            if (hit.InRowCell)
            {
                // Focusing the clicked row fires FocusedRowChanged, which refreshes toolbar and
                // details before the menu appears.
                var row = grid.FocusedRowHandle = hit.RowHandle;
                GridColumn col = hit.Column;

                // The grid-relative point is turned into screen coordinates for ShowPopup.
                _pumConfig.ShowPopup(_barManager, grid.GridControl.PointToScreen(e.Point));
            }
        }
        #endregion OnConfig_PopupMenuShowing

        #region OnConfig_CustomDrawRowIndicator
        /// <summary>
        /// Draws a critical error icon in the row indicator of configurations whose status is Fail
        /// and that carry an error; other rows keep default drawing.
        /// </summary>
        private void OnConfig_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            if ((e.Info.IsRowIndicator) && (_gcvConfig.IsValidRowHandle(e.RowHandle)))
            {
                ConfigurationsUserDisplayClass config = _gcvConfig.GetRow(e.RowHandle) as ConfigurationsUserDisplayClass;
                // Both conditions are needed: a Fail without an Error object keeps the default
                // indicator.
                if (config.Handler.ConfigStatus.Status == Status.Fail && config.Handler.ConfigStatus.Error != null)
                {
                    //Prevent the standard glyph from being displayed
                    e.Info.ImageIndex = -1;
                    //Draw the standard indicators and delegate their drawing to DevExpress.
                    e.Painter.DrawObject(e.Info);

                    //Set the Rectangle where to draw the image.
                    Rectangle rect = e.Bounds;
                    // Shrinking the bounds by one pixel on each side keeps the icon off the
                    // indicator's border.
                    rect.Inflate(-1, -1);
                    Image bmp = DXErrorProvider.GetErrorIconInternal(ErrorType.Critical);

                    //Center the image in the designated space
                    int x = rect.X + (rect.Width - bmp.Width) / 2;
                    // Centers the icon; for example a 38-pixel-wide area and a 16-pixel icon put
                    // it 11 pixels from the left edge.
                    int y = rect.Y + (rect.Height - bmp.Height) / 2;

                    // Drawn unscaled so the icon keeps its native size.
                    e.Cache.DrawImageUnscaled(bmp, x, y);

                    //Finally, set e.Handled to true to prevent default drawing from occurring.
                    e.Handled = true;
                }
            }
        }
        #endregion OnConfig_CustomDrawRowIndicator

        #region OnErrorDetails_ItemClick
        /// <summary>
        /// Shows the stored error message of the first selected configuration when its status is
        /// Fail.
        /// </summary>
        private void OnErrorDetails_ItemClick(object sender, ItemClickEventArgs e)
        {
            ConfigurationsUserDisplayClass configurationsUserDisplayClass = GetFirstSelectedConfig();

            if (configurationsUserDisplayClass.Handler.ConfigStatus.Status == Status.Fail && configurationsUserDisplayClass.Handler.ConfigStatus.Error != null)
            {
                ShowError(configurationsUserDisplayClass.Handler.ConfigStatus.Error.Message);
            }
        }
        #endregion OnErrorDetails_ItemClick

        #region ShowError
        /// <summary>
        /// Shows an error dialog with the exception and also logs it.
        /// </summary>
        private void ShowError(Exception ex)
        {
            GenericDialog.ShowError(805, this, PlantToolsResources.LinkConfigurations,  ex.Message, ex);
            Log.Error(ex.Message, ex);
        }
        #endregion ShowError

        #region ShowError
        /// <summary>
        /// Shows a message-only error dialog and logs the text without a stack trace.
        /// </summary>
        private void ShowError(string msg)
        {
            GenericDialog.ShowError(806, this, PlantToolsResources.LinkConfigurations, msg);
            Log.Error(msg);
        }
        #endregion ShowError

        #region OnConfig_Tooltip_GetActiveObjectInfo
        /// <summary>
        /// Supplies a rich tooltip for grid cells and row indicators. It holds the link name with
        /// its classes, the type description over the Type column, the file path in italics and,
        /// when the handler has an error, a separator and the error in bold with an icon.
        /// </summary>
        private void OnConfig_Tooltip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl == _gccConfig)
            {
                ToolTipControlInfo info = null;
                // Returns the view under the mouse; hits that are not on a GridView produce no
                // tooltip.
                GridView gw = _gccConfig.GetViewAt(e.ControlMousePosition) as GridView;
                if (gw != null)
                {
                    GridHitInfo hi = gw.CalcHitInfo(e.ControlMousePosition);
                    // Only cells and row indicators get a tooltip; headers and empty space keep
                    // the default behavior.
                    if (hi.HitTest == GridHitTest.RowCell || hi.HitTest == GridHitTest.RowIndicator)
                    {
                        ConfigurationsUserDisplayClass config = _gcvConfig.GetRow(hi.RowHandle) as ConfigurationsUserDisplayClass;
                        if (config != null)
                        {
                            // A configuration without a file name gets no tooltip at all.
                            string fullFileName = config.Handler.LinkConfigFileName;

                            string errorMsg = null;
                            if (config.Handler.ConfigStatus.Error != null)
                            {
                                errorMsg = config.Handler.ConfigStatus.Error.Message;
                            }

                            if (!string.IsNullOrWhiteSpace(fullFileName))
                            {
                                string classNames = string.Empty;
                                if (config.Handler.IsSpecLink)
                                {
                                    SpecDrivenLinkConfiguration spcLinkConfig = config.Handler.Configuration as SpecDrivenLinkConfiguration;
                                    // A handler whose configuration does not match its link kind
                                    // returns without setting a tooltip.
                                    if (spcLinkConfig == null) return;

                                    foreach (string className in spcLinkConfig.ClassSelectedSettings.ClassNames)
                                    {
                                        classNames += (string.IsNullOrWhiteSpace(classNames) ? string.Empty : ", ") + className;
                                    }
                                }
                                else if (config.Handler.IsNonSpecLink)
                                {
                                    NonSpecDrivenLinkConfiguration nonSpecLinkConfig = config.Handler.Configuration as NonSpecDrivenLinkConfiguration;
                                    if (nonSpecLinkConfig == null) return;

                                    classNames = nonSpecLinkConfig.PIDClassName;
                                }

                                // Title is the link name followed by its classes in parentheses,
                                // for example "Main (Pump, Valve)".
                                string title = config.LinkName + " (" + classNames + ")";
                                SuperToolTip supTp = new SuperToolTip();
                                supTp.AllowHtmlText = DefaultBoolean.True;
                                supTp.FixedTooltipWidth = false;
                                ToolTipTitleItem tTitleItem = new ToolTipTitleItem();
                                tTitleItem.Text = title;
                                supTp.Items.Add(tTitleItem);

                                // The type description and an empty spacer line appear only when
                                // hovering the Type column.
                                if (hi.Column == _gvcConfigType)
                                {
                                    string informationTypeMessage = config.LinkTypeDescription ?? "";
                                    ToolTipItem optionType = new ToolTipItem();
                                    optionType.Text = informationTypeMessage;
                                    supTp.Items.Add(optionType);

                                    ToolTipItem optionTypeSep = new ToolTipItem() { Text = string.Empty };
                                    supTp.Items.Add(optionTypeSep);
                                }

                                // HTML text is enabled on the tooltip, so the path is wrapped in
                                // italic tags.
                                string optionPathMessage = "<i>" + fullFileName + "</i>";
                                ToolTipItem optionPath = new ToolTipItem();
                                optionPath.Text = optionPathMessage;
                                supTp.Items.Add(optionPath);

                                // The error block is added only for a non-blank message, so a
                                // failed handler without a message shows no error line.
                                if (!string.IsNullOrWhiteSpace(errorMsg))
                                {
                                    ToolTipSeparatorItem errorPath = new ToolTipSeparatorItem();
                                    supTp.Items.Add(errorPath);

                                    string optionStatusMessage = "<b>" + errorMsg + "</b>";
                                    ToolTipItem optionStatus = new ToolTipItem() { Text = optionStatusMessage };
                                    optionStatus.ImageOptions.Image = PlantToolResources.Resources.PlantToolsResources.SysIcon_Error_16x16;

                                    supTp.Items.Add(optionStatus);
                                }

                                // The object key joins hit type and row handle, for example
                                // "RowCell3", so moving to another row or to its indicator shows a
                                // new tooltip.
                                info = new ToolTipControlInfo(hi.HitTest.ToString() + hi.RowHandle.ToString(), fullFileName);
                                info.ToolTipType = ToolTipType.SuperTip;
                                info.SuperTip = supTp;
                            }
                        }
                    }
                }

                // e.Info is replaced only when a tooltip was built, leaving other areas to the
                // default.
                if (info != null) e.Info = info;
            }
        }
        #endregion OnConfig_Tooltip_GetActiveObjectInfo

        #region OnConfig_Tooltip_CalcSize
        /// <summary>
        /// Widens rich tooltips to fit their plain text items. The width is the largest sum of an
        /// image width and a measured text width, plus the spacing between items; the height
        /// calculated by the controller is kept.
        /// </summary>
        void OnConfig_Tooltip_CalcSize(object sender, ToolTipControllerCalcSizeEventArgs e)
        {
            if (e.ShowInfo.SuperTip == null) return;

            int maxImgWidth = 0, maxImgHeight = 0, maxImgStringSz = 0, maxItemWidth = 0;

            // loop thru tooltip items
            using (Graphics g = this.CreateGraphics())
            {
                foreach (BaseToolTipItem item in e.ShowInfo.SuperTip.Items)
                {
                    // The exact type check skips title and separator items, because those are
                    // other types.
                    if (item.GetType() == typeof(ToolTipItem))
                    {
                        ToolTipItem imgItem = (ToolTipItem)item;
                        Image img = imgItem.Image;
                        if (img != null)
                        {
                            // apply maximums
                            maxImgWidth = img.Width;
                            // The last image width seen is kept in maxImgWidth and added to the
                            // text width of later items.
                            maxImgHeight += img.Height;
                        }

                        // test text string width to adjust max width
                        string text = imgItem.Text;

                        if (text != null)
                        {
                            // Text is measured with the tooltip's own font, rounded to whole
                            // pixels.
                            maxImgStringSz = Convert.ToInt32(g.MeasureString(text, e.ShowInfo.Appearance.Font).Width);
                        }

                        // For example, a 16-pixel image and text measuring 180 pixels give 196,
                        // which becomes the width before spacing is added.
                        if (maxImgWidth + maxImgStringSz > maxItemWidth) maxItemWidth = maxImgWidth + maxImgStringSz;
                    }
                }
            }

            // update tooltip size
            e.Size = new Size(maxItemWidth + e.ShowInfo.SuperTip.DistanceBetweenItems, e.Size.Height);
        }
        #endregion OnConfig_Tooltip_CalcSize

        #region UpdateConfigActions
        /// <summary>
        /// Sets toolbar button states from the current selection: New and Import always, Edit only
        /// for exactly one selected row, Delete for one or more.
        /// </summary>
        private void UpdateConfigActions()
        {
            int[] selected = _gcvConfig.GetSelectedRows();

            _bbiNewConfig.Enabled = _bbiNewConfig.Enabled = true;
            _bbiImportConfig.Enabled = true;
            // Both conditions reduce to exactly one selected row.
            _bbiEditConfig.Enabled = selected.Length > 0 && selected.Length == 1;
            _bbiDeleteConfig.Enabled = selected.Length > 0 ;
        }
        #endregion UpdateConfigActions

        #region ShowYNQuestion
        /// <summary>
        /// Asks a yes/no question under the link configurations title and returns the answer.
        /// </summary>
        private DialogResult ShowYNQuestion(string msg)
        {
            return GenericDialog.ShowYNQuestion(807, this, PlantToolsResources.LinkConfigurations, msg);
        }
        #endregion ShowYNQuestion

        #region ShowMessage
        /// <summary>
        /// Shows an informational message under the link configurations title.
        /// </summary>
        private void ShowMessage(string msg)
        {
            GenericDialog.ShowOkCancelInfo(808, this, PlantToolsResources.LinkConfigurations, msg);
        }
        #endregion ShowMessage

        #region OnConfig_SelectionChanged
        /// <summary>
        /// Selection changes refresh the toolbar state and details, because both read the selected
        /// rows.
        /// </summary>
        private void OnConfig_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            UpdateConfigActions();
            UpdateSelectedConfigFields();
        }
        #endregion OnConfig_SelectionChanged

        #region OnConfig_FocusedRowChanged
        /// <summary>
        /// Focus changes matter too, since GetFirstSelectedConfig falls back to the focused row
        /// when nothing is selected.
        /// </summary>
        private void OnConfig_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            UpdateConfigActions();
            UpdateSelectedConfigFields();
        }

        #endregion

        #region OnConfigs_ShowingEditor
        /// <summary>
        /// Cancelling the editor elsewhere means the Disabled check box is the only in-place edit
        /// the grid allows.
        /// </summary>
        private void OnConfigs_ShowingEditor(object sender, CancelEventArgs e)
        {
            // Only the disabled column can be edited
            if ((sender as GridView).FocusedColumn != _gvcConfigDisabled) e.Cancel = true;
        }
        #endregion OnConfigs_ShowingEditor

        #region OnConfigs_RowCellStyle
        /// <summary>
        /// Colors each row's text by its handler's status: Success and NotInitialized share one
        /// color, Disabled and Fail have their own.
        /// </summary>
        private void OnConfigs_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            var c = _gcvConfig.GetRow(e.RowHandle) as ConfigurationsUserDisplayClass;

            if (c != null)
            {
                CommonSkins.GetSkin(LookAndFeel);

                // The status comes from UpdateConfigList, which turns a non-failed disabled link
                // into Disabled.
                switch (c.Handler.ConfigStatus.Status)
                {
                    case Status.NotInitialized:
                    case Status.Success:
                        e.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.Question;
                        break;
                    case Status.Disabled:
                        e.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.DisabledText;
                        break;
                    case Status.Fail:
                        e.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.Critical;
                        break;
                    default:
                        // A status outside these four values throws here while painting.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        #endregion OnConfigs_RowCellStyle

        #region OnConfig_SizeChanged
        /// <summary>
        /// Re-fits column widths to the content of all rows; wired to the grid's SizeChanged in
        /// SetCurrentProject and to the main layout's Resize.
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
        #endregion OnConfig_SizeChanged

        #region OnLinkConfigurationsUserControl_Resize
        private void OnLinkConfigurationsUserControl_Resize(object sender, EventArgs e)
        {
        }
        #endregion OnLinkConfigurationsUserControl_Resize
        #endregion Private Functions
    }
}
