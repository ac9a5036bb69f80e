#pragma warning disable 1591

namespace FenroNor.PlantSyncCommon {
    partial class GenPathsFileLocEditor {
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
            this._relFilesPathChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._configFilesLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).BeginInit();
            this._mainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._relFilesPathChkBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _mainGroupBox
            // 
            this._mainGroupBox.Controls.Add(this._configFilesLabel);
            this._mainGroupBox.Controls.Add(this._relFilesPathChkBox);
            this._mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this._mainGroupBox.Name = "_mainGroupBox";
            this._mainGroupBox.Size = new System.Drawing.Size(331, 225);
            this._mainGroupBox.TabIndex = 3;
            this._mainGroupBox.Text = "General Paths and File Locations";
            // 
            // _relFilesPathChkBox
            // 
            this._relFilesPathChkBox.Location = new System.Drawing.Point(20, 56);
            this._relFilesPathChkBox.Name = "_relFilesPathChkBox";
            this._relFilesPathChkBox.Properties.Caption = "Related Files Path";
            this._relFilesPathChkBox.Size = new System.Drawing.Size(293, 20);
            this._relFilesPathChkBox.TabIndex = 3;
            this._relFilesPathChkBox.CheckedChanged += new System.EventHandler(this.OnRelFilesPathChkBox_CheckedChanged);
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
            // GenPathsFileLocEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._mainGroupBox);
            this.DoubleBuffered = true;
            this.Name = "GenPathsFileLocEditor";
            this.Size = new System.Drawing.Size(331, 225);
            ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).EndInit();
            this._mainGroupBox.ResumeLayout(false);
            this._mainGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._relFilesPathChkBox.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl _mainGroupBox;
        private DevExpress.XtraEditors.CheckEdit _relFilesPathChkBox;
        private DevExpress.XtraEditors.LabelControl _configFilesLabel;
    }
}
#pragma warning restore 1591
