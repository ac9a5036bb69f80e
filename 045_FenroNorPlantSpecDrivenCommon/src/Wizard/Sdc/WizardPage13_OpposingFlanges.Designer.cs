namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    partial class WizardPage13_OpposingFlanges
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
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this._useFLEndTypeRadioBtn = new System.Windows.Forms.RadioButton();
            this._pidSymbolPropCmbBox = new System.Windows.Forms.ComboBox();
            this._useSymbolEndTypeRadioBtn = new System.Windows.Forms.RadioButton();
            this._flangeEndTypeTxtBox = new System.Windows.Forms.TextBox();
            this._defaultsymbol_combobox = new System.Windows.Forms.ComboBox();
            this._defaultFlangeLbl = new System.Windows.Forms.Label();
            this._flangeClassTB = new System.Windows.Forms.TextBox();
            this._addFastenersClassBtn = new DevExpress.XtraEditors.SimpleButton();
            this._flangeClassLbl = new System.Windows.Forms.Label();
            this._deletePIDsymbolPropertyBtn = new DevExpress.XtraEditors.SimpleButton();
            this._flangeEndTypesLbl = new System.Windows.Forms.Label();
            this._pidSymbolColumnLbl = new System.Windows.Forms.Label();
            this._deleteFlangeClassBtn = new DevExpress.XtraEditors.SimpleButton();
            this._flangeEndTypeQrySpecLbl = new System.Windows.Forms.Label();
            this._clbEndTypesForFlanges = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this._toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._endTypesTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._lbExceptEndTypesForFlanges = new System.Windows.Forms.Label();
            this._clbExceptEndTypesForFlanges = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this._tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this._autopipeEnabledChkBox = new System.Windows.Forms.CheckBox();
            this._enableAutopipeLbl = new System.Windows.Forms.Label();
            this._symbolNameGridView = new System.Windows.Forms.DataGridView();
            this._flangeGridCombo = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._opposingFlangeGridCombo = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._flangeClassTreeView = new System.Windows.Forms.TreeView();
            this._selectSymbolNameLbl = new System.Windows.Forms.Label();
            this._tableLayoutPanel1.SuspendLayout();
            this._tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._clbEndTypesForFlanges.Properties)).BeginInit();
            this._endTypesTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._clbExceptEndTypesForFlanges.Properties)).BeginInit();
            this._tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._symbolNameGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel1
            // 
            this._tableLayoutPanel1.ColumnCount = 2;
            this._tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 231F));
            this._tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel1.Controls.Add(this._tableLayoutPanel2, 1, 0);
            this._tableLayoutPanel1.Controls.Add(this._tableLayoutPanel3, 0, 0);
            this._tableLayoutPanel1.Controls.Add(this._symbolNameGridView, 0, 3);
            this._tableLayoutPanel1.Controls.Add(this._flangeClassTreeView, 0, 1);
            this._tableLayoutPanel1.Controls.Add(this._selectSymbolNameLbl, 0, 2);
            this._tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel1.Location = new System.Drawing.Point(3, 0);
            this._tableLayoutPanel1.Name = "_tableLayoutPanel1";
            this._tableLayoutPanel1.RowCount = 4;
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel1.Size = new System.Drawing.Size(635, 635);
            this._tableLayoutPanel1.TabIndex = 1;
            // 
            // _tableLayoutPanel2
            // 
            this._tableLayoutPanel2.AutoSize = true;
            this._tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel2.ColumnCount = 3;
            this._tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this._tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle()); // For the button
            this._tableLayoutPanel2.Controls.Add(this._useFLEndTypeRadioBtn, 1, 10);
            this._tableLayoutPanel2.Controls.Add(this._pidSymbolPropCmbBox, 1, 1);
            this._tableLayoutPanel2.Controls.Add(this._useSymbolEndTypeRadioBtn, 1, 11);
            this._tableLayoutPanel2.Controls.Add(this._flangeEndTypeTxtBox, 1, 7);
            this._tableLayoutPanel2.Controls.Add(this._defaultsymbol_combobox, 1, 5);
            this._tableLayoutPanel2.Controls.Add(this._defaultFlangeLbl, 1, 4);
            this._tableLayoutPanel2.Controls.Add(this._flangeClassTB, 1, 3);
            this._tableLayoutPanel2.Controls.Add(this._addFastenersClassBtn, 0, 3);
            this._tableLayoutPanel2.Controls.Add(this._flangeClassLbl, 1, 2);
            this._tableLayoutPanel2.Controls.Add(this._deletePIDsymbolPropertyBtn, 2, 1);
            this._tableLayoutPanel2.Controls.Add(this._flangeEndTypesLbl, 1, 6);
            this._tableLayoutPanel2.Controls.Add(this._pidSymbolColumnLbl, 1, 0);
            this._tableLayoutPanel2.Controls.Add(this._deleteFlangeClassBtn, 2, 3);
            this._tableLayoutPanel2.Controls.Add(this._flangeEndTypeQrySpecLbl, 1, 9);
            this._tableLayoutPanel2.Controls.Add(this._clbEndTypesForFlanges, 1, 8);
            this._tableLayoutPanel2.Controls.Add(this._endTypesTableLayoutPanel, 1, 12);
            this._tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel2.Location = new System.Drawing.Point(231, 0);
            this._tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this._tableLayoutPanel2.Name = "_tableLayoutPanel2";
            this._tableLayoutPanel2.RowCount = 14;
            this._tableLayoutPanel1.SetRowSpan(this._tableLayoutPanel2, 2);
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel2.Size = new System.Drawing.Size(404, 285);
            this._tableLayoutPanel2.TabIndex = 30;
            // 
            // _useFLEndTypeRadioBtn
            // 
            this._useFLEndTypeRadioBtn.AutoSize = true;
            this._useFLEndTypeRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._useFLEndTypeRadioBtn.Location = new System.Drawing.Point(35, 217);
            this._useFLEndTypeRadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._useFLEndTypeRadioBtn.Name = "_useFLEndTypeRadioBtn";
            this._useFLEndTypeRadioBtn.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this._useFLEndTypeRadioBtn.Size = new System.Drawing.Size(329, 20);
            this._useFLEndTypeRadioBtn.TabIndex = 0;
            this._useFLEndTypeRadioBtn.TabStop = true;
            this._useFLEndTypeRadioBtn.Text = "Use \"FL\" end type";
            this._useFLEndTypeRadioBtn.UseVisualStyleBackColor = true;
            this._useFLEndTypeRadioBtn.CheckedChanged += new System.EventHandler(OnUseFLEndTypeRadioBtn_CheckedChanged);
            // 
            // _pidSymbolPropCmbBox
            // 
            this._pidSymbolPropCmbBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pidSymbolPropCmbBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._pidSymbolPropCmbBox.FormattingEnabled = true;
            this._pidSymbolPropCmbBox.Location = new System.Drawing.Point(35, 22);
            this._pidSymbolPropCmbBox.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
            this._pidSymbolPropCmbBox.Name = "_pidSymbolPropCmbBox";
            this._pidSymbolPropCmbBox.Size = new System.Drawing.Size(329, 21);
            this._pidSymbolPropCmbBox.Sorted = true;
            this._pidSymbolPropCmbBox.TabIndex = 26;
            this._pidSymbolPropCmbBox.SelectedIndexChanged += new System.EventHandler(OnPidSymbolPropCmbBox_SelectedIndexChanged);
            // 
            // _useSymbolEndTypeRadioBtn
            // 
            this._useSymbolEndTypeRadioBtn.AutoSize = true;
            this._useSymbolEndTypeRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._useSymbolEndTypeRadioBtn.Location = new System.Drawing.Point(35, 237);
            this._useSymbolEndTypeRadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._useSymbolEndTypeRadioBtn.Name = "_useSymbolEndTypeRadioBtn";
            this._useSymbolEndTypeRadioBtn.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this._useSymbolEndTypeRadioBtn.Size = new System.Drawing.Size(329, 20);
            this._useSymbolEndTypeRadioBtn.TabIndex = 1;
            this._useSymbolEndTypeRadioBtn.TabStop = true;
            this._useSymbolEndTypeRadioBtn.Text = "Use symbol end type";
            this._useSymbolEndTypeRadioBtn.UseVisualStyleBackColor = true;
            this._useSymbolEndTypeRadioBtn.CheckedChanged += new System.EventHandler(OnUseSymbolEndTypeRadioBtn_CheckedChanged);
            // 
            // _flangeEndTypeTxtBox
            // 
            this._flangeEndTypeTxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flangeEndTypeTxtBox.Location = new System.Drawing.Point(35, 153);
            this._flangeEndTypeTxtBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this._flangeEndTypeTxtBox.Name = "_flangeEndTypeTxtBox";
            this._flangeEndTypeTxtBox.Size = new System.Drawing.Size(329, 20);
            this._flangeEndTypeTxtBox.TabIndex = 21;
            this._flangeEndTypeTxtBox.Leave += new System.EventHandler(OnFlangeEndTypeTxtBox_Leave);
            // 
            // _defaultsymbol_combobox
            // 
            this._defaultsymbol_combobox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._defaultsymbol_combobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._defaultsymbol_combobox.FormattingEnabled = true;
            this._defaultsymbol_combobox.Location = new System.Drawing.Point(35, 111);
            this._defaultsymbol_combobox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this._defaultsymbol_combobox.Name = "_defaultsymbol_combobox";
            this._defaultsymbol_combobox.Size = new System.Drawing.Size(329, 21);
            this._defaultsymbol_combobox.Sorted = true;
            this._defaultsymbol_combobox.TabIndex = 19;
            this._defaultsymbol_combobox.SelectedIndexChanged += new System.EventHandler(OnDefaultSymbol_Combobox_SelectedIndexChanged);
            this._defaultsymbol_combobox.DataSourceChanged += new System.EventHandler(OnDefaultSymbol_Combobox_DataSourceChanged);
            // 
            // _defaultFlangeLbl
            // 
            this._defaultFlangeLbl.AutoSize = true;
            this._defaultFlangeLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._defaultFlangeLbl.Location = new System.Drawing.Point(35, 98);
            this._defaultFlangeLbl.Margin = new System.Windows.Forms.Padding(3, 5, 0, 0);
            this._defaultFlangeLbl.Name = "_defaultFlangeLbl";
            this._defaultFlangeLbl.Size = new System.Drawing.Size(332, 13);
            this._defaultFlangeLbl.TabIndex = 18;
            this._defaultFlangeLbl.Text = "Default Flange Symbol";
            // 
            // _flangeClassTB
            // 
            this._flangeClassTB.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flangeClassTB.Location = new System.Drawing.Point(35, 67);
            this._flangeClassTB.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
            this._flangeClassTB.Name = "_flangeClassTB";
            this._flangeClassTB.ReadOnly = true;
            this._flangeClassTB.Size = new System.Drawing.Size(329, 20);
            this._flangeClassTB.TabIndex = 13;
            this._flangeClassTB.TextChanged += new System.EventHandler(OnFlangeClassTB_TextChanged);
            // 
            // _addFastenersClassBtn
            // 
            this._addFastenersClassBtn.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._addFastenersClassBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._addFastenersClassBtn.Location = new System.Drawing.Point(4, 66);
            this._addFastenersClassBtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this._addFastenersClassBtn.Name = "_addFastenersClassBtn";
            this._addFastenersClassBtn.Size = new System.Drawing.Size(24, 24);
            this._addFastenersClassBtn.TabIndex = 17;
            this._addFastenersClassBtn.Text = ">";
            this._addFastenersClassBtn.Click += new System.EventHandler(OnAddFastenersClassBtn_Click);
            // 
            // _flangeClassLbl
            // 
            this._flangeClassLbl.AutoSize = true;
            this._flangeClassLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flangeClassLbl.Location = new System.Drawing.Point(35, 53);
            this._flangeClassLbl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this._flangeClassLbl.Name = "_flangeClassLbl";
            this._flangeClassLbl.Size = new System.Drawing.Size(329, 13);
            this._flangeClassLbl.TabIndex = 2;
            this._flangeClassLbl.Text = "Flange Class";
            // 
            // _deletePIDsymbolPropertyBtn
            // 
            this._deletePIDsymbolPropertyBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._deletePIDsymbolPropertyBtn.Location = new System.Drawing.Point(370, 21);
            this._deletePIDsymbolPropertyBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 3);
            this._deletePIDsymbolPropertyBtn.Name = "_deletePIDsymbolPropertyBtn";
            this._deletePIDsymbolPropertyBtn.Size = new System.Drawing.Size(24, 24);
            this._deletePIDsymbolPropertyBtn.TabIndex = 27;
            this._deletePIDsymbolPropertyBtn.Click += new System.EventHandler(OnDeletePIDsymbolPropertyBtn_Click);
            // 
            // _flangeEndTypesLbl
            // 
            this._flangeEndTypesLbl.AutoSize = true;
            this._tableLayoutPanel2.SetColumnSpan(this._flangeEndTypesLbl, 2);
            this._flangeEndTypesLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flangeEndTypesLbl.Location = new System.Drawing.Point(35, 140);
            this._flangeEndTypesLbl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this._flangeEndTypesLbl.Name = "_flangeEndTypesLbl";
            this._flangeEndTypesLbl.Size = new System.Drawing.Size(366, 13);
            this._flangeEndTypesLbl.TabIndex = 20;
            this._flangeEndTypesLbl.Text = "Symbol end types that need a flange:";
            // 
            // _pidSymbolColumnLbl
            // 
            this._pidSymbolColumnLbl.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom 
            | System.Windows.Forms.AnchorStyles.Left);
            this._pidSymbolColumnLbl.AutoSize = true;
            this._pidSymbolColumnLbl.Location = new System.Drawing.Point(35, 8);
            this._pidSymbolColumnLbl.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this._pidSymbolColumnLbl.Name = "_pidSymbolColumnLbl";
            this._pidSymbolColumnLbl.Size = new System.Drawing.Size(107, 13);
            this._pidSymbolColumnLbl.TabIndex = 25;
            this._pidSymbolColumnLbl.Text = "P&&ID symbol property";
            // 
            // _deleteFlangeClassBtn
            // 
            this._deleteFlangeClassBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._deleteFlangeClassBtn.Location = new System.Drawing.Point(370, 66);
            this._deleteFlangeClassBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 3);
            this._deleteFlangeClassBtn.Name = "_deleteFlangeClassBtn";
            this._deleteFlangeClassBtn.Size = new System.Drawing.Size(24, 24);
            this._deleteFlangeClassBtn.TabIndex = 28;
            this._deleteFlangeClassBtn.Click += new System.EventHandler(OnDeleteFlangeClass_Click);
            // 
            // _flangeEndTypeQrySpecLbl
            // 
            this._tableLayoutPanel2.SetColumnSpan(this._flangeEndTypeQrySpecLbl, 2);
            this._flangeEndTypeQrySpecLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flangeEndTypeQrySpecLbl.Location = new System.Drawing.Point(35, 204);
            this._flangeEndTypeQrySpecLbl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this._flangeEndTypeQrySpecLbl.Name = "_flangeEndTypeQrySpecLbl";
            this._flangeEndTypeQrySpecLbl.Size = new System.Drawing.Size(366, 13);
            this._flangeEndTypeQrySpecLbl.TabIndex = 29;
            this._flangeEndTypeQrySpecLbl.Text = "When selecting flanges from Spec:";
            // 
            // _clbEndTypesForFlanges
            // 
            this._clbEndTypesForFlanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this._clbEndTypesForFlanges.Location = new System.Drawing.Point(35, 176);
            this._clbEndTypesForFlanges.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this._clbEndTypesForFlanges.Name = "_clbEndTypesForFlanges";
            this._clbEndTypesForFlanges.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._clbEndTypesForFlanges.Size = new System.Drawing.Size(329, 20);
            this._clbEndTypesForFlanges.TabIndex = 31;
            this._clbEndTypesForFlanges.ToolTipController = this._toolTipController;
            this._toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(OnToolTipController_GetActiveObjectInfo);
            // 
            // _endTypesTableLayoutPanel
            // 
            this._endTypesTableLayoutPanel.AutoSize = true;
            this._endTypesTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._endTypesTableLayoutPanel.ColumnCount = 3;
            this._endTypesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._endTypesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._endTypesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._endTypesTableLayoutPanel.Controls.Add(this._lbExceptEndTypesForFlanges, 0, 0);
            this._endTypesTableLayoutPanel.Controls.Add(this._clbExceptEndTypesForFlanges, 2, 0);
            this._endTypesTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._endTypesTableLayoutPanel.Location = new System.Drawing.Point(32, 257);
            this._endTypesTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._endTypesTableLayoutPanel.Name = "_endTypesTableLayoutPanel";
            this._endTypesTableLayoutPanel.RowCount = 1;
            this._endTypesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._endTypesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this._endTypesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this._endTypesTableLayoutPanel.Size = new System.Drawing.Size(335, 21);
            this._endTypesTableLayoutPanel.TabIndex = 30;
            // 
            // _lbExceptEndTypesForFlanges
            // 
            this._lbExceptEndTypesForFlanges.AutoSize = true;
            this._lbExceptEndTypesForFlanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbExceptEndTypesForFlanges.Location = new System.Drawing.Point(20, 1);
            this._lbExceptEndTypesForFlanges.Margin = new System.Windows.Forms.Padding(20, 1, 3, 0);
            this._lbExceptEndTypesForFlanges.Name = "_lbExceptEndTypesForFlanges";
            this._lbExceptEndTypesForFlanges.Size = new System.Drawing.Size(67, 20);
            this._lbExceptEndTypesForFlanges.TabIndex = 2;
            this._lbExceptEndTypesForFlanges.Text = "Except for ...";
            this._lbExceptEndTypesForFlanges.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _clbExceptEndTypesForFlanges
            // 
            this._clbExceptEndTypesForFlanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this._clbExceptEndTypesForFlanges.Location = new System.Drawing.Point(91, 1);
            this._clbExceptEndTypesForFlanges.Margin = new System.Windows.Forms.Padding(1, 1, 3, 0);
            this._clbExceptEndTypesForFlanges.Name = "_clbExceptEndTypesForFlanges";
            this._clbExceptEndTypesForFlanges.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._clbExceptEndTypesForFlanges.Size = new System.Drawing.Size(241, 20);
            this._clbExceptEndTypesForFlanges.TabIndex = 3;
            this._clbExceptEndTypesForFlanges.ToolTipController = this._toolTipController;
            // 
            // _tableLayoutPanel3
            // 
            this._tableLayoutPanel3.ColumnCount = 2;
            this._tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel3.Controls.Add(this._autopipeEnabledChkBox, 1, 0);
            this._tableLayoutPanel3.Controls.Add(this._enableAutopipeLbl, 0, 0);
            this._tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this._tableLayoutPanel3.Name = "_tableLayoutPanel3";
            this._tableLayoutPanel3.RowCount = 1;
            this._tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel3.Size = new System.Drawing.Size(231, 27);
            this._tableLayoutPanel3.TabIndex = 29;
            // 
            // _autopipeEnabledChkBox
            // 
            this._autopipeEnabledChkBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._autopipeEnabledChkBox.AutoSize = true;
            this._autopipeEnabledChkBox.Location = new System.Drawing.Point(101, 6);
            this._autopipeEnabledChkBox.Name = "_autopipeEnabledChkBox";
            this._autopipeEnabledChkBox.Size = new System.Drawing.Size(15, 14);
            this._autopipeEnabledChkBox.TabIndex = 30;
            this._autopipeEnabledChkBox.UseVisualStyleBackColor = true;
            this._autopipeEnabledChkBox.CheckedChanged += new System.EventHandler(OnAutopipeEnabledChkBox_CheckedChanged);
            // 
            // _enableAutopipeLbl
            // 
            this._enableAutopipeLbl.AutoSize = true;
            this._enableAutopipeLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._enableAutopipeLbl.Location = new System.Drawing.Point(3, 3);
            this._enableAutopipeLbl.Margin = new System.Windows.Forms.Padding(3, 3, 10, 0);
            this._enableAutopipeLbl.Name = "_enableAutopipeLbl";
            this._enableAutopipeLbl.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._enableAutopipeLbl.Size = new System.Drawing.Size(85, 24);
            this._enableAutopipeLbl.TabIndex = 31;
            this._enableAutopipeLbl.Text = "Enable Autopipe";
            this._enableAutopipeLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _symbolNameGridView
            // 
            this._symbolNameGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._symbolNameGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {this._flangeGridCombo, this._opposingFlangeGridCombo});
            this._tableLayoutPanel1.SetColumnSpan(this._symbolNameGridView, 3);
            this._symbolNameGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._symbolNameGridView.Location = new System.Drawing.Point(3, 304);
            this._symbolNameGridView.Name = "_symbolNameGridView";
            this._symbolNameGridView.Size = new System.Drawing.Size(629, 328);
            this._symbolNameGridView.TabIndex = 11;
            this._symbolNameGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(OnSymbolNameGridView_CellValueChanged);
            this._symbolNameGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(OnSymbolNameGridView_DataError);
            this._symbolNameGridView.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(OnSymbolNameGridView_UserDeletedRow);
            // 
            // _flangeGridCombo
            // 
            this._flangeGridCombo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._flangeGridCombo.HeaderText = "Flange";
            this._flangeGridCombo.Name = "_flangeGridCombo";
            this._flangeGridCombo.Sorted = true;
            // 
            // _opposingFlangeGridCombo
            // 
            this._opposingFlangeGridCombo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._opposingFlangeGridCombo.HeaderText = "Opposing Flange";
            this._opposingFlangeGridCombo.Name = "_opposingFlangeGridCombo";
            this._opposingFlangeGridCombo.Sorted = true;
            // 
            // _flangeClassTreeView
            // 
            this._flangeClassTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flangeClassTreeView.Location = new System.Drawing.Point(3, 27);
            this._flangeClassTreeView.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this._flangeClassTreeView.Name = "_flangeClassTreeView";
            this._flangeClassTreeView.Size = new System.Drawing.Size(225, 255);
            this._flangeClassTreeView.TabIndex = 0;
            this._flangeClassTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(OnFlangeClassTreeView_BeforeExpand);
            this._flangeClassTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(OnFlangeClassTreeView_AfterSelect);
            this._flangeClassTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(OnFlangeClassTreeView_NodeMouseClick);
            // 
            // _selectSymbolNameLbl
            // 
            this._selectSymbolNameLbl.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom 
            | System.Windows.Forms.AnchorStyles.Left);
            this._selectSymbolNameLbl.AutoSize = true;
            this._selectSymbolNameLbl.Location = new System.Drawing.Point(3, 288);
            this._selectSymbolNameLbl.Name = "_selectSymbolNameLbl";
            this._selectSymbolNameLbl.Size = new System.Drawing.Size(113, 13);
            this._selectSymbolNameLbl.TabIndex = 10;
            this._selectSymbolNameLbl.Text = "Select Symbol Names:";
            // 
            // WizardPage13_OpposingFlanges
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel1);
            this.Name = "WizardPage13_OpposingFlanges";
            this.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.Size = new System.Drawing.Size(641, 635);
            this._tableLayoutPanel1.ResumeLayout(false);
            this._tableLayoutPanel1.PerformLayout();
            this._tableLayoutPanel2.ResumeLayout(false);
            this._tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._clbEndTypesForFlanges.Properties)).EndInit();
            this._endTypesTableLayoutPanel.ResumeLayout(false);
            this._endTypesTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._clbExceptEndTypesForFlanges.Properties)).EndInit();
            this._tableLayoutPanel3.ResumeLayout(false);
            this._tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._symbolNameGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label _selectSymbolNameLbl;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel1;
        private System.Windows.Forms.TreeView _flangeClassTreeView;
        private System.Windows.Forms.DataGridView _symbolNameGridView;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel2;
        private System.Windows.Forms.ComboBox _pidSymbolPropCmbBox;
        private System.Windows.Forms.TextBox _flangeEndTypeTxtBox;
        private System.Windows.Forms.ComboBox _defaultsymbol_combobox;
        private System.Windows.Forms.Label _defaultFlangeLbl;
        private System.Windows.Forms.TextBox _flangeClassTB;
        private DevExpress.XtraEditors.SimpleButton _addFastenersClassBtn;
        private System.Windows.Forms.Label _flangeClassLbl;
        private DevExpress.XtraEditors.SimpleButton _deletePIDsymbolPropertyBtn;
        private System.Windows.Forms.Label _flangeEndTypesLbl;
        private System.Windows.Forms.Label _pidSymbolColumnLbl;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel3;
        private System.Windows.Forms.CheckBox _autopipeEnabledChkBox;
        private System.Windows.Forms.Label _enableAutopipeLbl;
        private DevExpress.XtraEditors.SimpleButton _deleteFlangeClassBtn;
        private System.Windows.Forms.Label _flangeEndTypeQrySpecLbl;
        private System.Windows.Forms.TableLayoutPanel _endTypesTableLayoutPanel;
        private System.Windows.Forms.RadioButton _useFLEndTypeRadioBtn;
        private System.Windows.Forms.RadioButton _useSymbolEndTypeRadioBtn;
        private System.Windows.Forms.Label _lbExceptEndTypesForFlanges;
        private DevExpress.XtraEditors.CheckedComboBoxEdit _clbExceptEndTypesForFlanges;
        private DevExpress.XtraEditors.CheckedComboBoxEdit _clbEndTypesForFlanges;
        private DevExpress.Utils.ToolTipController _toolTipController;
        private System.Windows.Forms.DataGridViewComboBoxColumn _flangeGridCombo;
        private System.Windows.Forms.DataGridViewComboBoxColumn _opposingFlangeGridCombo;
    }
}
