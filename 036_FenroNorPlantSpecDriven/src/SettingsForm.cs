/*
 * Shows the shared PSD settings held by Manager.Instance as check boxes and three combo boxes, and
 * writes the edited values back to that same settings object when OK is pressed. The constructor
 * builds the controls, applies a skin, fills the combo boxes from two integer-keyed dictionaries
 * and localizes captions; Load then reloads the settings and selects combo entries by key. On OK
 * each combo's displayed text is mapped back to its integer key, so the stored value does not
 * depend on the UI language. A language change rebuilds the combo lists and reselects entries
 * through the same keys. Window position and size are kept in an XML workspace file that is
 * restored on Load and written on close.
 */
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Animation;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors;
using log4net;
using System;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.AcPlant;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenroNor.PlantProjectConfig.Configs.PSDSettings;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon.HelpViewer;

namespace FenroNor.PlantSpecDriven
{
    public partial class SettingsForm : XtraFormWithHelpButton, IXtraSerializable
    {
        /// <summary>
        /// Resolves the logger through the shared helper on each access; this form only logs when
        /// saving or reloading settings fails.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Maps the persisted integer for the stored-tasks choice (0 or 1) to its localized text.
        /// It stays null until InitDropdowLists runs, and both UpdateDropdowLists overloads skip
        /// the combo work while it is null.
        /// </summary>
        private Dictionary<int, string> _storedTasksDict;
        /// <summary>
        /// Same idea for the AttributeFlow choice, with keys 0, 1 and 2, where 2 is the "don't
        /// propagate" text. The designer sets Sorted on these combos, so a list position need not
        /// match a key, which is why selection always goes through the text.
        /// </summary>
        private Dictionary<int, string> _attributeFlowDict;
        public SettingsForm()
        {
            // Detaching before attaching leaves exactly one subscription even if the handler was
            // already attached; removing a handler that is not attached does nothing. Load repeats
            // the same pair.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -=
                OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged +=
                OnCurrentLanguageChanged;

            // InitializeComponent must come first because every later call touches controls.
            // InitDropdowLists runs before Localize so both combos already have a selected item
            // when Localize reads SelectedItem.
            InitializeComponent();
            SetCurrentSkin();
            InitDropdowLists();
            Localize();

            // Tooltip timings are in milliseconds: 1 s before the first tip, 0.5 s when moving
            // between controls, 5 s visible; ShowAlways also shows tips while the form is
            // inactive.
            _toolTip.InitialDelay = 1000;
            _toolTip.ReshowDelay = 500;
            _toolTip.AutoPopDelay = 5000;
            _toolTip.ShowAlways = true;
        }

        /// <summary>
        /// Detaches the static language handler when the runtime finalizes the form; FormClosed
        /// detaches it as well.
        /// </summary>
        ~SettingsForm()
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -=
                OnCurrentLanguageChanged;
        }

