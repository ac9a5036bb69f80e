/*
 * Edits a P3dLayerandColorSettingsSyncInfo object through five check boxes, writing each change
 * straight into the object it was handed. SetSyncInfo binds the object and loads its General and
 * Schemes flags into the boxes. Each CheckedChanged handler then copies one box's state into the
 * matching flag. Captions come from PlantToolsResources, set at construction and again whenever
 * the language-changed event fires. With no object bound, the boxes are cleared and disabled and
 * the handlers write nothing.
 */
using System;
using FenroNor.PlantToolResources.Resources;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSyncCommon
{
    public partial class P3DLayerColorSettingsSyncInfoEditor : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Null until SetSyncInfo binds an object, and null again after SetSyncInfo(null); every
        /// handler writes through this reference.
        /// </summary>
        private P3dLayerandColorSettingsSyncInfo _syncInfo;       

        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        public P3DLayerColorSettingsSyncInfoEditor()
        {
            // Removing the handler before adding it keeps a single subscription per instance, so
            // Localize runs once per language change. The event is static, so the handler is
            // removed when this control is disposed.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            this.Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            // InitializeComponent must run before Localize, because Localize sets text on controls
            // that InitializeComponent creates.
            InitializeComponent();            
            Localize();
        }

        /// <summary>
        /// The field is assigned before any box changes, so the CheckedChanged events raised below
        /// already see the new object. For example, loading LayerAndColor = true into an unchecked
        /// box fires OnSyncLayerColorCheckBox_CheckedChanged, which writes true back into that same
        /// object, leaving it unchanged.
        /// </summary>
        public void SetSyncInfo(P3dLayerandColorSettingsSyncInfo syncInfo)
        {
            _syncInfo = syncInfo;
            if (_syncInfo == null)
            {
                // In each chained assignment, Enabled = false runs first and its value, false, is
                // then assigned to Checked. _syncInfo is already null here, so the events this
                // raises make no writes.
                _SyncLayerColorCheckBox.Checked = _SyncLayerColorCheckBox.Enabled = false;
                _SyncCurrentSchemesChkBox.Checked = _SyncCurrentSchemesChkBox.Enabled = false;
                _addMissingSchemesChkBox.Checked = _addMissingSchemesChkBox.Enabled = false;
                _removeSchemeNotInSourceChkBox.Checked = _removeSchemeNotInSourceChkBox.Enabled = false;
                _overwriteSchemeChkBox.Checked = _overwriteSchemeChkBox.Enabled = false;
            }
            else
            {
                _SyncLayerColorCheckBox.Enabled = true;
                _SyncLayerColorCheckBox.Checked = _syncInfo.General.LayerAndColor;

                _SyncCurrentSchemesChkBox.Enabled = true;
                _SyncCurrentSchemesChkBox.Checked = _syncInfo.General.CurrentSchemes;

                _addMissingSchemesChkBox.Enabled = true;
                _addMissingSchemesChkBox.Checked = _syncInfo.Schemes.AddMissingItems;

                _removeSchemeNotInSourceChkBox.Enabled = true;
                _removeSchemeNotInSourceChkBox.Checked = _syncInfo.Schemes.RemoveItemsNotInSource;

                _overwriteSchemeChkBox.Enabled = true;
                _overwriteSchemeChkBox.Checked = _syncInfo.Schemes.OverwriteExistingItems;
            }
        }

        /// <summary>
        /// Replaces the captions set in InitializeComponent with resource strings. Being public,
        /// callers can also run it directly, outside the language event.
        /// </summary>
        public void Localize()
        {
            _mainGroupBox.Text = PlantToolsResources.SyncOptions_MainGroupBox_Text;
            _LayerColorGeneralLbl.Text = PlantToolsResources.GeneralText;
            _SyncLayerColorCheckBox.Text = PlantToolsResources.SyncLayerColorSettingsText;
            _SyncCurrentSchemesChkBox.Text = PlantToolsResources.SyncCurrentSchemesText;
            _SchemesLbl.Text = PlantToolsResources.SchemesText;
            _addMissingSchemesChkBox.Text = PlantToolsResources.AddMissingSchemesText;
            _removeSchemeNotInSourceChkBox.Text = PlantToolsResources.RemoveSchemeNotInSourceText;
            _overwriteSchemeChkBox.Text = PlantToolsResources.OverwriteSchemes;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Each handler ties one box to one flag, here General.LayerAndColor. The null check stops
        /// edits while no object is bound.
        /// </summary>
        private void OnSyncLayerColorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.General.LayerAndColor = _SyncLayerColorCheckBox.Checked;
            }
        }

        private void OnSyncCurrentSchemesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.General.CurrentSchemes = _SyncCurrentSchemesChkBox.Checked;
            }
        }       

        /// <summary>
        /// Maps to Schemes.AddMissingItems; the three scheme boxes are set separately and never
        /// affect one another.
        /// </summary>
        private void OnaddMissingSchemesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.Schemes.AddMissingItems = _addMissingSchemesChkBox.Checked;
            }
        }

        private void OnRemoveSchemeNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.Schemes.RemoveItemsNotInSource = _removeSchemeNotInSourceChkBox.Checked;
            }
        }

        private void OnOverwriteSchemeChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.Schemes.OverwriteExistingItems = _overwriteSchemeChkBox.Checked;
            }
        }        
    }
}
