using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup;

public partial class PlantProjectSetupControlBoltCalculationLengthContent : XtraFormWithHelpButton
{
    private void InitializeComponent()
    {
        components = new Container();
        DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
        DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
        DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
        DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
        DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
        DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
        DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
        DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
        DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
        DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
        DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions3 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
        DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
        DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
        DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
        DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
        _scLengthContent = new DevExpress.XtraEditors.SplitContainerControl();
        _gcStandards = new DevExpress.XtraEditors.GroupControl();
        _lpStandards = new TableLayoutPanel();
        _tlStandards = new DevExpress.XtraTreeList.TreeList();
        _spacerColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
        _tcStandardsMainColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
        _tcStandardsUnitOrIsBoltColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
        _tcWeightUnitColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
        _tcStandardsCommentColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
        _tlStandardTreeActionColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
        _bmStandardsPopup = new DevExpress.XtraBars.BarManager(components);
        barDockControlTop = new DevExpress.XtraBars.BarDockControl();
        barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
        barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
        barDockControlRight = new DevExpress.XtraBars.BarDockControl();
        _bbStandardsExport = new DevExpress.XtraBars.BarButtonItem();
        _bbStandardsImport = new DevExpress.XtraBars.BarButtonItem();
        _ttStandards = new DevExpress.Utils.ToolTipController(components);
        _beStandardsPartTypeEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
        _beStandardsStandardEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
        repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
        repositoryItemMemoExEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
        repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
        repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
        _tbStandards = new CategoryPropertySetupColumnToolbar();
        _gcLength = new DevExpress.XtraEditors.GroupControl();
        _lpLength = new TableLayoutPanel();
        _dgLength = new DevExpress.XtraGrid.GridControl();
        _gvLength = new DevExpress.XtraGrid.Views.Grid.GridView();
        _dgLengthSizeNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
        _gvLengthSizeKeyLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
        _dgLengthLengthColumn = new DevExpress.XtraGrid.Columns.GridColumn();
        _gvLengthLengthEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        _dgLengthWeightColumn = new DevExpress.XtraGrid.Columns.GridColumn();
        _gvLengthWeightEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        _ttLength = new DevExpress.Utils.ToolTipController(components);
        _tbLength = new CategoryPropertySetupColumnToolbar();
        buttonEdit1 = new DevExpress.XtraEditors.ButtonEdit();
        _pmStandardsPopup = new DevExpress.XtraBars.PopupMenu(components);
        ((ISupportInitialize)_scLengthContent).BeginInit();
        _scLengthContent.SuspendLayout();
        ((ISupportInitialize)_gcStandards).BeginInit();
        _gcStandards.SuspendLayout();
        _lpStandards.SuspendLayout();
        ((ISupportInitialize)_tlStandards).BeginInit();
        ((ISupportInitialize)_bmStandardsPopup).BeginInit();
        ((ISupportInitialize)_beStandardsPartTypeEdit).BeginInit();
        ((ISupportInitialize)_beStandardsStandardEdit).BeginInit();
        ((ISupportInitialize)repositoryItemLookUpEdit1).BeginInit();
        ((ISupportInitialize)repositoryItemMemoExEdit1).BeginInit();
        ((ISupportInitialize)repositoryItemButtonEdit1).BeginInit();
        ((ISupportInitialize)repositoryItemTextEdit1).BeginInit();
        ((ISupportInitialize)repositoryItemCheckEdit1).BeginInit();
        ((ISupportInitialize)_gcLength).BeginInit();
        _gcLength.SuspendLayout();
        _lpLength.SuspendLayout();
        ((ISupportInitialize)_dgLength).BeginInit();
        ((ISupportInitialize)_gvLength).BeginInit();
        ((ISupportInitialize)_gvLengthSizeKeyLookup).BeginInit();
        ((ISupportInitialize)_gvLengthLengthEdit).BeginInit();
        ((ISupportInitialize)_gvLengthWeightEdit).BeginInit();
        ((ISupportInitialize)buttonEdit1.Properties).BeginInit();
        ((ISupportInitialize)_pmStandardsPopup).BeginInit();
        SuspendLayout();
        // 
        // _scLengthContent
        // 
        _scLengthContent.Dock = DockStyle.Fill;
        _scLengthContent.Location = new Point(0, 0);
        _scLengthContent.Margin = new Padding(0);
        _scLengthContent.Name = "_scLengthContent";
        _scLengthContent.Panel1.Controls.Add(_gcStandards);
        _scLengthContent.Panel1.Padding = new Padding(0, 0, 5, 0);
        _scLengthContent.Panel1.Text = "Panel1";
        _scLengthContent.Panel2.Controls.Add(_gcLength);
        _scLengthContent.Panel2.Padding = new Padding(5, 0, 0, 0);
        _scLengthContent.Panel2.Text = "Panel2";
        _scLengthContent.Size = new Size(778, 560);
        _scLengthContent.SplitterPosition = 531;
        _scLengthContent.TabIndex = 0;
        _scLengthContent.Text = "splitContainerControl1";
        // 
        // _gcStandards
        // 
        _gcStandards.AutoSize = true;
        _gcStandards.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _gcStandards.Controls.Add(_lpStandards);
        _gcStandards.Dock = DockStyle.Fill;
        _gcStandards.Location = new Point(0, 0);
        _gcStandards.Margin = new Padding(0);
        _gcStandards.Name = "_gcStandards";
        _gcStandards.Padding = new Padding(10);
        _gcStandards.Size = new Size(526, 560);
        _gcStandards.TabIndex = 0;
        _gcStandards.Text = "Types && Standards";
        // 
        // _lpStandards
        // 
        _lpStandards.AutoSize = true;
        _lpStandards.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _lpStandards.ColumnCount = 1;
        _lpStandards.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _lpStandards.Controls.Add(_tlStandards, 0, 1);
        _lpStandards.Controls.Add(_tbStandards, 0, 0);
        _lpStandards.Dock = DockStyle.Fill;
        _lpStandards.Location = new Point(12, 30);
        _lpStandards.Margin = new Padding(0);
        _lpStandards.Name = "_lpStandards";
        _lpStandards.RowCount = 2;
        _lpStandards.RowStyles.Add(new RowStyle());
        _lpStandards.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _lpStandards.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        _lpStandards.Size = new Size(502, 518);
        _lpStandards.TabIndex = 0;
        // 
        // _tlStandards
        // 
        _tlStandards.AutoFillColumn = _spacerColumn;
        _tlStandards.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { _tcStandardsMainColumn, _tcStandardsUnitOrIsBoltColumn, _tcWeightUnitColumn, _tcStandardsCommentColumn, _spacerColumn, _tlStandardTreeActionColumn });
        _tlStandards.Dock = DockStyle.Fill;
        _tlStandards.Location = new Point(0, 24);
        _tlStandards.Margin = new Padding(0);
        _tlStandards.MenuManager = _bmStandardsPopup;
        _tlStandards.Name = "_tlStandards";
        _tlStandards.OptionsFilter.ExpandNodesOnFiltering = true;
        _tlStandards.OptionsFilter.ShowAllValuesInFilterPopup = true;
        _tlStandards.OptionsFind.AllowIncrementalSearch = true;
        _tlStandards.OptionsFind.AlwaysVisible = true;
        _tlStandards.OptionsFind.ExpandNodesOnIncrementalSearch = true;
        _tlStandards.OptionsFind.FindMode = DevExpress.XtraTreeList.FindMode.Always;
        _tlStandards.OptionsMenu.EnableColumnMenu = false;
        _tlStandards.OptionsMenu.EnableFooterMenu = false;
        _tlStandards.OptionsSelection.EnableAppearanceFocusedCell = false;
        _tlStandards.OptionsSelection.KeepSelectedOnClick = false;
        _tlStandards.OptionsSelection.MultiSelect = true;
        _tlStandards.OptionsSelection.UseIndicatorForSelection = true;
        _tlStandards.OptionsView.BestFitMaxNodeCount = 3;
        _tlStandards.OptionsView.BestFitMode = DevExpress.XtraTreeList.TreeListBestFitMode.Full;
        _tlStandards.OptionsView.BestFitNodes = DevExpress.XtraTreeList.TreeListBestFitNodes.FocusedNode;
        _tlStandards.OptionsView.ShowBandsMode = DevExpress.Utils.DefaultBoolean.False;
        _tlStandards.OptionsView.ShowColumns = false;
        _tlStandards.OptionsView.ShowHorzLines = false;
        _tlStandards.OptionsView.ShowIndicator = false;
        _tlStandards.OptionsView.ShowVertLines = false;
        _tlStandards.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { _beStandardsPartTypeEdit, _beStandardsStandardEdit, repositoryItemLookUpEdit1, repositoryItemMemoExEdit1, repositoryItemButtonEdit1, repositoryItemTextEdit1, repositoryItemCheckEdit1 });
        _tlStandards.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedRow;
        _tlStandards.Size = new Size(502, 494);
        _tlStandards.TabIndex = 0;
        _tlStandards.ToolTipController = _ttStandards;
        _tlStandards.CustomNodeCellEdit += OnStandards_CustomNodeCellEdit;
        _tlStandards.NodeCellStyle += OnStandards_NodeCellStyle;
        _tlStandards.BeforeExpand += OnStandards_BeforeExpand;
        _tlStandards.BeforeCollapse += OnStandards_BeforeCollapse;
        _tlStandards.AfterExpand += OnStandards_AfterExpand;
        _tlStandards.FocusedNodeChanged += OnTreeList_FocusedNodeChanged;
        _tlStandards.SelectionChanged += OnTreeList_SelectionChanged;
        _tlStandards.ShownEditor += OnStandards_ShownEditor;
        _tlStandards.CustomDrawNodeCell += OnStandards_CustomDrawNodeCell;
        _tlStandards.ShowingEditor += OnStandards_ShowingEditor;
        _tlStandards.MouseUp += OnTreeList_MouseUp;
        _tlStandards.OptionsMenu.ShowExpandCollapseItems = false;
        // 
        // _spacerColumn
        // 
        _spacerColumn.Caption = "treeListColumn1";
        _spacerColumn.FieldName = "_spacerColumn";
        _spacerColumn.Name = "_spacerColumn";
        _spacerColumn.OptionsColumn.AllowEdit = false;
        _spacerColumn.OptionsColumn.AllowFocus = false;
        _spacerColumn.OptionsColumn.ShowInExpressionEditor = false;
        _spacerColumn.Visible = true;
        _spacerColumn.VisibleIndex = 4;
        _spacerColumn.Width = 117;
        // 
        // _tcStandardsMainColumn
        // 
        _tcStandardsMainColumn.Caption = "tcStandardsMainColumn";
        _tcStandardsMainColumn.FieldName = "DisplayName";
        _tcStandardsMainColumn.Name = "_tcStandardsMainColumn";
        _tcStandardsMainColumn.Visible = true;
        _tcStandardsMainColumn.VisibleIndex = 0;
        _tcStandardsMainColumn.Width = 117;
        // 
        // _tcStandardsUnitOrIsBoltColumn
        // 
        _tcStandardsUnitOrIsBoltColumn.Caption = "tcStandardsUnitOrIsBoltColumn";
        _tcStandardsUnitOrIsBoltColumn.FieldName = "LengthUnit";
        _tcStandardsUnitOrIsBoltColumn.Name = "_tcStandardsUnitOrIsBoltColumn";
        _tcStandardsUnitOrIsBoltColumn.Visible = true;
        _tcStandardsUnitOrIsBoltColumn.VisibleIndex = 1;
        _tcStandardsUnitOrIsBoltColumn.Width = 117;
        // 
        // _tcWeightUnitColumn
        // 
        _tcWeightUnitColumn.Caption = "tcWeightUnitColumn";
        _tcWeightUnitColumn.FieldName = "WeightUnit";
        _tcWeightUnitColumn.Name = "_tcWeightUnitColumn";
        _tcWeightUnitColumn.Visible = true;
        _tcWeightUnitColumn.VisibleIndex = 2;
        // 
        // _tcStandardsCommentColumn
        // 
        _tcStandardsCommentColumn.Caption = "tcStandardsCommentColumn";
        _tcStandardsCommentColumn.FieldName = "Standard";
        _tcStandardsCommentColumn.Name = "_tcStandardsCommentColumn";
        _tcStandardsCommentColumn.Visible = true;
        _tcStandardsCommentColumn.VisibleIndex = 3;
        _tcStandardsCommentColumn.Width = 117;
        // 
        // _tlStandardTreeActionColumn
        // 
        _tlStandardTreeActionColumn.MinWidth = 16;
        _tlStandardTreeActionColumn.Name = "_tlStandardTreeActionColumn";
        _tlStandardTreeActionColumn.OptionsColumn.AllowMove = false;
        _tlStandardTreeActionColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
        _tlStandardTreeActionColumn.OptionsColumn.ReadOnly = true;
        _tlStandardTreeActionColumn.OptionsColumn.ShowInCustomizationForm = false;
        _tlStandardTreeActionColumn.OptionsFilter.AllowAutoFilter = false;
        _tlStandardTreeActionColumn.OptionsFilter.AllowFilter = false;
        _tlStandardTreeActionColumn.Visible = true;
        _tlStandardTreeActionColumn.VisibleIndex = 5;
        _tlStandardTreeActionColumn.Width = 32;
        // 
        // _bmStandardsPopup
        // 
        _bmStandardsPopup.DockControls.Add(barDockControlTop);
        _bmStandardsPopup.DockControls.Add(barDockControlBottom);
        _bmStandardsPopup.DockControls.Add(barDockControlLeft);
        _bmStandardsPopup.DockControls.Add(barDockControlRight);
        _bmStandardsPopup.Form = this;
        _bmStandardsPopup.Items.AddRange(new DevExpress.XtraBars.BarItem[] { _bbStandardsExport, _bbStandardsImport });
        _bmStandardsPopup.MaxItemId = 2;
        _bmStandardsPopup.ShowScreenTipsInMenus = true;
        _bmStandardsPopup.ToolTipController = _ttStandards;
        // 
        // barDockControlTop
        // 
        barDockControlTop.CausesValidation = false;
        barDockControlTop.Dock = DockStyle.Top;
        barDockControlTop.Location = new Point(0, 0);
        barDockControlTop.Manager = _bmStandardsPopup;
        barDockControlTop.Size = new Size(778, 0);
        // 
        // barDockControlBottom
        // 
        barDockControlBottom.CausesValidation = false;
        barDockControlBottom.Dock = DockStyle.Bottom;
        barDockControlBottom.Location = new Point(0, 560);
        barDockControlBottom.Manager = _bmStandardsPopup;
        barDockControlBottom.Size = new Size(778, 0);
        // 
        // barDockControlLeft
        // 
        barDockControlLeft.CausesValidation = false;
        barDockControlLeft.Dock = DockStyle.Left;
        barDockControlLeft.Location = new Point(0, 0);
        barDockControlLeft.Manager = _bmStandardsPopup;
        barDockControlLeft.Size = new Size(0, 560);
        // 
        // barDockControlRight
        // 
        barDockControlRight.CausesValidation = false;
        barDockControlRight.Dock = DockStyle.Right;
        barDockControlRight.Location = new Point(778, 0);
        barDockControlRight.Manager = _bmStandardsPopup;
        barDockControlRight.Size = new Size(0, 560);
        // 
        // _bbStandardsExport
        // 
        _bbStandardsExport.Caption = "Export to Excel";
        _bbStandardsExport.Hint = "Export to Excel Tooltip";
        _bbStandardsExport.Id = 0;
        _bbStandardsExport.Name = "_bbStandardsExport";
        _bbStandardsExport.ItemClick += OnTreeList_Popup_Export_ItemClick;
        // 
        // _bbStandardsImport
        // 
        _bbStandardsImport.Caption = "Import from Excel";
        _bbStandardsImport.Hint = "Import from Excel Tooltip";
        _bbStandardsImport.Id = 1;
        _bbStandardsImport.Name = "_bbStandardsImport";
        _bbStandardsImport.ItemClick += OnTreeList_Popup_Import_ItemClick;
        // 
        // _ttStandards
        // 
        _ttStandards.GetActiveObjectInfo += OnStandards_GetActiveObjectInfo;
        // 
        // _beStandardsPartTypeEdit
        // 
        _beStandardsPartTypeEdit.AutoHeight = false;
        _beStandardsPartTypeEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", "AddStandard", null, DevExpress.Utils.ToolTipAnchor.Default) });
        _beStandardsPartTypeEdit.Name = "_beStandardsPartTypeEdit";
        // 
        // _beStandardsStandardEdit
        // 
        _beStandardsStandardEdit.AutoHeight = false;
        _beStandardsStandardEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph) });
        _beStandardsStandardEdit.Name = "_beStandardsStandardEdit";
        // 
        // repositoryItemLookUpEdit1
        // 
        repositoryItemLookUpEdit1.AcceptEditorTextAsNewValue = DevExpress.Utils.DefaultBoolean.False;
        repositoryItemLookUpEdit1.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
        repositoryItemLookUpEdit1.AutoHeight = false;
        repositoryItemLookUpEdit1.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFit;
        repositoryItemLookUpEdit1.BestFitRowCount = 2;
        repositoryItemLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        repositoryItemLookUpEdit1.Name = "repositoryItemLookUpEdit1";
        repositoryItemLookUpEdit1.PopupWidthMode = DevExpress.XtraEditors.PopupWidthMode.ContentWidth;
        repositoryItemLookUpEdit1.ShowFooter = false;
        repositoryItemLookUpEdit1.ShowHeader = false;
        repositoryItemLookUpEdit1.EditValueChanged += OnStandardsLengthUnitEdit_EditValueChanged;
        repositoryItemLookUpEdit1.CustomDisplayText += OnStandardsLengthUnitEdit_CustomDisplayText;
        // 
        // repositoryItemMemoExEdit1
        // 
        repositoryItemMemoExEdit1.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
        repositoryItemMemoExEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        repositoryItemMemoExEdit1.Name = "repositoryItemMemoExEdit1";
        repositoryItemMemoExEdit1.EditValueChanged += OnStandardsCommentEdit_EditValueChanged;
        // 
        // repositoryItemButtonEdit1
        // 
        repositoryItemButtonEdit1.AutoHeight = false;
        repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
        repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        repositoryItemButtonEdit1.ButtonClick += OnStandardsCopyStandard_ButtonClick;
        // 
        // repositoryItemTextEdit1
        // 
        repositoryItemTextEdit1.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
        repositoryItemTextEdit1.AutoHeight = false;
        repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
        repositoryItemTextEdit1.NullValuePromptShowForEmptyValue = true;
        repositoryItemTextEdit1.ValidateOnEnterKey = true;
        repositoryItemTextEdit1.Validating += OnStandardsPartTypeEdit_Validating;
        // 
        // repositoryItemCheckEdit1
        // 
        repositoryItemCheckEdit1.AutoHeight = false;
        repositoryItemCheckEdit1.Caption = "Is bolt";
        repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
        repositoryItemCheckEdit1.CheckedChanged += OnStandardsIsBoltEdit_CheckedChanged;
        // 
        // _tbStandards
        // 
        _tbStandards.AutoSize = true;
        _tbStandards.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _tbStandards.Dock = DockStyle.Fill;
        _tbStandards.Location = new Point(0, 0);
        _tbStandards.Margin = new Padding(0);
        _tbStandards.MinimumSize = new Size(180, 24);
        _tbStandards.Name = "_tbStandards";
        _tbStandards.ShowMoveButtons = false;
        _tbStandards.Size = new Size(502, 24);
        _tbStandards.TabIndex = 1;
        // 
        // _gcLength
        // 
        _gcLength.AutoSize = true;
        _gcLength.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _gcLength.Controls.Add(_lpLength);
        _gcLength.Dock = DockStyle.Fill;
        _gcLength.Location = new Point(5, 0);
        _gcLength.Margin = new Padding(0);
        _gcLength.Name = "_gcLength";
        _gcLength.Padding = new Padding(10);
        _gcLength.Size = new Size(237, 560);
        _gcLength.TabIndex = 0;
        _gcLength.Text = "Bolt Size && Length";
        // 
        // _lpLength
        // 
        _lpLength.AutoSize = true;
        _lpLength.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _lpLength.ColumnCount = 1;
        _lpLength.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _lpLength.Controls.Add(_dgLength, 0, 1);
        _lpLength.Controls.Add(_tbLength, 0, 0);
        _lpLength.Controls.Add(buttonEdit1, 0, 2);
        _lpLength.Dock = DockStyle.Fill;
        _lpLength.Location = new Point(12, 30);
        _lpLength.Margin = new Padding(0);
        _lpLength.Name = "_lpLength";
        _lpLength.RowCount = 4;
        _lpLength.RowStyles.Add(new RowStyle());
        _lpLength.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _lpLength.RowStyles.Add(new RowStyle());
        _lpLength.RowStyles.Add(new RowStyle());
        _lpLength.Size = new Size(213, 518);
        _lpLength.TabIndex = 0;
        // 
        // _dgLength
        // 
        _dgLength.Dock = DockStyle.Fill;
        _dgLength.Location = new Point(0, 24);
        _dgLength.MainView = _gvLength;
        _dgLength.Margin = new Padding(0);
        _dgLength.Name = "_dgLength";
        _dgLength.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { _gvLengthLengthEdit, _gvLengthSizeKeyLookup, _gvLengthWeightEdit });
        _dgLength.Size = new Size(213, 472);
        _dgLength.TabIndex = 0;
        _dgLength.ToolTipController = _ttLength;
        _dgLength.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { _gvLength });
        // 
        // _gvLength
        // 
        _gvLength.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { _dgLengthSizeNameColumn, _dgLengthLengthColumn, _dgLengthWeightColumn });
        _gvLength.GridControl = _dgLength;
        _gvLength.GroupCount = 1;
        _gvLength.Name = "_gvLength";
        _gvLength.OptionsBehavior.AllowPartialGroups = DevExpress.Utils.DefaultBoolean.True;
        _gvLength.OptionsCustomization.AllowSort = false;
        _gvLength.OptionsSelection.MultiSelect = true;
        _gvLength.OptionsView.ShowGroupPanel = false;
        _gvLength.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] { new DevExpress.XtraGrid.Columns.GridColumnSortInfo(_dgLengthSizeNameColumn, DevExpress.Data.ColumnSortOrder.Ascending), new DevExpress.XtraGrid.Columns.GridColumnSortInfo(_dgLengthLengthColumn, DevExpress.Data.ColumnSortOrder.Ascending) });
        _gvLength.RowClick += OnLength_RowClick;
        _gvLength.CustomDrawCell += OnLength_CustomDrawCell;
        _gvLength.CustomDrawGroupRow += OnLength_CustomDrawGroupRow;
        _gvLength.RowCellStyle += OnLength_RowCellStyle;
        _gvLength.GroupRowExpanded += OnLength_GroupRowExpanded;
        _gvLength.GroupRowCollapsed += OnLength_GroupRowCollapsed;
        _gvLength.SelectionChanged += OnLength_SelectionChanged;
        _gvLength.FocusedRowChanged += OnLength_FocusedRowChanged;
        _gvLength.CustomColumnSort += OnLength_CustomColumnSort;
        // 
        // _dgLengthSizeNameColumn
        // 
        _dgLengthSizeNameColumn.Caption = "Bolt Size";
        _dgLengthSizeNameColumn.ColumnEdit = _gvLengthSizeKeyLookup;
        _dgLengthSizeNameColumn.FieldName = "SizeKey";
        _dgLengthSizeNameColumn.Name = "_dgLengthSizeNameColumn";
        _dgLengthSizeNameColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        _dgLengthSizeNameColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
        _dgLengthSizeNameColumn.Visible = true;
        _dgLengthSizeNameColumn.VisibleIndex = 0;
        // 
        // _gvLengthSizeKeyLookup
        // 
        _gvLengthSizeKeyLookup.AcceptEditorTextAsNewValue = DevExpress.Utils.DefaultBoolean.True;
        _gvLengthSizeKeyLookup.AutoHeight = false;
        _gvLengthSizeKeyLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        _gvLengthSizeKeyLookup.Name = "_gvLengthSizeKeyLookup";
        _gvLengthSizeKeyLookup.SearchMode = DevExpress.XtraEditors.Controls.SearchMode.AutoComplete;
        _gvLengthSizeKeyLookup.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
        _gvLengthSizeKeyLookup.ValidateOnEnterKey = true;
        _gvLengthSizeKeyLookup.Popup += OnSizeKeyLookup__Popup;
        _gvLengthSizeKeyLookup.BeforePopup += OnSizeKeyLookup_BeforePopup;
        _gvLengthSizeKeyLookup.Validating += OnLengthSizeKeyLookup_Validating;
        // 
        // _dgLengthLengthColumn
        // 
        _dgLengthLengthColumn.Caption = "Length";
        _dgLengthLengthColumn.ColumnEdit = _gvLengthLengthEdit;
        _dgLengthLengthColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        _dgLengthLengthColumn.FieldName = "StandardLength";
        _dgLengthLengthColumn.Name = "_dgLengthLengthColumn";
        _dgLengthLengthColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        _dgLengthLengthColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
        _dgLengthLengthColumn.Visible = true;
        _dgLengthLengthColumn.VisibleIndex = 1;
        // 
        // _gvLengthLengthEdit
        // 
        _gvLengthLengthEdit.AutoHeight = false;
        _gvLengthLengthEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        _gvLengthLengthEdit.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        _gvLengthLengthEdit.Name = "_gvLengthLengthEdit";
        _gvLengthLengthEdit.ValidateOnEnterKey = true;
        _gvLengthLengthEdit.Validating += OnLengthTextEditNumeric_Validating;
        //
        // _dgLengthWeightColumn
        // 
        _dgLengthWeightColumn.Caption = "Weight";
        _dgLengthWeightColumn.ColumnEdit = _gvLengthWeightEdit;
        _dgLengthWeightColumn.FieldName = "Weight";
        _dgLengthWeightColumn.Name = "_dgLengthWeightColumn";
        _dgLengthWeightColumn.Visible = true;
        _dgLengthWeightColumn.VisibleIndex = 2;
        // 
        // _gvLengthWeightEdit
        // 
        _gvLengthWeightEdit.AutoHeight = false;
        _gvLengthWeightEdit.Name = "_gvLengthWeightEdit";
        _gvLengthWeightEdit.ValidateOnEnterKey = true;
        _gvLengthWeightEdit.Validating += OnWeightTextEditNumeric_Validating;
        // 
        // _ttLength
        // 
        _ttLength.GetActiveObjectInfo += OnLength_GetActiveObjectInfo;
        // 
        // _tbLength
        // 
        _tbLength.AutoSize = true;
        _tbLength.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _tbLength.Dock = DockStyle.Fill;
        _tbLength.Location = new Point(0, 0);
        _tbLength.Margin = new Padding(0);
        _tbLength.MinimumSize = new Size(180, 24);
        _tbLength.Name = "_tbLength";
        _tbLength.ShowMoveButtons = false;
        _tbLength.Size = new Size(213, 24);
        _tbLength.TabIndex = 1;
        // 
        // buttonEdit1
        // 
        buttonEdit1.Location = new Point(3, 499);
        buttonEdit1.Name = "buttonEdit1";
        buttonEdit1.Properties.Appearance.BackColor = Color.Transparent;
        buttonEdit1.Properties.Appearance.BackColor2 = Color.Transparent;
        buttonEdit1.Properties.Appearance.Options.UseBackColor = true;
        buttonEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        buttonEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus, "", -1, true, true, false, editorButtonImageOptions2, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject5, serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8, "", "btn1", null, DevExpress.Utils.ToolTipAnchor.Default), new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.AlignAllCellCenter, "", -1, true, true, false, editorButtonImageOptions3, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject9, serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12, "", "btn2", null, DevExpress.Utils.ToolTipAnchor.Default) });
        buttonEdit1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        buttonEdit1.Size = new Size(36, 16);
        buttonEdit1.TabIndex = 2;
        buttonEdit1.Visible = false;
        // 
        // _pmStandardsPopup
        // 
        _pmStandardsPopup.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(_bbStandardsExport), new DevExpress.XtraBars.LinkPersistInfo(_bbStandardsImport) });
        _pmStandardsPopup.Manager = _bmStandardsPopup;
        _pmStandardsPopup.Name = "_pmStandardsPopup";
        // 
        // PlantProjectSetupControlBoltCalculationLengthContent
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new Size(778, 560);
        Controls.Add(_scLengthContent);
        Controls.Add(barDockControlLeft);
        Controls.Add(barDockControlRight);
        Controls.Add(barDockControlBottom);
        Controls.Add(barDockControlTop);
        FormBorderStyle = FormBorderStyle.None;
        Name = "PlantProjectSetupControlBoltCalculationLengthContent";
        Text = "PlantProjectSetupControl.PlantExpressContent.BoltCalculation.Length";
        VisibleChanged += OnPlantProjectSetupControlBoltCalculationLengthContent_VisibleChanged;
        ((ISupportInitialize)_scLengthContent).EndInit();
        _scLengthContent.ResumeLayout(false);
        ((ISupportInitialize)_gcStandards).EndInit();
        _gcStandards.ResumeLayout(false);
        _gcStandards.PerformLayout();
        _lpStandards.ResumeLayout(false);
        _lpStandards.PerformLayout();
        ((ISupportInitialize)_tlStandards).EndInit();
        ((ISupportInitialize)_bmStandardsPopup).EndInit();
        ((ISupportInitialize)_beStandardsPartTypeEdit).EndInit();
        ((ISupportInitialize)_beStandardsStandardEdit).EndInit();
        ((ISupportInitialize)repositoryItemLookUpEdit1).EndInit();
        ((ISupportInitialize)repositoryItemMemoExEdit1).EndInit();
        ((ISupportInitialize)repositoryItemButtonEdit1).EndInit();
        ((ISupportInitialize)repositoryItemTextEdit1).EndInit();
        ((ISupportInitialize)repositoryItemCheckEdit1).EndInit();
        ((ISupportInitialize)_gcLength).EndInit();
        _gcLength.ResumeLayout(false);
        _gcLength.PerformLayout();
        _lpLength.ResumeLayout(false);
        _lpLength.PerformLayout();
        ((ISupportInitialize)_dgLength).EndInit();
        ((ISupportInitialize)_gvLength).EndInit();
        ((ISupportInitialize)_gvLengthSizeKeyLookup).EndInit();
        ((ISupportInitialize)_gvLengthLengthEdit).EndInit();
        ((ISupportInitialize)_gvLengthWeightEdit).EndInit();
        ((ISupportInitialize)buttonEdit1.Properties).EndInit();
        ((ISupportInitialize)_pmStandardsPopup).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