        /// <summary>
        /// Reassigns every caption from the current resource strings, then rebuilds the combo
        /// contents in the new language. Called from the constructor, on each language change and
        /// again in Shown.
        /// </summary>
        private void Localize()
        {
            Text = PlantToolResources.Resources.PlantToolsResources.SettingsTitle;
            _okBtn.Text = PlantToolResources.Resources.PlantToolsResources.OK;
            _cancelBtn.Text = PlantToolResources.Resources.PlantToolsResources.Cancel;
            _generalTabPage.Text = PlantToolResources.Resources.PlantToolsResources.General;
            _grpNotification.Text =
                PlantToolResources.Resources.PlantToolsResources.SettingsForm_NotificationLabel;
            _notificationCheckbox.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_NotificationCheckBox;
            _saveChkBox.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_AutoSaveCloseDwgsAcceptAll1;
            _zoomChkbox.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_Zoom2ExtentsAcceptAll;
            _apipeFlangeOnDwgSaveChkbox.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_APipeFlangeOnDwgSave;
            _apipeBranchOnDwgSaveChkbox.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_APipeBranchOnDwgSave;
            _grpDialogPreferences.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_DialogPreferences;
            _apipeDoNotShowSpecMissingBox.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_APipeDoNotShowSpecMissingBox;
            _apipeNoPartSelectionDialog.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_APipeNoPartSelectionDialog;
            _apipeNoAutoPipeDialogForDefaultFlanges.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_APipeNoAutoPipeDialogForDefaultFlanges;
            _apipeNoAutoPipeDialogForFlanges.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_APipeNoAutoPipeDialogForFlanges;
            _apipeNoNoCatalogDataFoundDialog.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_APipeNoNoCatalogDataFoundDialog;
            _grpCopyPaste.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_CopyPasteSection;
            _deactivatePSDWhenCopyDwgToPrjChkBox.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_DeactivatePSDWhenCopyDwgToPrj;
            _deactivatePSDWhenPastingChkBox.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_DeactivatePSDWhenPasting;
            _showPSDPaletteChkBox.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_ShowPSDPalette;
            _chkNoDialogForAttributeFlow.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    AttributeFlow_DoNotShowDialog_AttributeFlow;
            _chkNoDialogForStoredTasksExecution.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    AttributeFlow_DoNotShowDialog_StoredTasks;
            _chkDoNotShowInfoOnReducerTeeInsert.Properties.Caption =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_NoInfoOnReducerTeeInsert;
            _chkNoDialogForAttributeFlowTaskList.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_AP_DoNotShowAPListDialogOnDwgOpen;
            _grpAutoPipe.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_AutoPipe;
            _grpPalette.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_Palette;
            _grpSyncSpecCatalog.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_SyncDataFiles;
            _grpSyncSpecCatalog.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_SyncDataFiles;
            _chkSyncSpec.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_SyncSpec;
            _chkSyncCatalog.Text =
                PlantToolResources.Resources.PlantToolsResources.
                    SettingsForm_SyncCatalog;
            // Captures the current selections as keys, rebuilds the lists with translated texts,
            // and reselects the same keys.
            UpdateDropdowLists();
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// The handler is re-attached here with the same detach-then-attach pair. LoadSettings is
        /// called first so the controls show the stored state rather than any unsaved in-memory
        /// edits. If Settings is null the designer defaults stay and the early return also skips
        /// the workspace restore at the end.
        /// </summary>
        private void OnSettingsForm_Load(object sender, EventArgs e)
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -=
                OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged +=
                OnCurrentLanguageChanged;
            Manager.Instance.LoadSettings();
            PSDSharedSettings settings = Manager.Instance.Settings;
            if (settings == null)
            {
                return;
            }

            _notificationCheckbox.Checked = settings.Notifications;
            _zoomChkbox.Checked = settings.Autopipe.Zoom2ExtentsAcceptAll;
            _saveChkBox.Checked = settings.Autopipe.AutoSaveCloseDwgsAcceptAll;
            _apipeFlangeOnDwgSaveChkbox.Checked =
                settings.Autopipe.RunAutopipeFlangeOnDwgSave;
            _apipeBranchOnDwgSaveChkbox.Checked =
                settings.Autopipe.RunAutopipeBranchOnDwgSave;
            _apipeDoNotShowSpecMissingBox.Checked = settings.Preferences.DoNotShow
                .DoNotShowSpecMissingBoxWhileAutopipe;
            _apipeNoPartSelectionDialog.Checked = settings.Preferences.DoNotShow
                .DoNotShowPartSelectionDialog;
            _apipeNoAutoPipeDialogForDefaultFlanges.Checked = settings.Preferences
                .DoNotShow
                .DoNotShowAutoPipeDialogForDefaultFlanges;
            _apipeNoAutoPipeDialogForFlanges.Checked = settings.Preferences
                .DoNotShow
                .DoNotShowAutoPipeDialogForFlanges;
            _apipeNoNoCatalogDataFoundDialog.Checked = settings.Preferences
                .DoNotShow
                .DoNotShowNoCatalogDataFoundDialog;

            _chkNoDialogForAttributeFlowTaskList.Checked = settings.Preferences
                .DoNotShow
                .DoNotShowAttributeFlowTaskListDialog;
            _chkNoDialogForAttributeFlow.Checked =
                settings.Preferences.AttributeFlowDialog
                    .NoDialogWhenPropagatingAttributeFlow;
            // Each result combo is enabled only while its matching "no dialog" box is checked; the
            // CheckedChanged handlers keep this rule after load.
            _cmbAttributeFlowDialogResult.Enabled = _chkNoDialogForAttributeFlow.Checked;
            _chkNoDialogForStoredTasksExecution.Checked =
                settings.Preferences.StoredTasksExecution
                    .NoDialogWhenExecutingStoredTasks;
            _cmbStoredTasksDialogResult.Enabled =
                _chkNoDialogForStoredTasksExecution.Checked;

            _chkDoNotShowInfoOnReducerTeeInsert.Checked =
                settings.Preferences.DoNotShow
                    .DoNotShowReducerAndTeeInfoOnInsertFromTreeDialog;
            // The run-tasks combo follows the task-list check box in the same way.
            _cmbRunTasksOrNot.Enabled = _chkNoDialogForAttributeFlowTaskList.Checked;
            // The stored integers are dictionary keys, not list positions. For example,
            // AttributeFlowDialogResult 2 selects the DontPropagate text. A value with no matching
            // key makes the dictionary indexer throw KeyNotFoundException.
            UpdateDropdowLists(
                settings.Preferences.AttributeFlowDialog.AttributeFlowDialogResult,
                settings.Preferences.StoredTasksExecution.StoredTasksExecutionDialogResult,
                settings.Preferences.StoredTasksExecution
                    .RunTasksWhenAfTaskListDialogIsSuppressed);

            _deactivatePSDWhenCopyDwgToPrjChkBox.Checked =
                settings.CopyPaste.DeactivatePSDWhenCopyingDrawingToProject;
            _deactivatePSDWhenPastingChkBox.Checked =
                settings.CopyPaste.DeactivatePSDWhenPasting;
            _showPSDPaletteChkBox.Checked = settings.ShowPSDPalette;
            
            _chkSyncSpec.Checked = settings.Synchronize.SyncSpec;
            _chkSyncCatalog.Checked = settings.Synchronize.SyncCatalog;
            // Sync Catalog can only be edited while Sync Spec is checked, but its checked value is
            // still written on OK either way.
            _chkSyncCatalog.Enabled = _chkSyncSpec.Checked;

            // Restores the saved window layout only after all values are in place.
            OnSettingsForm_Load();
        }

