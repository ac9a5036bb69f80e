namespace FenroNor.PlantDataManagerPlugin.DataImport
{
    partial class SelectChangeUserForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectChangeUserForm));
            this._descriptionLbl = new System.Windows.Forms.Label();
            this._usersGrid = new System.Windows.Forms.DataGridView();
            this._oldValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._userNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._changeDateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this._acceptBtn = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this._usersGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _descriptionLbl
            // 
            this._descriptionLbl.Dock = System.Windows.Forms.DockStyle.Top;
            this._descriptionLbl.Location = new System.Drawing.Point(0, 0);
            this._descriptionLbl.Margin = new System.Windows.Forms.Padding(10);
            this._descriptionLbl.Name = "_descriptionLbl";
            this._descriptionLbl.Padding = new System.Windows.Forms.Padding(10);
            this._descriptionLbl.Size = new System.Drawing.Size(542, 45);
            this._descriptionLbl.TabIndex = 0;
            this._descriptionLbl.Text = "For object ‘{0}’ multiple new values are available.\nOld Value: ‘{1}’";
            this._descriptionLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _usersGrid
            // 
            this._usersGrid.AllowUserToAddRows = false;
            this._usersGrid.AllowUserToDeleteRows = false;
            this._usersGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._usersGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._usersGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._oldValueColumn,
            this._userNameColumn,
            this._changeDateColumn});
            this._usersGrid.Location = new System.Drawing.Point(12, 52);
            this._usersGrid.MultiSelect = false;
            this._usersGrid.Name = "_usersGrid";
            this._usersGrid.ReadOnly = true;
            this._usersGrid.RowHeadersVisible = false;
            this._usersGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._usersGrid.Size = new System.Drawing.Size(518, 162);
            this._usersGrid.TabIndex = 1;
            // 
            // _oldValueColumn
            // 
            this._oldValueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._oldValueColumn.HeaderText = "Old Value";
            this._oldValueColumn.Name = "_oldValueColumn";
            this._oldValueColumn.ReadOnly = true;
            this._oldValueColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _userNameColumn
            // 
            this._userNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._userNameColumn.HeaderText = "User";
            this._userNameColumn.Name = "_userNameColumn";
            this._userNameColumn.ReadOnly = true;
            this._userNameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _changeDateColumn
            // 
            this._changeDateColumn.HeaderText = "Time Stamp";
            this._changeDateColumn.Name = "_changeDateColumn";
            this._changeDateColumn.ReadOnly = true;
            this._changeDateColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this._changeDateColumn.Width = 150;
            // 
            // _cancelBtn
            // 
            this._cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelBtn.Location = new System.Drawing.Point(455, 220);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(75, 23);
            this._cancelBtn.TabIndex = 2;
            this._cancelBtn.Text = "Cancel";
            // 
            // _acceptBtn
            // 
            this._acceptBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._acceptBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._acceptBtn.Location = new System.Drawing.Point(374, 220);
            this._acceptBtn.Name = "_acceptBtn";
            this._acceptBtn.Size = new System.Drawing.Size(75, 23);
            this._acceptBtn.TabIndex = 3;
            this._acceptBtn.Text = "Accept";
            // 
            // SelectChangeUserForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 255);
            this.Controls.Add(this._acceptBtn);
            this.Controls.Add(this._cancelBtn);
            this.Controls.Add(this._usersGrid);
            this.Controls.Add(this._descriptionLbl);
            this.HelpButton = true;
            this.Name = "SelectChangeUserForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Accepting Changes";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnSelectChangeUserForm_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnSelectChangeUserForm_HelpButtonClicked);
            ((System.ComponentModel.ISupportInitialize)(this._usersGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label _descriptionLbl;
        private System.Windows.Forms.DataGridView _usersGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn _oldValueColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _userNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _changeDateColumn;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;
        private DevExpress.XtraEditors.SimpleButton _acceptBtn;
    }
}
