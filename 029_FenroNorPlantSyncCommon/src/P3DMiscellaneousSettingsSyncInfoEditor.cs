/*
 * A DevExpress user control that edits the flags of a P3DMiscellaneousSettingsSyncInfo.
 * SetSyncInfo copies the pipe bend and spec sheet flags into four check boxes, and each box's
 * CheckedChanged handler writes its state back to that same object. Texts come from resource
 * strings and are reapplied whenever the language-changed event fires. Without a sync info, every
 * box is cleared and disabled, and the handlers write nothing.
 */
using System;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantSyncCommon
{
    public partial class P3DMiscellaneousSettingsSyncInfoEditor : DevExpress.XtraEditors.XtraUserControl
    {
        #region Private Fields

        /// <summary>
        /// Object edited in place; null until SetSyncInfo is called with a non-null value.
        /// </summary>
        private P3DMiscellaneousSettingsSyncInfo _syncInfo = null;
        #endregion

        #region Private Properties
        private static ILog Log => LogHelper.Log();
        #endregion

        #region Constructors
        // Constructor

        public P3DMiscellaneousSettingsSyncInfoEditor()
        {
            // Removing before adding keeps a single subscription.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // The event is reached through the type, so without this unsubscribe it would keep
            // calling Localize on a disposed control.
            this.Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();
            // Must run after InitializeComponent, since it writes to the controls created there,
            // replacing the designer captions.
            Localize();
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// set the sync info
        /// </summary>
        public void SetSyncInfo(P3DMiscellaneousSettingsSyncInfo syncInfo)
        {
            // Assigned before the boxes change so that the CheckedChanged handlers, fired by the
            // assignments below, write to the new object and not the old one.
            _syncInfo = syncInfo;

            if (_syncInfo == null)
            {
                // Clearing Checked can fire the handler, but with _syncInfo null it writes
                // nothing.
                _OverwritePipeBendCheckBox.Checked = _OverwritePipeBendCheckBox.Enabled = false;

                _addMissingSpecChkBox.Checked = _addMissingSpecChkBox.Enabled = false;
                _removeSpecNotInSourceChkBox.Checked = _removeSpecNotInSourceChkBox.Enabled = false;
                _overwriteSpecChkBox.Checked = _overwriteSpecChkBox.Enabled = false;

                return;
            }

            _OverwritePipeBendCheckBox.Enabled = true;
            // Setting Checked fires the handler, which writes the same value back, so the object
            // is left unchanged.
            _OverwritePipeBendCheckBox.Checked = _syncInfo.PipeBendDefault.Synchronize;

            _addMissingSpecChkBox.Enabled = true;
            _addMissingSpecChkBox.Checked = _syncInfo.SpecSheets.AddMissingItems;

            _removeSpecNotInSourceChkBox.Enabled = true;
            _removeSpecNotInSourceChkBox.Checked = _syncInfo.SpecSheets.RemoveItemsNotInSource;

            _overwriteSpecChkBox.Enabled = true;
            _overwriteSpecChkBox.Checked = _syncInfo.SpecSheets.OverwriteExistingItems;
        }
        /// <summary>
        /// Called from the constructor and on every language change.
        /// </summary>
        public void Localize()
        {
            _mainGroupBox.Text = PlantToolsResources.SyncOptions_MainGroupBox_Text;

            _PipeBendDefFileLbl.Text = PlantToolsResources.PipeBendDefalutText;
            _OverwritePipeBendCheckBox.Text = PlantToolsResources.OverwritePipeBendText;

            _SpecsLbl.Text = PlantToolsResources.SpecsText;
            _addMissingSpecChkBox.Text = PlantToolsResources.AddMissingSpecSheetsText;
            _removeSpecNotInSourceChkBox.Text = PlantToolsResources.RemoveSpecSheetsText;
            _overwriteSpecChkBox.Text = PlantToolsResources.OverwriteSpecSheetsText;
        }
        #endregion

        #region Private Methods
        #region UI Event Handler
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// set SyncPipeBendDefault
        /// </summary>
        private void OnSyncPipeBendDefaultCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Guards the cleared state set by SetSyncInfo(null), where the boxes are disabled and
            // no object exists to update.
            if (_syncInfo != null)
            {
                _syncInfo.PipeBendDefault.Synchronize = _OverwritePipeBendCheckBox.Checked;
            }
        }

        /// <summary>
        /// add missing spec
        /// </summary>
        private void OnaddMissingSpecSheetsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.SpecSheets.AddMissingItems = _addMissingSpecChkBox.Checked;
            }
        }

        /// <summary>
        /// remove spec
        /// </summary>
        private void OnRemoveSpecSheetsNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.SpecSheets.RemoveItemsNotInSource = _removeSpecNotInSourceChkBox.Checked;
            }
        }

        /// <summary>
        /// overwrite spec
        /// </summary>
        private void OnOverwriteSpecSheetsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.SpecSheets.OverwriteExistingItems = _overwriteSpecChkBox.Checked;
            }
        }
        #endregion
        #endregion
    }
}
