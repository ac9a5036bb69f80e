/*
 * Keeps the numbering settings and revision colours of the current VersionsRevisions configuration
 * in step with the DevExpress editors on this form. Each numbering method takes an isVersion flag
 * that picks both the version or revision editor and the matching RevDeclaration (Version or
 * Revision) of the configuration's RevisionDefinition. Numbering-mode lookups are filled with a
 * filtered list of RevNumberingType values, and their popup is widened and closed by a 500 ms
 * timer once the mouse has left it. The colour pickers are loaded from default and current
 * settings, and their change handlers write the ARGB values back. Most setters compare before
 * assigning, so an unchanged value is not written again, and several end with
 * ValidateForOkAssignButton.
 */
using FenroNor.PlantProjectConfig.Configs.BaseData;
using FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantProjectConfig.Persistence;
using FenroNor.PlantProjectConfig.Persistence.Backup;
using FenroNor.PlantProjectConfig.Persistence.OpenConfig;
using FenroNor.PlantProjectSetup.Common;
using FenroNor.PlantProjectSetup.Controls;
using FenroNor.PlantProjectSetup.Controls.PathWithFile;
using FenroNor.PlantProjectSetup.Controls.ProjectProperties.PropertyPages;
using FenroNor.PlantProjectSetup.Modifications.ConfigProperties;
using FenroNor.PlantProjectSetup.Modifications.ConfigProperties.VersionRevision;
using FenroNor.PlantProjectSetup.Repository.ACPlantProjectSetupDataSetTableAdapters;
using FenroNor.PlantProjectSetup.VersionRevision;
using FenroNor.PlantProjectSetup.VersionRevision.Util;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using log4net;
using PlantToolsCommon.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// PlantProjectSetupControlPlantToolsVersionRevisionGeneralContent
    /// </summary>
    public partial class PlantProjectSetupControlPlantToolsVersionRevisionGeneralContent : PlantToolsCommon.XtraFormWithHelpButton
    {
        /// <summary>
        /// Applies a numbering type to the version or revision lookup. When storeNow is true it
        /// first writes the type into the matching RevDeclaration of the current configuration,
        /// then sets the lookup's EditValue if it differs. Any exception is shown in an error
        /// dialog and logged rather than passed to the caller.
        /// </summary>
        private void VersionRevision_Automatic_Prop_NumberingMode_LookUp_EditValueChanged(PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType revNumberingType, bool isVersion, bool storeNow = false)
        {
            try
            {
                // The same isVersion flag later selects Version or Revision, so the editor and the
                // stored declaration always refer to the same side.
                LookUpEdit lookUpEdit = (isVersion ? _versions_Automatic_Prop_NumberingMode_LookUpEdit : _revisions_Automatic_Prop_NumberingMode_LookUpEdit);
                if (lookUpEdit != null)
                {
                    if (storeNow)
                    {
                        try
                        {
                            PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions versionsRevisions = GetCurrentVersionRevision();
                            // A missing configuration or RevisionDefinition only skips the store;
                            // the lookup below is still updated to the given type.
                            if (versionsRevisions != null && versionsRevisions.RevisionDefinition != null)
                            {
                                RevDeclaration revDeclaration = (isVersion ? versionsRevisions.RevisionDefinition.Version : versionsRevisions.RevisionDefinition.Revision);

                                if (revDeclaration.NumberingMode != revNumberingType)
                                {
                                    revDeclaration.NumberingMode = revNumberingType;
                                }
                            }
                        }
                        finally
                        {
                            // Runs whether or not the store succeeded, so the init flag ends up
                            // false after a storeNow call.
                            _versionRevisionAutomaticComboBoxDataSourceInit = false;
                        }
                    }

                    // The null test comes first because unboxing a null EditValue to
                    // RevNumberingType would throw.
                    if (lookUpEdit.EditValue == null || (RevNumberingType)lookUpEdit.EditValue != revNumberingType)
                    {
                        lookUpEdit.EditValue = revNumberingType;
                    }
                }
            }
            catch (Exception ex)
            {
                // Passed to GenericDialog.ShowError together with a caption made of the form text
                // and this method's name.
                const int errorLabel = 1373;
                string messageCaption = Text + " (VersionRevision_Automatic_Prop_NumberingMode_LookUp_EditValueChanged)";
                GenericDialog.ShowError(errorLabel, this, messageCaption, ex.Message, ex);
                Log.Error(string.Join(messageCaption, ex.Message), ex);
            }
        }

        /// <summary>
        /// Builds the choice list for a numbering-mode lookup and binds it to the version or
        /// revision editor, returning the list and the editor through the out parameter. Each
        /// RevNumberingType value except the two label members is kept when its IsNumberFormat
        /// result equals isNumber; every entry carries numericalLength and the project settings
        /// accessor.
        /// </summary>
        private List<VersionRevisionProperty> VersionRevision_Automatic_Prop_NumberingMode_LookUp_SetContent(bool isNumber, bool isVersion, int numericalLength, out LookUpEdit lookUpEdit)
        {
            // An out parameter must be assigned on every path before return.
            lookUpEdit = null;

            List<VersionRevisionProperty> revisionAutoModeDataSource = null;

            lookUpEdit = isVersion ? _versions_Automatic_Prop_NumberingMode_LookUpEdit : _revisions_Automatic_Prop_NumberingMode_LookUpEdit;
            revisionAutoModeDataSource = new List<VersionRevisionProperty>();

            foreach (RevNumberingType revNumberingType in Enum.GetValues(typeof(RevNumberingType)))
            {
                // These two enum members are never offered as choices, whatever isNumber is.
                if (revNumberingType == RevNumberingType.XXX_Label_str || revNumberingType == RevNumberingType.YYY_Label_str)
                {
                    continue;
                }
                // For example, with isNumber true only numeric formats are listed; with false only
                // the non-numeric ones, so the two lists never share a value.
                if (RevNumberingTypeMethods.IsNumberFormat(revNumberingType) == isNumber)
                {
                    revisionAutoModeDataSource.Add(new VersionRevisionProperty(revNumberingType, RevNumberingTypeMethods.GetDisplayName(revNumberingType), numericalLength, VersionsRevisionsSettings.PrjCategorizedPropsAccessor));
                }
            }

            // The flag is true only while the data source and member names are being replaced
            // below and is reset before returning.
            _versionRevisionAutomaticComboBoxDataSourceInit = true;

            lookUpEdit.Properties.DataSource = new BindingSource(revisionAutoModeDataSource, null); //Bug! BindingSource is requierd to display DataSource correctly
            lookUpEdit.Properties.DataSource = revisionAutoModeDataSource;
            // DisplayValue and RevNumberingType must match property names of
            // VersionRevisionProperty for the editor to show text and hold the enum as its value.
            lookUpEdit.Properties.DisplayMember = "DisplayValue";
            lookUpEdit.Properties.ValueMember = "RevNumberingType";
            // Shows at most ten rows: 4 entries give 4 rows, 14 entries give 10 and a scroll bar;
            // an empty list gives 0.
            lookUpEdit.Properties.DropDownRows = revisionAutoModeDataSource.Count <= 10 ? revisionAutoModeDataSource.Count : 10;
            // The same list object is kept in Tag, so code reading Tag sees exactly what the
            // editor is bound to.
            lookUpEdit.Tag = revisionAutoModeDataSource;


            _versionRevisionAutomaticComboBoxDataSourceInit = false;

            return revisionAutoModeDataSource;
        }

        /// <summary>
        /// Runs when a numbering-mode lookup opens its popup. It detaches the mouse handlers from
        /// any previously remembered popup form, remembers the sending editor and its popup form,
        /// widens the popup and attaches MouseLeave and MouseHover handlers. A fresh timer is
        /// created but not started; MouseLeave starts it.
        /// </summary>
        private void OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Popup(object sender, EventArgs e)
        {
            if (_versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm != null)
            {
                // Removing the handlers from the old form first keeps a reopened popup from
                // receiving each event more than once.
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm.MouseLeave -= OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_MouseLeave;
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm.MouseHover -= OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_MouseHover;
            }

            // A sender that is not a LookUpEdit yields null, and then no sizing, handlers or timer
            // are set up.
            _versionRevisionAutomaticPropNumberingModeLookUpEdit = (sender as LookUpEdit);

            if (_versionRevisionAutomaticPropNumberingModeLookUpEdit != null)
            {
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm = _versionRevisionAutomaticPropNumberingModeLookUpEdit.GetPopupEditForm();
                if (_versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm != null)
                {
                    _versionRevisionAutomaticPropNumberingModeLookUpEdit.Properties.BestFit();
                    // Width is the best-fit width of the first column plus the scroll bar, never
                    // less than the editor: a 120 px column with a 17 px scroll bar gives 137,
                    // which an editor 200 px wide raises to 200.
                    int length = _versionRevisionAutomaticPropNumberingModeLookUpEdit.Properties.Columns[0].Width + SystemInformation.VerticalScrollBarWidth;
                    if (length < _versionRevisionAutomaticPropNumberingModeLookUpEdit.Width)
                    {
                        length = _versionRevisionAutomaticPropNumberingModeLookUpEdit.Width;
                    }
                    _versionRevisionAutomaticPropNumberingModeLookUpEdit.PopupWindow.Width = length;

                    _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm.MouseLeave += OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_MouseLeave;
                    _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm.MouseHover += OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_MouseHover;

                    // Timer to autoclose it if no mouse action happens
                    if (_versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer != null)
                    {
                        // The previous timer is unhooked, stopped and disposed before being
                        // replaced, so its Tick cannot close the new popup.
                        _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer.Tick -= OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Timer_Tick;
                        _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer.Stop();
                        _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer.Dispose();
                    }
                    // This is the Windows Forms timer, so Tick runs on the UI thread and may touch
                    // the controls directly.
                    _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer = new Timer();
                    _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer.Interval = 500;
                    _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer.Tick += OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Timer_Tick;
                }
            }
        }

        /// <summary>
        /// Starts the countdown when the mouse leaves the popup form; the first Tick follows 500 ms
        /// later.
        /// </summary>
        private void OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_MouseLeave(object sender, EventArgs e)
        {
            _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer.Start();
        }

        private void OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_MouseHover(object sender, EventArgs e)
        {
            // Null-conditional because the Tick handler sets the timer field to null after closing
            // the popup.
            _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer?.Stop();
        }

        /// <summary>
        /// Fires every 500 ms after the mouse has left the popup. If the pointer is over the
        /// versions lookup editor or over the popup form, it returns and the timer keeps ticking;
        /// otherwise it detaches the mouse handlers, stops and drops the timer, closes the popup
        /// and clears the remembered editor and form.
        /// </summary>
        private void OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Timer_Tick(object sender, EventArgs e)
        {
            // GetValueOrDefault turns a null editor into false, so a missing control counts as not
            // containing the pointer.
            bool popupLookUpEditControlContainsMousePosition = (_versions_Automatic_Prop_NumberingMode_LookUpEdit?.ClientRectangle.Contains(_versions_Automatic_Prop_NumberingMode_LookUpEdit.PointToClient(Control.MousePosition))).GetValueOrDefault();
            bool popupLookUpEditFormContainsMousePosition = (_versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm?.ClientRectangle.Contains(_versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm.PointToClient(Control.MousePosition))).GetValueOrDefault();
            bool containsMousePosition = popupLookUpEditControlContainsMousePosition || popupLookUpEditFormContainsMousePosition;

            if (containsMousePosition)
            {
                // The timer is not stopped here, so the check repeats on each tick until the
                // pointer is outside both areas.
                return;
            }

            if (_versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm != null)
            {
                // Removing a newly created delegate for the same method removes the handler
                // attached in the popup handler, since delegates compare by target and method.
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm.MouseLeave -= new System.EventHandler(OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_MouseLeave);
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm.MouseHover -= new System.EventHandler(OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_MouseHover);
            }

            if (_versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer != null)
            {
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer.Tick -= OnVersionRevision_Automatic_Prop_NumberingMode_LookUp_PopupLookUpEditForm_Timer_Tick;
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer.Stop();
                // With the field null, the next popup creates a new timer instead of reusing this
                // one.
                _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditFormTimer = null;
            }

            // Closes the popup of the editor that opened it, not necessarily the versions lookup
            // tested above.
            _versionRevisionAutomaticPropNumberingModeLookUpEdit?.ClosePopup();

            // Clearing both fields leaves the next popup no old form to detach from.
            _versionRevisionAutomaticPropNumberingModeLookUpPopupLookUpEditForm = null;
            _versionRevisionAutomaticPropNumberingModeLookUpEdit = null;
        }

        /// <summary>
        /// Stores the Automatic flag for version or revision and mirrors it in the Automatic/Manual
        /// check pair, keeping them opposite. It then refreshes the master-version default and the
        /// allow-override box, whose enabled state depends on Automatic.
        /// </summary>
        private void VersionRevision_Automatic_Checked(bool isChecked, bool isVersion)
        {
            try
            {
                PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions versionsRevisions = GetCurrentVersionRevision();
                if (versionsRevisions != null && versionsRevisions.RevisionDefinition != null)
                {
                    RevDeclaration revDeclaration = isVersion ? versionsRevisions.RevisionDefinition.Version : versionsRevisions.RevisionDefinition.Revision;
                    if (revDeclaration.Automatic != isChecked)
                    {
                        revDeclaration.Automatic = isChecked;
                    }

                    CheckEdit revisionCheckEdit = isVersion ? _versions_Automatic : _revisions_Automatic;
                    // The Manual box is set only when the Automatic box actually changes, so the
                    // two stay inverse of each other.
                    if (revisionCheckEdit.Checked != isChecked)
                    {
                        revisionCheckEdit.Checked = isChecked;
                        CheckEdit revisionManualCheckEdit = isVersion ? _versions_Manual : _revisions_Manual;
                        revisionManualCheckEdit.Checked = !isChecked;
                    }

                    // Passes the stored default back in: the value is unchanged, but the field's
                    // enabled state is recomputed from the new Version.Automatic.
                    SetRevisionIsMasterVersionDefault(versionsRevisions.RevisionDefinition.RevisionMasterVersionDefault);
                    // Re-applies the stored override setting so that the override box's Enabled
                    // follows the Automatic value just written.
                    VersionRevision_Automatic_Prop_NumberingMode_AllowOverride_Checked(revDeclaration.AutomaticOverrideAllow, isVersion);
                }
            }
            catch (Exception ex)
            {
                const int traceId = 266;
                Control control = this;
                string messageCaption = $"{Text} ({nameof(VersionRevision_Automatic_Checked)})";
                GenericDialog.ShowError(traceId, control, messageCaption, ex.Message, ex);
                Log.Error(string.Join(messageCaption, ex.Message), ex);
            }
        }

        /// <summary>
        /// Writes a master-version default into both the text editor and RevisionDefinition, then
        /// decides whether the field and its label may be edited and revalidates the OK button.
        /// </summary>
        private void SetRevisionIsMasterVersionDefault(string value)
        {
            try
            {
                PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions versionsRevisions = GetCurrentVersionRevision();
                if (versionsRevisions != null)
                {
                    bool isEnabled = false;
                    if (versionsRevisions.RevisionDefinition != null)
                    {
                        // Only temporary; the final Enabled state is set from isEnabled further
                        // down.
                        _revisions_IsMaster_DefaultVersion.Enabled = true;

                        // If the EditValueChanged handler below is attached, this assignment calls
                        // back into this method with the same text, and the comparisons here end
                        // that second pass without further changes.
                        if (_revisions_IsMaster_DefaultVersion.Text != value)
                        {
                            _revisions_IsMaster_DefaultVersion.Text = value;
                        }

                        if (versionsRevisions.RevisionDefinition.RevisionMasterVersionDefault != value)
                        {
                            versionsRevisions.RevisionDefinition.RevisionMasterVersionDefault = value;
                        }

                        // Editable only when revisions use a version as master and versions are
                        // numbered manually: master true with manual versions enables the field;
                        // automatic versions disable it.
                        if (versionsRevisions.RevisionDefinition.RevisionIsVersionMaster)
                        {
                            if (!versionsRevisions.RevisionDefinition.Version.Automatic)
                            {
                                isEnabled = true;
                            }
                        }
                    }

                    // With no RevisionDefinition, isEnabled stays false and both label and field
                    // are disabled.
                    _revisions_IsMaster_DefaultVersion_Label.Enabled = isEnabled;
                    _revisions_IsMaster_DefaultVersion.Enabled = isEnabled;
                    ValidateForOkAssignButton();
                }
            }
            catch (Exception ex)
            {
                const int traceId = 1376;
                string messageCaption = Text + " /*NOXLOC*/(SetRevisionIsMasterVersionDefault)";
                GenericDialog.ShowError(traceId, this, messageCaption, ex.Message, ex);
                Log.Error(string.Join(messageCaption, ex.Message), ex);
            }
        }

        /// <summary>
        /// Pushes the text typed into the master-version default into the configuration.
        /// </summary>
        private void OnRevisions_IsMaster_DefaultVersion_EditValueChanged(object sender, EventArgs e)
        {
            SetRevisionIsMasterVersionDefault(_revisions_IsMaster_DefaultVersion.Text);
            ValidateForOkAssignButton();
        }

        /// <summary>
        /// Mirrors an allow-override value into the version or revision check box and into the
        /// matching RevDeclaration. The box is enabled only when that declaration is Automatic, and
        /// disabled when there is no RevisionDefinition.
        /// </summary>
        private void VersionRevision_Automatic_Prop_NumberingMode_AllowOverride_Checked(bool isChecked, bool isVersion)
        {
            try
            {
                PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions versionsRevisions = GetCurrentVersionRevision();
                if (versionsRevisions != null)
                {
                    bool isEnabled = false;
                    CheckEdit checkEdit = isVersion ? _versions_Automatic_Prop_NumberingMode_AllowOverride : _revisions_Automatic_Prop_NumberingMode_AllowOverride;
                    if (versionsRevisions.RevisionDefinition != null)
                    {
                        RevDeclaration revDeclaration = isVersion ? versionsRevisions.RevisionDefinition.Version : versionsRevisions.RevisionDefinition.Revision;
                        // Overriding only applies to automatic numbering, so a manual declaration
                        // leaves the box disabled while keeping its value.
                        isEnabled = (revDeclaration.Automatic);

                        if (checkEdit.Checked != isChecked)
                        {
                            checkEdit.Checked = isChecked;
                        }

                        if (revDeclaration.AutomaticOverrideAllow != isChecked)
                        {
                            revDeclaration.AutomaticOverrideAllow = isChecked;
                        }
                    }

                    checkEdit.Enabled = isEnabled;
                }
            }
            catch (Exception ex)
            {
                const int traceId = 1377;
                string messageCaption = Text + " (VersionRevision_Automatic_Prop_NumberingMode_AllowOverride_Checked)";
                GenericDialog.ShowError(traceId, this, messageCaption, ex.Message, ex);
                Log.Error(string.Join(messageCaption, ex.Message), ex);
            }
        }

        // Colors...
        /// <summary>
        /// InitColorDefinitionEvents
        /// </summary>
        private void InitColorDefinitionEvents()
        {
            // remove handler
            _revisionsAddedObjectsColorEdit.EditValueChanged -= OnRevisionsAddedObjectsColorEdit_EditValueChanged;
            // initiate handler
            _revisionsAddedObjectsColorEdit.EditValueChanged += OnRevisionsAddedObjectsColorEdit_EditValueChanged;

            // remove handler
            _revisionsDeletedObjectsColorEdit.EditValueChanged -= OnRevisionsDeletedObjectsColorEdit_EditValueChanged;
            // initiate handler
            _revisionsDeletedObjectsColorEdit.EditValueChanged += OnRevisionsDeletedObjectsColorEdit_EditValueChanged;

            // remove handler
            _revisionsChangedDataColorEdit.EditValueChanged -= OnRevisionsChangedDataColorEdit_EditValueChanged;
            // initiate handler
            _revisionsChangedDataColorEdit.EditValueChanged += OnRevisionsChangedDataColorEdit_EditValueChanged;

            // remove handler
            _revisionsIncreaseColorEdit.EditValueChanged -= OnRevisionsIncreaseColorEdit_EditValueChanged;
            // initiate handler
            _revisionsIncreaseColorEdit.EditValueChanged += OnRevisionsIncreaseColorEdit_EditValueChanged;

            // remove handler
            _revisionsDecreaseColorEdit.EditValueChanged -= OnRevisionsDecreaseColorEdit_EditValueChanged;
            // initiate handler
            _revisionsDecreaseColorEdit.EditValueChanged += OnRevisionsDecreaseColorEdit_EditValueChanged;
        }

        /// <summary>
        /// SetColorsInControl
        /// </summary>
        private void SetColorsInControl()
        {
            // Attention => first initialize all default colors
            _revisionsAddedObjectsColorEdit.Properties.AutomaticColor = Color.FromArgb(SettingsColors.DefaultStatus011Color);
            // Each picker's automatic colour comes from a fixed default setting, independent of
            // the project's stored colours.
            _revisionsDeletedObjectsColorEdit.Properties.AutomaticColor = Color.FromArgb(SettingsColors.DefaultStatus012Color);
            _revisionsChangedDataColorEdit.Properties.AutomaticColor = Color.FromArgb(SettingsColors.DefaultStatus013Color);
            _revisionsIncreaseColorEdit.Properties.AutomaticColor = Color.FromArgb(SettingsColors.DefaultStatus014Color);
            _revisionsDecreaseColorEdit.Properties.AutomaticColor = Color.FromArgb(SettingsColors.DefaultStatus015Color);

            // The stored ARGB integers are loaded after the defaults; if the change handlers are
            // already attached, each assignment here also stores its value straight back through
            // StoreColorsFromControl.
            _revisionsAddedObjectsColorEdit.EditValue = Color.FromArgb(VersionsRevisions.SettingsColors.Status011Color);
            _revisionsDeletedObjectsColorEdit.EditValue = Color.FromArgb(VersionsRevisions.SettingsColors.Status012Color);
            _revisionsChangedDataColorEdit.EditValue = Color.FromArgb(VersionsRevisions.SettingsColors.Status013Color);
            _revisionsIncreaseColorEdit.EditValue = Color.FromArgb(VersionsRevisions.SettingsColors.Status014Color);
            _revisionsDecreaseColorEdit.EditValue = Color.FromArgb(VersionsRevisions.SettingsColors.Status015Color);
        }

        /// <summary>
        /// StoreColorsFromControl
        /// </summary>
        /// <param name="colorPickEditControl"></param>
        private void StoreColorsFromControl(ColorPickEdit colorPickEditControl = null)
        {
            // A null argument stores all five colours; passing one picker stores only that
            // picker's colour, e.g. the deleted-objects editor updates Status012Color alone.
            if (colorPickEditControl == null || colorPickEditControl == _revisionsAddedObjectsColorEdit)
            {
                // The cast expects EditValue to hold a Color; ToArgb packs alpha, red, green and
                // blue into the int kept in the settings.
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

            // Revalidated after every store, whether one colour or all five changed.
            ValidateForOkAssignButton();
        }

        /// <summary>
        /// OnRevisionsAddedObjectsColorEdit_EditValueChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRevisionsAddedObjectsColorEdit_EditValueChanged(object sender, EventArgs e)
        {
            // If sender is not a ColorPickEdit, the cast yields null and all five colours are
            // stored.
            StoreColorsFromControl(sender as ColorPickEdit);
        }

        /// <summary>
        /// OnRevisionsDeletedObjectsColorEdit_EditValueChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRevisionsDeletedObjectsColorEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Stores only the deleted-objects colour when raised by that picker.
            StoreColorsFromControl(sender as ColorPickEdit);
        }

        /// <summary>
        /// OnRevisionsChangedDataColorEdit_EditValueChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRevisionsChangedDataColorEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Stores only the changed-data colour when raised by that picker.
            StoreColorsFromControl(sender as ColorPickEdit);
        }

        /// <summary>
        /// OnRevisionsIncreaseColorEdit_EditValueChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRevisionsIncreaseColorEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Stores only the increase colour when raised by that picker.
            StoreColorsFromControl(sender as ColorPickEdit);
        }

        /// <summary>
        /// OnRevisionsDecreaseColorEdit_EditValueChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRevisionsDecreaseColorEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Stores only the decrease colour when raised by that picker.
            StoreColorsFromControl(sender as ColorPickEdit);
        }
    }
}
