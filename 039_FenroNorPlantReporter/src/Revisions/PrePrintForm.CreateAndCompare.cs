/*
 * Drives the pre-print dialog's version, revision and comparison options, then carries out the
 * chosen action and writes the result into _model. SetInitialGuiState fills the controls from the
 * shared revision settings and the saved PrePrintSettings. The SetControlsStateFor helpers enable
 * or disable whole groups of controls, and GetCurrentPrePrintSettings reads the comparison options
 * back into a new PrePrintSettings. HandleCreate builds creation units and stores them through
 * RevisionsHandler, either directly on disk or on a collaboration server under a check out.
 * HandleCompare instead gathers old and new data tables for each active compare row.
 */
using FenroNor.AcPlant;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions;
using FenroNor.PlantProjectConfig.Configs.RevisionSettings;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RevisionTypes = FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums.RevisionTypes;

namespace FenroNor.PlantReporter.Revisions {
    public partial class PrePrintForm : FenroNor.PlantToolsCommon.XtraFormWithHelpButton {
        /// <summary>
        /// Restores the radio-button choice from the stored checked flags, and fills the version,
        /// revision and comparison controls. Everything after the radio buttons depends on the
        /// shared RevisionSettings being present.
        /// </summary>
        private void SetInitialGuiState()
        {
            _createNoVersionRadioButton.Checked = _createNoVersionRadioButtonChecked;
            _createNewVersionRadioButton.Checked = _createNewVersionRadioButtonChecked;
            _createNewRevisionRadioButton.Checked = _createNewRevisionRadioButtonChecked;
            _compareVersionsRevisionsRadioButton.Checked = _compareVersionsRevisionsRadioButtonChecked;

            // When the shared revision settings are null, every text box, lookup combo and
            // comparison option below keeps its designer state.
            RevisionsSettings settings = Manager.Instance.PRSharedSettings.RevisionSettings;
            if (settings != null)
            {
                // Index 0 is taken as the latest entry, so an empty list leaves the "previous" box
                // blank rather than throwing.
                if (_existingVersions.Count > 0)
                {
                    _previousVersionTextBox.Text = _existingVersions[0].Number; // The last version added
                }
                else
                {
                    _previousVersionTextBox.Text = string.Empty;
                }
                // In automatic mode the next number comes from the numbering mode, all existing
                // numbers and the configured length, and the box is locked. In manual mode the box
                // keeps whatever text it had and the user types the number.
                if (settings.VersionData.VersionsAutomatic)
                {
                    List<string> existingVersions = new List<string>();
                    foreach (Revision version in _existingVersions)
                    {
                        existingVersions.Add(version.Number);
                    }
                    _nextVersionTextBox.Text = RevisionsFirstVersion.GetNextNumberingValue(settings.VersionData.VersionsNumberingMode, existingVersions, settings.VersionData.VersionsLength);
                    _nextVersionTextBox.ReadOnly = true;
                }
                else
                {
                    _nextVersionTextBox.ReadOnly = false;
                }
                if (_existingRevisions.Count > 0)
                {
                    _previousRevisionTextBox.Text = _existingRevisions[0].Number; // The last revision added
                }
                else
                {
                    _previousRevisionTextBox.Text = string.Empty;
                }
                // Same scheme as for versions, but driven by the revision numbering settings and
                // the existing revisions list.
                if (settings.RevisionData.RevisionsAutomatic)
                {
                    List<string> existingRevisions = new List<string>();
                    foreach (Revision revision in _existingRevisions)
                    {
                        existingRevisions.Add(revision.Number);
                    }
                    _nextRevisionTextBox.Text = RevisionsFirstVersion.GetNextNumberingValue(settings.RevisionData.RevisionsNumberingMode, existingRevisions, settings.RevisionData.RevisionsLength);
                    _nextRevisionTextBox.ReadOnly = true;
                }
                else
                {
                    _nextRevisionTextBox.ReadOnly = false;
                }

                // Compare Versions And Revisions
                foreach (LookUpEdit cbx in new LookUpEdit[] { _previousVersionRevisionComboBox, _newerVersionRevisionComboBox })
                {
                    cbx.Properties.Columns.Add(new LookUpColumnInfo("RevisionType", "Type"));
                    cbx.Properties.Columns.Add(new LookUpColumnInfo("Number", "Number"));
                    cbx.Properties.Columns.Add(new LookUpColumnInfo("DateTime", "Date"));
                    cbx.Properties.Columns.Add(new LookUpColumnInfo("UserName", "User"));
                    cbx.Properties.DisplayMember = "DisplayText";
                    cbx.Properties.ValueMember = "RevisionGuid";
                    cbx.Properties.ShowHeader = false;
                    cbx.Properties.NullText = null;
                    cbx.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
                    cbx.Properties.BestFitMode = BestFitMode.BestFitResizePopup;
                    cbx.Properties.DataSource = _allRevisions;
                }

                // Searches versions and revisions together for the remembered previous and newer
                // selections, using Revision.Equals. A remembered revision that no longer exists
                // in either list leaves its combo empty instead of pointing at a stale guid.
                bool foundPrevious = false;
                bool foundNewer = false;
                foreach (Revision revision in _existingVersions)
                {
                    if (!foundPrevious)
                    {
                        foundPrevious = ((_previousVersionRevision != null) && _previousVersionRevision.Equals(revision));
                    }
                    if (!foundNewer)
                    {
                        foundNewer = ((_newerVersionRevision != null) && _newerVersionRevision.Equals(revision));
                    }
                }
                foreach (Revision revision in _existingRevisions)
                {
                    if (!foundPrevious)
                    {
                        foundPrevious = ((_previousVersionRevision != null) && _previousVersionRevision.Equals(revision));
                    }
                    if (!foundNewer)
                    {
                        foundNewer = ((_newerVersionRevision != null) && _newerVersionRevision.Equals(revision));
                    }
                }
                if (foundPrevious)
                {
                    _previousVersionRevisionComboBox.EditValue = _previousVersionRevision.RevisionGuid;
                }
                if (foundNewer)
                {
                    _newerVersionRevisionComboBox.EditValue = _newerVersionRevision.RevisionGuid;
                }

                // The null-conditional operator folds a missing handler and missing saved settings
                // into the same fallback to a default PrePrintSettings.
                PrePrintSettings prePrintSettings = RevisionsHandler?.PrePrintSettings;
                Log.Info($"[PrePrintForm.SetInitialGuiState] RevisionsHandler null? {RevisionsHandler == null}, PrePrintSettings null? {prePrintSettings == null}, projectFolder=<{_projectFolder}>, _reportName=<{_reportName}>");
                if (prePrintSettings == null)
                {
                    Log.Warn("[PrePrintForm.SetInitialGuiState] PrePrintSettings is null — falling back to defaults");
                    prePrintSettings = new PrePrintSettings();
                }
                // CompareMode is tested bit by bit, so each check box mirrors one flag. For
                // example, NoChanges | Additions checks exactly those two boxes.
                _noChangesCheckBox.Checked = prePrintSettings.CompareMode.HasFlag(CompareMode.NoChanges);
                _changesCheckBox.Checked = prePrintSettings.CompareMode.HasFlag(CompareMode.Changes);
                _additionsCheckBox.Checked = prePrintSettings.CompareMode.HasFlag(CompareMode.Additions);
                _deletionsCheckBox.Checked = prePrintSettings.CompareMode.HasFlag(CompareMode.Deletions);
                _fieldsInReportRadioButton.Checked = prePrintSettings.FieldsSelectionMode == FieldsSelectionModes.FieldsInReport;
                _fieldsInQueryRadioButton.Checked = prePrintSettings.FieldsSelectionMode == FieldsSelectionModes.FieldsInQuery;
                _valuesShowOldAndNewRadioButton.Checked = prePrintSettings.ValuesShowMode == ValuesShowModes.ShowOldAndNew;
                _valuesShowOnlyNewRadioButton.Checked = prePrintSettings.ValuesShowMode == ValuesShowModes.ShowOnlyNew;
                _valuesShowOnlyOldRadioButton.Checked = prePrintSettings.ValuesShowMode == ValuesShowModes.ShowOnlyOld;
                // One boolean drives both radio buttons, so exactly one of line break or delimiter
                // ends up checked.
                _valuesLineBreakRadioButton.Checked = prePrintSettings.ValuesLineBreak;
                _valuesDelimiterRadioButton.Checked = !prePrintSettings.ValuesLineBreak;
                // Null strings from the settings are shown as empty text boxes.
                _valuesDelimiterTextBox.Text = prePrintSettings.ValuesDelimiter ?? string.Empty;
                _valuesPrefixNewTextBox.Text = prePrintSettings.PrefixNewValue ?? string.Empty;
                _valuesPrefixOldTextBox.Text = prePrintSettings.PrefixOldValue ?? string.Empty;
                _valuesSuffixNewTextBox.Text = prePrintSettings.SuffixNewValue ?? string.Empty;
                _valuesSuffixOldTextBox.Text = prePrintSettings.SuffixOldValue ?? string.Empty;
                _coloringCheckBox.Checked = prePrintSettings.UseColors;
            }
        }

