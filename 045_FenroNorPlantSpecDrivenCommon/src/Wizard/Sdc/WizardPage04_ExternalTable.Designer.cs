namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    partial class WizardPage04_ExternalTable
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
            components = new System.ComponentModel.Container();
            _externalTablesListBox = new System.Windows.Forms.ListBox();
            _tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            _selectedTableLbl = new System.Windows.Forms.Label();
            _selectedTableNameLbl = new System.Windows.Forms.Label();
            _dBufferedTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            _tablesRadioBtn = new System.Windows.Forms.RadioButton();
            _viewsRadioBtn = new System.Windows.Forms.RadioButton();
            _errorProvider = new System.Windows.Forms.ErrorProvider(components);
            _tableLayoutPanel.SuspendLayout();
            _dBufferedTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_errorProvider).BeginInit();
            SuspendLayout();
            // 
            // _externalTablesListBox
            // 
            _tableLayoutPanel.SetColumnSpan(_externalTablesListBox, 2);
            _externalTablesListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _externalTablesListBox.Enabled = false;
            _externalTablesListBox.FormattingEnabled = true;
            _externalTablesListBox.Location = new System.Drawing.Point(13, 42);
            _externalTablesListBox.Name = "_externalTablesListBox";
            _externalTablesListBox.Size = new System.Drawing.Size(318, 198);
            _externalTablesListBox.TabIndex = 0;
            _externalTablesListBox.SelectedIndexChanged += OnExternalTablesListBox_SelectedIndexChanged;
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_externalTablesListBox, 0, 1);
            _tableLayoutPanel.Controls.Add(_selectedTableLbl, 0, 2);
            _tableLayoutPanel.Controls.Add(_selectedTableNameLbl, 1, 2);
            _tableLayoutPanel.Controls.Add(_dBufferedTableLayoutPanel, 0, 0);
            _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            _tableLayoutPanel.RowCount = 3;
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _tableLayoutPanel.Size = new System.Drawing.Size(344, 283);
            _tableLayoutPanel.TabIndex = 2;
            // 
            // _selectedTableLbl
            // 
            _selectedTableLbl.AutoSize = true;
            _selectedTableLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            _selectedTableLbl.Location = new System.Drawing.Point(13, 246);
            _selectedTableLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            _selectedTableLbl.Name = "_selectedTableLbl";
            _selectedTableLbl.Size = new System.Drawing.Size(78, 27);
            _selectedTableLbl.TabIndex = 2;
            _selectedTableLbl.Text = "Selected table:";
            // 
            // _selectedTableNameLbl
            // 
            _selectedTableNameLbl.AutoSize = true;
            _selectedTableNameLbl.Location = new System.Drawing.Point(97, 246);
            _selectedTableNameLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            _selectedTableNameLbl.Name = "_selectedTableNameLbl";
            _selectedTableNameLbl.Size = new System.Drawing.Size(0, 13);
            _selectedTableNameLbl.TabIndex = 3;
            // 
            // _dBufferedTableLayoutPanel
            // 
            _dBufferedTableLayoutPanel.AutoSize = true;
            _dBufferedTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _dBufferedTableLayoutPanel.ColumnCount = 3;
            _tableLayoutPanel.SetColumnSpan(_dBufferedTableLayoutPanel, 2);
            _dBufferedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _dBufferedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _dBufferedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _dBufferedTableLayoutPanel.Controls.Add(_tablesRadioBtn, 0, 0);
            _dBufferedTableLayoutPanel.Controls.Add(_viewsRadioBtn, 2, 0);
            _dBufferedTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _dBufferedTableLayoutPanel.Location = new System.Drawing.Point(13, 13);
            _dBufferedTableLayoutPanel.Name = "_dBufferedTableLayoutPanel";
            _dBufferedTableLayoutPanel.RowCount = 1;
            _dBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _dBufferedTableLayoutPanel.Size = new System.Drawing.Size(318, 23);
            _dBufferedTableLayoutPanel.TabIndex = 6;
            // 
            // _tablesRadioBtn
            // 
            _tablesRadioBtn.AutoSize = true;
            _tablesRadioBtn.Checked = true;
            _tablesRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            _tablesRadioBtn.Location = new System.Drawing.Point(3, 3);
            _tablesRadioBtn.Name = "_tablesRadioBtn";
            _tablesRadioBtn.Size = new System.Drawing.Size(57, 17);
            _tablesRadioBtn.TabIndex = 4;
            _tablesRadioBtn.TabStop = true;
            _tablesRadioBtn.Text = "Tables";
            _tablesRadioBtn.UseVisualStyleBackColor = true;
            _tablesRadioBtn.CheckedChanged += OnTablesRadioBtn_CheckedChanged;
            // 
            // _viewsRadioBtn
            // 
            _viewsRadioBtn.AutoSize = true;
            _viewsRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            _viewsRadioBtn.Enabled = false;
            _viewsRadioBtn.Location = new System.Drawing.Point(86, 3);
            _viewsRadioBtn.Name = "_viewsRadioBtn";
            _viewsRadioBtn.Size = new System.Drawing.Size(229, 17);
            _viewsRadioBtn.TabIndex = 5;
            _viewsRadioBtn.Text = "Views";
            _viewsRadioBtn.UseVisualStyleBackColor = true;
            // 
            // _errorProvider
            // 
            _errorProvider.ContainerControl = this;
            // 
            // ExternalTableWizardPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Name = "ExternalTableWizardPage";
            Size = new System.Drawing.Size(344, 283);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            _dBufferedTableLayoutPanel.ResumeLayout(false);
            _dBufferedTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_errorProvider).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListBox _externalTablesListBox;
        private PlantToolsCommon.DBufferedTableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _selectedTableLbl;
        private System.Windows.Forms.Label _selectedTableNameLbl;
        private System.Windows.Forms.RadioButton _tablesRadioBtn;
        private System.Windows.Forms.RadioButton _viewsRadioBtn;
        private PlantToolsCommon.DBufferedTableLayoutPanel _dBufferedTableLayoutPanel;
        private System.Windows.Forms.ErrorProvider _errorProvider;
    }
}
