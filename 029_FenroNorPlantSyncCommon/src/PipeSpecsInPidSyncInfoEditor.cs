/*
 * Shows two check boxes that edit a PipeSpecsInPidSyncInfo: one for its SyncModeSettings flag and
 * one for its SyncMappingSettings flag. SetSyncInfo stores the object and copies its flags into
 * the boxes. The CheckedChanged handlers write each box's state back into the stored object.
 * Captions come from PlantToolResources and are refreshed whenever the tool language changes.
 */
using System;
using log4net;

namespace FenroNor.PlantSyncCommon
{
  public class PipeSpecsInPidSyncInfoEditor : DevExpress.XtraEditors.XtraUserControl
  {
    #region Fields

    /// <summary>
    /// Target of the check boxes; while null, both boxes are disabled and the handlers write
    /// nothing.
    /// </summary>
    private PipeSpecsInPidSyncInfo _syncInfo;
    private DevExpress.XtraEditors.GroupControl _mainGroupBox;
    private DevExpress.XtraEditors.LabelControl _labelModeSetting;
    private DevExpress.XtraEditors.CheckEdit _checkSynchronizeMode;
    private DevExpress.XtraEditors.LabelControl _labelPipeSpecMapping;
    private DevExpress.XtraEditors.CheckEdit _checkSynchronizePipeSpec;

    #endregion

    #region Properties

    /// <summary>
    /// GetLog
    /// </summary>
    private static ILog Log
    {
      get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
    }

    #endregion

    public PipeSpecsInPidSyncInfoEditor()
    {
      // Removing the handler before adding it keeps one subscription, and the Disposed lambda
      // removes it so the event no longer references this control.
      FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new EventHandler<FenroNor.PlantToolResources.LanguageCultureEventArgs>(OnCurrentLanguageChanged);
      FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += new EventHandler<FenroNor.PlantToolResources.LanguageCultureEventArgs>(OnCurrentLanguageChanged);
      this.Disposed += (s, e) => FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new EventHandler<FenroNor.PlantToolResources.LanguageCultureEventArgs>(OnCurrentLanguageChanged);

      InitializeComponent();

      // Runs after InitializeComponent because Localize sets text on controls created there.
      Localize();
    }

    public void SetSyncInfo(PipeSpecsInPidSyncInfo syncInfo)
    {
      _syncInfo = syncInfo;

      // A null input both unchecks and disables the boxes, so nothing can be edited without a
      // target.
      if (_syncInfo == null)
      {
        _checkSynchronizeMode.Checked = _checkSynchronizeMode.Enabled = false;
        _checkSynchronizePipeSpec.Checked = _checkSynchronizePipeSpec.Enabled = false;
        return;
      }

      _checkSynchronizeMode.Enabled = true;
      // _syncInfo is assigned first, so the CheckedChanged raised here writes the same value back
      // into it.
      _checkSynchronizeMode.Checked = _syncInfo.SyncModeSettings;

      _checkSynchronizePipeSpec.Enabled  = true;
      _checkSynchronizePipeSpec.Checked = _syncInfo.SyncMappingSettings;
    }

    public void Localize()
    {
      _mainGroupBox.Text = FenroNor.PlantToolResources.Resources.PlantToolsResources.SyncOptions_MainGroupBox_Text;
      _labelModeSetting.Text = FenroNor.PlantToolResources.Resources.PlantToolsResources.SyncModeSettings;
      _checkSynchronizeMode.Properties.Caption = FenroNor.PlantToolResources.Resources.PlantToolsResources.Synchronize;
      _labelPipeSpecMapping.Text = FenroNor.PlantToolResources.Resources.PlantToolsResources.SyncObjectMappingSettings;
      // The file name is appended as a literal and stays the same in every language.
      _checkSynchronizePipeSpec.Properties.Caption = FenroNor.PlantToolResources.Resources.PlantToolsResources.Synchronize + " (PIDToSpecClassMapping.xml)";
    }

    void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
      Localize();
    }

    private void OnSynchronizeModeCheckEdit_CheckedChanged(object sender, EventArgs e)
    {
      if (_syncInfo != null)
      {
        _syncInfo.SyncModeSettings = _checkSynchronizeMode.Checked;
      }
    }

    private void OnSynchronizePipeSpecCheckEdit_CheckedChanged(object sender, EventArgs e)
    {
      if (_syncInfo != null)
      {
        _syncInfo.SyncMappingSettings = _checkSynchronizePipeSpec.Checked;
      }
    }