        /// <summary>
        /// Turns the previous and next version label and box on or off as one group.
        /// </summary>
        private void SetControlsStateForCreateVersion(bool state)
        {
            _previousVersionLabel.Enabled = state;
            _previousVersionTextBox.Enabled = state;
            _nextVersionLabel.Enabled = state;
            _nextVersionTextBox.Enabled = state;
        }

        /// <summary>
        /// Turns the previous and next revision label and box on or off as one group.
        /// </summary>
        private void SetControlsStateForCreateRevision(bool state)
        {
            _previousRevisionLabel.Enabled = state;
            _previousRevisionTextBox.Enabled = state;
            _nextRevisionLabel.Enabled = state;
            _nextRevisionTextBox.Enabled = state;
        }

        /// <summary>
        /// Turns the whole comparison section on or off. The create-without-version option gets the
        /// opposite state.
        /// </summary>
        private void SetControlsStateForCompareVersionsRevisions(bool state)
        {
            _selectVersionsRevisionsLabel.Enabled = state;
            _previousVersionRevisionLabel.Enabled = state;
            _previousVersionRevisionComboBox.Enabled = state;
            _newerVersionRevisionLabel.Enabled = state;
            _newerVersionRevisionComboBox.Enabled = state;
            _datasetsLabel.Enabled = state;
            _noChangesCheckBox.Enabled = state;
            _changesCheckBox.Enabled = state;
            _additionsCheckBox.Enabled = state;
            _deletionsCheckBox.Enabled = state;
            _fieldsLabel.Enabled = state;
            _fieldsInReportRadioButton.Enabled = state;
            _fieldsInQueryRadioButton.Enabled = state;
            _valuesLabel.Enabled = state;
            _valuesShowOldAndNewRadioButton.Enabled = state;
            // The old-and-new detail controls are enabled only when the section is on and "show
            // old and new" is selected. Enabling the section while "only new" or "only old" is
            // chosen keeps them disabled.
            SetControlsStateForOldAndNewValues(state && _valuesShowOldAndNewRadioButton.Checked);
            _valuesShowOnlyNewRadioButton.Enabled = state;
            _valuesShowOnlyOldRadioButton.Enabled = state;
            _coloringLabel.Enabled = state;
            _coloringCheckBox.Enabled = state;
            // The create-without-version option is enabled exactly when the comparison controls
            // are disabled.
            _createNoVersionRadioButton.Enabled = !state;
        }

