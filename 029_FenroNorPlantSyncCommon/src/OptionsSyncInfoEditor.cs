using System;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSyncCommon
{
    public partial class OptionsSyncInfoEditor : DevExpress.XtraEditors.XtraUserControl
    {
        // Used to edit the information in the OptionsSyncInfo _syncInfo class.
        private OptionsSyncInfo _syncInfo;

        private static log4net.ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Constructor.  This control is used when editing synchronization
        /// options that do not have any link synchronization options.
        /// </summary>
        public OptionsSyncInfoEditor(string groupBoxText)
            : this(groupBoxText, null, null, null)
        {
        }

        /// <summary>
        /// Constructor.  This control is used when editing synchronization
        /// options that do not have any link synchronization options.
        /// </summary>
        public OptionsSyncInfoEditor(string groupBoxText, string addOptionText,
            string removeOptionText, string overwriteOptionText, string labelText = null)
            : this(groupBoxText, addOptionText, removeOptionText, overwriteOptionText, false, labelText)
        {
        }

        /// <summary>
        /// Constructor.  This control is used when editing synchronization
        /// options that do not have any link synchronization options.
        /// </summary>
        public OptionsSyncInfoEditor(string groupBoxText, string addOptionText,
            string removeOptionText, string overwriteOptionText, bool hideOverwriteOption, string labelText = null)
        {
            // Removing the handler before adding it leaves this instance with exactly one
            // subscription to the shared language event, so Localize runs once per language
            // change.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            this.Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // Localize must run after InitializeComponent because it works on the controls created
            // there.
            InitializeComponent();
            Localize();

            // These captions are applied after Localize and come from the caller. Localize does
            // not touch them, so a language change leaves them as passed in.
            _mainGroupBox.Text = groupBoxText;
            _configFilesLabel.Text = labelText;
            _addChkBox.Text = addOptionText;
            _removeChkBox.Text = removeOptionText;
            _overwriteChkBox.Text = overwriteOptionText;
            // Hiding the overwrite box only affects its visibility. SetSyncInfo still sets its
            // Checked and Enabled state.
            _overwriteChkBox.Visible = !hideOverwriteOption;
            // A null or empty label text hides the label rather than leaving a blank bold line
            // above the check boxes.
            if (string.IsNullOrEmpty(labelText))
            {
                _configFilesLabel.Visible = false;
            }
        }

        /// <summary>
        /// This will set the values of the on-screen controls.
        /// </summary>
        public void SetSyncInfo(OptionsSyncInfo syncInfo)
        {
            // The object is stored before the boxes are set because setting Checked raises
            // CheckedChanged. The handlers then write the value just read back into this same
            // object. With null, they write nothing.
            _syncInfo = syncInfo;
            if (_syncInfo == null)
            {
                // disable all controls
                _addChkBox.Checked = _addChkBox.Enabled = false;
                // In each chained assignment Enabled is set to false, then Checked is set to
                // false. Clearing the boxes raises CheckedChanged, but the handlers skip because
                // _syncInfo is null.
                _removeChkBox.Checked = _removeChkBox.Enabled = false;
                _overwriteChkBox.Checked = _overwriteChkBox.Enabled = false;
                return;
            }

            // Fill in the group box and the check box values.
            _addChkBox.Enabled = true;
            // Each box is enabled first and then takes its value from the object, so a later
            // SetSyncInfo with a non-null object re-enables boxes a null call disabled.
            _addChkBox.Checked = _syncInfo.AddMissingItems;
            _removeChkBox.Enabled = true;
            _removeChkBox.Checked = _syncInfo.RemoveItemsNotInSource;
            _overwriteChkBox.Enabled = true;
            _overwriteChkBox.Checked = _syncInfo.OverwriteExistingItems;
        }

        /// <summary>
        /// This is left empty, so every caption in this control comes from the constructor
        /// arguments.
        /// </summary>
        public void Localize()
        {
        }

        void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void OnAddChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Edits made while no object is bound, such as clearing the boxes in
            // SetSyncInfo(null), are discarded.
            if (_syncInfo != null)
            {
                _syncInfo.AddMissingItems = _addChkBox.Checked;
            }
        }

        private void OnRemoveChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.RemoveItemsNotInSource = _removeChkBox.Checked;
            }
        }

        private void OnOverwriteChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.OverwriteExistingItems = _overwriteChkBox.Checked;
            }
        }
    }
}
