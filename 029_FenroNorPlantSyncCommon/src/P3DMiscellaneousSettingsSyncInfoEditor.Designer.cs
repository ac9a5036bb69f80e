namespace FenroNor.PlantSyncCommon
{
    partial class P3DMiscellaneousSettingsSyncInfoEditor
    {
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
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._mainGroupBox = new DevExpress.XtraEditors.GroupControl();
            this._PipeBendDefFileLbl = new DevExpress.XtraEditors.LabelControl();
            this._overwriteSpecChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._removeSpecNotInSourceChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._SpecsLbl = new DevExpress.XtraEditors.LabelControl();
            this._addMissingSpecChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._OverwritePipeBendCheckBox = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).BeginInit();
            this._mainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._overwriteSpecChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._removeSpecNotInSourceChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._addMissingSpecChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._OverwritePipeBendCheckBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _mainGroupBox
            // 
            this._mainGroupBox.Controls.Add(this._PipeBendDefFileLbl);
            this._mainGroupBox.Controls.Add(this._overwriteSpecChkBox);
            this._mainGroupBox.Controls.Add(this._removeSpecNotInSourceChkBox);
            this._mainGroupBox.Controls.Add(this._SpecsLbl);
            this._mainGroupBox.Controls.Add(this._addMissingSpecChkBox);
            this._mainGroupBox.Controls.Add(this._OverwritePipeBendCheckBox);
            this._mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this._mainGroupBox.MinimumSize = new System.Drawing.Size(450, 450);
            this._mainGroupBox.Name = "_mainGroupBox";
            this._mainGroupBox.Size = new System.Drawing.Size(460, 450);
            this._mainGroupBox.TabIndex = 2;
            this._mainGroupBox.Text = "Miscellaneous Settings";
            // 
            // _PipeBendDefFileLbl
            // 
            this._PipeBendDefFileLbl.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._PipeBendDefFileLbl.Appearance.Options.UseFont = true;
            this._PipeBendDefFileLbl.Location = new System.Drawing.Point(9, 36);
            this._PipeBendDefFileLbl.Name = "_PipeBendDefFileLbl";
            this._PipeBendDefFileLbl.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this._PipeBendDefFileLbl.Size = new System.Drawing.Size(127, 16);
            this._PipeBendDefFileLbl.TabIndex = 56;
            this._PipeBendDefFileLbl.Text = "Pipe Bend Default File";
            // 
            // _overwriteSpecChkBox
            // 
            this._overwriteSpecChkBox.Location = new System.Drawing.Point(20, 146);
            this._overwriteSpecChkBox.Name = "_overwriteSpecChkBox";
            this._overwriteSpecChkBox.Properties.Caption = "Overwrite Spec Sheets";
            this._overwriteSpecChkBox.Size = new System.Drawing.Size(426, 20);
            this._overwriteSpecChkBox.TabIndex = 52;
            this._overwriteSpecChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteSpecSheetsChkBox_CheckedChanged);
            // 
            // _removeSpecNotInSourceChkBox
            // 
            this._removeSpecNotInSourceChkBox.Location = new System.Drawing.Point(20, 126);
            this._removeSpecNotInSourceChkBox.Name = "_removeSpecNotInSourceChkBox";
            this._removeSpecNotInSourceChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._removeSpecNotInSourceChkBox.Properties.Appearance.Options.UseBackColor = true;
            this._removeSpecNotInSourceChkBox.Properties.Caption = "Remove Spec Sheets not in source project";
            this._removeSpecNotInSourceChkBox.Size = new System.Drawing.Size(426, 20);
            this._removeSpecNotInSourceChkBox.TabIndex = 51;
            this._removeSpecNotInSourceChkBox.CheckedChanged += new System.EventHandler(this.OnRemoveSpecSheetsNotInSourceChkBox_CheckedChanged);
            // 
            // _SpecsLbl
            // 
            this._SpecsLbl.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SpecsLbl.Appearance.Options.UseFont = true;
            this._SpecsLbl.Location = new System.Drawing.Point(9, 86);
            this._SpecsLbl.Name = "_SpecsLbl";
            this._SpecsLbl.Size = new System.Drawing.Size(35, 13);
            this._SpecsLbl.TabIndex = 47;
            this._SpecsLbl.Text = "Specs";
            // 
            // _addMissingSpecChkBox
            // 
            this._addMissingSpecChkBox.Location = new System.Drawing.Point(20, 106);
            this._addMissingSpecChkBox.Name = "_addMissingSpecChkBox";
            this._addMissingSpecChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._addMissingSpecChkBox.Properties.Appearance.Options.UseBackColor = true;
            this._addMissingSpecChkBox.Properties.Caption = "Add missing Spec Sheets";
            this._addMissingSpecChkBox.Size = new System.Drawing.Size(426, 20);
            this._addMissingSpecChkBox.TabIndex = 41;
            this._addMissingSpecChkBox.CheckedChanged += new System.EventHandler(this.OnaddMissingSpecSheetsChkBox_CheckedChanged);
            // 
            // _OverwritePipeBendCheckBox
            // 
            this._OverwritePipeBendCheckBox.Location = new System.Drawing.Point(20, 56);
            this._OverwritePipeBendCheckBox.Name = "_OverwritePipeBendCheckBox";
            this._OverwritePipeBendCheckBox.Properties.Caption = "Overwrite \"PipeBendDefaultValue.txt\"";
            this._OverwritePipeBendCheckBox.Size = new System.Drawing.Size(426, 20);
            this._OverwritePipeBendCheckBox.TabIndex = 0;
            this._OverwritePipeBendCheckBox.CheckedChanged += new System.EventHandler(this.OnSyncPipeBendDefaultCheckBox_CheckedChanged);
            // 
            // P3DMiscellaneousSettingsSyncInfoEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._mainGroupBox);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(460, 450);
            this.Name = "P3DMiscellaneousSettingsSyncInfoEditor";
            this.Size = new System.Drawing.Size(460, 450);
            ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).EndInit();
            this._mainGroupBox.ResumeLayout(false);
            this._mainGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._overwriteSpecChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._removeSpecNotInSourceChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._addMissingSpecChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._OverwritePipeBendCheckBox.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl _mainGroupBox;
        private DevExpress.XtraEditors.CheckEdit _OverwritePipeBendCheckBox;
        private DevExpress.XtraEditors.LabelControl _PipeBendDefFileLbl;
        private DevExpress.XtraEditors.CheckEdit _overwriteSpecChkBox;
        private DevExpress.XtraEditors.CheckEdit _removeSpecNotInSourceChkBox;
        private DevExpress.XtraEditors.LabelControl _SpecsLbl;
        private DevExpress.XtraEditors.CheckEdit _addMissingSpecChkBox;
    }
}