        /// <summary>
        /// Enables the line-break or delimiter choice and the prefix and suffix boxes used when
        /// both old and new values are shown.
        /// </summary>
        private void SetControlsStateForOldAndNewValues(bool state)
        {
            _valuesLineBreakRadioButton.Enabled = state;
            _valuesDelimiterRadioButton.Enabled = state;
            // The delimiter text box also needs the delimiter radio button checked, so a
            // line-break choice keeps it disabled.
            _valuesDelimiterTextBox.Enabled = state && _valuesDelimiterRadioButton.Checked;
            _valuesPrefixNewLabel.Enabled = state;
            _valuesPrefixNewTextBox.Enabled = state;
            _valuesPrefixOldLabel.Enabled = state;
            _valuesPrefixOldTextBox.Enabled = state;
            _valuesSuffixNewLabel.Enabled = state;
            _valuesSuffixNewTextBox.Enabled = state;
            _valuesSuffixOldLabel.Enabled = state;
            _valuesSuffixOldTextBox.Enabled = state;
        }

        /// <summary>
        /// Reads the comparison options back from the controls, mirroring what SetInitialGuiState
        /// loaded.
        /// </summary>
        private PrePrintSettings GetCurrentPrePrintSettings()
        {
            PrePrintSettings settings = new PrePrintSettings();
            // Starts from no flags and ORs in one bit per checked box. For example, Changes and
            // Deletions checked gives Changes | Deletions. None checked gives 0, which
            // ValidateSelection rejects for a comparison.
            CompareMode compareMode = 0;
            if (_noChangesCheckBox.Checked)
            {
                compareMode |= CompareMode.NoChanges;
            }
            if (_changesCheckBox.Checked)
            {
                compareMode |= CompareMode.Changes;
            }
            if (_additionsCheckBox.Checked)
            {
                compareMode |= CompareMode.Additions;
            }
            if (_deletionsCheckBox.Checked)
            {
                compareMode |= CompareMode.Deletions;
            }
            settings.CompareMode = compareMode;
            // If none of the three value radio buttons is checked, ValuesShowMode keeps the
            // default of a new PrePrintSettings.
            if (_valuesShowOldAndNewRadioButton.Checked)
            {
                settings.ValuesShowMode = ValuesShowModes.ShowOldAndNew;
            }
            else if (_valuesShowOnlyNewRadioButton.Checked)
            {
                settings.ValuesShowMode = ValuesShowModes.ShowOnlyNew;
            }
            else if (_valuesShowOnlyOldRadioButton.Checked)
            {
                settings.ValuesShowMode = ValuesShowModes.ShowOnlyOld;
            }
            if (_fieldsInReportRadioButton.Checked)
            {
                settings.FieldsSelectionMode = FieldsSelectionModes.FieldsInReport;
            }
            else if (_fieldsInQueryRadioButton.Checked)
            {
                settings.FieldsSelectionMode = FieldsSelectionModes.FieldsInQuery;
            }
            // The delimiter, prefix and suffix texts are copied even when their controls are
            // disabled, so they are kept for later use.
            settings.ValuesLineBreak = _valuesLineBreakRadioButton.Checked;
            settings.ValuesDelimiter = _valuesDelimiterTextBox.Text;
            settings.PrefixNewValue = _valuesPrefixNewTextBox.Text;
            settings.PrefixOldValue = _valuesPrefixOldTextBox.Text;
            settings.SuffixNewValue = _valuesSuffixNewTextBox.Text;
            settings.SuffixOldValue = _valuesSuffixOldTextBox.Text;
            settings.UseColors = _coloringCheckBox.Checked;
            return settings;
        }

