namespace FenroNor.PlantSyncCommon
{
    partial class P3DLayerColorSettingsSyncInfoEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.GroupControl _mainGroupBox;
        private DevExpress.XtraEditors.CheckEdit _SyncLayerColorCheckBox;
        private DevExpress.XtraEditors.CheckEdit _SyncCurrentSchemesChkBox;
        private DevExpress.XtraEditors.LabelControl _LayerColorGeneralLbl;
        private DevExpress.XtraEditors.CheckEdit _overwriteSchemeChkBox;
        private DevExpress.XtraEditors.CheckEdit _removeSchemeNotInSourceChkBox;
        private DevExpress.XtraEditors.LabelControl _SchemesLbl;
        private DevExpress.XtraEditors.CheckEdit _addMissingSchemesChkBox;

        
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

        private void InitializeComponent()
        {
            _mainGroupBox = new DevExpress.XtraEditors.GroupControl();
            _SyncCurrentSchemesChkBox = new DevExpress.XtraEditors.CheckEdit();
            _LayerColorGeneralLbl = new DevExpress.XtraEditors.LabelControl();
            _overwriteSchemeChkBox = new DevExpress.XtraEditors.CheckEdit();
            _removeSchemeNotInSourceChkBox = new DevExpress.XtraEditors.CheckEdit();
            _SchemesLbl = new DevExpress.XtraEditors.LabelControl();
            _addMissingSchemesChkBox = new DevExpress.XtraEditors.CheckEdit();
            _SyncLayerColorCheckBox = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(_mainGroupBox)).BeginInit();
            _mainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_SyncCurrentSchemesChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_overwriteSchemeChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_removeSchemeNotInSourceChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_addMissingSchemesChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_SyncLayerColorCheckBox.Properties)).BeginInit();
            SuspendLayout();
            // 
            // _mainGroupBox
            // 
            _mainGroupBox.Controls.Add(_SyncCurrentSchemesChkBox);
            _mainGroupBox.Controls.Add(_LayerColorGeneralLbl);
            _mainGroupBox.Controls.Add(_overwriteSchemeChkBox);
            _mainGroupBox.Controls.Add(_removeSchemeNotInSourceChkBox);
            _mainGroupBox.Controls.Add(_SchemesLbl);
            _mainGroupBox.Controls.Add(_addMissingSchemesChkBox);
            _mainGroupBox.Controls.Add(_SyncLayerColorCheckBox);
            _mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _mainGroupBox.Location = new System.Drawing.Point(0, 0);
            _mainGroupBox.MinimumSize = new System.Drawing.Size(450, 450);
            _mainGroupBox.Name = "_mainGroupBox";
            _mainGroupBox.Size = new System.Drawing.Size(460, 450);
            _mainGroupBox.TabIndex = 2;
            _mainGroupBox.Text = "Layer Color Settings";
            // 
            // _SyncCurrentSchemesChkBox
            // 
            _SyncCurrentSchemesChkBox.Location = new System.Drawing.Point(20, 76);
            _SyncCurrentSchemesChkBox.Name = "_SyncCurrentSchemesChkBox";
            _SyncCurrentSchemesChkBox.Properties.Caption = "Synchronize current automation Scheme";
            _SyncCurrentSchemesChkBox.Size = new System.Drawing.Size(435, 20);
            _SyncCurrentSchemesChkBox.TabIndex = 57;
            _SyncCurrentSchemesChkBox.CheckedChanged += OnSyncCurrentSchemesChkBox_CheckedChanged;
            // 
            // _LayerColorGeneralLbl
            // 
            _LayerColorGeneralLbl.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _LayerColorGeneralLbl.Appearance.Options.UseFont = true;
            _LayerColorGeneralLbl.Location = new System.Drawing.Point(9, 36);
            _LayerColorGeneralLbl.Name = "_LayerColorGeneralLbl";
            _LayerColorGeneralLbl.Size = new System.Drawing.Size(44, 13);
            _LayerColorGeneralLbl.TabIndex = 56;
            _LayerColorGeneralLbl.Text = "General";
            // 
            // _overwriteSchemeChkBox
            // 
            _overwriteSchemeChkBox.Location = new System.Drawing.Point(20, 166);
            _overwriteSchemeChkBox.Name = "_overwriteSchemeChkBox";
            _overwriteSchemeChkBox.Properties.Caption = "Overwrite Schemes";
            _overwriteSchemeChkBox.Size = new System.Drawing.Size(435, 20);
            _overwriteSchemeChkBox.TabIndex = 52;
            _overwriteSchemeChkBox.CheckedChanged += OnOverwriteSchemeChkBox_CheckedChanged;
            // 
            // _removeSchemeNotInSourceChkBox
            // 
            _removeSchemeNotInSourceChkBox.Location = new System.Drawing.Point(20, 146);
            _removeSchemeNotInSourceChkBox.Name = "_removeSchemeNotInSourceChkBox";
            _removeSchemeNotInSourceChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            _removeSchemeNotInSourceChkBox.Properties.Appearance.Options.UseBackColor = true;
            _removeSchemeNotInSourceChkBox.Properties.Caption = "Remove Schemes not in source project";
            _removeSchemeNotInSourceChkBox.Size = new System.Drawing.Size(435, 20);
            _removeSchemeNotInSourceChkBox.TabIndex = 51;
            _removeSchemeNotInSourceChkBox.CheckedChanged += OnRemoveSchemeNotInSourceChkBox_CheckedChanged;
            // 
            // _SchemesLbl
            // 
            _SchemesLbl.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _SchemesLbl.Appearance.Options.UseFont = true;
            _SchemesLbl.Location = new System.Drawing.Point(9, 106);
            _SchemesLbl.Name = "_SchemesLbl";
            _SchemesLbl.Size = new System.Drawing.Size(51, 13);
            _SchemesLbl.TabIndex = 47;
            _SchemesLbl.Text = "Schemes";
            // 
            // _addMissingSchemesChkBox
            // 
            _addMissingSchemesChkBox.Location = new System.Drawing.Point(20, 126);
            _addMissingSchemesChkBox.Name = "_addMissingSchemesChkBox";
            _addMissingSchemesChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            _addMissingSchemesChkBox.Properties.Appearance.Options.UseBackColor = true;
            _addMissingSchemesChkBox.Properties.Caption = "Add missing Schemes";
            _addMissingSchemesChkBox.Size = new System.Drawing.Size(435, 20);
            _addMissingSchemesChkBox.TabIndex = 41;
            _addMissingSchemesChkBox.CheckedChanged += OnaddMissingSchemesChkBox_CheckedChanged;
            // 
            // _SyncLayerColorCheckBox
            // 
            _SyncLayerColorCheckBox.Location = new System.Drawing.Point(20, 56);
            _SyncLayerColorCheckBox.Name = "_SyncLayerColorCheckBox";
            _SyncLayerColorCheckBox.Properties.Caption = "Synchronize automated layer and color assignments when creating objects";
            _SyncLayerColorCheckBox.Size = new System.Drawing.Size(435, 20);
            _SyncLayerColorCheckBox.TabIndex = 0;
            _SyncLayerColorCheckBox.CheckedChanged += OnSyncLayerColorCheckBox_CheckedChanged;
            // 
            // P3DLayerColorSettingsSyncInfoEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_mainGroupBox);
            DoubleBuffered = true;
            MinimumSize = new System.Drawing.Size(460, 450);
            Name = "P3DLayerColorSettingsSyncInfoEditor";
            Size = new System.Drawing.Size(460, 450);
            ((System.ComponentModel.ISupportInitialize)(_mainGroupBox)).EndInit();
            _mainGroupBox.ResumeLayout(false);
            _mainGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_SyncCurrentSchemesChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_overwriteSchemeChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_removeSchemeNotInSourceChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_addMissingSchemesChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_SyncLayerColorCheckBox.Properties)).EndInit();
            ResumeLayout(false);
        }
    }
}
