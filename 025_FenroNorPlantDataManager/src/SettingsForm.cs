/*
 * A settings dialog that shows the stored plant data settings in tabbed groups of colour labels,
 * radio buttons, check boxes, delimiter boxes, an autosave spinner and a combo box. The
 * constructor subscribes to a static language-changed event, builds the controls, drops the
 * message tab, applies the current skin, sets the icon and fills every caption. OnLoad then copies
 * the values of the shared settings object into the controls, or leaves the designer defaults when
 * no settings object exists. Localize runs again whenever the language changes or the form is
 * shown. The event handler is removed when the form closes and again in the finalizer.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PDMSettings;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Behaviors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraTab;
using log4net;
using AutoCADVersion = FenroNor.PlantToolsCommon.AutoCADVersion;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Class definintion for the settings dialog
    /// </summary>
    public partial class SettingsForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Designer container for non-visual components created by InitializeComponent.
        /// </summary>
        private IContainer components;
        private DBufferedTableLayoutPanel _generalTableLayoutPanelChk;
        private SimpleButton _okBtn;
        private SimpleButton _cancelBtn;
        private LabelControl _greenStatusColorLbl;
        private SimpleButton _greenStatusBtn;
        private SimpleButton _yellowStatusBtn;
        private SimpleButton _redStatusBtn;
        private LabelControl _yellowStatusColorLbl;
        private LabelControl _redStatusColorLbl;
        private LabelControl _greenStatusLbl;
        private LabelControl _yellowStatusLbl;
        private LabelControl _redStatusLbl;
        private XtraTabControl _tabControl;
        private XtraTabPage _generalTabPage;
        private CheckEdit _automaticallyRefreshDataChkBox;
        private LabelControl _restrictValToSelListLbl;
        private LabelControl _selListAutoCompleteLbl;
        private CheckEdit _restrictYesRadioBtn;
        private CheckEdit _restrictNoRadioBtn;
        private CheckEdit _autocompleteYesRadioBtn;
        private CheckEdit _autocompleteNoRadioBtn;
        private XtraTabPage _npoTabPage;
        private TableLayoutPanel _npoTableLayoutPanel;
        private LabelControl _ngnpoLbl;
        private LabelControl _ngnpoColorLbl;
        private SimpleButton _ngnpoColorBtn;
        private CheckEdit _openAssignTagOnNPOCreationChkBox;
        private XtraTabPage _msgTabPage;
        private TableLayoutPanel _msgTableLayoutPanel;
        private CheckEdit _chkMsgNpo;
        private LabelControl _gnpoLbl;
        private LabelControl _gnpoColorLbl;
        private SimpleButton _gnpoColorBtn;
        private CheckEdit _purgeLocalDataCacheBox;
        private CheckEdit _groupPLGChkbox;
        private TextEdit _delimiterTextBox;
        private LabelControl _delimiterLbl;
        private LabelControl _otherUserChangedLbl;
        private SimpleButton _otherUsersColorBtn;
        private LabelControl _otherUsersColorLbl;
        /// <summary>
        /// The six version radio buttons are read back in a fixed order by
        /// GetSelectedAutoCADVersion, so their check states decide the returned version.
        /// </summary>
        private CheckEdit _v2027RadioBtn;
        private CheckEdit _v2022RadioBtn;
        private CheckEdit _v2023RadioBtn;
        private CheckEdit _v2024RadioBtn;
        private CheckEdit _v2025RadioBtn;
        private CheckEdit _v2026RadioBtn;
        private TableLayoutPanel _tlpAutoCADVersion;
        private SimpleButton _currentAndOtherUsersStatusBtn;
        private LabelControl _currentAndOtherUsersColorLbl;
        private LabelControl _currentAndOtherUsersStatusLbl;
        private SimpleButton _differentValuesStatusBtn;
        private LabelControl _differentValuesColorLbl;
        private LabelControl _differentValuesStatusLbl;
        private CheckEdit _updateLinkConfigurationsOnProjectLoadChkBox;
        private CheckEdit _updateCalculationsOnProjectLoadChkBox;
        private GroupControl _grpTagConflicts;
        private TableLayoutPanel _tlpTagConflicts;
        private CheckEdit _executeTagConflictCheckOnProjectLoadChkBox;
        private CheckEdit _reloadOtherUsersDataCachesForTagConflictsChkBox;
        private CheckEdit _cacheExistingTagsChkBox;
        private CheckEdit _noSaveChangesOnRefreshChk;
        /// <summary>
        /// Its item order is fixed by Localize (first option, then second), so the stored
        /// SaveChangesDialogOnRefreshOption is used directly as the selected index.
        /// </summary>
        private ComboBoxEdit _saveChangesOptionsOnRefresh;
        private CheckEdit _runSqlScriptsChkBox;
        private GroupControl _grpColors;
        private TableLayoutPanel _tplColors;
        private GroupControl _grpNPOColors;
        private TableLayoutPanel _tlpNPOColors;
        private GroupControl _grpAutoCADVersion;
        private GroupControl _grpDwgTrueView;
        private TableLayoutPanel _tlpDwgTrueView;
        private LabelControl _dwgTrueViewPathLbl;
        private ButtonEdit _dwgTrueViewPathEdit;
        private GroupControl _grpNPOOthers;
        private TableLayoutPanel _tlpNPOOthers;
        private GroupControl _grpSelListBehaviour;
        private TableLayoutPanel _tlpSelListBehaviour;
        private GroupControl _grpOthers;
        private TableLayoutPanel _tlpOthers;
        private GroupControl _grpSqlScripting;
        private TableLayoutPanel _tlpSqlScripting;
        private TableLayoutPanel _tlpOthersDelimiter;
        private GroupControl _grpSuppressedMsg;
        private TableLayoutPanel _tlpSuppressedMsg;
        private LabelControl _lblMsgNpo;
        private TableLayoutPanel tableLayoutPanel1;
        private SimpleButton _gnpoNiColorBtn;
        private SimpleButton _ngnpoNiColorBtn;
        private LabelControl _gnpoNiColorLbl;
        private LabelControl _ngnpoNiColorLbl;
        private LabelControl _gnpoNiLbl;
        private LabelControl _ngnpoNiLbl;
        private BehaviorManager behaviorManager1;
        private CheckEdit _enableAutosaveChkBox;
        private LabelControl _autosaveIntervalLbl;
        /// <summary>
        /// Holds the autosave interval in minutes; OnLoad falls back to 5 when no autosave block is
        /// stored.
        /// </summary>
        private SpinEdit _autosaveIntervalEdit;
        private CheckEdit _groupSymbolsChkbox;
        private TextEdit _symbolDelimiterTextBox;
        private LabelControl _symbolDelimiterLbl;

        /// <summary>
        /// Logger instance
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Form constructor
        /// </summary>
        public SettingsForm()
        {
            // Removing the handler before adding it keeps this form subscribed at most once. The
            // event is static, so it holds a reference to the form until the handler is removed
            // when the form closes.
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Must run before any other step in the constructor, because the tab removal, skinning
            // and Localize all touch controls that only exist after this call.
            InitializeComponent();

            // Remove the message tab from runtime code like the old version, since we do not want to customize these values.
            _tabControl.TabPages.Remove(_msgTabPage, true);

            // Runs after the controls exist, so the Refresh at the end of SetCurrentSkin repaints
            // them with the new skin.
            SetCurrentSkin();

            Icon = PlantToolsResources.ApplicationIconPDM;

            // Fills captions and the combo items before the first display; at this point nothing
            // is selected in the combo, so its index stays at -1 until OnLoad sets it.
            Localize();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Detaching here means a closed form no longer receives language updates, and the
            // static event no longer holds a reference to it.
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            base.OnFormClosed(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // A modal dialog that is closed is hidden rather than disposed and can be shown again,
            // so the handler detached in OnFormClosed is attached again here. Removing it first
            // keeps the form subscribed at most once, and Localize picks up any language change
            // made while it was detached.
            if (Visible && !IsDisposed)
            {
                FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
                Localize();
            }
        }

        ~SettingsForm()
        {
            // Detaches the handler at finalization as well, in the same way as OnFormClosed.
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        }

        /// <summary>
        /// Sets every caption from the current resource strings. It only assigns texts and rebuilds
        /// one combo list, so it can run any number of times.
        /// </summary>
        private void Localize()
        {
            Text = PlantToolsResources.SettingsTitle;
            _grpColors.Text = PlantToolsResources.SettingsForm_ColorsLbl;
            _greenStatusLbl.Text = PlantToolsResources.SettingsForm_GreenStatusLbl;
            _yellowStatusLbl.Text = PlantToolsResources.SettingsForm_YellowStatusLbl;
            _redStatusLbl.Text = PlantToolsResources.SettingsForm_RedStatusLbl;
            _grpAutoCADVersion.Text = PlantToolsResources.AutoCADVersion;
            _v2027RadioBtn.Text = PlantToolsResources.V2027;
            _v2022RadioBtn.Text = PlantToolsResources.V2022;
            _v2023RadioBtn.Text = PlantToolsResources.V2023;
            _v2024RadioBtn.Text = PlantToolsResources.V2024;
            _v2025RadioBtn.Text = PlantToolsResources.V2025;
            _v2026RadioBtn.Text = PlantToolsResources.V2026;
            // A fixed caption, not taken from the resources, so it does not change with the
            // language.
            _grpDwgTrueView.Text = "DWG TrueView";
            _dwgTrueViewPathLbl.Text = PlantToolsResources.PathLabel;
            _grpSelListBehaviour.Text = PlantToolsResources.SettingsForm_SelectionListBehaviour;
            _restrictValToSelListLbl.Text = PlantToolsResources.SettingsForm_RestrictToSelectionList;
            _selListAutoCompleteLbl.Text = PlantToolsResources.SettingsForm_Autocomplete;
            // The Yes and No captions are shared by both selection list radio pairs.
            _restrictYesRadioBtn.Text = PlantToolsResources.YesBtn;
            _restrictNoRadioBtn.Text = PlantToolsResources.NoBtn;
            _autocompleteYesRadioBtn.Text = PlantToolsResources.YesBtn;
            _autocompleteNoRadioBtn.Text = PlantToolsResources.NoBtn;
            _grpOthers.Text = PlantToolsResources.Others;
            _automaticallyRefreshDataChkBox.Text = PlantToolsResources.AutomaticallyRefreshData;
            _noSaveChangesOnRefreshChk.Text = PlantToolsResources.PDMSettings_SaveChangesOnRefresh;

            // Clearing the items resets the selection, so the index is saved first and put back
            // afterwards. For example, with the second option chosen the index is 1, and after the
            // rebuild in the new language index 1 is selected again. An index of -1, as on the
            // first call from the constructor, is left unset.
            int selectedIndex = _saveChangesOptionsOnRefresh.SelectedIndex;
            _saveChangesOptionsOnRefresh.Properties.Items.Clear();
            _saveChangesOptionsOnRefresh.Properties.Items.Add(PlantToolsResources.PDMSettings_SaveChangesOnRefreshOption1);
            _saveChangesOptionsOnRefresh.Properties.Items.Add(PlantToolsResources.PDMSettings_SaveChangesOnRefreshOption2);
            if(selectedIndex >= 0)
            {
                _saveChangesOptionsOnRefresh.SelectedIndex = selectedIndex;
            }

            _updateLinkConfigurationsOnProjectLoadChkBox.Text = PlantToolsResources.PDM_UpdateLinKConfigsOnProjectLoad;
            _updateCalculationsOnProjectLoadChkBox.Text = PlantToolsResources.PDM_UpdateCalcsOnProjectLoad;
            _grpTagConflicts.Text = PlantToolsResources.TagConflictsForm_Title;
            _executeTagConflictCheckOnProjectLoadChkBox.Text = PlantToolsResources.PDM_ExecuteTagConflictCheckOnProjectLoad;
            _reloadOtherUsersDataCachesForTagConflictsChkBox.Text = PlantToolsResources.PDM_ReloadOtherUsersDataCachesForTagConflicts;
            _cacheExistingTagsChkBox.Text = PlantToolsResources.Settings_CacheExistingTags;
            _purgeLocalDataCacheBox.Text = PlantToolsResources.PurgeLocalDataCache;
            _groupPLGChkbox.Text = PlantToolsResources.GroupPlgSlgMsg;
            _delimiterLbl.Text = PlantToolsResources.SettingsForm_Delimiter;
            _groupSymbolsChkbox.Text = PlantToolsResources.GroupSymbolsMsg;
            // Uses the same delimiter caption as the drawing number delimiter label.
            _symbolDelimiterLbl.Text = PlantToolsResources.SettingsForm_Delimiter;
            _grpSqlScripting.Text = PlantToolsResources.PlantLink_Settings_SQLScripting;
            _runSqlScriptsChkBox.Text = PlantToolsResources.PlantLink_Settings_RunSQLScriptsOnProjectLoad;
            _enableAutosaveChkBox.Text = PlantToolsResources.AutoSaveText;
            _autosaveIntervalLbl.Text = PlantToolsResources.AutoSaveInterval;

            _okBtn.Text = PlantToolsResources.OK;
            _cancelBtn.Text = PlantToolsResources.Cancel;
            _generalTabPage.Text = PlantToolsResources.General;

            _npoTabPage.Text = PlantToolsResources.SettingsForm_NPOTab_Title;
            _grpNPOColors.Text = PlantToolsResources.SettingsForm_NPOTab_Colors;
            _ngnpoLbl.Text = PlantToolsResources.SettingsForm_NPOTab_Colors_NG;
            _gnpoLbl.Text = PlantToolsResources.SettingsForm_NPOTab_Colors_G;
            _ngnpoNiLbl.Text = PlantToolsResources.SettingsForm_NPOTab_Colors_NG_NI;
            _gnpoNiLbl.Text = PlantToolsResources.SettingsForm_NPOTab_Colors_G_NI;

            _grpNPOOthers.Text = PlantToolsResources.Others;
            _openAssignTagOnNPOCreationChkBox.Text = PlantToolsResources.SettingsForm_NPOTab_OpenAssignTagFlag;
            _otherUserChangedLbl.Text = PlantToolsResources.SettingsForm_OtherUsersStatus;
            _currentAndOtherUsersStatusLbl.Text = PlantToolsResources.SettingsForm_CurrentAndOtherUsersStatus;
            _differentValuesStatusLbl.Text = PlantToolsResources.SettingsForm_CurrentAndOtherUsersDifferentValuesStatus;
        }

        private void OnCurrentSkinChanged(object sender, SkinEventArgs e)
        {
            // Reapplies the skin that SetCurrentSkin chooses for the current environment.
            SetCurrentSkin();
        }

        /// <summary>
        /// When not running inside the standalone exe, the skin follows the host application's
        /// colour scheme. Inside the exe it uses the preferred skin, or the DevExpress skin when
        /// that preference is null or empty. Setting UserLookAndFeel.Default changes the default
        /// look and feel for every DevExpress control that uses it, not just this form. Refresh
        /// then repaints this form.
        /// </summary>
        private void SetCurrentSkin()
        {
            string? skinName;
            if (!AllModuleSettings.IsInsideExe)
            {
                skinName = AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName();
            }
            else
            {
                if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
                {
                    skinName = SkinStyleManager.Instance.PreferedSkin;
                }
                else
                {
                    skinName = SkinStyle.DevExpress;
                }
            }

            UserLookAndFeel.Default.SetSkinStyle(skinName);
            Refresh();
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Re-reads every caption in the newly selected language.
            Localize();
        }

        /// <summary>
        /// Gets the selected autocad version
        /// </summary>
        /// <returns>Autocad version</returns>
        private AutoCADVersion GetSelectedAutoCADVersion()
        {
            // Checks run from 2026 down to 2022 and then 2027, so if several buttons were checked,
            // the first match in this order would win. If none is checked, for example because
            // OnLoad found a stored version outside these six, the method falls back to AC2026.
            if (_v2026RadioBtn.Checked) return AutoCADVersion.AC2026;
            if (_v2025RadioBtn.Checked) return AutoCADVersion.AC2025;
            if (_v2024RadioBtn.Checked) return AutoCADVersion.AC2024;
            if (_v2023RadioBtn.Checked) return AutoCADVersion.AC2023;
            if (_v2022RadioBtn.Checked) return AutoCADVersion.AC2022;
            if (_v2027RadioBtn.Checked) return AutoCADVersion.AC2027;

            // for safety, return current version
            return AutoCADVersion.AC2026;
        }


        /// <summary>
        /// Event fires when the dialog is loaded
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void OnLoad(object sender, EventArgs e)
        {
            // Reads the shared settings instance. When it is null, the method returns at once and
            // every control keeps its designer default, including the combo index of -1 and the
            // autosave controls.
            PDMSettingsEXE? settings = SettingsManager.Instance.PDMSettingsEXE;

            if (settings == null)
            {
                return;
            }

            // Colors
            _greenStatusColorLbl.BackColor = System.Drawing.Color.FromArgb(settings.ColorSettings.Status001Color);
            _yellowStatusColorLbl.BackColor = System.Drawing.Color.FromArgb(settings.ColorSettings.Status002Color);
            _redStatusColorLbl.BackColor = System.Drawing.Color.FromArgb(settings.ColorSettings.Status003Color);
            _otherUsersColorLbl.BackColor = System.Drawing.Color.FromArgb(settings.ColorSettings.Status004Color);
            _currentAndOtherUsersColorLbl.BackColor = System.Drawing.Color.FromArgb(settings.ColorSettings.Status007Color);
            _differentValuesColorLbl.BackColor = System.Drawing.Color.FromArgb(settings.ColorSettings.Status008Color);

            // AutoCAD Version
            _v2027RadioBtn.Checked = settings.AutoCADVersion == AutoCADVersion.AC2027;
            _v2022RadioBtn.Checked = settings.AutoCADVersion == AutoCADVersion.AC2022;
            _v2023RadioBtn.Checked = settings.AutoCADVersion == AutoCADVersion.AC2023;
            _v2024RadioBtn.Checked = settings.AutoCADVersion == AutoCADVersion.AC2024;
            _v2025RadioBtn.Checked = settings.AutoCADVersion == AutoCADVersion.AC2025;
            _v2026RadioBtn.Checked = settings.AutoCADVersion == AutoCADVersion.AC2026;

            // DWG TrueView path settings
            _dwgTrueViewPathEdit.Text = settings.DWGTrueViewPath;

            // Selection List Behaviour
            _restrictYesRadioBtn.Checked = settings.SelectionBehaviour.RestrictToSelectionList;
            _restrictNoRadioBtn.Checked = !settings.SelectionBehaviour.RestrictToSelectionList;
            _autocompleteYesRadioBtn.Checked = settings.SelectionBehaviour.SelectionListAutoComplete;
            _autocompleteNoRadioBtn.Checked = !settings.SelectionBehaviour.SelectionListAutoComplete;

            // Others
            _automaticallyRefreshDataChkBox.Checked = settings.OthersSettings.AutomaticallyRefreshData;
            _updateLinkConfigurationsOnProjectLoadChkBox.Checked = settings.OthersSettings.UpdateLinkConfigurationsOnProjectLoad;
            _updateCalculationsOnProjectLoadChkBox.Checked = settings.OthersSettings.UpdateCalculationsOnProjectLoad;
            _executeTagConflictCheckOnProjectLoadChkBox.Checked = settings.ExecuteTagConflictCheckOnProjectLoad;
            _reloadOtherUsersDataCachesForTagConflictsChkBox.Checked = settings.ReloadOtherUsersDataCachesForTagConflicts;
            _cacheExistingTagsChkBox.Checked = settings.CacheExistingTags;
            _purgeLocalDataCacheBox.Checked = settings.OthersSettings.PurgeLocalDataCache;
            _groupPLGChkbox.Checked = settings.OthersSettings.GroupPLG;
            _delimiterTextBox.Text = settings.OthersSettings.DrawingNumberDelimiter;
            // The delimiter box is enabled only when grouping is on at load time. The symbol
            // delimiter follows the same rule below.
            _delimiterTextBox.Enabled = _groupPLGChkbox.Checked;
            _groupSymbolsChkbox.Checked = settings.OthersSettings.GroupSymbols;
            _symbolDelimiterTextBox.Text = settings.OthersSettings.SymbolDrawingNumberDelimiter;
            _symbolDelimiterTextBox.Enabled = _groupSymbolsChkbox.Checked;
            _runSqlScriptsChkBox.Checked = settings.ExecuteSqlScriptsOnProjectLoad;

            // Autosave settings
            if (settings.AutosaveSettings != null)
            {
                _enableAutosaveChkBox.Checked = settings.AutosaveSettings.Enabled;
                _autosaveIntervalEdit.Value = settings.AutosaveSettings.IntervalMinutes;
            }
            else
            {
                _enableAutosaveChkBox.Checked = false;
                _autosaveIntervalEdit.Value = 5;
            }

            // Called after both autosave values are set, so it works from the loaded state.
            UpdateAutosaveUI();

            // NPO Colors
            _ngnpoColorLbl.BackColor = System.Drawing.Color.FromArgb(settings.ColorSettings.Status006Color);
            _gnpoColorLbl.BackColor = System.Drawing.Color.FromArgb(settings.ColorSettings.Status005Color);
            _ngnpoNiColorLbl.BackColor = System.Drawing.Color.FromArgb(settings.ColorSettings.Status017Color);
            _gnpoNiColorLbl.BackColor = System.Drawing.Color.FromArgb(settings.ColorSettings.Status016Color);

            // NPO Others
            _openAssignTagOnNPOCreationChkBox.Checked = settings.OthersSettings.OpenAssignTagDialogOnNPOCreation;

            _noSaveChangesOnRefreshChk.Checked = settings.OthersSettings.NoSaveChangesDialogOnRefresh;
            // The stored option maps directly to the item positions Localize built in the
            // constructor: 0 is the first option and 1 is the second.
            _saveChangesOptionsOnRefresh.SelectedIndex = settings.OthersSettings.SaveChangesDialogOnRefreshOption;
            // The option combo is editable only while the no-save-changes check box is on at load
            // time.
            _saveChangesOptionsOnRefresh.Enabled = settings.OthersSettings.NoSaveChangesDialogOnRefresh;
        }

        private void OnCancel(object sender, EventArgs e)
        {
            // Setting DialogResult ends a modal dialog; the Close call also closes the form when
            // it is shown modelessly. Nothing in this handler writes values back to the settings
            // object.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