        /// <summary>
        /// Checks only the branch for the selected action and returns false after any failed check.
        /// With none of the three radio buttons checked, for example the no-version choice, it
        /// returns true without any check.
        /// </summary>
        private bool ValidateSelection()
        {
            if (_createNewVersionRadioButton.Checked)
            {
                // Create a version and print

                if (!ValidateCreationGrid(RevisionTypes.Version))
                {
                    return false;
                }
            }
            else if (_createNewRevisionRadioButton.Checked)
            {
                // Create a revision and print

                if (!ValidateCreationGrid(RevisionTypes.Revision))
                {
                    return false;
                }
            }
            else if (_compareVersionsRevisionsRadioButton.Checked)
            {
                // Compare versions and/or revisions and print

                if (!ValidateCompareGrid())
                {
                    return false;
                }
                // A comparison with all four data-set boxes cleared would select nothing, so it is
                // refused with an error dialog and a log entry.
                if ((!_noChangesCheckBox.Checked) &&
                    (!_changesCheckBox.Checked) &&
                    (!_additionsCheckBox.Checked) &&
                    (!_deletionsCheckBox.Checked))
                {
                    string mainInstruction = PlantToolsResources.Msg_NoCompareModeChecked_MainInstruction;
                    string content0 = PlantToolsResources.Msg_NoCompareModeChecked_Content0;
                    // The dialog content is passed as a "|"-joined list, here with a single part,
                    // the same form the other dialog calls in this file use.
                    string content = String.Join("|", new List<string>() { content0 });
                    FenroNor.PlantToolsCommon.GenericDialog.ShowError(
                        750,
                        mainInstruction,
                        content);
                    Log.Error(content);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Stores a new version or revision built from the creation units and, on success, points
        /// _model at it. It returns false when the query table is invalid, the store fails, or the
        /// user gives up on a blocked check out.
        /// </summary>
        private bool HandleCreate()
        {
            // An invalid query table stops the method before any revision record is built or
            // stored.
            if (!IsQueryTableValid(GetQueryTable()))
            {
                return false;
            }
            Revision createdRevision = null;
            // Any state other than the version radio button being checked creates a revision.
            RevisionTypes revisionType = _createNewVersionRadioButton.Checked ?
                RevisionTypes.Version : RevisionTypes.Revision;
            List<FenroNor.PlantReporterCommon.Revisions.RevisionCreationUnit> units =
                BuildCreationUnits(revisionType);
            var storeFailureReason = (string)null;
            // The Revision takes its number and custom field values from the first unit. With no
            // units it gets an empty number and keeps its default field values.
            createdRevision = new Revision(revisionType, units.Count > 0 ? units[0].Number : string.Empty);
            if (units.Count > 0)
            {
                createdRevision.FieldValues = units[0].CustomFieldValues;
            }

            // A collaboration project keeps its revisions database on the server, so the
            // revision records are stored there under a check out. A local project stores
            // directly into the database on disk.
            bool success = false;
            // The server path runs only when the project is a collaboration project and
            // CollaborationUtils is available. Otherwise the local branch stores directly, even
            // for a collaboration project.
            bool isCollaborationProject = Utils.IsCollaborationProject(_projectFolder);
            var collaborationUtils = PlantProjectConfig.SettingsManager.Instance.CollaborationUtils;
            if (isCollaborationProject && collaborationUtils != null)
            {
                // On the collaboration path the store progress is shown around the server round-trip.
                ProgressDialog progressDlg = null;
                // MaxFormWidth is static, so the old value is saved here and restored in the
                // finally block to leave other progress dialogs unaffected.
                int storeProgressMaxFormWidth = ProgressDialog.MaxFormWidth;
                ProgressDialog.MaxFormWidth = 500;
                string revisionsDbToCommit = null;
                try
                {
                    int totalStoreRows = GetTotalStoreRows(units);
                    // Math.Max keeps the maximum at least 1, because this dialog is always shown
                    // to carry the check-out and check-in messages even when no rows will be
                    // stored.
                    progressDlg = new ProgressDialog(
                        PlantToolsResources.PrePrintForm_StoreProgress_Header,
                        null,
                        PlantToolsResources.ProgressBar_Comment,
                        null,
                        Math.Max(totalStoreRows, 1),
                        true);
                    progressDlg.Show(this, false);
                    progressDlg.Location = new Point(
                        this.Left + (this.Width - progressDlg.Width) / 2,
                        this.Top + (this.Height - progressDlg.Height) / 2);
                    // These delegates let the loop update the message and hide or re-show the
                    // dialog around the retry prompt.
                    Action<string> updateProgressMessage = (msg) =>
                    {
                        progressDlg.Message = msg;
                    };
                    Action showProgressDlg = () =>
                    {
                        progressDlg.Show(this, false);
                    };
                    Action hideProgressDlg = () =>
                    {
                        progressDlg.Hide();
                    };
                    // With no rows to store the callback stays null and AddRevisionUnitsBatch
                    // receives null.
                    Action<int> onRowsStored = null;
                    if (totalStoreRows > 0)
                    {
                        ProgressDialog pd = progressDlg;
                        int storedRows = 0;
                        // Stored row counts are added up and clamped to the total. For example,
                        // with a total of 100 and deltas of 60 and 50, the bar shows 100, not 110.
                        onRowsStored = (delta) =>
                        {
                            storedRows += delta;
                            int shown = Math.Min(storedRows, totalStoreRows);
                            pd.UpdateProgress(shown, string.Format(PlantToolsResources.PrePrintForm_StoreProgress, shown, totalStoreRows));
                        };
                    }

                    // The whole check out, store and check in is bounded by Start()/Close(),
                    // and is retried while the user asks for it.
                    collaborationUtils.Start(Manager.Instance.CurrentAutoCADVersion);
                    // The same ACProject.db path is used for the check-out status, the check out,
                    // the store and the check in.
                    string revisionsDatabaseServerFilePath = Path.Combine(Manager.Instance.GetRevisionsDatabaseFolderForAutocad(), "ACProject.db");
                    // Each pass ends in a store after our own check out, a store on a copy we
                    // already hold, or a prompt. At the prompt, OK loops back to read the
                    // check-out status again, and anything else leaves with success still false.
                    while (true)
                    {
                        if (!collaborationUtils.IsFileCheckedOutByMe(revisionsDatabaseServerFilePath))
                        {
                            string checkedOutByUser = collaborationUtils.GetCheckedOutByUser(revisionsDatabaseServerFilePath);
                            if (string.IsNullOrEmpty(checkedOutByUser))
                            {
                                // Not checked out anywhere - check it out, store, and check back in.
                                updateProgressMessage.Invoke(PlantToolsResources.PlantCloud_Msg_CheckingOut);
                                collaborationUtils.CheckOut(revisionsDatabaseServerFilePath);
                                // Recorded right after the check out so the finally block can
                                // still check the file in if loading or storing throws.
                                revisionsDbToCommit = revisionsDatabaseServerFilePath;
                                // The revisions database is loaded after the check out, so the
                                // batch is written to the checked-out copy.
                                RevisionsHandler.LoadRevisionsDatabase();
                                success = RevisionsHandler.AddRevisionUnitsBatch(_reportName, units, out storeFailureReason, onRowsStored);
                                if (success)
                                {
                                    // The file is created and added to the server only after a
                                    // successful store, but the check in below runs whether or not
                                    // the store succeeded.
                                    collaborationUtils.CreateProjectFile(revisionsDatabaseServerFilePath);
                                    collaborationUtils.AddFileToServer(revisionsDatabaseServerFilePath, false);
                                }

                                updateProgressMessage.Invoke(PlantToolsResources.PlantCloud_Msg_CheckingIn);
                                collaborationUtils.CheckIn(revisionsDatabaseServerFilePath);
                                // Cleared after the normal check in so the finally block does not
                                // check the file in a second time.
                                revisionsDbToCommit = null;
                                hideProgressDlg.Invoke();
                                break;
                            }
                            else
                            {
                                // Already checked out, but by somebody else - let them retry.
                                hideProgressDlg.Invoke();
                                // A cancelled retry leaves storeFailureReason null, so no failure
                                // dialog follows and HandleCreate just returns false.
                                if (ShowCannotCheckOutDialog(checkedOutByUser) == DialogResult.OK)
                                {
                                    showProgressDlg.Invoke();
                                    continue;
                                }
                                break;
                            }
                        }
                        else
                        {
                            // We already have the file checked out - just store on it.
                            RevisionsHandler.LoadRevisionsDatabase();
                            success = RevisionsHandler.AddRevisionUnitsBatch(_reportName, units, out storeFailureReason, onRowsStored);
                            if (success)
                            {
                                collaborationUtils.CreateProjectFile(revisionsDatabaseServerFilePath);
                                collaborationUtils.AddFileToServer(revisionsDatabaseServerFilePath, false);
                            }
                            break;
                        }
                    }
                }
                finally
                {
                    // Runs on success, cancellation and exceptions. It only checks the file in
                    // when our own check out was not yet checked back in.
                    if (!string.IsNullOrEmpty(revisionsDbToCommit))
                    {
                        try
                        {
                            collaborationUtils.CheckIn(revisionsDbToCommit);
                        }
                        catch (Exception ex)
                        {
                            // A failed check in is logged rather than rethrown, so Close and the
                            // restoring steps below still run.
                            Log.Error($"<{revisionsDbToCommit}> could not be checked in after a failed store. {ex.Message}", ex);
                        }
                    }
                    // Pairs with the Start call made before the retry loop.
                    collaborationUtils.Close();
                    // Errors while closing the progress dialog are swallowed so the MaxFormWidth
                    // restore still happens.
                    try { progressDlg?.Close(); } catch (Exception) { /* best effort */ }
                    ProgressDialog.MaxFormWidth = storeProgressMaxFormWidth;
                }
            }
            else
            {
                // Show store progress based on the total number of rows to store.
                ProgressDialog progressDlg = null;
                int storeProgressMaxFormWidth = ProgressDialog.MaxFormWidth;
                ProgressDialog.MaxFormWidth = 500;
                try
                {
                    // On the local path the progress dialog is created only when there are rows to
                    // store, so an empty batch shows no dialog.
                    int totalStoreRows = GetTotalStoreRows(units);
                    Action<int> onRowsStored = null;
                    if (totalStoreRows > 0)
                    {
                        progressDlg = new ProgressDialog(
                            PlantToolsResources.PrePrintForm_StoreProgress_Header,
                            null,
                            PlantToolsResources.ProgressBar_Comment,
                            null,
                            totalStoreRows,
                            true);
                        progressDlg.Show(this, false);
                        progressDlg.Location = new Point(
                            this.Left + (this.Width - progressDlg.Width) / 2,
                            this.Top + (this.Height - progressDlg.Height) / 2);
                        ProgressDialog pd = progressDlg;
                        int storedRows = 0;
                        onRowsStored = (delta) =>
                        {
                            storedRows += delta;
                            int shown = Math.Min(storedRows, totalStoreRows);
                            pd.UpdateProgress(shown, string.Format(PlantToolsResources.PrePrintForm_StoreProgress, shown, totalStoreRows));
                        };
                    }
                    success = RevisionsHandler.AddRevisionUnitsBatch(_reportName, units, out storeFailureReason, onRowsStored);
                }
                finally
                {
                    progressDlg?.Close();
                    ProgressDialog.MaxFormWidth = storeProgressMaxFormWidth;
                }
                // After a successful local store, the database file is passed to MiscUtils, which
                // may be null, but only if the file exists on disk.
                if (success)
                {
                    string revisionsDbFilePath = Path.Combine(Manager.Instance.GetRevisionsDatabaseFolderForAutocad(), "ACProject.db");
                    if (File.Exists(revisionsDbFilePath))
                    {
                        PlantProjectConfig.SettingsManager.Instance.MiscUtils?.AddFile(revisionsDbFilePath);
                    }
                }
            }
            // On success the model describes a print of the created revision, not a comparison.
            if (success)
            {
                _model.Compare = false;
                _model.Revision1 = createdRevision;
                _model.Revision2 = null;
                return true;
            }
            // The error dialog appears only when the store returned a reason. A cancelled check
            // out or an empty reason returns false silently.
            if (!string.IsNullOrEmpty(storeFailureReason))
            {
                FenroNor.PlantToolsCommon.GenericDialog.ShowError(
                    1411,
                    PlantToolsResources.RevisionCreationFailedTitle,
                    String.Join("|", new List<string>()
                    {
                        string.Format(PlantToolsResources.RevisionCreationFailedMessage, storeFailureReason),
                        PlantToolsResources.RevisionCreationRolledBack
                    }));
            }
            return false;
        }

        /// <summary>
        /// Collects the source data of every active compare row whose previous and newer revisions
        /// both resolve, appends it into one old table and one new table, and saves the current
        /// options. It always returns true, leaving the tables null when no row qualified.
        /// </summary>
        private bool HandleCompare()
        {
            DataTable oldTable = null;
            DataTable newTable = null;
            Revision compareOldRevision = null;
            Revision compareNewRevision = null;
            // Commits any pending grid edit so _compareRows reflects what the user sees before the
            // rows are read.
            _compareGridView.CloseEditor();
            _compareGridView.UpdateCurrentRow();
            for (int r = 0; r < _compareRows.Count; r++)
            {
                // Inactive rows, and rows where either side cannot be resolved, are skipped
                // without a message.
                if (_compareRows[r].Active)
                {
                    Revision oldRevision = ResolveCompareRevision(r, "Previous");
                    Revision newRevision = ResolveCompareRevision(r, "Newer");
                    if ((oldRevision != null) &&
                        (newRevision != null))
                    {
                        // Both fetches use the row's table guid and the Source table type, each
                        // with its own revision's type, number and record guid.
                        string tableGuid = _compareRows[r].Guid;
                        DataTable oldDataTable = RevisionsHandler.GetRevisionData(
                            _reportName,
                            oldRevision.RevisionType,
                            oldRevision.Number,
                            ReportTableTypes.Source,
                            tableGuid,
                            oldRevision.RecordGuid);
                        DataTable newDataTable = RevisionsHandler.GetRevisionData(
                            _reportName,
                            newRevision.RevisionType,
                            newRevision.Number,
                            ReportTableTypes.Source,
                            tableGuid,
                            newRevision.RecordGuid);
                        // Both tables are given the same old and new revision columns, so rows
                        // from different compare rows line up once appended.
                        Revision.PopulateOldAndNewRevisionColumns(oldRevision, newRevision, oldDataTable);
                        Revision.PopulateOldAndNewRevisionColumns(oldRevision, newRevision, newDataTable);
                        // AppendTable starts from null and accumulates across rows, so the final
                        // tables hold every qualifying row's data.
                        oldTable = AppendTable(oldTable, oldDataTable);
                        newTable = AppendTable(newTable, newDataTable);
                        // The model's Revision1 and Revision2 come from the first qualifying row
                        // only.
                        if (compareOldRevision == null)
                        {
                            compareOldRevision = oldRevision;
                            compareNewRevision = newRevision;
                        }
                    }
                }
            }
            // The options are stored on the handler and saved before the model is filled, so they
            // are kept even when no tables were gathered.
            PrePrintSettings prePrintSettings = GetCurrentPrePrintSettings();
            RevisionsHandler.PrePrintSettings = prePrintSettings;
            RevisionsHandler.SavePrePrintSettings();
            _model.Compare = true;
            _model.OldTable = oldTable;
            _model.NewTable = newTable;
            _model.Settings = prePrintSettings;
            _model.Revision1 = compareOldRevision;
            _model.Revision2 = compareNewRevision;
            return true;
        }

        /// <summary>
        /// Builds the "checked out by another user" prompt from two content blocks. Lines within a
        /// block are joined with new lines and the blocks with "|", with " " lines as spacers.
        /// </summary>
        private static System.Windows.Forms.DialogResult ShowCannotCheckOutDialog(string user)
        {
            string mainInstruction = PlantToolsResources.PR_VersionRevision_CannotCheckOut_MainInstruction;
            string content0_line0 = string.Format(PlantToolsResources.PR_VersionRevision_CannotCheckOut_Content0_Line0, user);
            string content0_line1 = " ";
            string content0_line2 = PlantToolsResources.PR_VersionRevision_CannotCheckOut_Content0_Line2;
            string content0_line3 = " ";
            string content0_line4 = PlantToolsResources.PR_VersionRevision_CannotCheckOut_Content0_Line4;
            string content0 = String.Join(Environment.NewLine, new List<string>() { content0_line0, content0_line1, content0_line2, content0_line3, content0_line4 });
            string content1_line0 = PlantToolsResources.PR_VersionRevision_CannotCheckOut_Content1_Line0;
            string content1_line1 = " ";
            string content1_line2 = PlantToolsResources.PR_VersionRevision_CannotCheckOut_Content1_Line2;
            string content1 = String.Join(Environment.NewLine, new List<string>() { content1_line0, content1_line1, content1_line2 });
            string content = String.Join("|", new List<string>() { content0, content1 });
            Dictionary<GenericDialogButtonKey, string> genericDialogButtonsText = null;
            // The OK button gets the retry caption, and the dialog result (OK) tells the caller
            // whether to try the check out again.
            GenericDialog.ChangeButtonText(GenericDialogButtonKey.OK, PlantToolsResources.PR_VersionRevision_CannotCheckOut_Button_Retry, ref genericDialogButtonsText);
            // The caller treats OK as a request to retry the check out, and any other result as
            // giving up.
            return GenericDialog.ShowOkCancelInfo(
                1289,
                null,
                mainInstruction,
                content,
                genericDialogButtonsText);
        }
    }
}