        /// <summary>
        /// Keeps the selections across a language change. Each selected text is turned back into
        /// its key, both dictionaries and item lists are rebuilt with the new texts, and the keys
        /// are applied again. For example, the "open, propagate, close" text gives key 1, and key 1
        /// then selects the translated text of the same option. If the text has no match,
        /// FirstOrDefault returns a default pair whose Key is 0.
        /// </summary>
        private void UpdateDropdowLists()
        {
            if (_attributeFlowDict == null || _storedTasksDict == null)
            {
                return;
            }

            // This relies on a selected item being present; the first InitDropdowLists call
            // selects key 0 in both combos before any rebuild.
            string attributeFlowDialogResultStr = _cmbAttributeFlowDialogResult.SelectedItem.ToString();
            int attributeFlowDialogResult = _attributeFlowDict.FirstOrDefault(o=>o.Value.Equals(attributeFlowDialogResultStr)).Key;
            
            string storedTasksDialogResultStr = _cmbStoredTasksDialogResult.SelectedItem.ToString();
            int storedTasksDialogResult = _storedTasksDict.FirstOrDefault(o=>o.Value.Equals(storedTasksDialogResultStr)).Key;

            // The run-tasks choice is kept as a plain list index and is not matched by text.
            int runTasksOrNotOption = _cmbRunTasksOrNot.SelectedIndex;

            // force recreates both dictionaries from the current resources and skips the reset to
            // 0, so the keys captured above are applied next.
            InitDropdowLists(true);
            
            UpdateDropdowLists(attributeFlowDialogResult, storedTasksDialogResult, runTasksOrNotOption);
        }

