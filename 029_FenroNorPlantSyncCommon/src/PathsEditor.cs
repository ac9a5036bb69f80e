/*
 * A DevExpress user control that shows five check boxes and keeps them in step with the flags of a
 * PathsSyncInfo object. SetSyncInfo copies the object's flags into the boxes while a guard field
 * is set, and the CheckedChanged handlers write the user's later clicks back onto the same object.
 * Passing null clears and disables every box. The control relabels itself through Localize
 * whenever the static language-changed event fires, and drops that subscription in Dispose.
 */
using System;
using System.Windows.Forms;
using log4net;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolResources;
using System.Diagnostics.CodeAnalysis;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSyncCommon
{
    public class PathsEditor : DevExpress.XtraEditors.XtraUserControl
    {
        #region Private Properties
        /// <summary>
        /// Object the check boxes edit; the handlers assign its flags directly, and null means
        /// there is nothing to edit.
        /// </summary>
        private PathsSyncInfo _syncInfo;
        /// <summary>
        /// True only while SetSyncInfo runs, so handlers that test it skip the Checked changes
        /// SetSyncInfo makes itself.
        /// </summary>
        private bool _settingSyncInfo;

        private static ILog Log => PlantToolLogger.LogHelper.Log();
        #endregion
        /// <summary>
        /// A null or empty labelText leaves the bold label at the top of the group hidden.
        /// </summary>
        public PathsEditor(string labelText = null)
        {
            // Removing before adding keeps exactly one subscription on this static event. The
            // static event holds a reference to this control until it is removed, so it is
            // removed again when the control is disposed.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();

            Localize();

            // Set the text for the "config file(s)" label
            _configFilesLabel.Text = labelText;

            // Don't allow the label to take up any vertical space if the labelText is empty
            if (string.IsNullOrEmpty(labelText))
            {
                _configFilesLabel.Visible = false;
            }
        }

        public void SetSyncInfo(PathsSyncInfo syncInfo)
        {
            // Set before any Checked assignment, because each assignment can raise CheckedChanged
            // on that box.
            _settingSyncInfo = true;

            _syncInfo = syncInfo;

            // If SyncInfo is null, disable everything and return        
            if (_syncInfo == null)
            {
                // The chained assignment disables the box and unchecks it; the CheckedChanged this
                // raises finds _syncInfo null and writes nothing.
                _exportImportPathChkBox.Checked = _exportImportPathChkBox.Enabled = false;
                _prjSymbolStylePathChkBox.Checked = _prjSymbolStylePathChkBox.Enabled = false;
                _reportsPathChkBox.Checked = _reportsPathChkBox.Enabled = false;
                _PID_DWGDirChkBox.Checked = _PID_DWGDirChkBox.Enabled = false;
                _PID_DWTPathChkBox.Checked = _PID_DWTPathChkBox.Enabled = false;
            }
            else
            {
                _exportImportPathChkBox.Enabled = true;
                // Loading the flag raises CheckedChanged; the import/export and symbol-style
                // handlers ignore it because of the guard.
                _exportImportPathChkBox.Checked = syncInfo.ImportExportPath;

                _prjSymbolStylePathChkBox.Enabled = true;
                _prjSymbolStylePathChkBox.Checked = syncInfo.PrjSymbolStylePath;

                _reportsPathChkBox.Enabled = true;
                _reportsPathChkBox.Checked = syncInfo.ReportsPath;

                // Get project drawing directory
                _PID_DWGDirChkBox.Enabled = true;
                _PID_DWGDirChkBox.Checked = syncInfo.DwgDirectory;

                // Get project DWT
                _PID_DWTPathChkBox.Enabled = true;
                _PID_DWTPathChkBox.Checked = syncInfo.DwtPath;
            }

            // Cleared here so that later clicks are written back to _syncInfo.
            _settingSyncInfo = false;
        }
        /// <summary>
        /// Called from the constructor and on every language change; it sets only the group caption
        /// and check box texts, so the caller's label text is kept.
        /// </summary>
        public void Localize()
        {
            _mainGroupBox.Text = PlantToolsResources.SyncOptions_MainGroupBox_Text;
            _exportImportPathChkBox.Text = PlantToolsResources.SyncExportImportSettingsPathText;
            _prjSymbolStylePathChkBox.Text = PlantToolsResources.SyncProjectSymbolsStyleText;
            _reportsPathChkBox.Text = PlantToolsResources.SyncProjectReportsPathText;
            _PID_DWGDirChkBox.Text = PlantToolsResources.SyncProjectDrawingDirectory;
            _PID_DWTPathChkBox.Text = PlantToolsResources.SyncProjectDWTPath;
        }

        #region Non-Public methods

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void OnImportExportPathChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Writes only for user clicks made while an object is loaded.
            if (!_settingSyncInfo && _syncInfo != null)
            {
                _syncInfo.ImportExportPath = _exportImportPathChkBox.Checked;
            }
        }

        private void OnPrjSymbolStylePathChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_settingSyncInfo && _syncInfo != null)
            {
                _syncInfo.PrjSymbolStylePath = _prjSymbolStylePathChkBox.Checked;
                // The warning is shown only when the option is switched on, not when it is
                // switched off.
                if (_syncInfo.PrjSymbolStylePath)
                    GenericDialog.ShowWarning(1097, PlantToolsResources.WarningText, PlantToolsResources.PSSWarning);

            }
        }

        private void OnReportsPathChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // No _settingSyncInfo test here, so this also runs during SetSyncInfo and writes back
            // the value that was just loaded from the same object.
            if (_syncInfo != null)
            {
                _syncInfo.ReportsPath = _reportsPathChkBox.Checked;
            }
        }

        private void OnPID_DWGDirChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Same pattern as the reports handler: this also runs while SetSyncInfo loads the
            // flag.
            if (_syncInfo != null)
            {
                _syncInfo.DwgDirectory = _PID_DWGDirChkBox.Checked;
            }
        }

        private void OnPID_DWTPathChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Same pattern as the reports handler: this also runs while SetSyncInfo loads the
            // flag.
            if (_syncInfo != null)
            {
                _syncInfo.DwtPath = _PID_DWTPathChkBox.Checked;
            }
        }
        #endregion

        /// <summary>
        /// Empty handler that InitializeComponent attaches to the group box's Enter event; the
        /// attribute silences the unused-method analysis warning.
        /// </summary>
        [SuppressMessage(category: "Microsoft.Performance", checkId: "CA1811", Justification = "implicitly called by WinForms Designer")]
        private void _mainGroupBox_Enter(object sender, EventArgs e)
        {

        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The static event keeps a reference to this control until the handler is removed,
                // which pairs with the subscription made in the constructor.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [SuppressMessage(category: "Microsoft.Maintainability", checkId: "CA1506", Justification = "ignore")]
        private void InitializeComponent()
        {
            _exportImportPathChkBox = new DevExpress.XtraEditors.CheckEdit();
            _mainGroupBox = new DevExpress.XtraEditors.GroupControl();
            _PID_DWTPathChkBox = new DevExpress.XtraEditors.CheckEdit();
            _PID_DWGDirChkBox = new DevExpress.XtraEditors.CheckEdit();
            _reportsPathChkBox = new DevExpress.XtraEditors.CheckEdit();
            _prjSymbolStylePathChkBox = new DevExpress.XtraEditors.CheckEdit();
            _configFilesLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(_exportImportPathChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_mainGroupBox)).BeginInit();
            _mainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_PID_DWTPathChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_PID_DWGDirChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_reportsPathChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_prjSymbolStylePathChkBox.Properties)).BeginInit();
            SuspendLayout();
            // 
            // _exportImportPathChkBox
            // 
            _exportImportPathChkBox.Location = new System.Drawing.Point(20, 56);
            _exportImportPathChkBox.Name = "_exportImportPathChkBox";
            _exportImportPathChkBox.Properties.AutoWidth = true;
            _exportImportPathChkBox.Properties.Caption = "Import Export Path";
            _exportImportPathChkBox.Size = new System.Drawing.Size(115, 20);
            _exportImportPathChkBox.TabIndex = 2;
            _exportImportPathChkBox.CheckedChanged += new System.EventHandler(OnImportExportPathChkBox_CheckedChanged);
            // 
            // _mainGroupBox
            // 
            _mainGroupBox.Controls.Add(_configFilesLabel);
            _mainGroupBox.Controls.Add(_PID_DWTPathChkBox);
            _mainGroupBox.Controls.Add(_PID_DWGDirChkBox);
            _mainGroupBox.Controls.Add(_reportsPathChkBox);
            _mainGroupBox.Controls.Add(_prjSymbolStylePathChkBox);
            _mainGroupBox.Controls.Add(_exportImportPathChkBox);
            _mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _mainGroupBox.Location = new System.Drawing.Point(0, 0);
            _mainGroupBox.Name = "_mainGroupBox";
            _mainGroupBox.Size = new System.Drawing.Size(331, 225);
            _mainGroupBox.TabIndex = 3;
            _mainGroupBox.Text = "Paths";
            _mainGroupBox.Enter += new System.EventHandler(_mainGroupBox_Enter);
            // 
            // _PID_DWTPathChkBox
            // 
            _PID_DWTPathChkBox.Location = new System.Drawing.Point(20, 136);
            _PID_DWTPathChkBox.Name = "_PID_DWTPathChkBox";
            _PID_DWTPathChkBox.Properties.AutoWidth = true;
            _PID_DWTPathChkBox.Properties.Caption = "DWT Path";
            _PID_DWTPathChkBox.Size = new System.Drawing.Size(71, 20);
            _PID_DWTPathChkBox.TabIndex = 6;
            _PID_DWTPathChkBox.CheckedChanged += new System.EventHandler(OnPID_DWTPathChkBox_CheckedChanged);
            // 
            // _PID_DWGDirChkBox
            // 
            _PID_DWGDirChkBox.Location = new System.Drawing.Point(20, 116);
            _PID_DWGDirChkBox.Name = "_PID_DWGDirChkBox";
            _PID_DWGDirChkBox.Properties.AutoWidth = true;
            _PID_DWGDirChkBox.Properties.Caption = "DWG Directory";
            _PID_DWGDirChkBox.Size = new System.Drawing.Size(94, 20);
            _PID_DWGDirChkBox.TabIndex = 5;
            _PID_DWGDirChkBox.CheckedChanged += new System.EventHandler(OnPID_DWGDirChkBox_CheckedChanged);
            // 
            // _reportsPathChkBox
            // 
            _reportsPathChkBox.Location = new System.Drawing.Point(20, 96);
            _reportsPathChkBox.Name = "_reportsPathChkBox";
            _reportsPathChkBox.Properties.AutoWidth = true;
            _reportsPathChkBox.Properties.Caption = "Reports Path";
            _reportsPathChkBox.Size = new System.Drawing.Size(86, 20);
            _reportsPathChkBox.TabIndex = 4;
            _reportsPathChkBox.CheckedChanged += new System.EventHandler(OnReportsPathChkBox_CheckedChanged);
            // 
            // _prjSymbolStylePathChkBox
            // 
            _prjSymbolStylePathChkBox.Location = new System.Drawing.Point(20, 76);
            _prjSymbolStylePathChkBox.Name = "_prjSymbolStylePathChkBox";
            _prjSymbolStylePathChkBox.Properties.AutoWidth = true;
            _prjSymbolStylePathChkBox.Properties.Caption = "Project Symbol Style File Path";
            _prjSymbolStylePathChkBox.Size = new System.Drawing.Size(165, 20);
            _prjSymbolStylePathChkBox.TabIndex = 3;
            _prjSymbolStylePathChkBox.CheckedChanged += new System.EventHandler(OnPrjSymbolStylePathChkBox_CheckedChanged);
            // 
            // _configFilesLabel
            // 
            _configFilesLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            _configFilesLabel.Appearance.Options.UseFont = true;
            _configFilesLabel.Location = new System.Drawing.Point(9, 36);
            _configFilesLabel.Name = "_configFilesLabel";
            _configFilesLabel.Size = new System.Drawing.Size(0, 13);
            _configFilesLabel.TabIndex = 7;
            // 
            // PathsEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_mainGroupBox);
            DoubleBuffered = true;
            Name = "PathsEditor";
            Size = new System.Drawing.Size(331, 225);
            ((System.ComponentModel.ISupportInitialize)(_exportImportPathChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_mainGroupBox)).EndInit();
            _mainGroupBox.ResumeLayout(false);
            _mainGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_PID_DWTPathChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_PID_DWGDirChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_reportsPathChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_prjSymbolStylePathChkBox.Properties)).EndInit();
            ResumeLayout(false);
        }
        #endregion
        #endregion Component Designer generated code

        #region Private Controls
        /// <summary>
        /// Created in InitializeComponent; the five check boxes and the label all sit inside
        /// _mainGroupBox, which fills the control.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _exportImportPathChkBox;
        private DevExpress.XtraEditors.GroupControl _mainGroupBox;
        private DevExpress.XtraEditors.CheckEdit _prjSymbolStylePathChkBox;
        private DevExpress.XtraEditors.CheckEdit _reportsPathChkBox;
        private DevExpress.XtraEditors.CheckEdit _PID_DWTPathChkBox;
        private DevExpress.XtraEditors.CheckEdit _PID_DWGDirChkBox;
        private DevExpress.XtraEditors.LabelControl _configFilesLabel;
        #endregion
    }
}