    /// <summary>
    /// Creates the group box, labels and check boxes, and wires the two CheckedChanged handlers.
    /// </summary>
    private void InitializeComponent()
    {
      this._mainGroupBox = new DevExpress.XtraEditors.GroupControl();
      this._labelModeSetting = new DevExpress.XtraEditors.LabelControl();
      this._checkSynchronizeMode = new DevExpress.XtraEditors.CheckEdit();
      this._labelPipeSpecMapping = new DevExpress.XtraEditors.LabelControl();
      this._checkSynchronizePipeSpec = new DevExpress.XtraEditors.CheckEdit();
      ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).BeginInit();
      this._mainGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._checkSynchronizeMode.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._checkSynchronizePipeSpec.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // _mainGroupBox
      // 
      this._mainGroupBox.Controls.Add(this._checkSynchronizePipeSpec);
      this._mainGroupBox.Controls.Add(this._labelPipeSpecMapping);
      this._mainGroupBox.Controls.Add(this._checkSynchronizeMode);
      this._mainGroupBox.Controls.Add(this._labelModeSetting);
      this._mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._mainGroupBox.Location = new System.Drawing.Point(0, 0);
      this._mainGroupBox.Name = "_mainGroupBox";
      this._mainGroupBox.Size = new System.Drawing.Size(500, 160);
      this._mainGroupBox.TabIndex = 0;
      this._mainGroupBox.Text = "Configuration & Settings files";
      // 
      // _labelModeSetting
      // 
      this._labelModeSetting.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
      this._labelModeSetting.Appearance.Options.UseFont = true;
      this._labelModeSetting.Location = new System.Drawing.Point(12, 40);
      this._labelModeSetting.Name = "_labelModeSetting";
      this._labelModeSetting.Size = new System.Drawing.Size(74, 13);
      this._labelModeSetting.TabIndex = 0;
      this._labelModeSetting.Text = "Mode Setting";
      // 
      // _checkSynchronizeMode
      // 
      this._checkSynchronizeMode.Location = new System.Drawing.Point(26, 60);
      this._checkSynchronizeMode.Name = "_checkSynchronizeMode";
      this._checkSynchronizeMode.Properties.Caption = "Synchronize";
      this._checkSynchronizeMode.Size = new System.Drawing.Size(150, 20);
      this._checkSynchronizeMode.TabIndex = 1;
      this._checkSynchronizeMode.CheckedChanged += new System.EventHandler(this.OnSynchronizeModeCheckEdit_CheckedChanged);
      // 
      // _labelPipeSpecMapping
      // 
      this._labelPipeSpecMapping.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
      this._labelPipeSpecMapping.Appearance.Options.UseFont = true;
      this._labelPipeSpecMapping.Location = new System.Drawing.Point(12, 96);
      this._labelPipeSpecMapping.Name = "_labelPipeSpecMapping";
      this._labelPipeSpecMapping.Size = new System.Drawing.Size(206, 13);
      this._labelPipeSpecMapping.TabIndex = 2;
      this._labelPipeSpecMapping.Text = "Pipe Spec Object Mapping Settings";
      // 
      // _checkSynchronizePipeSpec
      // 
      this._checkSynchronizePipeSpec.Location = new System.Drawing.Point(26, 116);
      this._checkSynchronizePipeSpec.Name = "_checkSynchronizePipeSpec";
      this._checkSynchronizePipeSpec.Properties.Caption = "Synchronize (PIDToSpecClassMapping.xml)";
      this._checkSynchronizePipeSpec.Size = new System.Drawing.Size(350, 20);
      this._checkSynchronizePipeSpec.TabIndex = 3;
      this._checkSynchronizePipeSpec.CheckedChanged += new System.EventHandler(this.OnSynchronizePipeSpecCheckEdit_CheckedChanged);
      // 
      // PipeSpecsInPidSyncInfoEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._mainGroupBox);
      this.Name = "PipeSpecsInPidSyncInfoEditor";
      this.Size = new System.Drawing.Size(500, 160);
      ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).EndInit();
      this._mainGroupBox.ResumeLayout(false);
      this._mainGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._checkSynchronizeMode.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._checkSynchronizePipeSpec.Properties)).EndInit();
      this.ResumeLayout(false);

    }
  }
}
