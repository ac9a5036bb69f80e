namespace FenroNor.PlantSpecDriven
{
    partial class SettingsForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton _okBtn;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;
        private System.Windows.Forms.ToolTip _toolTip;
        private DevExpress.XtraTab.XtraTabControl _tabControl;
        private DevExpress.XtraTab.XtraTabPage _generalTabPage;
        private System.Windows.Forms.TableLayoutPanel _bottomTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private DevExpress.XtraEditors.CheckEdit _notificationCheckbox;
        private DevExpress.XtraEditors.CheckEdit _saveChkBox;
        private DevExpress.XtraEditors.CheckEdit _zoomChkbox;
        private DevExpress.XtraEditors.CheckEdit _deactivatePSDWhenCopyDwgToPrjChkBox;
        private DevExpress.XtraEditors.CheckEdit _deactivatePSDWhenPastingChkBox;
        private DevExpress.XtraEditors.CheckEdit _apipeFlangeOnDwgSaveChkbox;
        private DevExpress.XtraEditors.CheckEdit _apipeBranchOnDwgSaveChkbox;
        private DevExpress.XtraEditors.CheckEdit _showPSDPaletteChkBox;
        private DevExpress.XtraEditors.CheckEdit _chkSyncSpec;
        private DevExpress.XtraEditors.CheckEdit _chkSyncCatalog;
        private DevExpress.XtraEditors.GroupControl _grpNotification;
        private System.Windows.Forms.TableLayoutPanel _tlpNotification;
        private DevExpress.XtraEditors.GroupControl _grpAutoPipe;
        private System.Windows.Forms.TableLayoutPanel _tlpAutoPipe;
        private DevExpress.XtraEditors.GroupControl _grpDialogPreferences;
        private DevExpress.XtraEditors.GroupControl _grpCopyPaste;
        private System.Windows.Forms.TableLayoutPanel _tlpCopyPaste;
        private DevExpress.XtraEditors.GroupControl _grpPalette;
        private System.Windows.Forms.TableLayoutPanel _tlpPalette;
        private DevExpress.XtraEditors.GroupControl _grpSyncSpecCatalog;
        private System.Windows.Forms.TableLayoutPanel _tlpSyncSpecCatalog;
        private System.Windows.Forms.TableLayoutPanel _tlpDialogPreferences;
        private DevExpress.XtraEditors.CheckEdit _chkDoNotShowInfoOnReducerTeeInsert;
        private DevExpress.XtraEditors.ComboBoxEdit _cmbRunTasksOrNot;
        private DevExpress.XtraEditors.CheckEdit _chkNoDialogForAttributeFlowTaskList;
        private DevExpress.XtraEditors.CheckEdit _apipeDoNotShowSpecMissingBox;
        private DevExpress.XtraEditors.CheckEdit _apipeNoPartSelectionDialog;
        private DevExpress.XtraEditors.CheckEdit _apipeNoAutoPipeDialogForDefaultFlanges;
        private DevExpress.XtraEditors.CheckEdit _apipeNoAutoPipeDialogForFlanges;
        private DevExpress.XtraEditors.CheckEdit _apipeNoNoCatalogDataFoundDialog;
        private DevExpress.XtraEditors.CheckEdit _chkNoDialogForAttributeFlow;
        private DevExpress.XtraEditors.ComboBoxEdit _cmbAttributeFlowDialogResult;
        private DevExpress.XtraEditors.CheckEdit _chkNoDialogForStoredTasksExecution;
        private DevExpress.XtraEditors.ComboBoxEdit _cmbStoredTasksDialogResult;
        private DevExpress.Utils.WorkspaceManager _workspaceManager;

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
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.Animation.PushTransition pushTransition = new DevExpress.Utils.Animation.PushTransition();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._tabControl = new DevExpress.XtraTab.XtraTabControl();
            this._generalTabPage = new DevExpress.XtraTab.XtraTabPage();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._grpNotification = new DevExpress.XtraEditors.GroupControl();
            this._tlpNotification = new System.Windows.Forms.TableLayoutPanel();
            this._notificationCheckbox = new DevExpress.XtraEditors.CheckEdit();
            this._grpAutoPipe = new DevExpress.XtraEditors.GroupControl();
            this._tlpAutoPipe = new System.Windows.Forms.TableLayoutPanel();
            this._saveChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._zoomChkbox = new DevExpress.XtraEditors.CheckEdit();
            this._apipeFlangeOnDwgSaveChkbox = new DevExpress.XtraEditors.CheckEdit();
            this._apipeBranchOnDwgSaveChkbox = new DevExpress.XtraEditors.CheckEdit();
            this._grpDialogPreferences = new DevExpress.XtraEditors.GroupControl();
            this._tlpDialogPreferences = new System.Windows.Forms.TableLayoutPanel();
            this._chkDoNotShowInfoOnReducerTeeInsert = new DevExpress.XtraEditors.CheckEdit();
            this._cmbRunTasksOrNot = new DevExpress.XtraEditors.ComboBoxEdit();
            this._chkNoDialogForAttributeFlowTaskList = new DevExpress.XtraEditors.CheckEdit();
            this._apipeDoNotShowSpecMissingBox = new DevExpress.XtraEditors.CheckEdit();
            this._apipeNoPartSelectionDialog = new DevExpress.XtraEditors.CheckEdit();
            this._apipeNoAutoPipeDialogForDefaultFlanges = new DevExpress.XtraEditors.CheckEdit();
            this._apipeNoAutoPipeDialogForFlanges = new DevExpress.XtraEditors.CheckEdit();
            this._apipeNoNoCatalogDataFoundDialog = new DevExpress.XtraEditors.CheckEdit();
            this._chkNoDialogForAttributeFlow = new DevExpress.XtraEditors.CheckEdit();
            this._cmbAttributeFlowDialogResult = new DevExpress.XtraEditors.ComboBoxEdit();
            this._chkNoDialogForStoredTasksExecution = new DevExpress.XtraEditors.CheckEdit();
            this._cmbStoredTasksDialogResult = new DevExpress.XtraEditors.ComboBoxEdit();
            this._grpCopyPaste = new DevExpress.XtraEditors.GroupControl();
            this._tlpCopyPaste = new System.Windows.Forms.TableLayoutPanel();
            this._deactivatePSDWhenCopyDwgToPrjChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._deactivatePSDWhenPastingChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._grpPalette = new DevExpress.XtraEditors.GroupControl();
            this._tlpPalette = new System.Windows.Forms.TableLayoutPanel();
            this._showPSDPaletteChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._grpSyncSpecCatalog = new DevExpress.XtraEditors.GroupControl();
            this._tlpSyncSpecCatalog = new System.Windows.Forms.TableLayoutPanel();
            this._chkSyncSpec = new DevExpress.XtraEditors.CheckEdit();
            this._chkSyncCatalog = new DevExpress.XtraEditors.CheckEdit();
            this._okBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this._bottomTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._workspaceManager = new DevExpress.Utils.WorkspaceManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._tabControl)).BeginInit();
            this._tabControl.SuspendLayout();
            this._generalTabPage.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grpNotification)).BeginInit();
            this._grpNotification.SuspendLayout();
            this._tlpNotification.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._notificationCheckbox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpAutoPipe)).BeginInit();
            this._grpAutoPipe.SuspendLayout();
            this._tlpAutoPipe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._saveChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._zoomChkbox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._apipeFlangeOnDwgSaveChkbox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._apipeBranchOnDwgSaveChkbox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpDialogPreferences)).BeginInit();
            this._grpDialogPreferences.SuspendLayout();
            this._tlpDialogPreferences.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._chkDoNotShowInfoOnReducerTeeInsert.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cmbRunTasksOrNot.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkNoDialogForAttributeFlowTaskList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._apipeDoNotShowSpecMissingBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._apipeNoPartSelectionDialog.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._apipeNoAutoPipeDialogForDefaultFlanges.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._apipeNoAutoPipeDialogForFlanges.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._apipeNoNoCatalogDataFoundDialog.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkNoDialogForAttributeFlow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cmbAttributeFlowDialogResult.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkNoDialogForStoredTasksExecution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cmbStoredTasksDialogResult.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpCopyPaste)).BeginInit();
            this._grpCopyPaste.SuspendLayout();
            this._tlpCopyPaste.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._deactivatePSDWhenCopyDwgToPrjChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._deactivatePSDWhenPastingChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpPalette)).BeginInit();
            this._grpPalette.SuspendLayout();
            this._tlpPalette.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._showPSDPaletteChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpSyncSpecCatalog)).BeginInit();
            this._grpSyncSpecCatalog.SuspendLayout();
            this._tlpSyncSpecCatalog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._chkSyncSpec.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkSyncCatalog.Properties)).BeginInit();
            this._bottomTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabControl
            // 
            this._bottomTableLayoutPanel.SetColumnSpan(this._tabControl, 3);
            this._tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabControl.Location = new System.Drawing.Point(3, 3);
            this._tabControl.MultiLine = DevExpress.Utils.DefaultBoolean.True;
            this._tabControl.Name = "_tabControl";
            this._tabControl.Padding = new System.Windows.Forms.Padding(5);
            this._tabControl.SelectedTabPage = this._generalTabPage;
            this._tabControl.Size = new System.Drawing.Size(364, 314);
            this._tabControl.TabIndex = 3;
            this._tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this._generalTabPage});
            // 
            // _generalTabPage
            // 
            this._generalTabPage.AutoScroll = true;
            this._generalTabPage.AutoScrollMinSize = new System.Drawing.Size(438, 687);
            this._generalTabPage.Controls.Add(this._mainTableLayoutPanel);
            this._generalTabPage.Margin = new System.Windows.Forms.Padding(0);
            this._generalTabPage.Name = "_generalTabPage";
            this._generalTabPage.Padding = new System.Windows.Forms.Padding(5);
            this._generalTabPage.Size = new System.Drawing.Size(358, 286);
            this._generalTabPage.Text = "ResXX:General";
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.AutoSize = true;
            this._mainTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._mainTableLayoutPanel.ColumnCount = 1;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.Controls.Add(this._grpNotification, 0, 2);
            this._mainTableLayoutPanel.Controls.Add(this._grpAutoPipe, 0, 3);
            this._mainTableLayoutPanel.Controls.Add(this._grpDialogPreferences, 0, 4);
            this._mainTableLayoutPanel.Controls.Add(this._grpCopyPaste, 0, 5);
            this._mainTableLayoutPanel.Controls.Add(this._grpPalette, 0, 6);
            this._mainTableLayoutPanel.Controls.Add(this._grpSyncSpecCatalog, 0, 7);
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._mainTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._mainTableLayoutPanel.MinimumSize = new System.Drawing.Size(400, 0);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 9;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(431, 688);
            this._mainTableLayoutPanel.TabIndex = 5;
            // 
            // _grpNotification
            // 
            this._grpNotification.AutoSize = true;
            this._grpNotification.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._grpNotification.Controls.Add(this._tlpNotification);
            this._grpNotification.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpNotification.Location = new System.Drawing.Point(0, 0);
            this._grpNotification.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpNotification.MinimumSize = new System.Drawing.Size(400, 0);
            this._grpNotification.Name = "_grpNotification";
            this._grpNotification.Padding = new System.Windows.Forms.Padding(5);
            this._grpNotification.Size = new System.Drawing.Size(431, 51);
            this._grpNotification.TabIndex = 37;
            this._grpNotification.Text = "ResXX:Notifications";
            // 
            // _tlpNotification
            // 
            this._tlpNotification.AutoSize = true;
            this._tlpNotification.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._tlpNotification.ColumnCount = 1;
            this._tlpNotification.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpNotification.Controls.Add(this._notificationCheckbox, 0, 0);
            this._tlpNotification.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpNotification.Location = new System.Drawing.Point(7, 25);
            this._tlpNotification.Margin = new System.Windows.Forms.Padding(0);
            this._tlpNotification.Name = "_tlpNotification";
            this._tlpNotification.RowCount = 1;
            this._tlpNotification.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpNotification.Size = new System.Drawing.Size(417, 19);
            this._tlpNotification.TabIndex = 0;
            // 
            // _notificationCheckbox
            // 
            this._notificationCheckbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._notificationCheckbox.Location = new System.Drawing.Point(0, 0);
            this._notificationCheckbox.Margin = new System.Windows.Forms.Padding(0);
            this._notificationCheckbox.MinimumSize = new System.Drawing.Size(0, 21);
            this._notificationCheckbox.Name = "_notificationCheckbox";
            this._notificationCheckbox.Properties.AutoWidth = true;
            this._notificationCheckbox.Properties.Caption = "Do not show balloon notification when the project has no PSD configuration";
            this._notificationCheckbox.Size = new System.Drawing.Size(417, 21);
            this._notificationCheckbox.TabIndex = 12;
            // 
            // _grpAutoPipe
            // 
            this._grpAutoPipe.AutoSize = true;
            this._grpAutoPipe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._grpAutoPipe.Controls.Add(this._tlpAutoPipe);
            this._grpAutoPipe.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpAutoPipe.Location = new System.Drawing.Point(0, 56);
            this._grpAutoPipe.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpAutoPipe.MinimumSize = new System.Drawing.Size(400, 0);
            this._grpAutoPipe.Name = "_grpAutoPipe";
            this._grpAutoPipe.Padding = new System.Windows.Forms.Padding(5);
            this._grpAutoPipe.Size = new System.Drawing.Size(431, 117);
            this._grpAutoPipe.TabIndex = 38;
            this._grpAutoPipe.Text = "ResXX:AutoPipe";
            // 
            // _tlpAutoPipe
            // 
            this._tlpAutoPipe.AutoSize = true;
            this._tlpAutoPipe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._tlpAutoPipe.ColumnCount = 1;
            this._tlpAutoPipe.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpAutoPipe.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpAutoPipe.Controls.Add(this._saveChkBox, 0, 0);
            this._tlpAutoPipe.Controls.Add(this._zoomChkbox, 0, 1);
            this._tlpAutoPipe.Controls.Add(this._apipeFlangeOnDwgSaveChkbox, 0, 2);
            this._tlpAutoPipe.Controls.Add(this._apipeBranchOnDwgSaveChkbox, 0, 3);
            this._tlpAutoPipe.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpAutoPipe.Location = new System.Drawing.Point(7, 25);
            this._tlpAutoPipe.Margin = new System.Windows.Forms.Padding(0);
            this._tlpAutoPipe.Name = "_tlpAutoPipe";
            this._tlpAutoPipe.RowCount = 4;
            this._tlpAutoPipe.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpAutoPipe.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpAutoPipe.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpAutoPipe.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpAutoPipe.Size = new System.Drawing.Size(417, 85);
            this._tlpAutoPipe.TabIndex = 0;
            // 
            // _saveChkBox
            // 
            this._saveChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._saveChkBox.Location = new System.Drawing.Point(0, 0);
            this._saveChkBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._saveChkBox.MinimumSize = new System.Drawing.Size(0, 21);
            this._saveChkBox.Name = "_saveChkBox";
            this._saveChkBox.Properties.AutoWidth = true;
            this._saveChkBox.Properties.Caption = "ResXX:Automatically save and close all new loaded drawings";
            this._saveChkBox.Size = new System.Drawing.Size(417, 21);
            this._saveChkBox.TabIndex = 14;
            // 
            // _zoomChkbox
            // 
            this._zoomChkbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._zoomChkbox.Location = new System.Drawing.Point(0, 22);
            this._zoomChkbox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._zoomChkbox.MinimumSize = new System.Drawing.Size(0, 21);
            this._zoomChkbox.Name = "_zoomChkbox";
            this._zoomChkbox.Properties.AutoWidth = true;
            this._zoomChkbox.Properties.Caption = "ResXX:Zoom all new loaded drawings to extents";
            this._zoomChkbox.Size = new System.Drawing.Size(417, 21);
            this._zoomChkbox.TabIndex = 15;
            // 
            // _apipeFlangeOnDwgSaveChkbox
            // 
            this._apipeFlangeOnDwgSaveChkbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._apipeFlangeOnDwgSaveChkbox.Location = new System.Drawing.Point(0, 44);
            this._apipeFlangeOnDwgSaveChkbox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._apipeFlangeOnDwgSaveChkbox.MinimumSize = new System.Drawing.Size(0, 21);
            this._apipeFlangeOnDwgSaveChkbox.Name = "_apipeFlangeOnDwgSaveChkbox";
            this._apipeFlangeOnDwgSaveChkbox.Properties.AutoWidth = true;
            this._apipeFlangeOnDwgSaveChkbox.Properties.Caption = "ResXX:Run Autopipe on drawing save";
            this._apipeFlangeOnDwgSaveChkbox.Size = new System.Drawing.Size(417, 21);
            this._apipeFlangeOnDwgSaveChkbox.TabIndex = 22;
            // 
            // _apipeBranchOnDwgSaveChkbox
            // 
            this._apipeBranchOnDwgSaveChkbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._apipeBranchOnDwgSaveChkbox.Location = new System.Drawing.Point(0, 66);
            this._apipeBranchOnDwgSaveChkbox.Margin = new System.Windows.Forms.Padding(0);
            this._apipeBranchOnDwgSaveChkbox.MinimumSize = new System.Drawing.Size(0, 21);
            this._apipeBranchOnDwgSaveChkbox.Name = "_apipeBranchOnDwgSaveChkbox";
            this._apipeBranchOnDwgSaveChkbox.Properties.AutoWidth = true;
            this._apipeBranchOnDwgSaveChkbox.Properties.Caption = "ResXX:Insert Branch Symbols on Drawing Save";
            this._apipeBranchOnDwgSaveChkbox.Size = new System.Drawing.Size(417, 21);
            this._apipeBranchOnDwgSaveChkbox.TabIndex = 21;
            // 
            // _grpDialogPreferences
            // 
            this._grpDialogPreferences.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._grpDialogPreferences.Controls.Add(this._tlpDialogPreferences);
            this._grpDialogPreferences.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpDialogPreferences.Location = new System.Drawing.Point(0, 178);
            this._grpDialogPreferences.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpDialogPreferences.MinimumSize = new System.Drawing.Size(400, 0);
            this._grpDialogPreferences.Name = "_grpDialogPreferences";
            this._grpDialogPreferences.Padding = new System.Windows.Forms.Padding(5);
            this._grpDialogPreferences.Size = new System.Drawing.Size(431, 293);
            this._grpDialogPreferences.TabIndex = 39;
            this._grpDialogPreferences.Text = "ResXX:Dialog Preferences";
            // 
            // _tlpDialogPreferences
            // 
            this._tlpDialogPreferences.AutoSize = true;
            this._tlpDialogPreferences.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._tlpDialogPreferences.ColumnCount = 1;
            this._tlpDialogPreferences.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpDialogPreferences.Controls.Add(this._chkDoNotShowInfoOnReducerTeeInsert, 0, 11);
            this._tlpDialogPreferences.Controls.Add(this._cmbRunTasksOrNot, 0, 10);
            this._tlpDialogPreferences.Controls.Add(this._chkNoDialogForAttributeFlowTaskList, 0, 9);
            this._tlpDialogPreferences.Controls.Add(this._apipeDoNotShowSpecMissingBox, 0, 0);
            this._tlpDialogPreferences.Controls.Add(this._apipeNoPartSelectionDialog, 0, 1);
            this._tlpDialogPreferences.Controls.Add(this._apipeNoAutoPipeDialogForDefaultFlanges, 0, 2);
            this._tlpDialogPreferences.Controls.Add(this._apipeNoAutoPipeDialogForFlanges, 0, 3);
            this._tlpDialogPreferences.Controls.Add(this._apipeNoNoCatalogDataFoundDialog, 0, 4);
            this._tlpDialogPreferences.Controls.Add(this._chkNoDialogForAttributeFlow, 0, 5);
            this._tlpDialogPreferences.Controls.Add(this._cmbAttributeFlowDialogResult, 0, 6);
            this._tlpDialogPreferences.Controls.Add(this._chkNoDialogForStoredTasksExecution, 0, 7);
            this._tlpDialogPreferences.Controls.Add(this._cmbStoredTasksDialogResult, 0, 8);
            this._tlpDialogPreferences.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpDialogPreferences.Location = new System.Drawing.Point(7, 25);
            this._tlpDialogPreferences.Margin = new System.Windows.Forms.Padding(0);
            this._tlpDialogPreferences.Name = "_tlpDialogPreferences";
            this._tlpDialogPreferences.RowCount = 12;
            this._tlpDialogPreferences.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDialogPreferences.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDialogPreferences.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDialogPreferences.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDialogPreferences.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDialogPreferences.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDialogPreferences.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDialogPreferences.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDialogPreferences.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDialogPreferences.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDialogPreferences.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDialogPreferences.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDialogPreferences.Size = new System.Drawing.Size(417, 261);
            this._tlpDialogPreferences.TabIndex = 0;
            // 
            // _chkDoNotShowInfoOnReducerTeeInsert
            // 
            this._chkDoNotShowInfoOnReducerTeeInsert.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkDoNotShowInfoOnReducerTeeInsert.Location = new System.Drawing.Point(0, 239);
            this._chkDoNotShowInfoOnReducerTeeInsert.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._chkDoNotShowInfoOnReducerTeeInsert.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkDoNotShowInfoOnReducerTeeInsert.Name = "_chkDoNotShowInfoOnReducerTeeInsert";
            this._chkDoNotShowInfoOnReducerTeeInsert.Properties.AutoWidth = true;
            this._chkDoNotShowInfoOnReducerTeeInsert.Properties.Caption = "ResXX:Do not show dialog when using \"Insert\" for Reducers/Tees";
            this._chkDoNotShowInfoOnReducerTeeInsert.Size = new System.Drawing.Size(417, 21);
            this._chkDoNotShowInfoOnReducerTeeInsert.TabIndex = 35;
            // 
            // _cmbRunTasksOrNot
            // 
            this._cmbRunTasksOrNot.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cmbRunTasksOrNot.Location = new System.Drawing.Point(20, 219);
            this._cmbRunTasksOrNot.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this._cmbRunTasksOrNot.Name = "_cmbRunTasksOrNot";
            this._cmbRunTasksOrNot.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._cmbRunTasksOrNot.Properties.Items.AddRange(new object[] {
            "ResXX:Open connected drawing and propagate data",
            "ResXX:Open connected drawing, propagate data, close drawing"});
            this._cmbRunTasksOrNot.Properties.Sorted = true;
            this._cmbRunTasksOrNot.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._cmbRunTasksOrNot.Size = new System.Drawing.Size(397, 20);
            this._cmbRunTasksOrNot.TabIndex = 34;
            // 
            // _chkNoDialogForAttributeFlowTaskList
            // 
            this._chkNoDialogForAttributeFlowTaskList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkNoDialogForAttributeFlowTaskList.Location = new System.Drawing.Point(0, 197);
            this._chkNoDialogForAttributeFlowTaskList.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._chkNoDialogForAttributeFlowTaskList.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkNoDialogForAttributeFlowTaskList.Name = "_chkNoDialogForAttributeFlowTaskList";
            this._chkNoDialogForAttributeFlowTaskList.Properties.AutoWidth = true;
            this._chkNoDialogForAttributeFlowTaskList.Properties.Caption = "ResXX:Do not show 'AttributeFlow Task List' when oepning a drawing";
            this._chkNoDialogForAttributeFlowTaskList.Size = new System.Drawing.Size(417, 21);
            this._chkNoDialogForAttributeFlowTaskList.TabIndex = 33;
            this._chkNoDialogForAttributeFlowTaskList.CheckedChanged += new System.EventHandler(this.OnNoDialogForAFTaskList_CheckedChanged);
            // 
            // _apipeDoNotShowSpecMissingBox
            // 
            this._apipeDoNotShowSpecMissingBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._apipeDoNotShowSpecMissingBox.Location = new System.Drawing.Point(0, 0);
            this._apipeDoNotShowSpecMissingBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._apipeDoNotShowSpecMissingBox.MinimumSize = new System.Drawing.Size(0, 21);
            this._apipeDoNotShowSpecMissingBox.Name = "_apipeDoNotShowSpecMissingBox";
            this._apipeDoNotShowSpecMissingBox.Properties.AutoWidth = true;
            this._apipeDoNotShowSpecMissingBox.Properties.Caption = "ResXX:Do not show dialog if the pipe spec property is empty";
            this._apipeDoNotShowSpecMissingBox.Size = new System.Drawing.Size(417, 21);
            this._apipeDoNotShowSpecMissingBox.TabIndex = 23;
            // 
            // _apipeNoPartSelectionDialog
            // 
            this._apipeNoPartSelectionDialog.Dock = System.Windows.Forms.DockStyle.Fill;
            this._apipeNoPartSelectionDialog.Location = new System.Drawing.Point(0, 22);
            this._apipeNoPartSelectionDialog.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._apipeNoPartSelectionDialog.MinimumSize = new System.Drawing.Size(0, 21);
            this._apipeNoPartSelectionDialog.Name = "_apipeNoPartSelectionDialog";
            this._apipeNoPartSelectionDialog.Properties.AutoWidth = true;
            this._apipeNoPartSelectionDialog.Properties.Caption = "ResXX:Do not show 'Part Selection' dialog when inserting objects";
            this._apipeNoPartSelectionDialog.Size = new System.Drawing.Size(417, 21);
            this._apipeNoPartSelectionDialog.TabIndex = 24;
            // 
            // _apipeNoAutoPipeDialogForDefaultFlanges
            // 
            this._apipeNoAutoPipeDialogForDefaultFlanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this._apipeNoAutoPipeDialogForDefaultFlanges.Location = new System.Drawing.Point(0, 44);
            this._apipeNoAutoPipeDialogForDefaultFlanges.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._apipeNoAutoPipeDialogForDefaultFlanges.MinimumSize = new System.Drawing.Size(0, 21);
            this._apipeNoAutoPipeDialogForDefaultFlanges.Name = "_apipeNoAutoPipeDialogForDefaultFlanges";
            this._apipeNoAutoPipeDialogForDefaultFlanges.Properties.AutoWidth = true;
            this._apipeNoAutoPipeDialogForDefaultFlanges.Properties.Caption = "ResXX:Do not show 'AutoPipe' dialog for Default Flanges";
            this._apipeNoAutoPipeDialogForDefaultFlanges.Size = new System.Drawing.Size(417, 21);
            this._apipeNoAutoPipeDialogForDefaultFlanges.TabIndex = 25;
            // 
            // _apipeNoAutoPipeDialogForFlanges
            // 
            this._apipeNoAutoPipeDialogForFlanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this._apipeNoAutoPipeDialogForFlanges.Location = new System.Drawing.Point(0, 66);
            this._apipeNoAutoPipeDialogForFlanges.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._apipeNoAutoPipeDialogForFlanges.MinimumSize = new System.Drawing.Size(0, 21);
            this._apipeNoAutoPipeDialogForFlanges.Name = "_apipeNoAutoPipeDialogForFlanges";
            this._apipeNoAutoPipeDialogForFlanges.Properties.AutoWidth = true;
            this._apipeNoAutoPipeDialogForFlanges.Properties.Caption = "ResXX:Do not show 'AutoPipe' dialog when AutoPipe inserts flanges";
            this._apipeNoAutoPipeDialogForFlanges.Size = new System.Drawing.Size(417, 21);
            this._apipeNoAutoPipeDialogForFlanges.TabIndex = 26;
            // 
            // _apipeNoNoCatalogDataFoundDialog
            // 
            this._apipeNoNoCatalogDataFoundDialog.Dock = System.Windows.Forms.DockStyle.Fill;
            this._apipeNoNoCatalogDataFoundDialog.Location = new System.Drawing.Point(0, 88);
            this._apipeNoNoCatalogDataFoundDialog.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._apipeNoNoCatalogDataFoundDialog.MinimumSize = new System.Drawing.Size(0, 21);
            this._apipeNoNoCatalogDataFoundDialog.Name = "_apipeNoNoCatalogDataFoundDialog";
            this._apipeNoNoCatalogDataFoundDialog.Properties.AutoWidth = true;
            this._apipeNoNoCatalogDataFoundDialog.Properties.Caption = "ResXX:Do not show 'No Catalog Data found' dialog";
            this._apipeNoNoCatalogDataFoundDialog.Size = new System.Drawing.Size(417, 21);
            this._apipeNoNoCatalogDataFoundDialog.TabIndex = 27;
            // 
            // _chkNoDialogForAttributeFlow
            // 
            this._chkNoDialogForAttributeFlow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkNoDialogForAttributeFlow.Location = new System.Drawing.Point(0, 110);
            this._chkNoDialogForAttributeFlow.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._chkNoDialogForAttributeFlow.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkNoDialogForAttributeFlow.Name = "_chkNoDialogForAttributeFlow";
            this._chkNoDialogForAttributeFlow.Properties.AutoWidth = true;
            this._chkNoDialogForAttributeFlow.Properties.Caption = "ResXX:Do not show dialog for AttributeFlow";
            this._chkNoDialogForAttributeFlow.Size = new System.Drawing.Size(417, 21);
            this._chkNoDialogForAttributeFlow.TabIndex = 29;
            this._chkNoDialogForAttributeFlow.CheckedChanged += new System.EventHandler(this.OnNoDialogForAttributeFlow_CheckedChanged);
            // 
            // _cmbAttributeFlowDialogResult
            // 
            this._cmbAttributeFlowDialogResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cmbAttributeFlowDialogResult.Location = new System.Drawing.Point(20, 132);
            this._cmbAttributeFlowDialogResult.Margin = new System.Windows.Forms.Padding(20, 0, 0, 3);
            this._cmbAttributeFlowDialogResult.Name = "_cmbAttributeFlowDialogResult";
            this._cmbAttributeFlowDialogResult.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._cmbAttributeFlowDialogResult.Properties.Items.AddRange(new object[] {
            "ResXX:Don't propagate data yet",
            "ResXX:Open connected drawing and propagate data",
            "ResXX:Open connected drawing, propagate data, close drawing"});
            this._cmbAttributeFlowDialogResult.Properties.Sorted = true;
            this._cmbAttributeFlowDialogResult.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._cmbAttributeFlowDialogResult.Size = new System.Drawing.Size(397, 20);
            this._cmbAttributeFlowDialogResult.TabIndex = 31;
            // 
            // _chkNoDialogForStoredTasksExecution
            // 
            this._chkNoDialogForStoredTasksExecution.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkNoDialogForStoredTasksExecution.Location = new System.Drawing.Point(0, 155);
            this._chkNoDialogForStoredTasksExecution.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._chkNoDialogForStoredTasksExecution.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkNoDialogForStoredTasksExecution.Name = "_chkNoDialogForStoredTasksExecution";
            this._chkNoDialogForStoredTasksExecution.Properties.AutoWidth = true;
            this._chkNoDialogForStoredTasksExecution.Properties.Caption = "ResXX:Do not show dialog when executing stored tasks";
            this._chkNoDialogForStoredTasksExecution.Size = new System.Drawing.Size(417, 21);
            this._chkNoDialogForStoredTasksExecution.TabIndex = 30;
            this._chkNoDialogForStoredTasksExecution.CheckedChanged += new System.EventHandler(this.OnNoDialogForStoredTasks_CheckedChanged);
            // 
            // _cmbStoredTasksDialogResult
            // 
            this._cmbStoredTasksDialogResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cmbStoredTasksDialogResult.Location = new System.Drawing.Point(20, 177);
            this._cmbStoredTasksDialogResult.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this._cmbStoredTasksDialogResult.Name = "_cmbStoredTasksDialogResult";
            this._cmbStoredTasksDialogResult.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._cmbStoredTasksDialogResult.Properties.Items.AddRange(new object[] {
            "ResXX:Open connected drawing and propagate data",
            "ResXX:Open connected drawing, propagate data, close drawing"});
            this._cmbStoredTasksDialogResult.Properties.Sorted = true;
            this._cmbStoredTasksDialogResult.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._cmbStoredTasksDialogResult.Size = new System.Drawing.Size(397, 20);
            this._cmbStoredTasksDialogResult.TabIndex = 32;
            // 
            // _grpCopyPaste
            // 
            this._grpCopyPaste.AutoSize = true;
            this._grpCopyPaste.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._grpCopyPaste.Controls.Add(this._tlpCopyPaste);
            this._grpCopyPaste.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpCopyPaste.Location = new System.Drawing.Point(0, 476);
            this._grpCopyPaste.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpCopyPaste.Name = "_grpCopyPaste";
            this._grpCopyPaste.Padding = new System.Windows.Forms.Padding(5);
            this._grpCopyPaste.Size = new System.Drawing.Size(431, 73);
            this._grpCopyPaste.TabIndex = 40;
            this._grpCopyPaste.Text = "ResXX:Copy && Paste";
            // 
            // _tlpCopyPaste
            // 
            this._tlpCopyPaste.AutoSize = true;
            this._tlpCopyPaste.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._tlpCopyPaste.ColumnCount = 1;
            this._tlpCopyPaste.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpCopyPaste.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpCopyPaste.Controls.Add(this._deactivatePSDWhenCopyDwgToPrjChkBox, 0, 0);
            this._tlpCopyPaste.Controls.Add(this._deactivatePSDWhenPastingChkBox, 0, 1);
            this._tlpCopyPaste.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpCopyPaste.Location = new System.Drawing.Point(7, 25);
            this._tlpCopyPaste.Margin = new System.Windows.Forms.Padding(0);
            this._tlpCopyPaste.Name = "_tlpCopyPaste";
            this._tlpCopyPaste.RowCount = 2;
            this._tlpCopyPaste.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpCopyPaste.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpCopyPaste.Size = new System.Drawing.Size(417, 41);
            this._tlpCopyPaste.TabIndex = 0;
            // 
            // _deactivatePSDWhenCopyDwgToPrjChkBox
            // 
            this._deactivatePSDWhenCopyDwgToPrjChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._deactivatePSDWhenCopyDwgToPrjChkBox.Location = new System.Drawing.Point(0, 0);
            this._deactivatePSDWhenCopyDwgToPrjChkBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._deactivatePSDWhenCopyDwgToPrjChkBox.MinimumSize = new System.Drawing.Size(0, 21);
            this._deactivatePSDWhenCopyDwgToPrjChkBox.Name = "_deactivatePSDWhenCopyDwgToPrjChkBox";
            this._deactivatePSDWhenCopyDwgToPrjChkBox.Properties.AutoWidth = true;
            this._deactivatePSDWhenCopyDwgToPrjChkBox.Properties.Caption = "ResXX:Deactivate PSD when 'Copy Drawing to Project...'";
            this._deactivatePSDWhenCopyDwgToPrjChkBox.Size = new System.Drawing.Size(417, 21);
            this._deactivatePSDWhenCopyDwgToPrjChkBox.TabIndex = 17;
            // 
            // _deactivatePSDWhenPastingChkBox
            // 
            this._deactivatePSDWhenPastingChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._deactivatePSDWhenPastingChkBox.Location = new System.Drawing.Point(0, 22);
            this._deactivatePSDWhenPastingChkBox.Margin = new System.Windows.Forms.Padding(0);
            this._deactivatePSDWhenPastingChkBox.MinimumSize = new System.Drawing.Size(0, 21);
            this._deactivatePSDWhenPastingChkBox.Name = "_deactivatePSDWhenPastingChkBox";
            this._deactivatePSDWhenPastingChkBox.Properties.AutoWidth = true;
            this._deactivatePSDWhenPastingChkBox.Properties.Caption = "ResXX:Deactivate PSD when Pasting Assets in a drawing";
            this._deactivatePSDWhenPastingChkBox.Size = new System.Drawing.Size(417, 21);
            this._deactivatePSDWhenPastingChkBox.TabIndex = 18;
            // 
            // _grpPalette
            // 
            this._grpPalette.AutoSize = true;
            this._grpPalette.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._grpPalette.Controls.Add(this._tlpPalette);
            this._grpPalette.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpPalette.Location = new System.Drawing.Point(0, 554);
            this._grpPalette.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpPalette.MinimumSize = new System.Drawing.Size(400, 0);
            this._grpPalette.Name = "_grpPalette";
            this._grpPalette.Padding = new System.Windows.Forms.Padding(5);
            this._grpPalette.Size = new System.Drawing.Size(431, 51);
            this._grpPalette.TabIndex = 41;
            this._grpPalette.Text = "ResXX:Palette";
            // 
            // _tlpPalette
            // 
            this._tlpPalette.AutoSize = true;
            this._tlpPalette.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._tlpPalette.ColumnCount = 1;
            this._tlpPalette.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpPalette.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpPalette.Controls.Add(this._showPSDPaletteChkBox, 0, 0);
            this._tlpPalette.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpPalette.Location = new System.Drawing.Point(7, 25);
            this._tlpPalette.Margin = new System.Windows.Forms.Padding(0);
            this._tlpPalette.Name = "_tlpPalette";
            this._tlpPalette.RowCount = 1;
            this._tlpPalette.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpPalette.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this._tlpPalette.Size = new System.Drawing.Size(417, 19);
            this._tlpPalette.TabIndex = 0;
            // 
            // _showPSDPaletteChkBox
            // 
            this._showPSDPaletteChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._showPSDPaletteChkBox.Location = new System.Drawing.Point(0, 0);
            this._showPSDPaletteChkBox.Margin = new System.Windows.Forms.Padding(0);
            this._showPSDPaletteChkBox.MinimumSize = new System.Drawing.Size(0, 21);
            this._showPSDPaletteChkBox.Name = "_showPSDPaletteChkBox";
            this._showPSDPaletteChkBox.Properties.AutoWidth = true;
            this._showPSDPaletteChkBox.Properties.Caption = "ResXX:Show PSD palette";
            this._showPSDPaletteChkBox.Size = new System.Drawing.Size(417, 21);
            this._showPSDPaletteChkBox.TabIndex = 20;
            // 
            // _grpSyncSpecCatalog
            // 
            this._grpSyncSpecCatalog.AutoSize = true;
            this._grpSyncSpecCatalog.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._grpSyncSpecCatalog.Controls.Add(this._tlpSyncSpecCatalog);
            this._grpSyncSpecCatalog.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpSyncSpecCatalog.Location = new System.Drawing.Point(0, 610);
            this._grpSyncSpecCatalog.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpSyncSpecCatalog.MinimumSize = new System.Drawing.Size(400, 0);
            this._grpSyncSpecCatalog.Name = "_grpSyncSpecCatalog";
            this._grpSyncSpecCatalog.Padding = new System.Windows.Forms.Padding(5);
            this._grpSyncSpecCatalog.Size = new System.Drawing.Size(431, 73);
            this._grpSyncSpecCatalog.TabIndex = 42;
            this._grpSyncSpecCatalog.Text = "ResXX:Sync";
            // 
            // _tlpSyncSpecCatalog
            // 
            this._tlpSyncSpecCatalog.AutoSize = true;
            this._tlpSyncSpecCatalog.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._tlpSyncSpecCatalog.ColumnCount = 1;
            this._tlpSyncSpecCatalog.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpSyncSpecCatalog.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpSyncSpecCatalog.Controls.Add(this._chkSyncSpec, 0, 0);
            this._tlpSyncSpecCatalog.Controls.Add(this._chkSyncCatalog, 0, 1);
            this._tlpSyncSpecCatalog.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpSyncSpecCatalog.Location = new System.Drawing.Point(7, 25);
            this._tlpSyncSpecCatalog.Margin = new System.Windows.Forms.Padding(0);
            this._tlpSyncSpecCatalog.Name = "_tlpSyncSpecCatalog";
            this._tlpSyncSpecCatalog.RowCount = 2;
            this._tlpSyncSpecCatalog.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpSyncSpecCatalog.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpSyncSpecCatalog.Size = new System.Drawing.Size(417, 41);
            this._tlpSyncSpecCatalog.TabIndex = 0;
            // 
            // _chkSyncSpec
            // 
            this._chkSyncSpec.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkSyncSpec.Location = new System.Drawing.Point(0, 0);
            this._chkSyncSpec.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._chkSyncSpec.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkSyncSpec.Name = "_chkSyncSpec";
            this._chkSyncSpec.Properties.AutoWidth = true;
            this._chkSyncSpec.Properties.Caption = "ResXX:Sync Spec";
            this._chkSyncSpec.Size = new System.Drawing.Size(417, 21);
            this._chkSyncSpec.TabIndex = 30;
            this._chkSyncSpec.CheckedChanged += new System.EventHandler(this.OnSyncSpec_CheckedChanged);
            // 
            // _chkSyncCatalog
            // 
            this._chkSyncCatalog.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkSyncCatalog.Location = new System.Drawing.Point(0, 22);
            this._chkSyncCatalog.Margin = new System.Windows.Forms.Padding(0);
            this._chkSyncCatalog.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkSyncCatalog.Name = "_chkSyncCatalog";
            this._chkSyncCatalog.Properties.AutoWidth = true;
            this._chkSyncCatalog.Properties.Caption = "ResXX:Sync Catalog";
            this._chkSyncCatalog.Size = new System.Drawing.Size(417, 21);
            this._chkSyncCatalog.TabIndex = 30;
            // 
            // _okBtn
            // 
            this._okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._okBtn.Location = new System.Drawing.Point(160, 325);
            this._okBtn.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this._okBtn.MinimumSize = new System.Drawing.Size(100, 23);
            this._okBtn.Name = "_okBtn";
            this._okBtn.Size = new System.Drawing.Size(100, 23);
            this._okBtn.TabIndex = 1;
            this._okBtn.Text = "ResXX:OK";
            this._okBtn.Click += new System.EventHandler(this.OnOkBtn_Click);
            // 
            // _cancelBtn
            // 
            this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cancelBtn.Location = new System.Drawing.Point(270, 325);
            this._cancelBtn.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this._cancelBtn.MinimumSize = new System.Drawing.Size(100, 23);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(100, 23);
            this._cancelBtn.TabIndex = 2;
            this._cancelBtn.Text = "ResXX:Cancel";
            this._cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
            // 
            // _bottomTableLayoutPanel
            // 
            this._bottomTableLayoutPanel.AutoSize = true;
            this._bottomTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._bottomTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._bottomTableLayoutPanel.ColumnCount = 3;
            this._bottomTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._bottomTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._bottomTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._bottomTableLayoutPanel.Controls.Add(this._okBtn, 1, 1);
            this._bottomTableLayoutPanel.Controls.Add(this._tabControl, 0, 0);
            this._bottomTableLayoutPanel.Controls.Add(this._cancelBtn, 2, 1);
            this._bottomTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._bottomTableLayoutPanel.Location = new System.Drawing.Point(10, 10);
            this._bottomTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._bottomTableLayoutPanel.Name = "_bottomTableLayoutPanel";
            this._bottomTableLayoutPanel.RowCount = 2;
            this._bottomTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._bottomTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._bottomTableLayoutPanel.Size = new System.Drawing.Size(370, 348);
            this._bottomTableLayoutPanel.TabIndex = 4;
            // 
            // _workspaceManager
            // 
            this._workspaceManager.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
            this._workspaceManager.SaveTargetControlSettings = true;
            this._workspaceManager.TargetControl = this;
            this._workspaceManager.TransitionType = pushTransition;
            // 
            // SettingsForm
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this._cancelBtn;
            this.ClientSize = new System.Drawing.Size(390, 368);
            this.Controls.Add(this._bottomTableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpButton = true;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 400);
            this.Name = "SettingsForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ResXX:Settings";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnSettingsForm_FormClosed);
            this.Load += new System.EventHandler(this.OnSettingsForm_Load);
            this.Shown += new System.EventHandler(this.OnSettingsForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnSettingsForm_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnSettingsForm_HelpButtonClicked);
            ((System.ComponentModel.ISupportInitialize)(this._tabControl)).EndInit();
            this._tabControl.ResumeLayout(false);
            this._generalTabPage.ResumeLayout(false);
            this._generalTabPage.PerformLayout();
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grpNotification)).EndInit();
            this._grpNotification.ResumeLayout(false);
            this._grpNotification.PerformLayout();
            this._tlpNotification.ResumeLayout(false);
            this._tlpNotification.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._notificationCheckbox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpAutoPipe)).EndInit();
            this._grpAutoPipe.ResumeLayout(false);
            this._grpAutoPipe.PerformLayout();
            this._tlpAutoPipe.ResumeLayout(false);
            this._tlpAutoPipe.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._saveChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._zoomChkbox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._apipeFlangeOnDwgSaveChkbox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._apipeBranchOnDwgSaveChkbox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpDialogPreferences)).EndInit();
            this._grpDialogPreferences.ResumeLayout(false);
            this._grpDialogPreferences.PerformLayout();
            this._tlpDialogPreferences.ResumeLayout(false);
            this._tlpDialogPreferences.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._chkDoNotShowInfoOnReducerTeeInsert.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cmbRunTasksOrNot.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkNoDialogForAttributeFlowTaskList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._apipeDoNotShowSpecMissingBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._apipeNoPartSelectionDialog.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._apipeNoAutoPipeDialogForDefaultFlanges.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._apipeNoAutoPipeDialogForFlanges.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._apipeNoNoCatalogDataFoundDialog.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkNoDialogForAttributeFlow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cmbAttributeFlowDialogResult.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkNoDialogForStoredTasksExecution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cmbStoredTasksDialogResult.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpCopyPaste)).EndInit();
            this._grpCopyPaste.ResumeLayout(false);
            this._grpCopyPaste.PerformLayout();
            this._tlpCopyPaste.ResumeLayout(false);
            this._tlpCopyPaste.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._deactivatePSDWhenCopyDwgToPrjChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._deactivatePSDWhenPastingChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpPalette)).EndInit();
            this._grpPalette.ResumeLayout(false);
            this._grpPalette.PerformLayout();
            this._tlpPalette.ResumeLayout(false);
            this._tlpPalette.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._showPSDPaletteChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpSyncSpecCatalog)).EndInit();
            this._grpSyncSpecCatalog.ResumeLayout(false);
            this._grpSyncSpecCatalog.PerformLayout();
            this._tlpSyncSpecCatalog.ResumeLayout(false);
            this._tlpSyncSpecCatalog.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._chkSyncSpec.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkSyncCatalog.Properties)).EndInit();
            this._bottomTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
