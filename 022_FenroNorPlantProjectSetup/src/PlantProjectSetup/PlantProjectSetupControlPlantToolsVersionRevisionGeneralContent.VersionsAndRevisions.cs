/*
 * Keeps the setup form's configuration picker and its version and revision numbering editors in
 * step with the VersionsRevisions entry selected in VersionsRevisionsSettings. The combo box's
 * buttons add, remove, rename, duplicate or import entries, and each change is followed by
 * FillConfigurationSelector, which rebuilds the list. Picking an entry loads its colors, revision
 * settings and version settings into the controls. Version and revision edits share the Core
 * helpers, chosen by an isVersion flag, which write length and the numeric choice both to the
 * current RevDeclaration and to the matching control, and the numbering mode too when storeNow is
 * set. Re-entry from control events is held back by comparing old and new values, by detaching
 * handlers, and by the _versionRevisionAutomaticNumAlphaInit and
 * _versionRevisionAutomaticComboBoxDataSourceInit flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

using log4net;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;

using FenroNor.PlantProjectSetup.VersionRevision.Util;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;

using FenroNor.PlantExpressTools.PlantProjectManager;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    #region General Content

    public partial class PlantProjectSetupControlPlantToolsVersionRevisionGeneralContent : XtraFormWithHelpButton
    {
        #region Configurations

        /// <summary>
        /// Rebuilds the combo box items from the keys of Configurations and reselects
        /// CurrentConfiguration. Every add, remove, rename, duplicate and import handler below
        /// calls this after changing VersionsRevisionsSettings, so this is the single place the
        /// visible list and the selection are refreshed; _configurations is reset before
        /// Configurations is enumerated.
        /// </summary>
        private void FillConfigurationSelector()
        {
            try
            {
                _cbeConfigurationSelector.Properties.Items.Clear();
                _configurations = null;

                foreach (var config in Configurations)
                {
                    ComboBoxItem configItem = new ComboBoxItem(config.Key);
                    _cbeConfigurationSelector.Properties.Items.Add(configItem);
                }

                // With no current name, the first key in the enumeration order of Configurations
                // becomes current, e.g. keys "A", "B" with CurrentConfiguration null gives "A"; an
                // empty Configurations leaves it null.
                if ((String.IsNullOrEmpty(CurrentConfiguration)) && Configurations != null && Configurations.Count > 0)
                {
                    CurrentConfiguration = Configurations.Keys.First();
                }

                _cbeConfigurationSelector.EditValue = CurrentConfiguration;

                UpdateConfigurationSelectorButtonState();
            }
            catch (System.Exception ex)
            {
                // The error is logged and rethrown with a bare throw, which keeps the original
                // stack trace; every handler in this region does the same, unlike the Core
                // helpers, which show a dialog and swallow the error.
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Routes the combo box's editor buttons by kind: Delete removes, Plus adds, Ellipsis
        /// imports; any other kind does nothing.
        /// </summary>
        private void OnConfigurationSelector_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                switch (e.Button.Kind)
                {
                    case ButtonPredefines.Delete:
                        OnConfigurationSelector_ButtonClick_Remove();
                        break;
                    case ButtonPredefines.Plus:
                        OnConfigurationSelector_ButtonClick_Add();
                        break;
                    case ButtonPredefines.Ellipsis:
                        OnConfigurationSelector_ButtonClick_Import();
                        break;
                    case ButtonPredefines.Glyph:
                        // Glyph buttons are told apart only by their Tag text compared with
                        // ButtonActionKeyRename and ButtonActionKeyCopy; a Glyph button whose Tag
                        // matches neither does nothing.
                        switch (e.Button.Tag.ToString())
                        {
                            case ButtonActionKeyRename:
                                OnConfigurationSelector_ButtonClick_Rename();
                                break;
                            case ButtonActionKeyCopy:
                                OnConfigurationSelector_ButtonClick_Duplicate();
                                break;
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Removes the entry named by CurrentConfiguration, then clears the name so
        /// FillConfigurationSelector falls back to the first remaining key.
        /// </summary>
        private void OnConfigurationSelector_ButtonClick_Remove()
        {
            try
            {
                // Example: removing "B" from "A", "B", "C" sets CurrentConfiguration to null, and
                // the refill makes "A" current. If VersionsRevisionsSettings is null nothing is
                // removed, but the selection is still reset the same way.
                VersionsRevisionsSettings?.Remove(CurrentConfiguration);
                CurrentConfiguration = null;

                FillConfigurationSelector();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Creates a configuration named by whatever text is typed in the combo box, not by the
        /// selected item.
        /// </summary>
        private void OnConfigurationSelector_ButtonClick_Add()
        {
            try
            {
                string currentContent = _cbeConfigurationSelector.Text;

                // Empty or whitespace-only text does nothing, not even a refill.
                if (!String.IsNullOrWhiteSpace(currentContent))
                {
                    VersionsRevisions newConfig = VersionsRevisionsSettings.Add(currentContent);

                    // A null result from Add leaves the previous configuration selected, but the
                    // list is still rebuilt.
                    if (newConfig != null) CurrentConfiguration = newConfig.Name;

                    FillConfigurationSelector();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Renames the current configuration to the typed text.
        /// </summary>
        private void OnConfigurationSelector_ButtonClick_Rename()
        {
            try
            {
                string currentContent = _cbeConfigurationSelector.Text;

                if (!String.IsNullOrWhiteSpace(currentContent))
                {
                    var versionsRevisions = GetCurrentVersionRevision();

                    if (versionsRevisions != null)
                    {
                        versionsRevisions.Rename(currentContent);
                        // CurrentConfiguration takes the Name the object holds after Rename, not
                        // the raw typed text, so the refill reselects the entry under its stored
                        // name.
                        CurrentConfiguration = versionsRevisions.Name;
                    }

                    FillConfigurationSelector();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Copies the current configuration under the typed text as its name; the second CopyAs
        /// argument is passed as false.
        /// </summary>
        private void OnConfigurationSelector_ButtonClick_Duplicate()
        {
            try
            {
                string currentContent = _cbeConfigurationSelector.Text;

                if (!String.IsNullOrWhiteSpace(currentContent))
                {
                    var currentVersionsRevisions = GetCurrentVersionRevision();

                    if (currentVersionsRevisions != null)
                    {
                        var newVersionsRevisions = currentVersionsRevisions.CopyAs(currentContent, false);

                        if (newVersionsRevisions != null)
                        {
                            CurrentConfiguration = newVersionsRevisions.Name;
                        }
                    }

                    // The list is rebuilt even when no copy was made, and the selection stays on
                    // the original in that case.
                    FillConfigurationSelector();
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Opens the import dialog on the current settings and, only when it closes with OK, adds
        /// each configuration it returns.
        /// </summary>
        private void OnConfigurationSelector_ButtonClick_Import()
        {
            try
            {
                using (VersionRevisionImportConfig change = new VersionRevisionImportConfig(VersionsRevisionsSettings))
                {
                    change.ShowDialog(this);

                    if (change.DialogResult == DialogResult.OK)
                    {
                        var versionsRevisionsConfigList = change.ImportVersionsRevisions;

                        if (versionsRevisionsConfigList != null)
                        {
                            // Each added configuration becomes current in turn, so after importing
                            // X then Y the last one, Y, is left selected.
                            foreach (var versionsRevisionsConfig in versionsRevisionsConfigList)
                            {
                                VersionsRevisions newVersionsRevisions = VersionsRevisionsSettings.Add(versionsRevisionsConfig);
                                CurrentConfiguration = newVersionsRevisions.Name;
                            }
                        }

                        // The dialog is still alive inside the using block here and is disposed
                        // only after its results have been read.
                        FillConfigurationSelector();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Makes the picked entry current and reloads the editors from it.
        /// </summary>
        private void OnConfigurationSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                _setVersionDefinitionInControlInProgress = true;

                string currentContent = _cbeConfigurationSelector.Text;

                // Text that is not an existing key, such as a half-typed name, leaves
                // CurrentConfiguration unchanged, so the reload below shows the previously current
                // configuration.
                if ((!String.IsNullOrEmpty(currentContent)) &&
                    Configurations != null && Configurations.Count > 0 && Configurations.ContainsKey(currentContent))
                {
                    CurrentConfiguration = currentContent;
                }

                // Colors, then revision settings, then version settings are pushed into the
                // controls; each Set…InControl call reads the configuration through the
                // VersionsRevisions property.
                UpdateConfigurationSelectorButtonState();
                SetColorsInControl();
                SetRevisionDefinitionInControl();
                SetVersionDefinitionInControl();

            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
            finally
            {
                // The finally block runs after the catch has logged and rethrown too, so the flag
                // is cleared and ValidateForOkAssignButton runs once even when a reload step
                // fails.
                if (_setVersionDefinitionInControlInProgress)
                {
                    ValidateForOkAssignButton();
                    _setVersionDefinitionInControlInProgress = false;
                }
            }
        }

        /// <summary>
        /// Refreshes button state on each key press, because Add, Rename and Duplicate act on the
        /// typed text rather than the selected item.
        /// </summary>
        private void OnConfigurationSelector_KeyUp(object sender, KeyEventArgs e)
        {
            UpdateConfigurationSelectorButtonState();
        }

        /// <summary>
        /// Looks up the current configuration by name through the settings indexer; the
        /// Set…InControl methods read it here, while the edit helpers use
        /// GetCurrentVersionRevision.
        /// </summary>
        private VersionsRevisions VersionsRevisions
        {
            get { return VersionsRevisionsSettings[CurrentConfiguration]; }
        }
        
        #endregion Configurations

        #region Versions

        /// <summary>
        /// Wires the version editors' handlers. Each handler is removed before it is added, and
        /// removing an unsubscribed handler is a no-op, so calling this more than once still leaves
        /// exactly one subscription per event.
        /// </summary>
        private void InitVersionDefinitionEvents()
        {
            _versions_Automatic.CheckedChanged -= OnVersions_Automatic_CheckedChanged;
            _versions_Automatic.CheckedChanged += OnVersions_Automatic_CheckedChanged;
            _versions_Automatic_Num.CheckedChanged -= OnVersions_Automatic_Num_CheckedChanged;
            _versions_Automatic_Num.CheckedChanged += OnVersions_Automatic_Num_CheckedChanged;
            _versions_Automatic_Prop_NumberingMode_AllowOverride.CheckedChanged -= OnVersionRevision_Automatic_Prop_NumberingMode_AllowOverride_CheckedChanged;
            _versions_Automatic_Prop_NumberingMode_AllowOverride.CheckedChanged += OnVersionRevision_Automatic_Prop_NumberingMode_AllowOverride_CheckedChanged;
            _versions_Automatic_Prop_Length_Edit.ValueChanged -= OnVersions_Automatic_Prop_Length_Edit_ValueChanged;
            _versions_Automatic_Prop_Length_Edit.ValueChanged += OnVersions_Automatic_Prop_Length_Edit_ValueChanged;
            // The Popup handler is shared with the revision lookup, which
            // InitRevisionDefinitionEvents wires to the same method.
            _versions_Automatic_Prop_NumberingMode_LookUpEdit.Popup -= OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Popup;
            _versions_Automatic_Prop_NumberingMode_LookUpEdit.Popup += OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Popup;
            _versions_Automatic_Prop_NumberingMode_LookUpEdit.EditValueChanged -= OnVersions_Automatic_Prop_NumberingMode_LookUp_EditValueChanged;
            _versions_Automatic_Prop_NumberingMode_LookUpEdit.EditValueChanged += OnVersions_Automatic_Prop_NumberingMode_LookUp_EditValueChanged;

            // The master default version editor is wired here together with the version controls,
            // not in InitRevisionDefinitionEvents.
            _revisions_IsMaster_DefaultVersion.EditValueChanged -= OnRevisions_IsMaster_DefaultVersion_EditValueChanged;
            _revisions_IsMaster_DefaultVersion.EditValueChanged += OnRevisions_IsMaster_DefaultVersion_EditValueChanged;

        }

        /// <summary>
        /// Loads the stored version declaration into the version controls through the same Core
        /// helpers user edits use, with isVersion true. Nothing happens when the definition or its
        /// Version is null.
        /// </summary>
        private void SetVersionDefinitionInControl()
        {
            RevDefinition revDefinition = VersionsRevisions.RevisionDefinition;

            if (revDefinition != null)
            {
                var version = revDefinition.Version;
                
                if (version != null)
                {
                    VersionRevision_Automatic_Checked(version.Automatic, true);

                    // The length helper compares before writing, so loading a value equal to the
                    // model and spin edit changes nothing and leaves the lookup list alone.
                    VersionRevision_Automatic_Prop_Length_Edit_ValueChanged(version.Length, true);

                    // SetChecked ticks Num or Alpha with the Num handler detached; Num_Checked
                    // then stores the choice and refills the numbering mode lookup.
                    VersionRevision_Automatic_Num_SetChecked(version.Numerical, true);
                    VersionRevision_Automatic_Num_Checked(version.Numerical, true);

                    // The numbering mode is applied after VersionRevision_Automatic_Num_Checked
                    // has called VersionRevision_Automatic_Prop_NumberingMode_LookUp_SetContent
                    // for the numeric or alphabetic choice; storeNow stays false, so only the
                    // control is set directly.
                    VersionRevision_Automatic_Prop_NumberingMode_LookUp_EditValueChanged(version.NumberingMode, true);

                    VersionRevision_Automatic_Prop_NumberingMode_AllowOverride_Checked(version.AutomaticOverrideAllow, true);

                    SetRevisionIsMasterVersionDefault(revDefinition.RevisionMasterVersionDefault);
                }
            }

        }

        /// <summary>
        /// Spin edit handler for the version length; sender must be a SpinEdit or the event is
        /// ignored.
        /// </summary>
        private void OnVersions_Automatic_Prop_Length_Edit_ValueChanged(object sender, EventArgs e)
        {
            SpinEdit spinEdit = sender as SpinEdit;

            if (spinEdit != null)
            {
                // The decimal spin value is truncated by the int cast, e.g. 3.7 becomes 3. When
                // the user spins, the control already holds this value, so the helper only updates
                // the model and the lookup list.
                VersionRevision_Automatic_Prop_Length_Edit_ValueChanged((int)spinEdit.Value, true);
                ValidateForOkAssignButton();
            }
        }

        /// <summary>
        /// Only the Num box has a handler; the value passed is Num's own Checked state, so false
        /// stores an alphabetic choice.
        /// </summary>
        private void OnVersions_Automatic_Num_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit checkEdit = sender as CheckEdit;
            if (checkEdit != null)
            {
                VersionRevision_Automatic_Num_Checked(checkEdit.Checked, true);
                ValidateForOkAssignButton();
            }
        }


        /// <summary>
        /// Skipped while _versionRevisionAutomaticComboBoxDataSourceInit is set.
        /// </summary>
        private void OnVersions_Automatic_Prop_NumberingMode_LookUp_EditValueChanged(object sender, EventArgs e)
        {
            if (!_versionRevisionAutomaticComboBoxDataSourceInit)
            {
                LookUpEdit lookUpEdit = sender as LookUpEdit;

                if (lookUpEdit != null)
                {
                    // EditValue is unboxed straight to RevNumberingType, and storeNow true makes
                    // the helper write the mode into the version declaration.
                    VersionRevision_Automatic_Prop_NumberingMode_LookUp_EditValueChanged((RevNumberingType)lookUpEdit.EditValue, true, true);
                    ValidateForOkAssignButton();
                }
            }
        }

        /// <summary>
        /// Passes the checkbox state through the shared Automatic helper for the version side;
        /// unlike the revision handler, this one is not gated by
        /// _versionRevisionAutomaticNumAlphaInit.
        /// </summary>
        private void OnVersions_Automatic_CheckedChanged(object sender, EventArgs e)
        {
            VersionRevision_Automatic_Checked(_versions_Automatic.Checked, true);
            ValidateForOkAssignButton();
        }

        /// <summary>
        /// Stores the version side's allow-override state through the shared helper, then
        /// revalidates.
        /// </summary>
        private void OnVersionRevision_Automatic_Prop_NumberingMode_AllowOverride_CheckedChanged(object sender, EventArgs e)
        {
            VersionRevision_Automatic_Prop_NumberingMode_AllowOverride_Checked(_versions_Automatic_Prop_NumberingMode_AllowOverride.Checked, true);
            ValidateForOkAssignButton();
        }

        #endregion Versions

        #region Revisions

        /// <summary>
        /// Revision counterpart of InitVersionDefinitionEvents, with the same remove-then-add
        /// wiring; it also wires the IsMaster checkbox.
        /// </summary>
        private void InitRevisionDefinitionEvents()
        {
            _revisions_Automatic.CheckedChanged -= OnRevisions_Automatic_CheckedChanged;
            _revisions_Automatic.CheckedChanged += OnRevisions_Automatic_CheckedChanged;
            _revisions_Automatic_Num.CheckedChanged -= OnRevisions_Automatic_Num_CheckedChanged;
            _revisions_Automatic_Num.CheckedChanged += OnRevisions_Automatic_Num_CheckedChanged;
            _revisions_Automatic_Prop_NumberingMode_AllowOverride.CheckedChanged -= OnRevisions_Automatic_Prop_NumberingMode_AllowOverride_CheckedChanged;
            _revisions_Automatic_Prop_NumberingMode_AllowOverride.CheckedChanged += OnRevisions_Automatic_Prop_NumberingMode_AllowOverride_CheckedChanged;
            _revisions_Automatic_Prop_Length_Edit.ValueChanged -= OnRevisions_Automatic_Prop_Length_Edit_ValueChanged;
            _revisions_Automatic_Prop_Length_Edit.ValueChanged += OnRevisions_Automatic_Prop_Length_Edit_ValueChanged;
            _revisions_Automatic_Prop_NumberingMode_LookUpEdit.Popup -= OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Popup;
            _revisions_Automatic_Prop_NumberingMode_LookUpEdit.Popup += OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Popup;
            _revisions_Automatic_Prop_NumberingMode_LookUpEdit.EditValueChanged -= OnRevisions_Automatic_Prop_NumberingMode_LookUp_EditValueChanged;
            _revisions_Automatic_Prop_NumberingMode_LookUpEdit.EditValueChanged += OnRevisions_Automatic_Prop_NumberingMode_LookUp_EditValueChanged;

            _revisions_IsMaster.CheckedChanged -= OnRevisions_IsMaster_CheckedChanged;
            _revisions_IsMaster.CheckedChanged += OnRevisions_IsMaster_CheckedChanged;
        }

        /// <summary>
        /// Loads the stored revision declaration into the revision controls with isVersion false,
        /// after first applying the IsMaster flag from the definition.
        /// </summary>
        private void SetRevisionDefinitionInControl()
        {
            RevDefinition revDefinition = VersionsRevisions.RevisionDefinition;

            if (revDefinition != null)
            {
                // ActivateRevisionIsMaster also refreshes the master default version through
                // SetRevisionIsMasterVersionDefault, so this method does not call it directly.
                ActivateRevisionIsMaster(revDefinition.RevisionIsVersionMaster);

                var revision = revDefinition.Revision;

                if (revision != null)
                {
                    VersionRevision_Automatic_Checked(revision.Automatic, false);

                    VersionRevision_Automatic_Prop_Length_Edit_ValueChanged(revision.Length, false);

                    VersionRevision_Automatic_Num_SetChecked(revision.Numerical, false);
                    VersionRevision_Automatic_Num_Checked(revision.Numerical, false);

                    VersionRevision_Automatic_Prop_NumberingMode_LookUp_EditValueChanged(revision.NumberingMode, false);

                    VersionRevision_Automatic_Prop_NumberingMode_AllowOverride_Checked(revision.AutomaticOverrideAllow, false);
                }
            }
        }

        /// <summary>
        /// Revision length handler; same truncating cast and flow as the version one, with
        /// isVersion false.
        /// </summary>
        private void OnRevisions_Automatic_Prop_Length_Edit_ValueChanged(object sender, EventArgs e)
        {
            SpinEdit spinEdit = sender as SpinEdit;

            if (spinEdit != null)
            {
                VersionRevision_Automatic_Prop_Length_Edit_ValueChanged((int)spinEdit.Value, false);
                ValidateForOkAssignButton();
            }
        }

        /// <summary>
        /// Revision counterpart of the Num handler; false stores an alphabetic choice for
        /// revisions.
        /// </summary>
        private void OnRevisions_Automatic_Num_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit checkEdit = sender as CheckEdit;
            if (checkEdit != null)
            {
                VersionRevision_Automatic_Num_Checked(checkEdit.Checked, false);
                ValidateForOkAssignButton();
            }
        }

        /// <summary>
        /// Revision counterpart of the numbering mode handler, skipped during data source
        /// initialisation and storing immediately.
        /// </summary>
        private void OnRevisions_Automatic_Prop_NumberingMode_LookUp_EditValueChanged(object sender, EventArgs e)
        {
            if (!_versionRevisionAutomaticComboBoxDataSourceInit)
            {
                LookUpEdit lookUpEdit = sender as LookUpEdit;

                if (lookUpEdit != null)
                {
                    VersionRevision_Automatic_Prop_NumberingMode_LookUp_EditValueChanged((RevNumberingType)lookUpEdit.EditValue, false, true);
                    ValidateForOkAssignButton();
                }
            }
        }

        /// <summary>
        /// Ignored while _versionRevisionAutomaticNumAlphaInit is set, which the Num helpers raise
        /// while they tick the Num or Alpha boxes.
        /// </summary>
        private void OnRevisions_Automatic_CheckedChanged(object sender, EventArgs e)
        {
            if (!_versionRevisionAutomaticNumAlphaInit)
            {
                VersionRevision_Automatic_Checked(_revisions_Automatic.Checked, false);
                ValidateForOkAssignButton();
            }
        }

        /// <summary>
        /// Keeps the IsMaster checkbox and RevisionIsVersionMaster equal, then refreshes the master
        /// default version; with no definition the box is disabled and cleared. Errors are shown in
        /// a dialog and logged, not rethrown.
        /// </summary>
        private void ActivateRevisionIsMaster(bool activate)
        {
            try
            {
                VersionsRevisions revisionConfig = GetCurrentVersionRevision();

                if (revisionConfig != null)
                {
                    if (revisionConfig.RevisionDefinition != null)
                    {
                        _revisions_IsMaster.Enabled = true;
                        // Both writes happen only when values differ, which ends the loop through
                        // the CheckedChanged handler. Example: loading true while the box is false
                        // sets Checked, the handler calls back with true, both values already
                        // match, so that nested call just refreshes the default and returns.
                        if (_revisions_IsMaster.Checked != activate) _revisions_IsMaster.Checked = activate;
                        if (revisionConfig.RevisionDefinition.RevisionIsVersionMaster != activate) revisionConfig.RevisionDefinition.RevisionIsVersionMaster = activate;
                        SetRevisionIsMasterVersionDefault(revisionConfig.RevisionDefinition.RevisionMasterVersionDefault);
                    }
                    else
                    {
                        _revisions_IsMaster.Enabled = false;
                        _revisions_IsMaster.Checked = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                GenericDialog.ShowError(1375, this, this.Text + " /*NOXLOC*/(ActivateRevisionIsMaster)", ex.Message, ex);
                Log.Error(String.Join(this.Text + " /*NOXLOC*/(ActivateRevisionIsMaster)", ex.Message), ex);
            }
        }

        /// <summary>
        /// User toggle of IsMaster goes through ActivateRevisionIsMaster, so the model follows the
        /// box before validation.
        /// </summary>
        private void OnRevisions_IsMaster_CheckedChanged(object sender, EventArgs e)
        {
            ActivateRevisionIsMaster(_revisions_IsMaster.Checked);
            ValidateForOkAssignButton();
        }

        /// <summary>
        /// Stores the revision side's allow-override state through the shared helper, then
        /// revalidates.
        /// </summary>
        private void OnRevisions_Automatic_Prop_NumberingMode_AllowOverride_CheckedChanged(object sender, EventArgs e)
        {
            VersionRevision_Automatic_Prop_NumberingMode_AllowOverride_Checked(_revisions_Automatic_Prop_NumberingMode_AllowOverride.Checked, false);
            ValidateForOkAssignButton();
        }

        #endregion Revisions
        
        #region Core

        /// <summary>
        /// Sets the length on the version or revision declaration and on its spin edit, writing
        /// each only when it differs. If either changed, every VersionRevisionProperty kept in the
        /// lookup's Tag gets the new length and the list is rebound so its entries show it.
        /// </summary>
        private void VersionRevision_Automatic_Prop_Length_Edit_ValueChanged(int numericalLength, bool isVersion)
        {
            try
            {
                VersionsRevisions revisionConfig = GetCurrentVersionRevision();

                if (revisionConfig != null && revisionConfig.RevisionDefinition != null)
                {
                    bool valueChanged = false;

                    RevDeclaration rev = isVersion ? revisionConfig.RevisionDefinition.Version : revisionConfig.RevisionDefinition.Revision;

                    // Example: stored length 3, user spins to 4; the model changes 3 to 4, the
                    // spin edit already holds 4, and valueChanged is true, so the list is updated.
                    if (rev.Length != numericalLength)
                    {
                        rev.Length = numericalLength;
                        valueChanged = true;
                    }

                    SpinEdit spinEdit = isVersion ? _versions_Automatic_Prop_Length_Edit : _revisions_Automatic_Prop_Length_Edit;

                    if ((int)spinEdit.Value != numericalLength)
                    {
                        // Setting Value raises ValueChanged, whose handler calls back here with
                        // the same number; both comparisons then find equal values and nothing
                        // more happens.
                        spinEdit.Value = numericalLength;
                        valueChanged = true;
                    }

                    if (valueChanged)
                    {
                        LookUpEdit lookupControl = isVersion ? _versions_Automatic_Prop_NumberingMode_LookUpEdit : _revisions_Automatic_Prop_NumberingMode_LookUpEdit;
                        // The lookup is only updated when its Tag holds a
                        // List<VersionRevisionProperty>; any other Tag content is ignored.
                        if (lookupControl != null && lookupControl.Tag != null)
                        {
                            var revisionPropertyList = lookupControl.Tag as List<VersionRevisionProperty>;

                            if (revisionPropertyList != null)
                            {
                                foreach (var item in revisionPropertyList)
                                {
                                    item.SetNumericalLength(numericalLength);
                                }

                                lookupControl.Properties.DataSource = revisionPropertyList;
                                lookupControl.Refresh();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                GenericDialog.ShowError(1371, this, this.Text + " (VersionRevision_Automatic_Prop_Length_Edit_ValueChanged )", ex.Message, ex);
                Log.Error(String.Join(this.Text + " (VersionRevision_Automatic_Prop_Length_Edit_ValueChanged )", ex.Message), ex);
            }
        }

        /// <summary>
        /// Ticks the Num box for true or the Alpha box for false on one side, without storing
        /// anything in the model.
        /// </summary>
        private void VersionRevision_Automatic_Num_SetChecked(bool isChecked, bool isVersion)
        {
            try
            {
                VersionsRevisions revisionConfig = GetCurrentVersionRevision();
                
                if (revisionConfig != null && revisionConfig.RevisionDefinition != null)
                {
                    try
                    {
                        // The flag stays raised only while the box is set; the inner finally
                        // lowers it even if setting Checked throws.
                        _versionRevisionAutomaticNumAlphaInit = true;

                        CheckEdit checkEdit = null;

                        if (isVersion)
                        {
                            // The Num handler is detached so ticking Num does not run
                            // VersionRevision_Automatic_Num_Checked from the event.
                            _versions_Automatic_Num.CheckedChanged -= OnVersions_Automatic_Num_CheckedChanged;
                            checkEdit = isChecked ? _versions_Automatic_Num : _versions_Automatic_Alpha;
                        }
                        else
                        {
                            _revisions_Automatic_Num.CheckedChanged -= OnRevisions_Automatic_Num_CheckedChanged;
                            checkEdit = isChecked ? _revisions_Automatic_Num : _revisions_Automatic_Alpha;
                        }

                        if (checkEdit != null) checkEdit.Checked = true;
                    }
                    finally
                    {
                        _versionRevisionAutomaticNumAlphaInit = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                GenericDialog.ShowError(1378, this, this.Text + " (VersionRevision_Automatic_Num_SetChecked)", ex.Message, ex);
                Log.Error(String.Join(this.Text + " (VersionRevision_Automatic_Num_SetChecked)", ex.Message), ex);
            }
            finally
            {
                // Re-subscribes with remove then add, so there is exactly one handler afterwards
                // even when the early return on a missing definition skipped the detach or the
                // body threw.
                if (isVersion)
                {
                    _versions_Automatic_Num.CheckedChanged -= OnVersions_Automatic_Num_CheckedChanged;
                    _versions_Automatic_Num.CheckedChanged += OnVersions_Automatic_Num_CheckedChanged;
                }
                else
                {
                    _revisions_Automatic_Num.CheckedChanged -= OnRevisions_Automatic_Num_CheckedChanged;
                    _revisions_Automatic_Num.CheckedChanged += OnRevisions_Automatic_Num_CheckedChanged;
                }
            }
        }

        /// <summary>
        /// Stores the numeric choice in the declaration, refills the numbering mode lookup for it
        /// using the declaration's current length, then ticks Num or Alpha to match.
        /// </summary>
        private void VersionRevision_Automatic_Num_Checked(bool isChecked, bool isVersion)
        {
            try
            {
                VersionsRevisions revisionConfig = GetCurrentVersionRevision();

                if (revisionConfig != null && revisionConfig.RevisionDefinition != null)
                {
                    RevDeclaration rev = isVersion ? revisionConfig.RevisionDefinition.Version : revisionConfig.RevisionDefinition.Revision;

                    rev.Numerical = isChecked;

                    LookUpEdit lookUpEdit;
                    // The lookup returned through out is not used here.
                    VersionRevision_Automatic_Prop_NumberingMode_LookUp_SetContent(isChecked, isVersion, rev.Length, out lookUpEdit);

                    try
                    {
                        // Both Num handlers are detached before ticking, so the box change cannot
                        // call back into this method for either side.
                        _versions_Automatic_Num.CheckedChanged -= OnVersions_Automatic_Num_CheckedChanged;
                        _revisions_Automatic_Num.CheckedChanged -= OnRevisions_Automatic_Num_CheckedChanged;
                        _versionRevisionAutomaticNumAlphaInit = true;
                        CheckEdit checkEdit = null;

                        if (isVersion)
                        {

                            checkEdit = isChecked ? _versions_Automatic_Num : _versions_Automatic_Alpha;
                        }
                        else
                        {
                            checkEdit = isChecked ? _revisions_Automatic_Num : _revisions_Automatic_Alpha;
                        }
                        if (checkEdit != null) checkEdit.Checked = true;
                    }
                    finally
                    {
                        // Handlers are restored with remove then add, leaving one subscription
                        // each even if ticking the box threw.
                        _versionRevisionAutomaticNumAlphaInit = false;
                        _versions_Automatic_Num.CheckedChanged -= OnVersions_Automatic_Num_CheckedChanged;
                        _versions_Automatic_Num.CheckedChanged += OnVersions_Automatic_Num_CheckedChanged;
                        _revisions_Automatic_Num.CheckedChanged -= OnRevisions_Automatic_Num_CheckedChanged;
                        _revisions_Automatic_Num.CheckedChanged += OnRevisions_Automatic_Num_CheckedChanged;
                    }
                }
            }
            catch (System.Exception ex)
            {
                GenericDialog.ShowError(1372, this, this.Text + " (VersionRevision_Automatic_Num_Checked)", ex.Message, ex);
                Log.Error(String.Join(this.Text + " (VersionRevision_Automatic_Num_Checked)", ex.Message), ex);
            }

        }

        /// <summary>
        /// Shows revNumberingType in the version or revision lookup; with storeNow true it first
        /// writes the mode into the declaration, only when it differs.
        /// </summary>
        private void VersionRevision_Automatic_Prop_NumberingMode_LookUp_EditValueChanged(RevNumberingType revNumberingType, bool isVersion, bool storeNow = false)
        {
            try
            {
                LookUpEdit lookUpEdit = isVersion ? _versions_Automatic_Prop_NumberingMode_LookUpEdit : _revisions_Automatic_Prop_NumberingMode_LookUpEdit;

                if (lookUpEdit != null)
                {
                    if (storeNow)
                    { 
                        try
                        {
                            VersionsRevisions revisionConfig = GetCurrentVersionRevision();

                            if (revisionConfig != null && revisionConfig.RevisionDefinition != null)
                            {
                                RevDeclaration rev = isVersion ? revisionConfig.RevisionDefinition.Version : revisionConfig.RevisionDefinition.Revision;

                                if (rev.NumberingMode != revNumberingType) rev.NumberingMode = revNumberingType;
                            }
                        }
                        finally
                        {
                            // _versionRevisionAutomaticComboBoxDataSourceInit is lowered after
                            // every storing call, even if the store throws.
                            _versionRevisionAutomaticComboBoxDataSourceInit = false;
                        }
                    }

                    // A null EditValue always takes the new mode. Setting EditValue raises
                    // EditValueChanged, and the handler calls back with storeNow true; when
                    // loading a mode that means the same value is written to the model, and the
                    // second call finds the control already matching and stops.
                    if (lookUpEdit.EditValue == null || (RevNumberingType)lookUpEdit.EditValue != revNumberingType)
                    {
                        lookUpEdit.EditValue = revNumberingType;
                    }
                }
            }
            catch (System.Exception ex)
            {
                GenericDialog.ShowError(1373, this, this.Text + " (VersionRevision_Automatic_Prop_NumberingMode_LookUp_EditValueChanged)", ex.Message, ex);
                Log.Error(String.Join(this.Text + " (VersionRevision_Automatic_Prop_NumberingMode_LookUp_EditValueChanged)", ex.Message), ex);
            }
        }

        #endregion Core
    }
    #endregion
}
