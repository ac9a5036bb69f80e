/*
 * Shows three check boxes for line sync options and keeps them bound both ways to a
 * LineSettingsSyncInfo object. SetSyncInfo pushes the object's flags into the boxes, and each
 * box's CheckedChanged handler writes its state back, so user edits reach the object while one is
 * attached. Captions come from the shared resource strings and are reapplied whenever the static
 * language-changed event fires. The control subscribes to that event in its constructor and
 * unsubscribes in Dispose. An optional bold label at the top shows the text passed to the
 * constructor and is hidden when none is given.
 */
using System.ComponentModel;
using DevExpress.XtraEditors;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using System;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolResources;
using log4net;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;

namespace FenroNor.PlantSyncCommon
{
    public class LineSettingsUserControl : XtraUserControl
    {
        #region -- Private Fields --

        /// <summary>
        /// The object being edited. Null means nothing is attached, so the boxes are unchecked and
        /// disabled and the handlers write nothing.
        /// </summary>
        private LineSettingsSyncInfo _syncInfo;
        private IContainer components;
        private GroupControl _mainGroupBox;
		private DevExpress.XtraEditors.CheckEdit _standoffDistanceChkBox;
		private DevExpress.XtraEditors.CheckEdit _manualGapSymbolChkBox;
		private DevExpress.XtraEditors.CheckEdit _lineCrossingStyleChkBox;
        private LabelControl _configFilesLabel;

        #endregion -- Private Fields --
        #region -- Private Properties --
        private static ILog Log => LogHelper.Log();

        #endregion -- Private Properties --

        public LineSettingsUserControl(string labelText=null)
        {
            // Removing the handler before adding it keeps at most one registration. The event is
            // static, so this registration keeps the control alive until Dispose removes it.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            // Localize sets text on controls created by InitializeComponent, so it must run after
            // it.
            Localize();
            _configFilesLabel.Text = labelText;
            // Null or empty text hides the label rather than showing a blank one.
            if (string.IsNullOrEmpty(labelText))
            {
                _configFilesLabel.Visible = false;
            }
  
        }
        public void SetSyncInfo(LineSettingsSyncInfo syncInfo)
        {
            // _syncInfo is replaced before any box is touched. Setting Checked raises
            // CheckedChanged, and the handlers must then write to the new object, or to none,
            // rather than into the previously attached one.
            _syncInfo = syncInfo;
            if (_syncInfo == null)
            {
                // The chained assignment sets Enabled to false first, then Checked to false.
                _lineCrossingStyleChkBox.Checked = _lineCrossingStyleChkBox.Enabled = false;
                _manualGapSymbolChkBox.Checked = _manualGapSymbolChkBox.Enabled = false;
                _standoffDistanceChkBox.Checked = _standoffDistanceChkBox.Enabled = false;
                return;
            }
            _lineCrossingStyleChkBox.Enabled = true;
            // A CheckedChanged raised here only writes the same value back to syncInfo, so loading
            // causes no net change.
            _lineCrossingStyleChkBox.Checked = syncInfo.LineCrossingStyle;
            _manualGapSymbolChkBox.Enabled = true;
            _manualGapSymbolChkBox.Checked = syncInfo.ManualGapSymbol;
            _standoffDistanceChkBox.Enabled = true;
            _standoffDistanceChkBox.Checked = syncInfo.StandoffDistance;
        }

        public void Localize()
        {
            _mainGroupBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_MainGroupBox_Text;
            _lineCrossingStyleChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncLineCrossingStyleText;
            _manualGapSymbolChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncManualGapSymbolText;
            _standoffDistanceChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncStandoffDistanceText;
        }

