using DevExpress.XtraEditors;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    partial class PlantProjectSetupControlPlantToolsGeneralContent
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        private System.Windows.Forms.TableLayoutPanel _tplMain;
        private GroupControl _grpLanguage;
        private GroupControl _grpProxySettings;
        private GroupControl _grpUpdate;
        private GroupControl _grpSkinStyle;
        private System.Windows.Forms.TableLayoutPanel _tlpLanguage;
        private CheckEdit _cbtLanguageAcad;
        private CheckEdit _cbtLanguageEnglish;
        private CheckEdit _cbtLanguageGerman;
        private PlantToolsCommon.ConnectionSettingsControl _connectionSettingsControl;
        private System.Windows.Forms.TableLayoutPanel _tplUpdate;
        private CheckEdit _cbtUpdate;
        private SimpleButton _btnUpdate;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ComboBoxEdit _skinsComboBox;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code


        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            _tplMain = new System.Windows.Forms.TableLayoutPanel();
            _grpProxySettings = new GroupControl();
            _connectionSettingsControl = new PlantToolsCommon.ConnectionSettingsControl();
            _grpUpdate = new GroupControl();
            _tplUpdate = new System.Windows.Forms.TableLayoutPanel();
            _cbtUpdate = new CheckEdit();
            _btnUpdate = new SimpleButton();
            _grpLanguage = new GroupControl();
            _tlpLanguage = new System.Windows.Forms.TableLayoutPanel();
            _cbtLanguageAcad = new CheckEdit();
            _cbtLanguageEnglish = new CheckEdit();
            _cbtLanguageGerman = new CheckEdit();
            _grpSkinStyle = new GroupControl();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            _skinsComboBox = new ComboBoxEdit();
            _tplMain.SuspendLayout();
            _grpProxySettings.BeginInit();
            _grpProxySettings.SuspendLayout();
            _grpUpdate.BeginInit();
            _grpUpdate.SuspendLayout();
            _tplUpdate.SuspendLayout();
            _cbtUpdate.Properties.BeginInit();
            _grpLanguage.BeginInit();
            _grpLanguage.SuspendLayout();
            _tlpLanguage.SuspendLayout();
            _cbtLanguageAcad.Properties.BeginInit();
            _cbtLanguageEnglish.Properties.BeginInit();
            _cbtLanguageGerman.Properties.BeginInit();
            _grpSkinStyle.BeginInit();
            _grpSkinStyle.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            _skinsComboBox.Properties.BeginInit();
            SuspendLayout();
            // 
            // _tplMain
            // 
            _tplMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _tplMain.AutoScroll = true;
            _tplMain.AutoSize = true;
            _tplMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tplMain.ColumnCount = 1;
            _tplMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tplMain.Controls.Add(_grpProxySettings, 0, 3);
            _tplMain.Controls.Add(_grpUpdate, 0, 2);
            _tplMain.Controls.Add(_grpLanguage, 0, 0);
            _tplMain.Controls.Add(_grpSkinStyle, 0, 1);
            _tplMain.Location = new System.Drawing.Point(9, 7);
            _tplMain.Margin = new System.Windows.Forms.Padding(10, 10, 10, 0);
            _tplMain.Name = "_tplMain";
            _tplMain.Padding = new System.Windows.Forms.Padding(10);
            _tplMain.RowCount = 4;
            _tplMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tplMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tplMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tplMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tplMain.Size = new System.Drawing.Size(762, 543);
            _tplMain.TabIndex = 1;
            // 
            // _grpProxySettings
            // 
            _grpProxySettings.AutoSize = true;
            _grpProxySettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _grpProxySettings.Controls.Add(_connectionSettingsControl);
            _grpProxySettings.Dock = System.Windows.Forms.DockStyle.Fill;
            _grpProxySettings.Location = new System.Drawing.Point(10, 238);
            _grpProxySettings.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            _grpProxySettings.Name = "_grpProxySettings";
            _grpProxySettings.Padding = new System.Windows.Forms.Padding(10);
            _grpProxySettings.Size = new System.Drawing.Size(742, 285);
            _grpProxySettings.TabIndex = 1;
            _grpProxySettings.Text = "ResXX:Proxy Settings";
            // 
            // _connectionSettingsControl
            // 
            _connectionSettingsControl.AutoSize = true;
            _connectionSettingsControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _connectionSettingsControl.ConnectionSettings = null;
            _connectionSettingsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            _connectionSettingsControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _connectionSettingsControl.HasErrors = false;
            _connectionSettingsControl.Location = new System.Drawing.Point(12, 33);
            _connectionSettingsControl.MinimumSize = new System.Drawing.Size(382, 240);
            _connectionSettingsControl.Name = "_connectionSettingsControl";
            _connectionSettingsControl.Size = new System.Drawing.Size(718, 240);
            _connectionSettingsControl.TabIndex = 0;
            // 
            // _grpUpdate
            // 
            _grpUpdate.AutoSize = true;
            _grpUpdate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _grpUpdate.Controls.Add(_tplUpdate);
            _grpUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            _grpUpdate.Location = new System.Drawing.Point(10, 160);
            _grpUpdate.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            _grpUpdate.Name = "_grpUpdate";
            _grpUpdate.Padding = new System.Windows.Forms.Padding(10);
            _grpUpdate.Size = new System.Drawing.Size(742, 68);
            _grpUpdate.TabIndex = 1;
            _grpUpdate.Text = "ResXX:Update";
            // 
            // _tplUpdate
            // 
            _tplUpdate.AutoSize = true;
            _tplUpdate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tplUpdate.ColumnCount = 3;
            _tplUpdate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tplUpdate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tplUpdate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tplUpdate.Controls.Add(_cbtUpdate, 0, 0);
            _tplUpdate.Controls.Add(_btnUpdate, 1, 0);
            _tplUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            _tplUpdate.Location = new System.Drawing.Point(12, 33);
            _tplUpdate.Margin = new System.Windows.Forms.Padding(0);
            _tplUpdate.Name = "_tplUpdate";
            _tplUpdate.RowCount = 1;
            _tplUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tplUpdate.Size = new System.Drawing.Size(718, 23);
            _tplUpdate.TabIndex = 0;
            // 
            // cbtUpdate
            // 
            _cbtUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            _cbtUpdate.Location = new System.Drawing.Point(0, 0);
            _cbtUpdate.Margin = new System.Windows.Forms.Padding(0);
            _cbtUpdate.Name = "_cbtUpdate";
            _cbtUpdate.Properties.AutoWidth = true;
            _cbtUpdate.Properties.Caption = "ResXX:Automatically check for updates";
            _cbtUpdate.Size = new System.Drawing.Size(210, 23);
            _cbtUpdate.TabIndex = 0;
            _cbtUpdate.CheckedChanged += new System.EventHandler(OnUpdate_CheckedChanged);
            // 
            // _btnUpdate
            // 
            _btnUpdate.AutoSize = false;
            _btnUpdate.AutoWidthInLayoutControl = true;
            _btnUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            _btnUpdate.Location = new System.Drawing.Point(230, 0);
            _btnUpdate.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
            _btnUpdate.MinimumSize = new System.Drawing.Size(75, 23);
            _btnUpdate.Name = "_btnUpdate";
            _btnUpdate.Size = new System.Drawing.Size(125, 23);
            _btnUpdate.TabIndex = 1;
            _btnUpdate.Text = "ResXX:Check for Update";
            _btnUpdate.Click += new System.EventHandler(OnCheckForUpdatesBtn_Click);
            // 
            // _grpLanguage
            // 
            _grpLanguage.AutoSize = true;
            _grpLanguage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _grpLanguage.Controls.Add(_tlpLanguage);
            _grpLanguage.Dock = System.Windows.Forms.DockStyle.Fill;
            _grpLanguage.Location = new System.Drawing.Point(10, 10);
            _grpLanguage.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            _grpLanguage.Name = "_grpLanguage";
            _grpLanguage.Padding = new System.Windows.Forms.Padding(10);
            _grpLanguage.Size = new System.Drawing.Size(742, 65);
            _grpLanguage.TabIndex = 0;
            _grpLanguage.Text = "ResXX:Language";
            // 
            // _tlpLanguage
            // 
            _tlpLanguage.AutoSize = true;
            _tlpLanguage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tlpLanguage.ColumnCount = 4;
            _tlpLanguage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlpLanguage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlpLanguage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlpLanguage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlpLanguage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _tlpLanguage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _tlpLanguage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _tlpLanguage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _tlpLanguage.Controls.Add(_cbtLanguageAcad, 0, 0);
            _tlpLanguage.Controls.Add(_cbtLanguageEnglish, 1, 0);
            _tlpLanguage.Controls.Add(_cbtLanguageGerman, 2, 0);
            _tlpLanguage.Dock = System.Windows.Forms.DockStyle.Fill;
            _tlpLanguage.Location = new System.Drawing.Point(12, 33);
            _tlpLanguage.Margin = new System.Windows.Forms.Padding(0);
            _tlpLanguage.Name = "_tlpLanguage";
            _tlpLanguage.RowCount = 1;
            _tlpLanguage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpLanguage.Size = new System.Drawing.Size(718, 20);
            _tlpLanguage.TabIndex = 30;
            // 
            // _cbtLanguageAcad
            // 
            _cbtLanguageAcad.AllowHtmlTextInToolTip = DevExpress.Utils.DefaultBoolean.True;
            _cbtLanguageAcad.AutoSizeInLayoutControl = true;
            _cbtLanguageAcad.Dock = System.Windows.Forms.DockStyle.Fill;
            _cbtLanguageAcad.Location = new System.Drawing.Point(0, 0);
            _cbtLanguageAcad.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            _cbtLanguageAcad.Name = "_cbtLanguageAcad";
            _cbtLanguageAcad.Properties.AutoWidth = true;
            _cbtLanguageAcad.Properties.Caption = "ResXX:AutoCAD";
            _cbtLanguageAcad.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadioButton2;
            _cbtLanguageAcad.Properties.RadioGroupIndex = 1;
            _cbtLanguageAcad.Size = new System.Drawing.Size(101, 20);
            _cbtLanguageAcad.TabIndex = 3;
            _cbtLanguageAcad.TabStop = false;
            // 
            // _cbtLanguageEnglish
            // 
            _cbtLanguageEnglish.AutoSizeInLayoutControl = true;
            _cbtLanguageEnglish.Dock = System.Windows.Forms.DockStyle.Fill;
            _cbtLanguageEnglish.Location = new System.Drawing.Point(111, 0);
            _cbtLanguageEnglish.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            _cbtLanguageEnglish.Name = "_cbtLanguageEnglish";
            _cbtLanguageEnglish.Properties.AutoWidth = true;
            _cbtLanguageEnglish.Properties.Caption = "ResXX:English";
            _cbtLanguageEnglish.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadioButton2;
            _cbtLanguageEnglish.Properties.RadioGroupIndex = 1;
            _cbtLanguageEnglish.Size = new System.Drawing.Size(90, 20);
            _cbtLanguageEnglish.TabIndex = 4;
            _cbtLanguageEnglish.TabStop = false;
            // 
            // _cbtLanguageGerman
            // 
            _cbtLanguageGerman.AutoSizeInLayoutControl = true;
            _cbtLanguageGerman.Dock = System.Windows.Forms.DockStyle.Fill;
            _cbtLanguageGerman.Location = new System.Drawing.Point(211, 0);
            _cbtLanguageGerman.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            _cbtLanguageGerman.Name = "_cbtLanguageGerman";
            _cbtLanguageGerman.Properties.AutoWidth = true;
            _cbtLanguageGerman.Properties.Caption = "ResXX:German";
            _cbtLanguageGerman.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadioButton2;
            _cbtLanguageGerman.Properties.RadioGroupIndex = 1;
            _cbtLanguageGerman.Size = new System.Drawing.Size(94, 20);
            _cbtLanguageGerman.TabIndex = 5;
            _cbtLanguageGerman.TabStop = false;
            // 
            // _grpSkinStyle
            // 
            _grpSkinStyle.AutoSize = true;
            _grpSkinStyle.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _grpSkinStyle.Controls.Add(tableLayoutPanel1);
            _grpSkinStyle.Dock = System.Windows.Forms.DockStyle.Fill;
            _grpSkinStyle.Location = new System.Drawing.Point(10, 85);
            _grpSkinStyle.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            _grpSkinStyle.Name = "_grpSkinStyle";
            _grpSkinStyle.Padding = new System.Windows.Forms.Padding(10);
            _grpSkinStyle.Size = new System.Drawing.Size(742, 65);
            _grpSkinStyle.TabIndex = 1;
            _grpSkinStyle.Text = "ResXX:Skin/Style";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(_skinsComboBox, 0, 0);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(12, 33);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new System.Drawing.Size(718, 20);
            tableLayoutPanel1.TabIndex = 3;
            // 
            // _skinsComboBox
            // 
            _skinsComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _skinsComboBox.Location = new System.Drawing.Point(0, 0);
            _skinsComboBox.Margin = new System.Windows.Forms.Padding(0);
            _skinsComboBox.Name = "_skinsComboBox";
            _skinsComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            _skinsComboBox.Properties.DropDownRows = 25;
            _skinsComboBox.Properties.Sorted = true;
            _skinsComboBox.Size = new System.Drawing.Size(718, 20);
            _skinsComboBox.TabIndex = 3;
            _skinsComboBox.SelectedIndexChanged += new System.EventHandler(OnSkinsComboBox_SelectedIndexChanged);
            // 
            // PlantProjectSetupControlPlantToolsGeneralContent
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(778, 807);
            Controls.Add(_tplMain);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "PlantProjectSetupControlPlantToolsGeneralContent";
            _tplMain.ResumeLayout(false);
            _tplMain.PerformLayout();
            _grpProxySettings.EndInit();
            _grpProxySettings.ResumeLayout(false);
            _grpProxySettings.PerformLayout();
            _grpUpdate.EndInit();
            _grpUpdate.ResumeLayout(false);
            _grpUpdate.PerformLayout();
            _tplUpdate.ResumeLayout(false);
            _tplUpdate.PerformLayout();
            _cbtUpdate.Properties.EndInit();
            _grpLanguage.EndInit();
            _grpLanguage.ResumeLayout(false);
            _grpLanguage.PerformLayout();
            _tlpLanguage.ResumeLayout(false);
            _tlpLanguage.PerformLayout();
            _cbtLanguageAcad.Properties.EndInit();
            _cbtLanguageEnglish.Properties.EndInit();
            _cbtLanguageGerman.Properties.EndInit();
            _grpSkinStyle.EndInit();
            _grpSkinStyle.ResumeLayout(false);
            _grpSkinStyle.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            _skinsComboBox.Properties.EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
