/*
 * Shows six check boxes that edit the flags of one LinkOptionsSyncInfo object. SetSyncInfo stores
 * the object and copies its flags into the boxes, and each CheckedChanged handler writes its box's
 * state back to that same object, so edits take effect at once with no save step. Captions come
 * from PlantToolsResources through Localize, which runs at construction and again whenever the
 * shared language-changed event fires.
 */
using System;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSyncCommon
{
    public partial class LinkOptionsSyncInfoEditor : DevExpress.XtraEditors.XtraUserControl
    {
        // Used to edit the information in the LinkOptionsSyncInfo class.
        private LinkOptionsSyncInfo _syncInfo;

        private static log4net.ILog Log { get { return LogHelper.Log();} }

        /// <summary>
        /// Default constructor.  This control is used when editing synchronization
        /// options that have link synchronization options.
        /// </summary>
        public LinkOptionsSyncInfoEditor()
        {
            // Removing before adding keeps the handler registered only once on the static event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // The static event holds a reference to this control, so unsubscribing on Disposed
            // lets a disposed editor be collected and stops Localize from running on it.
            this.Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // Localize must come after InitializeComponent because it writes to controls created
            // there; it replaces the designer's English captions.
            InitializeComponent();
            Localize();
        }

        /// <summary>
        /// This will set the values of the on-screen controls.
        /// </summary>
        public void SetSyncInfo(LinkOptionsSyncInfo syncInfo)
        {
            // The field is assigned before any box changes, so the CheckedChanged handlers raised
            // by the assignments below already see the new object (or null).
            _syncInfo = syncInfo;
            // With no object every box is unchecked and disabled; because _syncInfo is already
            // null, the handlers raised here write nothing.
            if (_syncInfo == null)
            {
                // disable all controls
                _addConfigFileChkBox.Checked = _addConfigFileChkBox.Enabled = false;
                // In each of these chained assignments Enabled is set to false first, then Checked
                // takes that same false value.
                _removeConfigFileChkBox.Checked = _removeConfigFileChkBox.Enabled = false;
                _overwriteConfigFileChkBox.Checked = _overwriteConfigFileChkBox.Enabled = false;
                _overwriteDataSourceFileChkBox.Checked = _overwriteDataSourceFileChkBox.Enabled = false;
                _syncSqlScriptFileChkBox.Checked = _syncSqlScriptFileChkBox.Enabled = false;
                _syncSettingsFileChkBox.Checked = _syncSettingsFileChkBox.Enabled = false;
                return;
            }

            // Fill in the group box and the check box values.
            _addConfigFileChkBox.Enabled = true;
            // Setting Checked raises CheckedChanged only if the value differs, and the handler
            // then writes the same value back to _syncInfo, so loading leaves the object
            // unchanged.
            _addConfigFileChkBox.Checked = _syncInfo.AddConfigurationFile;
            _removeConfigFileChkBox.Enabled = true;
            _removeConfigFileChkBox.Checked = _syncInfo.RemoveConfigurationFile;
            _overwriteConfigFileChkBox.Enabled = true;
            _overwriteConfigFileChkBox.Checked = _syncInfo.OverwriteConfigurationFile;
            _overwriteDataSourceFileChkBox.Enabled = true;
            _overwriteDataSourceFileChkBox.Checked = _syncInfo.OverwriteDataSourceFile;
            _syncSqlScriptFileChkBox.Enabled = true;
            _syncSqlScriptFileChkBox.Checked = _syncInfo.SyncSqlScriptFile;
            _syncSettingsFileChkBox.Enabled = true;
            _syncSettingsFileChkBox.Checked = _syncInfo.SyncSettingsFile;
        }

        public void Localize()
        {
            _mainGroupBox.Text = PlantToolsResources.SyncOptions_MainGroupBox_Text;
            _labelConfigFiles.Text = PlantToolsResources.SyncOptions_LblLink_ConfigFiles_Text;
            _addConfigFileChkBox.Properties.Caption = PlantToolsResources.SyncOptions_ChkAddConfig_Text;
            _removeConfigFileChkBox.Properties.Caption = PlantToolsResources.SyncOptions_ChkRemoveConfig_Text;
            _overwriteConfigFileChkBox.Properties.Caption = PlantToolsResources.SyncOptions_ChkOverwriteConfig_Text;
            _overwriteDataSourceFileChkBox.Properties.Caption = PlantToolsResources.SyncOptions_ChkOverwriteDataSourceFile_Text;
            _labelSqlScriptFile.Text = PlantToolsResources.SyncOptions_LblSqlScriptFile_Text;
            // Both synchronize boxes use the same resource string, so they always show the same
            // caption.
            _syncSqlScriptFileChkBox.Properties.Caption = PlantToolsResources.SyncOptions_ChkSync_Text;
            _labelSettingsFile.Text = PlantToolsResources.SyncOptions_LblLink_Settings_Text;
            _syncSettingsFileChkBox.Properties.Caption = PlantToolsResources.SyncOptions_ChkSync_Text;
        }

        /// <summary>
        /// Raised by the shared resources class when the language changes; it only reapplies the
        /// captions and leaves the checked states alone.
        /// </summary>
        void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void OnAddConfigFileChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Each handler guards against null because CheckedChanged can fire while no object is
            // set, for example during the null branch of SetSyncInfo.
            if (_syncInfo != null)
            {
                _syncInfo.AddConfigurationFile = _addConfigFileChkBox.Checked;
            }
        }

        private void OnRemoveConfigFileChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.RemoveConfigurationFile = _removeConfigFileChkBox.Checked;
            }
        }

        private void OnOverwriteConfigFileChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.OverwriteConfigurationFile = _overwriteConfigFileChkBox.Checked;
            }
        }

        private void OnOverwriteDataSourceFileChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.OverwriteDataSourceFile = _overwriteDataSourceFileChkBox.Checked;
            }
        }

        private void OnSyncSqlScriptFileChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.SyncSqlScriptFile = _syncSqlScriptFileChkBox.Checked;
            }
        }

        private void OnSyncSettingsFileChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.SyncSettingsFile = _syncSettingsFileChkBox.Checked;
            }
        }       
    }
}
