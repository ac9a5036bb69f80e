/*
 * Provides the main window for editing link configurations of the current project, with File and
 * Help menus and a status bar that shows module version status. The license state decides what the
 * user may do: CheckState asks Manager for license validity, enables or disables the form's
 * controls and Manager-wide functionality, runs the one-time project load, and then refreshes the
 * license menu items. Two flags stop CheckState and EnableFunctionality from re-entering
 * themselves, because license events and Manager calls can lead back into them. Window layout is
 * restored from a per-form XML workspace file on Load and written back on close. In a
 * collaboration project, editing the shared settings checks the settings file out and back in
 * around the settings dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using log4net;

using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PluginUtils.PlantLink;
using FenroNor.Swp;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.HelpViewer;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

using DevExpress.Utils;
using DevExpress.Utils.Animation;
using DevExpress.Utils.Serializing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using LicenseManager = FenroNor.Swp.LicenseManager;

namespace FenroNor.PlantLink
{
    /// <summary>
    /// Implements IXtraSerializable so the workspace manager can save and restore the Location and
    /// Size properties marked below.
    /// </summary>
    public class MainForm : XtraFormWithHelpButton, IXtraSerializable
    {
        /// <summary>
        /// Calls LogHelper.Log() on every access instead of caching the logger in a field.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Set only by Initialize; CheckState tests it so the project is loaded on the first
        /// CheckState call, whether or not the license is valid.
        /// </summary>
        private bool _initialized = false;
        /// <summary>
        /// Re-entry guard for CheckState(bool); a nested call, for example from
        /// OnProductStatusChanged while a check is running, returns without doing anything.
        /// </summary>
        private bool _isInCheckState = false;
        /// <summary>
        /// Separate re-entry guard for EnableFunctionality, because that method is also called
        /// directly (DisableFunctionality from OnMainForm_Shown) and not only through CheckState.
        /// </summary>
        private bool _enableAllFunctionalityInProgress = false;

        /// <summary>
        /// Owns the workspace manager, bar controller and bar manager created in
        /// InitializeComponent, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The table panel holds both labels and the link configurations control, so disabling it
        /// disables the whole content area at once.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel _tlpMain;
        private DevExpress.XtraEditors.LabelControl _linkConfigLbl;
        private DevExpress.XtraEditors.LabelControl _projectLbl;
        private DevExpress.XtraEditors.LabelControl _prjNameLbl;
        private FenroNor.PluginUtils.PlantLink.LinkConfigurationsUserControl _linkConfigurationsUserControl;

        /// <summary>
        /// Captures and restores the form layout under the workspace name "Compact", using the file
        /// given by WorkspaceFilePath.
        /// </summary>
        private DevExpress.Utils.WorkspaceManager _workspaceManager;

        private DevExpress.XtraBars.BarAndDockingController _barAndDockingController;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary>
        /// The bar manager hosts the main menu bar at the top and the status bar at the bottom
        /// through the four dock controls.
        /// </summary>
        private DevExpress.XtraBars.BarManager _barManager;
        private DevExpress.XtraBars.Bar _barMainMenu;
        private DevExpress.XtraBars.Bar _barStatusBar;
        private DevExpress.XtraBars.BarSubItem _bsiFile;
        private DevExpress.XtraBars.BarButtonItem _bbiSettings;
        private DevExpress.XtraBars.BarButtonItem _bbiPlantProjectSetup;
        private DevExpress.XtraBars.BarButtonItem _bbiExit;
        private DevExpress.XtraBars.BarSubItem _bsiHelp;
        private DevExpress.XtraBars.BarButtonItem _bbiHelp;
        private DevExpress.XtraBars.BarButtonItem _bbiActivate;
        private DevExpress.XtraBars.BarButtonItem _bbiImportLicense;
        private DevExpress.XtraBars.BarButtonItem _bbiExportLicense;
        private DevExpress.XtraBars.BarButtonItem _bbiBorrowLicense;
        private DevExpress.XtraBars.BarButtonItem _bbiReturnBorrowedLicense;
        private DevExpress.XtraBars.BarButtonItem _bbiInfo;
        private DevExpress.XtraBars.BarStaticItem _bsiVersionInfo;

        #region Construction and destruction

        /// <summary>
        /// The order matters: controls must exist before skinning, localizing and the status bar
        /// touch them, and CheckState runs last because it loads the project into controls that are
        /// already set up.
        /// </summary>
        public MainForm() : base()
        {
            // Removing the handler before adding it keeps at most one registration of this
            // instance's handler on the static event; OnMainForm_FormClosed removes it again.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);

            // Creates every control and wires the menu, form and status bar handlers; every step
            // after this depends on those fields being set.
            InitializeComponent();

            // Set the current skin color scheme depending on AutoCAD color scheme
            SetCurrentSkin();

            // Localize functionality that depends on current language
            Localize();

            base.Icon = FenroNor.PlantToolResources.Resources.PlantToolsResources.ApplicationIconPL;

            // Fills the version caption that Localize just cleared; Initialize and
            // OnMainForm_Shown refresh it again later.
            UpdateStatusBar();

            _bbiSettings.Glyph = PlantToolsResources.Project_Setup;
            _bbiPlantProjectSetup.Glyph = PlantToolsResources.PlantProjectSetup;

            // Clears the design-time placeholder; ReloadAndUpdateLinkConfigurationsInUI sets the
            // real project path or leaves it empty.
            _prjNameLbl.Text = string.Empty;

            _linkConfigurationsUserControl.AllowAddingNewPropertiesForMappedFields = true;

            // LicenseManager can be null; then no status events are received, and
            // UpdateLicenseMenus disables all five license items.
            if (Manager.Instance.LicenseManager != null)
            {
                Manager.Instance.LicenseManager.ProductStatusChanged -= new EventHandler<ProductStatusChangedEventArgs>(OnProductStatusChanged);
                Manager.Instance.LicenseManager.ProductStatusChanged += new EventHandler<ProductStatusChangedEventArgs>(OnProductStatusChanged);
            }

            // The first CheckState also triggers Initialize, so the project and its link
            // configurations are loaded during construction.
            CheckState();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Evaluates validity with IsValidLicense(true); OnProductStatusChanged uses
        /// IsValidLicense(false) instead.
        /// </summary>
        public void CheckState()
        {
            CheckState(Manager.Instance.IsValidLicense(true));
        }

        /// <summary>
        /// Steps run in a fixed order: notify Manager of the license status, apply enablement, do
        /// the one-time initialization, then sync the license menu items with what the license
        /// manager now allows.
        /// </summary>
        public void CheckState(bool enable)
        {
            if (_isInCheckState)
            {
                return;
            }

            _isInCheckState = true;

            // Runs before enabling, so Manager has processed the current license status before
            // EnableAllFunctionality is called.
            Manager.Instance.HandleLicenseStatusChanged();

            EnableFunctionality(enable);

            // Initialization happens even when enable is false, so the project path and
            // configurations are visible although the panel is disabled.
            if (!_initialized)
            {
                Initialize();
            }

            UpdateLicenseMenus();

            _isInCheckState = false;
        }

        /// <summary>
        /// Applies one flag to the Settings menu item, the content panel, the link configurations
        /// control and Manager's global functionality. The Plant Project Setup and license items
        /// are not affected, so a user without a valid license can still reach them.
        /// </summary>
        internal void EnableFunctionality(bool enable)
        {
            // Returns at once if Manager.EnableAllFunctionality or the control call leads back
            // here during a running update.
            if (_enableAllFunctionalityInProgress)
            {
                return;
            }
            _enableAllFunctionalityInProgress = true;

            _bbiSettings.Enabled = enable;
            _tlpMain.Enabled = enable;
            _linkConfigurationsUserControl.EnableFunctionality(enable);

            Manager.Instance.EnableAllFunctionality(enable);

            _enableAllFunctionalityInProgress = false;
        }

        /// <summary>
        /// Shorthand for EnableFunctionality(true).
        /// </summary>
        internal void EnableFunctionality()
        {
            EnableFunctionality(true);
        }

        /// <summary>
        /// Shorthand for EnableFunctionality(false); OnMainForm_Shown uses it when no license
        /// manager exists.
        /// </summary>
        internal void DisableFunctionality()
        {
            EnableFunctionality(false);
        }

        /// <summary>
        /// This will set localizable content according to the current language
        /// </summary>
        private void Localize()
        {
            Text = PlantToolsResources.ApplicationPL_Name;

            _projectLbl.Text = PlantToolsResources.Project;
            _linkConfigLbl.Text = PlantToolsResources.LinkConfigurations;
            _bsiFile.Caption = PlantToolsResources.File;
            _bbiSettings.Caption = PlantToolsResources.SettingsText;
            _bbiPlantProjectSetup.Caption = PlantToolsResources.PlantProjectSetup_Text;
            _bbiExit.Caption = PlantToolsResources.ExitText;
            _bsiHelp.Caption = PlantToolsResources.HelpText;
            _bbiHelp.Caption = PlantToolsResources.HelpText;
            _bbiActivate.Caption = PlantToolsResources.ActivateMenuText;
            _bbiImportLicense.Caption = PlantToolsResources.ImportLicenseMenuText;
            _bbiExportLicense.Caption = PlantToolsResources.ExportLicenseMenuText;
            _bbiBorrowLicense.Caption = PlantToolsResources.BorrowLicenseMenuText;
            _bbiReturnBorrowedLicense.Caption = PlantToolsResources.ReturnBorrowedLicenseMenuText;
            _bbiInfo.Caption = PlantToolsResources.InfoMenuItemText;

            // The version caption is left empty here; UpdateStatusBar must follow any call to
            // Localize to fill it, as the constructor and OnCurrentLanguageChanged both do.
            _bsiVersionInfo.Caption = null;

            // The embedded control sets its own localized texts.
            _linkConfigurationsUserControl.Localize();
        }

        /// <summary>
        /// Each license item's Enabled value follows the matching Is...Allowed property of the
        /// license manager. Help and Info are not touched. The method runs after each CheckState,
        /// on Shown and every time the Help submenu opens, so the items match the license state at
        /// the moment the menu is shown.
        /// </summary>
        private void UpdateLicenseMenus()
        {
            if (Manager.Instance.LicenseManager == null)
            {
                _bbiActivate.Enabled = false;
                _bbiImportLicense.Enabled = false;
                _bbiExportLicense.Enabled = false;
                _bbiBorrowLicense.Enabled = false;
                _bbiReturnBorrowedLicense.Enabled = false;
                return;
            }
            _bbiActivate.Enabled = Manager.Instance.LicenseManager.IsActivationAllowed;
            _bbiImportLicense.Enabled = Manager.Instance.LicenseManager.IsImportAllowed;
            _bbiExportLicense.Enabled = Manager.Instance.LicenseManager.IsExportAllowed;
            _bbiBorrowLicense.Enabled = Manager.Instance.LicenseManager.IsBorrowLicenseAllowed;
            _bbiReturnBorrowedLicense.Enabled = Manager.Instance.LicenseManager.IsReturnBorrowLicenseAllowed;
        }

        /// <summary>
        /// Sets the flag before loading, so the load stays a one-time step even though CheckState
        /// runs many times during the form's life.
        /// </summary>
        private void Initialize()
        {
            // Set first, before any loading work runs.
            _initialized = true;
            ReloadAndUpdateLinkConfigurationsInUI();
            UpdateStatusBar();
        }

        /// <summary>
        /// With no current project, the path label is empty and the control receives null for both
        /// the project and its links manager.
        /// </summary>
        private void ReloadAndUpdateLinkConfigurationsInUI()
        {
            ProjectManager currentProject = Manager.Instance.CurrentProjectManager;
            // Ensures the links manager exists before LinksManager is read below, so the control
            // gets an initialized manager.
            currentProject?.EnsureLinksManagerInitialized();
            _prjNameLbl.Text = currentProject != null ? currentProject.FilePath : string.Empty;

            _linkConfigurationsUserControl.SetCurrentProject(
                    currentProject,
                    currentProject?.LinksManager
            );
        }

        /// <summary>
        /// Shows one of two captions. If automatic update checks are on and version info exists, it
        /// shows that info's StatusInfo and follows its changes. Otherwise it shows a resource text
        /// formatted with Manager's assembly version; this fallback also applies when the setting
        /// is on but no info object is returned.
        /// </summary>
        private void UpdateStatusBar()
        {
            ModuleVersionInfo moduleVersionInfo = null;

            if (SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck)
            {
                // Get module version info (this function keeps track of multiple instance of Plant modules running at the same time)
                moduleVersionInfo = ModuleVersion.GetModuleVersionInfo("PL");

                // Reshow status if it was bound to a different module version info object before
                ModuleVersion.ModuleVersionInfoDictChanged -= new EventHandler(OnModuleVersionInfo_StatusChanged);
                // Unsubscribing first keeps one registration, because the handler calls back into
                // this method and would otherwise add another subscription on every change.
                ModuleVersion.ModuleVersionInfoDictChanged += new EventHandler(OnModuleVersionInfo_StatusChanged);
            }

            if (moduleVersionInfo != null)
            {
                // Show module version info status
                _bsiVersionInfo.Caption = moduleVersionInfo.StatusInfo;

                // Get notification about status changes (while form is open only)
                moduleVersionInfo.StatusChanged -= new EventHandler(OnModuleVersionInfo_StatusChanged);
                // Same pattern for this info object. A different object returned later gets its
                // own subscription, and the dictionary event above triggers the refresh.
                moduleVersionInfo.StatusChanged += new EventHandler(OnModuleVersionInfo_StatusChanged);
            }
            else
            {
                // The format text receives Manager.Instance.AssemblyVersion as its single
                // argument.
                _bsiVersionInfo.Caption = string.Format(PlantToolsResources.ModuleVersion_Status_ActualUsed, Manager.Instance.AssemblyVersion);
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Rebuilds the caption from the current info, for both dictionary and status changes.
        /// </summary>
        private void OnModuleVersionInfo_StatusChanged(object sender, EventArgs e)
        {
            UpdateStatusBar();
        }

        private void OnVersionInfo_ItemDoubleClick(object sender, ItemClickEventArgs e)
        {
            // Manual check: check don't consider version check setting
            ModuleVersion.CheckInstalledModules(true, "PL");
        }

        /// <summary>
        /// Localize clears the version caption, so the status bar is rebuilt right after it.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
            UpdateStatusBar();
        }

        /// <summary>
        /// Outside a collaboration project, the file name stays empty and readOnly stays false.
        /// Inside one, the shared settings file is created if needed and checked out when it is in
        /// the miscellaneous folder and available. If it cannot be checked out, the reason is shown
        /// and the dialog opens read-only, which also skips the check-in afterwards.
        /// </summary>
        private void OnSettingsToolStripMenuItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ICollaborationUtils collaborationUtils = SettingsManager.Instance.CollaborationUtils;

            bool readOnly = false;
            string settingsFullFileName = "";

            if (collaborationUtils.IsCollaborationProject())
            {
                settingsFullFileName = Manager.Instance.SharedSettings.SettingsFullFileName;

                // Can check out or create file only if it does not exist (move to database is obsolete)
                collaborationUtils.CreateProjectFile(settingsFullFileName);

                // If file is in miscellaneous folder, it must be checked out
                if (collaborationUtils.ExistsInMisc(settingsFullFileName))
                {
                    if (collaborationUtils.AvailableForCheckOut(settingsFullFileName))
                    {
                        // Check out
                        collaborationUtils.CheckOut(settingsFullFileName, string.Empty);
                    }
                    else
                    {
                        // File cannot be checked out; show reason (file is already checked out or project was modified by others since last sync)
                        collaborationUtils.ShowCannotCheckOutDialog(settingsFullFileName, collaborationUtils.GetCheckedOutByUser(settingsFullFileName));
                        // readOnly is the only value that suppresses the check-in after the dialog
                        // closes.
                        readOnly = true;
                    }
                }
            }

            // Loads the shared settings after any checkout and before the dialog opens.
            Manager.Instance.LoadSharedSettings();

            // The file change monitor is switched off while the dialog is open and during the
            // check-in, and is switched back on after the using block.
            FileChangeMonitor.Enabled = false;
            using (SettingsForm settingsForm = new SettingsForm())
            {
                settingsForm.ReadOnly = readOnly;
                settingsForm.ShowDialog();

                if (!readOnly)
                {
                    // Check in automatically
                    // (this may lead to a checked in file, when user didn't change anything)           
                    collaborationUtils.CheckIn(settingsFullFileName, string.Empty, false);
                }
            }
            FileChangeMonitor.Enabled = true;
        }

        /// <summary>
        /// Only the status bar is refreshed afterwards; the project label and link configurations
        /// are not reloaded.
        /// </summary>
        private void OnPlantProjectSetupToolStripMenuItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Show Plant Project Setup Dialog
            PelberaPlantLinkCommands.PLPlantProjectSetup();
            // Update status bar
            this.UpdateStatusBar();
        }

        /// <summary>
        /// Closing raises FormClosing and FormClosed, which save the link configurations and the
        /// workspace.
        /// </summary>
        private void OnExit_ItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Uses Manager's help, unlike the title bar help button and F1, which go through ShowHelp
        /// below.
        /// </summary>
        private void OnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
            Manager.Instance.ShowHelp();
        }

        /// <summary>
        /// Without a license manager, any stored license error is shown with code 631 and logged,
        /// and the method returns without CheckState. Otherwise it activates only if activation is
        /// allowed, and always re-runs CheckState so the UI follows the result.
        /// </summary>
        private void OnActivate_ItemClick(object sender, ItemClickEventArgs e)
        {
            LicenseManager.ClearDoNotShowSoonAgainDialog();
            if (Manager.Instance.LicenseManager == null)
            {
                Exception ex = Manager.Instance.LicenseError;
                if (ex != null)
                {
                    GenericDialog.ShowError(631, PlantToolsResources.ErrorText, ex.Message, ex);
                    Log.Error(ex.Message, ex);
                }
                return;
            }
            if (Manager.Instance.LicenseManager.IsActivationAllowed)
            {
                Manager.Instance.LicenseManager.Activate();
            }
            CheckState();
        }

        /// <summary>
        /// A cancelled file dialog ends the method with no change. Only SwpException is caught: it
        /// is shown with code 632 and logged, and CheckState is skipped because the import threw
        /// before reaching it. The wait cursor is reset in finally on both paths.
        /// </summary>
        private void OnImportLicense_ItemClick(object sender, ItemClickEventArgs e)
        {
            LicenseManager.ClearDoNotShowSoonAgainDialog();
            if (Manager.Instance.LicenseManager == null)
            {
                return;
            }
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = LicenseManager.FileDialogLicenseFilter,
            };
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Manager.Instance.LicenseManager.ImportLicense(openFileDialog.FileName);
                CheckState();
            }
            catch (SwpException swpEx)
            {
                GenericDialog.ShowError(632, PlantToolsResources.ErrorText, swpEx.Message, swpEx);
                Log.Error(swpEx.Message, swpEx);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Unlike import, this calls HandleLicenseStatusChanged explicitly before CheckState, which
        /// calls it once more. A SwpException is shown with code 633 and logged.
        /// </summary>
        private void OnExportLicense_ItemClick(object sender, ItemClickEventArgs e)
        {
            LicenseManager.ClearDoNotShowSoonAgainDialog();
            if (Manager.Instance.LicenseManager == null)
            {
                return;
            }
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = LicenseManager.FileDialogLicenseFilter,
            };
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            try
            {
                Manager.Instance.LicenseManager.ExportLicense(saveFileDialog.FileName);
                Manager.Instance.HandleLicenseStatusChanged();
                CheckState();
            }
            catch (SwpException swpEx)
            {
                GenericDialog.ShowError(633, PlantToolsResources.ErrorText, swpEx.Message, swpEx);
                Log.Error(swpEx.Message, swpEx);
            }
        }

        /// <summary>
        /// Validity is recorded before borrowing. The second try block runs even when borrowing
        /// fails, so the UI state is always re-evaluated. The extra status notification is sent
        /// only when validity changed: for example, false before and true after triggers it, while
        /// true before and true after skips it. CheckState then runs in every case.
        /// </summary>
        private void OnBorrowLicense_ItemClick(object sender, ItemClickEventArgs e)
        {
            LicenseManager.ClearDoNotShowSoonAgainDialog();
            if (Manager.Instance.LicenseManager == null)
            {
                return;
            }
            // Snapshot compared against IsLicenseValid after the borrow attempt.
            var validatedBefore = Manager.Instance.LicenseManager.IsLicenseValid;
            try
            {
                if (Manager.Instance.LicenseManager.IsBorrowLicenseAllowed)
                {
                    Manager.Instance.LicenseManager.BorrowLicense();
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(634, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            try
            {
                if (validatedBefore != Manager.Instance.LicenseManager.IsLicenseValid)
                {
                    Manager.Instance.HandleLicenseStatusChanged();
                }
                CheckState();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(635, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Same two-phase pattern as borrowing, with error codes 636 for the return itself and 637
        /// for the state update.
        /// </summary>
        private void OnReturnBorrowedLicense_ItemClick(object sender, ItemClickEventArgs e)
        {
            LicenseManager.ClearDoNotShowSoonAgainDialog();
            if (Manager.Instance.LicenseManager == null)
            {
                return;
            }
            var validatedBefore = Manager.Instance.LicenseManager.IsLicenseValid;
            try
            {
                if (Manager.Instance.LicenseManager.IsReturnBorrowLicenseAllowed)
                {
                    Manager.Instance.LicenseManager.ReturnBorrowedLicense();
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(636, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            try
            {
                if (validatedBefore != Manager.Instance.LicenseManager.IsLicenseValid)
                {
                    Manager.Instance.HandleLicenseStatusChanged();
                }
                CheckState();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(637, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// The product version comes from the executing assembly's version. All license fields stay
        /// empty strings when no license manager exists. The about box is disposed when it closes.
        /// </summary>
        private void OnInfo_ItemClick(object sender, ItemClickEventArgs e)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            string description = PlantToolsResources.ApplicationPL_About;
            string productName = PlantToolsResources.ApplicationPL_Name;
            string productDescription = PlantToolsResources.ApplicationPL_Description;
            string productVersion = executingAssembly.GetName().Version.ToString();
            var licenseInfo = string.Empty;
            var expirationDateInfo = string.Empty;
            var rentalPeriod = string.Empty;
            var borrowPeriod = string.Empty;
            var supportedVersionInfo = string.Empty;
            if (Manager.Instance.LicenseManager != null)
            {
                licenseInfo = Manager.Instance.LicenseManager.LicenseInfo;
                expirationDateInfo = Manager.Instance.LicenseManager.ExpirationDateInfo;
                rentalPeriod = Manager.Instance.LicenseManager.RentalPeriod;
                borrowPeriod = Manager.Instance.LicenseManager.BorrowPeriod;
                supportedVersionInfo = Manager.Instance.LicenseManager.SupportedVersionsInfo;
            }
            using (var aboutDialog = new AboutBox(description, productName, productVersion, licenseInfo, productDescription, expirationDateInfo, rentalPeriod, borrowPeriod, supportedVersionInfo))
            {
                aboutDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Refreshes the license items just before the Help submenu is drawn.
        /// </summary>
        private void OnHelpMenu_Popup(object sender, EventArgs e)
        {
            UpdateLicenseMenus();
        }

        /// <summary>
        /// With a license manager, the license is checked again with CheckLicense(false) on the
        /// first main form show, as reported by Manager, or whenever it is currently invalid, and
        /// CheckState follows. Without one, all functionality is disabled. UpdateLicenseMenus runs
        /// here as well so the no-manager path also gets its items disabled.
        /// </summary>
        private void OnMainForm_Shown(object sender, EventArgs e)
        {
            if (Manager.Instance.LicenseManager != null)
            {
                if (
                    Manager.Instance.IsFirstMainFormShow ||
                    (!Manager.Instance.LicenseManager.IsLicenseValid)
                    )
                {
                    Manager.Instance.LicenseManager.CheckLicense(false);
                    Manager.Instance.HandleLicenseStatusChanged();
                }

                CheckState();
            }
            else
            {
                DisableFunctionality();
            }

            UpdateLicenseMenus();

            UpdateStatusBar();
        }

        /// <summary>
        /// Resets the dialog-shown flag so that dialog can appear again next time, then saves the
        /// link configuration collection with argument false.
        /// </summary>
        private void OnMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SettingsManager.Instance.WasExtensionClassLinkInvalidColumNamsDialogShown = false;
            SettingsManager.Instance.LinkConfigurationCollection.Save(false);
        }

        /// <summary>
        /// Raised by the license manager. If a CheckState is already running, the guard makes this
        /// call return without effect.
        /// </summary>
        private void OnProductStatusChanged(object sender, ProductStatusChangedEventArgs e)
        {
            CheckState(Manager.Instance.IsValidLicense(false));
        }


        /// <summary>
        /// Inside AutoCAD, the skin follows AutoCAD's color scheme; as a standalone EXE, the
        /// standard DevExpress skin is used. The skin is set on UserLookAndFeel.Default, which
        /// affects every control in the process that uses the default look and feel, not just this
        /// form.
        /// </summary>
        private void SetCurrentSkin()
        {
            if (LookAndFeel != null)
            {
                // Set skin name (if AutoCAD is used, set custom skin color scheme depending on AutoCAD color scheme)
                string skinName;
                if (!AllModuleSettings.IsInsideExe)
                {
                    skinName = ColorSchemeExtension.GetSkinName(AcadColorSchemeUtils.GetAutocadColorScheme());
                }
                else
                {
                    // Inside EXE use Express standard skin
                    skinName = DevExpress.LookAndFeel.SkinStyle.DevExpress;
                }
                DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(skinName);

                // Refresh view
                Refresh();
            }
        }

        private void OnCurrentSkinChanged(object sender, SkinEventArgs e)
        {
            // Refresh view
            SetCurrentSkin();
        }

        #endregion

        #region IXtraSerializable Members

        /// <summary>
        /// Saved and restored by the workspace manager. A restored position that FormPositionUtils
        /// reports as off-screen is ignored, so the form keeps its current location instead of
        /// opening where it cannot be seen.
        /// </summary>
        [XtraSerializableProperty]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Drawing.Point Location
        {
            get { return base.Location; }
            set
            {
                if (FormPositionUtils.IsOnScreen(value))
                {
                    base.Location = value;
                }
            }
        }

        /// <summary>
        /// Restored without any check; the form's MinimumSize of 450 by 500 still limits the
        /// result, as WinForms enforces it.
        /// </summary>
        [XtraSerializableProperty]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Size Size
        {
            get { return base.Size; }
            set { base.Size = value; }
        }

        /// <summary>
        /// The four serialization callbacks do no work; serialization relies only on the marked
        /// properties.
        /// </summary>
        public void OnEndDeserializing(string restoredVersion)
        {
        }

        public void OnEndSerializing()
        {
        }

        public void OnStartDeserializing(LayoutAllowEventArgs e)
        {
        }

        public void OnStartSerializing()
        {
        }

        #endregion

        #region Performance improvments

        /// <summary>
        /// Only this module
        /// </summary>
        private string WorkspaceModulKey { get { return "PL"; } }

        /// <summary>
        /// Path to workspace layout file (layout of this modul only)
        /// </summary>
        private string WorkspaceFilePath
        {
            get
            {
                // With Name set to "MainForm" by InitializeComponent, the file is
                // "PL.MainForm.xml" inside ProjectConstants.GeneralWorkspaceManagerPath.
                return Path.Combine(ProjectConstants.GeneralWorkspaceManagerPath, WorkspaceModulKey + "." + this.Name + ".xml");
            }
        }

        /// <summary>
        /// The "Compact" workspace is applied only when LoadWorkspace reports success, so on first
        /// use the designer layout stays in place.
        /// </summary>
        private void OnMainFormForm_Load(object sender, EventArgs e)
        {
            // Load customized workspace data if existing
            if (_workspaceManager.LoadWorkspace("Compact", WorkspaceFilePath, true))
            {
                // Force to apply save workspace (want to set global settings that not depend on last known location at closing)
                _workspaceManager.ApplyWorkspace("Compact");
            }
        }

        /// <summary>
        /// The language handler is removed first, so it is detached even if a later step fails.
        /// Other parts are notified of link configuration changes, then the layout is captured
        /// without being applied and saved. Any exception is logged and not rethrown, so closing
        /// always completes.
        /// </summary>
        private void OnMainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);

                AllModuleSettings.RaiseLinkConfigurationChanged();

                // Capture workspace, but don't apply it afterwards
                _workspaceManager.CaptureWorkspace("Compact", false);

                // Make sure if directory exists, that file is saved to
                Directory.CreateDirectory(ProjectConstants.GeneralWorkspaceManagerPath);

                // Save workspace
                _workspaceManager.SaveWorkspace("Compact", WorkspaceFilePath, true);
            }
            catch (Exception e1)
            {
                Log.Error("[MainForm_FormClosed] - ex", e1);
            }
        }

        /// <summary>
        /// The title bar help button and F1 (HelpRequested) both open the same help target.
        /// </summary>
        private void OnMainForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }

        private void OnMainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        #endregion

        /// <summary>
        /// Shows help for the Plant Link program package.
        /// </summary>
        internal void ShowHelp()
        {
            // Uses the help source from the resources as the target passed to ShowHelp(url).
            ShowHelp(PlantToolResources.Resources.PlantToolsResources.ID_MENU_PlantLink_HelpSource);
        }

        /// <summary>
        /// Show custom html help file at defined section.
        /// </summary>
        /// <param name="url"></param>
        internal void ShowHelp(string url)
        {
            // Both levels catch every exception, so this method never throws back into the event
            // handlers that call it.
            try
            {
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                // Possibly the help file does not exist. Then use the browser to show an online help.
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception)
                {
                    // No further action possible.
                }
            }
        }

        /// <summary>
        /// Builds the layout. A one-column table has four rows: project caption, project path, link
        /// configurations caption, and the control, which fills the remaining height. The menu bar
        /// at the top has File and Help submenus, and the status bar at the bottom holds the
        /// version item. All event handlers are wired here, and the design-time captions are
        /// replaced later by Localize.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.Animation.PushTransition pushTransition1 = new DevExpress.Utils.Animation.PushTransition();
            this._tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this._linkConfigLbl = new DevExpress.XtraEditors.LabelControl();
            this._prjNameLbl = new DevExpress.XtraEditors.LabelControl();
            this._projectLbl = new DevExpress.XtraEditors.LabelControl();
            this._linkConfigurationsUserControl = new FenroNor.PluginUtils.PlantLink.LinkConfigurationsUserControl();
            this._workspaceManager = new DevExpress.Utils.WorkspaceManager(this.components);
            this._barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this._barManager = new DevExpress.XtraBars.BarManager(this.components);
            this._barMainMenu = new DevExpress.XtraBars.Bar();
            this._bsiFile = new DevExpress.XtraBars.BarSubItem();
            this._bbiSettings = new DevExpress.XtraBars.BarButtonItem();
            this._bbiPlantProjectSetup = new DevExpress.XtraBars.BarButtonItem();
            this._bbiExit = new DevExpress.XtraBars.BarButtonItem();
            this._bsiHelp = new DevExpress.XtraBars.BarSubItem();
            this._bbiHelp = new DevExpress.XtraBars.BarButtonItem();
            this._bbiActivate = new DevExpress.XtraBars.BarButtonItem();
            this._bbiImportLicense = new DevExpress.XtraBars.BarButtonItem();
            this._bbiExportLicense = new DevExpress.XtraBars.BarButtonItem();
            this._bbiBorrowLicense = new DevExpress.XtraBars.BarButtonItem();
            this._bbiReturnBorrowedLicense = new DevExpress.XtraBars.BarButtonItem();
            this._bbiInfo = new DevExpress.XtraBars.BarButtonItem();
            this._barStatusBar = new DevExpress.XtraBars.Bar();
            this._bsiVersionInfo = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this._tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // _tlpMain
            // 
            this._tlpMain.ColumnCount = 1;
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.Controls.Add(this._linkConfigLbl, 0, 2);
            this._tlpMain.Controls.Add(this._prjNameLbl, 0, 1);
            this._tlpMain.Controls.Add(this._projectLbl, 0, 0);
            this._tlpMain.Controls.Add(this._linkConfigurationsUserControl, 0, 3);
            this._tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpMain.Location = new System.Drawing.Point(0, 20);
            this._tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this._tlpMain.Name = "_tlpMain";
            this._tlpMain.Padding = new System.Windows.Forms.Padding(10);
            this._tlpMain.RowCount = 4;
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpMain.Size = new System.Drawing.Size(440, 425);
            this._tlpMain.TabIndex = 0;
            // 
            // _linkConfigLbl
            // 
            this._linkConfigLbl.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._linkConfigLbl.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._linkConfigLbl.Appearance.Options.UseBackColor = true;
            this._linkConfigLbl.Appearance.Options.UseFont = true;
            this._linkConfigLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._linkConfigLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._linkConfigLbl.Location = new System.Drawing.Point(10, 52);
            this._linkConfigLbl.Margin = new System.Windows.Forms.Padding(0, 10, 0, 3);
            this._linkConfigLbl.Name = "_linkConfigLbl";
            this._linkConfigLbl.Size = new System.Drawing.Size(420, 13);
            this._linkConfigLbl.TabIndex = 0;
            this._linkConfigLbl.Text = "ResXX:Link Configurations";
            // 
            // _prjNameLbl
            // 
            this._prjNameLbl.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._prjNameLbl.Appearance.Options.UseBackColor = true;
            this._prjNameLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._prjNameLbl.Location = new System.Drawing.Point(20, 29);
            this._prjNameLbl.Margin = new System.Windows.Forms.Padding(10, 3, 0, 0);
            this._prjNameLbl.Name = "_prjNameLbl";
            this._prjNameLbl.Size = new System.Drawing.Size(410, 13);
            this._prjNameLbl.TabIndex = 11;
            this._prjNameLbl.Text = "ResXX:Project_Name";
            // 
            // _projectLbl
            // 
            this._projectLbl.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._projectLbl.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._projectLbl.Appearance.Options.UseBackColor = true;
            this._projectLbl.Appearance.Options.UseFont = true;
            this._projectLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._projectLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._projectLbl.Location = new System.Drawing.Point(10, 10);
            this._projectLbl.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._projectLbl.Name = "_projectLbl";
            this._projectLbl.Size = new System.Drawing.Size(420, 13);
            this._projectLbl.TabIndex = 0;
            this._projectLbl.Text = "ResXX:Project";
            // 
            // _linkConfigurationsUserControl
            // 
            this._linkConfigurationsUserControl.AutoSize = true;
            this._linkConfigurationsUserControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._linkConfigurationsUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._linkConfigurationsUserControl.Location = new System.Drawing.Point(10, 68);
            this._linkConfigurationsUserControl.Margin = new System.Windows.Forms.Padding(0);
            this._linkConfigurationsUserControl.MinimumSize = new System.Drawing.Size(400, 200);
            this._linkConfigurationsUserControl.Name = "_linkConfigurationsUserControl";
            this._linkConfigurationsUserControl.Size = new System.Drawing.Size(420, 347);
            this._linkConfigurationsUserControl.TabIndex = 12;
            // 
            // _workspaceManager
            // 
            this._workspaceManager.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.True;
            this._workspaceManager.SaveTargetControlSettings = true;
            this._workspaceManager.TargetControl = this;
            this._workspaceManager.TransitionType = pushTransition1;
            // 
            // _barManager
            // 
            this._barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this._barMainMenu,
            this._barStatusBar});
            this._barManager.Controller = this._barAndDockingController;
            this._barManager.DockControls.Add(this.barDockControlTop);
            this._barManager.DockControls.Add(this.barDockControlBottom);
            this._barManager.DockControls.Add(this.barDockControlLeft);
            this._barManager.DockControls.Add(this.barDockControlRight);
            this._barManager.Form = this;
            this._barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._bsiFile,
            this._bsiHelp,
            this._bbiSettings,
            this._bbiPlantProjectSetup,
            this._bbiExit,
            this._bbiHelp,
            this._bbiActivate,
            this._bbiImportLicense,
            this._bbiExportLicense,
            this._bbiBorrowLicense,
            this._bbiReturnBorrowedLicense,
            this._bbiInfo,
            this._bsiVersionInfo});
            this._barManager.MainMenu = this._barMainMenu;
            this._barManager.MaxItemId = 26;
            this._barManager.StatusBar = this._barStatusBar;
            // 
            // _barMainMenu
            // 
            this._barMainMenu.BarName = "Main menu";
            this._barMainMenu.DockCol = 0;
            this._barMainMenu.DockRow = 0;
            this._barMainMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this._barMainMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._bsiFile, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._bsiHelp)});
            this._barMainMenu.OptionsBar.AllowQuickCustomization = false;
            this._barMainMenu.OptionsBar.DisableClose = true;
            this._barMainMenu.OptionsBar.DisableCustomization = true;
            this._barMainMenu.OptionsBar.DrawDragBorder = false;
            this._barMainMenu.OptionsBar.MultiLine = true;
            this._barMainMenu.OptionsBar.UseWholeRow = true;
            this._barMainMenu.Text = "ResXX:Main menu";
            // 
            // _bsiFile
            // 
            this._bsiFile.Caption = "ResXX:File";
            this._bsiFile.Id = 12;
            this._bsiFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiSettings),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiPlantProjectSetup),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiExit, true)});
            this._bsiFile.Name = "_bsiFile";
            // 
            // _bbiSettings
            // 
            this._bbiSettings.Caption = "ResXX:Settings";
            this._bbiSettings.Id = 14;
            this._bbiSettings.Name = "_bbiSettings";
            this._bbiSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSettingsToolStripMenuItem_ItemClick);
            // 
            // _bbiPlantProjectSetup
            // 
            this._bbiPlantProjectSetup.Caption = "ResXX:PlantProjectSetup";
            this._bbiPlantProjectSetup.Id = 15;
            this._bbiPlantProjectSetup.Name = "_bbiPlantProjectSetup";
            this._bbiPlantProjectSetup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnPlantProjectSetupToolStripMenuItem_ItemClick);
            // 
            // _bbiExit
            // 
            this._bbiExit.Caption = "ResXX:Exit";
            this._bbiExit.Id = 16;
            this._bbiExit.Name = "_bbiExit";
            this._bbiExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnExit_ItemClick);
            // 
            // _bsiHelp
            // 
            this._bsiHelp.Caption = "ResXX:Help";
            this._bsiHelp.Id = 13;
            this._bsiHelp.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiActivate, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiImportLicense),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiExportLicense),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiBorrowLicense),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiReturnBorrowedLicense),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiInfo, true)});
            this._bsiHelp.Name = "_bsiHelp";
            this._bsiHelp.Popup += new System.EventHandler(this.OnHelpMenu_Popup);
            // 
            // _bbiHelp
            // 
            this._bbiHelp.Caption = "ResXX:Help";
            this._bbiHelp.Id = 17;
            this._bbiHelp.Name = "_bbiHelp";
            this._bbiHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnHelp_ItemClick);
            // 
            // _bbiActivate
            // 
            this._bbiActivate.Caption = "ResXX:Activate";
            this._bbiActivate.Id = 18;
            this._bbiActivate.Name = "_bbiActivate";
            this._bbiActivate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnActivate_ItemClick);
            // 
            // _bbiImportLicense
            // 
            this._bbiImportLicense.Caption = "ResXX:Import license";
            this._bbiImportLicense.Id = 19;
            this._bbiImportLicense.Name = "_bbiImportLicense";
            this._bbiImportLicense.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnImportLicense_ItemClick);
            // 
            // _bbiExportLicense
            // 
            this._bbiExportLicense.Caption = "ResXX:Export license";
            this._bbiExportLicense.Id = 20;
            this._bbiExportLicense.Name = "_bbiExportLicense";
            this._bbiExportLicense.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnExportLicense_ItemClick);
            // 
            // _bbiBorrowLicense
            // 
            this._bbiBorrowLicense.Caption = "ResXX:Borrow license";
            this._bbiBorrowLicense.Id = 21;
            this._bbiBorrowLicense.Name = "_bbiBorrowLicense";
            this._bbiBorrowLicense.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnBorrowLicense_ItemClick);
            // 
            // _bbiReturnBorrowedLicense
            // 
            this._bbiReturnBorrowedLicense.Caption = "ResXX:Return borrowed license";
            this._bbiReturnBorrowedLicense.Id = 22;
            this._bbiReturnBorrowedLicense.Name = "_bbiReturnBorrowedLicense";
            this._bbiReturnBorrowedLicense.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnReturnBorrowedLicense_ItemClick);
            // 
            // _bbiInfo
            // 
            this._bbiInfo.Caption = "ResXX:Info";
            this._bbiInfo.Id = 23;
            this._bbiInfo.Name = "_bbiInfo";
            this._bbiInfo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnInfo_ItemClick);
            // 
            // _barStatusBar
            // 
            this._barStatusBar.BarName = "Status bar";
            this._barStatusBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this._barStatusBar.DockCol = 0;
            this._barStatusBar.DockRow = 0;
            this._barStatusBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this._barStatusBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._bsiVersionInfo)});
            this._barStatusBar.OptionsBar.AllowQuickCustomization = false;
            this._barStatusBar.OptionsBar.DrawDragBorder = false;
            this._barStatusBar.OptionsBar.DrawSizeGrip = true;
            this._barStatusBar.OptionsBar.UseWholeRow = true;
            this._barStatusBar.Text = "ResXX:Status bar";
            // 
            // _bsiVersionInfo
            // 
            this._bsiVersionInfo.Caption = "_bsiVersionInfo";
            this._bsiVersionInfo.Id = 25;
            this._bsiVersionInfo.Name = "_bsiVersionInfo";
            this._bsiVersionInfo.ItemDoubleClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnVersionInfo_ItemDoubleClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this._barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(440, 20);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 445);
            this.barDockControlBottom.Manager = this._barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(440, 23);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 20);
            this.barDockControlLeft.Manager = this._barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 425);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(440, 20);
            this.barDockControlRight.Manager = this._barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 425);
            // 
            // MainForm
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 468);
            this.Controls.Add(this._tlpMain);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpButton = true;
            this.MinimumSize = new System.Drawing.Size(450, 500);
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ResXX:Plant Link";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnMainForm_FormClosed);
            this.Load += new System.EventHandler(this.OnMainFormForm_Load);
            this.Shown += new System.EventHandler(this.OnMainForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnMainForm_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnMainForm_HelpButtonClicked);
            this._tlpMain.ResumeLayout(false);
            this._tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Disposing the container releases the workspace manager, bar controller and bar manager
        /// before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
