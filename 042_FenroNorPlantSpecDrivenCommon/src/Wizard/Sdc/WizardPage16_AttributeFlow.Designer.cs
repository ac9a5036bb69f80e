namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    partial class WizardPage16_AttributeFlow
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
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._enableAttributeFlowChkBox = new System.Windows.Forms.CheckBox();
            this._dataGridView = new System.Windows.Forms.DataGridView();
            this._infoLbl = new System.Windows.Forms.Label();
            this._plgInfoLbl = new System.Windows.Forms.Label();
            this._chkBoxImageLbl = new System.Windows.Forms.Label();
            this._checkedBoxDescriptionLbl = new System.Windows.Forms.Label();
            this._addRuleBtn = new DevExpress.XtraEditors.SimpleButton();
            this._triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox = new System.Windows.Forms.CheckBox();
            this._storePLSPropertiesInSymbolChkBox = new System.Windows.Forms.CheckBox();
            this._portsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._port1Lbl = new System.Windows.Forms.Label();
            this._port2Lbl = new System.Windows.Forms.Label();
            this._port3Lbl = new System.Windows.Forms.Label();
            this._port4Lbl = new System.Windows.Forms.Label();
            this._prefix1Lbl = new System.Windows.Forms.Label();
            this._suffix1Lbl = new System.Windows.Forms.Label();
            this._prefix2Lbl = new System.Windows.Forms.Label();
            this._prefix3Lbl = new System.Windows.Forms.Label();
            this._prefix4Lbl = new System.Windows.Forms.Label();
            this._suffix2Lbl = new System.Windows.Forms.Label();
            this._suffix3Lbl = new System.Windows.Forms.Label();
            this._suffix4Lbl = new System.Windows.Forms.Label();
            this._prefix1TxtBox = new System.Windows.Forms.TextBox();
            this._prefix2TxtBox = new System.Windows.Forms.TextBox();
            this._prefix3TxtBox = new System.Windows.Forms.TextBox();
            this._prefix4TxtBox = new System.Windows.Forms.TextBox();
            this._suffix1TxtBox = new System.Windows.Forms.TextBox();
            this._suffix2TxtBox = new System.Windows.Forms.TextBox();
            this._suffix3TxtBox = new System.Windows.Forms.TextBox();
            this._suffix4TxtBox = new System.Windows.Forms.TextBox();
            this._storeValuesOnlyForSegmentBreakersChkBox = new System.Windows.Forms.CheckBox();
            this._storeValuesOnlyForPropsWithNoAttributeFlowChkBox = new System.Windows.Forms.CheckBox();
            this._tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
            this._portsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.Controls.Add(this._enableAttributeFlowChkBox, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._dataGridView, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._infoLbl, 0, 8);
            this._tableLayoutPanel.Controls.Add(this._plgInfoLbl, 0, 10);
            this._tableLayoutPanel.Controls.Add(this._chkBoxImageLbl, 0, 9);
            this._tableLayoutPanel.Controls.Add(this._checkedBoxDescriptionLbl, 1, 9);
            this._tableLayoutPanel.Controls.Add(this._addRuleBtn, 2, 0);
            this._tableLayoutPanel.Controls.Add(this._triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._storePLSPropertiesInSymbolChkBox, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._portsTableLayoutPanel, 1, 6);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this._tableLayoutPanel.RowCount = 11;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.Size = new System.Drawing.Size(679, 460);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _enableAttributeFlowChkBox
            // 
            this._enableAttributeFlowChkBox.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._enableAttributeFlowChkBox, 2);
            this._enableAttributeFlowChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._enableAttributeFlowChkBox.Location = new System.Drawing.Point(13, 13);
            this._enableAttributeFlowChkBox.Name = "_enableAttributeFlowChkBox";
            this._enableAttributeFlowChkBox.Size = new System.Drawing.Size(567, 23);
            this._enableAttributeFlowChkBox.TabIndex = 0;
            this._enableAttributeFlowChkBox.Text = "Enable AttributeFlow";
            this._enableAttributeFlowChkBox.UseVisualStyleBackColor = true;
            this._enableAttributeFlowChkBox.CheckedChanged += new System.EventHandler(this.OnEnableAttributeFlowChkBox_CheckedChanged);
            // 
            // _dataGridView
            // 
            this._dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this._dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._tableLayoutPanel.SetColumnSpan(this._dataGridView, 3);
            this._dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dataGridView.Location = new System.Drawing.Point(13, 42);
            this._dataGridView.Name = "_dataGridView";
            this._dataGridView.Size = new System.Drawing.Size(653, 203);
            this._dataGridView.TabIndex = 1;
            this._dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridView_CellValueChanged);
            this._dataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnDataGridView_ColumnHeaderMouseClick);
            this._dataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.OnDataGridView_DataError);
            this._dataGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.OnDataGridView_RowsRemoved);
            // 
            // _infoLbl
            // 
            this._infoLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._infoLbl, 3);
            this._infoLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._infoLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._infoLbl.Location = new System.Drawing.Point(13, 411);
            this._infoLbl.Name = "_infoLbl";
            this._infoLbl.Size = new System.Drawing.Size(653, 13);
            this._infoLbl.TabIndex = 2;
            this._infoLbl.Text = "Info:";
            // 
            // _plgInfoLbl
            // 
            this._plgInfoLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._plgInfoLbl, 3);
            this._plgInfoLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._plgInfoLbl.Location = new System.Drawing.Point(13, 437);
            this._plgInfoLbl.Name = "_plgInfoLbl";
            this._plgInfoLbl.Size = new System.Drawing.Size(653, 13);
            this._plgInfoLbl.TabIndex = 4;
            this._plgInfoLbl.Text = "AttributeFlow propagates only within a pipe line group.";
            // 
            // _chkBoxImageLbl
            // 
            this._chkBoxImageLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkBoxImageLbl.Location = new System.Drawing.Point(16, 424);
            this._chkBoxImageLbl.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this._chkBoxImageLbl.Name = "_chkBoxImageLbl";
            this._chkBoxImageLbl.Size = new System.Drawing.Size(13, 13);
            this._chkBoxImageLbl.TabIndex = 5;
            // 
            // _checkedBoxDescriptionLbl
            // 
            this._checkedBoxDescriptionLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._checkedBoxDescriptionLbl, 2);
            this._checkedBoxDescriptionLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkedBoxDescriptionLbl.Location = new System.Drawing.Point(35, 424);
            this._checkedBoxDescriptionLbl.Name = "_checkedBoxDescriptionLbl";
            this._checkedBoxDescriptionLbl.Size = new System.Drawing.Size(631, 13);
            this._checkedBoxDescriptionLbl.TabIndex = 6;
            this._checkedBoxDescriptionLbl.Text = "AttributeFlow continues";
            // 
            // _addRuleBtn
            // 
            this._addRuleBtn.AutoSize = false;
            this._addRuleBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._addRuleBtn.Location = new System.Drawing.Point(586, 13);
            this._addRuleBtn.MinimumSize = new System.Drawing.Size(80, 0);
            this._addRuleBtn.Name = "_addRuleBtn";
            this._addRuleBtn.Size = new System.Drawing.Size(80, 23);
            this._addRuleBtn.TabIndex = 7;
            this._addRuleBtn.Text = "Add rule";
            this._addRuleBtn.Click += new System.EventHandler(this.OnAddRuleBtn_Click);
            // 
            // _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox
            // 
            this._triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox, 4);
            this._triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Location = new System.Drawing.Point(13, 254);
            this._triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Name = "_triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox";
            this._triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Size = new System.Drawing.Size(653, 17);
            this._triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.TabIndex = 8;
            this._triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Text = "Trigger AttributeFlow when deleting segment breakers";
            this._triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.UseVisualStyleBackColor = true;
            this._triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.CheckedChanged += new System.EventHandler(this.OnTriggerAttributeFlowWhenDeletingSegmentBreakersCheckBox_CheckedChanged);
            // 
            // _storePLSPropertiesInSymbolChkBox
            // 
            this._storePLSPropertiesInSymbolChkBox.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._storePLSPropertiesInSymbolChkBox, 3);
            this._storePLSPropertiesInSymbolChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._storePLSPropertiesInSymbolChkBox.Location = new System.Drawing.Point(13, 278);
            this._storePLSPropertiesInSymbolChkBox.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._storePLSPropertiesInSymbolChkBox.Name = "_storePLSPropertiesInSymbolChkBox";
            this._storePLSPropertiesInSymbolChkBox.Size = new System.Drawing.Size(653, 17);
            this._storePLSPropertiesInSymbolChkBox.TabIndex = 9;
            this._storePLSPropertiesInSymbolChkBox.Text = "Enable storing Pipe Line Segment values  in symbol";
            this._storePLSPropertiesInSymbolChkBox.UseVisualStyleBackColor = true;
            this._storePLSPropertiesInSymbolChkBox.CheckedChanged += new System.EventHandler(this.OnStorePLSPropertiesInSymbolChkBox_CheckedChanged);
            // 
            // _portsTableLayoutPanel
            // 
            this._portsTableLayoutPanel.ColumnCount = 12;
            this._tableLayoutPanel.SetColumnSpan(this._portsTableLayoutPanel, 2);
            this._portsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._portsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._portsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._portsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._portsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._portsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._portsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._portsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._portsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._portsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._portsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._portsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._portsTableLayoutPanel.Controls.Add(this._port1Lbl, 0, 2);
            this._portsTableLayoutPanel.Controls.Add(this._port2Lbl, 3, 2);
            this._portsTableLayoutPanel.Controls.Add(this._port3Lbl, 6, 2);
            this._portsTableLayoutPanel.Controls.Add(this._port4Lbl, 9, 2);
            this._portsTableLayoutPanel.Controls.Add(this._prefix1Lbl, 1, 3);
            this._portsTableLayoutPanel.Controls.Add(this._suffix1Lbl, 1, 4);
            this._portsTableLayoutPanel.Controls.Add(this._prefix2Lbl, 4, 3);
            this._portsTableLayoutPanel.Controls.Add(this._prefix3Lbl, 7, 3);
            this._portsTableLayoutPanel.Controls.Add(this._prefix4Lbl, 10, 3);
            this._portsTableLayoutPanel.Controls.Add(this._suffix2Lbl, 4, 4);
            this._portsTableLayoutPanel.Controls.Add(this._suffix3Lbl, 7, 4);
            this._portsTableLayoutPanel.Controls.Add(this._suffix4Lbl, 10, 4);
            this._portsTableLayoutPanel.Controls.Add(this._prefix1TxtBox, 2, 3);
            this._portsTableLayoutPanel.Controls.Add(this._prefix2TxtBox, 5, 3);
            this._portsTableLayoutPanel.Controls.Add(this._prefix3TxtBox, 8, 3);
            this._portsTableLayoutPanel.Controls.Add(this._prefix4TxtBox, 11, 3);
            this._portsTableLayoutPanel.Controls.Add(this._suffix1TxtBox, 2, 4);
            this._portsTableLayoutPanel.Controls.Add(this._suffix2TxtBox, 5, 4);
            this._portsTableLayoutPanel.Controls.Add(this._suffix3TxtBox, 8, 4);
            this._portsTableLayoutPanel.Controls.Add(this._suffix4TxtBox, 11, 4);
            this._portsTableLayoutPanel.Controls.Add(this._storeValuesOnlyForSegmentBreakersChkBox, 0, 0);
            this._portsTableLayoutPanel.Controls.Add(this._storeValuesOnlyForPropsWithNoAttributeFlowChkBox, 0, 1);
            this._portsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._portsTableLayoutPanel.Location = new System.Drawing.Point(32, 296);
            this._portsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._portsTableLayoutPanel.Name = "_portsTableLayoutPanel";
            this._portsTableLayoutPanel.RowCount = 5;
            this._portsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._portsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._portsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._portsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._portsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._portsTableLayoutPanel.Size = new System.Drawing.Size(637, 110);
            this._portsTableLayoutPanel.TabIndex = 10;
            // 
            // _port1Lbl
            // 
            this._port1Lbl.AutoSize = true;
            this._portsTableLayoutPanel.SetColumnSpan(this._port1Lbl, 3);
            this._port1Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._port1Lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._port1Lbl.Location = new System.Drawing.Point(3, 36);
            this._port1Lbl.Name = "_port1Lbl";
            this._port1Lbl.Size = new System.Drawing.Size(153, 13);
            this._port1Lbl.TabIndex = 0;
            this._port1Lbl.Text = "Port 1";
            // 
            // _port2Lbl
            // 
            this._port2Lbl.AutoSize = true;
            this._portsTableLayoutPanel.SetColumnSpan(this._port2Lbl, 3);
            this._port2Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._port2Lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._port2Lbl.Location = new System.Drawing.Point(162, 36);
            this._port2Lbl.Name = "_port2Lbl";
            this._port2Lbl.Size = new System.Drawing.Size(153, 13);
            this._port2Lbl.TabIndex = 1;
            this._port2Lbl.Text = "Port 2";
            // 
            // _port3Lbl
            // 
            this._port3Lbl.AutoSize = true;
            this._portsTableLayoutPanel.SetColumnSpan(this._port3Lbl, 3);
            this._port3Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._port3Lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._port3Lbl.Location = new System.Drawing.Point(321, 36);
            this._port3Lbl.Name = "_port3Lbl";
            this._port3Lbl.Size = new System.Drawing.Size(153, 13);
            this._port3Lbl.TabIndex = 2;
            this._port3Lbl.Text = "Port 3";
            // 
            // _port4Lbl
            // 
            this._port4Lbl.AutoSize = true;
            this._portsTableLayoutPanel.SetColumnSpan(this._port4Lbl, 3);
            this._port4Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._port4Lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._port4Lbl.Location = new System.Drawing.Point(480, 36);
            this._port4Lbl.Name = "_port4Lbl";
            this._port4Lbl.Size = new System.Drawing.Size(154, 13);
            this._port4Lbl.TabIndex = 3;
            this._port4Lbl.Text = "Port 4";
            // 
            // _prefix1Lbl
            // 
            this._prefix1Lbl.AutoSize = true;
            this._prefix1Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._prefix1Lbl.Location = new System.Drawing.Point(13, 49);
            this._prefix1Lbl.Name = "_prefix1Lbl";
            this._prefix1Lbl.Size = new System.Drawing.Size(36, 26);
            this._prefix1Lbl.TabIndex = 4;
            this._prefix1Lbl.Text = "Prefix:";
            this._prefix1Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _suffix1Lbl
            // 
            this._suffix1Lbl.AutoSize = true;
            this._suffix1Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._suffix1Lbl.Location = new System.Drawing.Point(13, 75);
            this._suffix1Lbl.Name = "_suffix1Lbl";
            this._suffix1Lbl.Size = new System.Drawing.Size(36, 35);
            this._suffix1Lbl.TabIndex = 5;
            this._suffix1Lbl.Text = "Suffix:";
            this._suffix1Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _prefix2Lbl
            // 
            this._prefix2Lbl.AutoSize = true;
            this._prefix2Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._prefix2Lbl.Location = new System.Drawing.Point(172, 49);
            this._prefix2Lbl.Name = "_prefix2Lbl";
            this._prefix2Lbl.Size = new System.Drawing.Size(36, 26);
            this._prefix2Lbl.TabIndex = 6;
            this._prefix2Lbl.Text = "Prefix:";
            this._prefix2Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _prefix3Lbl
            // 
            this._prefix3Lbl.AutoSize = true;
            this._prefix3Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._prefix3Lbl.Location = new System.Drawing.Point(331, 49);
            this._prefix3Lbl.Name = "_prefix3Lbl";
            this._prefix3Lbl.Size = new System.Drawing.Size(36, 26);
            this._prefix3Lbl.TabIndex = 7;
            this._prefix3Lbl.Text = "Prefix:";
            this._prefix3Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _prefix4Lbl
            // 
            this._prefix4Lbl.AutoSize = true;
            this._prefix4Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._prefix4Lbl.Location = new System.Drawing.Point(490, 49);
            this._prefix4Lbl.Name = "_prefix4Lbl";
            this._prefix4Lbl.Size = new System.Drawing.Size(36, 26);
            this._prefix4Lbl.TabIndex = 8;
            this._prefix4Lbl.Text = "Prefix:";
            this._prefix4Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _suffix2Lbl
            // 
            this._suffix2Lbl.AutoSize = true;
            this._suffix2Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._suffix2Lbl.Location = new System.Drawing.Point(172, 75);
            this._suffix2Lbl.Name = "_suffix2Lbl";
            this._suffix2Lbl.Size = new System.Drawing.Size(36, 35);
            this._suffix2Lbl.TabIndex = 9;
            this._suffix2Lbl.Text = "Suffix:";
            this._suffix2Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _suffix3Lbl
            // 
            this._suffix3Lbl.AutoSize = true;
            this._suffix3Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._suffix3Lbl.Location = new System.Drawing.Point(331, 75);
            this._suffix3Lbl.Name = "_suffix3Lbl";
            this._suffix3Lbl.Size = new System.Drawing.Size(36, 35);
            this._suffix3Lbl.TabIndex = 10;
            this._suffix3Lbl.Text = "Suffix:";
            this._suffix3Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _suffix4Lbl
            // 
            this._suffix4Lbl.AutoSize = true;
            this._suffix4Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._suffix4Lbl.Location = new System.Drawing.Point(490, 75);
            this._suffix4Lbl.Name = "_suffix4Lbl";
            this._suffix4Lbl.Size = new System.Drawing.Size(36, 35);
            this._suffix4Lbl.TabIndex = 11;
            this._suffix4Lbl.Text = "Suffix:";
            this._suffix4Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _prefix1TxtBox
            // 
            this._prefix1TxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._prefix1TxtBox.Location = new System.Drawing.Point(55, 52);
            this._prefix1TxtBox.Name = "_prefix1TxtBox";
            this._prefix1TxtBox.Size = new System.Drawing.Size(101, 20);
            this._prefix1TxtBox.TabIndex = 12;
            this._prefix1TxtBox.TextChanged += new System.EventHandler(this.OnPrefix1TxtBox_TextChanged);
            // 
            // _prefix2TxtBox
            // 
            this._prefix2TxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._prefix2TxtBox.Location = new System.Drawing.Point(214, 52);
            this._prefix2TxtBox.Name = "_prefix2TxtBox";
            this._prefix2TxtBox.Size = new System.Drawing.Size(101, 20);
            this._prefix2TxtBox.TabIndex = 13;
            this._prefix2TxtBox.TextChanged += new System.EventHandler(this.OnPrefix2TxtBox_TextChanged);
            // 
            // _prefix3TxtBox
            // 
            this._prefix3TxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._prefix3TxtBox.Location = new System.Drawing.Point(373, 52);
            this._prefix3TxtBox.Name = "_prefix3TxtBox";
            this._prefix3TxtBox.Size = new System.Drawing.Size(101, 20);
            this._prefix3TxtBox.TabIndex = 14;
            this._prefix3TxtBox.TextChanged += new System.EventHandler(this.OnPrefix3TxtBox_TextChanged);
            // 
            // _prefix4TxtBox
            // 
            this._prefix4TxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._prefix4TxtBox.Location = new System.Drawing.Point(532, 52);
            this._prefix4TxtBox.Name = "_prefix4TxtBox";
            this._prefix4TxtBox.Size = new System.Drawing.Size(102, 20);
            this._prefix4TxtBox.TabIndex = 15;
            this._prefix4TxtBox.TextChanged += new System.EventHandler(this.OnPrefix4TxtBox_TextChanged);
            // 
            // _suffix1TxtBox
            // 
            this._suffix1TxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._suffix1TxtBox.Location = new System.Drawing.Point(55, 78);
            this._suffix1TxtBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._suffix1TxtBox.Name = "_suffix1TxtBox";
            this._suffix1TxtBox.Size = new System.Drawing.Size(101, 20);
            this._suffix1TxtBox.TabIndex = 16;
            this._suffix1TxtBox.TextChanged += new System.EventHandler(this.OnSuffix1TxtBox_TextChanged);
            // 
            // _suffix2TxtBox
            // 
            this._suffix2TxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._suffix2TxtBox.Location = new System.Drawing.Point(214, 78);
            this._suffix2TxtBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._suffix2TxtBox.Name = "_suffix2TxtBox";
            this._suffix2TxtBox.Size = new System.Drawing.Size(101, 20);
            this._suffix2TxtBox.TabIndex = 17;
            this._suffix2TxtBox.TextChanged += new System.EventHandler(this.OnSuffix2TxtBox_TextChanged);
            // 
            // _suffix3TxtBox
            // 
            this._suffix3TxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._suffix3TxtBox.Location = new System.Drawing.Point(373, 78);
            this._suffix3TxtBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._suffix3TxtBox.Name = "_suffix3TxtBox";
            this._suffix3TxtBox.Size = new System.Drawing.Size(101, 20);
            this._suffix3TxtBox.TabIndex = 18;
            this._suffix3TxtBox.TextChanged += new System.EventHandler(this.OnSuffix3TxtBox_TextChanged);
            // 
            // _suffix4TxtBox
            // 
            this._suffix4TxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._suffix4TxtBox.Location = new System.Drawing.Point(532, 78);
            this._suffix4TxtBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._suffix4TxtBox.Name = "_suffix4TxtBox";
            this._suffix4TxtBox.Size = new System.Drawing.Size(102, 20);
            this._suffix4TxtBox.TabIndex = 19;
            this._suffix4TxtBox.TextChanged += new System.EventHandler(this.OnSuffix4TxtBox_TextChanged);
            // 
            // _storeValuesOnlyForSegmentBreakersChkBox
            // 
            this._storeValuesOnlyForSegmentBreakersChkBox.AutoSize = true;
            this._portsTableLayoutPanel.SetColumnSpan(this._storeValuesOnlyForSegmentBreakersChkBox, 12);
            this._storeValuesOnlyForSegmentBreakersChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._storeValuesOnlyForSegmentBreakersChkBox.Location = new System.Drawing.Point(3, 0);
            this._storeValuesOnlyForSegmentBreakersChkBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 1);
            this._storeValuesOnlyForSegmentBreakersChkBox.Name = "_storeValuesOnlyForSegmentBreakersChkBox";
            this._storeValuesOnlyForSegmentBreakersChkBox.Size = new System.Drawing.Size(631, 17);
            this._storeValuesOnlyForSegmentBreakersChkBox.TabIndex = 20;
            this._storeValuesOnlyForSegmentBreakersChkBox.Text = "Store values only for segment breaking symbols";
            this._storeValuesOnlyForSegmentBreakersChkBox.UseVisualStyleBackColor = true;
            this._storeValuesOnlyForSegmentBreakersChkBox.CheckedChanged += new System.EventHandler(this.OnStoreValuesOnlyForSegmentBreakersChkBox_CheckedChanged);
            // 
            // _storeValuesOnlyForPropsWithNoAttributeFlowChkBox
            // 
            this._storeValuesOnlyForPropsWithNoAttributeFlowChkBox.AutoSize = true;
            this._portsTableLayoutPanel.SetColumnSpan(this._storeValuesOnlyForPropsWithNoAttributeFlowChkBox, 12);
            this._storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Location = new System.Drawing.Point(3, 18);
            this._storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 1);
            this._storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Name = "_storeValuesOnlyForPropsWithNoAttributeFlowChkBox";
            this._storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Size = new System.Drawing.Size(631, 17);
            this._storeValuesOnlyForPropsWithNoAttributeFlowChkBox.TabIndex = 21;
            this._storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Text = "Store values only for properties with no AttributeFlow";
            this._storeValuesOnlyForPropsWithNoAttributeFlowChkBox.UseVisualStyleBackColor = true;
            this._storeValuesOnlyForPropsWithNoAttributeFlowChkBox.CheckedChanged += new System.EventHandler(this.OnStoreValuesOnlyForPropsWithNoAttributeFlowChkBox_CheckedChanged);
            // 
            // WizardPage16_AttributeFlow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "WizardPage16_AttributeFlow";
            this.Size = new System.Drawing.Size(679, 460);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
            this._portsTableLayoutPanel.ResumeLayout(false);
            this._portsTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.CheckBox _enableAttributeFlowChkBox;
        private System.Windows.Forms.DataGridView _dataGridView;
        private System.Windows.Forms.Label _infoLbl;
        private System.Windows.Forms.Label _plgInfoLbl;
        private System.Windows.Forms.Label _chkBoxImageLbl;
        private System.Windows.Forms.Label _checkedBoxDescriptionLbl;
        private DevExpress.XtraEditors.SimpleButton _addRuleBtn;
        internal System.Windows.Forms.CheckBox _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox;
        private System.Windows.Forms.CheckBox _storePLSPropertiesInSymbolChkBox;
        private System.Windows.Forms.TableLayoutPanel _portsTableLayoutPanel;
        private System.Windows.Forms.Label _port1Lbl;
        private System.Windows.Forms.Label _port2Lbl;
        private System.Windows.Forms.Label _port3Lbl;
        private System.Windows.Forms.Label _port4Lbl;
        private System.Windows.Forms.Label _prefix1Lbl;
        private System.Windows.Forms.Label _suffix1Lbl;
        private System.Windows.Forms.Label _prefix2Lbl;
        private System.Windows.Forms.Label _prefix3Lbl;
        private System.Windows.Forms.Label _prefix4Lbl;
        private System.Windows.Forms.Label _suffix2Lbl;
        private System.Windows.Forms.Label _suffix3Lbl;
        private System.Windows.Forms.Label _suffix4Lbl;
        private System.Windows.Forms.TextBox _prefix1TxtBox;
        private System.Windows.Forms.TextBox _prefix2TxtBox;
        private System.Windows.Forms.TextBox _prefix3TxtBox;
        private System.Windows.Forms.TextBox _prefix4TxtBox;
        private System.Windows.Forms.TextBox _suffix1TxtBox;
        private System.Windows.Forms.TextBox _suffix2TxtBox;
        private System.Windows.Forms.TextBox _suffix3TxtBox;
        private System.Windows.Forms.TextBox _suffix4TxtBox;
        private System.Windows.Forms.CheckBox _storeValuesOnlyForSegmentBreakersChkBox;
        private System.Windows.Forms.CheckBox _storeValuesOnlyForPropsWithNoAttributeFlowChkBox;

        #endregion
    }
}
