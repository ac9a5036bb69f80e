using System;
using System.Windows.Forms;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// This class defines UI to select the ISO Sync information
    /// </summary>
    public partial class ISOSyncInfoEditor : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static log4net.ILog Log => LogHelper.Log();

        #region Members
        /// <summary>
        /// Selected IsoSyncInfo to operate on
        /// </summary>
        private ISOSyncInfo _syncInfo = null;
        #endregion

        #region Construction
        /// <summary>
        /// Constructor
        /// </summary>
        public ISOSyncInfoEditor()
        {
            // Removing the handler before adding it keeps this instance subscribed at most once to
            // the shared static event, so Localize runs once per language change.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            // Localize must run after InitializeComponent because it writes into the controls
            // created there. It replaces the designer's English captions with the current
            // language's resources.
            Localize();
        }

        /// <summary>
        /// Sets the ISOSyncInfo object storing the settings and updates the UI accordingly
        /// </summary>
        public void SetSyncInfo(ISOSyncInfo syncInfo)
        {
            // The field is assigned before any checkbox changes because setting Checked raises
            // CheckedChanged, and those handlers write back into _syncInfo. If the order were
            // reversed, the new values would land in the previously held object.
            _syncInfo = syncInfo;
            var valid = _syncInfo != null;
            _chkAddIsoStyle.Enabled = valid;
            // With no settings object, every box is unchecked and disabled, so the panel cannot
            // edit anything. The write-back handlers see null and store nothing.
            _chkAddIsoStyle.Checked = valid ? _syncInfo.AddIsoStyle : false;
            _chkRemoveIsoStyle.Enabled = valid;
            _chkRemoveIsoStyle.Checked = valid ? _syncInfo.RemoveIsoStyle : false;
            _chkOverwriteIsoStyle.Enabled = valid;
            _chkOverwriteIsoStyle.Checked = valid ? _syncInfo.OverwriteIsoStyle : false;
            _chkOverwriteBoltSizeMappings.Enabled = valid;
            _chkOverwriteBoltSizeMappings.Checked = valid ? _syncInfo.OverwriteBoltSizeMappings : false;
            _chkOverwriteIsoSkeyAcadBlockMap.Enabled = valid;
            _chkOverwriteIsoSkeyAcadBlockMap.Checked = valid ? _syncInfo.OverwriteIsoSkeyAcadBlockMap : false;
            _chkOverwritePropertyTranslationMapping.Enabled = valid;
            _chkOverwritePropertyTranslationMapping.Checked = valid ? _syncInfo.OverwritePropertyTranslationMapping : false;
            _chkOverwriteIsoSymbolStyles.Enabled = valid;
            _chkOverwriteIsoSymbolStyles.Checked = valid ? _syncInfo.OverwriteIsoSymbolStyles : false;
            _chkOverwritePlant3dIsoSymbols.Enabled = valid;
            _chkOverwritePlant3dIsoSymbols.Checked = valid ? _syncInfo.OverwritePlant3dIsoSymbols : false;
        }

        /// <summary>
        /// Localize the UI controls
        /// </summary>
        public void Localize()
        {
            _mainGroupBox.Text = PlantToolsResources.ISOSyncOptions_MainGroupBox_Text;
            _lblIsoStyles.Text = PlantToolsResources.ISOSyncOptions_LabelIsoStyles;
            _chkAddIsoStyle.Properties.Caption = PlantToolsResources.ISOSyncOptions_AddIsoStyleChkBox;
            _chkRemoveIsoStyle.Properties.Caption = PlantToolsResources.ISOSyncOptions_RemoveIsoStyleChkBox;
            _chkOverwriteIsoStyle.Properties.Caption = PlantToolsResources.ISOSyncOptions_OverwriteIsoStyleChkBox;
            _lblIsoSupportFiles.Text = PlantToolsResources.ISOSyncOptions_LabelIsoSupportFiles;
            _chkOverwriteBoltSizeMappings.Properties.Caption = PlantToolsResources.ISOSyncOptions_OverwriteBoltSizeMappingsChkBox;
            _chkOverwriteIsoSkeyAcadBlockMap.Properties.Caption = PlantToolsResources.ISOSyncOptions_OverwriteIsoSkeyAcadBlockMapChkBox;
            _chkOverwritePropertyTranslationMapping.Properties.Caption = PlantToolsResources.ISOSyncOptions_OverwritePropertyTranslationMappingChkBox;
            _chkOverwriteIsoSymbolStyles.Properties.Caption = PlantToolsResources.ISOSyncOptions_OverwriteIsoSymbolStylesChkBox;
            _chkOverwritePlant3dIsoSymbols.Properties.Caption = PlantToolsResources.ISOSyncOptions_OverwritePlant3dIsoSymbolsChkBox;
        }
        #endregion

        #region Events
        /// <summary>
        /// Handler for when the current language changed
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Only text is refreshed here. Check states and the enabled state stay as SetSyncInfo
            // left them.
            Localize();
        }

        /// <summary>
        /// Handler for when the Add IsoStyle checkbox is changed
        /// </summary>
        private void OnAddIsoStyle_CheckedChanged(object sender, EventArgs e)
        {
            // This guard matters during SetSyncInfo(null). Unchecking the boxes fires this handler
            // while _syncInfo is already null, and without the check it would throw. Every handler
            // below follows the same rule.
            if (_syncInfo != null)
            {
                // The tick is stored as soon as it changes, so the settings object always matches
                // the panel and there is no separate apply step.
                _syncInfo.AddIsoStyle = _chkAddIsoStyle.Checked;
            }
        }

        /// <summary>
        /// Handler for when the Remove IsoStyle checkbox is changed
        /// </summary>
        private void OnRemoveIsoStyle_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.RemoveIsoStyle = _chkRemoveIsoStyle.Checked;
            }
        }

        /// <summary>
        /// Handler for when the Overwrite IsoStyle checkbox is changed
        /// </summary>
        private void OnOverwriteIsoStyle_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.OverwriteIsoStyle = _chkOverwriteIsoStyle.Checked;
            }
        }

        /// <summary>
        /// Handler for when the Overwrite BoltSize mappings checkbox is changed
        /// </summary>
        private void OnOverwriteBoltSizeMappings_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.OverwriteBoltSizeMappings = _chkOverwriteBoltSizeMappings.Checked;
            }
        }

        /// <summary>
        /// Handler for when the Overwrite ISO SKey AcadBlock Map checkbox is changed
        /// </summary>
        private void OnOverwriteIsoSkeyAcadBlockMap_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.OverwriteIsoSkeyAcadBlockMap = _chkOverwriteIsoSkeyAcadBlockMap.Checked;
            }
        }

        /// <summary>
        /// Handler for when the Overwrite Property Translation Mapping checkbox is changed
        /// </summary>
        private void OnOverwritePropertyTranslationMapping_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.OverwritePropertyTranslationMapping = _chkOverwritePropertyTranslationMapping.Checked;
            }
        }

        /// <summary>
        /// Handler for when the Overwrite ISO Symbol Styles checkbox is changed
        /// </summary>
        private void OnOverwriteIsoSymbolStyles_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.OverwriteIsoSymbolStyles = _chkOverwriteIsoSymbolStyles.Checked;
            }
        }

        /// <summary>
        /// Handler for when the Overwrite Plant3d ISO Symbols checkbox is changed
        /// </summary>
        private void OnOverwritePlant3dIsoSymbols_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.OverwritePlant3dIsoSymbols = _chkOverwritePlant3dIsoSymbols.Checked;
            }
        }
        #endregion

        #region Cleanup
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when it exists. InitializeComponent never assigns it
            // here, so it can stay null. The child controls are disposed through the Controls
            // collection by the base call.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
