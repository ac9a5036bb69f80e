#pragma warning disable 1591

namespace FenroNor.PlantSyncCommon {
    partial class SpecDrivenOptionsSyncInfoEditor {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this._mainGroupBox = new DevExpress.XtraEditors.GroupControl();
            this._chkOverwriteDataSource = new DevExpress.XtraEditors.CheckEdit();
            this._chkOverwriteConfig = new DevExpress.XtraEditors.CheckEdit();
            this._chkRemoveConfig = new DevExpress.XtraEditors.CheckEdit();
            this._chkAddConfig = new DevExpress.XtraEditors.CheckEdit();
            this._lblConfigFiles = new DevExpress.XtraEditors.LabelControl();
            this._chkSettingsSync = new DevExpress.XtraEditors.CheckEdit();
            this._lblSettings = new DevExpress.XtraEditors.LabelControl();
            this._chkTreeSync = new DevExpress.XtraEditors.CheckEdit();
            this._lblTreeSettings = new DevExpress.XtraEditors.LabelControl();
            this._chkAddRel = new DevExpress.XtraEditors.CheckEdit();
            this._chkRemoveRel = new DevExpress.XtraEditors.CheckEdit();
            this._lblRelTypes = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).BeginInit();
            this._mainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._chkOverwriteDataSource.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkOverwriteConfig.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkRemoveConfig.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkAddConfig.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkSettingsSync.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkTreeSync.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkAddRel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkRemoveRel.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _mainGroupBox
            // 
            this._mainGroupBox.Controls.Add(this._chkRemoveRel);
            this._mainGroupBox.Controls.Add(this._chkAddRel);
            this._mainGroupBox.Controls.Add(this._lblRelTypes);
            this._mainGroupBox.Controls.Add(this._chkSettingsSync);
            this._mainGroupBox.Controls.Add(this._lblSettings);
            this._mainGroupBox.Controls.Add(this._chkTreeSync);
            this._mainGroupBox.Controls.Add(this._lblTreeSettings);
            this._mainGroupBox.Controls.Add(this._chkOverwriteDataSource);
            this._mainGroupBox.Controls.Add(this._chkOverwriteConfig);
            this._mainGroupBox.Controls.Add(this._chkRemoveConfig);
            this._mainGroupBox.Controls.Add(this._chkAddConfig);
            this._mainGroupBox.Controls.Add(this._lblConfigFiles);
            this._mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this._mainGroupBox.Name = "_mainGroupBox";
            this._mainGroupBox.Size = new System.Drawing.Size(407, 330);
            this._mainGroupBox.TabIndex = 0;
            this._mainGroupBox.Text = "Configuration & Settings files settings";
            // 
            // _chkOverwriteDataSource
            // 
            this._chkOverwriteDataSource.Location = new System.Drawing.Point(20, 116);
            this._chkOverwriteDataSource.Name = "_chkOverwriteDataSource";
            this._chkOverwriteDataSource.Properties.Caption = "Overwrite data source file";
            this._chkOverwriteDataSource.Size = new System.Drawing.Size(350, 19);
            this._chkOverwriteDataSource.TabIndex = 4;
            this._chkOverwriteDataSource.CheckedChanged += new System.EventHandler(this.OnOverwriteDataSourceFileChk_CheckedChanged);
            // 
            // _chkOverwriteConfig
            // 
            this._chkOverwriteConfig.Location = new System.Drawing.Point(20, 96);
            this._chkOverwriteConfig.Name = "_chkOverwriteConfig";
            this._chkOverwriteConfig.Properties.Caption = "Overwrite configuration file";
            this._chkOverwriteConfig.Size = new System.Drawing.Size(350, 19);
            this._chkOverwriteConfig.TabIndex = 3;
            this._chkOverwriteConfig.CheckedChanged += new System.EventHandler(this.OnConfigOverwriteChk_CheckedChanged);
            // 
            // _chkRemoveConfig
            // 
            this._chkRemoveConfig.Location = new System.Drawing.Point(20, 76);
            this._chkRemoveConfig.Name = "_chkRemoveConfig";
            this._chkRemoveConfig.Properties.Caption = "Remove configuration file";
            this._chkRemoveConfig.Size = new System.Drawing.Size(350, 19);
            this._chkRemoveConfig.TabIndex = 2;
            this._chkRemoveConfig.CheckedChanged += new System.EventHandler(this.OnConfigRemoveChk_CheckedChanged);
            // 
            // _chkAddConfig
            // 
            this._chkAddConfig.Location = new System.Drawing.Point(20, 56);
            this._chkAddConfig.Name = "_chkAddConfig";
            this._chkAddConfig.Properties.Caption = "Add configuration file";
            this._chkAddConfig.Size = new System.Drawing.Size(350, 19);
            this._chkAddConfig.TabIndex = 1;
            this._chkAddConfig.CheckedChanged += new System.EventHandler(this.OnConfigAddChk_CheckedChanged);
            // 
            // _lblConfigFiles
            // 
            this._lblConfigFiles.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._lblConfigFiles.Appearance.Options.UseFont = true;
            this._lblConfigFiles.Location = new System.Drawing.Point(9, 36);
            this._lblConfigFiles.Name = "_lblConfigFiles";
            this._lblConfigFiles.Size = new System.Drawing.Size(142, 13);
            this._lblConfigFiles.Text = "Configuration files (*.sdc)";
            // 
            // _chkSettingsSync
            // 
            this._chkSettingsSync.Location = new System.Drawing.Point(20, 216);
            this._chkSettingsSync.Name = "_chkSettingsSync";
            this._chkSettingsSync.Properties.Caption = "Synchronize";
            this._chkSettingsSync.Size = new System.Drawing.Size(200, 19);
            this._chkSettingsSync.TabIndex = 6;
            this._chkSettingsSync.CheckedChanged += new System.EventHandler(this.OnSettingsSyncChk_CheckedChanged);
            // 
            // _lblSettings
            // 
            this._lblSettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._lblSettings.Appearance.Options.UseFont = true;
            this._lblSettings.Location = new System.Drawing.Point(9, 196);
            this._lblSettings.Name = "_lblSettings";
            this._lblSettings.Size = new System.Drawing.Size(160, 13);
            this._lblSettings.Text = "Settings (PlantSpecDriven.xml)";
            // 
            // _chkTreeSync
            // 
            this._chkTreeSync.Location = new System.Drawing.Point(20, 166);
            this._chkTreeSync.Name = "_chkTreeSync";
            this._chkTreeSync.Properties.Caption = "Synchronize";
            this._chkTreeSync.Size = new System.Drawing.Size(200, 19);
            this._chkTreeSync.TabIndex = 5;
            this._chkTreeSync.CheckedChanged += new System.EventHandler(this.OnTreeSyncChk_CheckedChanged);
            // 
            // _lblTreeSettings
            // 
            this._lblTreeSettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._lblTreeSettings.Appearance.Options.UseFont = true;
            this._lblTreeSettings.Location = new System.Drawing.Point(9, 146);
            this._lblTreeSettings.Name = "_lblTreeSettings";
            this._lblTreeSettings.Size = new System.Drawing.Size(160, 13);
            this._lblTreeSettings.Text = "Tree Settings (PaletteSettings.xml)";
            // 
            // _chkAddRel
            // 
            this._chkAddRel.Location = new System.Drawing.Point(20, 266);
            this._chkAddRel.Name = "_chkAddRel";
            this._chkAddRel.Properties.Caption = "Add Relationship Types";
            this._chkAddRel.Size = new System.Drawing.Size(350, 19);
            this._chkAddRel.TabIndex = 7;
            this._chkAddRel.CheckedChanged += new System.EventHandler(this.OnRelAddChk_CheckedChanged);
            // 
            // _chkRemoveRel
            // 
            this._chkRemoveRel.Location = new System.Drawing.Point(20, 286);
            this._chkRemoveRel.Name = "_chkRemoveRel";
            this._chkRemoveRel.Properties.Caption = "Remove Relationship Types";
            this._chkRemoveRel.Size = new System.Drawing.Size(350, 19);
            this._chkRemoveRel.TabIndex = 8;
            this._chkRemoveRel.CheckedChanged += new System.EventHandler(this.OnRelRemoveChk_CheckedChanged);
            // 
            // _lblRelTypes
            // 
            this._lblRelTypes.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._lblRelTypes.Appearance.Options.UseFont = true;
            this._lblRelTypes.Location = new System.Drawing.Point(9, 246);
            this._lblRelTypes.Name = "_lblRelTypes";
            this._lblRelTypes.Size = new System.Drawing.Size(200, 13);
            this._lblRelTypes.Text = "Relationship Types (Table ACPRelationshipTypes)";
            // 
            // SpecDrivenOptionsSyncInfoEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._mainGroupBox);
            this.DoubleBuffered = true;
            this.Name = "SpecDrivenOptionsSyncInfoEditor";
            this.Size = new System.Drawing.Size(407, 330);
            ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).EndInit();
            this._mainGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._chkOverwriteDataSource.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkOverwriteConfig.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkRemoveConfig.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkAddConfig.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkSettingsSync.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkTreeSync.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkAddRel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkRemoveRel.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl _mainGroupBox;
        private DevExpress.XtraEditors.LabelControl _lblConfigFiles;
        private DevExpress.XtraEditors.CheckEdit _chkAddConfig;
        private DevExpress.XtraEditors.CheckEdit _chkRemoveConfig;
        private DevExpress.XtraEditors.CheckEdit _chkOverwriteConfig;
        private DevExpress.XtraEditors.CheckEdit _chkOverwriteDataSource;
        private DevExpress.XtraEditors.LabelControl _lblTreeSettings;
        private DevExpress.XtraEditors.CheckEdit _chkTreeSync;
        private DevExpress.XtraEditors.LabelControl _lblSettings;
        private DevExpress.XtraEditors.CheckEdit _chkSettingsSync;
        private DevExpress.XtraEditors.LabelControl _lblRelTypes;
        private DevExpress.XtraEditors.CheckEdit _chkAddRel;
        private DevExpress.XtraEditors.CheckEdit _chkRemoveRel;
    }
}
#pragma warning restore 1591
