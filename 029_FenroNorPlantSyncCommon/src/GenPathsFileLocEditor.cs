/*
 * A DevExpress user control that shows one check box bound to the RelatedFilesPath flag of a
 * GenPathsAndFileLocSyncInfo object, with an optional bold caption label above it. SetSyncInfo
 * loads the flag into the box, and the CheckedChanged handler writes user changes straight back
 * into that same object, so the caller's object is edited in place with no separate save step.
 * Texts are read from the resources when the control is built and again on each language-change
 * event until the control is disposed.
 */
using System;

using log4net;

using DevExpress.XtraEditors;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSyncCommon {
    #pragma warning disable 1591

    public partial class GenPathsFileLocEditor : XtraUserControl {
        private GenPathsAndFileLocSyncInfo _syncInfo;  // sync information representated by this editor

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GenPathsFileLocEditor control.
        /// </summary>
        public GenPathsFileLocEditor(string labelText = null) {
            // Removing before adding keeps the handler from being attached twice. The Disposed
            // lambda detaches it again, because the static event would otherwise keep the control
            // alive and call Localize on it after disposal.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            this.Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();
            // Must follow InitializeComponent, since the controls only exist from then on; it
            // replaces the designer's fixed texts.
            Localize();

            _configFilesLabel.Text = labelText;

            // A null or empty caption hides the label, so the group box shows only the check box.
            if (string.IsNullOrEmpty(labelText)) { // emptyString
                this._configFilesLabel.Visible = false;
            }
        }

        #endregion

        #region Implementation of public methods and properties

        #region Public methods

        /// <summary>
        /// Sets sync information that should be represended by this editor
        /// </summary>
        /// <param name="syncInfo">sync information to be represented by this editor</param>
        public void SetSyncInfo(GenPathsAndFileLocSyncInfo syncInfo) {
            _syncInfo = syncInfo;

            // With no object the box is cleared and disabled, and the handler ignores changes
            // while _syncInfo is null.
            if (_syncInfo == null) {
                this._relFilesPathChkBox.Checked = this._relFilesPathChkBox.Enabled = false;
                return;
            }

            this._relFilesPathChkBox.Enabled = true;
            // _syncInfo is already replaced, so a CheckedChanged raised here writes the loaded
            // value back into the new object rather than into the previous one.
            this._relFilesPathChkBox.Checked = syncInfo.RelatedFilesPath;
        }

        /// <summary>
        /// Localizes control - refreshes all texts to the current interface language
        /// </summary>
        public void Localize() {
            _mainGroupBox.Text = PlantToolsResources.SyncOptions_MainGroupBox_Text;
            this._relFilesPathChkBox.Text = PlantToolsResources.SyncRelFilePathText;
        }

        #endregion

        #region Public properties

        private static ILog Log {
            get => LogHelper.Log();
        }

        #endregion

        #endregion

        #region Implementation of private methods and properties

        #region Private methods

        #endregion

        #region Event handlers

        private void OnCurrentLanguageChanged(object sender, EventArgs e) {
            Localize();
        }

        private void OnRelFilesPathChkBox_CheckedChanged(object sender, EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.RelatedFilesPath = _relFilesPathChkBox.Checked;
            }
        }

        #endregion

        #endregion

    }
}
#pragma warning restore 1591
