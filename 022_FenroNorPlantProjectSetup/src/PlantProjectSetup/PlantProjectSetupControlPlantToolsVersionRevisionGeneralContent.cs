/*
 * Hosts the DevExpress editor for the version and revision settings of a plant project, including
 * the combo box that picks the active named configuration. The constructor builds the controls,
 * creates the selector buttons, localizes all texts, wires the editors and then calls UpdateData,
 * which binds the current tree node as the data node and fills the selector. Change and error
 * flags live on that data node; their setters report through RaiseNotifyHasChangesEvent to the
 * owning setup control, which stays silent while _isInitInProgress is set. Selector buttons are
 * enabled by comparing the typed text with the Configurations dictionary, which is cached from
 * SettingsManager on first access. Language changes always re-run Localize; skin changes do so
 * only when the module key is an exe.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using log4net;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlPlantToolsVersionRevisionGeneralContent : XtraFormWithHelpButton
    {
        /// <summary>
        /// Owning setup control: it supplies the current tree node and IsBaseOnly, and it receives
        /// every change notification from this form.
        /// </summary>
        readonly PlantProjectSetup _plantProjectSetupControl;
        SplitGroupPanel _viewPanel;
        /// <summary>
        /// Holds both the working copy and the saved settings. UpdateData assigns it with an "as"
        /// cast, so it is null when the current tree node is of another type. HasChanges and
        /// HasErrors dereference it, so they can only be used after a successful UpdateData.
        /// </summary>
        DataNodeVersionRevisionSetupGeneral _dataNode;
        /// <summary>
        /// Set only while UpdateData refills the controls. While it is set,
        /// RaiseNotifyHasChangesEvent does not call the owner, so loading data does not look like a
        /// user edit.
        /// </summary>
        bool _isInitInProgress;

        /// <summary>
        /// Used both as the action key in the glyph button's constructor and as its Tag, so the
        /// rename and copy buttons each carry their own key.
        /// </summary>
        public const string ButtonActionKeyRename = "Rename";
        public const string ButtonActionKeyCopy = "Copy";

        /// <summary>
        /// Kept as fields so UpdateConfigurationSelectorButtonState can swap the enabled and
        /// disabled image on the same options object the button already uses.
        /// </summary>
        EditorButtonImageOptions _renameImageOptions;
        /// <summary>
        /// The five selector buttons are created once in InitConfigurationSelector; each later use
        /// checks for null first.
        /// </summary>
        EditorButton _configurationSelectorRename;
        EditorButton _configurationSelectorAdd;
        EditorButtonImageOptions _copyImageOptions;
        EditorButton _configurationSelectorCopy;
        EditorButton _configurationSelectorRemove;
        EditorButton _configurationSelectorImport;

        #region designer controls

        IContainer components;
        ComboBoxEdit _cbeConfigurationSelector;
        GroupControl _grpRevisionsChangeColors;
        LabelControl _lbcConfigurationSelector;
        LabelControl _revisions_Spacer;
        LabelControl _revisionsAddedObjectsLabel;
        LabelControl _revisionsChangedDataLabel;
        LabelControl _revisionsDecreaseLabel;
        LabelControl _revisionsDeletedObjectsLabel;
        LabelControl _revisionsIncreaseLabel;
        LabelControl _versions_Spacer;
        LabelControl labelControl1;
        LabelControl labelControl2;
        LabelControl labelControl3;
        TableLayoutPanel _tlpConfigurationSelector;
        TableLayoutPanel _tlpRevisionsChangeColors;
        TableLayoutPanel _tlpVersionRevisionsColor;
        TableLayoutPanel _tplMain;
        TableLayoutPanel tableLayoutPanel1;
        CheckEdit _revisions_Automatic;
        CheckEdit _revisions_Automatic_Alpha;
        CheckEdit _revisions_Automatic_Num;
        CheckEdit _revisions_Automatic_Prop_NumberingMode_AllowOverride;
        CheckEdit _revisions_IsMaster;
        CheckEdit _revisions_Manual;
        GroupControl _revisions_Group;
        LabelControl _revisions_Automatic_Prop_Length_Label;
        LabelControl _revisions_Automatic_Prop_NumberingMode_Label;
        LookUpEdit _revisions_Automatic_Prop_NumberingMode_LookUpEdit;
        SpinEdit _revisions_Automatic_Prop_Length_Edit;
        TableLayoutPanel _revisions_Automatic_Panel;
        TableLayoutPanel _revisions_Automatic_Prop_Panel;
        TableLayoutPanel _revisions_Panel;
        CheckEdit _versions_Automatic;
        CheckEdit _versions_Automatic_Alpha;
        CheckEdit _versions_Automatic_Num;
        CheckEdit _versions_Automatic_Prop_NumberingMode_AllowOverride;
        CheckEdit _versions_Manual;
        GroupControl _versions_Group;
        LabelControl _revisions_IsMaster_DefaultVersion_Label;
        LabelControl _versions_Automatic_Prop_Length_Label;
        LabelControl _versions_Automatic_Prop_NumberingMode_Label;
        LookUpEdit _versions_Automatic_Prop_NumberingMode_LookUpEdit;
        SpinEdit _versions_Automatic_Prop_Length_Edit;
        TextEdit _revisions_IsMaster_DefaultVersion;
        TableLayoutPanel _revisions_IsMaster_DefaultVersion_Panel;
        TableLayoutPanel _versions_Automatic_Panel;
        TableLayoutPanel _versions_Automatic_Prop_Panel;
        TableLayoutPanel _versions_Panel;
        ColorPickEdit _revisionsAddedObjectsColorEdit;
        ColorPickEdit _revisionsDeletedObjectsColorEdit;
        ColorPickEdit _revisionsChangedDataColorEdit;
        ColorPickEdit _revisionsIncreaseColorEdit;
        ColorPickEdit _revisionsDecreaseColorEdit;

        #endregion

        public PlantProjectSetupControlPlantToolsVersionRevisionGeneralContent(PlantProjectSetup plantProjectSetupControl, SplitGroupPanel viewPanel)
        {
            try
            {
                // The module key is read before any initialization because it decides at the end
                // whether the skin handler is attached.
                var moduleKey = plantProjectSetupControl.CurrentTreeDataNode.CurrentModuleKey;

                _plantProjectSetupControl = plantProjectSetupControl;
                _viewPanel = viewPanel;
                InitializeComponent();

                labelControl1.Visible = false;
                labelControl2.Visible = false;
                labelControl3.Visible = false;

                // Localize finishes by calling LocalizeConfigurationSelector, which sets tooltips
                // only on buttons that already exist, so the buttons must be created first.
                InitConfigurationSelector(); // init before localization !
                Localize();
                InitRevisionDefinitionEvents();
                InitVersionDefinitionEvents();
                InitColorDefinitionEvents();
                // Runs last because it assigns _dataNode; the change and error properties depend
                // on that node.
                UpdateData();

                // register for language and skin changes
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

                // The skin handler is always removed, but it is added back only when the module
                // runs as an exe.
                PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
                if (ModuleKeyExtension.IsExe(moduleKey))
                {
                    PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;
                }
            }
            catch (Exception ex)
            {
                // Each method logs the exception and rethrows it with "throw;", which keeps the
                // original stack trace for the caller.
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Resolves the logger through LogHelper on every access instead of caching it in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        #region Set Localized Texts

        void Localize()
        {
            try
            {
                // Clears the form caption; this content is shown inside the setup control's view
                // panel.
                Text = String.Empty;

                _lbcConfigurationSelector.Text = PlantToolsResources.VersionRevision_Setup_ConfigurationSelector_Label;
                _versions_Group.Text = PlantToolsResources.SettingsEditor_Versions_Group_Text;
                _revisions_Group.Text = PlantToolsResources.SettingsEditor_Revisions_Group_Text;
                _versions_Automatic.Text = PlantToolsResources.SettingsEditor_VersionRevision_Automatic_Text;
                _revisions_Automatic.Text = PlantToolsResources.SettingsEditor_VersionRevision_Automatic_Text;
                _versions_Manual.Text = PlantToolsResources.SettingsEditor_VersionRevision_Manual_Text;
                _revisions_Manual.Text = PlantToolsResources.SettingsEditor_VersionRevision_Manual_Text;
                _versions_Automatic_Num.Text = PlantToolsResources.SettingsEditor_VersionRevision_Automatic_Num_Text;
                _revisions_Automatic_Num.Text = PlantToolsResources.SettingsEditor_VersionRevision_Automatic_Num_Text;
                _versions_Automatic_Alpha.Text = PlantToolsResources.SettingsEditor_VersionRevision_Automatic_Alpha_Text;
                _revisions_Automatic_Alpha.Text = PlantToolsResources.SettingsEditor_VersionRevision_Automatic_Alpha_Text;
                _versions_Automatic_Prop_Length_Label.Text = PlantToolsResources.SettingsEditor_VersionRevision_Automatic_Prop_Length_Label_Text;
                _revisions_Automatic_Prop_Length_Label.Text = PlantToolsResources.SettingsEditor_VersionRevision_Automatic_Prop_Length_Label_Text;
                _versions_Automatic_Prop_NumberingMode_Label.Text = PlantToolsResources.SettingsEditor_Versions_Automatic_Prop_NumberingMode_Label_Text;
                _revisions_Automatic_Prop_NumberingMode_Label.Text = PlantToolsResources.SettingsEditor_Revision_Automatic_Prop_NumberingMode_Label_Text;
                _revisions_IsMaster.Properties.Caption = PlantToolsResources.SettingsEditor_Revisions_IsMaster_Prop_Caption;
                _revisions_IsMaster.ToolTip = PlantToolsResources.SettingsEditor_Revisions_IsMaster_ToolTip;
                _revisions_Automatic_Prop_NumberingMode_AllowOverride.Properties.Caption = PlantToolsResources.SettingsEditor_VersionRevision_Automatic_Prop_AllowOverride_Caption;
                _revisions_Automatic_Prop_NumberingMode_AllowOverride.ToolTip = PlantToolsResources.SettingsEditor_Revision_Automatic_Prop_AllowOverride_Tooltip;
                _versions_Automatic_Prop_NumberingMode_AllowOverride.Properties.Caption = PlantToolsResources.SettingsEditor_VersionRevision_Automatic_Prop_AllowOverride_Caption;
                _versions_Automatic_Prop_NumberingMode_AllowOverride.ToolTip = PlantToolsResources.SettingsEditor_Version_Automatic_Prop_AllowOverride_Tooltip;
                _revisions_IsMaster_DefaultVersion_Label.Text = PlantToolsResources.SettingsEditor_Version_Automatic_Prop_Label_Text;
                // "N00" is a numeric mask with zero decimal places, so the length spin edits
                // accept only whole numbers.
                _revisions_Automatic_Prop_Length_Edit.Properties.Mask.EditMask = "N00";
                _versions_Automatic_Prop_Length_Edit.Properties.Mask.EditMask = "N00";
                _revisions_IsMaster_DefaultVersion.Properties.NullValuePrompt = PlantToolsResources.SettingsEditor_Revisions_IsMaster_DefaultVersion_NullValuePrompt;

                // Spacer labels get no caption; they only take up their layout cell.
                _versions_Spacer.Text = null;
                _revisions_Spacer.Text = null;

                _grpRevisionsChangeColors.Text = PlantToolsResources.ChangeColors;
                _revisionsAddedObjectsLabel.Text = PlantToolsResources.AddedObjects;
                _revisionsDeletedObjectsLabel.Text = PlantToolsResources.DeletedObjects;
                _revisionsChangedDataLabel.Text = PlantToolsResources.ChangedData;
                _revisionsIncreaseLabel.Text = PlantToolsResources.Increase;
                _revisionsDecreaseLabel.Text = PlantToolsResources.Decrease;

                // The remove tooltip depends on the current selection state, so it is rebuilt on
                // every localization pass as well.
                LocalizeConfigurationSelector();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Re-applies all texts when the global language changes, using the same log-and-rethrow
        /// handling as the other methods.
        /// </summary>
        void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            try
            {
                Localize();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Re-runs Localize on a skin change. Unlike the language handler, it does not log
        /// exceptions.
        /// </summary>
        void OnCurrentSkinChanged(object sender, EventArgs e)
        {
            Localize();
        }

        #endregion

        #region private properties

        /// <summary>
        /// Evaluated on each access, so it follows whichever tree node is current at that moment.
        /// </summary>
        bool IsInsideExe => _plantProjectSetupControl.CurrentTreeDataNode.CurrentModuleKey.IsExe();
        bool IsBaseOnly => _plantProjectSetupControl.IsBaseOnly;

        #endregion

        #region Check-Methods

        /// <summary>
        /// Validation here finds no errors in every case, so the method always returns false. It
        /// writes HasErrors only when the flag differs, because each write raises a notification.
        /// </summary>
        bool CheckHasErrors()
        {
            var hasErrors = false;

            try
            {
                if (HasErrors != hasErrors)
                {
                    HasErrors = hasErrors;
                }

                return hasErrors;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        bool CheckIsChanged()
        {
            var isChanged = false;

            try
            {
                // Uses the != operator, so the result depends on how VersionsRevisionsSettings
                // defines equality: reference inequality unless the type overloads the operator.
                isChanged = _dataNode.VersionsRevisionsSettingsWorkData != _dataNode.VersionsRevisionsSettings;
                // Assigns only on a real change, because the setter notifies the owner each time
                // it runs.
                if (HasChanges != isChanged)
                {
                    HasChanges = isChanged;
                }

                return isChanged;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion

        #region Member <===> UserControl

        /// <summary>
        /// Reads and writes the flag on the data node, so it survives after this form is rebuilt
        /// for the same node. Each set notifies the owner, unless initialization is in progress.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChanges
        {
            get { return _dataNode.GetIsChanged(); }
            set
            {
                _dataNode.SetIsChanged(value);
                RaiseNotifyHasChangesEvent();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasErrors
        {
            get { return _dataNode.GetHasError(); }
            set
            {
                _dataNode.SetHasError(value);
                RaiseNotifyHasChangesEvent();
            }
        }

        /// <summary>
        /// Nothing needs saving between sessions here; the method reports success unconditionally.
        /// </summary>
        public bool StoreLastSelections()
        {
            return true;
        }

        public bool UpdateData()
        {
            var result = true;

            try
            {
                _isInitInProgress = true;

                // after init new data element
                _dataNode = _plantProjectSetupControl.CurrentTreeDataNode as DataNodeVersionRevisionSetupGeneral;

                // The selector is filled while the init flag is still set, so any change events it
                // triggers do not reach the owner.
                FillConfigurationSelector();

                _isInitInProgress = false;

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion

        #region helper

        /// <summary>
        /// Read from the SettingsManager singleton on each access, so it always reflects the
        /// current global settings object.
        /// </summary>
        VersionsRevisionsSettings VersionsRevisionsSettings => SettingsManager.Instance.VersionsRevisionsSettings;

        /// <summary>
        /// Sends the current HasChanges and HasErrors values together, letting the owner update
        /// both states in one call.
        /// </summary>
        public void RaiseNotifyHasChangesEvent()
        {
            if (!_isInitInProgress)
            {
                _plantProjectSetupControl.RaiseNotifyHasChangesEvent(this, HasChanges, HasErrors);
            }
        }

        #endregion
        #region Configuration selector

        #region init and update

        /// <summary>
        /// Creates the selector buttons only when they are missing and then adds them to the combo
        /// box in this order: add, remove, rename, copy, import. Each event handler is removed
        /// before it is added, so a handler never runs twice for one event.
        /// </summary>
        void InitConfigurationSelector()
        {
            try
            {
                if (_configurationSelectorAdd == null)
                    _configurationSelectorAdd = new EditorButton(ButtonPredefines.Plus);
                if (_configurationSelectorRemove == null)
                    _configurationSelectorRemove = new EditorButton(ButtonPredefines.Minus);
                if (_configurationSelectorImport == null)
                    _configurationSelectorImport = new EditorButton(ButtonPredefines.Ellipsis);
                if (_configurationSelectorRename == null)
                {
                    _renameImageOptions = new EditorButtonImageOptions { Image = PlantToolsResources.Rename12x12 };
                    // A glyph button showing the rename image, with no caption and no keyboard
                    // shortcut. The action key is passed to the constructor and stored again in
                    // Tag.
                    _configurationSelectorRename = new EditorButton(ButtonPredefines.Glyph, string.Empty, -1, true, true, false, _renameImageOptions, new KeyShortcut(Keys.None), new SerializableAppearanceObject(), new SerializableAppearanceObject(), new SerializableAppearanceObject(), new SerializableAppearanceObject(), null, ButtonActionKeyRename, null, ToolTipAnchor.Default);
                    _configurationSelectorRename.Tag = ButtonActionKeyRename;
                }

                if (_configurationSelectorCopy == null)
                {
                    _copyImageOptions = new EditorButtonImageOptions { Image = PlantToolsResources.Copy12x12 };
                    _configurationSelectorCopy = new EditorButton(ButtonPredefines.Glyph, string.Empty, -1, true, true, false, _copyImageOptions, new KeyShortcut(Keys.None), new SerializableAppearanceObject(), new SerializableAppearanceObject(), new SerializableAppearanceObject(), new SerializableAppearanceObject(), null, ButtonActionKeyCopy, null, ToolTipAnchor.Default);
                    _configurationSelectorCopy.Tag = ButtonActionKeyCopy;
                }
                LocalizeConfigurationSelector();

                _cbeConfigurationSelector.Properties.Buttons.AddRange(new[] { _configurationSelectorAdd, _configurationSelectorRemove, _configurationSelectorRename, _configurationSelectorCopy, _configurationSelectorImport });
                _cbeConfigurationSelector.SelectedIndexChanged -= OnConfigurationSelector_SelectedIndexChanged;
                _cbeConfigurationSelector.SelectedIndexChanged += OnConfigurationSelector_SelectedIndexChanged;
                _cbeConfigurationSelector.ButtonClick -= OnConfigurationSelector_ButtonClick;
                _cbeConfigurationSelector.ButtonClick += OnConfigurationSelector_ButtonClick;
                _cbeConfigurationSelector.KeyUp -= OnConfigurationSelector_KeyUp;
                _cbeConfigurationSelector.KeyUp += OnConfigurationSelector_KeyUp;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Sets every button tooltip. When removal is not possible, the remove tooltip gives the
        /// reason. If the current configuration was freshly renamed, it shows the renamed text;
        /// otherwise, if there is at most one configuration, it shows the one-left text. In any
        /// other case the generic remove text stays.
        /// </summary>
        void LocalizeConfigurationSelector()
        {
            try
            {
                // Only the remove flag and the current configuration object are needed to choose
                // tooltips; the other three flags are discarded.
                VersionsRevisions currentVersionsRevisions = CalculateConfigurationSelectorButtonState(out var isRemovePossible, out _, out _, out _);

                if (_configurationSelectorAdd != null)
                    _configurationSelectorAdd.ToolTip = PlantToolsResources.VersionRevision_Setup_ConfigurationSelector_Add_ToolTip;

                if (_configurationSelectorRemove != null)
                {
                    _configurationSelectorRemove.ToolTip = PlantToolsResources.VersionRevision_Setup_ConfigurationSelector_Remove_ToolTip;
                    if (!isRemovePossible)
                    {
                        if (currentVersionsRevisions != null && currentVersionsRevisions.IsFreshRenamedVersionsRevisions)
                        {
                            _configurationSelectorRemove.ToolTip = PlantToolsResources.VersionRevision_Setup_ConfigurationSelector_Remove_Renamed_ToolTip;
                        }
                        else if (Configurations.Count <= 1)
                        {
                            _configurationSelectorRemove.ToolTip = PlantToolsResources.VersionRevision_Setup_ConfigurationSelector_Remove_One_ToolTip;
                        }
                    }
                }

                if (_configurationSelectorImport != null)
                    _configurationSelectorImport.ToolTip = PlantToolsResources.VersionRevision_Setup_ConfigurationSelector_Import_ToolTip;

                if (_configurationSelectorRename != null)
                    _configurationSelectorRename.ToolTip = PlantToolsResources.VersionRevision_Setup_ConfigurationSelector_Rename_ToolTip;

                if (_configurationSelectorCopy != null)
                    _configurationSelectorCopy.ToolTip = PlantToolsResources.VersionRevision_Setup_ConfigurationSelector_Copy_ToolTip;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Compares the text in the combo box with Configurations. Example: configurations {A, B},
        /// current A, typed C gives remove false and add, rename and copy true. Typed B instead
        /// gives add, rename and copy false, and remove true only if A is not freshly renamed.
        /// Empty or whitespace text leaves all four flags false. Returns the current configuration
        /// object, or null.
        /// </summary>
        VersionsRevisions CalculateConfigurationSelectorButtonState(out bool isRemovePossible, out bool isAddPossible, out bool isRenamePossible, out bool isCopyPossible)
        {
            isRemovePossible = false;
            isAddPossible = false;
            isRenamePossible = false;
            isCopyPossible = false;
            VersionsRevisions currentVersionsRevisions = null;

            try
            {
                string newevalue = (string)_cbeConfigurationSelector.EditValue;
                if (!String.IsNullOrWhiteSpace(CurrentConfiguration))
                {
                    Configurations.TryGetValue(CurrentConfiguration, out currentVersionsRevisions);
                }

                if (!String.IsNullOrWhiteSpace(newevalue))
                {
                    // Removal requires at least two configurations and an existing typed name. The
                    // freshness check below applies to the current configuration, not to the typed
                    // one.
                    isRemovePossible = Configurations.Count > 1 && Configurations.ContainsKey(newevalue);
                    if (isRemovePossible)
                    {
                        isRemovePossible = isRemovePossible && currentVersionsRevisions != null && !currentVersionsRevisions.IsFreshRenamedVersionsRevisions;
                    }

                    isAddPossible = !Configurations.ContainsKey(newevalue);
                    if (!String.IsNullOrWhiteSpace(CurrentConfiguration))
                    {
                        // is configuration existent ?
                        if (Configurations.ContainsKey(CurrentConfiguration))
                        {
                            // Rename and copy need a new, unused name and an existing current
                            // configuration, so both always get the same value.
                            isRenamePossible = isAddPossible;
                            isCopyPossible = isAddPossible;
                        }
                    }
                }

                return currentVersionsRevisions;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Applies the computed flags to the buttons. Import is always enabled. Tooltips are
        /// refreshed afterwards because the remove tooltip depends on the same state.
        /// </summary>
        void UpdateConfigurationSelectorButtonState()
        {
            try
            {
                CalculateConfigurationSelectorButtonState(out var isRemovePossible, out var isAddPossible, out var isRenamePossible, out var isCopyPossible);

                if (_configurationSelectorAdd != null)
                {
                    _configurationSelectorAdd.Enabled = isAddPossible;
                }

                if (_configurationSelectorRemove != null)
                {
                    _configurationSelectorRemove.Enabled = isRemovePossible;
                }

                if (_configurationSelectorImport != null)
                {
                    _configurationSelectorImport.Enabled = true;
                }

                // Follows isCopyPossible, which always equals isRenamePossible in
                // CalculateConfigurationSelectorButtonState, so the image matches the rename
                // button's enabled state.
                _renameImageOptions.Image = isCopyPossible ? PlantToolsResources.Rename12x12 : PlantToolsResources.Rename12x12_Disabled;
                if (_configurationSelectorRename != null)
                {
                    _configurationSelectorRename.Enabled = isRenamePossible;
                }

                _copyImageOptions.Image = isAddPossible ? PlantToolsResources.Copy12x12 : PlantToolsResources.Copy12x12_Disabled;
                if (_configurationSelectorCopy != null)
                {
                    _configurationSelectorCopy.Enabled = isCopyPossible;
                }

                LocalizeConfigurationSelector();
                ValidateForOkAssignButton();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion
        #region base data of drop down config selector

        /// <summary>
        /// Built on the first access from the settings list, keyed by configuration name. When
        /// names repeat, the first entry wins. The field stays null while the settings or their
        /// list are null. Once built, the getter never rebuilds it, so later changes to the
        /// settings list do not show up through this property.
        /// </summary>
        Dictionary<string, VersionsRevisions> _configurations;

        Dictionary<string, VersionsRevisions> Configurations
        {
            get
            {
                if (_configurations == null
                    && VersionsRevisionsSettings != null
                    && VersionsRevisionsSettings.Configurations != null)
                {
                    _configurations = new Dictionary<string, VersionsRevisions>();
                    foreach (VersionsRevisions configuration in VersionsRevisionsSettings.Configurations)
                    {
                        if (!_configurations.ContainsKey(configuration.Name))
                        {
                            _configurations.Add(configuration.Name, configuration);
                        }
                    }
                }

                return _configurations;
            }
        }

        /// <summary>
        /// Name of the configuration treated as the active one; the button logic compares it
        /// against the typed combo text.
        /// </summary>
        string CurrentConfiguration { get; set; }

        #endregion

        bool _setVersionDefinitionInControlInProgress;

        /// <summary>
        /// Looks the configuration up through the settings indexer rather than the Configurations
        /// cache. Returns null when there are no settings or no current name.
        /// </summary>
        VersionsRevisions GetCurrentVersionRevision()
        {
            VersionsRevisions versionRevision = null;

            if (VersionsRevisionsSettings != null && !String.IsNullOrWhiteSpace(CurrentConfiguration))
            {
                versionRevision = VersionsRevisionsSettings[CurrentConfiguration];
            }

            return versionRevision;
        }

        #endregion

        #region Version Automatic defined by combobox

        bool _versionRevisionAutomaticComboBoxDataSourceInit = false;

        LookUpEdit _versionRevisionAutomaticPropNumberingModeLookUpEdit;
        PopupLookUpEditForm _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm;
        Timer _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer;
        #endregion

        #region Num/alpha init

        bool _versionRevisionAutomaticNumAlphaInit = false;

        #endregion
    }
}
