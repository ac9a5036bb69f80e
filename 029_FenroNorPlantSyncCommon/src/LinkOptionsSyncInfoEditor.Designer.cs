using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraEditors;

namespace FenroNor.PlantSyncCommon
{
    partial class LinkOptionsSyncInfoEditor
    {
        private System.ComponentModel.IContainer components;

        private GroupControl _mainGroupBox;

        private LabelControl _labelConfigFiles;
        private CheckEdit _addConfigFileChkBox;
        private CheckEdit _removeConfigFileChkBox;
        private CheckEdit _overwriteConfigFileChkBox;
        private CheckEdit _overwriteDataSourceFileChkBox;
        private LabelControl _labelSqlScriptFile;
        private CheckEdit _syncSqlScriptFileChkBox;
        private LabelControl _labelSettingsFile;
        private CheckEdit _syncSettingsFileChkBox;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _mainGroupBox = new DevExpress.XtraEditors.GroupControl();
            _syncSettingsFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            _labelSettingsFile = new DevExpress.XtraEditors.LabelControl();
            _syncSqlScriptFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            _labelSqlScriptFile = new DevExpress.XtraEditors.LabelControl();
            _overwriteDataSourceFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            _overwriteConfigFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            _removeConfigFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            _addConfigFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            _labelConfigFiles = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(_mainGroupBox)).BeginInit();
            _mainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_syncSettingsFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_syncSqlScriptFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_overwriteDataSourceFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_overwriteConfigFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_removeConfigFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_addConfigFileChkBox.Properties)).BeginInit();
            SuspendLayout();
            // 
            // _mainGroupBox
            // 
            _mainGroupBox.Controls.Add(_syncSettingsFileChkBox);
            _mainGroupBox.Controls.Add(_labelSettingsFile);
            _mainGroupBox.Controls.Add(_syncSqlScriptFileChkBox);
            _mainGroupBox.Controls.Add(_labelSqlScriptFile);
            _mainGroupBox.Controls.Add(_overwriteDataSourceFileChkBox);
            _mainGroupBox.Controls.Add(_overwriteConfigFileChkBox);
            _mainGroupBox.Controls.Add(_removeConfigFileChkBox);
            _mainGroupBox.Controls.Add(_addConfigFileChkBox);
            _mainGroupBox.Controls.Add(_labelConfigFiles);
            _mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _mainGroupBox.Location = new System.Drawing.Point(0, 0);
            _mainGroupBox.Name = "_mainGroupBox";
            _mainGroupBox.Size = new System.Drawing.Size(407, 240);
            _mainGroupBox.TabIndex = 2;
            _mainGroupBox.Text = "Configuration & Settings files settings";
            // 
            // _syncSettingsFileChkBox
            // 
            _syncSettingsFileChkBox.Location = new System.Drawing.Point(20, 216);
            _syncSettingsFileChkBox.Name = "_syncSettingsFileChkBox";
            _syncSettingsFileChkBox.Properties.Caption = "Synchronize";
            _syncSettingsFileChkBox.Size = new System.Drawing.Size(382, 20);
            _syncSettingsFileChkBox.TabIndex = 8;
            _syncSettingsFileChkBox.CheckedChanged += OnSyncSettingsFileChkBox_CheckedChanged;
            // 
            // _labelSettingsFile
            // 
            _labelSettingsFile.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            _labelSettingsFile.Appearance.Options.UseFont = true;
            _labelSettingsFile.Location = new System.Drawing.Point(9, 196);
            _labelSettingsFile.Name = "_labelSettingsFile";
            _labelSettingsFile.Size = new System.Drawing.Size(136, 13);
            _labelSettingsFile.TabIndex = 7;
            _labelSettingsFile.Text = "Settings (PlantLink.xml)";
            // 
            // _syncSqlScriptFileChkBox
            // 
            _syncSqlScriptFileChkBox.Location = new System.Drawing.Point(20, 166);
            _syncSqlScriptFileChkBox.Name = "_syncSqlScriptFileChkBox";
            _syncSqlScriptFileChkBox.Properties.Caption = "Synchronize";
            _syncSqlScriptFileChkBox.Size = new System.Drawing.Size(382, 20);
            _syncSqlScriptFileChkBox.TabIndex = 6;
            _syncSqlScriptFileChkBox.CheckedChanged += OnSyncSqlScriptFileChkBox_CheckedChanged;
            // 
            // _labelSqlScriptFile
            // 
            _labelSqlScriptFile.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            _labelSqlScriptFile.Appearance.Options.UseFont = true;
            _labelSqlScriptFile.Location = new System.Drawing.Point(9, 146);
            _labelSqlScriptFile.Name = "_labelSqlScriptFile";
            _labelSqlScriptFile.Size = new System.Drawing.Size(116, 13);
            _labelSqlScriptFile.TabIndex = 5;
            _labelSqlScriptFile.Text = "SQL Script file (*.sql)";
            // 
            // _overwriteDataSourceFileChkBox
            // 
            _overwriteDataSourceFileChkBox.Location = new System.Drawing.Point(20, 116);
            _overwriteDataSourceFileChkBox.Name = "_overwriteDataSourceFileChkBox";
            _overwriteDataSourceFileChkBox.Properties.Caption = "Overwrite data source file";
            _overwriteDataSourceFileChkBox.Size = new System.Drawing.Size(382, 20);
            _overwriteDataSourceFileChkBox.TabIndex = 4;
            _overwriteDataSourceFileChkBox.CheckedChanged += OnOverwriteDataSourceFileChkBox_CheckedChanged;
            // 
            // _overwriteConfigFileChkBox
            // 
            _overwriteConfigFileChkBox.Location = new System.Drawing.Point(20, 96);
            _overwriteConfigFileChkBox.Name = "_overwriteConfigFileChkBox";
            _overwriteConfigFileChkBox.Properties.Caption = "Overwrite configuration file";
            _overwriteConfigFileChkBox.Size = new System.Drawing.Size(382, 20);
            _overwriteConfigFileChkBox.TabIndex = 3;
            _overwriteConfigFileChkBox.CheckedChanged += OnOverwriteConfigFileChkBox_CheckedChanged;
            // 
            // _removeConfigFileChkBox
            // 
            _removeConfigFileChkBox.Location = new System.Drawing.Point(20, 76);
            _removeConfigFileChkBox.Name = "_removeConfigFileChkBox";
            _removeConfigFileChkBox.Properties.Caption = "Remove configuration file";
            _removeConfigFileChkBox.Size = new System.Drawing.Size(382, 20);
            _removeConfigFileChkBox.TabIndex = 2;
            _removeConfigFileChkBox.CheckedChanged += OnRemoveConfigFileChkBox_CheckedChanged;
            // 
            // _addConfigFileChkBox
            // 
            _addConfigFileChkBox.Location = new System.Drawing.Point(20, 56);
            _addConfigFileChkBox.Name = "_addConfigFileChkBox";
            _addConfigFileChkBox.Properties.Caption = "Add configuration file";
            _addConfigFileChkBox.Size = new System.Drawing.Size(382, 20);
            _addConfigFileChkBox.TabIndex = 1;
            _addConfigFileChkBox.CheckedChanged += OnAddConfigFileChkBox_CheckedChanged;
            // 
            // _labelConfigFiles
            // 
            _labelConfigFiles.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            _labelConfigFiles.Appearance.Options.UseFont = true;
            _labelConfigFiles.Location = new System.Drawing.Point(9, 36);
            _labelConfigFiles.Name = "_labelConfigFiles";
            _labelConfigFiles.Size = new System.Drawing.Size(138, 13);
            _labelConfigFiles.TabIndex = 0;
            _labelConfigFiles.Text = "Configuration files (*.lcf)";
            // 
            // LinkOptionsSyncInfoEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_mainGroupBox);
            DoubleBuffered = true;
            Name = "LinkOptionsSyncInfoEditor";
            Size = new System.Drawing.Size(407, 240);
            ((System.ComponentModel.ISupportInitialize)(_mainGroupBox)).EndInit();
            _mainGroupBox.ResumeLayout(false);
            _mainGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_syncSettingsFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_syncSqlScriptFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_overwriteDataSourceFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_overwriteConfigFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_removeConfigFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_addConfigFileChkBox.Properties)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