        /// <summary>
        /// Builds each dictionary only on the first call or when forced, and refills that combo
        /// from the dictionary values. The run-tasks combo is refilled on every call. Only a call
        /// without force selects key 0 in every list.
        /// </summary>
        private void InitDropdowLists(bool force = false)
        {
            if (force || _attributeFlowDict == null)
            {
                // The keys are what gets persisted; the texts are read from the resources at build
                // time, so rebuilding picks up the current language.
                _attributeFlowDict =
                    new SerializableDictionary<int, string>
                    {
                        {
                            0,
                            PlantToolResources.Resources.PlantToolsResources
                                .PlantSpecDriven_Tasks_OpenPropagate
                        },
                        {
                            1,
                            PlantToolResources.Resources.PlantToolsResources
                                .PlantSpecDriven_Tasks_OpenPropagateClose
                        },
                        {
                            2,
                            PlantToolResources.Resources.PlantToolsResources
                                .PlantSpecDriven_Tasks_DontPropagate
                        }
                    };
                // Clearing first stops a forced rebuild from appending a second copy of every
                // entry.
                _cmbAttributeFlowDialogResult.Properties.Items.Clear();
                _cmbAttributeFlowDialogResult.Properties.Items.AddRange(_attributeFlowDict.Values);
            }

            if (force || _storedTasksDict == null)
            {
                _storedTasksDict =
                    new SerializableDictionary<int, string>
                    {
                        {
                            0,
                            PlantToolResources.Resources.PlantToolsResources
                                .PlantSpecDriven_Tasks_OpenPropagate
                        },
                        {
                            1,
                            PlantToolResources.Resources.PlantToolsResources
                                .PlantSpecDriven_Tasks_OpenPropagateClose
                        }
                    };
                _cmbStoredTasksDialogResult.Properties.Items.Clear();
                _cmbStoredTasksDialogResult.Properties.Items.AddRange(_storedTasksDict.Values);
            }

            // Clearing also drops any selection, so the caller must set the index again
            // afterwards; the not-run text is added before the run text.
            _cmbRunTasksOrNot.Properties.Items.Clear();
            _cmbRunTasksOrNot.Properties.Items.Add(
                PlantToolResources.Resources.PlantToolsResources.AFTaskList_NotRun);
            _cmbRunTasksOrNot.Properties.Items.Add(
                PlantToolResources.Resources.PlantToolsResources.AFTaskList_Run);
            
            if (!force)
            {
                // Initial selection is key 0 for both dictionaries and index 0 for run-tasks. Load
                // later replaces these with the stored values.
                UpdateDropdowLists(0, 0, 0);
            }
        }

        /// <summary>
        /// Sets the run-tasks index first, even when the dictionaries are not built yet. It then
        /// selects the two result combos by looking up the text for each key.
        /// </summary>
        private void UpdateDropdowLists(int attributeFlowDialogResult,
            int storedTasksDialogResult, int runTasksOrNotOption)
        {
            _cmbRunTasksOrNot.SelectedIndex = runTasksOrNotOption;
            if (_attributeFlowDict == null || _storedTasksDict == null)
            {
                return;
            }
            _cmbAttributeFlowDialogResult.SelectedItem =
                _attributeFlowDict[attributeFlowDialogResult];
            _cmbStoredTasksDialogResult.SelectedItem =
                _storedTasksDict[storedTasksDialogResult];
        }

        /// <summary>
        /// Writes the controls into the settings object already held by Manager.Instance, without
        /// reloading it, and then saves it. Most flags are assigned only when they differ from the
        /// current value. The palette, sync and dialog-result values further down are assigned
        /// without that check.
        /// </summary>
        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            PSDSharedSettings settings = Manager.Instance.Settings;
            if (settings == null)
            {
                return;
            }

            if (settings.Notifications != _notificationCheckbox.Checked)
            {
                settings.Notifications = _notificationCheckbox.Checked;
            }

            if (settings.Autopipe.AutoSaveCloseDwgsAcceptAll != _saveChkBox.Checked)
            {
                settings.Autopipe.AutoSaveCloseDwgsAcceptAll =
                    _saveChkBox.Checked;
            }

