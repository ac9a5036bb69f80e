namespace FenroNor.PlantSync
{
    partial class SyncConfigEditor
    {
        private System.ComponentModel.IContainer components;

        private FenroNor.PlantToolsCommon.DBufferedSplitContainer _mainSplitContainer;
        private DevExpress.XtraTreeList.TreeList _treeView;
        private DevExpress.XtraEditors.GroupControl _detailGroupBox;
        private DevExpress.XtraEditors.GroupControl _syncCategoryGroupBox;
        private DevExpress.XtraEditors.CheckEdit _backupChkBox;
        private DevExpress.XtraEditors.PanelControl _detailsPanel;
        private DevExpress.XtraEditors.LabelControl _detailsLbl;
        private DevExpress.XtraEditors.CheckEdit _Substitute_ProjectName;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._mainSplitContainer = new FenroNor.PlantToolsCommon.DBufferedSplitContainer();
            this._treeView = new DevExpress.XtraTreeList.TreeList();
            this._syncCategoryGroupBox = new DevExpress.XtraEditors.GroupControl();
            this._detailGroupBox = new DevExpress.XtraEditors.GroupControl();
            this._detailsPanel = new DevExpress.XtraEditors.PanelControl();
            this._detailsLbl = new DevExpress.XtraEditors.LabelControl();
            this._backupChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._Substitute_ProjectName = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this._mainSplitContainer)).BeginInit();
            this._mainSplitContainer.Panel1.SuspendLayout();
            this._mainSplitContainer.Panel2.SuspendLayout();
            this._mainSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._treeView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncCategoryGroupBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._detailGroupBox)).BeginInit();
            this._detailGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._detailsPanel)).BeginInit();
            this._detailsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._backupChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._Substitute_ProjectName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _mainSplitContainer
            // 
            this._mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainSplitContainer.Location = new System.Drawing.Point(0, 0);
            this._mainSplitContainer.Name = "_mainSplitContainer";
            this._mainSplitContainer.Panel1.Controls.Add(this._treeView);
            this._mainSplitContainer.Panel2.Controls.Add(this._syncCategoryGroupBox);
            this._mainSplitContainer.Panel2.Controls.Add(this._detailGroupBox);
            this._mainSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(0, 0, 0, 130);
            this._mainSplitContainer.Size = new System.Drawing.Size(738, 580);
            this._mainSplitContainer.SplitterDistance = 277;
            this._mainSplitContainer.TabIndex = 0;
            // 
            // _treeView
            // 
            this._treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._treeView.Location = new System.Drawing.Point(0, 0);
            this._treeView.Name = "_treeView";
            this._treeView.OptionsBehavior.Editable = false;
            this._treeView.OptionsFilter.ExpandNodesOnFiltering = true;
            this._treeView.OptionsFind.AlwaysVisible = true;
            this._treeView.OptionsFind.ShowFindButton = false;
            this._treeView.OptionsMenu.ShowExpandCollapseItems = false;
            this._treeView.Size = new System.Drawing.Size(277, 580);
            this._treeView.TabIndex = 0;
            this._treeView.ViewStyle = DevExpress.XtraTreeList.TreeListViewStyle.TreeList;
            this._treeView.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.OnTreeView_AfterSelect);
            this._treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnTreeView_MouseDown);
            // 
            // _syncCategoryGroupBox
            // 
            this._syncCategoryGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._syncCategoryGroupBox.Location = new System.Drawing.Point(0, 0);
            this._syncCategoryGroupBox.MinimumSize = new System.Drawing.Size(450, 450);
            this._syncCategoryGroupBox.Name = "_syncCategoryGroupBox";
            this._syncCategoryGroupBox.Size = new System.Drawing.Size(457, 450);
            this._syncCategoryGroupBox.TabIndex = 0;
            // 
            // _detailGroupBox
            // 
            this._detailGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._detailGroupBox.Controls.Add(this._detailsPanel);
            this._detailGroupBox.Location = new System.Drawing.Point(0, 456);
            this._detailGroupBox.Name = "_detailGroupBox";
            this._detailGroupBox.Size = new System.Drawing.Size(457, 124);
            this._detailGroupBox.TabIndex = 0;
            this._detailGroupBox.Text = "Details";
            // 
            // _detailsPanel
            // 
            this._detailsPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._detailsPanel.Appearance.Options.UseBackColor = true;
            this._detailsPanel.Controls.Add(this._detailsLbl);
            this._detailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._detailsPanel.Location = new System.Drawing.Point(2, 20);
            this._detailsPanel.Name = "_detailsPanel";
            this._detailsPanel.Size = new System.Drawing.Size(453, 102);
            this._detailsPanel.TabIndex = 0;
            this._detailsPanel.SizeChanged += new System.EventHandler(this.OnDetailsPanel_SizeChanged);
            // 
            // _detailsLbl
            // 
            this._detailsLbl.AllowHtmlString = true;
            this._detailsLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._detailsLbl.Dock = System.Windows.Forms.DockStyle.Top;
            this._detailsLbl.Location = new System.Drawing.Point(2, 2);
            this._detailsLbl.Name = "_detailsLbl";
            this._detailsLbl.Padding = new System.Windows.Forms.Padding(5);
            this._detailsLbl.Size = new System.Drawing.Size(449, 10);
            this._detailsLbl.TabIndex = 0;
            this._detailsLbl.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this.OnDetailsLbl_HyperlinkClick);
            // 
            // _backupChkBox
            // 
            this._backupChkBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._backupChkBox.Location = new System.Drawing.Point(3, 586);
            this._backupChkBox.Name = "_backupChkBox";
            this._backupChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._backupChkBox.Properties.Appearance.Options.UseBackColor = true;
            this._backupChkBox.Properties.Caption = "Backup before Synchronize";
            this._backupChkBox.Size = new System.Drawing.Size(228, 19);
            this._backupChkBox.TabIndex = 20;
            this._backupChkBox.CheckedChanged += new System.EventHandler(this.OnBackupChkBox_CheckedChanged);
            // 
            // _Substitute_ProjectName
            // 
            this._Substitute_ProjectName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._Substitute_ProjectName.EditValue = true;
            this._Substitute_ProjectName.Location = new System.Drawing.Point(3, 609);
            this._Substitute_ProjectName.Name = "_Substitute_ProjectName";
            this._Substitute_ProjectName.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._Substitute_ProjectName.Properties.Appearance.Options.UseBackColor = true;
            this._Substitute_ProjectName.Properties.Caption = "Substitute Project Name";
            this._Substitute_ProjectName.Size = new System.Drawing.Size(228, 19);
            this._Substitute_ProjectName.TabIndex = 22;
            this._Substitute_ProjectName.CheckedChanged += new System.EventHandler(this.OnSubstitute_ProjectName_CheckedChanged);
            // 
            // SyncConfigEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._Substitute_ProjectName);
            this.Controls.Add(this._backupChkBox);
            this.Controls.Add(this._mainSplitContainer);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(720, 640);
            this.Name = "SyncConfigEditor";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 60);
            this.Size = new System.Drawing.Size(738, 640);
            this.Load += new System.EventHandler(this.SyncConfigEditor2010_Load);
            this._mainSplitContainer.Panel1.ResumeLayout(false);
            this._mainSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._mainSplitContainer)).EndInit();
            this._mainSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._treeView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncCategoryGroupBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._detailGroupBox)).EndInit();
            this._detailGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._detailsPanel)).EndInit();
            this._detailsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._backupChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._Substitute_ProjectName.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
