/*
 * Binds one check box to the Synchronize flag of a SimpleSyncInfo. SetSyncInfo copies the flag
 * into the box, and the designer-wired CheckedChanged handler writes user changes back into the
 * same object. The constructor sets the group box caption, the check box caption and an optional
 * bold label. It also hooks the shared language-changed event to Localize for as long as the
 * control lives.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using log4net;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using Resources = FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSyncCommon
{
    public partial class SimpleSyncInfoEditor : XtraUserControl
    {
        private SimpleSyncInfo _syncInfo;

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }
        public SimpleSyncInfoEditor(string groupBoxText)
            : this(groupBoxText, null, null)
        {
        }
        public SimpleSyncInfoEditor(string groupBoxText, string syncDescription, string labelText = null)
        {
            // Unsubscribing before subscribing keeps the handler from being attached twice; the
            // static event holds this control until it is disposed, which removes the handler.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            this.Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            InitializeComponent();

            Localize();

            _mainGroupBox.Text = groupBoxText;
            // A null or empty description falls back to the localized Synchronize resource, so the
            // check box always has a caption.
            _syncCheckBox.Text = string.IsNullOrEmpty(syncDescription) ? Resources.PlantToolsResources.Synchronize : syncDescription;
            _configFilesLabel.Text = labelText;
            // The one-argument constructor passes null here, so that form of the editor never
            // shows the label.
            if (string.IsNullOrEmpty(labelText))
            {
                _configFilesLabel.Visible = false;
            }
        }

        public void SetSyncInfo(SimpleSyncInfo syncInfo)
        {
            // The field is assigned before Checked changes. The CheckedChanged raised below
            // therefore writes into the new object, or into nothing, and never into the previously
            // shown one.
            _syncInfo = syncInfo;
            if (_syncInfo == null)
            {
                // With no info the box is unchecked and disabled. The CheckedChanged raised by
                // unchecking finds _syncInfo null and does nothing.
                _syncCheckBox.Checked = _syncCheckBox.Enabled = false;
                return;
            }

            _syncCheckBox.Enabled = true;
            // Setting Checked raises CheckedChanged, which writes the same value back into
            // _syncInfo. No real change happens, but the write still reaches the object.
            _syncCheckBox.Checked = _syncInfo.Synchronize;
        }
        #region Localization
        public void Localize()
        {
            
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }
        #endregion

        #region Event Handlers
        private void OnSyncCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Edits made while no info is attached are not stored anywhere.
            if (_syncInfo != null)
            {
                _syncInfo.Synchronize = _syncCheckBox.Checked;
            }
        }
        #endregion
    }
}