            if (settings.Autopipe.Zoom2ExtentsAcceptAll != _zoomChkbox.Checked)
            {
                settings.Autopipe.Zoom2ExtentsAcceptAll = _zoomChkbox.Checked;
            }
            if (settings.Autopipe.RunAutopipeFlangeOnDwgSave !=
                _apipeFlangeOnDwgSaveChkbox.Checked)
            {
                settings.Autopipe.RunAutopipeFlangeOnDwgSave =
                    _apipeFlangeOnDwgSaveChkbox.Checked;
            }
            if (settings.Autopipe.RunAutopipeBranchOnDwgSave !=
                _apipeBranchOnDwgSaveChkbox.Checked)
            {
                settings.Autopipe.RunAutopipeBranchOnDwgSave =
                    _apipeBranchOnDwgSaveChkbox.Checked;
            }
            if (settings.Preferences.DoNotShow.DoNotShowSpecMissingBoxWhileAutopipe !=
                _apipeDoNotShowSpecMissingBox.Checked)
            {
                settings.Preferences.DoNotShow
                        .DoNotShowSpecMissingBoxWhileAutopipe =
                    _apipeDoNotShowSpecMissingBox.Checked;
            }
            if (settings.Preferences.DoNotShow.DoNotShowPartSelectionDialog !=
                _apipeNoPartSelectionDialog.Checked)
            {
                settings.Preferences.DoNotShow.DoNotShowPartSelectionDialog =
                    _apipeNoPartSelectionDialog.Checked;
            }
            if (settings.Preferences.DoNotShow
                    .DoNotShowAutoPipeDialogForDefaultFlanges !=
                _apipeNoAutoPipeDialogForDefaultFlanges.Checked)
            {
                settings.Preferences.DoNotShow
                        .DoNotShowAutoPipeDialogForDefaultFlanges =
                    _apipeNoAutoPipeDialogForDefaultFlanges.Checked;
            }
            if (settings.Preferences.DoNotShow.DoNotShowAutoPipeDialogForFlanges !=
                _apipeNoAutoPipeDialogForFlanges.Checked)
            {
                settings.Preferences.DoNotShow.DoNotShowAutoPipeDialogForFlanges =
                    _apipeNoAutoPipeDialogForFlanges.Checked;
            }
            if (settings.Preferences.DoNotShow.DoNotShowNoCatalogDataFoundDialog !=
                _apipeNoNoCatalogDataFoundDialog.Checked)
            {
                settings.Preferences.DoNotShow.DoNotShowNoCatalogDataFoundDialog =
                    _apipeNoNoCatalogDataFoundDialog.Checked;
            }
            if (settings.Preferences.DoNotShow.DoNotShowAttributeFlowTaskListDialog !=
                _chkNoDialogForAttributeFlowTaskList.Checked)
            {
                settings.Preferences.DoNotShow.DoNotShowAttributeFlowTaskListDialog =
                    _chkNoDialogForAttributeFlowTaskList.Checked;
            }
            if (settings.CopyPaste.DeactivatePSDWhenCopyingDrawingToProject !=
                _deactivatePSDWhenCopyDwgToPrjChkBox.Checked)
            {
                settings.CopyPaste.DeactivatePSDWhenCopyingDrawingToProject =
                    _deactivatePSDWhenCopyDwgToPrjChkBox.Checked;
            }
            if (settings.CopyPaste.DeactivatePSDWhenPasting !=
                _deactivatePSDWhenPastingChkBox.Checked)
            {
                settings.CopyPaste.DeactivatePSDWhenPasting =
                    _deactivatePSDWhenPastingChkBox.Checked;
            }
            if (settings.Preferences.DoNotShow
                    .DoNotShowReducerAndTeeInfoOnInsertFromTreeDialog !=
                _chkDoNotShowInfoOnReducerTeeInsert.Checked)
            {
                settings.Preferences.DoNotShow
                        .DoNotShowReducerAndTeeInfoOnInsertFromTreeDialog =
                    _chkDoNotShowInfoOnReducerTeeInsert.Checked;
            }

            // From here on, values are written without comparing them first.
            settings.ShowPSDPalette = _showPSDPaletteChkBox.Checked;
            settings.Preferences.AttributeFlowDialog
                    .NoDialogWhenPropagatingAttributeFlow =
                _chkNoDialogForAttributeFlow.Checked;
           
