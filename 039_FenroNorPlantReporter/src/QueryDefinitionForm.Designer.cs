namespace FenroNor.PlantReporter
{
    using System;
    using System.Runtime;
    using System.Resources;
    using System.Security;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Drawing;
    using FenroNor.PlantToolsCommon;

    using DevExpress.XtraEditors.Controls;

    
    partial class QueryDefinitionForm 
    {
		#region Windows Form Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_okBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_mainDBufferedTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this.m_filterExamplesTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this.m_examples2Lbl = new DevExpress.XtraEditors.LabelControl();
            this.m_operatorsDescription2Lbl = new DevExpress.XtraEditors.LabelControl();
            this.m_operators1Lbl = new DevExpress.XtraEditors.LabelControl();
            this.m_examples1Lbl = new DevExpress.XtraEditors.LabelControl();
            this.m_operatorsDescription1Lbl = new DevExpress.XtraEditors.LabelControl();
            this.m_operators2Lbl = new DevExpress.XtraEditors.LabelControl();
            this.m_helpLbl = new DevExpress.XtraEditors.LabelControl();
            this.m_relatedPropertiesCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.m_mainDBufferedSplitContainer = new FenroNor.PlantToolsCommon.DBufferedSplitContainer();
            this.dBufferedTableLayoutPanel1 = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this.m_availableClassesLbl = new DevExpress.XtraEditors.LabelControl();
            this.m_removeBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_addBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_classDefinitionsTreeList = new DevExpress.XtraTreeList.TreeList();
            this.m_classDefinitionsTreeListColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.m_includedClassesGrid = new DevExpress.XtraGrid.GridControl();
            this.m_includedClassesGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_secDBufferedSplitContainer = new FenroNor.PlantToolsCommon.DBufferedSplitContainer();
            this.dBufferedTableLayoutPanel3 = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this.m_includedClassesLbl = new DevExpress.XtraEditors.LabelControl();
            this.m_downBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_upBtn = new DevExpress.XtraEditors.SimpleButton();
            this.dBufferedTableLayoutPanel2 = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this.m_executeQueryBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_propertiesGridControl = new DevExpress.XtraGrid.GridControl();
            this.m_propertiesGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_propertyDownBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_propertyUpBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_showHideBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_okCancelBtnsPanel = new FenroNor.PlantToolsCommon.DBufferedPanel();
            this.m_queryTypeTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this.m_plant3DRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this.m_pidClassesRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this.m_drawingsRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this.m_revisionsRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this.m_objectTypeTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this.m_gnpoCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.m_poCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.m_ngnpoCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.m_optionsLbl = new DevExpress.XtraEditors.LabelControl();
            this.m_groupRowsTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this.m_groupLineGroupsCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.m_lineGroupDelimiterLbl = new DevExpress.XtraEditors.LabelControl();
            this.m_lineGroupDelimiterTextBox = new DevExpress.XtraEditors.TextEdit();
            this.m_groupSymbolsCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.m_symbolDelimiterLbl = new DevExpress.XtraEditors.LabelControl();
            this.m_symbolDelimiterTextBox = new DevExpress.XtraEditors.TextEdit();
            this.m_mainDBufferedTableLayoutPanel.SuspendLayout();
            this.m_filterExamplesTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_mainDBufferedSplitContainer)).BeginInit();
            this.m_mainDBufferedSplitContainer.Panel1.SuspendLayout();
            this.m_mainDBufferedSplitContainer.Panel2.SuspendLayout();
            this.m_mainDBufferedSplitContainer.SuspendLayout();
            this.dBufferedTableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_secDBufferedSplitContainer)).BeginInit();
            this.m_secDBufferedSplitContainer.Panel1.SuspendLayout();
            this.m_secDBufferedSplitContainer.Panel2.SuspendLayout();
            this.m_secDBufferedSplitContainer.SuspendLayout();
            this.dBufferedTableLayoutPanel3.SuspendLayout();
            this.dBufferedTableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_propertiesGridView)).BeginInit();
            this.m_okCancelBtnsPanel.SuspendLayout();
            this.m_queryTypeTableLayoutPanel.SuspendLayout();
            this.m_objectTypeTableLayoutPanel.SuspendLayout();
            this.m_groupRowsTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_groupLineGroupsCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_lineGroupDelimiterTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_groupSymbolsCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_symbolDelimiterTextBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_okBtn
            // 
            this.m_okBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_okBtn.AutoSize = false;
            this.m_okBtn.Location = new System.Drawing.Point(742, 3);
            this.m_okBtn.MinimumSize = new System.Drawing.Size(100, 0);
            this.m_okBtn.Name = "m_okBtn";
            this.m_okBtn.Size = new System.Drawing.Size(100, 23);
            this.m_okBtn.TabIndex = 0;
            this.m_okBtn.Text = "OK";
            this.m_okBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.m_okBtn.Click += new System.EventHandler(this.OnOkBtn_Click);
            // 
            // m_cancelBtn
            // 
            this.m_cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cancelBtn.AutoSize = false;
            this.m_cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelBtn.Location = new System.Drawing.Point(862, 3);
            this.m_cancelBtn.MinimumSize = new System.Drawing.Size(100, 0);
            this.m_cancelBtn.Name = "m_cancelBtn";
            this.m_cancelBtn.Size = new System.Drawing.Size(100, 23);
            this.m_cancelBtn.TabIndex = 1;
            this.m_cancelBtn.Text = "Cancel";
            this.m_cancelBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.m_cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
            // 
            // m_mainDBufferedTableLayoutPanel
            // 
            this.m_mainDBufferedTableLayoutPanel.ColumnCount = 1;
            this.m_mainDBufferedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_mainDBufferedTableLayoutPanel.Controls.Add(this.m_filterExamplesTableLayoutPanel, 0, 7);
            this.m_mainDBufferedTableLayoutPanel.Controls.Add(this.m_relatedPropertiesCheckBox, 0, 2);
            this.m_mainDBufferedTableLayoutPanel.Controls.Add(this.m_groupRowsTableLayoutPanel, 0, 3);
            this.m_mainDBufferedTableLayoutPanel.Controls.Add(this.m_mainDBufferedSplitContainer, 0, 5);
            this.m_mainDBufferedTableLayoutPanel.Controls.Add(this.m_showHideBtn, 0, 6);
            this.m_mainDBufferedTableLayoutPanel.Controls.Add(this.m_okCancelBtnsPanel, 0, 8);
            this.m_mainDBufferedTableLayoutPanel.Controls.Add(this.m_queryTypeTableLayoutPanel, 0, 1);
            this.m_mainDBufferedTableLayoutPanel.Controls.Add(this.m_objectTypeTableLayoutPanel, 0, 4);
            this.m_mainDBufferedTableLayoutPanel.Controls.Add(this.m_optionsLbl, 0, 0);
            this.m_mainDBufferedTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainDBufferedTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_mainDBufferedTableLayoutPanel.Name = "m_mainDBufferedTableLayoutPanel";
            this.m_mainDBufferedTableLayoutPanel.Padding = new System.Windows.Forms.Padding(20, 20, 20, 10);
            this.m_mainDBufferedTableLayoutPanel.RowCount = 9;
            this.m_mainDBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainDBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainDBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainDBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainDBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainDBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_mainDBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainDBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainDBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.m_mainDBufferedTableLayoutPanel.Size = new System.Drawing.Size(1008, 797);
            this.m_mainDBufferedTableLayoutPanel.TabIndex = 38;
            // 
            // m_filterExamplesTableLayoutPanel
            // 
            this.m_filterExamplesTableLayoutPanel.AutoSize = true;
            this.m_filterExamplesTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_filterExamplesTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_filterExamplesTableLayoutPanel.ColumnCount = 7;
            this.m_filterExamplesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_filterExamplesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_filterExamplesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_filterExamplesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.m_filterExamplesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_filterExamplesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_filterExamplesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_filterExamplesTableLayoutPanel.Controls.Add(this.m_examples2Lbl, 6, 0);
            this.m_filterExamplesTableLayoutPanel.Controls.Add(this.m_operatorsDescription2Lbl, 5, 0);
            this.m_filterExamplesTableLayoutPanel.Controls.Add(this.m_operators1Lbl, 0, 0);
            this.m_filterExamplesTableLayoutPanel.Controls.Add(this.m_examples1Lbl, 2, 0);
            this.m_filterExamplesTableLayoutPanel.Controls.Add(this.m_operatorsDescription1Lbl, 1, 0);
            this.m_filterExamplesTableLayoutPanel.Controls.Add(this.m_operators2Lbl, 4, 0);
            this.m_filterExamplesTableLayoutPanel.Controls.Add(this.m_helpLbl, 4, 1);
            this.m_filterExamplesTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_filterExamplesTableLayoutPanel.Location = new System.Drawing.Point(23, 669);
            this.m_filterExamplesTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.m_filterExamplesTableLayoutPanel.Name = "m_filterExamplesTableLayoutPanel";
            this.m_filterExamplesTableLayoutPanel.RowCount = 2;
            this.m_filterExamplesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_filterExamplesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_filterExamplesTableLayoutPanel.Size = new System.Drawing.Size(965, 78);
            this.m_filterExamplesTableLayoutPanel.TabIndex = 33;
            this.m_filterExamplesTableLayoutPanel.Visible = false;
            // 
            // m_examples2Lbl
            // 
            this.m_examples2Lbl.AutoSize = true;
            this.m_examples2Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_examples2Lbl.Location = new System.Drawing.Point(523, 0);
            this.m_examples2Lbl.Name = "m_examples2Lbl";
            this.m_examples2Lbl.Size = new System.Drawing.Size(439, 39);
            this.m_examples2Lbl.TabIndex = 6;
            this.m_examples2Lbl.Text = "(e.g. BETWEEN 100 AND 200)\r\n(e.g. LIKE \'T-%\' or LIKE \'%-1000\' or LIKE \'%-10%\')\r\n(e." +
    "g. IN (\'APV\', \'GF\'))";
            // 
            // m_operatorsDescription2Lbl
            // 
            this.m_operatorsDescription2Lbl.AutoSize = true;
            this.m_operatorsDescription2Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_operatorsDescription2Lbl.Location = new System.Drawing.Point(379, 0);
            this.m_operatorsDescription2Lbl.Name = "m_operatorsDescription2Lbl";
            this.m_operatorsDescription2Lbl.Size = new System.Drawing.Size(138, 39);
            this.m_operatorsDescription2Lbl.TabIndex = 5;
            this.m_operatorsDescription2Lbl.Text = "Between an inclusive range\r\nSearch for a pattern\r\nCompare with a list\r\n";
            // 
            // m_operators1Lbl
            // 
            this.m_operators1Lbl.AutoSize = true;
            this.m_operators1Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_operators1Lbl.Location = new System.Drawing.Point(3, 0);
            this.m_operators1Lbl.Name = "m_operators1Lbl";
            this.m_filterExamplesTableLayoutPanel.SetRowSpan(this.m_operators1Lbl, 2);
            this.m_operators1Lbl.Size = new System.Drawing.Size(23, 78);
            this.m_operators1Lbl.TabIndex = 0;
            this.m_operators1Lbl.Text = "=\r\n<>\r\n>\r\n<\r\n>=\r\n<=";
            // 
            // m_examples1Lbl
            // 
            this.m_examples1Lbl.AutoSize = true;
            this.m_examples1Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_examples1Lbl.Location = new System.Drawing.Point(149, 0);
            this.m_examples1Lbl.Name = "m_examples1Lbl";
            this.m_filterExamplesTableLayoutPanel.SetRowSpan(this.m_examples1Lbl, 2);
            this.m_examples1Lbl.Size = new System.Drawing.Size(128, 78);
            this.m_examples1Lbl.TabIndex = 2;
            this.m_examples1Lbl.Text = "(e.g. = \'ACP\' or =100)\r\n(e.g. <>\'ACP\' or <>100)\r\n(e.g. >80)\r\n(e.g. <80)\r\n(e.g. >" +
    "= 100)\r\n(e.g. <=100)";
            // 
            // m_operatorsDescription1Lbl
            // 
            this.m_operatorsDescription1Lbl.AutoSize = true;
            this.m_operatorsDescription1Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_operatorsDescription1Lbl.Location = new System.Drawing.Point(32, 0);
            this.m_operatorsDescription1Lbl.Name = "m_operatorsDescription1Lbl";
            this.m_filterExamplesTableLayoutPanel.SetRowSpan(this.m_operatorsDescription1Lbl, 2);
            this.m_operatorsDescription1Lbl.Size = new System.Drawing.Size(111, 78);
            this.m_operatorsDescription1Lbl.TabIndex = 1;
            this.m_operatorsDescription1Lbl.Text = "Equal\r\nNot equal\r\nGreater than\r\nLess than\r\nGreater than or equal\r\nLess than or" +
    " equal";
            // 
            // m_operators2Lbl
            // 
            this.m_operators2Lbl.AutoSize = true;
            this.m_operators2Lbl.Location = new System.Drawing.Point(319, 0);
            this.m_operators2Lbl.Name = "m_operators2Lbl";
            this.m_operators2Lbl.Size = new System.Drawing.Size(54, 39);
            this.m_operators2Lbl.TabIndex = 4;
            this.m_operators2Lbl.Text = "BETWEEN\r\nLIKE\r\nIN";
            // 
            // m_helpLbl
            // 
            this.m_helpLbl.AutoSize = true;
            this.m_filterExamplesTableLayoutPanel.SetColumnSpan(this.m_helpLbl, 3);
            this.m_helpLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_helpLbl.Location = new System.Drawing.Point(319, 39);
            this.m_helpLbl.Name = "m_helpLbl";
            this.m_helpLbl.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.m_helpLbl.Size = new System.Drawing.Size(643, 39);
            this.m_helpLbl.TabIndex = 3;
            this.m_helpLbl.Text = "For more details take a look in the manual.";
            this.m_helpLbl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.m_helpLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
            // 
            // m_relatedPropertiesCheckBox
            // 
            this.m_relatedPropertiesCheckBox.AutoSize = true;
            this.m_relatedPropertiesCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_relatedPropertiesCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_relatedPropertiesCheckBox.Location = new System.Drawing.Point(28, 59);
            this.m_relatedPropertiesCheckBox.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
            this.m_relatedPropertiesCheckBox.Name = "m_relatedPropertiesCheckBox";
            this.m_relatedPropertiesCheckBox.Size = new System.Drawing.Size(957, 17);
            this.m_relatedPropertiesCheckBox.TabIndex = 3;
            this.m_relatedPropertiesCheckBox.Text = "Include related properties";
            this.m_relatedPropertiesCheckBox.CheckedChanged += new System.EventHandler(this.OnRelatedPropertiesCheckBox_CheckedChanged);
            // 
            // m_mainDBufferedSplitContainer
            // 
            this.m_mainDBufferedSplitContainer.BackColor = System.Drawing.Color.Transparent;
            this.m_mainDBufferedSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainDBufferedSplitContainer.Location = new System.Drawing.Point(23, 105);
            this.m_mainDBufferedSplitContainer.Name = "m_mainDBufferedSplitContainer";
            // 
            // m_mainDBufferedSplitContainer.Panel1
            // 
            this.m_mainDBufferedSplitContainer.Panel1.Controls.Add(this.dBufferedTableLayoutPanel1);
            this.m_mainDBufferedSplitContainer.Panel1MinSize = 120;
            // 
            // m_mainDBufferedSplitContainer.Panel2
            // 
            this.m_mainDBufferedSplitContainer.Panel2.Controls.Add(this.m_secDBufferedSplitContainer);
            this.m_mainDBufferedSplitContainer.Panel2MinSize = 130;
            this.m_mainDBufferedSplitContainer.Size = new System.Drawing.Size(962, 532);
            this.m_mainDBufferedSplitContainer.SplitterDistance = 435;
            this.m_mainDBufferedSplitContainer.TabIndex = 37;
            // 
            // dBufferedTableLayoutPanel1
            // 
            this.dBufferedTableLayoutPanel1.ColumnCount = 2;
            this.dBufferedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.dBufferedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.dBufferedTableLayoutPanel1.Controls.Add(this.m_availableClassesLbl, 0, 0);
            this.dBufferedTableLayoutPanel1.Controls.Add(this.m_removeBtn, 1, 3);
            this.dBufferedTableLayoutPanel1.Controls.Add(this.m_addBtn, 1, 2);
            this.dBufferedTableLayoutPanel1.Controls.Add(this.m_classDefinitionsTreeList, 0, 1);
            this.dBufferedTableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dBufferedTableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.dBufferedTableLayoutPanel1.Name = "dBufferedTableLayoutPanel1";
            this.dBufferedTableLayoutPanel1.RowCount = 5;
            this.dBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.dBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.dBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.dBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.dBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.dBufferedTableLayoutPanel1.Size = new System.Drawing.Size(435, 532);
            this.dBufferedTableLayoutPanel1.TabIndex = 7;
            // 
            // m_availableClassesLbl
            // 
            this.m_availableClassesLbl.AutoSize = true;
            this.m_availableClassesLbl.BackColor = System.Drawing.Color.Transparent;
            this.dBufferedTableLayoutPanel1.SetColumnSpan(this.m_availableClassesLbl, 2);
            this.m_availableClassesLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_availableClassesLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.m_availableClassesLbl.Location = new System.Drawing.Point(3, 7);
            this.m_availableClassesLbl.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.m_availableClassesLbl.Name = "m_availableClassesLbl";
            this.m_availableClassesLbl.Size = new System.Drawing.Size(429, 13);
            this.m_availableClassesLbl.TabIndex = 2;
            this.m_availableClassesLbl.Text = "Available Classes:";
            // 
            // m_removeBtn
            // 
            this.m_removeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_removeBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_removeBtn.Location = new System.Drawing.Point(390, 103);
            this.m_removeBtn.Name = "m_removeBtn";
            this.m_removeBtn.Size = new System.Drawing.Size(42, 24);
            this.m_removeBtn.TabIndex = 6;
            this.m_removeBtn.Text = "<";
            this.m_removeBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.m_removeBtn.Click += new System.EventHandler(this.OnRemoveBtn_Click);
            // 
            // m_addBtn
            // 
            this.m_addBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_addBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_addBtn.Location = new System.Drawing.Point(390, 73);
            this.m_addBtn.Name = "m_addBtn";
            this.m_addBtn.Size = new System.Drawing.Size(42, 24);
            this.m_addBtn.TabIndex = 5;
            this.m_addBtn.Text = ">";
            this.m_addBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.m_addBtn.Click += new System.EventHandler(this.OnAddBtn_Click);
            // 
            // m_classDefinitionsTreeList
            // 
            this.m_classDefinitionsTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.m_classDefinitionsTreeListColumn});
            this.m_classDefinitionsTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_classDefinitionsTreeList.Location = new System.Drawing.Point(3, 23);
            this.m_classDefinitionsTreeList.Name = "m_classDefinitionsTreeList";
            this.dBufferedTableLayoutPanel1.SetRowSpan(this.m_classDefinitionsTreeList, 4);
            this.m_classDefinitionsTreeList.Size = new System.Drawing.Size(381, 506);
            this.m_classDefinitionsTreeList.TabIndex = 4;
            this.m_classDefinitionsTreeList.OptionsBehavior.Editable = false;
            this.m_classDefinitionsTreeList.OptionsFilter.ExpandNodesOnFiltering = true;
            this.m_classDefinitionsTreeList.OptionsFind.FindMode = DevExpress.XtraTreeList.FindMode.FindClick;
            this.m_classDefinitionsTreeList.OptionsFind.AlwaysVisible = true;
            this.m_classDefinitionsTreeList.OptionsFind.ShowFindButton = false;
            this.m_classDefinitionsTreeList.ViewStyle = DevExpress.XtraTreeList.TreeListViewStyle.TreeList;
            this.m_classDefinitionsTreeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.OnClassDefinitionsTreeList_FocusedNodeChanged);
            // 
            // m_classDefinitionsTreeListColumn
            // 
            this.m_classDefinitionsTreeListColumn.Caption = "m_classDefinitionsTreeListColumn";
            this.m_classDefinitionsTreeListColumn.FieldName = "m_classDefinitionsTreeListColumn";
            this.m_classDefinitionsTreeListColumn.Name = "m_classDefinitionsTreeListColumn";
            this.m_classDefinitionsTreeListColumn.Visible = true;
            this.m_classDefinitionsTreeListColumn.VisibleIndex = 0;
            // 
            // m_includedClassesGrid
            // 
            this.dBufferedTableLayoutPanel3.SetColumnSpan(this.m_includedClassesGrid, 3);
            this.m_includedClassesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_includedClassesGrid.Location = new System.Drawing.Point(3, 26);
            this.m_includedClassesGrid.Name = "m_includedClassesGrid";
            this.m_includedClassesGrid.Size = new System.Drawing.Size(517, 230);
            this.m_includedClassesGrid.TabIndex = 7;

            this.m_includedClassesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_includedClassesGridView});
            this.m_includedClassesGrid.MainView = this.m_includedClassesGridView;
            // 
            // m_includedClassesGridView
            // 
            this.m_includedClassesGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnIncludedClassesList_SelectedIndexChanged);
            this.m_includedClassesGridView.GridControl = this.m_includedClassesGrid;
            this.m_includedClassesGridView.Name = "m_includedClassesGridView";
            this.m_includedClassesGridView.OptionsBehavior.Editable = false;
            this.m_includedClassesGridView.OptionsView.ShowGroupPanel = false;
            this.m_includedClassesGridView.OptionsSelection.EnableAppearanceFocusedRow = true;
            this.m_includedClassesGridView.OptionsCustomization.AllowColumnMoving = false;
            this.m_includedClassesGridView.OptionsView.ShowIndicator = false;
            this.m_includedClassesGridView.OptionsFind.AlwaysVisible = true;
            this.m_includedClassesGridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.RowSelect;

            // 
            // m_secDBufferedSplitContainer
            // 
            this.m_secDBufferedSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_secDBufferedSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.m_secDBufferedSplitContainer.Name = "m_secDBufferedSplitContainer";
            this.m_secDBufferedSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_secDBufferedSplitContainer.Panel1
            // 
            this.m_secDBufferedSplitContainer.Panel1.Controls.Add(this.dBufferedTableLayoutPanel3);
            this.m_secDBufferedSplitContainer.Panel1MinSize = 120;
            // 
            // m_secDBufferedSplitContainer.Panel2
            // 
            this.m_secDBufferedSplitContainer.Panel2.Controls.Add(this.dBufferedTableLayoutPanel2);
            this.m_secDBufferedSplitContainer.Panel2MinSize = 120;
            this.m_secDBufferedSplitContainer.Size = new System.Drawing.Size(523, 532);
            this.m_secDBufferedSplitContainer.SplitterDistance = 259;
            this.m_secDBufferedSplitContainer.TabIndex = 0;
            // 
            // dBufferedTableLayoutPanel3
            // 
            this.dBufferedTableLayoutPanel3.ColumnCount = 3;
            this.dBufferedTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.dBufferedTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.dBufferedTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.dBufferedTableLayoutPanel3.Controls.Add(this.m_includedClassesLbl, 0, 0);
            this.dBufferedTableLayoutPanel3.Controls.Add(this.m_includedClassesGrid, 0, 1);
            this.dBufferedTableLayoutPanel3.Controls.Add(this.m_downBtn, 2, 0);
            this.dBufferedTableLayoutPanel3.Controls.Add(this.m_upBtn, 1, 0);
            this.dBufferedTableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dBufferedTableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.dBufferedTableLayoutPanel3.Name = "dBufferedTableLayoutPanel3";
            this.dBufferedTableLayoutPanel3.RowCount = 2;
            this.dBufferedTableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.dBufferedTableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.dBufferedTableLayoutPanel3.Size = new System.Drawing.Size(523, 259);
            this.dBufferedTableLayoutPanel3.TabIndex = 10;
            // 
            // m_includedClassesLbl
            // 
            this.m_includedClassesLbl.AutoSize = true;
            this.m_includedClassesLbl.BackColor = System.Drawing.Color.Transparent;
            this.m_includedClassesLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_includedClassesLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.m_includedClassesLbl.Location = new System.Drawing.Point(3, 7);
            this.m_includedClassesLbl.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.m_includedClassesLbl.Name = "m_includedClassesLbl";
            this.m_includedClassesLbl.Size = new System.Drawing.Size(470, 13);
            this.m_includedClassesLbl.TabIndex = 3;
            this.m_includedClassesLbl.Text = "Included Classes:";
            // 
            // m_downBtn
            // 
            this.m_downBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_downBtn.Location = new System.Drawing.Point(501, 8);
            this.m_downBtn.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.m_downBtn.Name = "m_downBtn";
            this.m_downBtn.Size = new System.Drawing.Size(24, 20);
            this.m_downBtn.TabIndex = 9;
            this.m_downBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.m_downBtn.EnabledChanged += new System.EventHandler(this.OnDownBtn_EnabledChanged);
            this.m_downBtn.Click += new System.EventHandler(this.OnDownBtn_Click);
            // 
            // m_upBtn
            // 
            this.m_upBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_upBtn.Location = new System.Drawing.Point(479, 8);
            this.m_upBtn.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.m_upBtn.Name = "m_upBtn";
            this.m_upBtn.Size = new System.Drawing.Size(24, 20);
            this.m_upBtn.TabIndex = 8;
            this.m_upBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.m_upBtn.EnabledChanged += new System.EventHandler(this.OnUpBtn_EnabledChanged);
            this.m_upBtn.Click += new System.EventHandler(this.OnUpBtn_Click);
            // 
            // dBufferedTableLayoutPanel2
            // 
            this.dBufferedTableLayoutPanel2.ColumnCount = 3;
            this.dBufferedTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.dBufferedTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.dBufferedTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.dBufferedTableLayoutPanel2.Controls.Add(this.m_executeQueryBtn, 0, 2);
            this.dBufferedTableLayoutPanel2.Controls.Add(this.m_propertiesGridControl, 0, 1);
            this.dBufferedTableLayoutPanel2.Controls.Add(this.m_propertyDownBtn, 2, 0);
            this.dBufferedTableLayoutPanel2.Controls.Add(this.m_propertyUpBtn, 1, 0);
            this.dBufferedTableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dBufferedTableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.dBufferedTableLayoutPanel2.Name = "dBufferedTableLayoutPanel2";
            this.dBufferedTableLayoutPanel2.RowCount = 3;
            this.dBufferedTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.dBufferedTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.dBufferedTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.dBufferedTableLayoutPanel2.Size = new System.Drawing.Size(523, 269);
            this.dBufferedTableLayoutPanel2.TabIndex = 37;
            // 
            // m_executeQueryBtn
            // 
            this.dBufferedTableLayoutPanel2.SetColumnSpan(this.m_executeQueryBtn, 3);
            this.m_executeQueryBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_executeQueryBtn.Location = new System.Drawing.Point(3, 248);
            this.m_executeQueryBtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.m_executeQueryBtn.Name = "m_executeQueryBtn";
            this.m_executeQueryBtn.Size = new System.Drawing.Size(517, 21);
            this.m_executeQueryBtn.TabIndex = 2;
            this.m_executeQueryBtn.Text = "Execute query";
            this.m_executeQueryBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.m_executeQueryBtn.Click += new System.EventHandler(this.OnExecuteQueryBtn_Click);
            // 
            // m_propertiesGridControl
            // 
            this.m_propertiesGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_propertiesGridControl.Location = new System.Drawing.Point(3, 21);
            this.m_propertiesGridControl.Name = "m_propertiesGridControl";
            this.m_propertiesGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_propertiesGridView});
            this.m_propertiesGridControl.MainView = this.m_propertiesGridView;
            this.m_propertiesGridControl.Size = new System.Drawing.Size(517, 224);
            this.m_propertiesGridControl.TabIndex = 32;
            this.dBufferedTableLayoutPanel2.SetColumnSpan(this.m_propertiesGridControl, 3);

            // 
            // m_propertiesGridView
            // 
            this.m_propertiesGridView.DoubleClick += new System.EventHandler(this.OnPropertiesGridView_DoubleClick);
            this.m_propertiesGridView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.OnPropertiesGridView_ValidatingEditor);
            this.m_propertiesGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnPropertiesGridView_FocusedRowChanged);
            this.m_propertiesGridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnPropertiesGridView_CellValueChanged);
            this.m_propertiesGridView.GridControl = this.m_propertiesGridControl;
            this.m_propertiesGridView.Name = "m_propertiesGridView";
            this.m_propertiesGridView.OptionsBehavior.Editable = true;
            this.m_propertiesGridView.OptionsBehavior.AutoExpandAllGroups = false;
            this.m_propertiesGridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.m_propertiesGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.m_propertiesGridView.OptionsSelection.EnableAppearanceFocusedRow = true;
            this.m_propertiesGridView.OptionsSelection.MultiSelect = false;
            this.m_propertiesGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
            this.m_propertiesGridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.RowSelect;
            this.m_propertiesGridView.OptionsView.ShowGroupPanel = false;
            this.m_propertiesGridView.OptionsView.ShowIndicator = false;
            this.m_propertiesGridView.OptionsView.RowAutoHeight = true;
            this.m_propertiesGridView.OptionsView.AutoCalcPreviewLineCount = true;
            this.m_propertiesGridView.OptionsCustomization.AllowColumnMoving = false;
            this.m_propertiesGridView.OptionsCustomization.AllowColumnResizing = false;
            this.m_propertiesGridView.OptionsFind.AlwaysVisible = true;
            // 
            // m_propertyDownBtn
            // 
            this.m_propertyDownBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_propertyDownBtn.Location = new System.Drawing.Point(501, 3);
            this.m_propertyDownBtn.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.m_propertyDownBtn.Name = "m_propertyDownBtn";
            this.m_propertyDownBtn.Size = new System.Drawing.Size(24, 20);
            this.m_propertyDownBtn.TabIndex = 36;
            this.m_propertyDownBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.m_propertyDownBtn.Click += new System.EventHandler(this.OnPropertyDownBtn_Click);
            // 
            // m_propertyUpBtn
            // 
            this.m_propertyUpBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_propertyUpBtn.Location = new System.Drawing.Point(479, 3);
            this.m_propertyUpBtn.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.m_propertyUpBtn.Name = "m_propertyUpBtn";
            this.m_propertyUpBtn.Size = new System.Drawing.Size(24, 20);
            this.m_propertyUpBtn.TabIndex = 35;
            this.m_propertyUpBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.m_propertyUpBtn.Click += new System.EventHandler(this.OnPropertyUpBtn_Click);
            // 
            // m_showHideBtn
            // 
            this.m_showHideBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_showHideBtn.AutoSize = false;
            this.m_addBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_showHideBtn.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.m_showHideBtn.ImageOptions.ImageToTextIndent = 8;
            this.m_showHideBtn.Location = new System.Drawing.Point(23, 643);
            this.m_showHideBtn.Name = "m_showHideBtn";
            this.m_showHideBtn.Size = new System.Drawing.Size(118, 23);
            this.m_showHideBtn.TabIndex = 34;
            this.m_showHideBtn.Text = "Show filter examples";
            this.m_showHideBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.m_showHideBtn.Appearance.Options.UseTextOptions = true;
            this.m_showHideBtn.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.m_showHideBtn.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.m_showHideBtn.Click += new System.EventHandler(this.OnShowHideBtn_Click);
            // 
            // m_okCancelBtnsPanel
            // 
            this.m_okCancelBtnsPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_okCancelBtnsPanel.Controls.Add(this.m_cancelBtn);
            this.m_okCancelBtnsPanel.Controls.Add(this.m_okBtn);
            this.m_okCancelBtnsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_okCancelBtnsPanel.Location = new System.Drawing.Point(23, 750);
            this.m_okCancelBtnsPanel.Name = "m_okCancelBtnsPanel";
            this.m_okCancelBtnsPanel.Size = new System.Drawing.Size(962, 34);
            this.m_okCancelBtnsPanel.TabIndex = 38;
            // 
            // m_queryTypeTableLayoutPanel
            // 
            this.m_queryTypeTableLayoutPanel.AutoSize = true;
            this.m_queryTypeTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_queryTypeTableLayoutPanel.ColumnCount = 8;
            this.m_queryTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_queryTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.m_queryTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_queryTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.m_queryTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_queryTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.m_queryTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_queryTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_queryTypeTableLayoutPanel.Controls.Add(this.m_plant3DRadioBtn, 4, 0);
            this.m_queryTypeTableLayoutPanel.Controls.Add(this.m_pidClassesRadioBtn, 0, 0);
            this.m_queryTypeTableLayoutPanel.Controls.Add(this.m_drawingsRadioBtn, 2, 0);
            this.m_queryTypeTableLayoutPanel.Controls.Add(this.m_revisionsRadioBtn, 6, 0);
            this.m_queryTypeTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_queryTypeTableLayoutPanel.Location = new System.Drawing.Point(25, 33);
            this.m_queryTypeTableLayoutPanel.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.m_queryTypeTableLayoutPanel.Name = "m_queryTypeTableLayoutPanel";
            this.m_queryTypeTableLayoutPanel.RowCount = 1;
            this.m_queryTypeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_queryTypeTableLayoutPanel.Size = new System.Drawing.Size(963, 23);
            this.m_queryTypeTableLayoutPanel.TabIndex = 39;
            // 
            // m_plant3DRadioBtn
            // 
            this.m_plant3DRadioBtn.AutoSize = true;
            this.m_plant3DRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_plant3DRadioBtn.Location = new System.Drawing.Point(183, 3);
            this.m_plant3DRadioBtn.Name = "m_plant3DRadioBtn";
            this.m_plant3DRadioBtn.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.m_plant3DRadioBtn.Properties.RadioGroupIndex = 1;
            this.m_plant3DRadioBtn.Size = new System.Drawing.Size(104, 17);
            this.m_plant3DRadioBtn.TabIndex = 2;
            this.m_plant3DRadioBtn.TabStop = true;
            this.m_plant3DRadioBtn.Text = "Plant 3D Classes";
            this.m_plant3DRadioBtn.CheckedChanged += new System.EventHandler(this.OnPlant3DRadioBtn_CheckedChanged);
            // 
            // m_pidClassesRadioBtn
            // 
            this.m_pidClassesRadioBtn.AutoSize = true;
            this.m_pidClassesRadioBtn.Checked = true;
            this.m_pidClassesRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pidClassesRadioBtn.Location = new System.Drawing.Point(4, 3);
            this.m_pidClassesRadioBtn.Margin = new System.Windows.Forms.Padding(4, 3, 3, 3);
            this.m_pidClassesRadioBtn.Name = "m_pidClassesRadioBtn";
            this.m_pidClassesRadioBtn.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.m_pidClassesRadioBtn.Properties.RadioGroupIndex = 1;
            this.m_pidClassesRadioBtn.Size = new System.Drawing.Size(88, 17);
            this.m_pidClassesRadioBtn.TabIndex = 0;
            this.m_pidClassesRadioBtn.TabStop = true;
            this.m_pidClassesRadioBtn.Text = "P&&ID Classes";
            this.m_pidClassesRadioBtn.CheckedChanged += new System.EventHandler(this.OnPIDClassesRadioBtn_CheckedChanged);
            // 
            // m_drawingsRadioBtn
            // 
            this.m_drawingsRadioBtn.AutoSize = true;
            this.m_drawingsRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_drawingsRadioBtn.Location = new System.Drawing.Point(103, 3);
            this.m_drawingsRadioBtn.Name = "m_drawingsRadioBtn";
            this.m_drawingsRadioBtn.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.m_drawingsRadioBtn.Properties.RadioGroupIndex = 1;
            this.m_drawingsRadioBtn.Size = new System.Drawing.Size(69, 17);
            this.m_drawingsRadioBtn.TabIndex = 1;
            this.m_drawingsRadioBtn.Text = "Drawings";
            this.m_drawingsRadioBtn.CheckedChanged += new System.EventHandler(this.OnDrawingsRadioBtn_CheckedChanged);
            // 
            // m_revisionsRadioBtn
            // 
            this.m_revisionsRadioBtn.AutoSize = true;
            this.m_revisionsRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_revisionsRadioBtn.Location = new System.Drawing.Point(298, 3);
            this.m_revisionsRadioBtn.Name = "m_revisionsRadioBtn";
            this.m_revisionsRadioBtn.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.m_revisionsRadioBtn.Properties.RadioGroupIndex = 1;
            this.m_revisionsRadioBtn.Size = new System.Drawing.Size(73, 17);
            this.m_revisionsRadioBtn.TabIndex = 3;
            this.m_revisionsRadioBtn.TabStop = true;
            this.m_revisionsRadioBtn.Text = "_revisions";
            this.m_revisionsRadioBtn.CheckedChanged += new System.EventHandler(this.OnRevisionsRadioBtn_CheckedChanged);
            // 
            // m_objectTypeTableLayoutPanel
            // 
            this.m_objectTypeTableLayoutPanel.AutoSize = true;
            this.m_objectTypeTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_objectTypeTableLayoutPanel.ColumnCount = 3;
            this.m_objectTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_objectTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_objectTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_objectTypeTableLayoutPanel.Controls.Add(this.m_gnpoCheckBox, 2, 0);
            this.m_objectTypeTableLayoutPanel.Controls.Add(this.m_poCheckBox, 0, 0);
            this.m_objectTypeTableLayoutPanel.Controls.Add(this.m_ngnpoCheckBox, 1, 0);
            this.m_objectTypeTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_objectTypeTableLayoutPanel.Location = new System.Drawing.Point(26, 79);
            this.m_objectTypeTableLayoutPanel.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.m_objectTypeTableLayoutPanel.Name = "m_objectTypeTableLayoutPanel";
            this.m_objectTypeTableLayoutPanel.RowCount = 1;
            this.m_objectTypeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_objectTypeTableLayoutPanel.Size = new System.Drawing.Size(962, 23);
            this.m_objectTypeTableLayoutPanel.TabIndex = 40;
            // 
            // m_gnpoCheckBox
            // 
            this.m_gnpoCheckBox.AutoSize = true;
            this.m_gnpoCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_gnpoCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_gnpoCheckBox.Location = new System.Drawing.Point(302, 3);
            this.m_gnpoCheckBox.Name = "m_gnpoCheckBox";
            this.m_gnpoCheckBox.Size = new System.Drawing.Size(657, 17);
            this.m_gnpoCheckBox.TabIndex = 2;
            this.m_gnpoCheckBox.Text = "Not placed objects with graphic";
            this.m_gnpoCheckBox.CheckedChanged += new System.EventHandler(this.OnGnpoCheckBox_CheckedChanged);
            // 
            // m_poCheckBox
            // 
            this.m_poCheckBox.AutoSize = true;
            this.m_poCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_poCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_poCheckBox.Location = new System.Drawing.Point(3, 3);
            this.m_poCheckBox.Name = "m_poCheckBox";
            this.m_poCheckBox.Size = new System.Drawing.Size(95, 17);
            this.m_poCheckBox.TabIndex = 0;
            this.m_poCheckBox.Text = "Placed objects";
            this.m_poCheckBox.CheckedChanged += new System.EventHandler(this.OnPoCheckBox_CheckedChanged);
            // 
            // m_ngnpoCheckBox
            // 
            this.m_ngnpoCheckBox.AutoSize = true;
            this.m_ngnpoCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_ngnpoCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ngnpoCheckBox.Location = new System.Drawing.Point(104, 3);
            this.m_ngnpoCheckBox.Name = "m_ngnpoCheckBox";
            this.m_ngnpoCheckBox.Size = new System.Drawing.Size(192, 17);
            this.m_ngnpoCheckBox.TabIndex = 1;
            this.m_ngnpoCheckBox.Text = "Not placed objects without graphic";
            this.m_ngnpoCheckBox.CheckedChanged += new System.EventHandler(this.OnNgnpoCheckBox_CheckedChanged);
            // 
            // m_groupRowsTableLayoutPanel
            // 
            this.m_groupRowsTableLayoutPanel.AutoSize = true;
            this.m_groupRowsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_groupRowsTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_groupRowsTableLayoutPanel.ColumnCount = 4;
            this.m_groupRowsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_groupRowsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_groupRowsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_groupRowsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_groupRowsTableLayoutPanel.Controls.Add(this.m_groupLineGroupsCheckBox, 0, 0);
            this.m_groupRowsTableLayoutPanel.Controls.Add(this.m_lineGroupDelimiterLbl, 1, 0);
            this.m_groupRowsTableLayoutPanel.Controls.Add(this.m_lineGroupDelimiterTextBox, 2, 0);
            this.m_groupRowsTableLayoutPanel.Controls.Add(this.m_groupSymbolsCheckBox, 0, 1);
            this.m_groupRowsTableLayoutPanel.Controls.Add(this.m_symbolDelimiterLbl, 1, 1);
            this.m_groupRowsTableLayoutPanel.Controls.Add(this.m_symbolDelimiterTextBox, 2, 1);
            this.m_groupRowsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_groupRowsTableLayoutPanel.Location = new System.Drawing.Point(26, 79);
            this.m_groupRowsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.m_groupRowsTableLayoutPanel.Name = "m_groupRowsTableLayoutPanel";
            this.m_groupRowsTableLayoutPanel.RowCount = 2;
            this.m_groupRowsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_groupRowsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_groupRowsTableLayoutPanel.Size = new System.Drawing.Size(962, 46);
            this.m_groupRowsTableLayoutPanel.TabIndex = 42;
            // 
            // m_groupLineGroupsCheckBox
            // 
            this.m_groupLineGroupsCheckBox.AutoSize = true;
            this.m_groupLineGroupsCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_groupLineGroupsCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_groupLineGroupsCheckBox.Location = new System.Drawing.Point(3, 3);
            this.m_groupLineGroupsCheckBox.Name = "m_groupLineGroupsCheckBox";
            this.m_groupLineGroupsCheckBox.Size = new System.Drawing.Size(400, 17);
            this.m_groupLineGroupsCheckBox.TabIndex = 0;
            this.m_groupLineGroupsCheckBox.Text = "Group PipeLineGroups/SignalLineGroups when existing in multiple drawings";
            this.m_groupLineGroupsCheckBox.CheckedChanged += new System.EventHandler(this.OnGroupLineGroupsCheckBox_CheckedChanged);
            // 
            // m_lineGroupDelimiterLbl
            // 
            this.m_lineGroupDelimiterLbl.Appearance.Options.UseTextOptions = true;
            this.m_lineGroupDelimiterLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.m_lineGroupDelimiterLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lineGroupDelimiterLbl.Location = new System.Drawing.Point(409, 3);
            this.m_lineGroupDelimiterLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.m_lineGroupDelimiterLbl.Name = "m_lineGroupDelimiterLbl";
            this.m_lineGroupDelimiterLbl.Size = new System.Drawing.Size(60, 17);
            this.m_lineGroupDelimiterLbl.TabIndex = 1;
            this.m_lineGroupDelimiterLbl.Text = "Delimiter";
            // 
            // m_lineGroupDelimiterTextBox
            //
            this.m_lineGroupDelimiterTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lineGroupDelimiterTextBox.Location = new System.Drawing.Point(475, 1);
            this.m_lineGroupDelimiterTextBox.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
            this.m_lineGroupDelimiterTextBox.MinimumSize = new System.Drawing.Size(64, 20);
            this.m_lineGroupDelimiterTextBox.Name = "m_lineGroupDelimiterTextBox";
            this.m_lineGroupDelimiterTextBox.Size = new System.Drawing.Size(64, 20);
            this.m_lineGroupDelimiterTextBox.TabIndex = 2;
            // 
            // m_groupSymbolsCheckBox
            // 
            this.m_groupSymbolsCheckBox.AutoSize = true;
            this.m_groupSymbolsCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_groupSymbolsCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_groupSymbolsCheckBox.Location = new System.Drawing.Point(3, 26);
            this.m_groupSymbolsCheckBox.Name = "m_groupSymbolsCheckBox";
            this.m_groupSymbolsCheckBox.Size = new System.Drawing.Size(400, 17);
            this.m_groupSymbolsCheckBox.TabIndex = 3;
            this.m_groupSymbolsCheckBox.Text = "Group Symbols when existing in multiple drawings";
            this.m_groupSymbolsCheckBox.CheckedChanged += new System.EventHandler(this.OnGroupSymbolsCheckBox_CheckedChanged);
            // 
            // m_symbolDelimiterLbl
            // 
            this.m_symbolDelimiterLbl.Appearance.Options.UseTextOptions = true;
            this.m_symbolDelimiterLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.m_symbolDelimiterLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_symbolDelimiterLbl.Location = new System.Drawing.Point(409, 26);
            this.m_symbolDelimiterLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.m_symbolDelimiterLbl.Name = "m_symbolDelimiterLbl";
            this.m_symbolDelimiterLbl.Size = new System.Drawing.Size(60, 17);
            this.m_symbolDelimiterLbl.TabIndex = 4;
            this.m_symbolDelimiterLbl.Text = "Delimiter";
            // 
            // m_symbolDelimiterTextBox
            // 
            this.m_symbolDelimiterTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_symbolDelimiterTextBox.Location = new System.Drawing.Point(475, 24);
            this.m_symbolDelimiterTextBox.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
            this.m_symbolDelimiterTextBox.MinimumSize = new System.Drawing.Size(64, 20);
            this.m_symbolDelimiterTextBox.Name = "m_symbolDelimiterTextBox";
            this.m_symbolDelimiterTextBox.Size = new System.Drawing.Size(64, 20);
            this.m_symbolDelimiterTextBox.TabIndex = 5;
            // 
            // m_optionsLbl
            // 
            this.m_optionsLbl.AutoSize = true;
            this.m_optionsLbl.BackColor = System.Drawing.Color.Transparent;
            this.m_optionsLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_optionsLbl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_optionsLbl.Location = new System.Drawing.Point(23, 20);
            this.m_optionsLbl.Name = "m_optionsLbl";
            this.m_optionsLbl.Size = new System.Drawing.Size(962, 13);
            this.m_optionsLbl.TabIndex = 41;
            this.m_optionsLbl.Text = "Options:";
            // 
            // QueryDefinitionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CancelButton = this.m_cancelBtn;
            this.ClientSize = new System.Drawing.Size(1008, 797);
            this.Controls.Add(this.m_mainDBufferedTableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.MinimizeBox = false;
            this.HelpButton = true;
            this.MinimumSize = new System.Drawing.Size(750, 500);
            this.Name = QueryDefinitionFormAlias;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Query Configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnQueryDefinitionForm_FormClosing);
            this.Load += new System.EventHandler(this.OnQueryDefinitionForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnQueryDefinitionForm_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnQueryDefinitionForm_HelpButtonClicked);
            this.m_mainDBufferedTableLayoutPanel.ResumeLayout(false);
            this.m_mainDBufferedTableLayoutPanel.PerformLayout();
            this.m_filterExamplesTableLayoutPanel.ResumeLayout(false);
            this.m_filterExamplesTableLayoutPanel.PerformLayout();
            this.m_mainDBufferedSplitContainer.Panel1.ResumeLayout(false);
            this.m_mainDBufferedSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_mainDBufferedSplitContainer)).EndInit();
            this.m_mainDBufferedSplitContainer.ResumeLayout(false);
            this.dBufferedTableLayoutPanel1.ResumeLayout(false);
            this.dBufferedTableLayoutPanel1.PerformLayout();
            this.m_secDBufferedSplitContainer.Panel1.ResumeLayout(false);
            this.m_secDBufferedSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_secDBufferedSplitContainer)).EndInit();
            this.m_secDBufferedSplitContainer.ResumeLayout(false);
            this.dBufferedTableLayoutPanel3.ResumeLayout(false);
            this.dBufferedTableLayoutPanel3.PerformLayout();
            this.dBufferedTableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_propertiesGridView)).EndInit();
            this.m_okCancelBtnsPanel.ResumeLayout(false);
            this.m_okCancelBtnsPanel.PerformLayout();
            this.m_queryTypeTableLayoutPanel.ResumeLayout(false);
            this.m_queryTypeTableLayoutPanel.PerformLayout();
            this.m_objectTypeTableLayoutPanel.ResumeLayout(false);
            this.m_objectTypeTableLayoutPanel.PerformLayout();
            this.m_groupRowsTableLayoutPanel.ResumeLayout(false);
            this.m_groupRowsTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_groupLineGroupsCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_lineGroupDelimiterTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_groupSymbolsCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_symbolDelimiterTextBox.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        private global::DevExpress.XtraEditors.SimpleButton m_okBtn;
        private global::DevExpress.XtraEditors.SimpleButton m_cancelBtn;
        private DBufferedTableLayoutPanel m_mainDBufferedTableLayoutPanel;
        private DBufferedTableLayoutPanel m_filterExamplesTableLayoutPanel;
        private global::DevExpress.XtraEditors.LabelControl m_examples2Lbl;
        private global::DevExpress.XtraEditors.LabelControl m_operatorsDescription2Lbl;
        private global::DevExpress.XtraEditors.LabelControl m_operators1Lbl;
        private global::DevExpress.XtraEditors.LabelControl m_examples1Lbl;
        private global::DevExpress.XtraEditors.LabelControl m_operatorsDescription1Lbl;
        private global::DevExpress.XtraEditors.LabelControl m_operators2Lbl;
        private global::DevExpress.XtraEditors.LabelControl m_helpLbl;
        private global::DevExpress.XtraEditors.CheckEdit m_relatedPropertiesCheckBox;
        private global::System.Windows.Forms.ToolTip m_toolTip;
        private DevExpress.XtraTreeList.Columns.TreeListColumn m_classDefinitionsTreeListColumn;
        private DBufferedSplitContainer m_mainDBufferedSplitContainer;
        private DBufferedTableLayoutPanel dBufferedTableLayoutPanel1;
        private global::DevExpress.XtraEditors.LabelControl m_availableClassesLbl;
        private global::DevExpress.XtraEditors.SimpleButton m_removeBtn;
        private global::DevExpress.XtraEditors.SimpleButton m_addBtn;
        private DevExpress.XtraTreeList.TreeList m_classDefinitionsTreeList;
        private DevExpress.XtraGrid.GridControl m_includedClassesGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView m_includedClassesGridView;
        private global::DevExpress.XtraEditors.SimpleButton m_downBtn;
        private global::DevExpress.XtraEditors.SimpleButton m_upBtn;
        private DBufferedSplitContainer m_secDBufferedSplitContainer;
        private DBufferedTableLayoutPanel dBufferedTableLayoutPanel3;
        private DBufferedTableLayoutPanel dBufferedTableLayoutPanel2;
        private global::DevExpress.XtraEditors.LabelControl m_includedClassesLbl;
        private global::DevExpress.XtraEditors.SimpleButton m_propertyDownBtn;
        private global::DevExpress.XtraEditors.SimpleButton m_propertyUpBtn;
        private DevExpress.XtraGrid.GridControl m_propertiesGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView m_propertiesGridView;
        private global::DevExpress.XtraEditors.SimpleButton m_showHideBtn;
        public DBufferedPanel m_okCancelBtnsPanel;
        private global::DevExpress.XtraEditors.SimpleButton m_executeQueryBtn;
        private DBufferedTableLayoutPanel m_queryTypeTableLayoutPanel;
        private global::DevExpress.XtraEditors.CheckEdit m_plant3DRadioBtn;
        private global::DevExpress.XtraEditors.CheckEdit m_pidClassesRadioBtn;
        private global::DevExpress.XtraEditors.CheckEdit m_drawingsRadioBtn;
        private global::DevExpress.XtraEditors.CheckEdit m_revisionsRadioBtn;
        private DBufferedTableLayoutPanel m_objectTypeTableLayoutPanel;
        private global::DevExpress.XtraEditors.CheckEdit m_gnpoCheckBox;
        private global::DevExpress.XtraEditors.CheckEdit m_poCheckBox;
        private global::DevExpress.XtraEditors.CheckEdit m_ngnpoCheckBox;
        private global::DevExpress.XtraEditors.LabelControl m_optionsLbl;
        private DBufferedTableLayoutPanel m_groupRowsTableLayoutPanel;
        private global::DevExpress.XtraEditors.CheckEdit m_groupLineGroupsCheckBox;
        private global::DevExpress.XtraEditors.LabelControl m_lineGroupDelimiterLbl;
        private global::DevExpress.XtraEditors.TextEdit m_lineGroupDelimiterTextBox;
        private global::DevExpress.XtraEditors.CheckEdit m_groupSymbolsCheckBox;
        private global::DevExpress.XtraEditors.LabelControl m_symbolDelimiterLbl;
        private global::DevExpress.XtraEditors.TextEdit m_symbolDelimiterTextBox;
    }
        
}
