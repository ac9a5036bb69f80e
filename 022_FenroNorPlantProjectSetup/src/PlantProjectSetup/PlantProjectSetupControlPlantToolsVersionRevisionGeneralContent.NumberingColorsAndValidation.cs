/*
 * Builds the content of the numbering-mode lookup for versions or revisions, and widens that
 * lookup's popup and closes it by a timer once the mouse has left both the popup and the versions
 * lookup. It keeps the automatic, manual, override and master-default-version settings of the
 * current configuration in step with their check boxes and text box, and each of these paths ends
 * in ValidateForOkAssignButton. Five revision status colors are copied between the color pickers
 * and VersionsRevisions.SettingsColors, either all at once or one per changed picker. Validation
 * walks every configuration, checks names, numbering modes and the master default version, and
 * sets HasErrors and HasChanges from the result.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.Utils.Win;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.BaseData;
using System.Drawing;

using Tools = FenroNor.PlantToolResources.Resources;
using VersionsRevisionsConfig = FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using RevDefinitionConfig = FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// ControlContainer
    /// 4-fach Cascade
    /// 
    /// 1. Versionen, Subversionen
    /// 2. Kategorien, Kriterien: Namen und Sichtbarkeit
    /// 
    /// 3. Objektgrundlagen, Ausbaustufenbezug
    ///    1. Auftrag, Phase
    ///    2. Blattgrößen
    /// </summary>
    public partial class PlantProjectSetupControlPlantToolsVersionRevisionGeneralContent : XtraFormWithHelpButton
    {
        #region Functions

        /// <summary>
        /// Picks the versions or revisions lookup by isVersion and returns it through lookUpEdit.
        /// It fills a new list with one VersionRevisionProperty per RevNumberingType whose
        /// number-format flag equals isNumber, binds the list to the lookup, sizes the drop-down
        /// and returns the same list. The list is also stored in the lookup's Tag.
        /// </summary>
        private List<FenroNor.PlantProjectSetup.VersionRevision.Util.VersionRevisionProperty> VersionRevision_Automatic_Prop_NumberingMode_LookUp_SetContent(bool isNumber, bool isVersion, int numericalLength, out LookUpEdit lookUpEdit)
        {
            lookUpEdit = null;
            List<FenroNor.PlantProjectSetup.VersionRevision.Util.VersionRevisionProperty> list = null;
            lookUpEdit = isVersion ? _versions_Automatic_Prop_NumberingMode_LookUpEdit : _revisions_Automatic_Prop_NumberingMode_LookUpEdit;
            list = new List<FenroNor.PlantProjectSetup.VersionRevision.Util.VersionRevisionProperty>();
            foreach (RevDefinitionConfig.RevNumberingType revNumberingType in Enum.GetValues(typeof(RevDefinitionConfig.RevNumberingType)))
            {
                // AlphaLowerCase0 and AlphaUpperCase0 are never offered, whatever isNumber is.
                if ((revNumberingType != RevDefinitionConfig.RevNumberingType.AlphaLowerCase0) && (revNumberingType != RevDefinitionConfig.RevNumberingType.AlphaUpperCase0))
                {
                    // Only number formats go in when isNumber is true, and only non-number formats
                    // when it is false.
                    if (RevDefinitionConfig.RevNumberingTypeMethods.IsNumberFormat(revNumberingType) == isNumber)
                    {
                        list.Add(new FenroNor.PlantProjectSetup.VersionRevision.Util.VersionRevisionProperty(revNumberingType, RevDefinitionConfig.RevNumberingTypeMethods.GetDisplayName(revNumberingType), numericalLength, VersionsRevisionsSettings.PrjCategorizedPropsAccessor));
                    }
                }
            }
            // The flag stays true while the data source and members are replaced, and it is
            // cleared again once the lookup is configured.
            _versionRevisionAutomaticComboBoxDataSourceInit = true;
            lookUpEdit.Properties.DataSource = new BindingSource(list, "");
            // The list is the data source the lookup keeps. DisplayValue is the shown text and
            // RevNumberingType is the bound value.
            lookUpEdit.Properties.DataSource = list;
            lookUpEdit.Properties.DisplayMember = "DisplayValue";
            lookUpEdit.Properties.ValueMember = "RevNumberingType";
            // The drop-down shows every entry up to ten rows. With 4 entries it shows 4 rows; with
            // 14 entries it shows 10 rows and scrolls.
            if (list.Count <= 10)
            {
                lookUpEdit.Properties.DropDownRows = list.Count;
            }
            else
            {
                lookUpEdit.Properties.DropDownRows = 10;
            }
            lookUpEdit.Tag = list;
            _versionRevisionAutomaticComboBoxDataSourceInit = false;

            return list;
        }

        /// <summary>
        /// Runs when a numbering-mode popup opens. It first releases any handlers and timer left
        /// from an earlier opening, so that only one set of them exists at a time. It then
        /// remembers the sender, widens the popup and attaches the mouse handlers and a new close
        /// timer. The timer does not start here; MouseLeave starts it.
        /// </summary>
        private void OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Popup(object sender, EventArgs e)
        {
            ReleaseNumberingModePopupHandlersAndTimer();
            _versionRevisionAutomaticPropNumberingModeLookUpEdit = sender as LookUpEdit;
            if (_versionRevisionAutomaticPropNumberingModeLookUpEdit != null)
            {
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm = _versionRevisionAutomaticPropNumberingModeLookUpEdit.GetPopupEditForm();
                if (_versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm != null)
                {
                    // Positionierung nach rechts
                    _versionRevisionAutomaticPropNumberingModeLookUpEdit.Properties.BestFit();
                    // The popup width is the best-fit width of the first column plus a vertical
                    // scroll bar. With a 120 px column and a 17 px scroll bar this gives 137.
                    int width = _versionRevisionAutomaticPropNumberingModeLookUpEdit.Properties.Columns[0].Width + SystemInformation.VerticalScrollBarWidth;
                    // The popup is never narrower than the editor. With the 137 above and a 200 px
                    // editor, the width becomes 200.
                    if (width < _versionRevisionAutomaticPropNumberingModeLookUpEdit.Width)
                    {
                        width = _versionRevisionAutomaticPropNumberingModeLookUpEdit.Width;
                    }
                    ((IPopupControl)_versionRevisionAutomaticPropNumberingModeLookUpEdit).PopupWindow.Width = width;

                    // Timer definieren, um das Fenster zu schließen, wenn mit der Maus nicht mehr über dem PopupEditFenster verweilt wird, aber noch im LookUpEdit drin ist
                    _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm.MouseLeave += OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_MouseLeave;
                    // Leaving the popup starts the close timer, and hovering over it stops the
                    // timer again.
                    _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm.MouseHover += OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_MouseHover;

                    // A new 500 ms timer is created on every popup; one left from an opening the
                    // tick handler did not close was released above.
                    _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer = new Timer();
                    // The timer is only created and configured here.
                    _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer.Interval = 500;
                    _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer.Tick += OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Timer_Tick;
                }
            }
        }
        /// <summary>
        /// Starts the 500 ms checks that decide whether the popup should close.
        /// </summary>
        private void OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_MouseLeave(object sender, EventArgs e)
        {
            _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer.Start();
        }
        /// <summary>
        /// The timer may already be released by the tick handler, hence the null-conditional stop.
        /// </summary>
        private void OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_MouseHover(object sender, EventArgs e)
        {
            _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer?.Stop();
        }
        /// <summary>
        /// On every tick, the popup stays open if the mouse is inside the versions numbering lookup
        /// editor or inside the popup form. Otherwise handlers and timer are released, the
        /// remembered editor closes its popup, and both references are cleared so that the next
        /// opening starts fresh.
        /// </summary>
        private void OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Timer_Tick(object sender, EventArgs e)
        {
            if ((_versions_Automatic_Prop_NumberingMode_LookUpEdit?.ClientRectangle.Contains(_versions_Automatic_Prop_NumberingMode_LookUpEdit.PointToClient(Control.MousePosition)) ?? false) ||
                (_versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm?.ClientRectangle.Contains(_versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm.PointToClient(Control.MousePosition)) ?? false))
            {
                // The timer keeps running, so the same check repeats 500 ms later.
                return;
            }
            // Releasing happens before ClosePopup, because the release needs the popup form
            // reference that is cleared afterwards.
            ReleaseNumberingModePopupHandlersAndTimer();
            _versionRevisionAutomaticPropNumberingModeLookUpEdit?.ClosePopup();
            _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm = null;
            _versionRevisionAutomaticPropNumberingModeLookUpEdit = null;
        }
        /// <summary>
        /// Detaches the popup form's mouse handlers and stops, disposes and drops the close timer.
        /// </summary>
        private void ReleaseNumberingModePopupHandlersAndTimer()
        {
            // Does nothing when no popup form or timer is held, so it can run at every opening and
            // on every close.
            if (_versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm != null)
            {
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm.MouseLeave -= OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_MouseLeave;
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm.MouseHover -= OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_MouseHover;
            }
            if (_versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer != null)
            {
                // The tick handler is detached before Stop and Dispose, and the field is set to
                // null so that MouseHover's null check sees the release.
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer.Tick -= OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Timer_Tick;
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer.Stop();
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer.Dispose();
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer = null;
            }
        }

        /// <summary>
        /// Applies the automatic state of the version or revision to the configuration and the controls.
        /// </summary>
        /// <param name="isChecked"></param>
        /// <param name="isVersion"></param>
        private void VersionRevision_Automatic_Checked(bool isChecked, bool isVersion)
        {
            try
            {
                // Nothing is changed when there is no current configuration or it has no revision
                // definition.
                VersionsRevisionsConfig.VersionsRevisions currentVersionRevision = GetCurrentVersionRevision();
                if (currentVersionRevision != null && currentVersionRevision.RevisionDefinition != null)
                {
                    // isVersion selects the Version declaration, otherwise the Revision
                    // declaration. The same choice picks the check boxes below.
                    RevDefinitionConfig.RevDeclaration revDeclimportaion = (isVersion) ? currentVersionRevision.RevisionDefinition.Version : currentVersionRevision.RevisionDefinition.Revision;

                    // The configuration is only written when the value actually differs.
                    if (revDeclimportaion.Automatic != isChecked)
                    {
                        revDeclimportaion.Automatic = isChecked;
                    }

                    DevExpress.XtraEditors.CheckEdit checkEdit = (isVersion) ? _versions_Automatic : _revisions_Automatic;
                    // The automatic and manual check boxes are set as opposites, but only when the
                    // automatic box differs from isChecked.
                    if (checkEdit.Checked != isChecked)
                    {
                        checkEdit.Checked = isChecked;
                        ((isVersion) ? _versions_Manual : _revisions_Manual).Checked = !isChecked;
                    }

                    // Re-applies the stored master default version, because its enabled state
                    // depends on Version.Automatic, which may just have changed.
                    SetRevisionIsMasterVersionDefault(currentVersionRevision.RevisionDefinition.RevisionMasterVersionDefault);

                    // Re-applies the stored override permission, because the override check box is
                    // only enabled while the declaration is automatic.
                    VersionRevision_Automatic_Prop_NumberingMode_AllowOverride_Checked(revDeclimportaion.AutomaticOverrideAllow, isVersion);
                }
            }
            catch (Exception ex)
            {
                // The caption combines the form text with the method name. It is shown in the
                // error dialog and written to the log.
                string caption = string.Format("{0} ({1})", this.Text, "VersionRevision_Automatic_Checked" /*NOXLOC*/);
                GenericDialog.ShowError(266, this, caption, ex.Message, ex);
                Log.Error(string.Join(caption, ex.Message), ex);
            }
        }

        /// <summary>
        /// Writes value into the text box and into RevisionMasterVersionDefault, each only when it
        /// differs. It then enables or disables the text box and its label, and re-runs validation.
        /// Nothing happens when there is no current configuration.
        /// </summary>
        private void SetRevisionIsMasterVersionDefault(string value)
        {
            try
            {
                VersionsRevisionsConfig.VersionsRevisions currentVersionRevision = GetCurrentVersionRevision();
                if (currentVersionRevision != null)
                {
                    bool controlEnabledState = false;   // Grund-Enabled-Status für die untergeordneten Controls
                    if (currentVersionRevision.RevisionDefinition != null)
                    {
                        _revisions_IsMaster_DefaultVersion.Enabled = true;
                        if (_revisions_IsMaster_DefaultVersion.Text != value)
                        {
                            _revisions_IsMaster_DefaultVersion.Text = value;
                        }
                        if (currentVersionRevision.RevisionDefinition.RevisionMasterVersionDefault != value)
                        {
                            currentVersionRevision.RevisionDefinition.RevisionMasterVersionDefault = value;
                        }
                        // Example: RevisionIsVersionMaster true and Version.Automatic false
                        // enables both controls. If either condition fails, or there is no
                        // revision definition, both stay disabled.
                        if (currentVersionRevision.RevisionDefinition.RevisionIsVersionMaster && !currentVersionRevision.RevisionDefinition.Version.Automatic)
                        {
                            controlEnabledState = true;
                        }
                    }
                    // Both controls get the same enabled state, which overrides the earlier
                    // enable.
                    _revisions_IsMaster_DefaultVersion_Label.Enabled = controlEnabledState;
                    _revisions_IsMaster_DefaultVersion.Enabled = controlEnabledState;

                    ValidateForOkAssignButton();    // Prüfung ob das Master-Schlagwort valide ist
                }
            }
            catch (Exception ex)
            {
                string caption = (this.Text /*NOXLOC*/ + " /*NOXLOC*/(SetRevisionIsMasterVersionDefault)") /*NOXLOC*/;
                GenericDialog.ShowError(1376, this, caption, ex.Message, ex);
                Log.Error(string.Join(caption, ex.Message), ex);
            }
        }
        /// <summary>
        /// Pushes the typed text into the configuration. Because the setter compares before
        /// writing, writing the text back to the box causes no change there.
        /// </summary>
        private void OnRevisions_IsMaster_DefaultVersion_EditValueChanged(object sender, EventArgs e)
        {
            SetRevisionIsMasterVersionDefault(_revisions_IsMaster_DefaultVersion.Text);
            ValidateForOkAssignButton();    // Prüfung ob das Master-Schlagwort valide ist
        }


        /// <summary>
        /// Applies the override permission of the automatic numbering to the configuration and the control.
        /// </summary>
        /// <param name="isChecked"></param>
        /// <param name="isVersion"></param>
        private void VersionRevision_Automatic_Prop_NumberingMode_AllowOverride_Checked(bool isChecked, bool isVersion)
        {
            try
            {
                VersionsRevisionsConfig.VersionsRevisions currentVersionRevision = GetCurrentVersionRevision();
                if (currentVersionRevision != null)
                {
                    bool allowOverrideEnabled = false;
                    DevExpress.XtraEditors.CheckEdit checkEdit = (isVersion) ? _versions_Automatic_Prop_NumberingMode_AllowOverride : _revisions_Automatic_Prop_NumberingMode_AllowOverride;
                    if (currentVersionRevision.RevisionDefinition != null)
                    {
                        RevDefinitionConfig.RevDeclaration revDeclimportaion = (isVersion) ? currentVersionRevision.RevisionDefinition.Version : currentVersionRevision.RevisionDefinition.Revision;

                        // Without a revision definition this stays false, so the check box is
                        // disabled and its value is left unchanged.
                        allowOverrideEnabled = revDeclimportaion.Automatic;

                        if (checkEdit.Checked != isChecked)
                        {
                            checkEdit.Checked = isChecked;
                        }
                        if (revDeclimportaion.AutomaticOverrideAllow != isChecked)
                        {
                            revDeclimportaion.AutomaticOverrideAllow = isChecked;
                        }
                    }
                    // The enabled state follows Automatic only, whatever the override value is.
                    checkEdit.Enabled = allowOverrideEnabled;
                }
            }
            catch (Exception ex)
            {
                string caption = (this.Text /*NOXLOC*/ + " (VersionRevision_Automatic_Prop_NumberingMode_AllowOverride_Checked)") /*NOXLOC*/;
                GenericDialog.ShowError(1377, this, caption, ex.Message, ex);
                Log.Error(string.Join(caption, ex.Message), ex);
            }
        }
        #endregion


        #region Color Definitions

        /// <summary>
        /// Removes each handler before adding it, so that repeated calls leave exactly one
        /// subscription per color picker.
        /// </summary>
        private void InitColorDefinitionEvents()
        {
            _revisionsAddedObjectsColorEdit.EditValueChanged -= OnRevisionsAddedObjectsColorEdit_EditValueChanged;
            _revisionsAddedObjectsColorEdit.EditValueChanged += OnRevisionsAddedObjectsColorEdit_EditValueChanged;
            _revisionsDeletedObjectsColorEdit.EditValueChanged -= OnRevisionsDeletedObjectsColorEdit_EditValueChanged;
            _revisionsDeletedObjectsColorEdit.EditValueChanged += OnRevisionsDeletedObjectsColorEdit_EditValueChanged;
            _revisionsChangedDataColorEdit.EditValueChanged -= OnRevisionsChangedDataColorEdit_EditValueChanged;
            _revisionsChangedDataColorEdit.EditValueChanged += OnRevisionsChangedDataColorEdit_EditValueChanged;
            _revisionsIncreaseColorEdit.EditValueChanged -= OnRevisionsIncreaseColorEdit_EditValueChanged;
            _revisionsIncreaseColorEdit.EditValueChanged += OnRevisionsIncreaseColorEdit_EditValueChanged;
            _revisionsDecreaseColorEdit.EditValueChanged -= OnRevisionsDecreaseColorEdit_EditValueChanged;
            _revisionsDecreaseColorEdit.EditValueChanged += OnRevisionsDecreaseColorEdit_EditValueChanged;
        }
        /// <summary>
        /// The pickers' automatic colors come from the default ARGB values in SettingsColors. Their
        /// current values come from VersionsRevisions.SettingsColors, and Color.FromArgb turns each
        /// stored int into a Color.
        /// </summary>
        private void SetColorsInControl()
        {
            _revisionsAddedObjectsColorEdit.Properties.AutomaticColor = Color.FromArgb(SettingsColors.DefaultStatus011Color);
            _revisionsDeletedObjectsColorEdit.Properties.AutomaticColor = Color.FromArgb(SettingsColors.DefaultStatus012Color);
            _revisionsChangedDataColorEdit.Properties.AutomaticColor = Color.FromArgb(SettingsColors.DefaultStatus013Color);
            _revisionsIncreaseColorEdit.Properties.AutomaticColor = Color.FromArgb(SettingsColors.DefaultStatus014Color);
            _revisionsDecreaseColorEdit.Properties.AutomaticColor = Color.FromArgb(SettingsColors.DefaultStatus015Color);

            _revisionsAddedObjectsColorEdit.EditValue = Color.FromArgb(VersionsRevisions.SettingsColors.Status011Color);
            _revisionsDeletedObjectsColorEdit.EditValue = Color.FromArgb(VersionsRevisions.SettingsColors.Status012Color);
            _revisionsChangedDataColorEdit.EditValue = Color.FromArgb(VersionsRevisions.SettingsColors.Status013Color);
            _revisionsIncreaseColorEdit.EditValue = Color.FromArgb(VersionsRevisions.SettingsColors.Status014Color);
            _revisionsDecreaseColorEdit.EditValue = Color.FromArgb(VersionsRevisions.SettingsColors.Status015Color);
        }

        /// <summary>
        /// Stores the colors from control.
        /// </summary>
        /// <param name="colorPickEditControl">The color pick edit control.</param>
        private void StoreColorsFromControl(ColorPickEdit colorPickEditControl = null)
        {
            if (colorPickEditControl == null || colorPickEditControl == _revisionsAddedObjectsColorEdit)
            {
                // EditValue must hold a Color for the cast. ToArgb packs it into the stored int;
                // for example Color.Red becomes 0xFFFF0000, which is -65536 as an int.
                VersionsRevisions.SettingsColors.Status011Color = ((Color)_revisionsAddedObjectsColorEdit.EditValue).ToArgb();
            }
            if (colorPickEditControl == null || colorPickEditControl == _revisionsDeletedObjectsColorEdit)
            {
                VersionsRevisions.SettingsColors.Status012Color = ((Color)_revisionsDeletedObjectsColorEdit.EditValue).ToArgb();
            }
            if (colorPickEditControl == null || colorPickEditControl == _revisionsChangedDataColorEdit)
            {
                VersionsRevisions.SettingsColors.Status013Color = ((Color)_revisionsChangedDataColorEdit.EditValue).ToArgb();
            }
            if (colorPickEditControl == null || colorPickEditControl == _revisionsIncreaseColorEdit)
            {
                VersionsRevisions.SettingsColors.Status014Color = ((Color)_revisionsIncreaseColorEdit.EditValue).ToArgb();
            }
            if (colorPickEditControl == null || colorPickEditControl == _revisionsDecreaseColorEdit)
            {
                VersionsRevisions.SettingsColors.Status015Color = ((Color)_revisionsDecreaseColorEdit.EditValue).ToArgb();
            }

            ValidateForOkAssignButton();
        }
        /// <summary>
        /// The same pattern holds for all five handlers. If the sender is not a ColorPickEdit, the
        /// `as` cast gives null, and then all five colors are stored.
        /// </summary>
        private void OnRevisionsAddedObjectsColorEdit_EditValueChanged(object sender, EventArgs e)
        {
            StoreColorsFromControl(sender as ColorPickEdit);
        }
        private void OnRevisionsDeletedObjectsColorEdit_EditValueChanged(object sender, EventArgs e)
        {
            StoreColorsFromControl(sender as ColorPickEdit);
        }
        private void OnRevisionsChangedDataColorEdit_EditValueChanged(object sender, EventArgs e)
        {
            StoreColorsFromControl(sender as ColorPickEdit);
        }
        private void OnRevisionsIncreaseColorEdit_EditValueChanged(object sender, EventArgs e)
        {
            StoreColorsFromControl(sender as ColorPickEdit);
        }
        private void OnRevisionsDecreaseColorEdit_EditValueChanged(object sender, EventArgs e)
        {
            StoreColorsFromControl(sender as ColorPickEdit);
        }
        #endregion

        #region OK button

        /// <summary>
        /// Clears the node tooltip and the four error texts, then collects the error messages of
        /// every configuration into a dictionary keyed by configuration. It sets HasErrors from the
        /// generated tooltip and HasChanges from the settings. While
        /// _setVersionDefinitionInControlInProgress is set, nothing is cleared or recomputed.
        /// </summary>
        private void ValidateForOkAssignButton()
        {
            if (!_setVersionDefinitionInControlInProgress)  // Only if this is no automatic change of the control data
            {
                bool localStateHasChanges = false;
                bool localStateHasErrors = false;

                _dataNode.ToolTip = null;   // hier auf null setzen - erst aktualisieren, wenn auch ein ErrorText ansteht!!!
                _cbeConfigurationSelector.ErrorText = null;
                _revisions_Automatic_Prop_NumberingMode_LookUpEdit.ErrorText = null;
                _versions_Automatic_Prop_NumberingMode_LookUpEdit.ErrorText = null;
                _revisions_IsMaster_DefaultVersion.ErrorText = null;

                // Prüfung auf Gültigkeit der Inhalte (alle Versionintervalle)
                Dictionary<VersionsRevisionsConfig.VersionsRevisions, List<String>> errorsInfoDictionary = new Dictionary<VersionsRevisionsConfig.VersionsRevisions, List<String>>();
                // With no settings or no configurations, the else branch reports the missing
                // configuration instead, and HasChanges stays false.
                if (VersionsRevisionsSettings != null &&
                    VersionsRevisionsSettings.Configurations != null && VersionsRevisionsSettings.Configurations.Count > 0)
                {
                    localStateHasChanges = VersionsRevisionsSettings.HasChanges();
                    VersionsRevisionsConfig.VersionsRevisions currentVersionRevision = GetCurrentVersionRevision();
                    foreach (VersionsRevisionsConfig.VersionsRevisions versionRevision in VersionsRevisionsSettings.Configurations)
                    {
                        // Reference comparison marks the configuration currently shown. AddError
                        // receives this flag together with the control.
                        bool isCurrent = (versionRevision == currentVersionRevision);
                        string name = versionRevision.Name;

                        // Reset on every run, so a name that has been fixed loses its old message.
                        versionRevision.NameErrorInfo = null;
                        // The duplicate check only runs for non-empty names, which keeps
                        // CheckForDuplicateVersionRevisionName from calling Equals on a null name.
                        if (string.IsNullOrEmpty(name))
                        {
                            versionRevision.NameErrorInfo = Tools.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoName;
                            AddError(_cbeConfigurationSelector, isCurrent, errorsInfoDictionary, versionRevision, versionRevision.NameErrorInfo);
                        }
                        else if (CheckForDuplicateVersionRevisionName(versionRevision))
                        {
                            versionRevision.NameErrorInfo = Tools.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoUniqueName;
                            AddError(_cbeConfigurationSelector, isCurrent, errorsInfoDictionary, versionRevision, versionRevision.NameErrorInfo);
                        }

                        // A numeric revision may not use any of the four alpha modes. A
                        // non-numeric revision may not use Numerical1 or Numerical0. Every other
                        // combination passes.
                        RevDefinitionConfig.RevDefinition revisionDefintion = versionRevision.RevisionDefinition;
                        RevDefinitionConfig.RevDeclaration revision = revisionDefintion.Revision;
                        RevDefinitionConfig.RevNumberingType revRevisionNumberingType = revision.NumberingMode;
                        bool isRevInvalidNumbering = false;
                        if (revision.Numerical)   // Variante Nummer
                        {
                            if (revRevisionNumberingType == RevDefinitionConfig.RevNumberingType.AlphaLowerCase ||
                                revRevisionNumberingType == RevDefinitionConfig.RevNumberingType.AlphaUpperCase ||
                                revRevisionNumberingType == RevDefinitionConfig.RevNumberingType.AlphaLowerCase0 ||
                                revRevisionNumberingType == RevDefinitionConfig.RevNumberingType.AlphaUpperCase0)
                            {
                                isRevInvalidNumbering = true;
                            }
                        }
                        else  // Buchstaben
                        {
                            if (revRevisionNumberingType == RevDefinitionConfig.RevNumberingType.Numerical1 ||
                                revRevisionNumberingType == RevDefinitionConfig.RevNumberingType.Numerical0)
                            {
                                isRevInvalidNumbering = true;
                            }
                        }
                        if (isRevInvalidNumbering == true)
                        {
                            AddError(_revisions_Automatic_Prop_NumberingMode_LookUpEdit, isCurrent, errorsInfoDictionary, versionRevision, Tools.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_InvalidRevisionMode/*NOXLOC*/);
                        }

                        // The version declaration gets the same check as the revision, with its
                        // error reported on the versions numbering lookup.
                        RevDefinitionConfig.RevDeclaration version = revisionDefintion.Version;
                        RevDefinitionConfig.RevNumberingType versionRevisionNumberingType = version.NumberingMode;
                        bool isVersInvalidNumbering = false;
                        if (version.Numerical)   // Variante Nummer
                        {
                            if (versionRevisionNumberingType == RevDefinitionConfig.RevNumberingType.AlphaLowerCase ||
                                versionRevisionNumberingType == RevDefinitionConfig.RevNumberingType.AlphaUpperCase ||
                                versionRevisionNumberingType == RevDefinitionConfig.RevNumberingType.AlphaLowerCase0 ||
                                versionRevisionNumberingType == RevDefinitionConfig.RevNumberingType.AlphaUpperCase0)
                            {
                                isVersInvalidNumbering = true;
                            }
                        }
                        else  // Buchstaben
                        {
                            if (versionRevisionNumberingType == RevDefinitionConfig.RevNumberingType.Numerical1 ||
                                versionRevisionNumberingType == RevDefinitionConfig.RevNumberingType.Numerical0)
                            {
                                isVersInvalidNumbering = true;
                            }
                        }
                        if (isVersInvalidNumbering == true)
                        {
                            AddError(_versions_Automatic_Prop_NumberingMode_LookUpEdit, isCurrent, errorsInfoDictionary, versionRevision, Tools.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_InvalidVersionMode/*NOXLOC*/);
                        }

                        // For the shown configuration the text box content is used, even if it has
                        // not been stored yet. Other configurations use their stored default.
                        var revfhVersionMaster = (isCurrent) ? _revisions_IsMaster_DefaultVersion.Text : revisionDefintion.RevisionMasterVersionDefault;
                        if (revisionDefintion.RevisionIsVersionMaster == true)
                        {
                            // A blank value on either side is an error. It overwrites any name
                            // message in NameErrorInfo with the master-default message.
                            if (string.IsNullOrWhiteSpace(revfhVersionMaster) || string.IsNullOrWhiteSpace(revisionDefintion.RevisionMasterVersionDefault))
                            {
                                versionRevision.NameErrorInfo = Tools.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_RevisionMasterVersionDefault;
                                AddError(_revisions_IsMaster_DefaultVersion, isCurrent, errorsInfoDictionary, versionRevision, versionRevision.NameErrorInfo);
                            }
                        }
                    }
                }
                else
                {
                    // A configuration with a null name serves as the dictionary key for the
                    // messages that say no configuration exists.
                    VersionsRevisionsConfig.VersionsRevisions noConfiguration = new VersionsRevisionsConfig.VersionsRevisions() { Name = null };
                    AddError(errorsInfoDictionary, noConfiguration, Tools.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoVersionRevision1);
                    AddError(errorsInfoDictionary, noConfiguration, Tools.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoVersionRevision2 + Environment.NewLine);

                    Dictionary<VersionsRevisionsConfig.VersionsRevisions, List<String>> errorsInfoDictiona2ry = new Dictionary<VersionsRevisionsConfig.VersionsRevisions, List<String>>();
                    AddError(errorsInfoDictiona2ry, noConfiguration, Tools.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoVersionRevision3 + " " /*NOXLOC*/);
                    AddError(errorsInfoDictiona2ry, noConfiguration, "    <href=ResetToDefaultVersionRevisions>" + Tools.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoVersionRevision4 + "</href>");
                    AddError(errorsInfoDictiona2ry, noConfiguration, Tools.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoVersionRevision5);
                    AddError(errorsInfoDictiona2ry, noConfiguration, "    <href=newVersionRevision>" + Tools.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoVersionRevision6 + "</href>");
                }

                // Only errorsInfoDictionary is turned into the tooltip. Its return value becomes
                // HasErrors, and when no error was collected, HasErrors is false.
                if (errorsInfoDictionary.Count > 0)
                {
                    localStateHasErrors = GenerateErrorTooltipString(errorsInfoDictionary);
                }

                // Both properties are set only after every configuration has been checked.
                HasErrors = localStateHasErrors;
                HasChanges = localStateHasChanges;
            }
        }

        /// <summary>
        /// Returns true as soon as another configuration, compared by reference, has the same name
        /// ignoring case under the current culture. For example, "Standard" and "STANDARD" flag
        /// each other, since each one finds the other. A null argument returns false. The given
        /// configuration's Name must not be null.
        /// </summary>
        private bool CheckForDuplicateVersionRevisionName(VersionsRevisionsConfig.VersionsRevisions versioRevision)
        {
            bool result = false;
            if (versioRevision != null)
            {
                string name = versioRevision.Name;
                foreach (VersionsRevisionsConfig.VersionsRevisions versionRevision in VersionsRevisionsSettings.Configurations)
                {
                    if (versioRevision != versionRevision && name.Equals(versionRevision.Name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }
        #endregion
    }
}