            // UI is localizable
            // -> convert to int index instead of saving the displayed string.
            string attributeFlowDialogResultStr = _cmbAttributeFlowDialogResult.SelectedItem.ToString();
            // Reverse lookup by the displayed text. For example, selecting the DontPropagate text
            // stores 2. Text with no match falls back to key 0 through the default pair.
            int attributeFlowDialogResult = _attributeFlowDict.FirstOrDefault(o=>o.Value.Equals(attributeFlowDialogResultStr)).Key;
            settings.Preferences.AttributeFlowDialog
                    .AttributeFlowDialogResult =
                attributeFlowDialogResult;
            settings.Preferences.StoredTasksExecution
                    .NoDialogWhenExecutingStoredTasks =
                _chkNoDialogForStoredTasksExecution.Checked;
            
            string storedTasksDialogResultStr = _cmbStoredTasksDialogResult.SelectedItem.ToString();
            int storedTasksDialogResult = _storedTasksDict.FirstOrDefault(o=>o.Value.Equals(storedTasksDialogResultStr)).Key;
            
            settings.Preferences.StoredTasksExecution
                    .StoredTasksExecutionDialogResult =
                storedTasksDialogResult;
            // Stored as the raw list index, so an empty selection is saved as -1.
            settings.Preferences.StoredTasksExecution
                    .RunTasksWhenAfTaskListDialogIsSuppressed =
                _cmbRunTasksOrNot.SelectedIndex;
            settings.Synchronize.SyncSpec = _chkSyncSpec.Checked;
            settings.Synchronize.SyncCatalog = _chkSyncCatalog.Checked;
            try
            {
                settings.Save(true);
            }
            catch (SettingsException ex)
            {
                // When saving fails, the message is shown and logged. The settings are then
                // reloaded, and a failure during that reload is only logged.
                GenericDialog.ShowError(910, PlantToolResources.Resources.
                    PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
                try
                {
                    Manager.Instance.LoadSettings();
                }
                catch (Exception eOnLoadSettings)
                {
                    Log.Error(eOnLoadSettings);
                }
            }

            // The form closes with OK whether or not the save succeeded.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Keeps the AttributeFlow result combo usable only while its dialog is suppressed.
        /// </summary>
        private void OnNoDialogForAttributeFlow_CheckedChanged(object sender, EventArgs e)
        {
            _cmbAttributeFlowDialogResult.Enabled = _chkNoDialogForAttributeFlow.Checked;
        }

        /// <summary>
        /// The same rule applies to the stored-tasks result combo.
        /// </summary>
        private void OnNoDialogForStoredTasks_CheckedChanged(object sender, EventArgs e)
        {
            _cmbStoredTasksDialogResult.Enabled = _chkNoDialogForStoredTasksExecution.Checked;
        }
        
        /// <summary>
        /// The same rule applies to the run-tasks combo and the task-list check box.
        /// </summary>
        private void OnNoDialogForAFTaskList_CheckedChanged(object sender, EventArgs e)
        {
            _cmbRunTasksOrNot.Enabled = _chkNoDialogForAttributeFlowTaskList.Checked;
        }
        
        /// <summary>
        /// Sync Catalog is only editable while Sync Spec is checked.
        /// </summary>
        private void OnSyncSpec_CheckedChanged(object sender, EventArgs e)
        {
            _chkSyncCatalog.Enabled = _chkSyncSpec.Checked;
        }

        private void OnCurrentSkinChanged(object sender, PlantToolResources.SkinEventArgs e)
        {
            SetCurrentSkin();
        }

        /// <summary>
        /// When IsInsideExe is false, the skin is derived from the AutoCAD color scheme. Otherwise
        /// the preferred skin is used if it is non-empty, with the DevExpress skin as the fallback.
        /// SetSkinStyle changes UserLookAndFeel.Default, which other DevExpress forms using the
        /// default look and feel share, and Refresh repaints this form.
        /// </summary>
        private void SetCurrentSkin()
        {
            string skinName;
            if (!PlantToolsAllModule.AllModuleSettings.IsInsideExe)
            {
                skinName = ColorSchemeExtension.GetSkinName(
                    AcadColorSchemeUtils.GetAutocadColorScheme());
            }
            else if (!string.IsNullOrEmpty(
                         SkinStyleManager.Instance.PreferedSkin))
            {
                skinName = SkinStyleManager.Instance.PreferedSkin;
            }
            else
            {
                skinName = SkinStyle.DevExpress;
            }

            UserLookAndFeel.Default.SetSkinStyle(skinName);
            Refresh();
        }

        /// <summary>
        /// Localizes once more, then briefly undocks the main table so auto-size can measure its
        /// natural size. The tab page's scroll minimum is set to 115% of that width and the full
        /// height, and the table is docked again. For example, 431×688 gives (int)(431×1.15) = 495,
        /// so the minimum is 495×688, with the fraction truncated.
        /// </summary>
        private void OnSettingsForm_Shown(object sender, EventArgs e)
        {
            Localize();
            _mainTableLayoutPanel.Dock = DockStyle.None;
            _mainTableLayoutPanel.AutoSize = true;
            _mainTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowOnly;
            
            Size mainSize = _mainTableLayoutPanel.Size;
            _generalTabPage.AutoScrollMinSize = new Size((int)(mainSize.Width * 1.15), mainSize.Height);
            
            _mainTableLayoutPanel.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Marked for XtraSerializable so the workspace manager saves and restores it. The setter
        /// ignores any position that FormPositionUtils.IsOnScreen rejects, and the form then keeps
        /// the position it already has.
        /// </summary>
        [XtraSerializableProperty]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Point Location
        {
            get => base.Location;
            set
            {
                if(FormPositionUtils.IsOnScreen(value))
                    base.Location = value;
            }
        }

        /// <summary>
        /// Exposed for the workspace manager like Location, but a restored size is applied without
        /// any check.
        /// </summary>
        [XtraSerializableProperty]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Size Size
        {
            get => base.Size;
            set => base.Size = value;
        }
        
        /// <summary>
        /// The IXtraSerializable callbacks are empty; the form needs no extra work before or after
        /// serialization.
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

        /// <summary>
        /// The workspace file path is built from the general workspace folder and "PSD." + Name +
        /// ".xml". With the designer's Name this gives PSD.SettingsForm.xml.
        /// </summary>
        private string WorkspaceModulKey => "PSD";
        private string WorkspaceFilePath => System.IO.Path.Combine(
            ProjectConstants.GeneralWorkspaceManagerPath,
            WorkspaceModulKey + "." + Name + ".xml");

        /// <summary>
        /// Loads the "Compact" workspace from the file and applies it only when LoadWorkspace
        /// reports success.
        /// </summary>
        private void OnSettingsForm_Load()
        {
            if (_workspaceManager.LoadWorkspace("Compact", WorkspaceFilePath, true))
                _workspaceManager.ApplyWorkspace("Compact");
        }

        /// <summary>
        /// Detaches both static handlers so a closed form is no longer called on skin or language
        /// changes. It then captures the current layout, creates the folder (CreateDirectory does
        /// nothing if it already exists) and saves the "Compact" workspace.
        /// </summary>
        private void OnSettingsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            PlantToolResources.PlantToolSkins.PlantToolsSkinChanged -=
                OnCurrentSkinChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -=
                OnCurrentLanguageChanged;
            _workspaceManager.CaptureWorkspace("Compact", false);
            System.IO.Directory.CreateDirectory(ProjectConstants.GeneralWorkspaceManagerPath);
            _workspaceManager.SaveWorkspace("Compact", WorkspaceFilePath, true);
        }

        /// <summary>
        /// The caption help button and F1 both lead to the same help page.
        /// </summary>
        private void OnSettingsForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        private void OnSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// The help address comes from the localized resources, so it can differ by language.
        /// </summary>
        internal void ShowHelp()
        {
            ShowHelp(PlantToolResources.Resources.PlantToolsResources.PSDSettingsForm_HelpSource);
        }

        /// <summary>
        /// Tries the built-in HelpViewer first. On any exception it passes the same string to
        /// Process.Start, which opens it through the shell. A failure there is swallowed, so
        /// showing help never throws to the caller.
        /// </summary>
        internal void ShowHelp(string url)
        {
            try
            {
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
