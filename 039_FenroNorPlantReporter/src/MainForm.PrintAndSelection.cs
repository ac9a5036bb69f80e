/*
 * Prepares cloud data and runs printing and preview, handles form startup and data-tab switching,
 * and reacts to report-configuration and project choices in the combo boxes. Printing goes through
 * up to three phases. First, collaboration projects without a local data cache are loaded through
 * a cloud console session. Next, migrated caches are checked in and the user is warned about
 * pending changes. Only then are PrePrint and Print called. Project selection turns placeholder,
 * browse, collaboration and Vault entries into a file path, moves that item into the MRU part of
 * the combo and loads the project. Shared state lives in the Manager.Instance singleton and in
 * form fields such as _mruIdx_LastSelection, _autocadProjectComboBoxNextItemIndex and the
 * suppression flags.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.DataCacheLibrary;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectSetup;
using FenroNor.PlantReporter.Util;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using Environment = System.Environment;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UserDesigner;

namespace FenroNor.PlantReporter
{
    public partial class MainForm : XtraFormWithHelpButton
    {
        #region EventHandlers
        /// <summary>
        /// Runs the cloud preparation and the optional cache check-in before printing, and calls
        /// Print only when PrePrint succeeds; returning early after the pending-changes prompt
        /// skips printing entirely.
        /// </summary>
        private async void OnPrintButton_Click(object sender, EventArgs e)
        {
            // The current process id names this application's cloud console session; Start,
            // LoadProject, the cache calls and Close all receive it, so they all act on the same
            // session.
            var app = Process.GetCurrentProcess();

            // The outer finally closes the console session however the loop ends, including when
            // no project needed cloud work and Start was never called.
            try
            {
                foreach (var pm in Manager.Instance.CurrentProjectManagers)
                {
                    // Only collaboration projects whose local data cache file does not exist yet
                    // need the cloud steps; every other project is skipped here.
                    if (Utils.IsCollaborationProject(pm.ProjectFolder) &&
                        !File.Exists(SingleDataCacheHandler.GetProjectDataCacheFilePath(pm.ProjectFolder)))
                    {
                        // The wait form locks this form while the cloud calls run; the inner
                        // finally closes it even if one of the awaited calls throws.
                        SplashScreenManager.ShowForm(this, typeof(WaitFormDlg), true, true, ParentFormState.Locked);
                        var waitForm = SplashScreenManager.Default;
                        waitForm.SetWaitFormLocation(Bounds);
                        waitForm.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                        try
                        {
                            // The project must be loaded into the session before the refresh or
                            // the cache operations, since those calls take only the session id and
                            // act on the loaded project.
                            await CloudCliConsole.Start(app.Id, Manager.Instance.CurrentAutoCADVersion);
                            await CloudCliConsole.LoadProject(app.Id, pm.FilePath);
                            // A refresh from the project runs only when the general settings ask
                            // for it before export or print.
                            if (Manager.Instance.PRSettings.GeneralSettings.RunRefreshBeforeExportPrint)
                            {
                                await CloudCliConsole.RefreshFromProject(app.Id);
                            }

                            if (Manager.Instance.PRSettings.GeneralSettings.CheckPDMDataCache)
                            {
                                waitForm.SetWaitFormDescription(PlantToolsResources.PlantCloud_Downloading_DataCaches);
                                // Obsolete caches are deleted before all users' caches are
                                // downloaded, so the download is not mixed with stale cache files.
                                await CloudCliConsole.DeleteObsoleteCaches(app.Id);
                                await CloudCliConsole.DownloadAllUsersCaches(app.Id);
                            }
                        }
                        finally
                        {
                            SplashScreenManager.CloseForm();
                        }
                    }
                }
            }
            finally
            {
                CloudCliConsole.Close(app.Id);
            }

            // The check-in phase and the pending-changes prompt both depend on the same
            // CheckPDMDataCache setting as the download step above.
            if (Manager.Instance.PRSettings.GeneralSettings.CheckPDMDataCache)
            {
                try
                {
                    // We need to check in the user cache before we do any other cache operations
                    foreach (var pm in Manager.Instance.CurrentProjectManagers)
                    {
                        if (Utils.IsCollaborationProject(pm.ProjectFolder))
                        {
                            var filePath = SingleDataCacheHandler.GetProjectDataCacheFilePath(
                                pm.ProjectFolder);
                            // MigrateDataCache returns true when a cache was migrated; only then
                            // does this project need a check-in through the cloud console.
                            if (pm.MigrateDataCache(filePath))
                            {
                                // need to save and release files if some cache migrated
                                SplashScreenManager.ShowForm(this, typeof(WaitFormDlg), true, true, ParentFormState.Locked);
                                var waitForm = SplashScreenManager.Default;
                                waitForm.SetWaitFormLocation(Bounds);
                                waitForm.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                                waitForm.SetWaitFormDescription(PlantToolsResources
                                    .PlantCloud_Checking_In_DataCaches_ALL_Users);

                                try
                                {
                                    await CloudCliConsole.Start(app.Id, Manager.Instance.CurrentAutoCADVersion);
                                    // A failed or cancelled login skips this project with
                                    // continue; the finally below still closes the wait form
                                    // before the next project is handled.
                                    if (!await CloudCliConsole.EnsureProjectLoggedIn(app.Id, pm.FilePath))
                                    {
                                        Log.Warn("Cloud project login failed or was cancelled.");
                                        continue;
                                    }
                                    await CloudCliConsole.LoadProject(app.Id, pm.FilePath);
                                    await CloudCliConsole.CheckInAllUsersDataCaches(app.Id);
                                }
                                finally
                                {
                                    SplashScreenManager.CloseForm();
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // We always need to close the Cloud console
                    CloudCliConsole.Close(app.Id);
                }

                // After the check-in, remaining pending changes trigger a task dialog with two
                // task buttons, each made of two text lines joined by a newline and separated from
                // the other by "|"; a result of 1 ends the handler without printing.
                if (Manager.Instance.PDMPendingChangesExist())
                {
                    if (GenericDialog.ShowTaskBox(
                            671,
                            -1,
                            null,
                            PlantToolsResources.ApplicationPR_Name,
                            PlantToolsResources.PDMPendingChanges_mainInstruction,
                            PlantToolsResources.PDMPendingChanges_content
                            ,GenericDialogIcons.Information,
                            null,
                            null,
                            GenericDialogIcons.None,
                            false,
                            $"{PlantToolsResources.PDMPendingChanges_taskButtons0_line0}" + Environment.NewLine +
                            $"{PlantToolsResources.PDMPendingChanges_taskButtons0_line1}"+"|" +
                            $"{PlantToolsResources.PDMPendingChanges_taskButtons1_line0}" + Environment.NewLine +
                            $"{PlantToolsResources.PDMPendingChanges_taskButtons1_line1}",
                            1)== 1)
                    {
                        return;
                    }
                }
            }

            // PrePrint fills the print info through its out parameter and returns whether printing
            // may go ahead.
            if (PrePrint(out var info))
            {
                Print(info);
            }
        }
        /// <summary>
        /// Shows the wait cursor for the duration of the synchronous Preview call, then restores
        /// the default cursor.
        /// </summary>
        private void OnPreviewButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            Preview();
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Restores the stored form settings from the registry, using the application name and
        /// MainFormRegAlias under the PlantTools key.
        /// </summary>
        private void OnMainForm_Load(object sender, EventArgs e)
        {
            RegistrySettings.LoadFormSettings(PlantToolsResources.ApplicationPR_Name , MainFormRegAlias, this, "Software\\FenroNor\\PlantTools\\");
        }

        /// <summary>
        /// Startup sequence: paint the form, check the license, optionally show settings, then
        /// initialize. Without a license manager, neither Initialize nor DisableAllFunctionality
        /// runs.
        /// </summary>
        private async void OnMainForm_Shown(object sender, EventArgs e)
        {
            Refresh();
            if (null != Manager.Instance.LicenseManager)
            {
                Manager.Instance.LicenseManager.CheckLicense(true);
                if (Manager.Instance.LicenseManager.IsLicenseValid)
                {
                    // Settings are shown before Initialize, so any values changed there are
                    // already in place when initialization reads them.
                    if (Manager.Instance.MustShowSettings())
                    {
                        ShowSettings();
                    }

                    Initialize();
                }
                else
                {
                    DisableAllFunctionality();
                }
            }

            // Preview on startup requires a finished initialization, so it does not run after a
            // failed license check.
            if (_initialized && Manager.Instance.PreviewOnStartup)
            {
                Preview();
            }

            UpdateMenus();
            UpdateStatusBar();

            // A stored startup project is loaded only with a valid license.
            EnableReportSelection();
            if (Manager.Instance.LicenseManager != null && Manager.Instance.LicenseManager.IsLicenseValid)
            {
                var startupProjectPath = Manager.Instance.GetStartupProject();
                if (!string.IsNullOrEmpty(startupProjectPath))
                {
                    // The stored startup project is cleared before it is loaded, so it is used
                    // only once by this call.
                    Manager.Instance.SetStartupProject(string.Empty);
                    var i = new List<string> { startupProjectPath };
                    await LoadProjects(i);
                }
            }


            // The general DLL path is published for all modules before the optional
            // installed-module version check runs.
            AllModuleStaticVariableStorage.GeneralDllPath = Program.GeneralDllPath;
            if (SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck)
                PlantToolsCommon.ModuleVersion.CheckInstalledModules(false, "PR");
        }

        private void OnMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            HandleClose();
        }


        /// <summary>
        /// Changes are ignored while the category change is suppressed or the current project is
        /// invalid. Otherwise every manager's drawing selection is cleared before the drawing list
        /// is rebuilt for the new data source.
        /// </summary>
        private void OnProjectDataRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (_suppressCategoryChange || !IsCurrentProjectValid)
                return;
            ClearAllSelectedDrawings();
            UpdateDrawings();
        }


        /// <summary>
        /// The Reports tab only rebuilds the report tree, when the project is valid, and refreshes
        /// the buttons; it returns before the check-in, so leaving for any other tab is what
        /// triggers CheckInReportsDbIfNeeded.
        /// </summary>
        private void OnDataTabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (_suppressDataTabChange) return;
            if (_dataTabControl.SelectedTabPage == _reportsTab)
            {
                if (Manager.Instance.IsCurrentProjectValid)
                    BuildReportsTree();
                UpdatePrintPreviewButtonsState();
                return;
            }

            // it isn't Reports Tab, so we have to check whether we have
            // to check-in the reports database
            CheckInReportsDbIfNeeded();

            // The project-data tab switches the manager to project data as the source; any other
            // non-report tab uses drawings.
            var useProjectDataAsSource = _dataTabControl.SelectedTabPage == _projectDataTab;
            Manager.Instance.UseProjectData = useProjectDataAsSource;
            // One drawing tree is shared by the tabs: it is moved onto the selected page, and its
            // checkboxes appear only when drawings, not project data, are the source.
            _dwgsTreeView.Parent = _dataTabControl.SelectedTabPage;
            _dwgsTreeView.OptionsView.ShowCheckBoxes = !useProjectDataAsSource;

            // make sure the selected drawings checkboxes are updated
            if (!useProjectDataAsSource)
                UpdateSelectedDrawings();
            UpdatePrintPreviewButtonsState();
        }

        /// <summary>
        /// Clears the drawing selection in every current project manager, so that a change of data
        /// source starts with no drawings selected.
        /// </summary>
        private void ClearAllSelectedDrawings()
        {
            foreach (var mgr in CurrentProjectManagers)
                mgr.ClearSelectedDrawings();
        }


        #region _repComboBox change

        /// <summary>
        /// Makes the chosen configuration current and updates the buttons from the validity flag
        /// returned by SetCurrentReportConfig. A PRException is logged and shown instead of being
        /// rethrown.
        /// </summary>
        private void OnRepConfigComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var name = _repConfigCmbBox.SelectedItem as string;
            try
            {
                var isValidConfig = Manager.Instance.SetCurrentReportConfig(name);
                var config = Manager.Instance.CurrentReportConfiguration;
                // Configurations with the OneReport output type must be migrated to
                // OneReportPerProject. If the user declines, the current configuration is cleared,
                // the combo selection is removed and the handler returns, so the button states are
                // left unchanged.
                if (config != null && config.OutputType == OutputType.OneReport)
                {
                    if (ShowMigrateOneReportOutputTypeDialog(config.Name) ==
                        DialogResult.OK)
                    {
                        config.OutputType = OutputType.OneReportPerProject;
                        // The enum's type converter produces the text shown for the new output
                        // type.
                        _repConfigOutputTypeLbl.Text = TypeDescriptor.GetConverter(typeof(OutputType))
                            .ConvertToString(config.OutputType);
                    }
                    else
                    {
                        Manager.Instance.SetCurrentReportConfig(null);
                        _repConfigCmbBox.SelectedIndex = -1;
                        return;
                    }
                }
                EnableLayoutActionButtons(isValidConfig);
            }
            catch (PRException prex)
            {
                Log.Error($"[OnRepConfigComboBox_SelectionChangeCommitted] - exception", prex);
                GenericDialog.ShowError(683, prex, PlantToolsResources.ErrorText);
            }
        }

        /// <summary>
        /// Builds the migration prompt: the main instruction, then two content paragraphs joined by
        /// "|" with the configuration name formatted into the first, and an OK button renamed to
        /// the migrate text. Returns the user's DialogResult.
        /// </summary>
        private DialogResult ShowMigrateOneReportOutputTypeDialog(string reportConfigName)
        {
            var instruction = PlantToolsResources.PR_MigrateOneReport_MainInstruction;
            var content = string.Format(PlantToolsResources.PR_MigrateOneReport_Content0,
                reportConfigName);
            var content2 = PlantToolsResources.PR_MigrateOneReport_Content1;
            var message = string.Join("|", new List<string> { content, content2 });
            Dictionary<GenericDialogButtonKey, string> buttonText = null;
            GenericDialog.ChangeButtonText(GenericDialogButtonKey.OK,
                PlantToolsResources.PR_MigrateOneReport_Button_Migrate, ref buttonText);
            return GenericDialog.ShowOkCancelInfo(1412, null, instruction, message, buttonText);
        }

        #endregion _repComboBox change

        #region _projectComboBox change

        /// <summary>
        /// The handler detaches itself from SelectedValueChanged while it runs, because it sets
        /// SelectedItem and SelectedIndex itself and would otherwise run again; the finally
        /// reattaches it on every exit path, early returns included.
        /// </summary>
        private async void OnProjectComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                _prjComboBoxEdit.SelectedValueChanged -= OnProjectComboBox_SelectionChangeCommitted;

                string filePath = null;
                var selectedItem = _prjComboBoxEdit.SelectedItem as ComboBoxProjectItem;
                bool isValidSelection = false;
                // A null item, the "-" separator or the Projects and Groups header entries cannot
                // be chosen; the combo reverts to the last real selection and nothing is loaded.
                if (selectedItem == null || selectedItem.Value.Equals("-") ||
                    selectedItem.Value.Equals(PlantToolsResources.Projects) ||
                    selectedItem.Value.Equals(PlantToolsResources.Groups))
                {
                    _prjComboBoxEdit.SelectedItem = _mruIdx_LastSelection;
                }
                else if (selectedItem.Value.Equals(PlantToolsResources.OpenMruProject))
                {
                    _prjComboBoxEdit.SelectedIndex = -1;
                    filePath = UtilGeneral.DialogBrowseSingleFile(PlantToolsResources.OpenMruProject,
                        PlantToolsResources.OpenFileDialogProjectFilter, null,
                        true, true);
                    if (filePath != null)
                    {
                        try
                        {
                            // Single finds the existing combo item for the chosen path; when no
                            // item matches it throws InvalidOperationException, and a new item is
                            // created and inserted at index 0 instead.
                            selectedItem = _prjComboBoxEdit.Properties.Items.Single(o =>
                                (o as ComboBoxProjectItem).Value.Equals(filePath)) as ComboBoxProjectItem;
                        }
                        catch (InvalidOperationException)
                        {
                            selectedItem = CreateComboBoxProjectItem(filePath);
                            _prjComboBoxEdit.Properties.Items.Insert(0, selectedItem);
                            // Each item inserted at the top moves the following items down by one,
                            // so the counter is raised with it; for example, a value of 3 becomes
                            // 4.
                            ++_autocadProjectComboBoxNextItemIndex;
                        }
                        isValidSelection = true;
                    }

                    _mruIdx_LastSelection = _prjComboBoxEdit.SelectedItem as ComboBoxProjectItem;
                }
                else
                {
                    // Collaboration projects need an AutoCAD installation that supports the cloud;
                    // without one, a dialog is shown and the handler returns.
                    if (selectedItem.Value.Equals(PlantToolsResources.PPM_OpenCollaborationProject))
                    {
                        _prjComboBoxEdit.SelectedIndex = -1;
                        if (!CloudCliConsole.IsCloudSupportingAutoCADInstalled())
                        {
                            FenroNor.PlantToolsCommon.Cloud.Dialogs.ShowAutoCADNotInstalledDialog();
                            return;
                        }
                        // The main window is disabled while the dialog and the download run. The
                        // finally re-enables it, and closes the cloud session only if no project
                        // resulted, leaving the session open for the project load that follows.
                        EnableWindow(Handle, false);
                        Process process = Process.GetCurrentProcess();
                        int parentPID = process.Id;

                        try
                        {
                            // The console's file-watcher settings, icon and skin are set before
                            // the dialog is created.
                            CloudCliConsole.CLIFileWatcher = SettingsManager.Instance.PRSettings.CLIFileWatcher;
                            CloudCliConsole.CLIFileWatcherIcon = Icon;
                            CloudCliConsole.CLIFileWatcherSkin = LookAndFeel.SkinName;

                            OpenCollaborationProjectDialog dialog = OpenCollaborationProjectDialog.Create(parentPID, Manager.Instance.CurrentAutoCADVersion);

                            // The dialog's own long operations show and close a wait form over the
                            // dialog.
                            dialog.OperationStarted += (_, operation) => 
                                WaitFormHelper.ShowWaitForm(dialog, operation);

                            dialog.OperationCompleted += (_, operation) => 
                                WaitFormHelper.CloseWaitForm();

                            if (dialog.ShowDialog(this) == DialogResult.OK)
                            {
                                // A download is attempted only when the hub, the project and the
                                // document project names are all non-empty.
                                if (!string.IsNullOrEmpty(dialog.A360HubName) &&
                                    !string.IsNullOrEmpty(dialog.A360ProjectName) &&
                                    !string.IsNullOrEmpty(dialog.DocProjectName))
                                {
                                    WaitFormHelper.ShowWaitForm(this, PlantToolsResources.PlantCloud_DownloaingPlantProject);
                                    // The download runs under a wait form, which is closed
                                    // however the call ends.
                                    try
                                    {
                                        // Download failures are logged and swallowed; filePath
                                        // then stays empty and the selection is treated as not
                                        // valid.
                                        filePath = await CloudCliConsole.DownloadProject(parentPID, dialog.A360HubName, dialog.A360ProjectName, dialog.DocProjectName);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error("[OnProjectComboBox_SelectionChangeCommitted] - exception", ex);
                                    }
                                    finally
                                    {
                                        WaitFormHelper.CloseWaitForm();
                                    }
                                    if (!string.IsNullOrEmpty(filePath))
                                    {
                                        try
                                        {
                                            selectedItem = _prjComboBoxEdit.Properties.Items.Single(o =>
                                                (o as ComboBoxProjectItem).Value.Equals(filePath)) as ComboBoxProjectItem;
                                        }
                                        catch (InvalidOperationException)
                                        {
                                            selectedItem = CreateComboBoxProjectItem(filePath);
                                            _prjComboBoxEdit.Properties.Items.Insert(0, selectedItem);
                                            ++_autocadProjectComboBoxNextItemIndex;
                                        }
                                        isValidSelection = true;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (!isValidSelection)
                                CloudCliConsole.Close(parentPID);
                            EnableWindow(Handle, true);
                        }
                    }
                    else if (selectedItem.Value.Equals(PlantToolsResources.PPM_OpenVaultProject))
                    {
                        _prjComboBoxEdit.SelectedIndex = -1;
                        if (!CloudCliConsole.IsCloudSupportingAutoCADInstalled())
                        {
                            FenroNor.PlantToolsCommon.Cloud.Dialogs.ShowAutoCADNotInstalledDialog();
                            return;
                        }
                        EnableWindow(Handle, false);
                        Process process = Process.GetCurrentProcess();
                        int parentPID = process.Id;

                        try
                        {
                            CloudCliConsole.CLIFileWatcher = SettingsManager.Instance.PRSettings.CLIFileWatcher;
                            CloudCliConsole.CLIFileWatcherIcon = Icon;
                            CloudCliConsole.CLIFileWatcherSkin = LookAndFeel.SkinName;

                            using (OpenVaultProjectDialog dlg = OpenVaultProjectDialog.Create(parentPID, Manager.Instance.CurrentAutoCADVersion, null))
                            {
                                dlg.OperationStarted += (_, operation) => 
                                    WaitFormHelper.ShowWaitForm(dlg, operation);

                                dlg.OperationCompleted += (_, operation) => 
                                    WaitFormHelper.CloseWaitForm();

                                if (dlg.ShowDialog(this) == DialogResult.OK)
                                {
                                    if (!string.IsNullOrEmpty(dlg.ResultingProjectFilePath))
                                    {
                                        filePath = dlg.ResultingProjectFilePath;
                                        _projectMruTypes[filePath] = _prjVaultIdx;
                                        try
                                        {
                                            selectedItem = _prjComboBoxEdit.Properties.Items.Single(o =>
                                                (o as ComboBoxProjectItem).Value.Equals(filePath)) as ComboBoxProjectItem;
                                        }
                                        catch (InvalidOperationException)
                                        {
                                            selectedItem = CreateComboBoxProjectItem(filePath);
                                            _prjComboBoxEdit.Properties.Items.Insert(0, selectedItem);
                                            ++_autocadProjectComboBoxNextItemIndex;
                                        }
                                        isValidSelection = true;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (!isValidSelection)
                                CloudCliConsole.Close(parentPID);
                            EnableWindow(Handle, true);
                        }
                    }
                    else
                    {
                        // A valid project selection
                        isValidSelection = true;
                    }
                }

                // MRU reordering: the chosen item is removed and reinserted four positions after
                // the OpenMruProject entry. For example, with that entry at index 2 the item goes
                // to index 6, and when the list has 6 or fewer items it is appended instead.
                // Single expects exactly one OpenMruProject entry.
                if (isValidSelection)
                {
                    // Restructure MRU
                    var mruIdx = 0;
                    _prjComboBoxEdit.Properties.Items.Remove(selectedItem);
                    var mruLast = _prjComboBoxEdit.Properties.Items.Single(o =>
                        (o as ComboBoxProjectItem).Value.Equals(PlantToolsResources.OpenMruProject)) as
                        ComboBoxProjectItem;
                    mruIdx = _prjComboBoxEdit.Properties.Items.IndexOf(mruLast) + 4;

                    if (mruIdx >= _prjComboBoxEdit.Properties.Items.Count)
                    {
                        _prjComboBoxEdit.Properties.Items.Add(selectedItem);
                    }
                    else
                    {
                        _prjComboBoxEdit.Properties.Items.Insert(mruIdx, selectedItem);
                    }

                    // The chained assignment selects the item and remembers it as the last
                    // selection, which the placeholder branch above restores to.
                    _prjComboBoxEdit.SelectedItem = _mruIdx_LastSelection = selectedItem;

                    filePath = selectedItem.Value;

                    // until last step there is no need to refresh. I put it here for safety reasons'
                    Refresh();

                    // An item with an empty or blank path changes the combo but loads nothing.
                    if (string.IsNullOrWhiteSpace(filePath))
                    {
                        return;
                    }

                    var projectPaths = new List<string> { filePath };
                    
                    _prjComboBoxEdit.ToolTip = selectedItem.Tooltip;
                    // The available report configurations are updated only after the projects have
                    // finished loading.
                    await LoadProjects(projectPaths);
                    UpdateAvailableReportConfigs();
                }
            }
            finally
            {
                _prjComboBoxEdit.SelectedValueChanged += OnProjectComboBox_SelectionChangeCommitted;
            }
        }


        #endregion _projectComboBox change

        /// <summary>
        /// Delete and Edit stay available whatever the project state, except that Edit is disabled
        /// when no project manager is loaded. Preview and Print need both a valid project and a
        /// valid configuration; the non-short-circuit &amp; gives the same result as &amp;&amp; for
        /// these bools.
        /// </summary>
        private void EnableLayoutActionButtons(bool isValidReportConfig)
        {
            // Deleting and Editing the Configurations are enabled separately from the other options;
            // they should be accessible even when the project is not valid
            _deleteConfigBtn.Enabled = true;
            _editConfigBtn.Enabled = true;
            if (Manager.Instance.CurrentProjectManagers.Count == 0)
            {
                _editConfigBtn.Enabled = false;
            }
            _previewBtn.Enabled = (Manager.Instance.IsCurrentProjectValid & isValidReportConfig);
            _printBtn.Enabled = (Manager.Instance.IsCurrentProjectValid & isValidReportConfig);

            // The configuration detail labels, the data-source choice and the drawing tree follow
            // only the configuration's validity.
            _repConfigFilePathLbl.Enabled = isValidReportConfig;
            _repConfigOutputTypeLbl.Enabled = isValidReportConfig;
            _repConfigTargetLbl.Enabled = isValidReportConfig;
            _repFilePathCaptionLbl.Enabled = isValidReportConfig;
            _repOutputTypeCaptionLbl.Enabled = isValidReportConfig;
            _repTargetCaptionLbl.Enabled = isValidReportConfig;
            _dataSourceRadioGroup.Enabled = isValidReportConfig;

            _dwgsTreeView.Enabled = isValidReportConfig;
        }
        #endregion EventHandlers

        #region helperMethods

        /// <summary>
        /// Collects command-line switches for the temp file. /PROJECT is followed by the
        /// comma-joined project paths; /DWG is followed by the comma-joined resolved names of the
        /// checked drawings when drawings are the data source.
        /// </summary>
        private void CreateTempCommandLineArgsFile()
        {
            List<string> tempFileLines = new List<string>();

            if (_projectFilePaths != null)
            {
                tempFileLines.Add("/PROJECT");
                tempFileLines.Add(string.Join(",", _projectFilePaths));
            }

            if (!Manager.Instance.UseProjectData)
            {
                List<TreeListNode> nodesSelected =_dwgsTreeView.GetAllCheckedNodes();
                if (nodesSelected != null && nodesSelected.Count > 0)
                {
                    tempFileLines.Add("/DWG");
                    List<string> fileNames = new List<string> { };

                    foreach (TreeListNode node in nodesSelected)
                    {
                        // Checked nodes whose Tag is not a DrawingFileProjectItem are skipped; if
                        // all are skipped, /DWG is followed by an empty line.
                        var fileNameDwg = node.Tag as DrawingFileProjectItem;
                        if (fileNameDwg != null)
                            fileNames.Add(fileNameDwg.ResolvedFileName);
                    }
                    tempFileLines.Add(string.Join(",", fileNames.ToArray()));
                }
            }

            // Each switch adds two lines, so more than one line means at least one switch; with no
            // projects and no checked drawings, no file is written.
            if (tempFileLines.Count > 1)
            {
                File.WriteAllLines(TempCommandLineArgsFile, tempFileLines);
            }
        }


        #endregion helpermethods
    }
}
