/*
 * Edits one named selection-list definition. The user picks a source kind with four radio check
 * edits: a UDL file, a data file, or project data for "PnId" or "Piping". Checking a radio or
 * entering a valid path runs LoadControl, which asks SettingsControlFactory for a UserControl and
 * hosts it in the selection panel. That control's ISettingsControl is the shared state: its
 * ASLSettings supply the column order list, the appearance editors and the example lookup, and
 * every edit is written straight back into those settings. On OK the settings are stored into the
 * SLSettings collection under SLName, but only if they report changes. Window size and location
 * are saved to a workspace XML file when the dialog closes; the first load copies any size left in
 * the registry and then deletes those registry values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectSetup.ImportExport;
using FenroNor.PlantProjectSetup.LookupSettings.Events;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.Win32;

namespace FenroNor.PlantProjectSetup.LookupSettings {
    public partial class LookupSettingsDialog : XtraFormWithHelpButton, DevExpress.Utils.Serializing.IXtraSerializable {
        #region Properties...

        /// <summary>
        /// The logger is fetched from LogHelper each time the property is read; no instance is
        /// cached in the dialog.
        /// </summary>
        private static log4net.ILog Log => LogHelper.Log();
        /// <summary>
        /// One factory serves the whole dialog lifetime. LoadControl calls it once for each source
        /// change, and its NotifyHasChanges and NotifyColumnChanges events are hooked there.
        /// </summary>
        private SettingsControlFactory _settingsControlFactory = new SettingsControlFactory();

        /// <summary>
        /// Drag and drop on the UDL box accepts only these extensions. The dropped name's extension
        /// is lower-cased before the lookup, so every entry must be lower case with its leading
        /// dot.
        /// </summary>
        private List<string> _allowedOleDbExtensions = new List<string>() { ".udl" };

        /// <summary>
        /// Drag and drop on the file box checks against this list. Localize also turns it into the
        /// browse tooltip text "*.csv, *.xlsx, *.dcf, *.db, *.db3, *.sqlite", so entries added here
        /// show up there as well.
        /// </summary>
        private List<string> _allowedSQLiteExtensions = new List<string>() { ".csv", ".xlsx", ".dcf", ".db", ".db3", ".sqlite" };

        /// <summary>
        /// The control for the current source. It is null while nothing is loaded, and the
        /// appearance handlers, column moves and OK all test for null before using it.
        /// </summary>
        private ISettingsControl _settingsControl;

        /// <summary>
        /// Holds all stored definitions, keyed by list name. The constructor takes it from
        /// SettingsManager, SetInEditMode reads it, and OnBtnOk_Click writes the edited definition
        /// back into it.
        /// </summary>
        private SLSettings _settings;

        private string _slName;

        private string _slDisplayName;

        /// <summary>
        /// The stored definition for SLName, or null. It is handed to the factory by ref, so after
        /// Create it may point to a different object.
        /// </summary>
        private ASLSettings _currentASLSettings;

        /// <summary>
        /// While true, UpdateExample returns at once. This stops the example editor from being
        /// rebuilt for every control that gets filled programmatically during a refresh.
        /// </summary>
        private bool _updateAppearanceInProgress = false;

        /// <summary>
        /// A working copy of the column order, taken from the current settings. It is null when no
        /// valid control is loaded. MoveInColumnList reorders it and pushes it back via
        /// SetColumnsOrder.
        /// </summary>
        private List<string> _columnsOrder;

        /// <summary>
        /// Names of the columns checked for display. OnDisplay_ItemCheck adds and removes entries
        /// directly. When the list is empty, the info icon shows and OK stays disabled.
        /// </summary>
        private List<string> _columnsDisplay;

        #region Registry keys

        /// <summary>
        /// Only RestoreAndDeleteSettings uses these keys. The Ui subkey lies below the base key, so
        /// deleting the base tree also removes the stored width and height.
        /// </summary>
        public const string c_Reg_SubKey = "Software\\FenroNor\\PlantTools\\PluginUtils\\LookupSettings";
        public const string c_Reg_UiSubKey = "Software\\FenroNor\\PlantTools\\PluginUtils\\LookupSettings\\Ui";
        public const string c_Reg_Width = "Width";
        public const string c_Reg_Height = "Height";
        #endregion
        #endregion

        #region Constructor...


        /// <summary>
        /// The steps run in a fixed order: controls are built, texts are localized, the skin is
        /// applied, the stored definition is loaded into the radios and paths, and then column and
        /// OK state are refreshed. Any failure is logged and rethrown, so the caller never receives
        /// a half-built dialog.
        /// </summary>
        public LookupSettingsDialog(string slName = null, string slDisplayName = null) {
            try {
                // The language event is static. Removing the handler before adding it keeps
                // exactly one subscription even if this code runs again for the same instance.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
                // InitializeComponent must come before Localize and everything after it, because
                // those steps use the designer-created controls.
                InitializeComponent();
                Icon = FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup.ModuleIcon;

                Localize();
                SetCurrentSkin();

                _btDisplay_Top.ImageOptions.Image = PlantToolsResources.Arrow2Top_16x16;
                _btDisplay_Up.ImageOptions.Image = PlantToolsResources.Arrow2Up_16x16;
                _btDisplay_Down.ImageOptions.Image = PlantToolsResources.Arrow2Down_16x16;
                _btDisplay_Bottom.ImageOptions.Image = PlantToolsResources.Arrow2Bottom_16x16;

                // Settings must be set before SetInEditMode, which looks up the stored definition
                // for SLName in this collection.
                _settings = SettingsManager.Instance.SLSettings;

                // At this point _settingsControl is still null, so the SLName setter only stores
                // the name and pushes nothing into control settings.
                SLName = slName;
                SLDisplayName = slDisplayName;
                // The display name is appended after Localize has reset Text. For example, title
                // "Setup" and display name "Valves" give "Setup (Valves)".
                Text = $"{Text} ({SLDisplayName})";
                _lcInfoControl.Text = $"{_lcInfoControl.Text}\n({SLDisplayName})";
                // Selecting a radio or setting a path here fires the same CheckedChanged and
                // TextChanged handlers that user input fires. Those handlers call LoadControl, so
                // the stored definition's control is built during construction.
                SetInEditMode();
                // Enables or disables the two path boxes to match whichever radio SetInEditMode
                // left checked.
                SetControlVisibilities();

                // Refreshes once more after SetInEditMode, so the column list, the appearance
                // group and OK match whatever control, if any, got loaded.
                UpdateColumnOrder();
                ValidateOkButton();
            }
            catch (Exception ex) {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void Localize() {
            // The id goes through GenericDialogForm.FormatDialogId into the status bar item. The
            // flag is passed by ref as that method requires.
            int dialogId = 1335;
            bool dialogIdFlag = false;
            _bsiDialogId.Caption = GenericDialogForm.FormatDialogId(dialogId, ref dialogIdFlag);

            _btCancel.Text = PlantToolsResources.CancelBtn;
            _btOk.Text = PlantToolsResources.OKBtn;

            Text = PlantToolsResources.LookupSettings_Text;
            _lcInfoHeader.Text = PlantToolsResources.LookupSettings_InfoHeader_Text;
            _lcInfoControl.Text = PlantToolsResources.LookupSettings_InfoControl_Text;

            _gcDataSource.Text = PlantToolsResources.LookupSettings_DataSource_Text;
            _gcSelection.Text = PlantToolsResources.LookupSettings_Selection_Text;
            _gcDisplay.Text = PlantToolsResources.LookupSettings_Display_Text;
            _gcAppearance.Text = PlantToolsResources.LookupSettings_Appearance_Text;
            _gcExample.Text = PlantToolsResources.LookupSettings_Example_Text;

            // An empty NullText makes the example editor show a blank field, instead of the
            // designer's placeholder text, while it has no value.
            _leExample.Properties.NullText = String.Empty;

            // The move buttons show only the arrow images set in the constructor, so their
            // designer texts are cleared here.
            _btDisplay_Up.Text = String.Empty;
            _btDisplay_Down.Text = String.Empty;
            _btDisplay_Top.Text = String.Empty;
            _btDisplay_Bottom.Text = String.Empty;

            _lpExample_ResultLabel.Text = PlantToolsResources.LookupSettings_Result_Text;
            _lpExample_ResultValue.Text = String.Empty;

            _ceAppearance_Header.Properties.Caption = String.Empty;
            // This mask replaces the designer's mask setting. "N00" formats the row count as a
            // number with no decimals, which matches IsFloatValue being false.
            _seAppearance_Height.Properties.Mask.EditMask = "N00";
            _ceAppearance_AllowTextEdit.Properties.Caption = String.Empty;

            _beDataSource_Select_SQLite.Properties.NullValuePrompt = PlantToolsResources.LookupSettings_Select_SQLite_NullValuePrompt;
            _beDataSource_Select_OleDb.Properties.NullValuePrompt = PlantToolsResources.LookupSettings_Select_OleDb_NullValuePrompt;

            _lbAppearance_AllowNullValue.Text = PlantToolsResources.LookupSettings__AllowNullValue_Text;
            _ceAppearance_AllowNullValue.Properties.Caption = String.Empty;

            _ceDataSource_Select_OleDb.Properties.Caption = PlantToolsResources.LookupSettings_DataSource_Select_OleDb_Caption;
            // CreateSuperToolTip returns null when both strings are empty, so a missing resource
            // text removes the tooltip rather than showing an empty one.
            _ceDataSource_Select_OleDb.SuperTip = CreateSuperToolTip(PlantToolsResources.LookupSettings_DataSource_Select_OleDb_Caption, PlantToolsResources.LookupSettings_DataSource_Select_OleDbSupertip_ToolTipTitleItem_Text);

            _ceDataSource_Select_SQLite.Properties.Caption = PlantToolsResources.LookupSettings_DataSource_Select_SQLite_Caption;
            _ceDataSource_Select_SQLite.SuperTip = CreateSuperToolTip(PlantToolsResources.LookupSettings_DataSource_Select_SQLite_Caption, PlantToolsResources.LookupSettings_DataSource_Select_DataSourceSupertip_ToolTipTitleItem_Text);

            _ceDataSource_Select_PId.Properties.Caption = PlantToolsResources.LookupSettings_DataSource_Select_PId_Caption;
            _ceDataSource_Select_PId.SuperTip = CreateSuperToolTip(PlantToolsResources.LookupSettings_DataSource_Select_PId_Caption, PlantToolsResources.LookupSettings_DataSource_Select_PIdSupertip_ToolTipTitleItem_Text);

            _ceDataSource_Select_Plant3D.Properties.Caption = PlantToolsResources.LookupSettings_DataSource_Select_Plant3D_Caption;
            _ceDataSource_Select_Plant3D.SuperTip = CreateSuperToolTip(PlantToolsResources.LookupSettings_DataSource_Select_Plant3D_Caption, PlantToolsResources.LookupSettings_DataSource_Select_Plant3DSupertip_ToolTipTitleItem_Text);

            _lbAppearance_Header.Text = PlantToolsResources.LookupSettings_Appearance_Header_Text;
            _ceAppearance_Header.SuperTip = CreateSuperToolTip(PlantToolsResources.LookupSettings_Appearance_Header_Supertip_ToolTipTitleItem_Text, PlantToolsResources.LookupSettings_Appearance_Header_Supertip_ToolTipContentsItem_Text);

            _lbAppearance_Height.Text = PlantToolsResources.LookupSettings_Appearance_Height_Text;
            _seAppearance_Height.SuperTip = CreateSuperToolTip(PlantToolsResources.LookupSettings_Appearance_Height_Supertip_ToolTipTitleItem_Text, PlantToolsResources.LookupSettings_Appearance_Height_Supertip_ToolTipContentsItem_Text);

            _lbAppearance_SearchMode.Text = PlantToolsResources.LookupSettings_Appearance_SearchMode_Text;
            _cbAppearance_SearchMode.SuperTip = CreateSuperToolTip(PlantToolsResources.LookupSettings_Appearance_SearchMode_Supertip_ToolTipTitleItem_Text, PlantToolsResources.LookupSettings_Appearance_SearchMode_Supertip_ToolTipContentsItem_Text);

            _lbAppearance_FilterMode.Text = PlantToolsResources.LookupSettings_Appearance_FilterMode_Text;
            _cbAppearance_FilterMode.SuperTip = CreateSuperToolTip(PlantToolsResources.LookupSettings_Appearance_FilterMode_Supertip_ToolTipTitleItem_Text, PlantToolsResources.LookupSettings_Appearance_FilterMode_Supertip_ToolTipContentsItem_Text);

            _lbAppearance_AllowTextEdit.Text = PlantToolsResources.LookupSettings_Appearance_AllowTextEdit_Text;
            _ceAppearance_AllowTextEdit.SuperTip = CreateSuperToolTip(PlantToolsResources.LookupSettings_Appearance_AllowTextEdit_Supertip_ToolTipTitleItem_Text, PlantToolsResources.LookupSettings_Appearance_AllowTextEdit_Supertip_ToolTipContentsItem_Text);

            _clDisplay_Info.SuperTip = CreateSuperToolTip(PlantToolsResources.LookupSettingsclDisplay_Info_Supertip_ToolTipTitleItem_Text, PlantToolsResources.LookupSettings_clDisplay_Info_Supertip_ToolTipContentsItem_Text);

            // The three UDL buttons are told apart by Kind, not by position. Captions and plain
            // tooltips are cleared so that only the localized supertip appears.
            foreach (EditorButton button in _beDataSource_Select_OleDb.Properties.Buttons) {
                button.Caption = String.Empty;
                button.ToolTip = String.Empty;

                switch (button.Kind) {
                    case ButtonPredefines.Plus:
                        button.SuperTip = CreateSuperToolTip(PlantToolsResources.LookupSettings_Select_OleDb_Button_Add_Supertip_ToolTipTitleItem_Text, PlantToolsResources.LookupSettings_Select_OleDb_Button_Add_Supertip_ToolTipContentsItem_Text);
                        break;
                    case ButtonPredefines.Redo:
                        button.SuperTip = CreateSuperToolTip(PlantToolsResources.LookupSettings_Select_OleDb_Button_Edit_Supertip_ToolTipTitleItem_Text, PlantToolsResources.LookupSettings_Select_OleDb_Button_Edit_Supertip_ToolTipContentsItem_Text);
                        break;
                    case ButtonPredefines.Ellipsis:
                        button.SuperTip = CreateSuperToolTip(PlantToolsResources.LookupSettings_Select_OleDb_Button_Select_Supertip_ToolTipTitleItem_Text, PlantToolsResources.LookupSettings_Select_OleDb_Button_Select_Supertip_ToolTipContentsItem_Text);
                        break;
                }
            }

            // The file box has a single Ellipsis button. Its supertip gets the allowed extension
            // list formatted into the resource text.
            foreach (EditorButton button in _beDataSource_Select_SQLite.Properties.Buttons) {
                button.Caption = string.Empty;
                button.ToolTip = String.Empty;
                if (button.Kind == ButtonPredefines.Ellipsis) {
                    string extensions = string.Empty;
                    bool first = true;
                    foreach (string extension in _allowedSQLiteExtensions) {
                        // The first flag keeps a separator off the front. The list {".csv",
                        // ".xlsx"} gives "*.csv" and then "*.csv, *.xlsx".
                        extensions += string.Format("{0}*{1}", first ? string.Empty : ", ", extension);
                        first = false;
                    }

                    button.SuperTip = CreateSuperToolTip(PlantToolsResources.LookupSettings_Select_SQLite_Button_Select_Supertip_ToolTipTitleItem_Text, string.Format(PlantToolsResources.LookupSettings_Select_SQLite_Button_Select_Supertip_ToolTipContentsItem_Text, extensions));
                }
            }
        }

        /// <summary>
        /// Raised through the static language event subscribed in the constructor. It re-applies
        /// every localized text and tooltip.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e) {
            Localize();
        }

        /// <summary>
        /// Builds an HTML-capable supertip from up to three parts: a title, a contents item
        /// indented by 6, and a footer placed after a separator. Empty or null parts are skipped.
        /// </summary>
        private SuperToolTip CreateSuperToolTip(string title = null, string contents = null, string footer = null) {
            SuperToolTip superTip = new SuperToolTip() { AllowHtmlText = DefaultBoolean.True };

            if (!String.IsNullOrEmpty(title)) {
                ToolTipTitleItem item = new ToolTipTitleItem() { Text = title };
                superTip.Items.Add(item);
            }

            if (!String.IsNullOrEmpty(contents)) {
                ToolTipItem item = new ToolTipItem() { LeftIndent = 6, Text = contents };
                superTip.Items.Add(item);
            }

            if (!String.IsNullOrEmpty(footer)) {
                ToolTipSeparatorItem separator = new ToolTipSeparatorItem();
                superTip.Items.Add(separator);

                ToolTipTitleItem item = new ToolTipTitleItem() { LeftIndent = 6, Text = footer };
                superTip.Items.Add(item);
            }

            // With no items the method returns null, so assigning the result to SuperTip clears
            // any tooltip instead of leaving an empty one.
            if (superTip.Items.Count <= 0) {
                return null;
            }

            return superTip;
        }

        /// <summary>
        /// Called after every LoadControl and in the constructor, so each path box is enabled only
        /// while its own radio is checked.
        /// </summary>
        private void SetControlVisibilities() {
            SetDataSource_Select_OleDb_Controls_Visibility();
            SetDataSource_Select_SQLite_Controls_Visibility();
        }

        /// <summary>
        /// Swaps in the control for a new source. It first clears the current control and
        /// refreshes, then builds the new control, then refreshes again. Factory errors are shown
        /// in a dialog and do not escape, so the dialog stays open with no control loaded.
        /// </summary>
        private void LoadControl(string path) {
            try {
                // Clearing the field first means the refresh calls below, and any error path, see
                // the state "nothing loaded" rather than the old source.
                _settingsControl = null;
                ValidateOkButton();

                UpdateColumnOrder();

                SetControlVisibilities();

                try {
                    // Setting null empties the selection panel. Because _settingsControl was
                    // cleared above, nothing still points at the old control.
                    DataFormatterControl = null;
                    UserControl control = null;

                    // The path may be a formula text, as shown in the tooltip example
                    // "[PP]\MyOwn.udl". It is resolved to an absolute path for the factory. The
                    // "PnId" and "Piping" markers are passed through the same call.
                    String absolutePath = PathVariablesUtilities.GetProjectDirectoryFromFormula(path);

                    _currentASLSettings = null;
                    // A definition is passed in only when one exists for SLName, so the factory
                    // starts from stored values. Otherwise it receives null.
                    if (Settings.HasDefinition(SLName)) {
                        _currentASLSettings = Settings[SLName];
                    }

                    // The ref argument lets the factory replace or create the definition object it
                    // works on.
                    control = _settingsControlFactory.Create(SLName, absolutePath, ref _currentASLSettings);

                    // The factory outlives each control and LoadControl runs many times. Removing
                    // before adding keeps one handler per event, so each notification triggers a
                    // single refresh.
                    _settingsControlFactory.NotifyHasChanges -= OnHasChanges;
                    _settingsControlFactory.NotifyHasChanges += OnHasChanges;

                    _settingsControlFactory.NotifyColumnChanges -= OnColumnChanges;
                    _settingsControlFactory.NotifyColumnChanges += OnColumnChanges;

                    // If the factory returns null, the panel stays empty and _settingsControl
                    // stays null, so OK and the appearance group stay disabled.
                    if (control != null) {
                        DataFormatterControl = control;

                    }
                } catch (Exception exc) {
                    // The error is shown with this dialog id and owner text and then logged. It is
                    // not rethrown, so the refresh calls after this block still run.
                    int gbId = 257;
                    string ownerBackup = "LookupSettingsDialog_LoadControl ";
                    string owner = ownerBackup;
                    string message = exc.Message;
                    Exception e = exc;
                    GenericDialog.ShowError(gbId, owner, message, e);
                    Log.Error(string.Join(ownerBackup, new[] {exc.Message}), exc);
                }

                // The second refresh reads the new control's validity and columns. It fills the
                // column list and appearance editors and sets OK.
                UpdateColumnOrder();
                ValidateOkButton();
            } catch (Exception ex) {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SLName {
            get {
                return _slName;
            }
            set {
                _slName = value;
                if (_settingsControl != null) {
                    ASLSettings settings = _settingsControl.GetSettings();
                    if (settings != null) {
                        settings.Name = _slName;
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SLDisplayName {
            get {
                return _slDisplayName;
            }
            set {
                _slDisplayName = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SLSettings Settings {
            get {
                return _settings;
            }
            set {
                _settings = value;
            }
        }

        /// <summary>
        /// The hosted source control is the first child of the selection panel. The getter returns
        /// null when the panel is empty or that child is not a UserControl.
        /// </summary>
        public UserControl DataFormatterControl {
            get {
                if (_plSelection.Controls.Count > 0) {
                    return _plSelection.Controls[0] as UserControl;
                }
                else {
                    return null;
                }
            }
            // The setter always clears the panel first. A non-null control is anchored on all
            // sides and sized to the panel, so it follows resizing. It then gets skin colors and
            // is cast to ISettingsControl; a control that does not implement the interface leaves
            // SettingsControl unchanged.
            private set {
                _plSelection.Controls.Clear();
                if (value != null) {
                    value.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    value.Size = _plSelection.Size;
                    _plSelection.Controls.Add(value);
                    SkinColorHelper.ApplySkinColors(value);
                    SettingsControl = value as ISettingsControl;
                }
            }
        }

        /// <summary>
        /// Maps the stored definition's exact runtime type to a radio and a path. Types are
        /// compared with ==, so a subclass of these setting types matches no branch. If no
        /// definition exists, no radio is changed.
        /// </summary>
        private void SetInEditMode() {

            if (Settings != null) {
                if (Settings.HasDefinition(SLName)) {
                    ASLSettings settings = Settings[SLName];
                    Type type = settings.GetType();
                    // A UDL definition keeps the OleDb radio and puts the stored path into the UDL
                    // box.
                    if (type == typeof(UDLSLSettings)) {
                        UDLSLSettings uDLSLSettings = settings as UDLSLSettings;
                        // The designer already checks the OleDb radio, so this assignment changes
                        // nothing and fires nothing. The path assignment after it fires
                        // TextChanged, which validates the path and loads the control.
                        OleDbUse = true;
                        OleDbPath = uDLSLSettings.FileNameInternal;
                    }
                    else if (type == typeof(SQLiteSLSettings)) {
                        SQLiteSLSettings sqlLiteSLSettings = settings as SQLiteSLSettings;
                        SQLiteUse = true;
                        SQLitePath = sqlLiteSLSettings.FileNameInternal;
                    }
                    else if (type == typeof(ExcelSLSettings)) {
                        // Excel and CSV definitions share the same file box and radio as SQLite.
                        // The factory tells them apart later from the path.
                        ExcelSLSettings excelSettings = settings as ExcelSLSettings;
                        // Checking this radio fires CheckedChanged while the file box is still
                        // empty. The path assignment after it then fires TextChanged, which loads
                        // the control again if the path is valid.
                        SQLiteUse = true;
                        SQLitePath = excelSettings.FileNameInternal;
                    }
                    else if (type == typeof(CsvSLSettings)) {
                        CsvSLSettings csvSettings = settings as CsvSLSettings;
                        SQLiteUse = true;
                        SQLitePath = csvSettings.FileNameInternal;
                    }
                    else if (type == typeof(ProjectDataSLSettings)) {
                        ProjectDataSLSettings pdSettings = settings as ProjectDataSLSettings;
                        // These project type strings are the same markers the PnId and Piping
                        // radios pass to LoadControl. Any other value checks no radio.
                        if (pdSettings.ProjectType == "PnId") {
                            PIdUse = true;
                        }
                        else if (pdSettings.ProjectType == "Piping") {
                            Plant3DUse = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The radios share a group, so switching fires CheckedChanged on both the old and the new
        /// radio. Only the one now checked reloads, using its box's current text.
        /// </summary>
        private void OnDataSource_Select_OleDb_Properties_CheckedChanged(object sender, EventArgs e) {
            if (_ceDataSource_Select_OleDb.Checked) {
                LoadControl(_beDataSource_Select_OleDb.Text);
            }
        }

        private bool OleDbUse {
            get {
                return _ceDataSource_Select_OleDb.Checked;
            }
            set {
                _ceDataSource_Select_OleDb.Checked = value;
            }
        }

        /// <summary>
        /// When the radio is checked, the edit button (Redo kind) shows only for a non-empty path
        /// that has no error, because editing needs an existing, reachable UDL. When the radio is
        /// unchecked, the box is only disabled.
        /// </summary>
        private void SetDataSource_Select_OleDb_Controls_Visibility() {
            bool enabled = _ceDataSource_Select_OleDb.Checked;
            _beDataSource_Select_OleDb.Enabled = enabled;
            if (enabled) {
                bool dataExists = _beDataSource_Select_OleDb.EditValue != null && !String.IsNullOrEmpty(_beDataSource_Select_OleDb.EditValue.ToString());
                bool hasError = !String.IsNullOrEmpty(_beDataSource_Select_OleDb.ErrorText);
                foreach (EditorButton button in _beDataSource_Select_OleDb.Properties.Buttons) {
                    if (button.Kind == ButtonPredefines.Redo) {
                        button.Visible = dataExists && !hasError;
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches by button kind: Plus creates a UDL, Redo edits the current one, and Ellipsis
        /// browses for one.
        /// </summary>
        private void OnDataSource_Select_OleDb_Properties_ButtonClick(object sender, ButtonPressedEventArgs e) {
            switch (e.Button.Kind) {
                case ButtonPredefines.Plus:
                    OnDataSource_Select_OleDb_New();
                    break;
                case ButtonPredefines.Redo:
                    OnDataSource_Select_OleDb_Edit();
                    break;
                case ButtonPredefines.Ellipsis:
                    OnDataSource_Select_OleDb_Browse();
                    break;
            }
        }

        private void OnDataSource_Select_OleDb_Browser_Click(object sender, EventArgs e) {
            OnDataSource_Select_OleDb_Browse();
        }

        /// <summary>
        /// If the box has text, the dialog opens on the resolved file and its folder.
        /// RestoreDirectory keeps the process's current directory unchanged after the dialog
        /// closes.
        /// </summary>
        private void OnDataSource_Select_OleDb_Browse() {
            OpenFileDialog dialog = new OpenFileDialog() {
                Filter = PlantToolsResources.FileDialog_Udl_Filter,
                Multiselect = false,
                RestoreDirectory = true
            };

            if (!String.IsNullOrEmpty(_beDataSource_Select_OleDb.Text)) {
                string absolutePath = PathVariablesUtilities.GetProjectDirectoryFromFormula(_beDataSource_Select_OleDb.Text);
                dialog.FileName = absolutePath;
                dialog.InitialDirectory = Path.GetDirectoryName(absolutePath);
            }

            if (dialog.ShowDialog() == DialogResult.OK) {
                // The chosen absolute path is written back in formula form. The resulting
                // TextChanged event validates it and loads the control.
                UpdateDataSource_Select_OleDb_TextEditWithFormula(dialog.FileName);
            }
        }

        private void OnDataSource_Select_OleDb_New_Click(object sender, EventArgs e) {
            OnDataSource_Select_OleDb_New();
        }

        /// <summary>
        /// Lets the user name a new .udl file, creates it empty, opens the UDL properties for it,
        /// and then selects it. Errors are shown and logged and not rethrown.
        /// </summary>
        private void OnDataSource_Select_OleDb_New() {
            SaveFileDialog dialog = new SaveFileDialog {
                Filter = String.Format(PlantToolsResources.FileDialog_ExternalDataSourceFile_Filter, "Udl", "udl"),
                FilterIndex = 1,
                RestoreDirectory = true,
                CheckFileExists = false,
                Title = PlantToolsResources.FileSaveDialog_ExternalDataSource_Udl_Title
            };

            if (dialog.ShowDialog() == DialogResult.OK) {
                try {
                    UDLSLSettings settings = new UDLSLSettings();
                    {
                        // OpenFile on a SaveFileDialog creates the file. Closing it at once leaves
                        // an empty file on disk before the properties call gets the path.
                        dialog.OpenFile().Close();
                        InvokeUdlProperties.Instance.Fire(dialog.FileName);
                        // This runs after the properties call, so the TextChanged validation tests
                        // the connection with whatever was saved into the file.
                        UpdateDataSource_Select_OleDb_TextEditWithFormula(dialog.FileName);
                    }
                } catch (Exception exc) {
                    // Failures while creating or editing the file are reported with this dialog
                    // id, and the dialog stays open.
                    int gbId = 258;
                    string ownerBackup = "LookupSettingsDialog_OnDataSource_Select_OleDb_New";
                    string owner = ownerBackup;
                    string message = exc.Message;
                    Exception e = exc;
                    GenericDialog.ShowError(gbId, owner, message, e);
                    Log.Error(string.Join(ownerBackup, new[] {exc.Message}), exc);
                }
            }
        }

        private void OnDataSource_Select_OleDb_Edit_Click(object sender, EventArgs e) {
            OnDataSource_Select_OleDb_Edit();
        }

        /// <summary>
        /// Editing changes the file, not the box text, so no TextChanged event fires. Validation is
        /// therefore called directly to retest the connection and reload.
        /// </summary>
        private void OnDataSource_Select_OleDb_Edit() {
            InvokeUdlProperties.Instance.Fire(PathVariablesUtilities.GetProjectDirectoryFromFormula(_beDataSource_Select_OleDb.Text));
            DataSource_Select_OleDb_Validate();
        }

        /// <summary>
        /// Only the first dropped file counts. Its extension is lower-cased, so "LIST.UDL" gives
        /// ".udl" and is accepted.
        /// </summary>
        private void OnDataSource_Select_OleDb_DragDrop(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                string extension = Path.GetExtension(files[0]).ToLower();
                if (_allowedOleDbExtensions.Contains(extension)) {
                    UpdateDataSource_Select_OleDb_TextEditWithFormula(files[0]);
                }
            }
        }

        /// <summary>
        /// Shows the copy cursor when the first dragged file has an allowed extension. Data that is
        /// not a file list gets no drop effect.
        /// </summary>
        private void OnDataSource_Select_OleDb_DragOver(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                string extension = Path.GetExtension(files[0]).ToLower();
                if (_allowedOleDbExtensions.Contains(extension)) {
                    e.Effect = DragDropEffects.Copy;
                }
            }
            else {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Resolves the formula path and checks it. If the path is valid, it tries a connection and
        /// loads the control on success. If not, it sets an error text that shows on the box. The
        /// button visibility is updated in every case.
        /// </summary>
        private void DataSource_Select_OleDb_Validate() {
            // The error is cleared first, so the visibility update at the end reflects only the
            // result of this run.
            _beDataSource_Select_OleDb.ErrorText = null;
            string absolutePath = PathVariablesUtilities.GetProjectDirectoryFromFormula(_beDataSource_Select_OleDb.Text);
            if (PathVariablesUtilities.IsValidPath(absolutePath)) {
                UpdateDataSource_Select_OleDb_TextEditTooltip();
                UDLSLSettings settings;
                // When the stored definition is already a UDL one, that same object gets the new
                // FileNameInternal for the connection test, and its previous path is put back
                // afterwards. Otherwise a fresh object is used for the test only.
                if (Settings.HasDefinition(SLName)) {
                    settings = Settings[SLName] as UDLSLSettings;
                    if (settings == null) {
                        settings = new UDLSLSettings();
                    }
                }
                else {
                    settings = new UDLSLSettings();
                }
                // The previous path is put back after TryConnect. For example, a stored "a.udl"
                // being tested against "b.udl" is still "a.udl" afterwards, so the stored
                // definition changes only through OK.
                string previousPath = settings.FileNameInternal;
                settings.FileNameInternal = absolutePath;
                bool connected = settings.TryConnect();
                settings.FileNameInternal = previousPath;
                if (connected) {
                    // LoadControl receives the formula text, not the absolute path, and resolves
                    // it itself.
                    LoadControl(_beDataSource_Select_OleDb.Text);
                }
                else {
                    _beDataSource_Select_OleDb.ErrorText = PlantToolsResources.LookupSettings_DataSource_Select_OleDb_ErrorText_Connection;
                }
            }
            else {
                // A path that fails IsValidPath gets this error without any connection attempt.
                _beDataSource_Select_OleDb.ErrorText = PlantToolsResources.LookupSettings_DataSource_Select_OleDb_ErrorText_Path;
            }
            SetDataSource_Select_OleDb_Controls_Visibility();
        }

        /// <summary>
        /// Runs on every text change, including each keystroke and each programmatic assignment.
        /// Every valid path therefore triggers a connection test.
        /// </summary>
        private void OnDataSource_Select_OleDb_TextChanged(object sender, EventArgs e) {
            DataSource_Select_OleDb_Validate();
        }

        /// <summary>
        /// The getter returns the box text in formula form. The setter converts its argument to
        /// formula form before storing it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string OleDbPath {
            get {
                return _beDataSource_Select_OleDb.Text;
            }
            set {
                UpdateDataSource_Select_OleDb_TextEditWithFormula(value);
            }
        }

        /// <summary>
        /// Assigning Text fires TextChanged, so each call here also validates and may reload the
        /// control.
        /// </summary>
        private void UpdateDataSource_Select_OleDb_TextEditWithFormula(string file) {
            _beDataSource_Select_OleDb.Text = PathVariablesUtilities.GetProjectDirectoryWithFormula(file);
            UpdateDataSource_Select_OleDb_TextEditTooltip();
        }

        /// <summary>
        /// Rebuilds the supertip: a variables title, the path and name variable help, a separator,
        /// and a last line.
        /// </summary>
        private void UpdateDataSource_Select_OleDb_TextEditTooltip() {
            ToolTipTitleItem fileTitle = new ToolTipTitleItem { Text = PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Variables };
            ToolTipItem fileItem = new ToolTipItem {
                LeftIndent = 6,
                Text = $@"{PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Path}{Environment.NewLine}{PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Name}{Environment.NewLine}"
            };
            ToolTipSeparatorItem separator = new ToolTipSeparatorItem();

            // If the text contains "[", the last line shows the resolved absolute path of the
            // formula. Otherwise it shows a fixed example path.
            ToolTipTitleItem exampleTitle = new ToolTipTitleItem { LeftIndent = 6, Text = _beDataSource_Select_OleDb.Text.Contains("[") ? PathVariablesUtilities.GetProjectDirectoryFromFormula(_beDataSource_Select_OleDb.Text) : $"{PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Example}: [PP]\\MyOwn.udl" };
            SuperToolTip superTip = new SuperToolTip();
            superTip.Items.Add(fileTitle);
            superTip.Items.Add(fileItem);
            superTip.Items.Add(separator);
            superTip.Items.Add(exampleTitle);
            _beDataSource_Select_OleDb.SuperTip = superTip;
        }

        /// <summary>
        /// Only the newly checked radio of the group reloads. The old radio's CheckedChanged for
        /// being unchecked is ignored.
        /// </summary>
        private void OnDataSource_Select_SQLite_Properties_CheckedChanged(object sender, EventArgs e) {
            if (_ceDataSource_Select_SQLite.Checked) {
                LoadControl(_beDataSource_Select_SQLite.Text);
            }
        }

        private bool SQLiteUse {
            get {
                return _ceDataSource_Select_SQLite.Checked;
            }
            set {
                _ceDataSource_Select_SQLite.Checked = value;
            }
        }

        /// <summary>
        /// The file box has no extra buttons to toggle, so only its Enabled state follows the
        /// radio.
        /// </summary>
        private void SetDataSource_Select_SQLite_Controls_Visibility() {
            bool enabled = _ceDataSource_Select_SQLite.Checked;
            _beDataSource_Select_SQLite.Enabled = enabled;
        }

        /// <summary>
        /// The file box has one button, and only the Ellipsis kind is handled.
        /// </summary>
        private void OnDataSource_Select_SQLite_ButtonClick(object sender, ButtonPressedEventArgs e) {
            if (e.Button.Kind == ButtonPredefines.Ellipsis) {
                OnDataSource_Select_SQLite_Browse();
            }
        }

        private void OnDataSource_Select_SQLite_Browser_Click(object sender, EventArgs e) {
            OnDataSource_Select_SQLite_Browse();
        }

        /// <summary>
        /// Builds a five-entry filter whose one-based indices are: 1 all files, 2 SQLite, 3 dcf, 4
        /// csv, 5 xlsx. The switch below depends on that order.
        /// </summary>
        private void OnDataSource_Select_SQLite_Browse() {
            string extensions = string.Empty;

            extensions += PlantToolsResources.IDS_FILE_TYPE_ALL + "|*.*";
            extensions += "|";
            extensions += String.Format(PlantToolsResources.FileDialog_SQLiteFile_Filter, "*.db;*.db3;*.sqlite");
            extensions += "|";
            extensions += String.Format(PlantToolsResources.FileDialog_ProjectDatabase_Filter, "*.dcf");
            extensions += "|";
            extensions += PlantToolsResources.FileDialog_CsvFiles_Filter;
            extensions += "|";
            extensions += PlantToolsResources.FileDialog_ExcelFile_Filter;

            OpenFileDialog dialog = new OpenFileDialog() {
                Filter = extensions,
                Multiselect = false,
                RestoreDirectory = true
            };

            if (!String.IsNullOrEmpty(_beDataSource_Select_SQLite.Text)) {
                string absolutePath = PathVariablesUtilities.GetProjectDirectoryFromFormula(_beDataSource_Select_SQLite.Text);
                dialog.FileName = absolutePath;
                dialog.InitialDirectory = Path.GetDirectoryName(absolutePath);
                // The current file's extension picks the filter. For example, "C:\x\list.DB3"
                // lower-cases to ".db3", which selects index 2. An unknown extension falls back to
                // index 1, all files.
                switch (Path.GetExtension(absolutePath).ToLower()) {
                    case ".db": case ".db3": case ".sqlite":
                        dialog.FilterIndex = 2;
                        break;
                    case ".dcf":
                        dialog.FilterIndex = 3;
                        break;
                    case ".csv":
                        dialog.FilterIndex = 4;
                        break;
                    case ".xlsx":
                        dialog.FilterIndex = 5;
                        break;
                    default:
                        dialog.FilterIndex = 1;
                        break;
                }
            }

            if (dialog.ShowDialog() == DialogResult.OK) {
                UpdateDataSource_Select_SQLite_TextEditWithFormula(dialog.FileName);
            }
        }

        /// <summary>
        /// Only the first dropped file is used, and only if its lower-cased extension is in the
        /// allowed list.
        /// </summary>
        private void OnDataSource_Select_SQLite_DragDrop(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                string extension = Path.GetExtension(files[0]).ToLower();
                if (_allowedSQLiteExtensions.Contains(extension)) {
                    UpdateDataSource_Select_SQLite_TextEditWithFormula(files[0]);
                }
            }
        }

        private void OnDataSource_Select_SQLite_DragOver(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                string extension = Path.GetExtension(files[0]).ToLower();
                if (_allowedSQLiteExtensions.Contains(extension)) {
                    e.Effect = DragDropEffects.Copy;
                }
            }
            else {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Unlike the UDL box, there is no connection test. Any text that resolves to a valid path
        /// reloads the control. Text that does not resolve leaves the current control in place.
        /// </summary>
        private void OnDataSource_Select_SQLite_TextChanged(object sender, EventArgs e) {
            string absolutePath = PathVariablesUtilities.GetProjectDirectoryFromFormula(_beDataSource_Select_SQLite.Text);
            if (PathVariablesUtilities.IsValidPath(absolutePath)) {
                UpdateDataSource_Select_SQLite_TextEditTooltip();
                LoadControl(_beDataSource_Select_SQLite.Text);
            }
            SetDataSource_Select_SQLite_Controls_Visibility();
        }

        /// <summary>
        /// Both accessors use the formula form. The setter's text assignment fires TextChanged and
        /// so may reload the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SQLitePath {
            get {
                return _beDataSource_Select_SQLite.Text;
            }
            set {
                UpdateDataSource_Select_SQLite_TextEditWithFormula(value);
            }
        }

        private void UpdateDataSource_Select_SQLite_TextEditWithFormula(string file) {
            _beDataSource_Select_SQLite.Text = PathVariablesUtilities.GetProjectDirectoryWithFormula(file);
            UpdateDataSource_Select_SQLite_TextEditTooltip();
        }

        /// <summary>
        /// Same layout as the UDL tooltip, but the example line names a project database file.
        /// </summary>
        private void UpdateDataSource_Select_SQLite_TextEditTooltip() {
            ToolTipTitleItem fileTitle = new ToolTipTitleItem { Text = PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Variables };
            ToolTipItem fileItem = new ToolTipItem {
                LeftIndent = 6,
                Text = $@"{PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Path}{Environment.NewLine}{PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Name}{Environment.NewLine}"
            };
            ToolTipSeparatorItem separator = new ToolTipSeparatorItem();

            // When the text contains "[", the last line shows the resolved absolute path instead
            // of the fixed example.
            ToolTipTitleItem exampleTitle = new ToolTipTitleItem { LeftIndent = 6, Text = _beDataSource_Select_SQLite.Text.Contains("[") ? PathVariablesUtilities.GetProjectDirectoryFromFormula(_beDataSource_Select_SQLite.Text) : $"{PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Example}: [PP]\\ProcessPower.dcf" };
            SuperToolTip superTip = new SuperToolTip();
            superTip.Items.Add(fileTitle);
            superTip.Items.Add(fileItem);
            superTip.Items.Add(separator);
            superTip.Items.Add(exampleTitle);
            _beDataSource_Select_SQLite.SuperTip = superTip;
        }

        /// <summary>
        /// The "PnId" marker goes through the same LoadControl path as a file. The factory receives
        /// it after formula resolution, not as a real file path.
        /// </summary>
        private void OnDataSource_Select_PId_Properties_CheckedChanged(object sender, EventArgs e) {
            if (_ceDataSource_Select_PId.Checked) {
                LoadControl("PnId");
            }
        }

        private bool PIdUse {
            get {
                return _ceDataSource_Select_PId.Checked;
            }
            set {
                _ceDataSource_Select_PId.Checked = value;
            }
        }

        /// <summary>
        /// Works like the PnId radio, but passes the "Piping" marker.
        /// </summary>
        private void OnDataSource_Select_Plant3D_Properties_CheckedChanged(object sender, EventArgs e) {
            if (_ceDataSource_Select_Plant3D.Checked) {
                LoadControl("Piping");
            }
        }

        private bool Plant3DUse {
            get {
                return _ceDataSource_Select_Plant3D.Checked;
            }
            set {
                _ceDataSource_Select_Plant3D.Checked = value;
            }
        }

        /// <summary>
        /// Hidden from the designer and the property grid. DataFormatterControl sets it;
        /// LoadControl clears the backing field directly.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        internal ISettingsControl SettingsControl {
            get {
                return _settingsControl;
            }
            set {
                _settingsControl = value;
            }
        }

        /// <summary>
        /// Raised by the factory when the loaded control's columns change. It rebuilds the column
        /// list, appearance and example from the settings.
        /// </summary>
        private void OnColumnChanges(object sender, EventArgs e) {
            try {
                UpdateColumnOrder();
            } catch (Exception ex) {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the column state from the current control. The column list and appearance are
        /// filled only when the control reports IsValid; otherwise the display group is disabled.
        /// It ends by refreshing the appearance editors and the move buttons.
        /// </summary>
        private void UpdateColumnOrder() {
            try {
                // The flag holds back the UpdateExample calls made by FillColumnOrder and
                // ValidateDisplaySelection. The example is then rebuilt once, by UpdateAppearance,
                // after the flag is cleared.
                _updateAppearanceInProgress = true;
                _columnsOrder = null;
                _columnsDisplay = null;

                bool haveColumnOrder = _settingsControl != null && _settingsControl.IsValid();

                // The binding is dropped before refilling, so an invalid or missing control leaves
                // the list empty instead of showing the previous source's columns.
                _clDisplay.DataSource = null;

                if (haveColumnOrder) {
                    ASLSettings settings = null;
                    if (_settingsControl != null) {
                        settings = _settingsControl.GetSettings();
                        if (settings != null) {
                            _columnsOrder = settings.GetColumnsOrder();
                            _columnsDisplay = settings.GetColumnsForDisplay();
                        }
                    }

                    // FillColumnOrder returns false when the order list is empty, so the display
                    // group stays disabled even for a valid control.
                    haveColumnOrder = FillColumnOrder();
                    ValidateDisplaySelection();
                }

                _gcDisplay.Enabled = haveColumnOrder;

                // The flag must be false before UpdateAppearance. UpdateAppearance sets and clears
                // it again, and finishes with the one UpdateExample that is allowed to run.
                _updateAppearanceInProgress = false;

                UpdateAppearance();
                EnableMoveButtons();
            } catch (Exception e) {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Binds the checked list to a two-column table with one row for each entry of
        /// _columnsOrder. Each row's check value tells whether that name is in _columnsDisplay. For
        /// example, order [A,B,C] with display [B] gives rows (A,false), (B,true), (C,false).
        /// </summary>
        private bool FillColumnOrder() {
            bool result = false;
            try {
                if (_columnsOrder != null && _columnsOrder.Count > 0 && _columnsDisplay != null) {
                    DataTable dataTable = new DataTable { TableName = "Table1" };
                    dataTable.Columns.Add("ColumnName");
                    dataTable.Columns.Add("CheckColumn", typeof(bool));
                    foreach (string column in _columnsOrder) {
                        dataTable.Rows.Add(new object[] { column, _columnsDisplay.Contains(column) });
                    }
                    // The display and check members are set before DataSource, so the new binding
                    // uses these column names.
                    _clDisplay.DisplayMember = "ColumnName";
                    _clDisplay.CheckMember = "CheckColumn";
                    _clDisplay.DataSource = dataTable;
                    result = true;
                }

                UpdateExample();

                return result;
            } catch (Exception e) {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// The column name is read from the bound table row at the event index, so row order and
        /// list order must match. Checking adds the name to the display list and unchecking removes
        /// it.
        /// </summary>
        private void OnDisplay_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e) {
            string column = (_clDisplay.DataSource as DataTable).Rows[e.Index][_clDisplay.DisplayMember].ToString();
            if (e.State == CheckState.Checked) {
                _columnsDisplay.Add(column);
            }
            else {
                _columnsDisplay.Remove(column);
            }
            ValidateDisplaySelection();
        }

        /// <summary>
        /// The info icon is shown when no column is checked. ValidateOkButton reads that icon's
        /// visibility, so it must run after the icon is updated.
        /// </summary>
        private void ValidateDisplaySelection() {
            _clDisplay_Info.Visible = false;
            if (_columnsDisplay.Count == 0) {
                _clDisplay_Info.Visible = true;
            }
            UpdateExample();
            ValidateOkButton();
        }

        /// <summary>
        /// Top and Up need a selection past index 0, and Down and Bottom need one before the last
        /// index. For example, with 4 columns and index 0 selected, only Down and Bottom are
        /// enabled. With no column order, last is -1, so Down and Bottom are disabled.
        /// </summary>
        private void EnableMoveButtons() {
            int selected = _clDisplay.SelectedIndex;
            int first = 0;
            int last = -1;
            if (_columnsOrder != null) {
                last = _columnsOrder.Count - 1;
            }

            _btDisplay_Top.Enabled = selected > first;
            _btDisplay_Up.Enabled = selected > first;
            _btDisplay_Down.Enabled = selected < last;
            _btDisplay_Bottom.Enabled = selected < last;
        }

        private void OnDisplay_SelectedIndexChanged(object sender, EventArgs e) {
            EnableMoveButtons();
        }

        private enum ColumnMove {
            Top, Up, Down, Bottom
        }

        /// <summary>
        /// Moves the selected column to the target index. The order is then written into the
        /// settings, the list is rebuilt, and the moved row is selected again. For example,
        /// [A,B,C,D] with C selected and Up gives target 1: C is removed and inserted at 1, giving
        /// [A,C,B,D].
        /// </summary>
        private void MoveInColumnList(ColumnMove mode) {
            int indexFrom = _clDisplay.SelectedIndex;
            int indexTo = indexFrom;

            switch (mode) {
                case ColumnMove.Top:
                    indexTo = 0;
                    break;
                case ColumnMove.Up:
                    indexTo--;
                    break;
                case ColumnMove.Down:
                    indexTo++;
                    break;
                case ColumnMove.Bottom:
                    indexTo = _columnsOrder.Count - 1;
                    break;
            }

            // Top on index 0 or Bottom on the last index gives the same target as the start, so
            // nothing changes.
            if (indexTo != indexFrom) {
                string column = _columnsOrder[indexFrom];
                _columnsOrder.Remove(column);
                _columnsOrder.Insert(indexTo, column);

                ASLSettings settings = null;
                if (_settingsControl != null) {
                    settings = _settingsControl.GetSettings();
                    if (settings != null) {
                        // The settings get the new order, so it is kept with the definition stored
                        // on OK.
                        settings.SetColumnsOrder(_columnsOrder);
                    }
                }

                // Rebuilding rebinds the table, which resets the selection. Setting SelectedIndex
                // afterwards fires SelectedIndexChanged, which updates the move buttons.
                FillColumnOrder();
                _clDisplay.SelectedIndex = indexTo;
            }
        }

        private void OnDisplay_Top_Click(object sender, EventArgs e) {
            MoveInColumnList(ColumnMove.Top);
        }

        private void OnDisplay_Up_Click(object sender, EventArgs e) {
            MoveInColumnList(ColumnMove.Up);
        }

        private void OnDisplay_Down_Click(object sender, EventArgs e) {
            MoveInColumnList(ColumnMove.Down);
        }

        private void OnDisplay_Bottom_Click(object sender, EventArgs e) {
            MoveInColumnList(ColumnMove.Bottom);
        }

        /// <summary>
        /// Copies the current settings' UI options into the appearance editors while the flag is
        /// set. Each editor's change handler writes only when its value differs from the setting,
        /// so loading the stored values writes nothing back.
        /// </summary>
        private void UpdateAppearance() {
            _updateAppearanceInProgress = true;
            ASLSettings settings = null;
            if (_settingsControl != null) {
                settings = _settingsControl.GetSettings();
                if (settings != null) {
                    _gcAppearance.Enabled = true;

                    UiSettings uiSettings = settings.UiSettings;

                    _ceAppearance_Header.Checked = uiSettings.ShowHeader;

                    _seAppearance_Height.Value = uiSettings.DropDownRows;

                    // The combos are refilled from the display strings in the settings'
                    // dictionaries. The designer sets Sorted, so entries appear alphabetically
                    // rather than in dictionary order.
                    _cbAppearance_SearchMode.Properties.Items.Clear();
                    foreach (KeyValuePair<SearchMode, string> kvp in uiSettings.PopupSearchModeDictMS) {
                        _cbAppearance_SearchMode.Properties.Items.Add(kvp.Value);
                    }
                    // A stored mode missing from the dictionary is reset to AutoComplete, so the
                    // dictionary lookup below finds its key. This reset changes the settings
                    // themselves.
                    if (!uiSettings.PopupSearchModeDictMS.ContainsKey(uiSettings.SearchMode)) {
                        uiSettings.SearchMode = SearchMode.AutoComplete;
                    }
                    _cbAppearance_SearchMode.SelectedItem = uiSettings.PopupSearchModeDictMS[uiSettings.SearchMode];

                    _cbAppearance_FilterMode.Properties.Items.Clear();
                    foreach (KeyValuePair<PopupFilterMode, string> kvp in uiSettings.PopupFilterModeDictMS) {
                        _cbAppearance_FilterMode.Properties.Items.Add(kvp.Value);
                    }
                    // As with search mode, an unknown filter mode falls back to Contains before
                    // the lookup.
                    if (!uiSettings.PopupFilterModeDictMS.ContainsKey(uiSettings.PopupFilterMode)) {
                        uiSettings.PopupFilterMode = PopupFilterMode.Contains;
                    }
                    _cbAppearance_FilterMode.SelectedItem = uiSettings.PopupFilterModeDictMS[uiSettings.PopupFilterMode];

                    _ceAppearance_AllowTextEdit.Checked = uiSettings.AllowTextEdit;
                    _ceAppearance_AllowNullValue.Checked = uiSettings.AllowNullValue;
                }
            }
            else {
                // With no control, the group is disabled and the editors keep their previous
                // values.
                _gcAppearance.Enabled = false;
            }

            _updateAppearanceInProgress = false;

            // This is the one example rebuild for a refresh; it runs after the flag is cleared.
            UpdateExample();
        }

        /// <summary>
        /// Each appearance handler follows one pattern: fetch the control's settings, and write the
        /// editor value only when it differs, rebuilding the example only then.
        /// </summary>
        private void OnAppearance_Header_CheckedChanged(object sender, EventArgs e) {
            ASLSettings settings = null;
            if (_settingsControl != null) {
                settings = _settingsControl.GetSettings();
                if (settings != null) {
                    UiSettings uiSettings = settings.UiSettings;
                    if (uiSettings.ShowHeader != _ceAppearance_Header.Checked) {
                        uiSettings.ShowHeader = _ceAppearance_Header.Checked;
                        UpdateExample();
                    }
                }
            }
        }

        private void OnAppearance_Height_EditValueChanged(object sender, EventArgs e) {
            ASLSettings settings = null;
            if (_settingsControl != null) {
                settings = _settingsControl.GetSettings();
                if (settings != null) {
                    UiSettings uiSettings = settings.UiSettings;
                    // The spin editor's range is 1 to 20 with integers only, so the decimal Value
                    // fits the int cast unchanged.
                    if (uiSettings.DropDownRows != (int)_seAppearance_Height.Value) {
                        uiSettings.DropDownRows = (int)_seAppearance_Height.Value;
                        UpdateExample();
                    }
                }
            }
        }

        /// <summary>
        /// The DictSM dictionary maps a display string back to its enum. A string it does not
        /// contain, or the mode already set, causes no change.
        /// </summary>
        private void OnAppearance_SearchMode_Properties_SelectedValueChanged(object sender, EventArgs e) {
            ASLSettings settings = null;
            if (_settingsControl != null) {
                settings = _settingsControl.GetSettings();
                if (settings != null) {
                    UiSettings uiSettings = settings.UiSettings;
                    object item = _cbAppearance_SearchMode.SelectedItem;
                    if (item != null) {
                        string value = item.ToString();
                        if (uiSettings.PopupSearchModeDictSM.ContainsKey(value) && uiSettings.SearchMode != uiSettings.PopupSearchModeDictSM[value]) {
                            uiSettings.SearchMode = uiSettings.PopupSearchModeDictSM[value];
                            UpdateExample();
                        }
                    }
                }
            }
        }

        private void OnAppearance_FilterMode_Properties_SelectedValueChanged(object sender, EventArgs e) {
            ASLSettings settings = null;
            if (_settingsControl != null) {
                settings = _settingsControl.GetSettings();
                if (settings != null) {
                    UiSettings uiSettings = settings.UiSettings;
                    object item = _cbAppearance_FilterMode.SelectedItem;
                    if (item != null) {
                        string value = item.ToString();
                        // Filter mode is resolved back from the selected string the same way
                        // search mode is.
                        if (uiSettings.PopupFilterModeDictSM.ContainsKey(value) && uiSettings.PopupFilterMode != uiSettings.PopupFilterModeDictSM[value]) {
                            uiSettings.PopupFilterMode = uiSettings.PopupFilterModeDictSM[value];
                            UpdateExample();
                        }
                    }
                }
            }
        }

        private void OnAppearance_AllowTextEdit_CheckedChanged(object sender, EventArgs e) {
            ASLSettings settings = null;
            if (_settingsControl != null) {
                settings = _settingsControl.GetSettings();
                if (settings != null) {
                    UiSettings uiSettings = settings.UiSettings;
                    if (uiSettings.AllowTextEdit != _ceAppearance_AllowTextEdit.Checked) {
                        uiSettings.AllowTextEdit = _ceAppearance_AllowTextEdit.Checked;
                        UpdateExample();
                    }
                }
            }
        }

        private void OnAppearance_AllowNullValue_CheckedChanged(object sender, EventArgs e) {
            ASLSettings settings = null;
            if (_settingsControl != null) {
                settings = _settingsControl.GetSettings();
                if (settings != null) {
                    UiSettings uiSettings = settings.UiSettings;
                    if (uiSettings.AllowNullValue != _ceAppearance_AllowNullValue.Checked) {
                        uiSettings.AllowNullValue = _ceAppearance_AllowNullValue.Checked;
                        UpdateExample();
                    }
                }
            }
        }

        /// <summary>
        /// Rebinds the example editor to the list name and the current settings, so it previews
        /// them live. It returns at once during a refresh, while the flag is set.
        /// </summary>
        private void UpdateExample() {
            if (_updateAppearanceInProgress) {
                return;
            }
            // This runs on every refresh. Removing the handler before adding it keeps one
            // ValueChanged handler on the example editor.
            _leExample.ValueChanged -= OnExample_ValueChanged;
            _leExample.ValueChanged += OnExample_ValueChanged;
            // Assigning null first makes the second assignment a real change, even when SLName is
            // the same as before.
            _leExample.FieldName = null;
            _leExample.FieldName = SLName;
            if (_settingsControl != null) {
                _leExample.Settings = _settingsControl.GetSettings();
            }
        }

        /// <summary>
        /// Shows the value picked in the example editor in the result label.
        /// </summary>
        private void OnExample_ValueChanged(object sender, ValueChangedArgs e) {
            _lpExample_ResultValue.Text = e.Value;
        }

        /// <summary>
        /// Raised by the factory when the loaded control's content changes. Only the OK button
        /// state is recomputed.
        /// </summary>
        private void OnHasChanges(object sender, EventArgs e) {
            try {
                ValidateOkButton();
            } catch (Exception ex) {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// OK is enabled only when a control is loaded, that control is valid, and the no-columns
        /// info icon is hidden.
        /// </summary>
        private void ValidateOkButton() {
            bool isValid = false;
            if (_settingsControl != null) {
                isValid = _settingsControl.IsValid();
            }
            isValid = isValid && !_clDisplay_Info.Visible;
            _btOk.Enabled = isValid;
        }

        private void OnBtnCancel_Click(object sender, EventArgs e) {
            Close();
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Stores the settings into the collection under SLName only when they report changes. It
        /// returns Yes when the base definition changed, OK for other changes, and Cancel when
        /// nothing changed, even though OK was pressed.
        /// </summary>
        private void OnBtnOk_Click(object sender, EventArgs e) {
            DialogResult result = DialogResult.Cancel;
            if (_settingsControl != null) {
                ASLSettings settings = _settingsControl.GetSettings();
                if (settings != null) {
                    if (settings.HasChanges()) {
                        Settings[SLName] = settings;
                        result = settings.HasBaseDefinitionChanges() ? DialogResult.Yes : DialogResult.OK;
                    }
                }
            }
            Close();
            // The result is assigned after Close, so the caller reads this value rather than the
            // one Close left.
            DialogResult = result;
        }

        #endregion // #Region Constructor...

        #region Skin Management #Region ...

        /// <summary>
        /// Sets current theme
        /// </summary>
        private void SetCurrentSkin() {
            // Check if the style manager is active.
            if (LookAndFeel == null) {
                return;
            }

            // The same skin style is chosen whether or not the code runs inside the host
            // executable.
            string skinStyle = SkinStyle.DevExpress;

            if (AllModuleSettings.IsInsideExe) {
                skinStyle = SkinStyle.DevExpress;
            } else {
                skinStyle = SkinStyle.DevExpress;
            }

            UserLookAndFeel.Default.SetSkinStyle(skinStyle);
            // The bar controller inherits the form's look and feel, so the status bar follows skin
            // changes.
            _barAndDockingController.LookAndFeel.ParentLookAndFeel = LookAndFeel;

            // The info panel's colors come from the skin's mapping of system window colors,
            // matching the Window back color the designer gives _pcInfo.
            Skin currentSkin = CommonSkins.GetSkin(UserLookAndFeel.Default);
            _lpInfo.BackColor = currentSkin.TranslateColor(SystemColors.Window);
            _lpInfo.ForeColor = currentSkin.TranslateColor(SystemColors.WindowText);

            Refresh();
        }

        private void OnCurrentSkinChanged(object sender, PlantToolResources.SkinEventArgs e) {
            SetCurrentSkin();
        }

        /// <summary>
        /// Re-applies the skin each time the dialog is activated, picking up changes made while it
        /// was in the background.
        /// </summary>
        private void OnLookupSettingsDialog_Activated(object sender, EventArgs e) {
            SetCurrentSkin();
        }

        #endregion // #Region ...

        #region Interface IXtraSerializable

        /// <summary>
        /// Restored positions that are not on any screen are ignored. The form then keeps its
        /// current location instead of opening where it cannot be seen.
        /// </summary>
        [DevExpress.Utils.Serializing.XtraSerializableProperty, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Point Location {
            get { return base.Location; }
            set {
                if (FormPositionUtils.IsOnScreen(value)) {
                    base.Location = value;
                }
            }
        }

        /// <summary>
        /// Shadows Size only so the workspace serializer can save and restore it.
        /// </summary>
        [DevExpress.Utils.Serializing.XtraSerializableProperty, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Size Size {
            get { return base.Size; }
            set { base.Size = value; }
        }

        #pragma warning disable IDE0060 // Nicht verwendete Parameter entfernen
        public void OnEndDeserializing(String restoredVersion) {
            // Intentionally left blank.
        }

        public void OnEndSerializing() {
            // Intentionally left blank.
        }

        public void OnStartDeserializing(LayoutAllowEventArgs e) {
            // Intentionally left blank.
        }

        public void OnStartSerializing() {
            // Intentionally left blank.
        }
        #pragma warning restore IDE0060 // Nicht verwendete Parameter entfernen

        #endregion Interface IXtraSerializable

        #region Persistence

        private String WorkspaceModulKey => "PT";

        /// <summary>
        /// For a form named "LookupSettingsDialog", this is "PT.LookupSettingsDialog.xml" in the
        /// general workspace folder.
        /// </summary>
        private String WorkspaceFilePath => Path.Combine(ProjectConstants.GeneralWorkspaceManagerPath, WorkspaceModulKey + "." + Name + ".xml");

        /// <summary>
        /// The registry migration runs only while no workspace file exists. After that, the saved
        /// "Compact" workspace is loaded and applied if it could be read.
        /// </summary>
        private void OnLookupSettingsDialog_Load(object sender, EventArgs e) {
            if (!File.Exists(WorkspaceFilePath)) {
                RestoreAndDeleteSettings();
            }

            // The third argument to LoadWorkspace is true, matching the call that saves the file.
            // The workspace is applied only when loading succeeded.
            if (_workspaceManager.LoadWorkspace("Compact", WorkspaceFilePath, true)) {
                _workspaceManager.ApplyWorkspace("Compact");
            }
        }

        /// <summary>
        /// Captures the current size and location, creates the folder if it is missing, and writes
        /// the workspace. The next Load then finds the file and skips the registry.
        /// </summary>
        private void OnLookupSettingsDialog_FormClosed(object sender, FormClosedEventArgs e) {
            _workspaceManager.CaptureWorkspace("Compact", false);
            Directory.CreateDirectory(ProjectConstants.GeneralWorkspaceManagerPath);
            _workspaceManager.SaveWorkspace("Compact", WorkspaceFilePath, true);
        }

        /// <summary>
        /// Copies any width and height stored in the registry onto the form, then deletes the whole
        /// base key tree. A missing value leaves that dimension unchanged.
        /// </summary>
        private void RestoreAndDeleteSettings() {
            /**
             * Restore and delete values from old registry location.
             */

            RegistryUtils regUtil = new RegistryUtils {
                BaseRegistryKey = Registry.CurrentUser,
                SubKey = c_Reg_SubKey
            };

            regUtil.SubKey = c_Reg_UiSubKey;
            object readWidth = regUtil.Read(c_Reg_Width);
            if (readWidth != null) {
                // The unboxing cast needs the registry value to be stored as a 32-bit integer.
                Width = (int)readWidth;
            }

            object readHeight = regUtil.Read(c_Reg_Height);
            if (readHeight != null) {
                Height = (int)readHeight;
            }

            // The subkey is switched back to the base key before deleting, so the tree removal
            // also takes the Ui subkey.
            regUtil.SubKey = c_Reg_SubKey;
            regUtil.DeleteSubKeyTree();
        }
        #endregion

        #region Help

        /// <summary>
        /// The title-bar help button and F1 both open the same help source.
        /// </summary>
        private void OnLookupSettingsDialog_HelpButtonClicked(object sender, CancelEventArgs e) {
            ShowHelp();
        }

        private void OnLookupSettingsDialog_HelpRequested(object sender, HelpEventArgs hlpevent) {
            ShowHelp();
        }

        internal void ShowHelp() {
            ShowHelp(PlantToolsResources.PTLookupSettings_HelpSource);
        }

        /// <summary>
        /// Tries the built-in help viewer first. If that throws, the url is passed to
        /// Process.Start. If that also throws, the error is swallowed and no help appears.
        /// </summary>
        internal void ShowHelp(string url) {
            try {
                HelpViewer.ShowHelp(url);
            } catch (Exception) {
                try {
                    Process.Start(url);
                } catch (Exception) {
                    // Ignore
                }
            }
        }
        #endregion
    }
}
