/*
 * A DevExpress user control with eight check boxes under four bold captions, each box bound to one
 * boolean flag of a SpecDrivenOptionsSyncInfo object. SetSyncInfo pushes every flag into its box.
 * One CheckedChanged handler per box writes the user's change back into that same object, so edits
 * reach the caller's object at once. Captions come from the resources and are reloaded on each
 * language-change event until the control is disposed.
 */
using System;

using log4net;

using DevExpress.XtraEditors;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSyncCommon {
    #pragma warning disable 1591

    public partial class SpecDrivenOptionsSyncInfoEditor : XtraUserControl {
        /// <summary>
        /// Object edited in place by the handlers; while it is null, every handler does nothing.
        /// </summary>
        private SpecDrivenOptionsSyncInfo _syncInfo;  // sync information representated by this editor

        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        public SpecDrivenOptionsSyncInfoEditor() {
            // Unsubscribing first prevents a double subscription. The Disposed lambda detaches the
            // handler so the static event stops holding the control and calling Localize on it
            // after disposal.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            this.Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();
            // Runs after InitializeComponent, because the controls are created there, and
            // overrides the designer's fixed captions.
            Localize();
        }

        #endregion

        #region Implementation of public methods and properties

        #region Public methods

        /// <summary>
        /// Sets sync information that should be represended by this editor
        /// </summary>
        /// <param name="syncInfo">sync information to be represented by this editor</param>
        public void SetSyncInfo(SpecDrivenOptionsSyncInfo syncInfo) {
            // Assigned before the boxes change, so any CheckedChanged raised below writes the same
            // value back into the new object rather than into the old one.
            _syncInfo = syncInfo;

            // One flag drives every box: with null, each box is disabled and unchecked, and &&
            // keeps the property reads off the null object. Example: an object with only
            // SynchronizeSettings true leaves all eight boxes enabled and only _chkSettingsSync
            // checked.
            bool isSyncInfoSet = _syncInfo != null;

            this._chkAddConfig.Enabled = isSyncInfoSet;
            this._chkAddConfig.Checked = isSyncInfoSet && _syncInfo.AddConfigurationFiles;

            this._chkRemoveConfig.Enabled = isSyncInfoSet;
            this._chkRemoveConfig.Checked = isSyncInfoSet && _syncInfo.RemoveConfigurationFiles;

            this._chkOverwriteConfig.Enabled = isSyncInfoSet;
            this._chkOverwriteConfig.Checked = isSyncInfoSet && _syncInfo.OverwriteConfigurationFiles;

            this._chkOverwriteDataSource.Enabled = isSyncInfoSet;
            this._chkOverwriteDataSource.Checked = isSyncInfoSet && _syncInfo.OverwriteDataSourceFile;

            this._chkTreeSync.Enabled = isSyncInfoSet;
            this._chkTreeSync.Checked = isSyncInfoSet && _syncInfo.SynchronizeTreeSettings;

            this._chkSettingsSync.Enabled = isSyncInfoSet;
            this._chkSettingsSync.Checked = isSyncInfoSet && _syncInfo.SynchronizeSettings;

            this._chkAddRel.Enabled = isSyncInfoSet;
            this._chkAddRel.Checked = isSyncInfoSet && _syncInfo.AddRelationshipTypes;

            this._chkRemoveRel.Enabled = isSyncInfoSet;
            this._chkRemoveRel.Checked = isSyncInfoSet && _syncInfo.RemoveRelationshipTypes;
        }

        /// <summary>
        /// Localizes control - refreshes all texts to the current interface language
        /// </summary>
        public void Localize() {
            this._mainGroupBox.Text = PlantToolsResources.SyncOptions_MainGroupBox_Text;

            this._lblConfigFiles.Text = PlantToolsResources.SyncOptions_LblSpecDriven_ConfigFiles_Text;
            this._chkAddConfig.Text = PlantToolsResources.SyncOptions_ChkAddConfig_Text;
            this._chkRemoveConfig.Text = PlantToolsResources.SyncOptions_ChkRemoveConfig_Text;
            this._chkOverwriteConfig.Text = PlantToolsResources.SyncOptions_ChkOverwriteConfig_Text;
            this._chkOverwriteDataSource.Text = PlantToolsResources.SyncOptions_ChkOverwritePipeSpec_Text;

            this._lblTreeSettings.Text = PlantToolsResources.SyncOptions_LblSpecDriven_TreeSettings_Text;
            // The tree-settings and settings boxes share one caption; the bold labels above them
            // tell the two apart.
            this._chkTreeSync.Text = PlantToolsResources.SyncOptions_ChkSync_Text;

            this._lblSettings.Text = PlantToolsResources.SyncOptions_LblSpecDriven_Settings_Text;
            this._chkSettingsSync.Text = PlantToolsResources.SyncOptions_ChkSync_Text;

            this._lblRelTypes.Text = PlantToolsResources.SyncOptions_LblRelTypes_Text;
            this._chkAddRel.Text = PlantToolsResources.SyncOptions_ChkAddRel_Text;
            this._chkRemoveRel.Text = PlantToolsResources.SyncOptions_ChkRemoveRel_Text;
        }

        #endregion

        #region Public properties

        private static ILog Log {
            get => LogHelper.Log();
        }

        #endregion

        #endregion

        #region Implementation of private methods and properties

        #region Event handlers

        private void OnCurrentLanguageChanged(object sender, EventArgs e) {
            Localize();
        }

        /// <summary>
        /// Each handler copies one box into its matching property. The null check matters because
        /// SetSyncInfo(null) unchecks boxes, which can raise these events with no object attached.
        /// </summary>
        private void OnConfigAddChk_CheckedChanged(object sender, EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.AddConfigurationFiles = _chkAddConfig.Checked;
            }
        }

        private void OnConfigRemoveChk_CheckedChanged(object sender, EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.RemoveConfigurationFiles = _chkRemoveConfig.Checked;
            }
        }

        private void OnOverwriteDataSourceFileChk_CheckedChanged(object sender, EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.OverwriteDataSourceFile = _chkOverwriteDataSource.Checked;
            }
        }

        private void OnConfigOverwriteChk_CheckedChanged(object sender, EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.OverwriteConfigurationFiles = _chkOverwriteConfig.Checked;
            }
        }

        private void OnTreeSyncChk_CheckedChanged(object sender, EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SynchronizeTreeSettings = _chkTreeSync.Checked;
            }
        }

        private void OnSettingsSyncChk_CheckedChanged(object sender, EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SynchronizeSettings = _chkSettingsSync.Checked;
            }
        }

        private void OnRelAddChk_CheckedChanged(object sender, EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.AddRelationshipTypes = _chkAddRel.Checked;
            }
        }

        /// <summary>
        /// Adding an option takes a handler like this, wiring in the designer file, a line in
        /// SetSyncInfo and a caption in Localize.
        /// </summary>
        private void OnRelRemoveChk_CheckedChanged(object sender, EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.RemoveRelationshipTypes = _chkRemoveRel.Checked;
            }
        }

        #endregion

        #endregion
    }
    #pragma warning restore 1591
}