        /// <summary>
        /// Runs on the shared language-changed event and reapplies every caption in the new
        /// language.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Mirrors the box into the attached object. The null check makes this a no-op when
        /// SetSyncInfo was given null or has not been called.
        /// </summary>
        private void OnLineCrossingStyleChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.LineCrossingStyle = _lineCrossingStyleChkBox.Checked;
            }

        }

        private void OnManualGapSymbolChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.ManualGapSymbol = _manualGapSymbolChkBox.Checked;
            }
        }

        private void OnStandoffDistanceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.StandoffDistance = _standoffDistanceChkBox.Checked;
            }
        }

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
            // Unsubscribing from the static event lets the control be collected after disposal.
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            base.Dispose(disposing);
        }

        #region -- Component Designer generated code --

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this._mainGroupBox = new DevExpress.XtraEditors.GroupControl();
			this._configFilesLabel = new DevExpress.XtraEditors.LabelControl();
			this._standoffDistanceChkBox = new DevExpress.XtraEditors.CheckEdit();
			this._manualGapSymbolChkBox = new DevExpress.XtraEditors.CheckEdit();
			this._lineCrossingStyleChkBox = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).BeginInit();
			this._mainGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._standoffDistanceChkBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._manualGapSymbolChkBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._lineCrossingStyleChkBox.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _mainGroupBox
			// 
			this._mainGroupBox.Controls.Add(this._configFilesLabel);
			this._mainGroupBox.Controls.Add(this._standoffDistanceChkBox);
			this._mainGroupBox.Controls.Add(this._manualGapSymbolChkBox);
			this._mainGroupBox.Controls.Add(this._lineCrossingStyleChkBox);
			this._mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainGroupBox.Location = new System.Drawing.Point(0, 0);
			this._mainGroupBox.Name = "_mainGroupBox";
			this._mainGroupBox.Size = new System.Drawing.Size(309, 221);
			this._mainGroupBox.TabIndex = 2;
			this._mainGroupBox.Text = "Line Settings";
			// 
			// _configFilesLabel
			// 
			this._configFilesLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this._configFilesLabel.Appearance.Options.UseFont = true;
			this._configFilesLabel.Location = new System.Drawing.Point(9, 36);
			this._configFilesLabel.Name = "_configFilesLabel";
			this._configFilesLabel.Size = new System.Drawing.Size(0, 13);
			this._configFilesLabel.TabIndex = 4;
			// 
			// _standoffDistanceChkBox
			// 
			this._standoffDistanceChkBox.Location = new System.Drawing.Point(20, 96);
			this._standoffDistanceChkBox.Name = "_standoffDistanceChkBox";
			this._standoffDistanceChkBox.Properties.Caption = "Standoff Distance";
			this._standoffDistanceChkBox.Size = new System.Drawing.Size(284, 20);
			this._standoffDistanceChkBox.TabIndex = 3;
			this._standoffDistanceChkBox.CheckedChanged += new System.EventHandler(this.OnStandoffDistanceChkBox_CheckedChanged);
			// 
			// _manualGapSymbolChkBox
			// 
			this._manualGapSymbolChkBox.Location = new System.Drawing.Point(20, 76);
			this._manualGapSymbolChkBox.Name = "_manualGapSymbolChkBox";
			this._manualGapSymbolChkBox.Properties.Caption = "Manual Gap Symbol";
			this._manualGapSymbolChkBox.Size = new System.Drawing.Size(284, 20);
			this._manualGapSymbolChkBox.TabIndex = 2;
			this._manualGapSymbolChkBox.CheckedChanged += new System.EventHandler(this.OnManualGapSymbolChkBox_CheckedChanged);
			// 
			// _lineCrossingStyleChkBox
			// 
			this._lineCrossingStyleChkBox.Location = new System.Drawing.Point(20, 56);
			this._lineCrossingStyleChkBox.Name = "_lineCrossingStyleChkBox";
			this._lineCrossingStyleChkBox.Properties.Caption = "Line Crossing Style";
			this._lineCrossingStyleChkBox.Size = new System.Drawing.Size(284, 20);
			this._lineCrossingStyleChkBox.TabIndex = 1;
			this._lineCrossingStyleChkBox.CheckedChanged += new System.EventHandler(this.OnLineCrossingStyleChkBox_CheckedChanged);
			// 
			// LineSettingsUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._mainGroupBox);
			this.DoubleBuffered = true;
			this.Name = "LineSettingsUserControl";
			this.Size = new System.Drawing.Size(309, 221);
			((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).EndInit();
			this._mainGroupBox.ResumeLayout(false);
			this._mainGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._standoffDistanceChkBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._manualGapSymbolChkBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._lineCrossingStyleChkBox.Properties)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion -- Component Designer generated code --

    }
}
