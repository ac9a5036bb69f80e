using System.Collections.Generic;
using System.Windows.Forms;

using FenroNor.PlantToolResources;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.Controls;
using FenroNor.PlantToolsCommon;

using FenroNor.PlantDataManagerCommon;

#nullable enable

namespace FenroNor.PlantDataManager;

public partial class SettingsForm : XtraFormWithHelpButton
{
    #region private toplevel components

    /// <summary>
    /// Designer-built layout: six version radios share RadioGroupIndex 2002, so only one can be
    /// checked; each colour swatch label and its button use the same click handler.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
        _okBtn = new SimpleButton();
        _cancelBtn = new SimpleButton();
        _tabControl = new DevExpress.XtraTab.XtraTabControl();
        _generalTabPage = new DevExpress.XtraTab.XtraTabPage();
        _generalTableLayoutPanelChk = new PlantToolsCommon.DBufferedTableLayoutPanel();
        _grpColors = new DevExpress.XtraEditors.GroupControl();
        _tplColors = new TableLayoutPanel();
        _greenStatusBtn = new SimpleButton();
        _greenStatusColorLbl = new DevExpress.XtraEditors.LabelControl();
        _greenStatusLbl = new DevExpress.XtraEditors.LabelControl();
        _yellowStatusLbl = new DevExpress.XtraEditors.LabelControl();
        _currentAndOtherUsersStatusBtn = new SimpleButton();
        _yellowStatusColorLbl = new DevExpress.XtraEditors.LabelControl();
        _otherUsersColorBtn = new SimpleButton();
        _otherUserChangedLbl = new DevExpress.XtraEditors.LabelControl();
        _otherUsersColorLbl = new DevExpress.XtraEditors.LabelControl();
        _yellowStatusBtn = new SimpleButton();
        _redStatusLbl = new DevExpress.XtraEditors.LabelControl();
        _currentAndOtherUsersStatusLbl = new DevExpress.XtraEditors.LabelControl();
        _redStatusColorLbl = new DevExpress.XtraEditors.LabelControl();
        _currentAndOtherUsersColorLbl = new DevExpress.XtraEditors.LabelControl();
        _differentValuesStatusBtn = new SimpleButton();
        _differentValuesColorLbl = new DevExpress.XtraEditors.LabelControl();
        _differentValuesStatusLbl = new DevExpress.XtraEditors.LabelControl();
        _redStatusBtn = new SimpleButton();
        _grpAutoCADVersion = new DevExpress.XtraEditors.GroupControl();
        _tlpAutoCADVersion = new TableLayoutPanel();
        _v2027RadioBtn = new DevExpress.XtraEditors.CheckEdit();
        _v2022RadioBtn = new DevExpress.XtraEditors.CheckEdit();
        _v2023RadioBtn = new DevExpress.XtraEditors.CheckEdit();
        _v2024RadioBtn = new DevExpress.XtraEditors.CheckEdit();
        _v2025RadioBtn = new DevExpress.XtraEditors.CheckEdit();
        _v2026RadioBtn = new DevExpress.XtraEditors.CheckEdit();
        _grpDwgTrueView = new DevExpress.XtraEditors.GroupControl();
        _tlpDwgTrueView = new TableLayoutPanel();
        _dwgTrueViewPathLbl = new DevExpress.XtraEditors.LabelControl();
        _dwgTrueViewPathEdit = new DevExpress.XtraEditors.ButtonEdit();
        _grpSelListBehaviour = new DevExpress.XtraEditors.GroupControl();
        _tlpSelListBehaviour = new TableLayoutPanel();
        _autocompleteNoRadioBtn = new DevExpress.XtraEditors.CheckEdit();
        _autocompleteYesRadioBtn = new DevExpress.XtraEditors.CheckEdit();
        _restrictNoRadioBtn = new DevExpress.XtraEditors.CheckEdit();
        _restrictYesRadioBtn = new DevExpress.XtraEditors.CheckEdit();
        _selListAutoCompleteLbl = new DevExpress.XtraEditors.LabelControl();
        _restrictValToSelListLbl = new DevExpress.XtraEditors.LabelControl();
        _grpOthers = new DevExpress.XtraEditors.GroupControl();
        _tlpOthers = new TableLayoutPanel();
        _groupPLGChkbox = new DevExpress.XtraEditors.CheckEdit();
        _updateCalculationsOnProjectLoadChkBox = new DevExpress.XtraEditors.CheckEdit();
        _grpTagConflicts = new DevExpress.XtraEditors.GroupControl();
        _tlpTagConflicts = new TableLayoutPanel();
        _executeTagConflictCheckOnProjectLoadChkBox = new DevExpress.XtraEditors.CheckEdit();
        _reloadOtherUsersDataCachesForTagConflictsChkBox = new DevExpress.XtraEditors.CheckEdit();
        _cacheExistingTagsChkBox = new DevExpress.XtraEditors.CheckEdit();
        _saveChangesOptionsOnRefresh = new DevExpress.XtraEditors.ComboBoxEdit();
        _updateLinkConfigurationsOnProjectLoadChkBox = new DevExpress.XtraEditors.CheckEdit();
        _purgeLocalDataCacheBox = new DevExpress.XtraEditors.CheckEdit();
        _automaticallyRefreshDataChkBox = new DevExpress.XtraEditors.CheckEdit();
        _noSaveChangesOnRefreshChk = new DevExpress.XtraEditors.CheckEdit();
        _tlpOthersDelimiter = new TableLayoutPanel();
        _delimiterTextBox = new DevExpress.XtraEditors.TextEdit();
        _delimiterLbl = new DevExpress.XtraEditors.LabelControl();
        _autosaveIntervalLbl = new DevExpress.XtraEditors.LabelControl();
        _autosaveIntervalEdit = new DevExpress.XtraEditors.SpinEdit();
        _enableAutosaveChkBox = new DevExpress.XtraEditors.CheckEdit();
        _groupSymbolsChkbox = new DevExpress.XtraEditors.CheckEdit();
        _symbolDelimiterTextBox = new DevExpress.XtraEditors.TextEdit();
        _symbolDelimiterLbl = new DevExpress.XtraEditors.LabelControl();
        _grpSqlScripting = new DevExpress.XtraEditors.GroupControl();
        _tlpSqlScripting = new TableLayoutPanel();
        _runSqlScriptsChkBox = new DevExpress.XtraEditors.CheckEdit();
        _npoTabPage = new DevExpress.XtraTab.XtraTabPage();
        _npoTableLayoutPanel = new TableLayoutPanel();
        _grpNPOColors = new DevExpress.XtraEditors.GroupControl();
        _tlpNPOColors = new TableLayoutPanel();
        _gnpoNiColorBtn = new SimpleButton();
        _ngnpoNiColorBtn = new SimpleButton();
        _gnpoNiColorLbl = new DevExpress.XtraEditors.LabelControl();
        _ngnpoNiColorLbl = new DevExpress.XtraEditors.LabelControl();
        _gnpoNiLbl = new DevExpress.XtraEditors.LabelControl();
        _ngnpoNiLbl = new DevExpress.XtraEditors.LabelControl();
        _ngnpoLbl = new DevExpress.XtraEditors.LabelControl();
        _ngnpoColorLbl = new DevExpress.XtraEditors.LabelControl();
        _ngnpoColorBtn = new SimpleButton();
        _gnpoLbl = new DevExpress.XtraEditors.LabelControl();
        _gnpoColorLbl = new DevExpress.XtraEditors.LabelControl();
        _gnpoColorBtn = new SimpleButton();
        _grpNPOOthers = new DevExpress.XtraEditors.GroupControl();
        _tlpNPOOthers = new TableLayoutPanel();
        _openAssignTagOnNPOCreationChkBox = new DevExpress.XtraEditors.CheckEdit();
        _msgTabPage = new DevExpress.XtraTab.XtraTabPage();
        _msgTableLayoutPanel = new TableLayoutPanel();
        _grpSuppressedMsg = new DevExpress.XtraEditors.GroupControl();
        _tlpSuppressedMsg = new TableLayoutPanel();
        _chkMsgNpo = new DevExpress.XtraEditors.CheckEdit();
        _lblMsgNpo = new DevExpress.XtraEditors.LabelControl();
        tableLayoutPanel1 = new TableLayoutPanel();
        behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(components);
        ((System.ComponentModel.ISupportInitialize)(_tabControl)).BeginInit();
        _tabControl.SuspendLayout();
        _generalTabPage.SuspendLayout();
        _generalTableLayoutPanelChk.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_grpColors)).BeginInit();
        _grpColors.SuspendLayout();
        _tplColors.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_grpAutoCADVersion)).BeginInit();
        _grpAutoCADVersion.SuspendLayout();
        _tlpAutoCADVersion.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_v2027RadioBtn.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_v2022RadioBtn.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_v2023RadioBtn.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_v2024RadioBtn.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_v2025RadioBtn.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_v2026RadioBtn.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_grpDwgTrueView)).BeginInit();
        _grpDwgTrueView.SuspendLayout();
        _tlpDwgTrueView.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_dwgTrueViewPathEdit.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_grpSelListBehaviour)).BeginInit();
        _grpSelListBehaviour.SuspendLayout();
        _tlpSelListBehaviour.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_autocompleteNoRadioBtn.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_autocompleteYesRadioBtn.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_restrictNoRadioBtn.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_restrictYesRadioBtn.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_grpOthers)).BeginInit();
        _grpOthers.SuspendLayout();
        _tlpOthers.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_groupPLGChkbox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_updateCalculationsOnProjectLoadChkBox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_grpTagConflicts)).BeginInit();
        _grpTagConflicts.SuspendLayout();
        _tlpTagConflicts.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_executeTagConflictCheckOnProjectLoadChkBox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_reloadOtherUsersDataCachesForTagConflictsChkBox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_cacheExistingTagsChkBox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_saveChangesOptionsOnRefresh.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_updateLinkConfigurationsOnProjectLoadChkBox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_purgeLocalDataCacheBox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_automaticallyRefreshDataChkBox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_noSaveChangesOnRefreshChk.Properties)).BeginInit();
        _tlpOthersDelimiter.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_delimiterTextBox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_autosaveIntervalEdit.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_enableAutosaveChkBox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_groupSymbolsChkbox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_symbolDelimiterTextBox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_grpSqlScripting)).BeginInit();
        _grpSqlScripting.SuspendLayout();
        _tlpSqlScripting.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_runSqlScriptsChkBox.Properties)).BeginInit();
        _npoTabPage.SuspendLayout();
        _npoTableLayoutPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_grpNPOColors)).BeginInit();
        _grpNPOColors.SuspendLayout();
        _tlpNPOColors.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_grpNPOOthers)).BeginInit();
        _grpNPOOthers.SuspendLayout();
        _tlpNPOOthers.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_openAssignTagOnNPOCreationChkBox.Properties)).BeginInit();
        _msgTabPage.SuspendLayout();
        _msgTableLayoutPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_grpSuppressedMsg)).BeginInit();
        _grpSuppressedMsg.SuspendLayout();
        _tlpSuppressedMsg.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_chkMsgNpo.Properties)).BeginInit();
        tableLayoutPanel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(behaviorManager1)).BeginInit();
        SuspendLayout();
        // 
        // _okBtn
        // 
        _okBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _okBtn.Location = new System.Drawing.Point(428, 721);
        _okBtn.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
        _okBtn.Name = "_okBtn";
        _okBtn.Size = new System.Drawing.Size(81, 23);
        _okBtn.TabIndex = 1;
        _okBtn.Text = "ResXX:OK";
        _okBtn.Click += OnOk;
        // 
        // _cancelBtn
        // 
        _cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _cancelBtn.Location = new System.Drawing.Point(519, 721);
        _cancelBtn.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
        _cancelBtn.Name = "_cancelBtn";
        _cancelBtn.Size = new System.Drawing.Size(81, 23);
        _cancelBtn.TabIndex = 2;
        _cancelBtn.Text = "ResXX:Cancel";
        _cancelBtn.Click += OnCancel;
        // 
        // _tabControl
        // 
        tableLayoutPanel1.SetColumnSpan(_tabControl, 3);
        _tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
        _tabControl.Location = new System.Drawing.Point(0, 0);
        _tabControl.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
        _tabControl.MultiLine = DevExpress.Utils.DefaultBoolean.True;
        _tabControl.Name = "_tabControl";
        _tabControl.SelectedTabPage = _generalTabPage;
        _tabControl.Size = new System.Drawing.Size(600, 716);
        _tabControl.TabIndex = 3;
        _tabControl.TabPages.AddRange(new XtraTabPage[] { _generalTabPage, _npoTabPage, _msgTabPage });
        // 
        // _generalTabPage
        // 
        _generalTabPage.AutoScroll = true;
        _generalTabPage.Controls.Add(_generalTableLayoutPanelChk);
        _generalTabPage.Margin = new System.Windows.Forms.Padding(0);
        _generalTabPage.Name = "_generalTabPage";
        _generalTabPage.Padding = new System.Windows.Forms.Padding(5);
        _generalTabPage.Size = new System.Drawing.Size(598, 691);
        _generalTabPage.Text = "ResXX:General";
        // 
        // _generalTableLayoutPanelChk
        // 
        _generalTableLayoutPanelChk.AutoScroll = true;
        _generalTableLayoutPanelChk.AutoSize = true;
        _generalTableLayoutPanelChk.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _generalTableLayoutPanelChk.BackColor = System.Drawing.Color.Transparent;
        _generalTableLayoutPanelChk.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        _generalTableLayoutPanelChk.ColumnCount = 1;
        _generalTableLayoutPanelChk.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _generalTableLayoutPanelChk.Controls.Add(_grpColors, 0, 2);
        _generalTableLayoutPanelChk.Controls.Add(_grpAutoCADVersion, 0, 3);
        _generalTableLayoutPanelChk.Controls.Add(_grpDwgTrueView, 0, 4);
        _generalTableLayoutPanelChk.Controls.Add(_grpSelListBehaviour, 0, 5);
        _generalTableLayoutPanelChk.Controls.Add(_grpOthers, 0, 6);
        _generalTableLayoutPanelChk.Controls.Add(_grpTagConflicts, 0, 7);
        _generalTableLayoutPanelChk.Controls.Add(_grpSqlScripting, 0, 8);
        _generalTableLayoutPanelChk.Dock = System.Windows.Forms.DockStyle.Fill;
        _generalTableLayoutPanelChk.Location = new System.Drawing.Point(5, 5);
        _generalTableLayoutPanelChk.Name = "_generalTableLayoutPanelChk";
        _generalTableLayoutPanelChk.RowCount = 10;
        _generalTableLayoutPanelChk.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _generalTableLayoutPanelChk.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _generalTableLayoutPanelChk.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _generalTableLayoutPanelChk.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _generalTableLayoutPanelChk.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _generalTableLayoutPanelChk.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _generalTableLayoutPanelChk.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _generalTableLayoutPanelChk.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _generalTableLayoutPanelChk.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _generalTableLayoutPanelChk.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _generalTableLayoutPanelChk.Size = new System.Drawing.Size(588, 681);
        _generalTableLayoutPanelChk.TabIndex = 0;
        // 
        // _grpColors
        // 
        _grpColors.AutoSize = true;
        _grpColors.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _grpColors.Controls.Add(_tplColors);
        _grpColors.Dock = System.Windows.Forms.DockStyle.Fill;
        _grpColors.Location = new System.Drawing.Point(0, 0);
        _grpColors.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
        _grpColors.Name = "_grpColors";
        _grpColors.Padding = new System.Windows.Forms.Padding(5);
        _grpColors.Size = new System.Drawing.Size(588, 193);
        _grpColors.TabIndex = 48;
        _grpColors.Text = "ResXX:Change colors";
        // 
        // _tplColors
        // 
        _tplColors.AutoSize = true;
        _tplColors.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _tplColors.ColumnCount = 3;
        _tplColors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _tplColors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tplColors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tplColors.Controls.Add(_greenStatusBtn, 2, 0);
        _tplColors.Controls.Add(_greenStatusColorLbl, 1, 0);
        _tplColors.Controls.Add(_greenStatusLbl, 0, 0);
        _tplColors.Controls.Add(_yellowStatusLbl, 0, 1);
        _tplColors.Controls.Add(_currentAndOtherUsersStatusBtn, 2, 4);
        _tplColors.Controls.Add(_yellowStatusColorLbl, 1, 1);
        _tplColors.Controls.Add(_otherUsersColorBtn, 2, 3);
        _tplColors.Controls.Add(_otherUserChangedLbl, 0, 3);
        _tplColors.Controls.Add(_otherUsersColorLbl, 1, 3);
        _tplColors.Controls.Add(_yellowStatusBtn, 2, 1);
        _tplColors.Controls.Add(_redStatusLbl, 0, 2);
        _tplColors.Controls.Add(_currentAndOtherUsersStatusLbl, 0, 4);
        _tplColors.Controls.Add(_redStatusColorLbl, 1, 2);
        _tplColors.Controls.Add(_currentAndOtherUsersColorLbl, 1, 4);
        _tplColors.Controls.Add(_redStatusBtn, 2, 2);
        _tplColors.Controls.Add(_differentValuesStatusLbl, 0, 5);
        _tplColors.Controls.Add(_differentValuesColorLbl, 1, 5);
        _tplColors.Controls.Add(_differentValuesStatusBtn, 2, 5);
        _tplColors.Dock = System.Windows.Forms.DockStyle.Fill;
        _tplColors.Location = new System.Drawing.Point(7, 28);
        _tplColors.Margin = new System.Windows.Forms.Padding(0);
        _tplColors.Name = "_tplColors";
        _tplColors.RowCount = 6;
        _tplColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tplColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tplColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tplColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tplColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tplColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tplColors.Size = new System.Drawing.Size(574, 190);
        _tplColors.TabIndex = 0;
        // 
        // _greenStatusBtn
        // 
        _greenStatusBtn.AutoSize = true;
        _greenStatusBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _greenStatusBtn.Location = new System.Drawing.Point(545, 0);
        _greenStatusBtn.Margin = new System.Windows.Forms.Padding(0);
        _greenStatusBtn.MinimumSize = new System.Drawing.Size(29, 29);
        _greenStatusBtn.Name = "_greenStatusBtn";
        _greenStatusBtn.Size = new System.Drawing.Size(29, 30);
        _greenStatusBtn.TabIndex = 10;
        _greenStatusBtn.Text = "...";
        _greenStatusBtn.Click += OnGreenStatusBtn_Click;
        // 
        // _greenStatusColorLbl
        // 
        _greenStatusColorLbl.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
        _greenStatusColorLbl.Appearance.Options.UseBackColor = true;
        _greenStatusColorLbl.BorderStyle = BorderStyles.Style3D;
        _greenStatusColorLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _greenStatusColorLbl.Location = new System.Drawing.Point(502, 0);
        _greenStatusColorLbl.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
        _greenStatusColorLbl.MinimumSize = new System.Drawing.Size(40, 21);
        _greenStatusColorLbl.Name = "_greenStatusColorLbl";
        _greenStatusColorLbl.Size = new System.Drawing.Size(40, 30);
        _greenStatusColorLbl.TabIndex = 9;
        _greenStatusColorLbl.Click += OnGreenStatusBtn_Click;
        // 
        // _greenStatusLbl
        // 
        _greenStatusLbl.Appearance.Options.UseTextOptions = true;
        _greenStatusLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _greenStatusLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _greenStatusLbl.Location = new System.Drawing.Point(0, 1);
        _greenStatusLbl.Margin = new System.Windows.Forms.Padding(0, 1, 3, 3);
        _greenStatusLbl.MinimumSize = new System.Drawing.Size(0, 26);
        _greenStatusLbl.Name = "_greenStatusLbl";
        _greenStatusLbl.Size = new System.Drawing.Size(499, 26);
        _greenStatusLbl.TabIndex = 16;
        _greenStatusLbl.Text = "ResXX:DWG-Data <> PDM-old and\nDWG-Data = PDM-new";
        // 
        // _yellowStatusLbl
        // 
        _yellowStatusLbl.Appearance.Options.UseTextOptions = true;
        _yellowStatusLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _yellowStatusLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _yellowStatusLbl.Location = new System.Drawing.Point(0, 33);
        _yellowStatusLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
        _yellowStatusLbl.MinimumSize = new System.Drawing.Size(0, 26);
        _yellowStatusLbl.Name = "_yellowStatusLbl";
        _yellowStatusLbl.Size = new System.Drawing.Size(499, 26);
        _yellowStatusLbl.TabIndex = 17;
        _yellowStatusLbl.Text = "ResXX:DWG-Data = PDM-old and\nDWG-Data <> PDM-new";
        // 
        // _currentAndOtherUsersStatusBtn
        // 
        _currentAndOtherUsersStatusBtn.AutoSize = true;
        _currentAndOtherUsersStatusBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _currentAndOtherUsersStatusBtn.Location = new System.Drawing.Point(545, 129);
        _currentAndOtherUsersStatusBtn.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
        _currentAndOtherUsersStatusBtn.MinimumSize = new System.Drawing.Size(29, 29);
        _currentAndOtherUsersStatusBtn.Name = "_currentAndOtherUsersStatusBtn";
        _currentAndOtherUsersStatusBtn.Size = new System.Drawing.Size(29, 29);
        _currentAndOtherUsersStatusBtn.TabIndex = 34;
        _currentAndOtherUsersStatusBtn.Text = "...";
        _currentAndOtherUsersStatusBtn.Click += OnCurrentAndOtherUsersStatusBtn_Click;
        // 
        // _yellowStatusColorLbl
        // 
        _yellowStatusColorLbl.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
        _yellowStatusColorLbl.Appearance.Options.UseBackColor = true;
        _yellowStatusColorLbl.BorderStyle = BorderStyles.Style3D;
        _yellowStatusColorLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _yellowStatusColorLbl.Location = new System.Drawing.Point(502, 33);
        _yellowStatusColorLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _yellowStatusColorLbl.MinimumSize = new System.Drawing.Size(40, 21);
        _yellowStatusColorLbl.Name = "_yellowStatusColorLbl";
        _yellowStatusColorLbl.Size = new System.Drawing.Size(40, 29);
        _yellowStatusColorLbl.TabIndex = 12;
        _yellowStatusColorLbl.Click += OnYellowStatusBtn_Click;
        // 
        // _otherUsersColorBtn
        // 
        _otherUsersColorBtn.AutoSize = true;
        _otherUsersColorBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _otherUsersColorBtn.Location = new System.Drawing.Point(545, 97);
        _otherUsersColorBtn.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
        _otherUsersColorBtn.MinimumSize = new System.Drawing.Size(29, 29);
        _otherUsersColorBtn.Name = "_otherUsersColorBtn";
        _otherUsersColorBtn.Size = new System.Drawing.Size(29, 29);
        _otherUsersColorBtn.TabIndex = 31;
        _otherUsersColorBtn.Text = "...";
        _otherUsersColorBtn.Click += OnOtherUserBtn_Click;
        // 
        // _otherUserChangedLbl
        // 
        _otherUserChangedLbl.Appearance.Options.UseTextOptions = true;
        _otherUserChangedLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _otherUserChangedLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _otherUserChangedLbl.Location = new System.Drawing.Point(0, 97);
        _otherUserChangedLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
        _otherUserChangedLbl.MinimumSize = new System.Drawing.Size(0, 26);
        _otherUserChangedLbl.Name = "_otherUserChangedLbl";
        _otherUserChangedLbl.Size = new System.Drawing.Size(499, 26);
        _otherUserChangedLbl.TabIndex = 32;
        _otherUserChangedLbl.Text = "ResXX:Changed by other user";
        // 
        // _otherUsersColorLbl
        // 
        _otherUsersColorLbl.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
        _otherUsersColorLbl.Appearance.Options.UseBackColor = true;
        _otherUsersColorLbl.BorderStyle = BorderStyles.Style3D;
        _otherUsersColorLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _otherUsersColorLbl.Location = new System.Drawing.Point(502, 97);
        _otherUsersColorLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _otherUsersColorLbl.MinimumSize = new System.Drawing.Size(40, 21);
        _otherUsersColorLbl.Name = "_otherUsersColorLbl";
        _otherUsersColorLbl.Size = new System.Drawing.Size(40, 29);
        _otherUsersColorLbl.TabIndex = 30;
        _otherUsersColorLbl.Click += OnOtherUserBtn_Click;
        // 
        // _yellowStatusBtn
        // 
        _yellowStatusBtn.AutoSize = true;
        _yellowStatusBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _yellowStatusBtn.Location = new System.Drawing.Point(545, 33);
        _yellowStatusBtn.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
        _yellowStatusBtn.MinimumSize = new System.Drawing.Size(29, 29);
        _yellowStatusBtn.Name = "_yellowStatusBtn";
        _yellowStatusBtn.Size = new System.Drawing.Size(29, 29);
        _yellowStatusBtn.TabIndex = 14;
        _yellowStatusBtn.Text = "...";
        _yellowStatusBtn.Click += OnYellowStatusBtn_Click;
        // 
        // _redStatusLbl
        // 
        _redStatusLbl.Appearance.Options.UseTextOptions = true;
        _redStatusLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _redStatusLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _redStatusLbl.Location = new System.Drawing.Point(0, 65);
        _redStatusLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
        _redStatusLbl.MinimumSize = new System.Drawing.Size(0, 26);
        _redStatusLbl.Name = "_redStatusLbl";
        _redStatusLbl.Size = new System.Drawing.Size(499, 26);
        _redStatusLbl.TabIndex = 18;
        _redStatusLbl.Text = "ResXX:DWG-Data <> PDM-old and\nDWG-Data <> PDM-new";
        // 
        // _currentAndOtherUsersStatusLbl
        // 
        _currentAndOtherUsersStatusLbl.Appearance.Options.UseTextOptions = true;
        _currentAndOtherUsersStatusLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _currentAndOtherUsersStatusLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _currentAndOtherUsersStatusLbl.Location = new System.Drawing.Point(0, 129);
        _currentAndOtherUsersStatusLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _currentAndOtherUsersStatusLbl.MinimumSize = new System.Drawing.Size(0, 26);
        _currentAndOtherUsersStatusLbl.Name = "_currentAndOtherUsersStatusLbl";
        _currentAndOtherUsersStatusLbl.Size = new System.Drawing.Size(499, 29);
        _currentAndOtherUsersStatusLbl.TabIndex = 35;
        _currentAndOtherUsersStatusLbl.Text = "ResXX:Changed by other and current user";
        // 
        // _differentValuesStatusLbl
        // 
        _differentValuesStatusLbl.Appearance.Options.UseTextOptions = true;
        _differentValuesStatusLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _differentValuesStatusLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _differentValuesStatusLbl.Location = new System.Drawing.Point(0, 161);
        _differentValuesStatusLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _differentValuesStatusLbl.MinimumSize = new System.Drawing.Size(0, 26);
        _differentValuesStatusLbl.Name = "_differentValuesStatusLbl";
        _differentValuesStatusLbl.Size = new System.Drawing.Size(499, 29);
        _differentValuesStatusLbl.TabIndex = 38;
        _differentValuesStatusLbl.Text = "ResXX:Changed by other and current user with different values";
        // 
        // _differentValuesColorLbl
        // 
        _differentValuesColorLbl.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 0, 128);
        _differentValuesColorLbl.Appearance.Options.UseBackColor = true;
        _differentValuesColorLbl.BorderStyle = BorderStyles.Style3D;
        _differentValuesColorLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _differentValuesColorLbl.Location = new System.Drawing.Point(502, 161);
        _differentValuesColorLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _differentValuesColorLbl.MinimumSize = new System.Drawing.Size(40, 21);
        _differentValuesColorLbl.Name = "_differentValuesColorLbl";
        _differentValuesColorLbl.Size = new System.Drawing.Size(40, 29);
        _differentValuesColorLbl.TabIndex = 36;
        _differentValuesColorLbl.Click += OnDifferentValuesStatusBtn_Click;
        // 
        // _differentValuesStatusBtn
        // 
        _differentValuesStatusBtn.AutoSize = true;
        _differentValuesStatusBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _differentValuesStatusBtn.Location = new System.Drawing.Point(545, 161);
        _differentValuesStatusBtn.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
        _differentValuesStatusBtn.MinimumSize = new System.Drawing.Size(29, 29);
        _differentValuesStatusBtn.Name = "_differentValuesStatusBtn";
        _differentValuesStatusBtn.Size = new System.Drawing.Size(29, 29);
        _differentValuesStatusBtn.TabIndex = 37;
        _differentValuesStatusBtn.Text = "...";
        _differentValuesStatusBtn.Click += OnDifferentValuesStatusBtn_Click;
        // 
        // _redStatusColorLbl
        // 
        _redStatusColorLbl.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
        _redStatusColorLbl.Appearance.Options.UseBackColor = true;
        _redStatusColorLbl.BorderStyle = BorderStyles.Style3D;
        _redStatusColorLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _redStatusColorLbl.Location = new System.Drawing.Point(502, 65);
        _redStatusColorLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _redStatusColorLbl.MinimumSize = new System.Drawing.Size(40, 21);
        _redStatusColorLbl.Name = "_redStatusColorLbl";
        _redStatusColorLbl.Size = new System.Drawing.Size(40, 29);
        _redStatusColorLbl.TabIndex = 13;
        _redStatusColorLbl.Click += OnRedStatusBtn_Click;
        // 
        // _currentAndOtherUsersColorLbl
        // 
        _currentAndOtherUsersColorLbl.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
        _currentAndOtherUsersColorLbl.Appearance.Options.UseBackColor = true;
        _currentAndOtherUsersColorLbl.BorderStyle = BorderStyles.Style3D;
        _currentAndOtherUsersColorLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _currentAndOtherUsersColorLbl.Location = new System.Drawing.Point(502, 129);
        _currentAndOtherUsersColorLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _currentAndOtherUsersColorLbl.MinimumSize = new System.Drawing.Size(40, 21);
        _currentAndOtherUsersColorLbl.Name = "_currentAndOtherUsersColorLbl";
        _currentAndOtherUsersColorLbl.Size = new System.Drawing.Size(40, 29);
        _currentAndOtherUsersColorLbl.TabIndex = 33;
        _currentAndOtherUsersColorLbl.Click += OnCurrentAndOtherUsersStatusBtn_Click;
        // 
        // _redStatusBtn
        // 
        _redStatusBtn.AutoSize = true;
        _redStatusBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _redStatusBtn.Location = new System.Drawing.Point(545, 65);
        _redStatusBtn.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
        _redStatusBtn.MinimumSize = new System.Drawing.Size(29, 29);
        _redStatusBtn.Name = "_redStatusBtn";
        _redStatusBtn.Size = new System.Drawing.Size(29, 29);
        _redStatusBtn.TabIndex = 15;
        _redStatusBtn.Text = "...";
        _redStatusBtn.Click += OnRedStatusBtn_Click;
        // 
        // _grpAutoCADVersion
        // 
        _grpAutoCADVersion.AutoSize = true;
        _grpAutoCADVersion.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _grpAutoCADVersion.Controls.Add(_tlpAutoCADVersion);
        _grpAutoCADVersion.Dock = System.Windows.Forms.DockStyle.Fill;
        _grpAutoCADVersion.Location = new System.Drawing.Point(0, 198);
        _grpAutoCADVersion.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
        _grpAutoCADVersion.Name = "_grpAutoCADVersion";
        _grpAutoCADVersion.Padding = new System.Windows.Forms.Padding(5);
        _grpAutoCADVersion.Size = new System.Drawing.Size(588, 55);
        _grpAutoCADVersion.TabIndex = 49;
        _grpAutoCADVersion.Text = "ResXX:AutoCAD Version";
        // 
        // _tlpAutoCADVersion
        // 
        _tlpAutoCADVersion.AutoSize = true;
        _tlpAutoCADVersion.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _tlpAutoCADVersion.ColumnCount = 7;
        _tlpAutoCADVersion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpAutoCADVersion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpAutoCADVersion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpAutoCADVersion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpAutoCADVersion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpAutoCADVersion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpAutoCADVersion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _tlpAutoCADVersion.Controls.Add(_v2022RadioBtn, 0, 0);
        _tlpAutoCADVersion.Controls.Add(_v2023RadioBtn, 1, 0);
        _tlpAutoCADVersion.Controls.Add(_v2024RadioBtn, 2, 0);
        _tlpAutoCADVersion.Controls.Add(_v2025RadioBtn, 3, 0);
        _tlpAutoCADVersion.Controls.Add(_v2026RadioBtn, 4, 0);
        _tlpAutoCADVersion.Controls.Add(_v2027RadioBtn, 5, 0);
        _tlpAutoCADVersion.Dock = System.Windows.Forms.DockStyle.Fill;
        _tlpAutoCADVersion.Location = new System.Drawing.Point(7, 28);
        _tlpAutoCADVersion.Margin = new System.Windows.Forms.Padding(0);
        _tlpAutoCADVersion.Name = "_tlpAutoCADVersion";
        _tlpAutoCADVersion.RowCount = 1;
        _tlpAutoCADVersion.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpAutoCADVersion.Size = new System.Drawing.Size(574, 20);
        _tlpAutoCADVersion.TabIndex = 37;
        // 
        // _v2027RadioBtn
        // 
        _v2027RadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _v2027RadioBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        _v2027RadioBtn.Location = new System.Drawing.Point(123, 0);
        _v2027RadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
        _v2027RadioBtn.MinimumSize = new System.Drawing.Size(0, 17);
        _v2027RadioBtn.Name = "_v2027RadioBtn";
        _v2027RadioBtn.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        _v2027RadioBtn.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        _v2027RadioBtn.Properties.Appearance.Options.UseBackColor = true;
        _v2027RadioBtn.Properties.Appearance.Options.UseFont = true;
        _v2027RadioBtn.Properties.AutoWidth = true;
        _v2027RadioBtn.Properties.Caption = "2027";
        _v2027RadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
        _v2027RadioBtn.Properties.RadioGroupIndex = 2002;
        _v2027RadioBtn.Size = new System.Drawing.Size(47, 20);
        _v2027RadioBtn.TabIndex = 12;
        _v2027RadioBtn.TabStop = false;
        // 
        // _v2022RadioBtn
        // 
        _v2022RadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _v2022RadioBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        _v2022RadioBtn.Location = new System.Drawing.Point(183, 0);
        _v2022RadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
        _v2022RadioBtn.MinimumSize = new System.Drawing.Size(0, 17);
        _v2022RadioBtn.Name = "_v2022RadioBtn";
        _v2022RadioBtn.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        _v2022RadioBtn.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        _v2022RadioBtn.Properties.Appearance.Options.UseBackColor = true;
        _v2022RadioBtn.Properties.Appearance.Options.UseFont = true;
        _v2022RadioBtn.Properties.AutoWidth = true;
        _v2022RadioBtn.Properties.Caption = "2022";
        _v2022RadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
        _v2022RadioBtn.Properties.RadioGroupIndex = 2002;
        _v2022RadioBtn.Size = new System.Drawing.Size(47, 20);
        _v2022RadioBtn.TabIndex = 7;
        _v2022RadioBtn.TabStop = false;
        // 
        // _v2023RadioBtn
        // 
        _v2023RadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _v2023RadioBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        _v2023RadioBtn.Location = new System.Drawing.Point(243, 0);
        _v2023RadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
        _v2023RadioBtn.MinimumSize = new System.Drawing.Size(0, 17);
        _v2023RadioBtn.Name = "_v2023RadioBtn";
        _v2023RadioBtn.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        _v2023RadioBtn.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        _v2023RadioBtn.Properties.Appearance.Options.UseBackColor = true;
        _v2023RadioBtn.Properties.Appearance.Options.UseFont = true;
        _v2023RadioBtn.Properties.AutoWidth = true;
        _v2023RadioBtn.Properties.Caption = "2023";
        _v2023RadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
        _v2023RadioBtn.Properties.RadioGroupIndex = 2002;
        _v2023RadioBtn.Size = new System.Drawing.Size(47, 20);
        _v2023RadioBtn.TabIndex = 8;
        _v2023RadioBtn.TabStop = false;
        // 
        // _v2024RadioBtn
        // 
        _v2024RadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _v2024RadioBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        _v2024RadioBtn.Location = new System.Drawing.Point(303, 0);
        _v2024RadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
        _v2024RadioBtn.MinimumSize = new System.Drawing.Size(0, 17);
        _v2024RadioBtn.Name = "_v2024RadioBtn";
        _v2024RadioBtn.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        _v2024RadioBtn.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        _v2024RadioBtn.Properties.Appearance.Options.UseBackColor = true;
        _v2024RadioBtn.Properties.Appearance.Options.UseFont = true;
        _v2024RadioBtn.Properties.AutoWidth = true;
        _v2024RadioBtn.Properties.Caption = "2024";
        _v2024RadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
        _v2024RadioBtn.Properties.RadioGroupIndex = 2002;
        _v2024RadioBtn.Size = new System.Drawing.Size(47, 20);
        _v2024RadioBtn.TabIndex = 9;
        _v2024RadioBtn.TabStop = false;
        // 
        // _v2025RadioBtn
        // 
        _v2025RadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _v2025RadioBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        _v2025RadioBtn.Location = new System.Drawing.Point(303, 0);
        _v2025RadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
        _v2025RadioBtn.MinimumSize = new System.Drawing.Size(0, 17);
        _v2025RadioBtn.Name = "_v2025RadioBtn";
        _v2025RadioBtn.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        _v2025RadioBtn.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        _v2025RadioBtn.Properties.Appearance.Options.UseBackColor = true;
        _v2025RadioBtn.Properties.Appearance.Options.UseFont = true;
        _v2025RadioBtn.Properties.AutoWidth = true;
        _v2025RadioBtn.Properties.Caption = "2025";
        _v2025RadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
        _v2025RadioBtn.Properties.RadioGroupIndex = 2002;
        _v2025RadioBtn.Size = new System.Drawing.Size(47, 20);
        _v2025RadioBtn.TabIndex = 10;
        _v2025RadioBtn.TabStop = false;
        // 
        // _v2026RadioBtn
        // 
        _v2026RadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _v2026RadioBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        _v2026RadioBtn.Location = new System.Drawing.Point(303, 0);
        _v2026RadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
        _v2026RadioBtn.MinimumSize = new System.Drawing.Size(0, 17);
        _v2026RadioBtn.Name = "_v2026RadioBtn";
        _v2026RadioBtn.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        _v2026RadioBtn.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        _v2026RadioBtn.Properties.Appearance.Options.UseBackColor = true;
        _v2026RadioBtn.Properties.Appearance.Options.UseFont = true;
        _v2026RadioBtn.Properties.AutoWidth = true;
        _v2026RadioBtn.Properties.Caption = "2026";
        _v2026RadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
        _v2026RadioBtn.Properties.RadioGroupIndex = 2002;
        _v2026RadioBtn.Size = new System.Drawing.Size(47, 20);
        _v2026RadioBtn.TabIndex = 11;
        _v2026RadioBtn.TabStop = false;
        // 
        // _grpDwgTrueView
        // 
        _grpDwgTrueView.AutoSize = true;
        _grpDwgTrueView.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _grpDwgTrueView.Controls.Add(_tlpDwgTrueView);
        _grpDwgTrueView.Dock = System.Windows.Forms.DockStyle.Fill;
        _grpDwgTrueView.Location = new System.Drawing.Point(0, 258);
        _grpDwgTrueView.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
        _grpDwgTrueView.Name = "_grpDwgTrueView";
        _grpDwgTrueView.Padding = new System.Windows.Forms.Padding(5);
        _grpDwgTrueView.Size = new System.Drawing.Size(588, 55);
        _grpDwgTrueView.TabIndex = 53;
        _grpDwgTrueView.Text = "ResXX:DWG TrueView";
        // 
        // _tlpDwgTrueView
        // 
        _tlpDwgTrueView.AutoSize = true;
        _tlpDwgTrueView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _tlpDwgTrueView.ColumnCount = 2;
        _tlpDwgTrueView.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpDwgTrueView.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _tlpDwgTrueView.Controls.Add(_dwgTrueViewPathLbl, 0, 0);
        _tlpDwgTrueView.Controls.Add(_dwgTrueViewPathEdit, 1, 0);
        _tlpDwgTrueView.Dock = System.Windows.Forms.DockStyle.Fill;
        _tlpDwgTrueView.Location = new System.Drawing.Point(7, 28);
        _tlpDwgTrueView.Margin = new System.Windows.Forms.Padding(0);
        _tlpDwgTrueView.Name = "_tlpDwgTrueView";
        _tlpDwgTrueView.RowCount = 1;
        _tlpDwgTrueView.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpDwgTrueView.Size = new System.Drawing.Size(574, 20);
        _tlpDwgTrueView.TabIndex = 0;
        // 
        // _dwgTrueViewPathLbl
        // 
        _dwgTrueViewPathLbl.Appearance.Options.UseTextOptions = true;
        _dwgTrueViewPathLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _dwgTrueViewPathLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _dwgTrueViewPathLbl.Location = new System.Drawing.Point(0, 3);
        _dwgTrueViewPathLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _dwgTrueViewPathLbl.Name = "_dwgTrueViewPathLbl";
        _dwgTrueViewPathLbl.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
        _dwgTrueViewPathLbl.Size = new System.Drawing.Size(22, 17);
        _dwgTrueViewPathLbl.TabIndex = 0;
        _dwgTrueViewPathLbl.Text = "ResXX:Path";
        // 
        // _dwgTrueViewPathEdit
        // 
        _dwgTrueViewPathEdit.Dock = System.Windows.Forms.DockStyle.Fill;
        _dwgTrueViewPathEdit.Location = new System.Drawing.Point(28, 0);
        _dwgTrueViewPathEdit.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
        _dwgTrueViewPathEdit.Name = "_dwgTrueViewPathEdit";
        _dwgTrueViewPathEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        _dwgTrueViewPathEdit.Size = new System.Drawing.Size(546, 20);
        _dwgTrueViewPathEdit.TabIndex = 1;
        _dwgTrueViewPathEdit.ButtonClick += OnDwgTrueViewPathEdit_ButtonClick;
        // 
        // _grpSelListBehaviour
        // 
        _grpSelListBehaviour.AutoSize = true;
        _grpSelListBehaviour.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _grpSelListBehaviour.Controls.Add(_tlpSelListBehaviour);
        _grpSelListBehaviour.Dock = System.Windows.Forms.DockStyle.Fill;
        _grpSelListBehaviour.Location = new System.Drawing.Point(0, 318);
        _grpSelListBehaviour.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
        _grpSelListBehaviour.Name = "_grpSelListBehaviour";
        _grpSelListBehaviour.Padding = new System.Windows.Forms.Padding(5);
        _grpSelListBehaviour.Size = new System.Drawing.Size(588, 75);
        _grpSelListBehaviour.TabIndex = 50;
        _grpSelListBehaviour.Text = "ResXX:Selection list behaviour:";
        // 
        // _tlpSelListBehaviour
        // 
        _tlpSelListBehaviour.AutoSize = true;
        _tlpSelListBehaviour.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _tlpSelListBehaviour.ColumnCount = 4;
        _tlpSelListBehaviour.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpSelListBehaviour.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpSelListBehaviour.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpSelListBehaviour.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _tlpSelListBehaviour.Controls.Add(_autocompleteNoRadioBtn, 2, 1);
        _tlpSelListBehaviour.Controls.Add(_autocompleteYesRadioBtn, 1, 1);
        _tlpSelListBehaviour.Controls.Add(_restrictNoRadioBtn, 2, 0);
        _tlpSelListBehaviour.Controls.Add(_restrictYesRadioBtn, 1, 0);
        _tlpSelListBehaviour.Controls.Add(_selListAutoCompleteLbl, 0, 1);
        _tlpSelListBehaviour.Controls.Add(_restrictValToSelListLbl, 0, 0);
        _tlpSelListBehaviour.Dock = System.Windows.Forms.DockStyle.Fill;
        _tlpSelListBehaviour.Location = new System.Drawing.Point(7, 28);
        _tlpSelListBehaviour.Margin = new System.Windows.Forms.Padding(0);
        _tlpSelListBehaviour.Name = "_tlpSelListBehaviour";
        _tlpSelListBehaviour.RowCount = 2;
        _tlpSelListBehaviour.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpSelListBehaviour.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpSelListBehaviour.Size = new System.Drawing.Size(574, 40);
        _tlpSelListBehaviour.TabIndex = 0;
        // 
        // _autocompleteNoRadioBtn
        // 
        _autocompleteNoRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _autocompleteNoRadioBtn.Location = new System.Drawing.Point(284, 20);
        _autocompleteNoRadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
        _autocompleteNoRadioBtn.MinimumSize = new System.Drawing.Size(0, 17);
        _autocompleteNoRadioBtn.Name = "_autocompleteNoRadioBtn";
        _autocompleteNoRadioBtn.Properties.AutoWidth = true;
        _autocompleteNoRadioBtn.Properties.Caption = "ResXX:No";
        _autocompleteNoRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
        _autocompleteNoRadioBtn.Properties.RadioGroupIndex = 2004;
        _autocompleteNoRadioBtn.Size = new System.Drawing.Size(70, 20);
        _autocompleteNoRadioBtn.TabIndex = 1;
        _autocompleteNoRadioBtn.TabStop = false;
        // 
        // _autocompleteYesRadioBtn
        // 
        _autocompleteYesRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _autocompleteYesRadioBtn.Location = new System.Drawing.Point(197, 20);
        _autocompleteYesRadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
        _autocompleteYesRadioBtn.MinimumSize = new System.Drawing.Size(0, 17);
        _autocompleteYesRadioBtn.Name = "_autocompleteYesRadioBtn";
        _autocompleteYesRadioBtn.Properties.AutoWidth = true;
        _autocompleteYesRadioBtn.Properties.Caption = "ResXX:Yes";
        _autocompleteYesRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
        _autocompleteYesRadioBtn.Properties.RadioGroupIndex = 2004;
        _autocompleteYesRadioBtn.Size = new System.Drawing.Size(74, 20);
        _autocompleteYesRadioBtn.TabIndex = 0;
        _autocompleteYesRadioBtn.TabStop = false;
        // 
        // _restrictNoRadioBtn
        // 
        _restrictNoRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _restrictNoRadioBtn.Location = new System.Drawing.Point(284, 0);
        _restrictNoRadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
        _restrictNoRadioBtn.MinimumSize = new System.Drawing.Size(0, 17);
        _restrictNoRadioBtn.Name = "_restrictNoRadioBtn";
        _restrictNoRadioBtn.Properties.AutoWidth = true;
        _restrictNoRadioBtn.Properties.Caption = "ResXX:No";
        _restrictNoRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
        _restrictNoRadioBtn.Properties.RadioGroupIndex = 2003;
        _restrictNoRadioBtn.Size = new System.Drawing.Size(70, 20);
        _restrictNoRadioBtn.TabIndex = 1;
        _restrictNoRadioBtn.TabStop = false;
        // 
        // _restrictYesRadioBtn
        // 
        _restrictYesRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _restrictYesRadioBtn.Location = new System.Drawing.Point(197, 0);
        _restrictYesRadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
        _restrictYesRadioBtn.MinimumSize = new System.Drawing.Size(0, 17);
        _restrictYesRadioBtn.Name = "_restrictYesRadioBtn";
        _restrictYesRadioBtn.Properties.AutoWidth = true;
        _restrictYesRadioBtn.Properties.Caption = "ResXX:Yes";
        _restrictYesRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
        _restrictYesRadioBtn.Properties.RadioGroupIndex = 2003;
        _restrictYesRadioBtn.Size = new System.Drawing.Size(74, 20);
        _restrictYesRadioBtn.TabIndex = 0;
        _restrictYesRadioBtn.TabStop = false;
        _restrictYesRadioBtn.CheckedChanged += OnRestrictYesRadioBtn_CheckedChanged;
        // 
        // _selListAutoCompleteLbl
        // 
        _selListAutoCompleteLbl.Appearance.Options.UseTextOptions = true;
        _selListAutoCompleteLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _selListAutoCompleteLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _selListAutoCompleteLbl.Location = new System.Drawing.Point(0, 20);
        _selListAutoCompleteLbl.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
        _selListAutoCompleteLbl.Name = "_selListAutoCompleteLbl";
        _selListAutoCompleteLbl.Size = new System.Drawing.Size(184, 20);
        _selListAutoCompleteLbl.TabIndex = 1;
        _selListAutoCompleteLbl.Text = "ResXX:Autocomplete?";
        // 
        // _restrictValToSelListLbl
        // 
        _restrictValToSelListLbl.Appearance.Options.UseTextOptions = true;
        _restrictValToSelListLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _restrictValToSelListLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _restrictValToSelListLbl.Location = new System.Drawing.Point(0, 0);
        _restrictValToSelListLbl.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
        _restrictValToSelListLbl.Name = "_restrictValToSelListLbl";
        _restrictValToSelListLbl.Size = new System.Drawing.Size(184, 17);
        _restrictValToSelListLbl.TabIndex = 0;
        _restrictValToSelListLbl.Text = "ResXX:Restrict values to selection list?";
        // 
        // _grpOthers
        // 
        _grpOthers.AutoSize = true;
        _grpOthers.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _grpOthers.Controls.Add(_tlpOthers);
        _grpOthers.Dock = System.Windows.Forms.DockStyle.Fill;
        _grpOthers.Location = new System.Drawing.Point(0, 398);
        _grpOthers.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
        _grpOthers.Name = "_grpOthers";
        _grpOthers.Padding = new System.Windows.Forms.Padding(5);
        _grpOthers.Size = new System.Drawing.Size(588, 260);
        _grpOthers.TabIndex = 51;
        _grpOthers.Text = "ResXX:Others";
        // 
        // _tlpOthers
        // 
        _tlpOthers.AutoSize = true;
        _tlpOthers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _tlpOthers.ColumnCount = 1;
        _tlpOthers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _tlpOthers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _tlpOthers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _tlpOthers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _tlpOthers.Controls.Add(_groupPLGChkbox, 0, 7);
        _tlpOthers.Controls.Add(_updateCalculationsOnProjectLoadChkBox, 0, 5);
        _tlpOthers.Controls.Add(_saveChangesOptionsOnRefresh, 0, 3);
        _tlpOthers.Controls.Add(_updateLinkConfigurationsOnProjectLoadChkBox, 0, 4);
        _tlpOthers.Controls.Add(_purgeLocalDataCacheBox, 0, 6);
        _tlpOthers.Controls.Add(_automaticallyRefreshDataChkBox, 0, 1);
        _tlpOthers.Controls.Add(_noSaveChangesOnRefreshChk, 0, 2);
        _tlpOthers.Controls.Add(_tlpOthersDelimiter, 0, 8);
        _tlpOthers.Dock = System.Windows.Forms.DockStyle.Fill;
        _tlpOthers.Location = new System.Drawing.Point(7, 28);
        _tlpOthers.Margin = new System.Windows.Forms.Padding(0);
        _tlpOthers.Name = "_tlpOthers";
        _tlpOthers.RowCount = 9;
        _tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpOthers.Size = new System.Drawing.Size(574, 225);
        _tlpOthers.TabIndex = 0;
        // 
        // _groupPLGChkbox
        // 
        _groupPLGChkbox.Dock = System.Windows.Forms.DockStyle.Fill;
        _groupPLGChkbox.Location = new System.Drawing.Point(0, 141);
        _groupPLGChkbox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
        _groupPLGChkbox.MinimumSize = new System.Drawing.Size(0, 17);
        _groupPLGChkbox.Name = "_groupPLGChkbox";
        _groupPLGChkbox.Properties.AutoWidth = true;
        _groupPLGChkbox.Properties.Caption = "ResXX:Group PipeLineGroups/SignalLineGroups when existing in mutiple drawings";
        _groupPLGChkbox.Size = new System.Drawing.Size(574, 20);
        _groupPLGChkbox.TabIndex = 28;
        _groupPLGChkbox.CheckedChanged += OnGroupPLGChkbox_CheckedChanged;
        // 
        // _updateCalculationsOnProjectLoadChkBox
        // 
        _updateCalculationsOnProjectLoadChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _updateCalculationsOnProjectLoadChkBox.Location = new System.Drawing.Point(0, 95);
        _updateCalculationsOnProjectLoadChkBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
        _updateCalculationsOnProjectLoadChkBox.MinimumSize = new System.Drawing.Size(0, 17);
        _updateCalculationsOnProjectLoadChkBox.Name = "_updateCalculationsOnProjectLoadChkBox";
        _updateCalculationsOnProjectLoadChkBox.Properties.AutoWidth = true;
        _updateCalculationsOnProjectLoadChkBox.Properties.Caption = "ResXX:Update Calculations when loading/updating project";
        _updateCalculationsOnProjectLoadChkBox.Size = new System.Drawing.Size(574, 20);
        _updateCalculationsOnProjectLoadChkBox.TabIndex = 41;
        // 
        // _saveChangesOptionsOnRefresh
        // 
        _saveChangesOptionsOnRefresh.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        _saveChangesOptionsOnRefresh.Dock = System.Windows.Forms.DockStyle.Fill;
        _saveChangesOptionsOnRefresh.Location = new System.Drawing.Point(25, 49);
        _saveChangesOptionsOnRefresh.Margin = new System.Windows.Forms.Padding(25, 3, 0, 3);
        _saveChangesOptionsOnRefresh.Name = "_saveChangesOptionsOnRefresh";
        _saveChangesOptionsOnRefresh.Size = new System.Drawing.Size(549, 20);
        _saveChangesOptionsOnRefresh.TabIndex = 43;
        // 
        // _updateLinkConfigurationsOnProjectLoadChkBox
        // 
        _updateLinkConfigurationsOnProjectLoadChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _updateLinkConfigurationsOnProjectLoadChkBox.Location = new System.Drawing.Point(0, 72);
        _updateLinkConfigurationsOnProjectLoadChkBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
        _updateLinkConfigurationsOnProjectLoadChkBox.MinimumSize = new System.Drawing.Size(0, 17);
        _updateLinkConfigurationsOnProjectLoadChkBox.Name = "_updateLinkConfigurationsOnProjectLoadChkBox";
        _updateLinkConfigurationsOnProjectLoadChkBox.Properties.AutoWidth = true;
        _updateLinkConfigurationsOnProjectLoadChkBox.Properties.Caption = "ResXX:Update Link Configurations when loading/updating project";
        _updateLinkConfigurationsOnProjectLoadChkBox.Size = new System.Drawing.Size(574, 20);
        _updateLinkConfigurationsOnProjectLoadChkBox.TabIndex = 39;
        // 
        // _purgeLocalDataCacheBox
        // 
        _purgeLocalDataCacheBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _purgeLocalDataCacheBox.Location = new System.Drawing.Point(0, 118);
        _purgeLocalDataCacheBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
        _purgeLocalDataCacheBox.MinimumSize = new System.Drawing.Size(0, 17);
        _purgeLocalDataCacheBox.Name = "_purgeLocalDataCacheBox";
        _purgeLocalDataCacheBox.Properties.AutoWidth = true;
        _purgeLocalDataCacheBox.Properties.Caption = "ResXX:Purge Local Data Cache before opening a network project";
        _purgeLocalDataCacheBox.Size = new System.Drawing.Size(574, 20);
        _purgeLocalDataCacheBox.TabIndex = 25;
        _purgeLocalDataCacheBox.CheckedChanged += OnPurgeLocalDataCacheBox_CheckedChanged;
        // 
        // _automaticallyRefreshDataChkBox
        // 
        _automaticallyRefreshDataChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _automaticallyRefreshDataChkBox.Location = new System.Drawing.Point(0, 0);
        _automaticallyRefreshDataChkBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
        _automaticallyRefreshDataChkBox.MinimumSize = new System.Drawing.Size(0, 17);
        _automaticallyRefreshDataChkBox.Name = "_automaticallyRefreshDataChkBox";
        _automaticallyRefreshDataChkBox.Properties.AutoWidth = true;
        _automaticallyRefreshDataChkBox.Properties.Caption = "ResXX:Automatically refresh data";
        _automaticallyRefreshDataChkBox.Size = new System.Drawing.Size(574, 20);
        _automaticallyRefreshDataChkBox.TabIndex = 4;
        // 
        // _noSaveChangesOnRefreshChk
        // 
        _noSaveChangesOnRefreshChk.Dock = System.Windows.Forms.DockStyle.Fill;
        _noSaveChangesOnRefreshChk.Location = new System.Drawing.Point(0, 23);
        _noSaveChangesOnRefreshChk.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
        _noSaveChangesOnRefreshChk.MinimumSize = new System.Drawing.Size(0, 17);
        _noSaveChangesOnRefreshChk.Name = "_noSaveChangesOnRefreshChk";
        _noSaveChangesOnRefreshChk.Properties.AutoWidth = true;
        _noSaveChangesOnRefreshChk.Properties.Caption = "ResXX:Do not show 'Save Changes' dialog when using Refresh button";
        _noSaveChangesOnRefreshChk.Size = new System.Drawing.Size(574, 20);
        _noSaveChangesOnRefreshChk.TabIndex = 4;
        _noSaveChangesOnRefreshChk.CheckedChanged += OnSaveChangesOnRefreshChk_CheckedChanged;
        // 
        // _tlpOthersDelimiter
        // 
        _tlpOthersDelimiter.AutoSize = true;
        _tlpOthersDelimiter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _tlpOthersDelimiter.ColumnCount = 3;
        _tlpOthersDelimiter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpOthersDelimiter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpOthersDelimiter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _tlpOthersDelimiter.Controls.Add(_delimiterTextBox, 1, 0);
        _tlpOthersDelimiter.Controls.Add(_delimiterLbl, 0, 0);
        _tlpOthersDelimiter.Controls.Add(_groupSymbolsChkbox, 0, 1);
        _tlpOthersDelimiter.Controls.Add(_symbolDelimiterLbl, 0, 2);
        _tlpOthersDelimiter.Controls.Add(_symbolDelimiterTextBox, 1, 2);
        _tlpOthersDelimiter.Controls.Add(_enableAutosaveChkBox, 0, 3);
        _tlpOthersDelimiter.Controls.Add(_autosaveIntervalLbl, 0, 4);
        _tlpOthersDelimiter.Controls.Add(_autosaveIntervalEdit, 1, 4);
        _tlpOthersDelimiter.Dock = System.Windows.Forms.DockStyle.Fill;
        _tlpOthersDelimiter.Location = new System.Drawing.Point(0, 164);
        _tlpOthersDelimiter.Margin = new System.Windows.Forms.Padding(0);
        _tlpOthersDelimiter.Name = "_tlpOthersDelimiter";
        _tlpOthersDelimiter.RowCount = 5;
        _tlpOthersDelimiter.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpOthersDelimiter.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpOthersDelimiter.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpOthersDelimiter.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpOthersDelimiter.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpOthersDelimiter.Size = new System.Drawing.Size(574, 76);
        _tlpOthersDelimiter.TabIndex = 44;
        // 
        // _delimiterTextBox
        // 
        _delimiterTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _delimiterTextBox.Location = new System.Drawing.Point(110, 1);
        _delimiterTextBox.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
        _delimiterTextBox.MinimumSize = new System.Drawing.Size(64, 20);
        _delimiterTextBox.Name = "_delimiterTextBox";
        _delimiterTextBox.Size = new System.Drawing.Size(64, 20);
        _delimiterTextBox.TabIndex = 0;
        // 
        // _delimiterLbl
        // 
        _delimiterLbl.Appearance.Options.UseTextOptions = true;
        _delimiterLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _delimiterLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _delimiterLbl.Location = new System.Drawing.Point(0, 3);
        _delimiterLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _delimiterLbl.Name = "_delimiterLbl";
        _delimiterLbl.Padding = new System.Windows.Forms.Padding(25, 1, 0, 0);
        _delimiterLbl.Size = new System.Drawing.Size(104, 18);
        _delimiterLbl.TabIndex = 1;
        _delimiterLbl.Text = "ResXX:Delimiter:";
        // 
        // _enableAutosaveChkBox
        // 
        _tlpOthersDelimiter.SetColumnSpan(_enableAutosaveChkBox, 3);
        _enableAutosaveChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _enableAutosaveChkBox.Location = new System.Drawing.Point(0, 24);
        _enableAutosaveChkBox.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
        _enableAutosaveChkBox.MinimumSize = new System.Drawing.Size(0, 17);
        _enableAutosaveChkBox.Name = "_enableAutosaveChkBox";
        _enableAutosaveChkBox.Properties.AutoWidth = true;
        _enableAutosaveChkBox.Properties.Caption = "Enable Autosave";
        _enableAutosaveChkBox.Size = new System.Drawing.Size(574, 20);
        _enableAutosaveChkBox.TabIndex = 0;
        _enableAutosaveChkBox.CheckedChanged += OnEnableAutosaveCheckedChanged;
        // 
        // _autosaveIntervalLbl
        // 
        _autosaveIntervalLbl.Appearance.Options.UseTextOptions = true;
        _autosaveIntervalLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _autosaveIntervalLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _autosaveIntervalLbl.Location = new System.Drawing.Point(0, 50);
        _autosaveIntervalLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _autosaveIntervalLbl.Name = "_autosaveIntervalLbl";
        _autosaveIntervalLbl.Padding = new System.Windows.Forms.Padding(25, 1, 0, 0);
        _autosaveIntervalLbl.Size = new System.Drawing.Size(65, 23);
        _autosaveIntervalLbl.TabIndex = 1;
        _autosaveIntervalLbl.Text = "Interval:";
        // 
        // _autosaveIntervalEdit
        // 
        _autosaveIntervalEdit.EditValue = new decimal(new int[] { 5, 0, 0, 0 });
        _autosaveIntervalEdit.Location = new System.Drawing.Point(110, 50);
        _autosaveIntervalEdit.Name = "_autosaveIntervalEdit";
        _autosaveIntervalEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        _autosaveIntervalEdit.Properties.IsFloatValue = false;
        _autosaveIntervalEdit.Properties.Mask.EditMask = "N00";
        _autosaveIntervalEdit.Properties.MaxValue = new decimal(new int[] { 60, 0, 0, 0 });
        _autosaveIntervalEdit.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
        _autosaveIntervalEdit.Size = new System.Drawing.Size(64, 20);
        _autosaveIntervalEdit.MinimumSize = new System.Drawing.Size(64, 20);
        _autosaveIntervalEdit.TabIndex = 2;
        // 
        // _groupSymbolsChkbox
        // 
        _tlpOthersDelimiter.SetColumnSpan(_groupSymbolsChkbox, 3);
        _groupSymbolsChkbox.Dock = System.Windows.Forms.DockStyle.Fill;
        _groupSymbolsChkbox.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
        _groupSymbolsChkbox.MinimumSize = new System.Drawing.Size(0, 17);
        _groupSymbolsChkbox.Name = "_groupSymbolsChkbox";
        _groupSymbolsChkbox.Properties.AutoWidth = true;
        _groupSymbolsChkbox.Properties.Caption = "ResXX:Group Symbols when existing in multiple drawings";
        _groupSymbolsChkbox.Size = new System.Drawing.Size(574, 20);
        _groupSymbolsChkbox.TabIndex = 60;
        _groupSymbolsChkbox.CheckedChanged += OnGroupSymbolsChkbox_CheckedChanged;
        // 
        // _symbolDelimiterLbl
        // 
        _symbolDelimiterLbl.Appearance.Options.UseTextOptions = true;
        _symbolDelimiterLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _symbolDelimiterLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _symbolDelimiterLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _symbolDelimiterLbl.Name = "_symbolDelimiterLbl";
        _symbolDelimiterLbl.Padding = new System.Windows.Forms.Padding(25, 1, 0, 0);
        _symbolDelimiterLbl.Size = new System.Drawing.Size(104, 18);
        _symbolDelimiterLbl.TabIndex = 61;
        _symbolDelimiterLbl.Text = "ResXX:Delimiter:";
        // 
        // _symbolDelimiterTextBox
        // 
        _symbolDelimiterTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _symbolDelimiterTextBox.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
        _symbolDelimiterTextBox.MinimumSize = new System.Drawing.Size(64, 20);
        _symbolDelimiterTextBox.Name = "_symbolDelimiterTextBox";
        _symbolDelimiterTextBox.Size = new System.Drawing.Size(64, 20);
        _symbolDelimiterTextBox.TabIndex = 62;
        // 
        // _grpTagConflicts
        // 
        _grpTagConflicts.AutoSize = true;
        _grpTagConflicts.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _grpTagConflicts.Controls.Add(_tlpTagConflicts);
        _grpTagConflicts.Dock = System.Windows.Forms.DockStyle.Fill;
        _grpTagConflicts.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
        _grpTagConflicts.Name = "_grpTagConflicts";
        _grpTagConflicts.Padding = new System.Windows.Forms.Padding(5);
        _grpTagConflicts.Size = new System.Drawing.Size(588, 75);
        _grpTagConflicts.TabIndex = 53;
        _grpTagConflicts.Text = "ResXX:Tag Conflicts";
        // 
        // _tlpTagConflicts
        // 
        _tlpTagConflicts.AutoSize = true;
        _tlpTagConflicts.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _tlpTagConflicts.ColumnCount = 1;
        _tlpTagConflicts.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _tlpTagConflicts.Controls.Add(_executeTagConflictCheckOnProjectLoadChkBox, 0, 0);
        _tlpTagConflicts.Controls.Add(_reloadOtherUsersDataCachesForTagConflictsChkBox, 0, 1);
        _tlpTagConflicts.Controls.Add(_cacheExistingTagsChkBox, 0, 2);
        _tlpTagConflicts.Dock = System.Windows.Forms.DockStyle.Fill;
        _tlpTagConflicts.Location = new System.Drawing.Point(7, 28);
        _tlpTagConflicts.Margin = new System.Windows.Forms.Padding(0);
        _tlpTagConflicts.Name = "_tlpTagConflicts";
        _tlpTagConflicts.RowCount = 3;
        _tlpTagConflicts.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpTagConflicts.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpTagConflicts.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpTagConflicts.Size = new System.Drawing.Size(574, 69);
        _tlpTagConflicts.TabIndex = 0;
        // 
        // _executeTagConflictCheckOnProjectLoadChkBox
        // 
        _executeTagConflictCheckOnProjectLoadChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _executeTagConflictCheckOnProjectLoadChkBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
        _executeTagConflictCheckOnProjectLoadChkBox.MinimumSize = new System.Drawing.Size(0, 17);
        _executeTagConflictCheckOnProjectLoadChkBox.Name = "_executeTagConflictCheckOnProjectLoadChkBox";
        _executeTagConflictCheckOnProjectLoadChkBox.Properties.AutoWidth = true;
        _executeTagConflictCheckOnProjectLoadChkBox.Properties.Caption = "ResXX:Execute Tag Conflict Check when loading project";
        _executeTagConflictCheckOnProjectLoadChkBox.Size = new System.Drawing.Size(574, 20);
        _executeTagConflictCheckOnProjectLoadChkBox.TabIndex = 0;
        // 
        // _reloadOtherUsersDataCachesForTagConflictsChkBox
        // 
        _reloadOtherUsersDataCachesForTagConflictsChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _reloadOtherUsersDataCachesForTagConflictsChkBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
        _reloadOtherUsersDataCachesForTagConflictsChkBox.MinimumSize = new System.Drawing.Size(0, 17);
        _reloadOtherUsersDataCachesForTagConflictsChkBox.Name = "_reloadOtherUsersDataCachesForTagConflictsChkBox";
        _reloadOtherUsersDataCachesForTagConflictsChkBox.Properties.AutoWidth = true;
        _reloadOtherUsersDataCachesForTagConflictsChkBox.Properties.Caption = "ResXX:Reload other users' data caches when refreshing for Tag Conflicts";
        _reloadOtherUsersDataCachesForTagConflictsChkBox.Size = new System.Drawing.Size(574, 20);
        _reloadOtherUsersDataCachesForTagConflictsChkBox.TabIndex = 1;
        // 
        // _cacheExistingTagsChkBox
        // 
        _cacheExistingTagsChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _cacheExistingTagsChkBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
        _cacheExistingTagsChkBox.MinimumSize = new System.Drawing.Size(0, 17);
        _cacheExistingTagsChkBox.Name = "_cacheExistingTagsChkBox";
        _cacheExistingTagsChkBox.Properties.AutoWidth = true;
        _cacheExistingTagsChkBox.Properties.Caption = "ResXX:Reuse existing-tags data";
        _cacheExistingTagsChkBox.Size = new System.Drawing.Size(574, 20);
        _cacheExistingTagsChkBox.TabIndex = 2;
        // 
        // _grpSqlScripting
        // 
        _grpSqlScripting.AutoSize = true;
        _grpSqlScripting.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _grpSqlScripting.Controls.Add(_tlpSqlScripting);
        _grpSqlScripting.Dock = System.Windows.Forms.DockStyle.Fill;
        _grpSqlScripting.Location = new System.Drawing.Point(0, 663);
        _grpSqlScripting.Margin = new System.Windows.Forms.Padding(0);
        _grpSqlScripting.Name = "_grpSqlScripting";
        _grpSqlScripting.Padding = new System.Windows.Forms.Padding(5);
        _grpSqlScripting.Size = new System.Drawing.Size(588, 55);
        _grpSqlScripting.TabIndex = 52;
        _grpSqlScripting.Text = "ResXX:SQL Scripting";
        // 
        // _tlpSqlScripting
        // 
        _tlpSqlScripting.AutoSize = true;
        _tlpSqlScripting.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _tlpSqlScripting.ColumnCount = 1;
        _tlpSqlScripting.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        _tlpSqlScripting.Controls.Add(_runSqlScriptsChkBox, 0, 0);
        _tlpSqlScripting.Dock = System.Windows.Forms.DockStyle.Fill;
        _tlpSqlScripting.Location = new System.Drawing.Point(7, 28);
        _tlpSqlScripting.Margin = new System.Windows.Forms.Padding(0);
        _tlpSqlScripting.Name = "_tlpSqlScripting";
        _tlpSqlScripting.RowCount = 1;
        _tlpSqlScripting.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        _tlpSqlScripting.Size = new System.Drawing.Size(574, 20);
        _tlpSqlScripting.TabIndex = 0;
        // 
        // _runSqlScriptsChkBox
        // 
        _runSqlScriptsChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _runSqlScriptsChkBox.Location = new System.Drawing.Point(0, 0);
        _runSqlScriptsChkBox.Margin = new System.Windows.Forms.Padding(0);
        _runSqlScriptsChkBox.MinimumSize = new System.Drawing.Size(0, 17);
        _runSqlScriptsChkBox.Name = "_runSqlScriptsChkBox";
        _runSqlScriptsChkBox.Properties.AutoWidth = true;
        _runSqlScriptsChkBox.Properties.Caption = "ResXX:Run SQL Scripts when loading project";
        _runSqlScriptsChkBox.Size = new System.Drawing.Size(574, 20);
        _runSqlScriptsChkBox.TabIndex = 45;
        // 
        // _npoTabPage
        // 
        _npoTabPage.Controls.Add(_npoTableLayoutPanel);
        _npoTabPage.Name = "_npoTabPage";
        _npoTabPage.Padding = new System.Windows.Forms.Padding(5);
        _npoTabPage.Size = new System.Drawing.Size(598, 636);
        _npoTabPage.Text = "ResXX:Not placed objects";
        // 
        // _npoTableLayoutPanel
        // 
        _npoTableLayoutPanel.AutoSize = true;
        _npoTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _npoTableLayoutPanel.ColumnCount = 1;
        _npoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _npoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _npoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _npoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _npoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _npoTableLayoutPanel.Controls.Add(_grpNPOColors, 0, 0);
        _npoTableLayoutPanel.Controls.Add(_grpNPOOthers, 0, 1);
        _npoTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        _npoTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
        _npoTableLayoutPanel.Name = "_npoTableLayoutPanel";
        _npoTableLayoutPanel.RowCount = 3;
        _npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _npoTableLayoutPanel.Size = new System.Drawing.Size(588, 626);
        _npoTableLayoutPanel.TabIndex = 0;
        // 
        // _grpNPOColors
        // 
        _grpNPOColors.AutoSize = true;
        _grpNPOColors.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _grpNPOColors.Controls.Add(_tlpNPOColors);
        _grpNPOColors.Dock = System.Windows.Forms.DockStyle.Fill;
        _grpNPOColors.Location = new System.Drawing.Point(0, 0);
        _grpNPOColors.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
        _grpNPOColors.Name = "_grpNPOColors";
        _grpNPOColors.Padding = new System.Windows.Forms.Padding(5);
        _grpNPOColors.Size = new System.Drawing.Size(588, 163);
        _grpNPOColors.TabIndex = 34;
        _grpNPOColors.Text = "ResXX:Colors";
        // 
        // _tlpNPOColors
        // 
        _tlpNPOColors.AutoSize = true;
        _tlpNPOColors.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _tlpNPOColors.ColumnCount = 3;
        _tlpNPOColors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _tlpNPOColors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpNPOColors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpNPOColors.Controls.Add(_gnpoNiColorBtn, 2, 3);
        _tlpNPOColors.Controls.Add(_ngnpoNiColorBtn, 2, 2);
        _tlpNPOColors.Controls.Add(_gnpoNiColorLbl, 1, 3);
        _tlpNPOColors.Controls.Add(_ngnpoNiColorLbl, 1, 2);
        _tlpNPOColors.Controls.Add(_gnpoNiLbl, 0, 3);
        _tlpNPOColors.Controls.Add(_ngnpoNiLbl, 0, 2);
        _tlpNPOColors.Controls.Add(_ngnpoLbl, 0, 0);
        _tlpNPOColors.Controls.Add(_ngnpoColorLbl, 1, 0);
        _tlpNPOColors.Controls.Add(_ngnpoColorBtn, 2, 0);
        _tlpNPOColors.Controls.Add(_gnpoLbl, 0, 1);
        _tlpNPOColors.Controls.Add(_gnpoColorLbl, 1, 1);
        _tlpNPOColors.Controls.Add(_gnpoColorBtn, 2, 1);
        _tlpNPOColors.Dock = System.Windows.Forms.DockStyle.Fill;
        _tlpNPOColors.Location = new System.Drawing.Point(7, 28);
        _tlpNPOColors.Name = "_tlpNPOColors";
        _tlpNPOColors.RowCount = 4;
        _tlpNPOColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpNPOColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpNPOColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpNPOColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _tlpNPOColors.Size = new System.Drawing.Size(574, 128);
        _tlpNPOColors.TabIndex = 0;
        // 
        // _gnpoNiColorBtn
        // 
        _gnpoNiColorBtn.AutoSize = true;
        _gnpoNiColorBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _gnpoNiColorBtn.Location = new System.Drawing.Point(545, 99);
        _gnpoNiColorBtn.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
        _gnpoNiColorBtn.MinimumSize = new System.Drawing.Size(29, 29);
        _gnpoNiColorBtn.Name = "_gnpoNiColorBtn";
        _gnpoNiColorBtn.Size = new System.Drawing.Size(29, 29);
        _gnpoNiColorBtn.TabIndex = 39;
        _gnpoNiColorBtn.Text = "...";
        _gnpoNiColorBtn.Click += OnGnpoNiColorBtn_Click;
        // 
        // _ngnpoNiColorBtn
        // 
        _ngnpoNiColorBtn.AutoSize = true;
        _ngnpoNiColorBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _ngnpoNiColorBtn.Location = new System.Drawing.Point(545, 67);
        _ngnpoNiColorBtn.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
        _ngnpoNiColorBtn.MinimumSize = new System.Drawing.Size(29, 29);
        _ngnpoNiColorBtn.Name = "_ngnpoNiColorBtn";
        _ngnpoNiColorBtn.Size = new System.Drawing.Size(29, 29);
        _ngnpoNiColorBtn.TabIndex = 38;
        _ngnpoNiColorBtn.Text = "...";
        _ngnpoNiColorBtn.Click += OnNgnpoNiColorBtn_Click;
        // 
        // _gnpoNiColorLbl
        // 
        _gnpoNiColorLbl.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
        _gnpoNiColorLbl.Appearance.Options.UseBackColor = true;
        _gnpoNiColorLbl.BorderStyle = BorderStyles.Style3D;
        _gnpoNiColorLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _gnpoNiColorLbl.Location = new System.Drawing.Point(502, 99);
        _gnpoNiColorLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _gnpoNiColorLbl.MinimumSize = new System.Drawing.Size(40, 21);
        _gnpoNiColorLbl.Name = "_gnpoNiColorLbl";
        _gnpoNiColorLbl.Size = new System.Drawing.Size(40, 29);
        _gnpoNiColorLbl.TabIndex = 37;
        _gnpoNiColorLbl.Click += OnGnpoNiColorBtn_Click;
        // 
        // _ngnpoNiColorLbl
        // 
        _ngnpoNiColorLbl.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
        _ngnpoNiColorLbl.Appearance.Options.UseBackColor = true;
        _ngnpoNiColorLbl.BorderStyle = BorderStyles.Style3D;
        _ngnpoNiColorLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _ngnpoNiColorLbl.Location = new System.Drawing.Point(502, 67);
        _ngnpoNiColorLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _ngnpoNiColorLbl.MinimumSize = new System.Drawing.Size(40, 21);
        _ngnpoNiColorLbl.Name = "_ngnpoNiColorLbl";
        _ngnpoNiColorLbl.Size = new System.Drawing.Size(40, 29);
        _ngnpoNiColorLbl.TabIndex = 36;
        _ngnpoNiColorLbl.Click += OnNgnpoNiColorBtn_Click;
        // 
        // _gnpoNiLbl
        // 
        _gnpoNiLbl.AllowHtmlString = true;
        _gnpoNiLbl.Appearance.Options.UseTextOptions = true;
        _gnpoNiLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _gnpoNiLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _gnpoNiLbl.Location = new System.Drawing.Point(0, 99);
        _gnpoNiLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _gnpoNiLbl.MinimumSize = new System.Drawing.Size(0, 26);
        _gnpoNiLbl.Name = "_gnpoNiLbl";
        _gnpoNiLbl.Size = new System.Drawing.Size(499, 29);
        _gnpoNiLbl.TabIndex = 35;
        _gnpoNiLbl.Text = "ResXX:Objects with graphic not imported yet (GNPO)";
        // 
        // _ngnpoNiLbl
        // 
        _ngnpoNiLbl.AllowHtmlString = true;
        _ngnpoNiLbl.Appearance.Options.UseTextOptions = true;
        _ngnpoNiLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _ngnpoNiLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _ngnpoNiLbl.Location = new System.Drawing.Point(0, 67);
        _ngnpoNiLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
        _ngnpoNiLbl.MinimumSize = new System.Drawing.Size(0, 26);
        _ngnpoNiLbl.Name = "_ngnpoNiLbl";
        _ngnpoNiLbl.Size = new System.Drawing.Size(499, 26);
        _ngnpoNiLbl.TabIndex = 34;
        _ngnpoNiLbl.Text = "ResXX:Objects without graphic not imported yet (NGNPO)";
        // 
        // _ngnpoLbl
        // 
        _ngnpoLbl.AllowHtmlString = true;
        _ngnpoLbl.Appearance.Options.UseTextOptions = true;
        _ngnpoLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _ngnpoLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _ngnpoLbl.Location = new System.Drawing.Point(0, 3);
        _ngnpoLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
        _ngnpoLbl.MinimumSize = new System.Drawing.Size(0, 26);
        _ngnpoLbl.Name = "_ngnpoLbl";
        _ngnpoLbl.Size = new System.Drawing.Size(499, 26);
        _ngnpoLbl.TabIndex = 25;
        _ngnpoLbl.Text = "ResXX:Objects without graphic (NGNPO)";
        // 
        // _ngnpoColorLbl
        // 
        _ngnpoColorLbl.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
        _ngnpoColorLbl.Appearance.Options.UseBackColor = true;
        _ngnpoColorLbl.BorderStyle = BorderStyles.Style3D;
        _ngnpoColorLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _ngnpoColorLbl.Location = new System.Drawing.Point(502, 3);
        _ngnpoColorLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _ngnpoColorLbl.MinimumSize = new System.Drawing.Size(40, 21);
        _ngnpoColorLbl.Name = "_ngnpoColorLbl";
        _ngnpoColorLbl.Size = new System.Drawing.Size(40, 29);
        _ngnpoColorLbl.TabIndex = 26;
        _ngnpoColorLbl.Click += OnNgnpoColorBtn_Click;
        // 
        // _ngnpoColorBtn
        // 
        _ngnpoColorBtn.AutoSize = true;
        _ngnpoColorBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _ngnpoColorBtn.Location = new System.Drawing.Point(545, 3);
        _ngnpoColorBtn.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
        _ngnpoColorBtn.MinimumSize = new System.Drawing.Size(29, 29);
        _ngnpoColorBtn.Name = "_ngnpoColorBtn";
        _ngnpoColorBtn.Size = new System.Drawing.Size(29, 29);
        _ngnpoColorBtn.TabIndex = 27;
        _ngnpoColorBtn.Text = "...";
        _ngnpoColorBtn.Click += OnNgnpoColorBtn_Click;
        // 
        // _gnpoLbl
        // 
        _gnpoLbl.AllowHtmlString = true;
        _gnpoLbl.Appearance.Options.UseTextOptions = true;
        _gnpoLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _gnpoLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _gnpoLbl.Location = new System.Drawing.Point(0, 35);
        _gnpoLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _gnpoLbl.MinimumSize = new System.Drawing.Size(0, 26);
        _gnpoLbl.Name = "_gnpoLbl";
        _gnpoLbl.Size = new System.Drawing.Size(499, 29);
        _gnpoLbl.TabIndex = 31;
        _gnpoLbl.Text = "ResXX:Objects with graphic (GNPO)";
        // 
        // _gnpoColorLbl
        // 
        _gnpoColorLbl.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
        _gnpoColorLbl.Appearance.Options.UseBackColor = true;
        _gnpoColorLbl.BorderStyle = BorderStyles.Style3D;
        _gnpoColorLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _gnpoColorLbl.Location = new System.Drawing.Point(502, 35);
        _gnpoColorLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
        _gnpoColorLbl.MinimumSize = new System.Drawing.Size(40, 21);
        _gnpoColorLbl.Name = "_gnpoColorLbl";
        _gnpoColorLbl.Size = new System.Drawing.Size(40, 29);
        _gnpoColorLbl.TabIndex = 32;
        _gnpoColorLbl.Click += OnGnpoColorBtn_Click;
        // 
        // _gnpoColorBtn
        // 
        _gnpoColorBtn.AutoSize = true;
        _gnpoColorBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _gnpoColorBtn.Location = new System.Drawing.Point(545, 35);
        _gnpoColorBtn.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
        _gnpoColorBtn.MinimumSize = new System.Drawing.Size(29, 29);
        _gnpoColorBtn.Name = "_gnpoColorBtn";
        _gnpoColorBtn.Size = new System.Drawing.Size(29, 29);
        _gnpoColorBtn.TabIndex = 33;
        _gnpoColorBtn.Text = "...";
        _gnpoColorBtn.Click += OnGnpoColorBtn_Click;
        // 
        // _grpNPOOthers
        // 
        _grpNPOOthers.AutoSize = true;
        _grpNPOOthers.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _grpNPOOthers.Controls.Add(_tlpNPOOthers);
        _grpNPOOthers.Dock = System.Windows.Forms.DockStyle.Fill;
        _grpNPOOthers.Location = new System.Drawing.Point(0, 168);
        _grpNPOOthers.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
        _grpNPOOthers.Name = "_grpNPOOthers";
        _grpNPOOthers.Padding = new System.Windows.Forms.Padding(5);
        _grpNPOOthers.Size = new System.Drawing.Size(588, 55);
        _grpNPOOthers.TabIndex = 35;
        _grpNPOOthers.Text = "ResXX:Others";
        // 
        // _tlpNPOOthers
        // 
        _tlpNPOOthers.AutoSize = true;
        _tlpNPOOthers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _tlpNPOOthers.ColumnCount = 1;
        _tlpNPOOthers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        _tlpNPOOthers.Controls.Add(_openAssignTagOnNPOCreationChkBox, 0, 0);
        _tlpNPOOthers.Dock = System.Windows.Forms.DockStyle.Fill;
        _tlpNPOOthers.Location = new System.Drawing.Point(7, 28);
        _tlpNPOOthers.Name = "_tlpNPOOthers";
        _tlpNPOOthers.RowCount = 1;
        _tlpNPOOthers.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        _tlpNPOOthers.Size = new System.Drawing.Size(574, 20);
        _tlpNPOOthers.TabIndex = 0;
        // 
        // _openAssignTagOnNPOCreationChkBox
        // 
        _openAssignTagOnNPOCreationChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _openAssignTagOnNPOCreationChkBox.Location = new System.Drawing.Point(0, 0);
        _openAssignTagOnNPOCreationChkBox.Margin = new System.Windows.Forms.Padding(0);
        _openAssignTagOnNPOCreationChkBox.MinimumSize = new System.Drawing.Size(0, 17);
        _openAssignTagOnNPOCreationChkBox.Name = "_openAssignTagOnNPOCreationChkBox";
        _openAssignTagOnNPOCreationChkBox.Properties.AutoWidth = true;
        _openAssignTagOnNPOCreationChkBox.Properties.Caption = "ResXX:Open \"Assign Tag\" dialog when not placed object is created";
        _openAssignTagOnNPOCreationChkBox.Size = new System.Drawing.Size(574, 20);
        _openAssignTagOnNPOCreationChkBox.TabIndex = 29;
        // 
        // _msgTabPage
        // 
        _msgTabPage.Controls.Add(_msgTableLayoutPanel);
        _msgTabPage.Name = "_msgTabPage";
        _msgTabPage.Padding = new System.Windows.Forms.Padding(5);
        _msgTabPage.Size = new System.Drawing.Size(598, 636);
        _msgTabPage.Text = "ResXX:Messages";
        // 
        // _msgTableLayoutPanel
        // 
        _msgTableLayoutPanel.AutoSize = true;
        _msgTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _msgTableLayoutPanel.ColumnCount = 1;
        _msgTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _msgTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _msgTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _msgTableLayoutPanel.Controls.Add(_grpSuppressedMsg, 0, 0);
        _msgTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        _msgTableLayoutPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        _msgTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
        _msgTableLayoutPanel.Name = "_msgTableLayoutPanel";
        _msgTableLayoutPanel.RowCount = 2;
        _msgTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _msgTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _msgTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _msgTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _msgTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _msgTableLayoutPanel.Size = new System.Drawing.Size(588, 626);
        _msgTableLayoutPanel.TabIndex = 0;
        // 
        // _grpSuppressedMsg
        // 
        _grpSuppressedMsg.AutoSize = true;
        _grpSuppressedMsg.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _grpSuppressedMsg.Controls.Add(_tlpSuppressedMsg);
        _grpSuppressedMsg.Dock = System.Windows.Forms.DockStyle.Fill;
        _grpSuppressedMsg.Location = new System.Drawing.Point(0, 0);
        _grpSuppressedMsg.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
        _grpSuppressedMsg.Name = "_grpSuppressedMsg";
        _grpSuppressedMsg.Padding = new System.Windows.Forms.Padding(5);
        _grpSuppressedMsg.Size = new System.Drawing.Size(588, 61);
        _grpSuppressedMsg.TabIndex = 3;
        _grpSuppressedMsg.Text = "ResXX:Suppressed messages:";
        // 
        // _tlpSuppressedMsg
        // 
        _tlpSuppressedMsg.AutoSize = true;
        _tlpSuppressedMsg.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _tlpSuppressedMsg.ColumnCount = 2;
        _tlpSuppressedMsg.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tlpSuppressedMsg.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _tlpSuppressedMsg.Controls.Add(_chkMsgNpo, 0, 0);
        _tlpSuppressedMsg.Controls.Add(_lblMsgNpo, 1, 0);
        _tlpSuppressedMsg.Dock = System.Windows.Forms.DockStyle.Fill;
        _tlpSuppressedMsg.Location = new System.Drawing.Point(7, 28);
        _tlpSuppressedMsg.Name = "_tlpSuppressedMsg";
        _tlpSuppressedMsg.RowCount = 1;
        _tlpSuppressedMsg.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _tlpSuppressedMsg.Size = new System.Drawing.Size(574, 26);
        _tlpSuppressedMsg.TabIndex = 0;
        // 
        // _chkMsgNpo
        // 
        _chkMsgNpo.Dock = System.Windows.Forms.DockStyle.Fill;
        _chkMsgNpo.Location = new System.Drawing.Point(0, 0);
        _chkMsgNpo.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
        _chkMsgNpo.MaximumSize = new System.Drawing.Size(23, 23);
        _chkMsgNpo.MinimumSize = new System.Drawing.Size(23, 23);
        _chkMsgNpo.Name = "_chkMsgNpo";
        _chkMsgNpo.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        _chkMsgNpo.Properties.Appearance.Options.UseFont = true;
        _chkMsgNpo.Properties.Caption = "ResXX:";
        _chkMsgNpo.Size = new System.Drawing.Size(23, 23);
        _chkMsgNpo.TabIndex = 1;
        // 
        // _lblMsgNpo
        // 
        _lblMsgNpo.Appearance.Options.UseTextOptions = true;
        _lblMsgNpo.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
        _lblMsgNpo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
        _lblMsgNpo.Dock = System.Windows.Forms.DockStyle.Fill;
        _lblMsgNpo.Location = new System.Drawing.Point(23, 0);
        _lblMsgNpo.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
        _lblMsgNpo.Name = "_lblMsgNpo";
        _lblMsgNpo.Size = new System.Drawing.Size(551, 23);
        _lblMsgNpo.TabIndex = 2;
        _lblMsgNpo.Text = "ResXX:Please be aware that ... to a specific drawing.";
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.AutoSize = true;
        tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        tableLayoutPanel1.ColumnCount = 3;
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel1.Controls.Add(_tabControl, 0, 0);
        tableLayoutPanel1.Controls.Add(_okBtn, 1, 1);
        tableLayoutPanel1.Controls.Add(_cancelBtn, 2, 1);
        tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
        tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
        tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 2;
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        tableLayoutPanel1.Size = new System.Drawing.Size(600, 770);
        tableLayoutPanel1.TabIndex = 4;
        // 
        // SettingsForm
        // 
        Appearance.Options.UseFont = true;
        AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        ClientSize = new System.Drawing.Size(620, 969);
        Controls.Add(tableLayoutPanel1);
        DoubleBuffered = true;
        Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
        IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("SettingsForm.IconOptions.Icon")));
        HelpButton = true;
        IconOptions.ShowIcon = false;
        Margin = new System.Windows.Forms.Padding(2);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "SettingsForm";
        Padding = new System.Windows.Forms.Padding(10);
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "Settings";
        Load += OnLoad;
        HelpRequested += OnSettingsForm_HelpRequested;
        HelpButtonClicked += OnSettingsForm_HelpButtonClicked;
        ((System.ComponentModel.ISupportInitialize)(_tabControl)).EndInit();
        _tabControl.ResumeLayout(false);
        _generalTabPage.ResumeLayout(false);
        _generalTabPage.PerformLayout();
        _generalTableLayoutPanelChk.ResumeLayout(false);
        _generalTableLayoutPanelChk.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_grpColors)).EndInit();
        _grpColors.ResumeLayout(false);
        _grpColors.PerformLayout();
        _tplColors.ResumeLayout(false);
        _tplColors.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_grpAutoCADVersion)).EndInit();
        _grpAutoCADVersion.ResumeLayout(false);
        _grpAutoCADVersion.PerformLayout();
        _tlpAutoCADVersion.ResumeLayout(false);
        _tlpAutoCADVersion.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_v2027RadioBtn.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_v2022RadioBtn.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_v2023RadioBtn.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_v2024RadioBtn.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_v2025RadioBtn.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_v2026RadioBtn.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_grpDwgTrueView)).EndInit();
        _grpDwgTrueView.ResumeLayout(false);
        _grpDwgTrueView.PerformLayout();
        _tlpDwgTrueView.ResumeLayout(false);
        _tlpDwgTrueView.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_dwgTrueViewPathEdit.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_grpSelListBehaviour)).EndInit();
        _grpSelListBehaviour.ResumeLayout(false);
        _grpSelListBehaviour.PerformLayout();
        _tlpSelListBehaviour.ResumeLayout(false);
        _tlpSelListBehaviour.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_autocompleteNoRadioBtn.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_autocompleteYesRadioBtn.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_restrictNoRadioBtn.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_restrictYesRadioBtn.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_grpOthers)).EndInit();
        _grpOthers.ResumeLayout(false);
        _grpOthers.PerformLayout();
        _tlpOthers.ResumeLayout(false);
        _tlpOthers.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_groupPLGChkbox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_updateCalculationsOnProjectLoadChkBox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_grpTagConflicts)).EndInit();
        _grpTagConflicts.ResumeLayout(false);
        _grpTagConflicts.PerformLayout();
        _tlpTagConflicts.ResumeLayout(false);
        _tlpTagConflicts.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_executeTagConflictCheckOnProjectLoadChkBox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_reloadOtherUsersDataCachesForTagConflictsChkBox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_cacheExistingTagsChkBox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_saveChangesOptionsOnRefresh.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_updateLinkConfigurationsOnProjectLoadChkBox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_purgeLocalDataCacheBox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_automaticallyRefreshDataChkBox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_noSaveChangesOnRefreshChk.Properties)).EndInit();
        _tlpOthersDelimiter.ResumeLayout(false);
        _tlpOthersDelimiter.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_delimiterTextBox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_autosaveIntervalEdit.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_enableAutosaveChkBox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_groupSymbolsChkbox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_symbolDelimiterTextBox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_grpSqlScripting)).EndInit();
        _grpSqlScripting.ResumeLayout(false);
        _grpSqlScripting.PerformLayout();
        _tlpSqlScripting.ResumeLayout(false);
        _tlpSqlScripting.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_runSqlScriptsChkBox.Properties)).EndInit();
        _npoTabPage.ResumeLayout(false);
        _npoTabPage.PerformLayout();
        _npoTableLayoutPanel.ResumeLayout(false);
        _npoTableLayoutPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_grpNPOColors)).EndInit();
        _grpNPOColors.ResumeLayout(false);
        _grpNPOColors.PerformLayout();
        _tlpNPOColors.ResumeLayout(false);
        _tlpNPOColors.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_grpNPOOthers)).EndInit();
        _grpNPOOthers.ResumeLayout(false);
        _grpNPOOthers.PerformLayout();
        _tlpNPOOthers.ResumeLayout(false);
        _tlpNPOOthers.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_openAssignTagOnNPOCreationChkBox.Properties)).EndInit();
        _msgTabPage.ResumeLayout(false);
        _msgTabPage.PerformLayout();
        _msgTableLayoutPanel.ResumeLayout(false);
        _msgTableLayoutPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_grpSuppressedMsg)).EndInit();
        _grpSuppressedMsg.ResumeLayout(false);
        _grpSuppressedMsg.PerformLayout();
        _tlpSuppressedMsg.ResumeLayout(false);
        _tlpSuppressedMsg.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_chkMsgNpo.Properties)).EndInit();
        tableLayoutPanel1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(behaviorManager1)).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
    #endregion
}
