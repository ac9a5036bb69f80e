namespace FenroNor.PlantSyncCommon
{
    partial class SimpleSyncInfoEditor
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this._syncCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this._mainGroupBox = new DevExpress.XtraEditors.GroupControl();
            this._configFilesLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this._syncCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).BeginInit();
            this._mainGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _syncCheckBox
            // 
            this._syncCheckBox.Location = new System.Drawing.Point(20, 56);
            this._syncCheckBox.Name = "_syncCheckBox";
            this._syncCheckBox.Properties.Caption = "Synchronize";
            this._syncCheckBox.Size = new System.Drawing.Size(297, 20);
            this._syncCheckBox.TabIndex = 0;
            this._syncCheckBox.CheckedChanged += new System.EventHandler(this.OnSyncCheckBox_CheckedChanged);
            // 
            // _mainGroupBox
            // 
            this._mainGroupBox.Controls.Add(this._configFilesLabel);
            this._mainGroupBox.Controls.Add(this._syncCheckBox);
            this._mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this._mainGroupBox.Name = "_mainGroupBox";
            this._mainGroupBox.Size = new System.Drawing.Size(322, 194);
            this._mainGroupBox.TabIndex = 1;
            // 
            // _configFilesLabel
            // 
            this._configFilesLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._configFilesLabel.Appearance.Options.UseFont = true;
            this._configFilesLabel.Location = new System.Drawing.Point(9, 36);
            this._configFilesLabel.Name = "_configFilesLabel";
            this._configFilesLabel.Size = new System.Drawing.Size(0, 13);
            this._configFilesLabel.TabIndex = 1;
            // 
            // SimpleSyncInfoEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._mainGroupBox);
            this.DoubleBuffered = true;
            this.Name = "SimpleSyncInfoEditor";
            this.Size = new System.Drawing.Size(322, 194);
            ((System.ComponentModel.ISupportInitialize)(this._syncCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).EndInit();
            this._mainGroupBox.ResumeLayout(false);
            this._mainGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private DevExpress.XtraEditors.CheckEdit _syncCheckBox;
        private DevExpress.XtraEditors.GroupControl _mainGroupBox;
        private DevExpress.XtraEditors.LabelControl _configFilesLabel;
    }
}
