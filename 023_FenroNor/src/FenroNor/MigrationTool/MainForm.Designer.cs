namespace FenroNor.MigrationTool
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this._openProjectDialog = new System.Windows.Forms.OpenFileDialog();
            this._openProjectLabel = new DevExpress.XtraEditors.LabelControl();
            this._projectFileLocationTextbox = new DevExpress.XtraEditors.TextEdit();
            this._openProjectFileButton = new DevExpress.XtraEditors.SimpleButton();
            this._SqliteListLabel = new DevExpress.XtraEditors.LabelControl();
            this._SQLDatabasesLabel = new DevExpress.XtraEditors.LabelControl();
            this._migrateButton = new DevExpress.XtraEditors.SimpleButton();
            this._cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._SQLiteFilesGrid = new DevExpress.XtraGrid.GridControl();
            this._SQLiteFilesGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._checkBoxColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this._dbNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this._usedByColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this._SqlDbNamesGrid = new DevExpress.XtraGrid.GridControl();
            this._SqlDbNamesGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._SQLIteDbNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this._SQLDbNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this._infoLabel = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._projectFileLocationTextbox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SQLiteFilesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._SQLiteFilesGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._SqlDbNamesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._SqlDbNamesGridView)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // _openProjectDialog
            // 
            this._openProjectDialog.FileName = "Project.xml";
            this._openProjectDialog.Filter = "ACAD Project files|Project.xml";
            this._openProjectDialog.SupportMultiDottedExtensions = true;
            // 
            // _openProjectLabel
            // 
            this._openProjectLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.tableLayoutPanel3.SetColumnSpan(this._openProjectLabel, 2);
            this._openProjectLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._openProjectLabel.Location = new System.Drawing.Point(3, 0);
            this._openProjectLabel.Name = "_openProjectLabel";
            this._openProjectLabel.Size = new System.Drawing.Size(524, 13);
            this._openProjectLabel.TabIndex = 0;
            this._openProjectLabel.Text = "Select project file";
            // 
            // _projectFileLocationTextbox
            // 
            this._projectFileLocationTextbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._projectFileLocationTextbox.Location = new System.Drawing.Point(3, 17);
            this._projectFileLocationTextbox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            this._projectFileLocationTextbox.Name = "_projectFileLocationTextbox";
            this._projectFileLocationTextbox.Size = new System.Drawing.Size(471, 20);
            this._projectFileLocationTextbox.TabIndex = 1;
            this._projectFileLocationTextbox.Validated += new System.EventHandler(this.OnProjectPathTextBoxValidated);
            // 
            // _openProjectFileButton
            // 
            this._openProjectFileButton.AutoSize = false;
            this._openProjectFileButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._openProjectFileButton.Location = new System.Drawing.Point(480, 16);
            this._openProjectFileButton.Name = "_openProjectFileButton";
            this._openProjectFileButton.Size = new System.Drawing.Size(47, 23);
            this._openProjectFileButton.TabIndex = 2;
            this._openProjectFileButton.Text = "Select";
            this._openProjectFileButton.Click += new System.EventHandler(this.OnChooseProjectButtonClick);
            // 
            // _SqliteListLabel
            // 
            this._SqliteListLabel.Location = new System.Drawing.Point(0, 10);
            this._SqliteListLabel.Name = "_SqliteListLabel";
            this._SqliteListLabel.Size = new System.Drawing.Size(75, 13);
            this._SqliteListLabel.TabIndex = 3;
            this._SqliteListLabel.Text = "SQLite files list";
            // 
            // _SQLDatabasesLabel
            // 
            this._SQLDatabasesLabel.Location = new System.Drawing.Point(0, 8);
            this._SQLDatabasesLabel.Name = "_SQLDatabasesLabel";
            this._SQLDatabasesLabel.Size = new System.Drawing.Size(80, 13);
            this._SQLDatabasesLabel.TabIndex = 5;
            this._SQLDatabasesLabel.Text = "SQL databases";
            // 
            // _migrateButton
            // 
            this._migrateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._migrateButton.Location = new System.Drawing.Point(371, 3);
            this._migrateButton.Name = "_migrateButton";
            this._migrateButton.Size = new System.Drawing.Size(75, 23);
            this._migrateButton.TabIndex = 7;
            this._migrateButton.Text = "Migrate";
            this._migrateButton.Click += new System.EventHandler(this.OnMigrateButtonClick);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._cancelButton.Location = new System.Drawing.Point(452, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 8;
            this._cancelButton.Text = "Close";
            this._cancelButton.Click += new System.EventHandler(this.OnCancelButtonClick);
            // 
            // splitContainer1
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.splitContainer1, 2);
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 45);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this._SQLiteFilesGrid);
            this.splitContainer1.Panel1.Controls.Add(this._SqliteListLabel);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this._SqlDbNamesGrid);
            this.splitContainer1.Panel2.Controls.Add(this._SQLDatabasesLabel);
            this.splitContainer1.Size = new System.Drawing.Size(524, 571);
            this.splitContainer1.SplitterDistance = 283;
            this.splitContainer1.TabIndex = 9;
            // 
            // _SQLiteFilesGrid
            // 
            this._SQLiteFilesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._SQLiteFilesGrid.Location = new System.Drawing.Point(0, 26);
            this._SQLiteFilesGrid.MainView = this._SQLiteFilesGridView;
            this._SQLiteFilesGrid.Name = "_SQLiteFilesGrid";
            this._SQLiteFilesGrid.Size = new System.Drawing.Size(524, 254);
            this._SQLiteFilesGrid.TabIndex = 4;
            this._SQLiteFilesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._SQLiteFilesGridView});
            // 
            // _SQLiteFilesGridView
            // 
            this._SQLiteFilesGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._checkBoxColumn,
            this._dbNameColumn,
            this._usedByColumn});
            this._SQLiteFilesGridView.GridControl = this._SQLiteFilesGrid;
            this._SQLiteFilesGridView.Name = "_SQLiteFilesGridView";
            this._SQLiteFilesGridView.OptionsBehavior.Editable = true;
            this._SQLiteFilesGridView.OptionsCustomization.AllowFilter = false;
            this._SQLiteFilesGridView.OptionsCustomization.AllowSort = false;
            this._SQLiteFilesGridView.OptionsMenu.EnableColumnMenu = false;
            this._SQLiteFilesGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._SQLiteFilesGridView.OptionsView.ColumnAutoWidth = true;
            this._SQLiteFilesGridView.OptionsView.ShowGroupPanel = false;
            this._SQLiteFilesGridView.OptionsView.ShowIndicator = false;
            this._SQLiteFilesGridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnSQLiteFilesView_CellValueChanged);
            // 
            // _checkBoxColumn
            // 
            this._checkBoxColumn.Caption = "";
            this._checkBoxColumn.FieldName = "IsSelected";
            this._checkBoxColumn.Name = "_checkBoxColumn";
            this._checkBoxColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this._checkBoxColumn.OptionsColumn.FixedWidth = true;
            this._checkBoxColumn.Visible = true;
            this._checkBoxColumn.VisibleIndex = 0;
            this._checkBoxColumn.Width = 40;
            // 
            // _dbNameColumn
            // 
            this._dbNameColumn.Caption = "Database Name";
            this._dbNameColumn.FieldName = "DatabaseName";
            this._dbNameColumn.Name = "_dbNameColumn";
            this._dbNameColumn.OptionsColumn.AllowEdit = false;
            this._dbNameColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this._dbNameColumn.OptionsColumn.ReadOnly = true;
            this._dbNameColumn.Visible = true;
            this._dbNameColumn.VisibleIndex = 1;
            // 
            // _usedByColumn
            // 
            this._usedByColumn.Caption = "Used By";
            this._usedByColumn.FieldName = "UsedBy";
            this._usedByColumn.Name = "_usedByColumn";
            this._usedByColumn.OptionsColumn.AllowEdit = false;
            this._usedByColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this._usedByColumn.OptionsColumn.ReadOnly = true;
            this._usedByColumn.Visible = true;
            this._usedByColumn.VisibleIndex = 2;
            // 
            // _SqlDbNamesGrid
            // 
            this._SqlDbNamesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._SqlDbNamesGrid.Location = new System.Drawing.Point(0, 24);
            this._SqlDbNamesGrid.MainView = this._SqlDbNamesGridView;
            this._SqlDbNamesGrid.Name = "_SqlDbNamesGrid";
            this._SqlDbNamesGrid.Size = new System.Drawing.Size(524, 257);
            this._SqlDbNamesGrid.TabIndex = 6;
            this._SqlDbNamesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._SqlDbNamesGridView});
            // 
            // _SqlDbNamesGridView
            // 
            this._SqlDbNamesGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._SQLIteDbNameColumn,
            this._SQLDbNameColumn});
            this._SqlDbNamesGridView.GridControl = this._SqlDbNamesGrid;
            this._SqlDbNamesGridView.Name = "_SqlDbNamesGridView";
            this._SqlDbNamesGridView.OptionsBehavior.Editable = false;
            this._SqlDbNamesGridView.OptionsCustomization.AllowFilter = false;
            this._SqlDbNamesGridView.OptionsCustomization.AllowSort = false;
            this._SqlDbNamesGridView.OptionsMenu.EnableColumnMenu = false;
            this._SqlDbNamesGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._SqlDbNamesGridView.OptionsView.ColumnAutoWidth = true;
            this._SqlDbNamesGridView.OptionsView.ShowGroupPanel = false;
            this._SqlDbNamesGridView.OptionsView.ShowIndicator = false;
            // 
            // _SQLIteDbNameColumn
            // 
            this._SQLIteDbNameColumn.Caption = "SQLite Name";
            this._SQLIteDbNameColumn.FieldName = "SqliteName";
            this._SQLIteDbNameColumn.Name = "_SQLIteDbNameColumn";
            this._SQLIteDbNameColumn.OptionsColumn.AllowEdit = false;
            this._SQLIteDbNameColumn.OptionsColumn.ReadOnly = true;
            this._SQLIteDbNameColumn.Visible = true;
            this._SQLIteDbNameColumn.VisibleIndex = 0;
            // 
            // _SQLDbNameColumn
            // 
            this._SQLDbNameColumn.Caption = "SQL Name";
            this._SQLDbNameColumn.FieldName = "SqlName";
            this._SQLDbNameColumn.Name = "_SQLDbNameColumn";
            this._SQLDbNameColumn.OptionsColumn.AllowEdit = false;
            this._SQLDbNameColumn.OptionsColumn.ReadOnly = true;
            this._SQLDbNameColumn.Visible = true;
            this._SQLDbNameColumn.VisibleIndex = 1;
            // 
            // _infoLabel
            // 
            this._infoLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.tableLayoutPanel3.SetColumnSpan(this._infoLabel, 2);
            this._infoLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._infoLabel.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._infoLabel.Location = new System.Drawing.Point(3, 619);
            this._infoLabel.Name = "_infoLabel";
            this._infoLabel.Size = new System.Drawing.Size(524, 13);
            this._infoLabel.TabIndex = 10;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(544, 681);
            this.tableLayoutPanel1.TabIndex = 11;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this._cancelButton, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this._migrateButton, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(7, 645);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(530, 29);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this._openProjectLabel, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.splitContainer1, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this._infoLabel, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this._projectFileLocationTextbox, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this._openProjectFileButton, 1, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(7, 7);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 4;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(530, 632);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(544, 681);
            this.Controls.Add(this.tableLayoutPanel1);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(425, 425);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Migration Tool";
            this.Activated += new System.EventHandler(this.OnMainForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMainForm_FormClosing);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnMainForm_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnMainForm_HelpRequested);
            this.Shown += new System.EventHandler(this.OnMainForm_Shown);
            this.LocationChanged += new System.EventHandler(this.OnMainForm_LocationChanged);
            this.SizeChanged += new System.EventHandler(this.OnMainForm_SizeChanged);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._SQLiteFilesGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._SQLiteFilesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._SqlDbNamesGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._SqlDbNamesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._projectFileLocationTextbox.Properties)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.OpenFileDialog _openProjectDialog;
        private DevExpress.XtraEditors.LabelControl _openProjectLabel;
        private DevExpress.XtraEditors.TextEdit _projectFileLocationTextbox;
        private DevExpress.XtraEditors.SimpleButton _openProjectFileButton;
        private DevExpress.XtraEditors.LabelControl _SqliteListLabel;
        private DevExpress.XtraEditors.LabelControl _SQLDatabasesLabel;
        private DevExpress.XtraEditors.SimpleButton _migrateButton;
        private DevExpress.XtraEditors.SimpleButton _cancelButton;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DevExpress.XtraGrid.GridControl _SQLiteFilesGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView _SQLiteFilesGridView;
        private DevExpress.XtraGrid.Columns.GridColumn _checkBoxColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _dbNameColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _usedByColumn;
        private DevExpress.XtraGrid.GridControl _SqlDbNamesGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView _SqlDbNamesGridView;
        private DevExpress.XtraGrid.Columns.GridColumn _SQLIteDbNameColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _SQLDbNameColumn;
        private DevExpress.XtraEditors.LabelControl _infoLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    }
}
