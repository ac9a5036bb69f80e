namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    partial class SizeMappingUserControl
    {

        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this._dataGridView = new System.Windows.Forms.DataGridView();
            this._externalTablePropertyColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._classPropertyColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._visibleOptionColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._asFilterColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._grpSize = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
            this._grpSize.SuspendLayout();
            this.SuspendLayout();
            // 
            // _dataGridView
            // 
            this._dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this._dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._externalTablePropertyColumn,
            this._classPropertyColumn,
            this._visibleOptionColumn,
            this._asFilterColumn});
            this._dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dataGridView.EnableHeadersVisualStyles = false;
            this._dataGridView.Location = new System.Drawing.Point(3, 16);
            this._dataGridView.Name = "_dataGridView";
            this._dataGridView.RowHeadersWidth = 25;
            this._dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._dataGridView.Size = new System.Drawing.Size(474, 104);
            this._dataGridView.TabIndex = 5;
            this._dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridView_CellValueChanged);
            this._dataGridView.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.OnDataGridView_UserDeletedRow);
            // 
            // _externalTablePropertyColumn
            // 
            this._externalTablePropertyColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this._externalTablePropertyColumn.Frozen = true;
            this._externalTablePropertyColumn.HeaderText = "External table column";
            this._externalTablePropertyColumn.Name = "_externalTablePropertyColumn";
            this._externalTablePropertyColumn.Width = 150;
            // 
            // _classPropertyColumn
            // 
            this._classPropertyColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this._classPropertyColumn.Frozen = true;
            this._classPropertyColumn.HeaderText = "Class property";
            this._classPropertyColumn.Name = "_classPropertyColumn";
            this._classPropertyColumn.Width = 140;
            // 
            // _visibleOptionColumn
            // 
            this._visibleOptionColumn.FillWeight = 11F;
            this._visibleOptionColumn.HeaderText = "Visible";
            this._visibleOptionColumn.Name = "_visibleOptionColumn";
            // 
            // _asFilterColumn
            // 
            this._asFilterColumn.FillWeight = 11F;
            this._asFilterColumn.HeaderText = "useAsFilter";
            this._asFilterColumn.Name = "_asFilterColumn";
            // 
            // _grpSize
            // 
            this._grpSize.Controls.Add(this._dataGridView);
            this._grpSize.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpSize.Location = new System.Drawing.Point(0, 0);
            this._grpSize.Name = "_grpSize";
            this._grpSize.Size = new System.Drawing.Size(480, 123);
            this._grpSize.TabIndex = 6;
            this._grpSize.TabStop = false;
            this._grpSize.Text = "Size_X";
            // 
            // SizeMappingUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._grpSize);
            this.Name = "SizeMappingUserControl";
            this.Size = new System.Drawing.Size(480, 123);
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
            this._grpSize.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView _dataGridView;
        private System.Windows.Forms.GroupBox _grpSize;
        private System.Windows.Forms.DataGridViewComboBoxColumn _externalTablePropertyColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn _classPropertyColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _visibleOptionColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _asFilterColumn;

    }
}
