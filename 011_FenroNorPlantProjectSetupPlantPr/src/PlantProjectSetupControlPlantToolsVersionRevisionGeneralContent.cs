/*
 * Lets the user pick, add, rename, duplicate, import and delete named version/revision
 * configurations held in VersionsRevisionsSettings, and edit the version and revision declarations
 * of the selected one. The editable combo box text is both the current selection and the name
 * typed for add, rename and duplicate. After each such change, FillConfigurationSelector rebuilds
 * the list and restores CurrentConfiguration. Selecting an entry pushes its RevDefinition into the
 * editors, and editor events write back through shared VersionRevision_* helpers whose isVersion
 * flag picks the version or the revision set of controls. Guard flags and temporarily detached
 * handlers stop updates made in code from re-running the change handlers, and most handlers end
 * with ValidateForOkAssignButton.
 */
using FenroNor.PlantExpressTools.PlantProjectManager;
using FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantProjectSetup.VersionRevision.Util;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// Usercontrol zur Sicht der Versions- und Revisions Konfiguration im ProjectSetup
    /// </summary>
    public partial class PlantProjectSetupControlPlantToolsVersionRevisionGeneralContent : XtraFormWithHelpButton
    {
        #region private methods

        #region Configuration

        /// <summary>
        /// Füllt die ComboBox mit den Konfigurationen.
        /// </summary>
        private void FillConfigurationSelector()
        {
            // Rebuilds the combo items from Configurations and then reselects
            // CurrentConfiguration. Any exception is logged and rethrown with a bare throw, so the
            // caller sees the original exception and stack trace.
            try
            {
                // Items and the cached _configurations are both reset before Configurations is
                // enumerated below.
                _cbeConfigurationSelector.Properties.Items.Clear();
                _configurations = null;

                // Wenn wieder keine Konfigurationen vorhanden sind, wird auch kein Eintag in der ComboBox gefüllt.
                foreach (var kvp in Configurations)
                {
                    // Each key becomes one item whose value is the configuration name, so
                    // assigning a name to EditValue further down selects the matching item.
                    ComboBoxItem cbi = new ComboBoxItem(kvp.Key);
                    _cbeConfigurationSelector.Properties.Items.Add(cbi);
                }

                // A default is chosen only when no selection is set, so a name set by add, rename,
                // duplicate or import survives the refill. Example: with A, B and C, deleting B
                // sets CurrentConfiguration to null, and the first key, A, becomes selected.
                if (string.IsNullOrEmpty(CurrentConfiguration) && Configurations != null && Configurations.Count > 0)
                {
                    CurrentConfiguration = Configurations.Keys.First();
                }
                // With no configurations, CurrentConfiguration stays empty and the box shows no
                // selection.
                this._cbeConfigurationSelector.EditValue = CurrentConfiguration;

                // Called last so the button state reflects the refilled list and the final
                // selection.
                UpdateConfigurationSelectorButtonState();
            }
            catch (Exception ex)
            {
                Log.Error($"{ex.Message}", ex);
                throw;
            }
        }

        /// <summary>
        /// Event: Konfigurationsauswahl Button wurde geklickt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnConfigurationSelector_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                // Delete, Plus and Ellipsis map directly to remove, add and import. Glyph buttons
                // are told apart by their Tag, so each Glyph button needs a non-null Tag for
                // ToString. A tag matching neither key, or any other button kind, does nothing.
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
            catch (Exception ex)
            {
                Log.Error($"{ex.Message}", ex);
                throw;
            }
        }

        /// <summary>
        /// Löscht die aktuell ausgewählte Konfiguration
        /// </summary>
        private void OnConfigurationSelector_ButtonClick_Remove()
        {
            try
            {
                // If VersionsRevisionsSettings is null, nothing is removed, but the selection is
                // still cleared and the list refilled. Clearing it to null makes
                // FillConfigurationSelector fall back to the first remaining key.
                VersionsRevisionsSettings?.Remove(CurrentConfiguration);
                CurrentConfiguration = null;
                FillConfigurationSelector();
            }
            catch (Exception ex)
            {
                Log.Error($"{ex.Message}", ex);
                throw;
            }
        }

        /// <summary>
        /// Fügt einen neue Konfiguration hinzu
        /// </summary>
        private void OnConfigurationSelector_ButtonClick_Add()
        {
            try
            {
                // The typed text, not a selected item, names the new configuration. Blank or
                // whitespace-only text makes the button do nothing at all.
                string newConfig = _cbeConfigurationSelector.Text;
                if (!string.IsNullOrWhiteSpace(newConfig))
                {
                    VersionsRevisions vr = VersionsRevisionsSettings.Add(newConfig);
                    // If Add returns null, the previous selection is kept. The list is refilled
                    // either way.
                    if (vr != null)
                    {
                        CurrentConfiguration = vr.Name;
                    }
                    FillConfigurationSelector();
                }

            }
            catch (Exception ex)
            {
                Log.Error($"{ex.Message}", ex);
                throw;
            }
        }

        /// <summary>
        /// Benennt die ausgewähle Konfiguration um.
        /// </summary>
        private void OnConfigurationSelector_ButtonClick_Rename()
        {
            try
            {
                // The typed text is the new name. The configuration that gets renamed is the
                // current one, found through GetCurrentVersionRevision and not through the text.
                string renameConfig = _cbeConfigurationSelector.Text;
                if (!string.IsNullOrWhiteSpace(renameConfig))
                {
                    VersionsRevisions vr = GetCurrentVersionRevision();
                    if (vr != null)
                    {
                        vr.Rename(renameConfig);
                        // The name is read back from vr after Rename, so the refill selects the
                        // entry under the name it now carries.
                        CurrentConfiguration = vr.Name;
                    }
                    FillConfigurationSelector();
                }
            }
            catch (Exception ex)
            {
                Log.Error($"{ex.Message}", ex);
                throw;
            }
        }

        /// <summary>
        /// Repliziert die aktuell ausgewähle Konfiguration als neue Konfiguration.
        /// </summary>
        private void OnConfigurationSelector_ButtonClick_Duplicate()
        {
            try
            {
                // The typed text names the copy, and the source is the current configuration. When
                // the current configuration or the copy is missing, the old selection stays and
                // the list is still refilled.
                string copyConfig = _cbeConfigurationSelector.Text;
                if (!string.IsNullOrWhiteSpace(copyConfig))
                {
                    VersionsRevisions currVr = GetCurrentVersionRevision();
                    if (currVr != null)
                    {
                        VersionsRevisions vrDup = currVr.CopyAs(copyConfig, false);
                        if (vrDup != null)
                        {
                            // Selects the copy so that the editors show it after the refill.
                            CurrentConfiguration = vrDup.Name;
                        }
                    }
                    FillConfigurationSelector();
                }
            }
            catch (Exception ex)
            {
                Log.Error($"{ex.Message}", ex);
                throw;
            }
        }

        /// <summary>
        /// Importiert eine vorhandene PlantProjectSetup Konfiguration
        /// </summary>
        private void OnConfigurationSelector_ButtonClick_Import()
        {
            try
            {
                // The dialog receives the existing settings and is disposed by the using block
                // whatever the outcome.
                using (VersionRevisionImportConfig imp = new VersionRevisionImportConfig(VersionsRevisionsSettings))
                {
                    imp.ShowDialog(this);
                    // Nothing is imported or refilled unless the dialog ends with OK.
                    if (imp.DialogResult == DialogResult.OK)
                    {
                        List<VersionsRevisions>? importVersionsRevisions = imp.ImportVersionsRevisions;
                        if (importVersionsRevisions != null)
                        {
                            // CurrentConfiguration is overwritten on every pass, so the last
                            // imported configuration ends up selected. An empty list leaves the
                            // selection unchanged.
                            foreach (VersionsRevisions vrI in importVersionsRevisions)
                            {
                                VersionsRevisions vr = VersionsRevisionsSettings.Add(vrI);
                                CurrentConfiguration = vr.Name;
                            }
                        }
                        FillConfigurationSelector();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error($"{ex.Message}", ex);
                throw;
            }
        }

        /// <summary>
        /// Event: Konfigurationsauswahl Liste hat sich verändert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnConfigurationSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Set before the controls are filled from the selected configuration. The finally
                // block validates only while the flag is still set and then clears it, so
                // validation runs once after the whole refresh, even when an exception is
                // rethrown.
                _setVersionDefinitionInControlInProgress = true;

                string txtSelectedItem = _cbeConfigurationSelector.Text;

                // Text is accepted only when it names an existing configuration. Typing an unknown
                // name such as "New" keeps the previous CurrentConfiguration, and the controls
                // below are refreshed from that one.
                if (!string.IsNullOrEmpty(txtSelectedItem) && Configurations != null && Configurations.Count > 0 && Configurations.ContainsKey(txtSelectedItem))
                {
                    CurrentConfiguration = txtSelectedItem;
                }

                // Refresh order is button state, colors, revision definition, then version
                // definition. Both definition methods end up calling
                // SetRevisionIsMasterVersionDefault.
                UpdateConfigurationSelectorButtonState();
                SetColorsInControl();
                SetRevisionDefinitionInControl();
                SetVersionDefinitionInControl();
            }
            catch (Exception ex)
            {
                Log.Error($"{ex.Message}", ex);
                throw;
            }
            finally
            {
                if (_setVersionDefinitionInControlInProgress)
                {
                    ValidateForOkAssignButton();
                    _setVersionDefinitionInControlInProgress = false;
                }
            }
        }

        /// <summary>
        /// Event: Konfigurationsauswahl KeyUp
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnConfigurationSelector_KeyUp(object sender, KeyEventArgs e)
        {
            // Refreshes the button state on every key release, because Add, Rename and Duplicate
            // act on the typed text.
            UpdateConfigurationSelectorButtonState();
        }
        #endregion Configuration

        /// <summary>
        /// Gibt die aktuell ausgewählte VersionsRevisionskonfiguration zurück.
        /// </summary>
        private VersionsRevisions VersionsRevisions
        {
            // Indexes VersionsRevisionsSettings by CurrentConfiguration without a null check. The
            // two Set…DefinitionInControl methods read through this property directly, while the
            // editing helpers use GetCurrentVersionRevision and test its result for null.
            get
            {
                return VersionsRevisionsSettings[CurrentConfiguration];
            }
        }

        #region local method members VersionDefinition
        /// <summary>
        /// Each handler is removed before it is added, so calling this more than once still leaves
        /// a single subscription. The Popup handler is shared with the revision lookup, and the
        /// IsMaster default-version editor is wired here as well.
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

            _versions_Automatic_Prop_NumberingMode_LookUpEdit.Popup -= OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Popup;
            _versions_Automatic_Prop_NumberingMode_LookUpEdit.Popup += OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Popup;
            _versions_Automatic_Prop_NumberingMode_LookUpEdit.EditValueChanged -= OnVersions_Automatic_Prop_NumberingMode_LookUp_EditValueChanged;
            _versions_Automatic_Prop_NumberingMode_LookUpEdit.EditValueChanged += OnVersions_Automatic_Prop_NumberingMode_LookUp_EditValueChanged;

            _revisions_IsMaster_DefaultVersion.EditValueChanged -= OnRevisions_IsMaster_DefaultVersion_EditValueChanged;
            _revisions_IsMaster_DefaultVersion.EditValueChanged += OnRevisions_IsMaster_DefaultVersion_EditValueChanged;
        }

        /// <summary>
        /// Copies the stored version declaration into the version controls by calling the shared
        /// helpers with isVersion true. Those helpers update both the declaration found through
        /// GetCurrentVersionRevision and the controls. Nothing happens when there is no
        /// RevisionDefinition or no Version declaration.
        /// </summary>
        private void SetVersionDefinitionInControl()
        {
            RevDefinition? revDef = VersionsRevisions.RevisionDefinition;
            if (revDef != null)
            {
                RevDeclaration vDecl = revDef.Version;
                if (vDecl != null)
                {
                    // Length is applied before Num_Checked because Num_Checked rebuilds the
                    // numbering-mode lookup from decl.Length. SetChecked only ticks the Num or
                    // Alpha edit, while Num_Checked also stores Numerical. The numbering-mode call
                    // passes false as its last argument, whereas the user-driven handlers pass
                    // true.
                    VersionRevision_Automatic_Checked(vDecl.Automatic, true);
                    VersionRevision_Automatic_Prop_Length_Edit_ValueChanged(vDecl.Length, true);
                    VersionRevision_Automatic_Num_SetChecked(vDecl.Numerical, true);
                    VersionRevision_Automatic_Num_Checked(vDecl.Numerical, true);
                    VersionRevision_Automatic_Prop_NumberingMode_LookUp_EditValueChanged(vDecl.NumberingMode, true, false);
                    VersionRevision_Automatic_Prop_NumberingMode_AllowOverride_Checked(vDecl.AutomaticOverrideAllow, true);

                    SetRevisionIsMasterVersionDefault(revDef.RevisionMasterVersionDefault);
                }
            }
        }

        private void OnVersions_Automatic_Prop_Length_Edit_ValueChanged(object sender, EventArgs e)
        {
            if (sender is SpinEdit sed)
            {
                // SpinEdit.Value is a decimal, and the cast truncates toward zero, so 2.7 becomes
                // a length of 2.
                VersionRevision_Automatic_Prop_Length_Edit_ValueChanged(((int)sed.Value), true);
                ValidateForOkAssignButton();
            }
        }

        /// <summary>
        /// Automatik Numerisch/Alpha behandeln
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnVersions_Automatic_Num_CheckedChanged(object sender, EventArgs e)
        {
            // Only _versions_Automatic_Num is wired to this handler, so its Checked state alone
            // decides between numeric (true) and alpha (false).
            if (sender is CheckEdit cke)
            {
                VersionRevision_Automatic_Num_Checked(cke.Checked, true);
                ValidateForOkAssignButton();
            }
        }

        private void OnVersions_Automatic_Prop_NumberingMode_LookUp_EditValueChanged(object sender, EventArgs e)
        {
            // Ignored while _versionRevisionAutomaticComboBoxDataSourceInit is set, so edit-value
            // changes during that phase are not written back. Otherwise EditValue is unboxed to
            // RevNumberingType and must hold that enum.
            if (!_versionRevisionAutomaticComboBoxDataSourceInit)
            {
                if (sender is LookUpEdit lue)
                {
                    VersionRevision_Automatic_Prop_NumberingMode_LookUp_EditValueChanged((RevNumberingType)lue.EditValue, true, true);
                    ValidateForOkAssignButton();
                }
            }
        }

        private void OnVersions_Automatic_CheckedChanged(object sender, EventArgs e)
        {
            // Reads the checkbox field directly and, unlike the revision counterpart, checks no
            // init flag.
            VersionRevision_Automatic_Checked(_versions_Automatic.Checked, true);
            ValidateForOkAssignButton();
        }

        private void OnVersionRevision_Automatic_Prop_NumberingMode_AllowOverride_CheckedChanged(object sender, EventArgs e)
        {
            VersionRevision_Automatic_Prop_NumberingMode_AllowOverride_Checked(_versions_Automatic_Prop_NumberingMode_AllowOverride.Checked, true);
            ValidateForOkAssignButton();
        }

        #endregion local method members VersionDefinition

        #region local method members RevisionDefinition

        /// <summary>
        /// Same remove-then-add pattern as the version events, so repeated calls are harmless. The
        /// revision IsMaster checkbox is wired here.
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
        /// ActivateRevisionIsMaster runs first so the IsMaster checkbox and its default-version
        /// editor match the stored flag. After that, the revision declaration is pushed through the
        /// shared helpers with isVersion false, in the same order as for versions.
        /// </summary>
        private void SetRevisionDefinitionInControl()
        {
            RevDefinition? revDef = VersionsRevisions.RevisionDefinition;
            if (revDef != null)
            {
                ActivateRevisionIsMaster(revDef.RevisionIsVersionMaster);
                RevDeclaration rDecl = revDef.Revision;
                if (rDecl != null)
                {
                    VersionRevision_Automatic_Checked(rDecl.Automatic, false);
                    VersionRevision_Automatic_Prop_Length_Edit_ValueChanged(rDecl.Length, false);
                    VersionRevision_Automatic_Num_SetChecked(rDecl.Numerical, false);
                    VersionRevision_Automatic_Num_Checked(rDecl.Numerical, false);
                    VersionRevision_Automatic_Prop_NumberingMode_LookUp_EditValueChanged(rDecl.NumberingMode, false, false);
                    VersionRevision_Automatic_Prop_NumberingMode_AllowOverride_Checked(rDecl.AutomaticOverrideAllow, false);
                }
            }
        }

        private void OnRevisions_Automatic_Prop_Length_Edit_ValueChanged(object sender, EventArgs e)
        {
            if (sender is SpinEdit sed)
            {
                // Same truncating cast as the version length handler, but applied to the revision
                // declaration.
                VersionRevision_Automatic_Prop_Length_Edit_ValueChanged(((int)sed.Value), false);
                ValidateForOkAssignButton();
            }
        }

        private void OnRevisions_Automatic_Num_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is CheckEdit cke)
            {
                // Only _revisions_Automatic_Num is wired here, so its Checked state decides
                // between numeric and alpha for revisions.
                VersionRevision_Automatic_Num_Checked(cke.Checked, false);
                ValidateForOkAssignButton();
            }
        }

        private void OnRevisions_Automatic_Prop_NumberingMode_LookUp_EditValueChanged(object sender, EventArgs e)
        {
            // Same guard as the version lookup handler. EditValue must unbox to RevNumberingType
            // when the flag is clear.
            if (!_versionRevisionAutomaticComboBoxDataSourceInit)
            {
                if (sender is LookUpEdit lue)
                {
                    VersionRevision_Automatic_Prop_NumberingMode_LookUp_EditValueChanged((RevNumberingType)lue.EditValue, false, true);
                    ValidateForOkAssignButton();
                }
            }
        }

        private void OnRevisions_Automatic_CheckedChanged(object sender, EventArgs e)
        {
            // Skipped while _versionRevisionAutomaticNumAlphaInit is set, that is, while the
            // Num/Alpha edits are being ticked in code.
            if (!_versionRevisionAutomaticNumAlphaInit)
            {
                VersionRevision_Automatic_Checked(_revisions_Automatic.Checked, false);
                ValidateForOkAssignButton();
            }
        }

        /// <summary>
        /// Brings the IsMaster checkbox and RevisionIsVersionMaster into line, assigning each only
        /// when it differs. Setting Checked raises CheckedChanged, which calls this method again.
        /// Example: stored true and checkbox false sets Checked to true; the nested call finds both
        /// equal, changes nothing and stops. Without a RevisionDefinition the checkbox is disabled
        /// and unchecked.
        /// </summary>
        private void ActivateRevisionIsMaster(bool activate)
        {
            try
            {
                VersionsRevisions vr = GetCurrentVersionRevision();
                if (vr != null)
                {
                    if (vr.RevisionDefinition != null)
                    {
                        _revisions_IsMaster.Enabled = true;
                        if (_revisions_IsMaster.Checked != activate)
                        {
                            _revisions_IsMaster.Checked = activate;
                        }
                        if (vr.RevisionDefinition.RevisionIsVersionMaster != activate)
                        {
                            vr.RevisionDefinition.RevisionIsVersionMaster = activate;
                        }

                        SetRevisionIsMasterVersionDefault(vr.RevisionDefinition.RevisionMasterVersionDefault);
                    }
                    else
                    {
                        _revisions_IsMaster.Enabled = false;
                        _revisions_IsMaster.Checked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown in a dialog and logged but not rethrown, so the caller
                // continues. The configuration button methods above rethrow instead.
                GenericDialog.ShowError(1375, this, this.Text + " /*NOXLOC*/(ActivateRevisionIsMaster)", ex.Message, ex);
                Log.Error($"{ex.Message}", ex);
            }
        }

        private void OnRevisions_IsMaster_CheckedChanged(object sender, EventArgs e)
        {
            // A user toggle goes through the same method as loading, which also writes the new
            // flag into the RevisionDefinition.
            ActivateRevisionIsMaster(_revisions_IsMaster.Checked);
            ValidateForOkAssignButton();
        }

        private void OnRevisions_Automatic_Prop_NumberingMode_AllowOverride_CheckedChanged(object sender, EventArgs e)
        {
            VersionRevision_Automatic_Prop_NumberingMode_AllowOverride_Checked(_revisions_Automatic_Prop_NumberingMode_AllowOverride.Checked, false);
            ValidateForOkAssignButton();
        }

        #endregion local method members RevisionDefinition


        #region local method members Version und Revision

        /// <summary>
        /// Writes the length into the version or revision declaration and its SpinEdit, each only
        /// when it differs. Setting spn.Value raises ValueChanged, which re-enters here with the
        /// same number. Example: stored 3 while the spin shows 2 sets the spin to 3; the nested
        /// call finds both at 3 and leaves changed false, so there is no second refill.
        /// </summary>
        private void VersionRevision_Automatic_Prop_Length_Edit_ValueChanged(int numericalLength, bool isVersion)
        {
            try
            {
                VersionsRevisions vr = GetCurrentVersionRevision();
                if (vr != null && vr.RevisionDefinition != null)
                {
                    bool changed = false;
                    RevDeclaration decl = isVersion ? vr.RevisionDefinition.Version : vr.RevisionDefinition.Revision;
                    if (decl.Length != numericalLength)
                    {
                        decl.Length = numericalLength;
                        changed = true;
                    }
                    SpinEdit spn = isVersion ? _versions_Automatic_Prop_Length_Edit : _revisions_Automatic_Prop_Length_Edit;
                    if ((int)spn.Value != numericalLength)
                    {
                        spn.Value = numericalLength;
                        changed = true;
                    }
                    if (changed)
                    {
                        // The lookup's Tag holds its list of VersionRevisionProperty. Each entry
                        // gets the new length, and the list is reassigned as DataSource and
                        // refreshed so the displayed entries follow the length. A missing or
                        // differently typed Tag skips this step.
                        LookUpEdit cbX = (isVersion ? _versions_Automatic_Prop_NumberingMode_LookUpEdit : _revisions_Automatic_Prop_NumberingMode_LookUpEdit);
                        if (cbX != null && cbX.Tag != null)
                        {
                            List<VersionRevisionProperty>? vrp = cbX.Tag as List<VersionRevisionProperty>;
                            if (vrp != null)
                            {
                                foreach (VersionRevisionProperty vri in vrp)
                                {
                                    vri.SetNumericalLength(numericalLength);
                                }
                                cbX.Properties.DataSource = vrp;
                                cbX.Refresh();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1371, this, this.Text + " " + "(VersionRevision_Automatic_Prop_Length_Edit_ValueChanged )", ex.Message, ex);
                Log.Error($"{ex.Message}", ex);
            }
        }



        /// <summary>
        /// BehandeltVersionsCheckBoxAutomaticAlpha.Checked – aus Sicht einer Check-Box-Varibale
        /// </summary>
        private void VersionRevision_Automatic_Num_SetChecked(bool isChecked, bool isVersion)
        {
            try
            {
                VersionsRevisions vr = GetCurrentVersionRevision();
                if (vr != null && vr.RevisionDefinition != null)
                {
                    try
                    {
                        _versionRevisionAutomaticNumAlphaInit = true;
                        CheckEdit cke = null;
                        if (isVersion)
                        {
                            _versions_Automatic_Num.CheckedChanged -= OnVersions_Automatic_Num_CheckedChanged;
                            cke = isChecked ? _versions_Automatic_Num : _versions_Automatic_Alpha;
                        }
                        else
                        {
                            _revisions_Automatic_Num.CheckedChanged -= OnRevisions_Automatic_Num_CheckedChanged;
                            cke = isChecked ? _revisions_Automatic_Num : _revisions_Automatic_Alpha;
                        }
                        if (cke != null)
                        {
                            cke.Checked = true;
                        }
                    }
                    finally
                    {
                        // The inner finally clears the flag before the outer finally reattaches
                        // the handler, even if ticking the edit throws.
                        _versionRevisionAutomaticNumAlphaInit = false;
                    }
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1378, this, this.Text + " (" + "VersionRevision_Automatic_Num_SetChecked" + ")", ex.Message, ex);
                Log.Error($"{ex.Message}", ex);
            }
            finally
            {
                // Runs even when vr or its RevisionDefinition is missing. Remove-then-add leaves
                // exactly one subscription whether or not the handler had been detached.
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
        /// Stores Numerical in the chosen declaration and rebuilds the numbering-mode lookup for
        /// numeric or alpha using decl.Length. It then ticks Num or Alpha while both Num handlers
        /// are detached.
        /// </summary>
        private void VersionRevision_Automatic_Num_Checked(bool isChecked, bool isVersion)
        {
            try
            {
                VersionsRevisions vr = GetCurrentVersionRevision();
                if (vr != null && vr.RevisionDefinition != null)
                {
                    RevDeclaration decl = isVersion ? vr.RevisionDefinition.Version : vr.RevisionDefinition.Revision;
                    decl.Numerical = isChecked;
                    // Must run after decl.Length is set, because the lookup content is built from
                    // that length.
                    VersionRevision_Automatic_Prop_NumberingMode_LookUp_SetContent(isChecked, isVersion, decl.Length, out LookUpEdit luie);
                    try
                    {
                        // Both version and revision handlers are detached regardless of isVersion,
                        // and both are reattached with remove-then-add in the finally block below.
                        // Nothing is detached when vr or its RevisionDefinition is missing.
                        _versions_Automatic_Num.CheckedChanged -= OnVersions_Automatic_Num_CheckedChanged;
                        _revisions_Automatic_Num.CheckedChanged -= OnRevisions_Automatic_Num_CheckedChanged;
                        _versionRevisionAutomaticNumAlphaInit = true;
                        CheckEdit cke = null;
                        if (isVersion)
                        {
                            cke = isChecked ? _versions_Automatic_Num : _versions_Automatic_Alpha;
                        }
                        else
                        {
                            cke = isChecked ? _revisions_Automatic_Num : _revisions_Automatic_Alpha;
                        }
                        if (cke != null)
                        {
                            cke.Checked = true;
                        }
                    }
                    finally
                    {
                        _versionRevisionAutomaticNumAlphaInit = false;
                        _versions_Automatic_Num.CheckedChanged -= OnVersions_Automatic_Num_CheckedChanged;
                        _versions_Automatic_Num.CheckedChanged += OnVersions_Automatic_Num_CheckedChanged;
                        _revisions_Automatic_Num.CheckedChanged -= OnRevisions_Automatic_Num_CheckedChanged;
                        _revisions_Automatic_Num.CheckedChanged += OnRevisions_Automatic_Num_CheckedChanged;
                    }
                }
            }
            catch (Exception ex)
            {
                // Like the other shared helpers, this shows and logs the error without rethrowing,
                // so the calling handler still goes on to ValidateForOkAssignButton.
                GenericDialog.ShowError(1372, this, this.Text + " (" + "VersionRevision_Automatic_Num_Checked" + ")", ex.Message, ex);
                Log.Error($"{ex.Message}", ex);
            }
        }

        #endregion local method members Version und Revision

        #endregion private methods
    }
}
