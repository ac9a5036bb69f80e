namespace FenroNor.PluginUtils.PlantLink.Wizard;

partial class ExtensionFieldsWizardPage {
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
	private void InitializeComponent()
	{
			this._tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
			this._dataGridView = new System.Windows.Forms.DataGridView();
			this._externalTableColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this._aliasColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._writeBackOptionColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this._syncModeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this._extFieldsLbl = new System.Windows.Forms.Label();
			this._tableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// _tableLayoutPanel
			// 
			this._tableLayoutPanel.ColumnCount = 3;
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tableLayoutPanel.Controls.Add(this._dataGridView, 0, 1);
			this._tableLayoutPanel.Controls.Add(this._extFieldsLbl, 0, 0);
			this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._tableLayoutPanel.Name = "_tableLayoutPanel";
			this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
			this._tableLayoutPanel.RowCount = 2;
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._tableLayoutPanel.Size = new System.Drawing.Size(343, 223);
			this._tableLayoutPanel.TabIndex = 0;
			// 
			// _dataGridView
			// 
			this._dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this._dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			this._dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._externalTableColumn,
            this._aliasColumn,
            this._writeBackOptionColumn,
            this._syncModeColumn});
			this._tableLayoutPanel.SetColumnSpan(this._dataGridView, 3);
			this._dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._dataGridView.Location = new System.Drawing.Point(13, 26);
			this._dataGridView.Name = "_dataGridView";
			this._dataGridView.Size = new System.Drawing.Size(317, 184);
			this._dataGridView.TabIndex = 10;
			this._dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridView_CellValueChanged);
			this._dataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.OnDataGridView_DataError);
			this._dataGridView.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.OnDataGridView_DefaultValuesNeeded);
			this._dataGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.OnDataGridView_EditingControlShowing);
			this._dataGridView.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.OnDataGridView_UserDeletedRow);
			// 
			// _externalTableColumn
			// 
			this._externalTableColumn.HeaderText = "External table column";
			this._externalTableColumn.Name = "_externalTableColumn";
			// 
			// _aliasColumn
			// 
			this._aliasColumn.HeaderText = "Alias";
			this._aliasColumn.Name = "_aliasColumn";
			this._aliasColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this._aliasColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// _writeBackOptionColumn
			// 
			this._writeBackOptionColumn.HeaderText = "Write back";
			this._writeBackOptionColumn.Name = "_writeBackOptionColumn";
			// 
			// _syncModeColumn
			// 
			this._syncModeColumn.HeaderText = "Sync Mode";
			this._syncModeColumn.Name = "_syncModeColumn";
			// 
			// _extFieldsLbl
			// 
			this._extFieldsLbl.AutoSize = true;
			this._extFieldsLbl.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._extFieldsLbl.Location = new System.Drawing.Point(13, 10);
			this._extFieldsLbl.Name = "_extFieldsLbl";
			this._extFieldsLbl.Size = new System.Drawing.Size(83, 13);
			this._extFieldsLbl.TabIndex = 9;
			this._extFieldsLbl.Text = "Extension fields:";
			// 
			// ExtensionFieldsWizardPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._tableLayoutPanel);
			this.Name = "ExtensionFieldsWizardPage";
			this.Size = new System.Drawing.Size(343, 223);
			this._tableLayoutPanel.ResumeLayout(false);
			this._tableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
			this.ResumeLayout(false);

	}

	#endregion

	private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _tableLayoutPanel;
	private System.Windows.Forms.Label _extFieldsLbl;
	private System.Windows.Forms.DataGridView _dataGridView;
	private System.Windows.Forms.DataGridViewComboBoxColumn _externalTableColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn _aliasColumn;
	private System.Windows.Forms.DataGridViewCheckBoxColumn _writeBackOptionColumn;
	private System.Windows.Forms.DataGridViewComboBoxColumn _syncModeColumn;
}
