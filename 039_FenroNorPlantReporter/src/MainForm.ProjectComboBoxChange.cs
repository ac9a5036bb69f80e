/*
 * Handles a changed selection in the project combo box. The separator and header entries revert to
 * the last selection. The open-file, collaboration and vault commands each obtain a project file
 * path and then find or add a matching entry, and any other entry counts as a project already. A
 * project that was chosen or obtained is moved to four places below the open-file command,
 * selected, stored as the last selection and loaded, and then the report configurations are
 * refreshed. The handler detaches itself from SelectedValueChanged while it runs, so its own
 * selection changes do not call it again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantReporter.Util;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;

namespace FenroNor.PlantReporter
{
    public partial class MainForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Loads the selected AutoCAD project.
        /// </summary>
        private async void OnProjectComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Setting SelectedItem or SelectedIndex below would raise this event again; the outer
            // finally attaches the handler again even if a step throws.
            _prjComboBoxEdit.SelectedValueChanged -= OnProjectComboBox_SelectionChangeCommitted;
            try
            {
                string filePath = null;
                bool isProjectCreated = false;
                ComboBoxProjectItem selectedItem = _prjComboBoxEdit.SelectedItem as ComboBoxProjectItem;

                // Separator and section-header entries cannot be chosen. A null item
                // short-circuits the check, so Value is not read on it.
                if (selectedItem == null
                    || selectedItem.Value.Equals("-")
                    || selectedItem.Value.Equals(PlantToolsResources.Projects)
                    || selectedItem.Value.Equals(PlantToolsResources.Groups))
                {
                    _prjComboBoxEdit.SelectedItem = _mruIdx_LastSelection;
                }
                else if (selectedItem.Value.Equals(PlantToolsResources.OpenMruProject))   //Open Most-Recently-Used
                {
                    // Clears the selection so the command entry does not stay selected.
                    _prjComboBoxEdit.SelectedIndex = -1;
                    // A null result means the dialog was cancelled. The rest of this branch is
                    // then skipped and isProjectCreated stays false.
                    filePath = UtilGeneral.DialogBrowseSingleFile(PlantToolsResources.OpenMruProject, PlantToolsResources.OpenFileDialogProjectFilter, null, true, true);
                    if (filePath != null)
                    {
                        try
                        {
                            // Single throws InvalidOperationException when no entry, or more than
                            // one entry, has this path; the catch handles both cases by adding a
                            // new entry at index 0.
                            selectedItem = _prjComboBoxEdit.Properties.Items.Single(o => (o as ComboBoxProjectItem).Value.Equals(filePath)) as ComboBoxProjectItem;
                        }
                        catch (InvalidOperationException)
                        {
                            //The selected item does not exist in the combobox, add it at the first position
                            selectedItem = CreateComboBoxProjectItem(filePath);
                            _prjComboBoxEdit.Properties.Items.Insert(0, selectedItem);
                            // Keeps _autocadProjectComboBoxNextItemIndex in step with the entry
                            // inserted at the top, which moves every later entry down by one.
                            _autocadProjectComboBoxNextItemIndex++;
                        }
                        isProjectCreated = true;
                    }
                    _mruIdx_LastSelection = _prjComboBoxEdit.SelectedItem as ComboBoxProjectItem;
                }
                else if (selectedItem.Value.Equals(PlantToolsResources.PPM_OpenCollaborationProject))
                {
                    _prjComboBoxEdit.SelectedIndex = -1;
                    // Without a cloud-capable AutoCAD, only a dialog is shown; no window is
                    // disabled and no watcher is touched.
                    if (!CloudCliConsole.IsCloudSupportingAutoCADInstalled())
                    {
                        Dialogs.ShowAutoCADNotInstalledDialog();
                    }
                    else
                    {
                        // Paired with EnableWindow(Handle, true) in the finally, so the form is
                        // enabled again whether the dialog succeeds, is cancelled or throws.
                        EnableWindow(Handle, false);
                        // The same process id is passed to the dialog, the download and Close,
                        // which ties the CLI session to this process.
                        Process currentProcess = Process.GetCurrentProcess();

                        try
                        {
                            // The watcher settings are set before the dialog is created.
                            CloudCliConsole.CLIFileWatcher = SettingsManager.Instance.PRSettings.CLIFileWatcher;
                            CloudCliConsole.CLIFileWatcherIcon = Icon;
                            CloudCliConsole.CLIFileWatcherSkin = LookAndFeel.SkinName;

                            OpenCollaborationProjectDialog dialog = OpenCollaborationProjectDialog.Create(currentProcess.Id, Manager.Instance.CurrentAutoCADVersion);
                            // Each dialog operation shows a wait form over the dialog and closes
                            // it when the operation completes.
                            dialog.OperationStarted += (_, operation) => WaitFormHelper.ShowWaitForm(dialog, operation);
                            dialog.OperationCompleted += (_, operation) => WaitFormHelper.CloseWaitForm();
                            // A download starts only on OK with hub, project and document names
                            // all non-empty; otherwise isProjectCreated stays false and the
                            // finally closes the CLI.
                            if (dialog.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(dialog.A360HubName) && !string.IsNullOrEmpty(dialog.A360ProjectName) && !string.IsNullOrEmpty(dialog.DocProjectName))
                            {
                                WaitFormHelper.ShowWaitForm(this, PlantToolsResources.PlantCloud_DownloaingPlantProject);
                                try
                                {
                                    // While the download runs, the await hands control back to the
                                    // UI thread; the form stays disabled until the finally.
                                    filePath = await CloudCliConsole.DownloadProject(currentProcess.Id, dialog.A360HubName, dialog.A360ProjectName, dialog.DocProjectName);
                                }
                                finally
                                {
                                    // Runs whether the download completes or throws, so this wait
                                    // form is always closed.
                                    WaitFormHelper.CloseWaitForm();
                                }
                                // A null or empty path counts as a failed download and leaves
                                // isProjectCreated false.
                                if (!string.IsNullOrEmpty(filePath))
                                {
                                    try
                                    {
                                        selectedItem = _prjComboBoxEdit.Properties.Items.Single(o => (o as ComboBoxProjectItem).Value.Equals(filePath)) as ComboBoxProjectItem;
                                    }
                                    catch (InvalidOperationException)
                                    {
                                        //The selected item does not exists in the combobox, add it at the first position
                                        selectedItem = CreateComboBoxProjectItem(filePath);
                                        _prjComboBoxEdit.Properties.Items.Insert(0, selectedItem);
                                        _autocadProjectComboBoxNextItemIndex++;
                                    }

                                    isProjectCreated = true;
                                }
                            }
                        }
                        finally
                        {
                            if (!isProjectCreated)
                            {
                                // close the CLI watcher again since we did not successfully open a project
                                CloudCliConsole.Close(currentProcess.Id);
                            }
                            EnableWindow(Handle, true);
                        }
                    }
                }
                else if (selectedItem.Value.Equals(PlantToolsResources.PPM_OpenVaultProject))
                {
                    _prjComboBoxEdit.SelectedIndex = -1;
                    if (!CloudCliConsole.IsCloudSupportingAutoCADInstalled())
                    {
                        Dialogs.ShowAutoCADNotInstalledDialog();
                    }
                    else
                    {
                        EnableWindow(Handle, false);
                        Process currentProcess = Process.GetCurrentProcess();

                        try
                        {
                            CloudCliConsole.CLIFileWatcher = SettingsManager.Instance.PRSettings.CLIFileWatcher;
                            CloudCliConsole.CLIFileWatcherIcon = Icon;
                            CloudCliConsole.CLIFileWatcherSkin = LookAndFeel.SkinName;

                            // The using statement disposes the vault dialog once its result has
                            // been read.
                            using (OpenVaultProjectDialog dlg = OpenVaultProjectDialog.Create(currentProcess.Id, Manager.Instance.CurrentAutoCADVersion, null))
                            {
                                dlg.OperationStarted += (_, operation) => WaitFormHelper.ShowWaitForm(dlg, operation);
                                dlg.OperationCompleted += (_, operation) => WaitFormHelper.CloseWaitForm();
                                if (dlg.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(dlg.ResultingProjectFilePath))
                                {
                                    filePath = dlg.ResultingProjectFilePath;
                                    // Records this path as a vault project, overwriting any
                                    // earlier entry for the same path, before the combo box entry
                                    // is looked up.
                                    _projectMruTypes[filePath] = _prjVaultIdx;
                                    try
                                    {
                                        selectedItem = _prjComboBoxEdit.Properties.Items.Single(o => (o as ComboBoxProjectItem).Value.Equals(filePath)) as ComboBoxProjectItem;
                                    }
                                    catch (InvalidOperationException)
                                    {
                                        //The selected item does not exists in the combobox, add it at the first position
                                        selectedItem = CreateComboBoxProjectItem(filePath);
                                        _prjComboBoxEdit.Properties.Items.Insert(0, selectedItem);
                                        _autocadProjectComboBoxNextItemIndex++;
                                    }

                                    isProjectCreated = true;
                                }
                            }
                        }
                        finally
                        {
                            if (!isProjectCreated)
                            {
                                // close the CLI watcher again since we did not successfully open a project
                                CloudCliConsole.Close(currentProcess.Id);
                            }
                            EnableWindow(Handle, true);
                        }
                    }
                }
                else
                {
                    // Any other entry is an existing project entry, so it goes straight to the
                    // move-and-load step.
                    isProjectCreated = true;
                }

                if (isProjectCreated)
                {
                    //Move the selected item into the MRU section
                    _prjComboBoxEdit.Properties.Items.Remove(selectedItem);

                    // Example: with the open-file command at index 2, maxMruIdx is 6; with only 5
                    // entries the project is appended, otherwise it is inserted at index 6. Single
                    // throws if the command entry is missing or appears twice.
                    int maxMruIdx = _prjComboBoxEdit.Properties.Items.IndexOf(_prjComboBoxEdit.Properties.Items.Single(o => ((o as ComboBoxProjectItem).Value.Equals(PlantToolsResources.OpenMruProject)))) + 4;
                    if (maxMruIdx >= _prjComboBoxEdit.Properties.Items.Count)
                    {
                        _prjComboBoxEdit.Properties.Items.Add(selectedItem);
                    }
                    else
                    {
                        _prjComboBoxEdit.Properties.Items.Insert(maxMruIdx, selectedItem);
                    }

                    // Sets the shown selection and the remembered last selection together; the
                    // detached handler keeps this from causing a second run.
                    _prjComboBoxEdit.SelectedItem = _mruIdx_LastSelection = selectedItem;
                    filePath = selectedItem.Value;

                    // Repaints the form with the new selection before the awaited load starts.
                    this.Refresh();

                    // A blank value skips loading, but the entry stays moved and selected.
                    if (!string.IsNullOrWhiteSpace(filePath))
                    {
                        List<string> filePaths = null;
                        filePaths = new List<string>() { filePath };
                        // The tooltip of a project entry is its folder when it was created with
                        // the path as both value and tooltip.
                        _prjComboBoxEdit.ToolTip = selectedItem.Tooltip;
                        // The load is awaited first, so UpdateAvailableReportConfigs runs against
                        // the newly loaded project.
                        await LoadProjects(filePaths);
                        UpdateAvailableReportConfigs();
                    }
                }
            }
            finally
            {
                // Runs on every exit path, including exceptions, so the combo box never stays
                // detached from this handler.
                _prjComboBoxEdit.SelectedValueChanged += OnProjectComboBox_SelectionChangeCommitted;
            }
        }
    }
}
