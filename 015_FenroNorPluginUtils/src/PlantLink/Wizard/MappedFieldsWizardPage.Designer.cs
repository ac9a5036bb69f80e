using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    partial class MappedFieldsWizardPage
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle clearValueOptionColumnCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this._tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this._askUserRadioBtn = new System.Windows.Forms.RadioButton();
            this._dataGridView = new System.Windows.Forms.DataGridView();
            this._externalTableProperty = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._classPropertyColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._writeBackOptionColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._clearValueOptionColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._clearValueExpressionColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this._overrideAcqModeColum = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._syncModeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._documentReferenceColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._mappedFieldsLbl = new System.Windows.Forms.Label();
            this._selectFirstRadioBtn = new System.Windows.Forms.RadioButton();
            this._multiplerecordslbl = new System.Windows.Forms.Label();
            this._tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 4;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._askUserRadioBtn, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._dataGridView, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._mappedFieldsLbl, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._selectFirstRadioBtn, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._multiplerecordslbl, 0, 2);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(555, 263);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _askUserRadioBtn
            // 
            this._askUserRadioBtn.AutoSize = true;
            this._askUserRadioBtn.Location = new System.Drawing.Point(165, 229);
            this._askUserRadioBtn.Name = "_askUserRadioBtn";
            this._askUserRadioBtn.Size = new System.Drawing.Size(68, 17);
            this._askUserRadioBtn.TabIndex = 14;
            this._askUserRadioBtn.TabStop = true;
            this._askUserRadioBtn.Text = "Ask User";
            this._askUserRadioBtn.UseVisualStyleBackColor = true;
            this._askUserRadioBtn.CheckedChanged += new System.EventHandler(this.OnAskUserRadioBtn_CheckedChanged);
            // 
            // _dataGridView
            // 
            this._dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this._dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._externalTableProperty,
            this._classPropertyColumn,
            this._writeBackOptionColumn,
            this._clearValueOptionColumn,
            this._clearValueExpressionColumn,
            this._overrideAcqModeColum,
            this._syncModeColumn,
            this._documentReferenceColumn});
            this._tableLayoutPanel.SetColumnSpan(this._dataGridView, 4);
            this._dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dataGridView.EnableHeadersVisualStyles = false;
            this._dataGridView.Location = new System.Drawing.Point(13, 26);
            this._dataGridView.Name = "_dataGridView";
            this._dataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this._dataGridView.RowHeadersWidth = 25;
            this._dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._dataGridView.Size = new System.Drawing.Size(529, 197);
            this._dataGridView.TabIndex = 10;
            this._dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._dataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridView_CellContentClick);
            this._dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridView_CellValueChanged);
            this._dataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.OnDataGridView_CurrentCellDirtyStateChanged);
            this._dataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.OnDataGridView_DataError);
            this._dataGridView.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.OnDataGridView_DefaultValuesNeeded);
            this._dataGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.OnDataGridView_EditingControlShowing);
            this._dataGridView.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.OnDataGridView_UserDeletedRow);
            // 
            // _externalTableProperty
            // 
            this._externalTableProperty.FillWeight = 38.37563F;
            this._externalTableProperty.HeaderText = "External table column";
            this._externalTableProperty.Name = "_externalTableProperty";
            // 
            // _classPropertyColumn
            // 
            this._classPropertyColumn.FillWeight = 38.37563F;
            this._classPropertyColumn.HeaderText = "Class property";
            this._classPropertyColumn.Name = "_classPropertyColumn";
            // 
            // _writeBackOptionColumn
            // 
            this._writeBackOptionColumn.FillWeight = 26.86295F;
            this._writeBackOptionColumn.HeaderText = "Write back";
            this._writeBackOptionColumn.Name = "_writeBackOptionColumn";
            // 
            // _clearValueOptionColumn
            // 
            clearValueOptionColumnCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            clearValueOptionColumnCellStyle.NullValue = "Unchecked";
            this._clearValueOptionColumn.DefaultCellStyle = clearValueOptionColumnCellStyle;
            this._clearValueOptionColumn.FillWeight = 17.26904F;
            this._clearValueOptionColumn.HeaderText = "Clear Value";
            this._clearValueOptionColumn.Name = "_clearValueOptionColumn";
            this._clearValueOptionColumn.ThreeState = true;
            // 
            // _clearValueExpressionColumn
            // 
            this._clearValueExpressionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this._clearValueExpressionColumn.FillWeight = 8.121827F;
            this._clearValueExpressionColumn.HeaderText = "";
            this._clearValueExpressionColumn.Name = "_clearValueExpressionColumn";
            this._clearValueExpressionColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this._clearValueExpressionColumn.Text = "";
            this._clearValueExpressionColumn.Width = 21;
            // 
            // _overrideAcqModeColum
            // 
            this._overrideAcqModeColum.FillWeight = 30.70051F;
            this._overrideAcqModeColum.HeaderText = "Override Acquisition Mode";
            this._overrideAcqModeColum.Name = "_overrideAcqModeColum";
            // 
            // _syncModeColumn
            // 
            this._syncModeColumn.FillWeight = 40.29441F;
            this._syncModeColumn.HeaderText = "Sync mode";
            this._syncModeColumn.Name = "_syncModeColumn";
            // 
            // _documentReferenceColumn
            // 
            this._documentReferenceColumn.FillWeight = 26.86295F;
            this._documentReferenceColumn.HeaderText = "Document link";
            this._documentReferenceColumn.Name = "_documentReferenceColumn";
            // 
            // _mappedFieldsLbl
            // 
            this._mappedFieldsLbl.AutoSize = true;
            this._mappedFieldsLbl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._mappedFieldsLbl.Location = new System.Drawing.Point(13, 10);
            this._mappedFieldsLbl.Name = "_mappedFieldsLbl";
            this._mappedFieldsLbl.Size = new System.Drawing.Size(146, 13);
            this._mappedFieldsLbl.TabIndex = 9;
            this._mappedFieldsLbl.Text = "Mapped fields:";
            // 
            // _selectFirstRadioBtn
            // 
            this._selectFirstRadioBtn.AutoSize = true;
            this._selectFirstRadioBtn.Location = new System.Drawing.Point(239, 229);
            this._selectFirstRadioBtn.Name = "_selectFirstRadioBtn";
            this._selectFirstRadioBtn.Size = new System.Drawing.Size(158, 17);
            this._selectFirstRadioBtn.TabIndex = 13;
            this._selectFirstRadioBtn.TabStop = true;
            this._selectFirstRadioBtn.Text = "Select first matching records";
            this._selectFirstRadioBtn.UseVisualStyleBackColor = true;
            this._selectFirstRadioBtn.CheckedChanged += new System.EventHandler(this.OnSelectFirstRadioBtn_CheckedChanged);
            // 
            // _multiplerecordslbl
            // 
            this._multiplerecordslbl.AutoSize = true;
            this._multiplerecordslbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._multiplerecordslbl.Location = new System.Drawing.Point(13, 229);
            this._multiplerecordslbl.Margin = new System.Windows.Forms.Padding(3);
            this._multiplerecordslbl.Name = "_multiplerecordslbl";
            this._multiplerecordslbl.Size = new System.Drawing.Size(146, 21);
            this._multiplerecordslbl.TabIndex = 11;
            this._multiplerecordslbl.Text = "Behavior for multiple records :";
            this._multiplerecordslbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MappedFieldsWizardPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "MappedFieldsWizardPage";
            this.Size = new System.Drawing.Size(555, 263);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _mappedFieldsLbl;
        private System.Windows.Forms.DataGridView _dataGridView;
        private System.Windows.Forms.Label _multiplerecordslbl;
        private System.Windows.Forms.RadioButton _askUserRadioBtn;
        private System.Windows.Forms.RadioButton _selectFirstRadioBtn;
        private System.Windows.Forms.DataGridViewComboBoxColumn _externalTableProperty;
        private System.Windows.Forms.DataGridViewComboBoxColumn _classPropertyColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _writeBackOptionColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _clearValueOptionColumn;
        private System.Windows.Forms.DataGridViewButtonColumn _clearValueExpressionColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _overrideAcqModeColum;
        private System.Windows.Forms.DataGridViewComboBoxColumn _syncModeColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _documentReferenceColumn;
    }
}
