namespace FenroNor.PlantSyncCommon
{
    partial class ISOSyncInfoEditor
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Main GroupControl
        /// </summary>
        private DevExpress.XtraEditors.GroupControl _mainGroupBox;
        /// <summary>
        /// Label for ISO Styles
        /// </summary>
        private DevExpress.XtraEditors.LabelControl _lblIsoStyles;
        /// <summary>
        /// CheckBox for Add ISO Style
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _chkAddIsoStyle;
        /// <summary>
        /// CheckBox for Remove ISO Style
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _chkRemoveIsoStyle;
        /// <summary>
        /// CheckBox for Overwrite ISO Style
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _chkOverwriteIsoStyle;
        /// <summary>
        /// Label for ISO Support Files
        /// </summary>
        private DevExpress.XtraEditors.LabelControl _lblIsoSupportFiles;
        /// <summary>
        /// CheckBox for Overwrite Bolt Size Mappings
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _chkOverwriteBoltSizeMappings;
        /// <summary>
        /// CheckBox for Overwrite ISO Skey Acad Block Map
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _chkOverwriteIsoSkeyAcadBlockMap;
        /// <summary>
        /// CheckBox for Overwrite Property Translation Mapping
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _chkOverwritePropertyTranslationMapping;
        /// <summary>
        /// CheckBox for Overwrite ISO Symbol Styles
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _chkOverwriteIsoSymbolStyles;
        /// <summary>
        /// CheckBox for Overwrite Plant3d ISO Symbols
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _chkOverwritePlant3dIsoSymbols;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _mainGroupBox = new DevExpress.XtraEditors.GroupControl();
            _lblIsoStyles = new DevExpress.XtraEditors.LabelControl();
            _chkAddIsoStyle = new DevExpress.XtraEditors.CheckEdit();
            _chkRemoveIsoStyle = new DevExpress.XtraEditors.CheckEdit();
            _chkOverwriteIsoStyle = new DevExpress.XtraEditors.CheckEdit();
            _lblIsoSupportFiles = new DevExpress.XtraEditors.LabelControl();
            _chkOverwriteBoltSizeMappings = new DevExpress.XtraEditors.CheckEdit();
            _chkOverwriteIsoSkeyAcadBlockMap = new DevExpress.XtraEditors.CheckEdit();
            _chkOverwritePropertyTranslationMapping = new DevExpress.XtraEditors.CheckEdit();
            _chkOverwriteIsoSymbolStyles = new DevExpress.XtraEditors.CheckEdit();
            _chkOverwritePlant3dIsoSymbols = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(_mainGroupBox)).BeginInit();
            _mainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_chkAddIsoStyle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_chkRemoveIsoStyle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_chkOverwriteIsoStyle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_chkOverwriteBoltSizeMappings.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_chkOverwriteIsoSkeyAcadBlockMap.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_chkOverwritePropertyTranslationMapping.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_chkOverwriteIsoSymbolStyles.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_chkOverwritePlant3dIsoSymbols.Properties)).BeginInit();
            SuspendLayout();
            // 
            // _mainGroupBox
            // 
            _mainGroupBox.Controls.Add(_lblIsoStyles);
            _mainGroupBox.Controls.Add(_chkAddIsoStyle);
            _mainGroupBox.Controls.Add(_chkRemoveIsoStyle);
            _mainGroupBox.Controls.Add(_chkOverwriteIsoStyle);
            _mainGroupBox.Controls.Add(_lblIsoSupportFiles);
            _mainGroupBox.Controls.Add(_chkOverwriteBoltSizeMappings);
            _mainGroupBox.Controls.Add(_chkOverwriteIsoSkeyAcadBlockMap);
            _mainGroupBox.Controls.Add(_chkOverwritePropertyTranslationMapping);
            _mainGroupBox.Controls.Add(_chkOverwriteIsoSymbolStyles);
            _mainGroupBox.Controls.Add(_chkOverwritePlant3dIsoSymbols);
            _mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _mainGroupBox.Location = new System.Drawing.Point(0, 0);
            _mainGroupBox.Name = "_mainGroupBox";
            _mainGroupBox.Size = new System.Drawing.Size(420, 230);
            _mainGroupBox.TabIndex = 0;
            _mainGroupBox.Text = "ISO Settings";
            // 
            // _lblIsoStyles
            // 
            _lblIsoStyles.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            _lblIsoStyles.Appearance.Options.UseFont = true;
            _lblIsoStyles.Location = new System.Drawing.Point(10, 30);
            _lblIsoStyles.Name = "_lblIsoStyles";
            _lblIsoStyles.Size = new System.Drawing.Size(58, 13);
            _lblIsoStyles.TabIndex = 0;
            _lblIsoStyles.Text = "ISO Styles";
            // 
            // _chkAddIsoStyle
            // 
            _chkAddIsoStyle.Location = new System.Drawing.Point(25, 50);
            _chkAddIsoStyle.Name = "_chkAddIsoStyle";
            _chkAddIsoStyle.Properties.Caption = "Add Iso Style";
            _chkAddIsoStyle.Size = new System.Drawing.Size(250, 20);
            _chkAddIsoStyle.TabIndex = 1;
            _chkAddIsoStyle.CheckedChanged += OnAddIsoStyle_CheckedChanged;
            // 
            // _chkRemoveIsoStyle
            // 
            _chkRemoveIsoStyle.Location = new System.Drawing.Point(25, 70);
            _chkRemoveIsoStyle.Name = "_chkRemoveIsoStyle";
            _chkRemoveIsoStyle.Properties.Caption = "Remove Iso Style";
            _chkRemoveIsoStyle.Size = new System.Drawing.Size(250, 20);
            _chkRemoveIsoStyle.TabIndex = 2;
            _chkRemoveIsoStyle.CheckedChanged += OnRemoveIsoStyle_CheckedChanged;
            // 
            // _chkOverwriteIsoStyle
            // 
            _chkOverwriteIsoStyle.Location = new System.Drawing.Point(25, 90);
            _chkOverwriteIsoStyle.Name = "_chkOverwriteIsoStyle";
            _chkOverwriteIsoStyle.Properties.Caption = "Overwrite Iso Style";
            _chkOverwriteIsoStyle.Size = new System.Drawing.Size(250, 20);
            _chkOverwriteIsoStyle.TabIndex = 3;
            _chkOverwriteIsoStyle.CheckedChanged += OnOverwriteIsoStyle_CheckedChanged;
            // 
            // _lblIsoSupportFiles
            // 
            _lblIsoSupportFiles.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            _lblIsoSupportFiles.Appearance.Options.UseFont = true;
            _lblIsoSupportFiles.Location = new System.Drawing.Point(10, 120);
            _lblIsoSupportFiles.Name = "_lblIsoSupportFiles";
            _lblIsoSupportFiles.Size = new System.Drawing.Size(92, 13);
            _lblIsoSupportFiles.TabIndex = 4;
            _lblIsoSupportFiles.Text = "Iso Support Files";
            // 
            // _chkOverwriteBoltSizeMappings
            // 
            _chkOverwriteBoltSizeMappings.Location = new System.Drawing.Point(25, 140);
            _chkOverwriteBoltSizeMappings.Name = "_chkOverwriteBoltSizeMappings";
            _chkOverwriteBoltSizeMappings.Properties.Caption = "Overwrite BoltSizeMappings.xml";
            _chkOverwriteBoltSizeMappings.Size = new System.Drawing.Size(300, 20);
            _chkOverwriteBoltSizeMappings.TabIndex = 5;
            _chkOverwriteBoltSizeMappings.CheckedChanged += OnOverwriteBoltSizeMappings_CheckedChanged;
            // 
            // _chkOverwriteIsoSkeyAcadBlockMap
            // 
            _chkOverwriteIsoSkeyAcadBlockMap.Location = new System.Drawing.Point(25, 160);
            _chkOverwriteIsoSkeyAcadBlockMap.Name = "_chkOverwriteIsoSkeyAcadBlockMap";
            _chkOverwriteIsoSkeyAcadBlockMap.Properties.Caption = "Overwrite IsoSkeyAcadBlockMap.xml";
            _chkOverwriteIsoSkeyAcadBlockMap.Size = new System.Drawing.Size(300, 20);
            _chkOverwriteIsoSkeyAcadBlockMap.TabIndex = 6;
            _chkOverwriteIsoSkeyAcadBlockMap.CheckedChanged += OnOverwriteIsoSkeyAcadBlockMap_CheckedChanged;
            // 
            // _chkOverwritePropertyTranslationMapping
            // 
            _chkOverwritePropertyTranslationMapping.Location = new System.Drawing.Point(25, 180);
            _chkOverwritePropertyTranslationMapping.Name = "_chkOverwritePropertyTranslationMapping";
            _chkOverwritePropertyTranslationMapping.Properties.Caption = "Overwrite PropertyTranslationMapping.xml";
            _chkOverwritePropertyTranslationMapping.Size = new System.Drawing.Size(300, 20);
            _chkOverwritePropertyTranslationMapping.TabIndex = 7;
            _chkOverwritePropertyTranslationMapping.CheckedChanged += OnOverwritePropertyTranslationMapping_CheckedChanged;
            // 
            // _chkOverwriteIsoSymbolStyles
            // 
            _chkOverwriteIsoSymbolStyles.Location = new System.Drawing.Point(25, 200);
            _chkOverwriteIsoSymbolStyles.Name = "_chkOverwriteIsoSymbolStyles";
            _chkOverwriteIsoSymbolStyles.Properties.Caption = "Overwrite IsoSymbolStyles.dwg";
            _chkOverwriteIsoSymbolStyles.Size = new System.Drawing.Size(300, 20);
            _chkOverwriteIsoSymbolStyles.TabIndex = 8;
            _chkOverwriteIsoSymbolStyles.CheckedChanged += OnOverwriteIsoSymbolStyles_CheckedChanged;
            // 
            // _chkOverwritePlant3dIsoSymbols
            // 
            _chkOverwritePlant3dIsoSymbols.Location = new System.Drawing.Point(25, 220);
            _chkOverwritePlant3dIsoSymbols.Name = "_chkOverwritePlant3dIsoSymbols";
            _chkOverwritePlant3dIsoSymbols.Properties.Caption = "Overwrite Plant3dIsoSymbols.dwg";
            _chkOverwritePlant3dIsoSymbols.Size = new System.Drawing.Size(300, 20);
            _chkOverwritePlant3dIsoSymbols.TabIndex = 9;
            _chkOverwritePlant3dIsoSymbols.CheckedChanged += OnOverwritePlant3dIsoSymbols_CheckedChanged;
            // 
            // ISOSyncInfoEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_mainGroupBox);
            DoubleBuffered = true;
            Name = "ISOSyncInfoEditor";
            Size = new System.Drawing.Size(420, 250);
            ((System.ComponentModel.ISupportInitialize)(_mainGroupBox)).EndInit();
            _mainGroupBox.ResumeLayout(false);
            _mainGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_chkAddIsoStyle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_chkRemoveIsoStyle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_chkOverwriteIsoStyle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_chkOverwriteBoltSizeMappings.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_chkOverwriteIsoSkeyAcadBlockMap.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_chkOverwritePropertyTranslationMapping.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_chkOverwriteIsoSymbolStyles.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_chkOverwritePlant3dIsoSymbols.Properties)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
