/*
 * Event handlers for the plant data manager's settings dialog. The colour buttons store each
 * chosen colour in a label's BackColor through DoShowColorDialog, and the CheckedChanged handlers
 * enable or lock dependent controls while the user edits. When OK is pressed, OnOk validates the
 * input, copies every control state into the shared settings object from SettingsManager.Instance
 * and saves it. Both help entry points share ShowHelp.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using log4net;
using System.ComponentModel;
using Resources = FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantDataManager
{
    public partial class SettingsForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Validation runs first and returns early without touching the settings object, so a
        /// rejected OK leaves the dialog open and the stored settings unchanged.
        /// </summary>
        private void OnOk(object sender, System.EventArgs e)
        {
            var settings = SettingsManager.Instance.PDMSettingsEXE;
            // With no settings object loaded, OK does nothing and the dialog stays open.
            if(settings == null) return;

            // Block save when user selected AutoCAD 2017 on a 32-bit OS
            if(!Environment.Is64BitOperatingSystem &&
                GetSelectedAutoCADVersion() == AutoCADVersion.AC2017)
            {
                // The dialog content is passed to GenericDialog as a single string whose sections
                // are joined with '|'.
                var notSupportedInstruction = PlantToolsResources.Msg_2017NotSupportedOn32BitMainInstruction;
                var notSupportedContent1 = PlantToolsResources.Msg_2017NotSupportedOn32BitContent1;
                var notSupportedContent = string.Join("|", notSupportedContent1);
                GenericDialog.ShowInfo(220, notSupportedInstruction, notSupportedContent);
                return;
            }

            // Grouping needs a non-empty delimiter; this is checked before anything is written to
            // the settings object.
            if(_groupPLGChkbox.Checked && string.IsNullOrEmpty(_delimiterTextBox.Text))
            {
                GenericDialog.ShowError(223, this, PlantToolsResources.ErrorText, PlantToolsResources.SettingsForm_DelimiterEmptyMsg);
                Log.Error(PlantToolsResources.SettingsForm_DelimiterEmptyMsg);
                return;
            }

            // The symbol delimiter is checked the same way as the drawing-number delimiter. If
            // grouping is unchecked, an empty delimiter is allowed and is still written back
            // below.
            if(_groupSymbolsChkbox.Checked && string.IsNullOrEmpty(_symbolDelimiterTextBox.Text))
            {
                GenericDialog.ShowError(1391, this, PlantToolsResources.ErrorText, PlantToolsResources.SettingsForm_DelimiterEmptyMsg);
                Log.Error(PlantToolsResources.SettingsForm_DelimiterEmptyMsg);
                return;
            }

            // Each colour is read back from its label's BackColor, which the colour buttons
            // update. The current stored value is passed in only so ColorToArgb can log a change.
            settings.ColorSettings.Status001Color = ColorToArgb(_greenStatusColorLbl.BackColor, settings.ColorSettings.Status001Color, nameof(settings.ColorSettings.Status001Color));
            settings.ColorSettings.Status002Color = ColorToArgb(_yellowStatusColorLbl.BackColor, settings.ColorSettings.Status002Color, nameof(settings.ColorSettings.Status002Color)); ;
            settings.ColorSettings.Status003Color = ColorToArgb(_redStatusColorLbl.BackColor, settings.ColorSettings.Status003Color, nameof(settings.ColorSettings.Status003Color));
            settings.ColorSettings.Status004Color = ColorToArgb(_otherUsersColorLbl.BackColor, settings.ColorSettings.Status004Color, nameof(settings.ColorSettings.Status004Color));
            settings.ColorSettings.Status007Color = ColorToArgb(_currentAndOtherUsersColorLbl.BackColor, settings.ColorSettings.Status007Color, nameof(settings.ColorSettings.Status007Color));
            settings.ColorSettings.Status008Color = ColorToArgb(_differentValuesColorLbl.BackColor, settings.ColorSettings.Status008Color, nameof(settings.ColorSettings.Status008Color));

            // A changed AutoCAD version is applied only if the user answers Yes. On No, the old
            // version is kept, but every other setting below is still written and saved.
            var selectedAutoCadVersion = GetSelectedAutoCADVersion();
            if(settings.AutoCADVersion != selectedAutoCadVersion)
            {
                var mainInstruction = PlantToolsResources.AutoCADVersionWarning_MainInstruction;
                var line0 = PlantToolsResources.AutoCADVersionWarning_Content0_Line0;
                var line1 = PlantToolsResources.AutoCADVersionWarning_Content0_Line1;
                var content0 = string.Join(Environment.NewLine, line0, line1);
                var content = string.Join("|", content0);
                if(GenericDialog.ShowYNQuestion(222, mainInstruction, content) == DialogResult.Yes)
                {
                    settings.AutoCADVersion = selectedAutoCadVersion;
                }
            }

            settings.DWGTrueViewPath = _dwgTrueViewPathEdit.Text;
            settings.OthersSettings.AutomaticallyRefreshData = _automaticallyRefreshDataChkBox.Checked;
            settings.OthersSettings.UpdateLinkConfigurationsOnProjectLoad = _updateLinkConfigurationsOnProjectLoadChkBox.Checked;
            settings.OthersSettings.UpdateCalculationsOnProjectLoad = _updateCalculationsOnProjectLoadChkBox.Checked;
            settings.ExecuteTagConflictCheckOnProjectLoad = _executeTagConflictCheckOnProjectLoadChkBox.Checked;
            settings.ReloadOtherUsersDataCachesForTagConflicts = _reloadOtherUsersDataCachesForTagConflictsChkBox.Checked;
            settings.CacheExistingTags = _cacheExistingTagsChkBox.Checked;
            settings.OthersSettings.PurgeLocalDataCache = _purgeLocalDataCacheBox.Checked;
            settings.OthersSettings.GroupPLG = _groupPLGChkbox.Checked;
            settings.OthersSettings.DrawingNumberDelimiter = _delimiterTextBox.Text;
            settings.OthersSettings.GroupSymbols = _groupSymbolsChkbox.Checked;
            settings.OthersSettings.SymbolDrawingNumberDelimiter = _symbolDelimiterTextBox.Text;

            // Autocomplete is saved from the Yes button's state. While restrict is on,
            // OnRestrictYesRadioBtn_CheckedChanged has forced that button on, so restricting
            // always saves autocomplete as true.
            settings.SelectionBehaviour.SelectionListAutoComplete = _autocompleteYesRadioBtn.Checked;
            settings.SelectionBehaviour.RestrictToSelectionList = _restrictYesRadioBtn.Checked;
            settings.ExecuteSqlScriptsOnProjectLoad = _runSqlScriptsChkBox.Checked;

            // Autosave settings are written only when that sub-object exists; otherwise the
            // checkbox and interval are ignored.
            if(settings.AutosaveSettings is not null)
            {
                settings.AutosaveSettings.Enabled = _enableAutosaveChkBox.Checked;
                // The cast to int truncates any fraction, so an interval value of 7.9 would be
                // stored as 7.
                settings.AutosaveSettings.IntervalMinutes = (int)_autosaveIntervalEdit.Value;
            }

            settings.ColorSettings.Status006Color = ColorToArgb(_ngnpoColorLbl.BackColor, settings.ColorSettings.Status006Color, nameof(settings.ColorSettings.Status006Color));
            settings.ColorSettings.Status005Color = ColorToArgb(_gnpoColorLbl.BackColor, settings.ColorSettings.Status005Color, nameof(settings.ColorSettings.Status005Color)); ;
            settings.ColorSettings.Status017Color = ColorToArgb(_ngnpoNiColorLbl.BackColor, settings.ColorSettings.Status017Color, nameof(settings.ColorSettings.Status017Color));
            settings.ColorSettings.Status016Color = ColorToArgb(_gnpoNiColorLbl.BackColor, settings.ColorSettings.Status016Color, nameof(settings.ColorSettings.Status016Color)); ;

            settings.OthersSettings.OpenAssignTagDialogOnNPOCreation = _openAssignTagOnNPOCreationChkBox.Checked;
            settings.OthersSettings.NoSaveChangesDialogOnRefresh = _noSaveChangesOnRefreshChk.Checked;
            settings.OthersSettings.SaveChangesDialogOnRefreshOption = _saveChangesOptionsOnRefresh.SelectedIndex;
            try
            {
                // Save runs only after every field has been copied, so a successful save holds the
                // whole dialog state in one write.
                settings.Save(false);
            }
            catch(SettingsException exception)
            {
                // On a SettingsException the message is shown and logged, then the settings are
                // reloaded through Manager.Instance so the in-memory values can be replaced from
                // the saved state.
                GenericDialog.ShowError(224, this, PlantToolsResources.ErrorText, exception.Message, exception);
                Log.Error(exception.Message, exception);
                try
                {
                    Manager.Instance.LoadSettings();
                }
                catch
                {
                }
            }

            // This line is reached both after a successful save and after the SettingsException
            // path.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The ARGB value of the colour is always returned. The stored value is used only to decide
        /// whether to log. Example: a label set to Color.Red gives -65536; if the stored value was
        /// also -65536 nothing is logged, otherwise the log reads: Color "Status001Color" changed
        /// to &lt;Color [Red]&gt;.
        /// </summary>
        private int ColorToArgb(Color color, int baseColor, string key)
        {
            var colorArgb = color.ToArgb();
            if(colorArgb != baseColor)
            {
                var name = color.ToKnownColor();
                Log.Info($"Color \"{key}\" changed to <{color}>");
            }
            return colorArgb;
        }

        /// <summary>
        /// All colour buttons follow one pattern: the label's current BackColor seeds the dialog,
        /// and the result is written back to the label for OnOk to read.
        /// </summary>
        private void OnGreenStatusBtn_Click(object sender, System.EventArgs e)
        {
            _greenStatusColorLbl.BackColor = DoShowColorDialog(_greenStatusColorLbl.BackColor);
        }

        private void OnYellowStatusBtn_Click(object sender, System.EventArgs e)
        {
            _yellowStatusColorLbl.BackColor = DoShowColorDialog(_yellowStatusColorLbl.BackColor);
        }

        private void OnRedStatusBtn_Click(object sender, System.EventArgs e)
        {
            _redStatusColorLbl.BackColor = DoShowColorDialog(_redStatusColorLbl.BackColor);
        }

        private void OnOtherUserBtn_Click(object sender, System.EventArgs e)
        {
            _otherUsersColorLbl.BackColor = DoShowColorDialog(_otherUsersColorLbl.BackColor);
        }

        private void OnCurrentAndOtherUsersStatusBtn_Click(object sender, System.EventArgs e)
        {
            _currentAndOtherUsersColorLbl.BackColor = DoShowColorDialog(_currentAndOtherUsersColorLbl.BackColor);
        }

        private void OnDifferentValuesStatusBtn_Click(object sender, System.EventArgs e)
        {
            _differentValuesColorLbl.BackColor = DoShowColorDialog(_differentValuesColorLbl.BackColor);
        }

        /// <summary>
        /// Restricting input to the selection list needs autocomplete, so it forces autocomplete on
        /// and disables both autocomplete buttons. Turning restrict off re-enables them but leaves
        /// autocomplete checked until the user changes it.
        /// </summary>
        private void OnRestrictYesRadioBtn_CheckedChanged(object sender, System.EventArgs e)
        {
            if(_restrictYesRadioBtn.Checked)
            {
                _autocompleteYesRadioBtn.Checked = true;
                _autocompleteYesRadioBtn.Enabled = false;
                _autocompleteNoRadioBtn.Enabled = false;
            }
            else
            {
                _autocompleteYesRadioBtn.Enabled = true;
                _autocompleteNoRadioBtn.Enabled = true;
            }
        }

        private void OnNgnpoColorBtn_Click(object sender, System.EventArgs e)
        {
            _ngnpoColorLbl.BackColor = DoShowColorDialog(_ngnpoColorLbl.BackColor);
        }

        private void OnGnpoColorBtn_Click(object sender, System.EventArgs e)
        {
            _gnpoColorLbl.BackColor = DoShowColorDialog(_gnpoColorLbl.BackColor);
        }

        private void OnNgnpoNiColorBtn_Click(object sender, System.EventArgs e)
        {
            _ngnpoNiColorLbl.BackColor = DoShowColorDialog(_ngnpoNiColorLbl.BackColor);
        }

        private void OnGnpoNiColorBtn_Click(object sender, System.EventArgs e)
        {
            _gnpoNiColorLbl.BackColor = DoShowColorDialog(_gnpoNiColorLbl.BackColor);
        }

        /// <summary>
        /// If the dialog is cancelled, the incoming colour is returned unchanged, so the calling
        /// label keeps its old colour.
        /// </summary>
        protected Color DoShowColorDialog(Color color)
        {
            ColorDialog colorDialog = new ColorDialog();
            colorDialog.Color = color;
            if(colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                color = colorDialog.Color;
            }

            return color;
        }

        /// <summary>
        /// Only unchecking triggers the confirmation. Setting Checked back to true on No raises
        /// this handler again, but the box is then checked and no second prompt appears.
        /// </summary>
        private void OnPurgeLocalDataCacheBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if(_purgeLocalDataCacheBox.Checked == false)
            {
                var mainInstruction = PlantToolsResources.Msg_DeactivatePurgeMsg_MainInstruction;
                var line0 = PlantToolsResources.Msg_DeactivatePurgeMsg_Content0_Line0;
                var line1 = PlantToolsResources.Msg_DeactivatePurgeMsg_Content0_Line1;
                var content0 = string.Join(Environment.NewLine, line0, line1);
                var content1 = PlantToolsResources.Msg_DeactivatePurgeMsg_Content1;
                var content = string.Join("|", content0, content1);
                if(GenericDialog.ShowYNQuestion(225, this, mainInstruction, content) == System.Windows.Forms.DialogResult.No)
                {
                    _purgeLocalDataCacheBox.Checked = true;
                }
            }
        }

        /// <summary>
        /// The delimiter box is editable only while grouping is on, which matches the
        /// empty-delimiter check in OnOk.
        /// </summary>
        private void OnGroupPLGChkbox_CheckedChanged(object sender, System.EventArgs e)
        {
            _delimiterTextBox.Enabled = _groupPLGChkbox.Checked;
        }

        /// <summary>
        /// This mirrors the drawing-number grouping: the symbol delimiter is editable only while
        /// symbol grouping is on.
        /// </summary>
        private void OnGroupSymbolsChkbox_CheckedChanged(object sender, System.EventArgs e)
        {
            _symbolDelimiterTextBox.Enabled = _groupSymbolsChkbox.Checked;
        }

        /// <summary>
        /// The refresh save option can be chosen only while the no-save-dialog checkbox is checked.
        /// OnOk still saves its SelectedIndex either way.
        /// </summary>
        private void OnSaveChangesOnRefreshChk_CheckedChanged(object sender, System.EventArgs e)
        {
            _saveChangesOptionsOnRefresh.Enabled = _noSaveChangesOnRefreshChk.Checked;
        }

        private void OnDwgTrueViewPathEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // A null or empty result from the browse helper leaves the current path text as it
            // was.
            var path = DwgViewerHelper.BrowseForTrueViewPath(this);
            if(!string.IsNullOrEmpty(path))
            {
                _dwgTrueViewPathEdit.Text = path;
            }
        }

        private void OnEnableAutosaveCheckedChanged(object sender, System.EventArgs e)
        {
            UpdateAutosaveUI();
        }

        /// <summary>
        /// This is kept separate from the event handler so the interval field's enabled state can
        /// be set by a direct call as well as by the checkbox.
        /// </summary>
        private void UpdateAutosaveUI()
        {
            _autosaveIntervalEdit.Enabled = _enableAutosaveChkBox.Checked;
        }

        /// <summary>
        /// F1 help and the title-bar help button both go to ShowHelp, so they open the same help
        /// source.
        /// </summary>
        private void OnSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void OnSettingsForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// The built-in help viewer is tried first. If it throws, the link is opened through the
        /// shell instead; UseShellExecute lets a document or URL open in its associated program
        /// rather than being run as an executable.
        /// </summary>
        private void ShowHelp()
        {
            var helpLink = PlantToolsResources.PDMSettingsForm_HelpSource;
            try
            {
                HelpViewer.ShowHelp(helpLink);
            }
            catch(Exception)
            {
                try
                {
                    Process.Start(new ProcessStartInfo(helpLink) { UseShellExecute = true });
                }
                catch(Exception)
                {
                }
            }
        }

        /// <summary>
        /// The designer's component container is disposed only on an explicit dispose, before the
        /// base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
