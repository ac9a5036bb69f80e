#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;


#endregion

namespace FenroNor.PlantDataManager
{
  internal partial class MainForm : XtraFormWithHelpButton, IPalettesControler
  {
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this._viewsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._resetAllColumnSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._forceColumnSettingsToSubClassesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this._exportProjectUserSettings = new System.Windows.Forms.ToolStripMenuItem();
            this._importProjectUserSettings = new System.Windows.Forms.ToolStripMenuItem();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._tempLayout = new DevExpress.XtraLayout.LayoutControl();
            this._tempLayoutGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this._tempUserConrolLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
            this._explorerDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this._explorerDockContent = new DevExpress.XtraBars.Docking.ControlContainer();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this._splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.layoutControl3 = new DevExpress.XtraLayout.LayoutControl();
            this._viewTreeView = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            this._drawingsTreeView = new DevExpress.XtraTreeList.TreeList();
            this._drawingsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._dwgPropertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._dwgViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._dwgSelectionSeparator = new System.Windows.Forms.ToolStripSeparator();
            this._dwgSelectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._dwgDeselectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._dwgInvertSelectionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this._drawingsLbl = new DevExpress.XtraLayout.LayoutControlItem();
            this._morePropertiesBtn = new DevExpress.XtraEditors.SimpleButton();
            this._viewsCmbBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this._radioGroup = new DevExpress.XtraEditors.RadioGroup();
            this._projectDescriptionLbl = new DevExpress.XtraEditors.LabelControl();
            this._projectVersionLbl = new DevExpress.XtraEditors.LabelControl();
            this._projectNameLbl = new DevExpress.XtraEditors.LabelControl();
            this._prjComboBoxEdit = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this._toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this._projectLbl = new DevExpress.XtraLayout.LayoutControlItem();
            this._projectNameAttributeLbl = new DevExpress.XtraLayout.LayoutControlItem();
            this._projectVersionAttributeLbl = new DevExpress.XtraLayout.LayoutControlItem();
            this._projectDescriptionAttributeLbl = new DevExpress.XtraLayout.LayoutControlItem();
            this._viewsLbl = new DevExpress.XtraLayout.LayoutControlItem();
            this._viewComboBoxLayout = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this._dockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this._saveToolStripBtn = new DevExpress.XtraBars.BarButtonItem();
            this._closeProjectToolStripBtn = new DevExpress.XtraBars.BarButtonItem();
            this._removeUserChanges = new DevExpress.XtraBars.BarButtonItem();
            this._refreshToolStripBtn = new DevExpress.XtraBars.BarButtonItem();
            this._findToolStripBtn = new DevExpress.XtraBars.BarButtonItem();
            this._replaceToolStripBtn = new DevExpress.XtraBars.BarButtonItem();
            this._addNGNPOToolStripBtn = new DevExpress.XtraBars.BarButtonItem();
            this._addGNPOToolStripBtn = new DevExpress.XtraBars.BarButtonItem();
            this._relTypesToolStripButton = new DevExpress.XtraBars.BarButtonItem();
            this._exportToolStripBtn = new DevExpress.XtraBars.BarButtonItem();
            this._importToolStripBtn = new DevExpress.XtraBars.BarButtonItem();
            this._freezePanesToolStripDropDownBtn = new DevExpress.XtraBars.BarButtonItem();
            this._freezePanesDropDownMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this._freezePanesToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._freezeFirstColumnToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._showAllBtn = new DevExpress.XtraBars.BarButtonItem();
            this._hideEmptyColumnsBtn = new DevExpress.XtraBars.BarButtonItem();
            this._hideRecordsWithoutChangeHistory = new DevExpress.XtraBars.BarButtonItem();
            this._updateTagsBtn = new DevExpress.XtraBars.BarButtonItem();
            this._updateLinksBtn = new DevExpress.XtraBars.BarButtonItem();
            this._updateCalculationsBtn = new DevExpress.XtraBars.BarButtonItem();
            this._togglePropertiesPaletteBtn = new DevExpress.XtraBars.BarButtonItem();
            this._toggleTagConflictsPaletteBtn = new DevExpress.XtraBars.BarButtonItem();
            this._toggleRelationshipsPaletteBtn = new DevExpress.XtraBars.BarButtonItem();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this._fileMenu = new DevExpress.XtraBars.BarSubItem();
            this._settingsToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._plantProjectSetupToolMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._exitToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._importDataCacheToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._cleanupDocumentLinksMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._plantLinkToolStripMenuItem = new DevExpress.XtraBars.BarSubItem();
            this._linkConfigurationsToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._updateLinksToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._calculationsToolStripMenuItem = new DevExpress.XtraBars.BarSubItem();
            this._editCalculationsToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._updateCalculationsToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._propertiesPaletteMenuItem = new DevExpress.XtraBars.BarSubItem();
            this._propertiesPaletteSettingsMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._helpMenu = new DevExpress.XtraBars.BarSubItem();
            this._helpToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._activateToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._importLicenseToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._exportLicenseToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._borrowLicenseToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._returnBorrowedLicenseToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._infoToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this._licenseInfoToolStripStatusLbl = new DevExpress.XtraBars.BarStaticItem();
            this._autoSaveStatusLabel = new DevExpress.XtraBars.BarStaticItem();
            this._scanProgressLbl = new DevExpress.XtraBars.BarStaticItem();
            this._scanCancelBtn = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.bar4 = new DevExpress.XtraBars.Bar();
            this._toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._viewsContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tempLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tempLayoutGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tempUserConrolLayoutItem)).BeginInit();
            this._explorerDockPanel.SuspendLayout();
            this._explorerDockContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerControl.Panel1)).BeginInit();
            this._splitContainerControl.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerControl.Panel2)).BeginInit();
            this._splitContainerControl.Panel2.SuspendLayout();
            this._splitContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl3)).BeginInit();
            this.layoutControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._viewTreeView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).BeginInit();
            this.layoutControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._drawingsTreeView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._drawingsLbl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewsCmbBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._radioGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._prjComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._projectLbl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._projectNameAttributeLbl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._projectVersionAttributeLbl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._projectDescriptionAttributeLbl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewsLbl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewComboBoxLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._freezePanesDropDownMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // _viewsContextMenuStrip
            // 
            this._viewsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._resetAllColumnSettingsMenuItem,
            this._forceColumnSettingsToSubClassesMenuItem,
            this.toolStripSeparator3,
            this._exportProjectUserSettings,
            this._importProjectUserSettings});
            this._viewsContextMenuStrip.Name = "m_viewsContextMenuStrip";
            this._viewsContextMenuStrip.Size = new System.Drawing.Size(289, 98);
            // 
            // _resetAllColumnSettingsMenuItem
            // 
            this._resetAllColumnSettingsMenuItem.Name = "_resetAllColumnSettingsMenuItem";
            this._resetAllColumnSettingsMenuItem.Size = new System.Drawing.Size(288, 22);
            this._resetAllColumnSettingsMenuItem.Text = "Reset all column order/width";
            this._resetAllColumnSettingsMenuItem.Click += new System.EventHandler(this.OnResetAllColumnSettingsMenuItem_Click);
            // 
            // _forceColumnSettingsToSubClassesMenuItem
            // 
            this._forceColumnSettingsToSubClassesMenuItem.Name = "_forceColumnSettingsToSubClassesMenuItem";
            this._forceColumnSettingsToSubClassesMenuItem.Size = new System.Drawing.Size(288, 22);
            this._forceColumnSettingsToSubClassesMenuItem.Text = "Force column order/width to sub classes";
            this._forceColumnSettingsToSubClassesMenuItem.Click += new System.EventHandler(this.OnForceColumnSettingsToSubClassesMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(285, 6);
            // 
            // _exportProjectUserSettings
            // 
            this._exportProjectUserSettings.Name = "_exportProjectUserSettings";
            this._exportProjectUserSettings.Size = new System.Drawing.Size(288, 22);
            this._exportProjectUserSettings.Text = "Export views column order/width";
            this._exportProjectUserSettings.Click += new System.EventHandler(this.OnExportProjectUserSettings_Click);
            // 
            // _importProjectUserSettings
            // 
            this._importProjectUserSettings.Name = "_importProjectUserSettings";
            this._importProjectUserSettings.Size = new System.Drawing.Size(288, 22);
            this._importProjectUserSettings.Text = "Import views column order/width";
            this._importProjectUserSettings.Click += new System.EventHandler(this.OnImportProjectUserSettings_Click);
            // 
            // _tempLayout
            // 
            this._tempLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tempLayout.Location = new System.Drawing.Point(277, 51);
            this._tempLayout.Name = "_tempLayout";
            this._tempLayout.Root = this._tempLayoutGroup;
            this._tempLayout.Size = new System.Drawing.Size(779, 632);
            this._tempLayout.TabIndex = 0;
            this._tempLayout.Text = "layoutControl4";
            // 
            // _tempLayoutGroup
            // 
            this._tempLayoutGroup.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this._tempLayoutGroup.GroupBordersVisible = false;
            this._tempLayoutGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this._tempUserConrolLayoutItem});
            this._tempLayoutGroup.Name = "_tempLayoutGroup";
            this._tempLayoutGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this._tempLayoutGroup.Size = new System.Drawing.Size(779, 632);
            this._tempLayoutGroup.TextVisible = false;
            // 
            // _tempUserConrolLayoutItem
            // 
            this._tempUserConrolLayoutItem.Location = new System.Drawing.Point(0, 0);
            this._tempUserConrolLayoutItem.Name = "_tempUserConrolLayoutItem";
            this._tempUserConrolLayoutItem.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 0, 0);
            this._tempUserConrolLayoutItem.Size = new System.Drawing.Size(779, 632);
            this._tempUserConrolLayoutItem.TextVisible = false;
            // 
            // _explorerDockPanel
            // 
            this._explorerDockPanel.Controls.Add(this._explorerDockContent);
            this._explorerDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this._explorerDockPanel.ID = new System.Guid("2e1835f5-f355-48cf-894b-a64496a08189");
            this._explorerDockPanel.Location = new System.Drawing.Point(0, 51);
            this._explorerDockPanel.Name = "_explorerDockPanel";
            this._explorerDockPanel.Options.ShowCloseButton = false;
            this._explorerDockPanel.OriginalSize = new System.Drawing.Size(277, 200);
            this._explorerDockPanel.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this._explorerDockPanel.SavedIndex = 0;
            this._explorerDockPanel.Size = new System.Drawing.Size(277, 632);
            this._explorerDockPanel.Text = "Explorer";
            // 
            // _explorerDockContent
            // 
            this._explorerDockContent.Controls.Add(this.layoutControl1);
            this._explorerDockContent.Location = new System.Drawing.Point(4, 23);
            this._explorerDockContent.Name = "_explorerDockContent";
            this._explorerDockContent.Size = new System.Drawing.Size(268, 605);
            this._explorerDockContent.TabIndex = 0;
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this._splitContainerControl);
            this.layoutControl1.Controls.Add(this._morePropertiesBtn);
            this.layoutControl1.Controls.Add(this._viewsCmbBox);
            this.layoutControl1.Controls.Add(this._radioGroup);
            this.layoutControl1.Controls.Add(this._projectDescriptionLbl);
            this.layoutControl1.Controls.Add(this._projectVersionLbl);
            this.layoutControl1.Controls.Add(this._projectNameLbl);
            this.layoutControl1.Controls.Add(this._prjComboBoxEdit);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(-1532, 500, 650, 400);
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(268, 605);
            this.layoutControl1.TabIndex = 5;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // _splitContainerControl
            // 
            this._splitContainerControl.Horizontal = false;
            this._splitContainerControl.Location = new System.Drawing.Point(12, 220);
            this._splitContainerControl.Name = "_splitContainerControl";
            this._splitContainerControl.Panel1.Controls.Add(this.layoutControl3);
            this._splitContainerControl.Panel1.Text = "Panel1";
            this._splitContainerControl.Panel2.Controls.Add(this.layoutControl2);
            this._splitContainerControl.Panel2.Text = "Panel2";
            this._splitContainerControl.Size = new System.Drawing.Size(244, 373);
            this._splitContainerControl.SplitterPosition = 171;
            this._splitContainerControl.TabIndex = 14;
            // 
            // layoutControl3
            // 
            this.layoutControl3.Controls.Add(this._viewTreeView);
            this.layoutControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl3.Location = new System.Drawing.Point(0, 0);
            this.layoutControl3.Name = "layoutControl3";
            this.layoutControl3.Root = this.layoutControlGroup2;
            this.layoutControl3.Size = new System.Drawing.Size(244, 171);
            this.layoutControl3.TabIndex = 0;
            this.layoutControl3.Text = "layoutControl3";
            // 
            // _viewTreeView
            // 
            this._viewTreeView.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1});
            this._viewTreeView.Location = new System.Drawing.Point(0, 0);
            this._viewTreeView.Name = "_viewTreeView";
            this._viewTreeView.OptionsBehavior.Editable = false;
            this._viewTreeView.OptionsMenu.ShowExpandCollapseItems = false;
            this._viewTreeView.Size = new System.Drawing.Size(244, 171);
            this._viewTreeView.TabIndex = 4;
            this._viewTreeView.ToolTipController = this._toolTipController1;
            this._viewTreeView.ViewStyle = DevExpress.XtraTreeList.TreeListViewStyle.TreeList;
            this._viewTreeView.RowCellClick += new DevExpress.XtraTreeList.RowCellClickEventHandler(this.OnViewsTreeView_NodeMouseClick);
            this._viewTreeView.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.OnViewsTreeView_BeforeExpand);
            this._viewTreeView.BeforeFocusNode += new DevExpress.XtraTreeList.BeforeFocusNodeEventHandler(this.OnViewsTreeView_BeforeSelect);
            this._viewTreeView.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.OnViewsTreeView_AfterSelect);
            this._viewTreeView.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.OnViewsTreeView_DrawNode);
            this._viewTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnViewsTreeView_MouseUp);
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "treeListColumn1";
            this.treeListColumn1.FieldName = "treeListColumn1";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            // 
            // layoutControlGroup2
            // 
            this.layoutControlGroup2.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem3});
            this.layoutControlGroup2.Name = "layoutControlGroup2";
            this.layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup2.Size = new System.Drawing.Size(244, 171);
            this.layoutControlGroup2.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this._viewTreeView;
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem3.Size = new System.Drawing.Size(244, 171);
            this.layoutControlItem3.TextVisible = false;
            // 
            // layoutControl2
            // 
            this.layoutControl2.Controls.Add(this._drawingsTreeView);
            this.layoutControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl2.Location = new System.Drawing.Point(0, 0);
            this.layoutControl2.Name = "layoutControl2";
            this.layoutControl2.Root = this.layoutControlGroup1;
            this.layoutControl2.Size = new System.Drawing.Size(244, 197);
            this.layoutControl2.TabIndex = 0;
            this.layoutControl2.Text = "layoutControl2";
            // 
            // _drawingsTreeView
            // 
            this._drawingsTreeView.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn2});
            this._drawingsTreeView.ContextMenuStrip = this._drawingsContextMenuStrip;
            this._drawingsTreeView.Location = new System.Drawing.Point(0, 16);
            this._drawingsTreeView.Name = "_drawingsTreeView";
            this._drawingsTreeView.OptionsBehavior.Editable = false;
            this._drawingsTreeView.OptionsMenu.ShowExpandCollapseItems = false;
            this._drawingsTreeView.OptionsSelection.MultiSelect = true;
            this._drawingsTreeView.Size = new System.Drawing.Size(244, 181);
            this._drawingsTreeView.TabIndex = 4;
            this._drawingsTreeView.ViewStyle = DevExpress.XtraTreeList.TreeListViewStyle.TreeList;
            this._drawingsTreeView.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.OnDwgsTreeView_AfterCheck);
            this._drawingsTreeView.CustomColumnSort += new DevExpress.XtraTreeList.CustomColumnSortEventHandler(this.OnDrawingsTreeView_CustomColumnSort);
            this._drawingsTreeView.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.OnDwgsTreeView_DrawNode);
            // 
            // _drawingsContextMenuStrip
            // 
            this._drawingsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._dwgPropertiesMenuItem,
            this._dwgViewMenuItem,
            this._dwgSelectionSeparator,
            this._dwgSelectAllMenuItem,
            this._dwgDeselectAllMenuItem,
            this._dwgInvertSelectionMenuItem});
            this._drawingsContextMenuStrip.Name = "_drawingsContextMenuStrip";
            this._drawingsContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnDrawingsContextMenuStrip_Opening);
            // 
            // _dwgPropertiesMenuItem
            // 
            this._dwgPropertiesMenuItem.Text = "ResXX:Properties";
            this._dwgPropertiesMenuItem.Name = "_dwgPropertiesMenuItem";
            this._dwgPropertiesMenuItem.Click += new System.EventHandler(this.OnDwgPropertiesToolStrip_Click);
            // 
            // _dwgViewMenuItem
            // 
            this._dwgViewMenuItem.Text = "ResXX:View";
            this._dwgViewMenuItem.Name = "_dwgViewMenuItem";
            this._dwgViewMenuItem.Click += new System.EventHandler(this.OnViewDwgToolStripMenuItem_Click);
            // 
            // _dwgSelectionSeparator
            // 
            this._dwgSelectionSeparator.Name = "_dwgSelectionSeparator";
            // 
            // _dwgSelectAllMenuItem
            // 
            this._dwgSelectAllMenuItem.Text = "ResXX:SelectAll";
            this._dwgSelectAllMenuItem.Name = "_dwgSelectAllMenuItem";
            this._dwgSelectAllMenuItem.Click += new System.EventHandler(this.OnDwgSelectAllMenuItem_Click);
            // 
            // _dwgDeselectAllMenuItem
            // 
            this._dwgDeselectAllMenuItem.Text = "ResXX:DeselectAll";
            this._dwgDeselectAllMenuItem.Name = "_dwgDeselectAllMenuItem";
            this._dwgDeselectAllMenuItem.Click += new System.EventHandler(this.OnDwgDeselectAllMenuItem_Click);
            // 
            // _dwgInvertSelectionMenuItem
            // 
            this._dwgInvertSelectionMenuItem.Text = "ResXX:InvertSelection";
            this._dwgInvertSelectionMenuItem.Name = "_dwgInvertSelectionMenuItem";
            this._dwgInvertSelectionMenuItem.Click += new System.EventHandler(this.OnDwgInvertSelectionMenuItem_Click);
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "treeListColumn2";
            this.treeListColumn2.FieldName = "treeListColumn2";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.treeListColumn2.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 0;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this._drawingsLbl});
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(244, 197);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // _drawingsLbl
            // 
            this._drawingsLbl.AppearanceItemCaption.FontStyleDelta = System.Drawing.FontStyle.Bold;
            this._drawingsLbl.AppearanceItemCaption.Options.UseFont = true;
            this._drawingsLbl.Control = this._drawingsTreeView;
            this._drawingsLbl.Location = new System.Drawing.Point(0, 0);
            this._drawingsLbl.Name = "_drawingsLbl";
            this._drawingsLbl.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this._drawingsLbl.Size = new System.Drawing.Size(244, 197);
            this._drawingsLbl.Text = "Drawings";
            this._drawingsLbl.TextLocation = DevExpress.XtraLayout.Utils.Locations.Top;
            this._drawingsLbl.TextSize = new System.Drawing.Size(52, 13);
            // 
            // _morePropertiesBtn
            // 
            this._morePropertiesBtn.AllowFocus = false;
            this._morePropertiesBtn.Appearance.Options.UseTextOptions = true;
            this._morePropertiesBtn.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this._morePropertiesBtn.AutoWidthInLayoutControl = true;
            this._morePropertiesBtn.Location = new System.Drawing.Point(119, 111);
            this._morePropertiesBtn.Margin = new System.Windows.Forms.Padding(0);
            this._morePropertiesBtn.MinimumSize = new System.Drawing.Size(30, 0);
            this._morePropertiesBtn.Name = "_morePropertiesBtn";
            this._morePropertiesBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this._morePropertiesBtn.Size = new System.Drawing.Size(30, 22);
            this._morePropertiesBtn.StyleController = this.layoutControl1;
            this._morePropertiesBtn.TabIndex = 5;
            this._morePropertiesBtn.TabStop = false;
            this._morePropertiesBtn.Text = "...";
            this._morePropertiesBtn.Click += new System.EventHandler(this.OnMorePropertiesBtn_Click);
            // 
            // _viewsCmbBox
            // 
            this._viewsCmbBox.Location = new System.Drawing.Point(12, 196);
            this._viewsCmbBox.Name = "_viewsCmbBox";
            this._viewsCmbBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._viewsCmbBox.Size = new System.Drawing.Size(244, 20);
            this._viewsCmbBox.StyleController = this.layoutControl1;
            this._viewsCmbBox.TabIndex = 13;
            this._viewsCmbBox.SelectedValueChanged += new System.EventHandler(this.OnViewsCmbBox_SelectionChangeCommitted);
            // 
            // _radioGroup
            // 
            this._radioGroup.Location = new System.Drawing.Point(12, 161);
            this._radioGroup.Name = "_radioGroup";
            this._radioGroup.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._radioGroup.Properties.Appearance.Options.UseBackColor = true;
            this._radioGroup.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._radioGroup.Properties.Columns = 2;
            this._radioGroup.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "PID"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "P3D")});
            this._radioGroup.Size = new System.Drawing.Size(244, 31);
            this._radioGroup.StyleController = this.layoutControl1;
            this._radioGroup.TabIndex = 12;
            this._radioGroup.SelectedIndexChanged += new System.EventHandler(this.OnPidRadioBtn_CheckedChanged);
            // 
            // _projectDescriptionLbl
            // 
            this._projectDescriptionLbl.AutoEllipsis = true;
            this._projectDescriptionLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._projectDescriptionLbl.Location = new System.Drawing.Point(110, 86);
            this._projectDescriptionLbl.Name = "_projectDescriptionLbl";
            this._projectDescriptionLbl.Size = new System.Drawing.Size(146, 13);
            this._projectDescriptionLbl.StyleController = this.layoutControl1;
            this._projectDescriptionLbl.TabIndex = 11;
            // 
            // _projectVersionLbl
            // 
            this._projectVersionLbl.AutoEllipsis = true;
            this._projectVersionLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._projectVersionLbl.Location = new System.Drawing.Point(110, 69);
            this._projectVersionLbl.Name = "_projectVersionLbl";
            this._projectVersionLbl.Size = new System.Drawing.Size(146, 13);
            this._projectVersionLbl.StyleController = this.layoutControl1;
            this._projectVersionLbl.TabIndex = 10;
            // 
            // _projectNameLbl
            // 
            this._projectNameLbl.AutoEllipsis = true;
            this._projectNameLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._projectNameLbl.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this._projectNameLbl.Location = new System.Drawing.Point(110, 52);
            this._projectNameLbl.Name = "_projectNameLbl";
            this._projectNameLbl.Size = new System.Drawing.Size(146, 13);
            this._projectNameLbl.StyleController = this.layoutControl1;
            this._projectNameLbl.TabIndex = 9;
            // 
            // _prjComboBoxEdit
            // 
            this._prjComboBoxEdit.Location = new System.Drawing.Point(12, 28);
            this._prjComboBoxEdit.Name = "_prjComboBoxEdit";
            this._prjComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this._prjComboBoxEdit.Properties.AutoComplete = false;
            this._prjComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._prjComboBoxEdit.Properties.DropDownRows = 10;
            this._prjComboBoxEdit.Size = new System.Drawing.Size(244, 20);
            this._prjComboBoxEdit.StyleController = this.layoutControl1;
            this._prjComboBoxEdit.TabIndex = 4;
            this._prjComboBoxEdit.ToolTipController = this._toolTipController1;
            this._prjComboBoxEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.OnPrjComboBoxEdit_EditValueChanging);
            this._prjComboBoxEdit.SelectedValueChanged += new System.EventHandler(this.OnPrjComboBoxEdit_SelectionChangeCommitted);
            this._prjComboBoxEdit.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.OnPrjComboBoxEdit_DrawItem);
            this._prjComboBoxEdit.Popup += new System.EventHandler(this.OnPrjComboBoxEdit_Popup);
            // 
            // _toolTipController1
            // 
            this._toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.OnToolTipController1_GetActiveObjectInfo);
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this._projectLbl,
            this._projectNameAttributeLbl,
            this._projectVersionAttributeLbl,
            this._projectDescriptionAttributeLbl,
            this._viewsLbl,
            this._viewComboBoxLayout,
            this.layoutControlItem2,
            this.layoutControlItem1});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(268, 605);
            this.Root.TextVisible = false;
            // 
            // _projectLbl
            // 
            this._projectLbl.AppearanceItemCaption.FontStyleDelta = System.Drawing.FontStyle.Bold;
            this._projectLbl.AppearanceItemCaption.Options.UseFont = true;
            this._projectLbl.Control = this._prjComboBoxEdit;
            this._projectLbl.Location = new System.Drawing.Point(0, 0);
            this._projectLbl.Name = "_projectLbl";
            this._projectLbl.Size = new System.Drawing.Size(248, 40);
            this._projectLbl.Text = "Project";
            this._projectLbl.TextLocation = DevExpress.XtraLayout.Utils.Locations.Top;
            this._projectLbl.TextSize = new System.Drawing.Size(94, 13);
            // 
            // _projectNameAttributeLbl
            // 
            this._projectNameAttributeLbl.Control = this._projectNameLbl;
            this._projectNameAttributeLbl.Location = new System.Drawing.Point(0, 40);
            this._projectNameAttributeLbl.Name = "_projectNameAttributeLbl";
            this._projectNameAttributeLbl.Size = new System.Drawing.Size(248, 17);
            this._projectNameAttributeLbl.Text = "Project Name:";
            this._projectNameAttributeLbl.TextSize = new System.Drawing.Size(94, 13);
            // 
            // _projectVersionAttributeLbl
            // 
            this._projectVersionAttributeLbl.Control = this._projectVersionLbl;
            this._projectVersionAttributeLbl.Location = new System.Drawing.Point(0, 57);
            this._projectVersionAttributeLbl.Name = "_projectVersionAttributeLbl";
            this._projectVersionAttributeLbl.Size = new System.Drawing.Size(248, 17);
            this._projectVersionAttributeLbl.Text = "Project Version:";
            this._projectVersionAttributeLbl.TextSize = new System.Drawing.Size(94, 13);
            // 
            // _projectDescriptionAttributeLbl
            // 
            this._projectDescriptionAttributeLbl.Control = this._projectDescriptionLbl;
            this._projectDescriptionAttributeLbl.Location = new System.Drawing.Point(0, 74);
            this._projectDescriptionAttributeLbl.Name = "_projectDescriptionAttributeLbl";
            this._projectDescriptionAttributeLbl.Size = new System.Drawing.Size(248, 17);
            this._projectDescriptionAttributeLbl.Text = "Project Description:";
            this._projectDescriptionAttributeLbl.TextSize = new System.Drawing.Size(94, 13);
            // 
            // _viewsLbl
            // 
            this._viewsLbl.AppearanceItemCaption.FontStyleDelta = System.Drawing.FontStyle.Bold;
            this._viewsLbl.AppearanceItemCaption.Options.UseFont = true;
            this._viewsLbl.Control = this._radioGroup;
            this._viewsLbl.Location = new System.Drawing.Point(0, 133);
            this._viewsLbl.MaxSize = new System.Drawing.Size(250, 51);
            this._viewsLbl.MinSize = new System.Drawing.Size(1, 51);
            this._viewsLbl.Name = "_viewsLbl";
            this._viewsLbl.Size = new System.Drawing.Size(248, 51);
            this._viewsLbl.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this._viewsLbl.Text = "Views";
            this._viewsLbl.TextLocation = DevExpress.XtraLayout.Utils.Locations.Top;
            this._viewsLbl.TextSize = new System.Drawing.Size(94, 13);
            // 
            // _viewComboBoxLayout
            // 
            this._viewComboBoxLayout.Control = this._viewsCmbBox;
            this._viewComboBoxLayout.Location = new System.Drawing.Point(0, 184);
            this._viewComboBoxLayout.Name = "_viewComboBoxLayout";
            this._viewComboBoxLayout.Size = new System.Drawing.Size(248, 24);
            this._viewComboBoxLayout.Text = "Views";
            this._viewComboBoxLayout.TextLocation = DevExpress.XtraLayout.Utils.Locations.Top;
            this._viewComboBoxLayout.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this._morePropertiesBtn;
            this.layoutControlItem2.ControlAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 91);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(248, 42);
            this.layoutControlItem2.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 8, 8);
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this._splitContainerControl;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 208);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(248, 377);
            this.layoutControlItem1.TextVisible = false;
            // 
            // _dockManager
            // 
            this._dockManager.Form = this;
            this._dockManager.MenuManager = this.barManager1;
            this._dockManager.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this._explorerDockPanel});
            this._dockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl",
            "DevExpress.XtraBars.Navigation.OfficeNavigationBar",
            "DevExpress.XtraBars.Navigation.TileNavPane",
            "DevExpress.XtraBars.TabFormControl"});
            this._dockManager.Sizing += new DevExpress.XtraBars.Docking.SizingEventHandler(this.OnDockManager_Sizing);
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2,
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.DockManager = this._dockManager;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._saveToolStripBtn,
            this._hideEmptyColumnsBtn,
            this._refreshToolStripBtn,
            this._findToolStripBtn,
            this._replaceToolStripBtn,
            this._addNGNPOToolStripBtn,
            this._addGNPOToolStripBtn,
            this._relTypesToolStripButton,
            this._exportToolStripBtn,
            this._importToolStripBtn,
            this._closeProjectToolStripBtn,
            this._fileMenu,
            this._settingsToolStripMenuItem,
            this._importDataCacheToolStripMenuItem,
            this._cleanupDocumentLinksMenuItem,
            this._plantProjectSetupToolMenuItem,
            this._exitToolStripMenuItem,
            this._plantLinkToolStripMenuItem,
            this._linkConfigurationsToolStripMenuItem,
            this._updateLinksToolStripMenuItem,
            this._calculationsToolStripMenuItem,
            this._editCalculationsToolStripMenuItem,
            this._updateCalculationsToolStripMenuItem,
            this._propertiesPaletteMenuItem,
            this._propertiesPaletteSettingsMenuItem,
            this._helpMenu,
            this._helpToolStripMenuItem,
            this._importLicenseToolStripMenuItem,
            this._exportLicenseToolStripMenuItem,
            this._borrowLicenseToolStripMenuItem,
            this._returnBorrowedLicenseToolStripMenuItem,
            this._infoToolStripMenuItem,
            this._activateToolStripMenuItem,
            this._licenseInfoToolStripStatusLbl,
            this._freezePanesToolStripDropDownBtn,
            this._freezePanesToolStripMenuItem,
            this._freezeFirstColumnToolStripMenuItem,
            this._showAllBtn,
            this._removeUserChanges,
            this._hideRecordsWithoutChangeHistory,
            this._autoSaveStatusLabel,
            this._scanProgressLbl,
            this._scanCancelBtn,
            this._updateTagsBtn,
            this._updateLinksBtn,
            this._updateCalculationsBtn,
            this._togglePropertiesPaletteBtn,
            this._toggleTagConflictsPaletteBtn,
            this._toggleRelationshipsPaletteBtn});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 51;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 1;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._saveToolStripBtn, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(this._closeProjectToolStripBtn),
            new DevExpress.XtraBars.LinkPersistInfo(this._removeUserChanges),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._refreshToolStripBtn, "", true, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._findToolStripBtn, "", true, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._replaceToolStripBtn, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._addNGNPOToolStripBtn, "", true, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._addGNPOToolStripBtn, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._relTypesToolStripButton, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._exportToolStripBtn, "", true, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._importToolStripBtn, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(this._freezePanesToolStripDropDownBtn),
            new DevExpress.XtraBars.LinkPersistInfo(this._showAllBtn, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._hideEmptyColumnsBtn),
            new DevExpress.XtraBars.LinkPersistInfo(this._hideRecordsWithoutChangeHistory),
            new DevExpress.XtraBars.LinkPersistInfo(this._updateTagsBtn, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._updateLinksBtn),
            new DevExpress.XtraBars.LinkPersistInfo(this._updateCalculationsBtn),
            new DevExpress.XtraBars.LinkPersistInfo(this._togglePropertiesPaletteBtn, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._toggleTagConflictsPaletteBtn),
            new DevExpress.XtraBars.LinkPersistInfo(this._toggleRelationshipsPaletteBtn)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawBorder = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.Text = "Tools";
            // 
            // _saveToolStripBtn
            // 
            this._saveToolStripBtn.Caption = "Save";
            this._saveToolStripBtn.Id = 0;
            this._saveToolStripBtn.Name = "_saveToolStripBtn";
            this._saveToolStripBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSaveToolStripButton_Click);
            // 
            // _closeProjectToolStripBtn
            // 
            this._closeProjectToolStripBtn.Caption = "Close Project";
            this._closeProjectToolStripBtn.Id = 10;
            this._closeProjectToolStripBtn.Name = "_closeProjectToolStripBtn";
            this._closeProjectToolStripBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnCloseProjectBtn_Click);
            // 
            // _removeUserChanges
            // 
            this._removeUserChanges.Caption = "Remove User Changes";
            this._removeUserChanges.Id = 38;
            this._removeUserChanges.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("_removeUserChanges.ImageOptions.Image")));
            this._removeUserChanges.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("_removeUserChanges.ImageOptions.LargeImage")));
            this._removeUserChanges.Name = "_removeUserChanges";
            this._removeUserChanges.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRemoveUserChanges_ItemClick);
            // 
            // _refreshToolStripBtn
            // 
            this._refreshToolStripBtn.Caption = "Refresh";
            this._refreshToolStripBtn.Id = 2;
            this._refreshToolStripBtn.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("_refreshToolStripBtn.ImageOptions.Image")));
            this._refreshToolStripBtn.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("_refreshToolStripBtn.ImageOptions.LargeImage")));
            this._refreshToolStripBtn.Name = "_refreshToolStripBtn";
            this._refreshToolStripBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRefreshToolStripButton_Click);
            // 
            // _findToolStripBtn
            // 
            this._findToolStripBtn.Caption = "Find";
            this._findToolStripBtn.Id = 3;
            this._findToolStripBtn.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("_findToolStripBtn.ImageOptions.Image")));
            this._findToolStripBtn.Name = "_findToolStripBtn";
            this._findToolStripBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnFindToolStripButton_Click);
            // 
            // _replaceToolStripBtn
            // 
            this._replaceToolStripBtn.Caption = "Replace";
            this._replaceToolStripBtn.Id = 4;
            this._replaceToolStripBtn.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("_replaceToolStripBtn.ImageOptions.Image")));
            this._replaceToolStripBtn.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("_replaceToolStripBtn.ImageOptions.LargeImage")));
            this._replaceToolStripBtn.Name = "_replaceToolStripBtn";
            this._replaceToolStripBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnReplaceToolStripButton_Click);
            // 
            // _addNGNPOToolStripBtn
            // 
            this._addNGNPOToolStripBtn.Caption = "Add object without graphics";
            this._addNGNPOToolStripBtn.Id = 5;
            this._addNGNPOToolStripBtn.Name = "_addNGNPOToolStripBtn";
            this._addNGNPOToolStripBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAddNGNPOToolStripBtn_Click);
            // 
            // _addGNPOToolStripBtn
            // 
            this._addGNPOToolStripBtn.Caption = "Add object with graphics";
            this._addGNPOToolStripBtn.Id = 6;
            this._addGNPOToolStripBtn.Name = "_addGNPOToolStripBtn";
            this._addGNPOToolStripBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAddGNPOBtn_Click);
            // 
            // _relTypesToolStripButton
            // 
            this._relTypesToolStripButton.Caption = "Relationship Types";
            this._relTypesToolStripButton.Id = 7;
            this._relTypesToolStripButton.Name = "_relTypesToolStripButton";
            this._relTypesToolStripButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRelTypesToolStripButton_Click);
            // 
            // _exportToolStripBtn
            // 
            this._exportToolStripBtn.Caption = "Export";
            this._exportToolStripBtn.Id = 8;
            this._exportToolStripBtn.Name = "_exportToolStripBtn";
            this._exportToolStripBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnExportBtn_Click);
            // 
            // _importToolStripBtn
            // 
            this._importToolStripBtn.Caption = "Import";
            this._importToolStripBtn.Id = 9;
            this._importToolStripBtn.Name = "_importToolStripBtn";
            this._importToolStripBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnImportBtn_Click);
            // 
            // _freezePanesToolStripDropDownBtn
            // 
            this._freezePanesToolStripDropDownBtn.ActAsDropDown = true;
            this._freezePanesToolStripDropDownBtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this._freezePanesToolStripDropDownBtn.Caption = "Freeze Panes";
            this._freezePanesToolStripDropDownBtn.DropDownControl = this._freezePanesDropDownMenu;
            this._freezePanesToolStripDropDownBtn.Id = 32;
            this._freezePanesToolStripDropDownBtn.Name = "_freezePanesToolStripDropDownBtn";
            // 
            // _updateTagsBtn
            // 
            this._updateTagsBtn.Caption = PlantToolsResources.PETUpdateTagsProject_Name;
            this._updateTagsBtn.Id = 47;
            this._updateTagsBtn.ImageOptions.Image = PlantToolsResources.PETUpdateTagsProject16;
            this._updateTagsBtn.Name = "_updateTagsBtn";
            this._updateTagsBtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Standard;
            this._updateTagsBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnUpdateTagsBtn_Click);
            // 
            // _updateLinksBtn
            // 
            this._updateLinksBtn.Caption = PlantToolsResources.PLUpdLnkInPrj_Name;
            this._updateLinksBtn.Id = 48;
            this._updateLinksBtn.ImageOptions.Image = PlantToolsResources.PLUpdLnkInPrj16;
            this._updateLinksBtn.Name = "_updateLinksBtn";
            this._updateLinksBtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Standard;
            this._updateLinksBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnUpdateLinksBtn_Click);
            // 
            // _updateCalculationsBtn
            // 
            this._updateCalculationsBtn.Caption = PlantToolsResources.Toolbar_UpdateCalculations;
            this._updateCalculationsBtn.Id = 49;
            this._updateCalculationsBtn.ImageOptions.Image = PlantToolsResources.PETUpdateCalculationsDrawing16;
            this._updateCalculationsBtn.Name = "_updateCalculationsBtn";
            this._updateCalculationsBtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Standard;
            this._updateCalculationsBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnUpdateCalculationsBtn_Click);
            // 
            // _togglePropertiesPaletteBtn
            // 
            this._togglePropertiesPaletteBtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this._togglePropertiesPaletteBtn.Caption = PlantToolsResources.Toolbar_OpenClosePropertiesPalette;
            this._togglePropertiesPaletteBtn.Id = 44;
            this._togglePropertiesPaletteBtn.ImageOptions.Image = PlantToolsResources.PDMPropertiesPaletteGreen;
            this._togglePropertiesPaletteBtn.Name = "_togglePropertiesPaletteBtn";
            this._togglePropertiesPaletteBtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Standard;
            this._togglePropertiesPaletteBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnTogglePropertiesPaletteBtn_Click);
            // 
            // _toggleTagConflictsPaletteBtn
            // 
            this._toggleTagConflictsPaletteBtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this._toggleTagConflictsPaletteBtn.Caption = PlantToolsResources.Toolbar_OpenCloseTagConflictsPanel;
            this._toggleTagConflictsPaletteBtn.Id = 45;
            this._toggleTagConflictsPaletteBtn.ImageOptions.Image = PlantToolsResources.TagConflict;
            this._toggleTagConflictsPaletteBtn.Name = "_toggleTagConflictsPaletteBtn";
            this._toggleTagConflictsPaletteBtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Standard;
            this._toggleTagConflictsPaletteBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnToggleTagConflictsPaletteBtn_Click);
            // 
            // _toggleRelationshipsPaletteBtn
            // 
            this._toggleRelationshipsPaletteBtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this._toggleRelationshipsPaletteBtn.Caption = PlantToolsResources.Toolbar_OpenCloseRelationshipPanel;
            this._toggleRelationshipsPaletteBtn.Id = 46;
            this._toggleRelationshipsPaletteBtn.ImageOptions.Image = PlantToolsResources.RelationshipPanel;
            this._toggleRelationshipsPaletteBtn.Name = "_toggleRelationshipsPaletteBtn";
            this._toggleRelationshipsPaletteBtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Standard;
            this._toggleRelationshipsPaletteBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnToggleRelationshipsPaletteBtn_Click);
            // 
            // _freezePanesDropDownMenu
            // 
            this._freezePanesDropDownMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._freezePanesToolStripMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._freezeFirstColumnToolStripMenuItem)});
            this._freezePanesDropDownMenu.Manager = this.barManager1;
            this._freezePanesDropDownMenu.Name = "_freezePanesDropDownMenu";
            // 
            // _freezePanesToolStripMenuItem
            // 
            this._freezePanesToolStripMenuItem.Caption = "Freeze Panes";
            this._freezePanesToolStripMenuItem.Id = 35;
            this._freezePanesToolStripMenuItem.Name = "_freezePanesToolStripMenuItem";
            this._freezePanesToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnFreezePanesToolStripMenuItem_Click);
            // 
            // _freezeFirstColumnToolStripMenuItem
            // 
            this._freezeFirstColumnToolStripMenuItem.Caption = "Freeze First Column";
            this._freezeFirstColumnToolStripMenuItem.Id = 36;
            this._freezeFirstColumnToolStripMenuItem.Name = "_freezeFirstColumnToolStripMenuItem";
            this._freezeFirstColumnToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnFreezeFirstColumnToolStripMenuItem_Click);
            // 
            // _showAllBtn
            // 
            this._showAllBtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this._showAllBtn.Caption = "Show All Objects";
            this._showAllBtn.Id = 37;
            this._showAllBtn.Name = "_showAllBtn";
            this._showAllBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnShowAllBtn_ItemClick);
            // 
            // _hideEmptyColumnsBtn
            // 
            this._hideEmptyColumnsBtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this._hideEmptyColumnsBtn.Caption = "Hide Empty Column";
            this._hideEmptyColumnsBtn.Id = 1;
            this._hideEmptyColumnsBtn.Name = "_hideEmptyColumnsBtn";
            this._hideEmptyColumnsBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnHideEmptyColumnsBtn_Click);
            // 
            // _hideRecordsWithoutChangeHistory
            // 
            this._hideRecordsWithoutChangeHistory.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this._hideRecordsWithoutChangeHistory.Caption = "Hide Records Without Change History";
            this._hideRecordsWithoutChangeHistory.Id = 39;
            this._hideRecordsWithoutChangeHistory.Name = "_hideRecordsWithoutChangeHistory";
            this._hideRecordsWithoutChangeHistory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnHideRecordsWithoutChangeHistory_ItemClick);
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._fileMenu, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._plantLinkToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._calculationsToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._propertiesPaletteMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(this._helpMenu)});
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // _fileMenu
            // 
            this._fileMenu.Caption = "File";
            this._fileMenu.Id = 11;
            this._fileMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._settingsToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._plantProjectSetupToolMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._importDataCacheToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._cleanupDocumentLinksMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._exitToolStripMenuItem, "", true, false, true, 0)});
            this._fileMenu.Name = "_fileMenu";
            // 
            // _settingsToolStripMenuItem
            // 
            this._settingsToolStripMenuItem.Caption = "Settings";
            this._settingsToolStripMenuItem.Id = 12;
            this._settingsToolStripMenuItem.Name = "_settingsToolStripMenuItem";
            this._settingsToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSettingsToolStripMenuItem_Click);
            // 
            // _plantProjectSetupToolMenuItem
            // 
            this._plantProjectSetupToolMenuItem.Caption = "ResXX:PlantProjectSetup";
            this._plantProjectSetupToolMenuItem.Id = 12;
            this._plantProjectSetupToolMenuItem.Name = "_plantProjectSetupToolMenuItem";
            this._plantProjectSetupToolMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnPlantProjectSetupToolMenuItem_Click);
            // 
            // _importDataCacheToolStripMenuItem
            // 
            this._importDataCacheToolStripMenuItem.Caption = PlantToolsResources.ImportDataCache_MenuCaption;
            this._importDataCacheToolStripMenuItem.Id = 42;
            this._importDataCacheToolStripMenuItem.Name = "_importDataCacheToolStripMenuItem";
            this._importDataCacheToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnImportDataCacheToolStripMenuItem_Click);
            // 
            // _cleanupDocumentLinksMenuItem
            // 
            this._cleanupDocumentLinksMenuItem.Caption = "ResXX:Clean up Document Links";
            this._cleanupDocumentLinksMenuItem.Id = 50;
            this._cleanupDocumentLinksMenuItem.Name = "_cleanupDocumentLinksMenuItem";
            this._cleanupDocumentLinksMenuItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this._cleanupDocumentLinksMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnCleanupDocumentLinksMenuItem_Click);
            // 
            // _exitToolStripMenuItem
            // 
            this._exitToolStripMenuItem.Caption = "Exit";
            this._exitToolStripMenuItem.Id = 13;
            this._exitToolStripMenuItem.Name = "_exitToolStripMenuItem";
            this._exitToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnExitToolStripMenuItem_Click);
            // 
            // _plantLinkToolStripMenuItem
            // 
            this._plantLinkToolStripMenuItem.Caption = "Link";
            this._plantLinkToolStripMenuItem.Id = 14;
            this._plantLinkToolStripMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._linkConfigurationsToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._updateLinksToolStripMenuItem, "", false, false, true, 0)});
            this._plantLinkToolStripMenuItem.Name = "_plantLinkToolStripMenuItem";
            this._plantLinkToolStripMenuItem.Popup += new System.EventHandler(this.OnPlantLinkToolStripMenuItem_DropDownOpening);
            // 
            // _linkConfigurationsToolStripMenuItem
            // 
            this._linkConfigurationsToolStripMenuItem.Caption = "Update configurations...";
            this._linkConfigurationsToolStripMenuItem.Id = 15;
            this._linkConfigurationsToolStripMenuItem.Name = "_linkConfigurationsToolStripMenuItem";
            this._linkConfigurationsToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnLinkConfigurationsToolStripMenuItem_Click);
            // 
            // _updateLinksToolStripMenuItem
            // 
            this._updateLinksToolStripMenuItem.Caption = "Update links";
            this._updateLinksToolStripMenuItem.Id = 16;
            this._updateLinksToolStripMenuItem.Name = "_updateLinksToolStripMenuItem";
            this._updateLinksToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnUpdateLinksToolStripMenuItem_Click);
            // 
            // _calculationsToolStripMenuItem
            // 
            this._calculationsToolStripMenuItem.Caption = "Calculations";
            this._calculationsToolStripMenuItem.Id = 17;
            this._calculationsToolStripMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._editCalculationsToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._updateCalculationsToolStripMenuItem, "", false, false, true, 0)});
            this._calculationsToolStripMenuItem.Name = "_calculationsToolStripMenuItem";
            this._calculationsToolStripMenuItem.Popup += new System.EventHandler(this.OnCalculationsToolStripMenuItem_DropDownOpening);
            // 
            // _editCalculationsToolStripMenuItem
            // 
            this._editCalculationsToolStripMenuItem.Caption = "Edit calculations";
            this._editCalculationsToolStripMenuItem.Id = 18;
            this._editCalculationsToolStripMenuItem.Name = "_editCalculationsToolStripMenuItem";
            this._editCalculationsToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnEditCalculationsToolStripMenuItem_Click);
            // 
            // _updateCalculationsToolStripMenuItem
            // 
            this._updateCalculationsToolStripMenuItem.Caption = "Update calculations in project";
            this._updateCalculationsToolStripMenuItem.Id = 19;
            this._updateCalculationsToolStripMenuItem.Name = "_updateCalculationsToolStripMenuItem";
            this._updateCalculationsToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnUpdateCalculationsToolStripMenuItem_Click);
            // 
            // _propertiesPaletteMenuItem
            // 
            this._propertiesPaletteMenuItem.Caption = "Properties Palette";
            this._propertiesPaletteMenuItem.Id = 20;
            this._propertiesPaletteMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._propertiesPaletteSettingsMenuItem, "", false, false, true, 0)});
            this._propertiesPaletteMenuItem.Name = "_propertiesPaletteMenuItem";
            this._propertiesPaletteMenuItem.Popup += new System.EventHandler(this.OnPropertiesPaletteMenuItem_DropDownOpening);
            // 
            // _propertiesPaletteSettingsMenuItem
            // 
            this._propertiesPaletteSettingsMenuItem.Caption = "Settings";
            this._propertiesPaletteSettingsMenuItem.Id = 21;
            this._propertiesPaletteSettingsMenuItem.Name = "_propertiesPaletteSettingsMenuItem";
            this._propertiesPaletteSettingsMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnPropertiesPaletteSettingsMenuItem_Click);
            // 
            // _helpMenu
            // 
            this._helpMenu.Caption = "Help";
            this._helpMenu.Id = 22;
            this._helpMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._helpToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._activateToolStripMenuItem, "", true, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._importLicenseToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._exportLicenseToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._borrowLicenseToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._returnBorrowedLicenseToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._infoToolStripMenuItem, "", true, false, true, 0)});
            this._helpMenu.Name = "_helpMenu";
            this._helpMenu.Popup += new System.EventHandler(this.OnHelpToolStripMenuItem_DropDownOpening);
            // 
            // _helpToolStripMenuItem
            // 
            this._helpToolStripMenuItem.Caption = "Help";
            this._helpToolStripMenuItem.Id = 23;
            this._helpToolStripMenuItem.Name = "_helpToolStripMenuItem";
            this._helpToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnHelpToolStripMenuItem_Click);
            // 
            // _activateToolStripMenuItem
            // 
            this._activateToolStripMenuItem.Caption = "Activate";
            this._activateToolStripMenuItem.Id = 30;
            this._activateToolStripMenuItem.Name = "_activateToolStripMenuItem";
            this._activateToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnActivateToolStripMenuItem_Click);
            // 
            // _importLicenseToolStripMenuItem
            // 
            this._importLicenseToolStripMenuItem.Caption = "Import license";
            this._importLicenseToolStripMenuItem.Id = 24;
            this._importLicenseToolStripMenuItem.Name = "_importLicenseToolStripMenuItem";
            this._importLicenseToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnImportLicenseToolStripMenuItem_Click);
            // 
            // _exportLicenseToolStripMenuItem
            // 
            this._exportLicenseToolStripMenuItem.Caption = "Export license";
            this._exportLicenseToolStripMenuItem.Id = 25;
            this._exportLicenseToolStripMenuItem.Name = "_exportLicenseToolStripMenuItem";
            this._exportLicenseToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnExportLicenseToolStripMenuItem1_Click);
            // 
            // _borrowLicenseToolStripMenuItem
            // 
            this._borrowLicenseToolStripMenuItem.Caption = "Borrow license";
            this._borrowLicenseToolStripMenuItem.Id = 26;
            this._borrowLicenseToolStripMenuItem.Name = "_borrowLicenseToolStripMenuItem";
            this._borrowLicenseToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnBorrowLicenseToolStripMenuItem_Click);
            // 
            // _returnBorrowedLicenseToolStripMenuItem
            // 
            this._returnBorrowedLicenseToolStripMenuItem.Caption = "Return borrowed license";
            this._returnBorrowedLicenseToolStripMenuItem.Id = 27;
            this._returnBorrowedLicenseToolStripMenuItem.Name = "_returnBorrowedLicenseToolStripMenuItem";
            this._returnBorrowedLicenseToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnReturnBorrowedLicenseToolStripMenuItem_Click);
            // 
            // _infoToolStripMenuItem
            // 
            this._infoToolStripMenuItem.Caption = "Info";
            this._infoToolStripMenuItem.Id = 29;
            this._infoToolStripMenuItem.Name = "_infoToolStripMenuItem";
            this._infoToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnInfoToolStripMenuItem_Click);
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._licenseInfoToolStripStatusLbl),
            new DevExpress.XtraBars.LinkPersistInfo(this._autoSaveStatusLabel),
            new DevExpress.XtraBars.LinkPersistInfo(this._scanProgressLbl),
            new DevExpress.XtraBars.LinkPersistInfo(this._scanCancelBtn)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = "Status bar";
            // 
            // _licenseInfoToolStripStatusLbl
            // 
            this._licenseInfoToolStripStatusLbl.Id = 31;
            this._licenseInfoToolStripStatusLbl.Name = "_licenseInfoToolStripStatusLbl";
            this._licenseInfoToolStripStatusLbl.ItemDoubleClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnToolStripStatusLbl_DoubleClick);
            // 
            // _autoSaveStatusLabel
            // 
            this._autoSaveStatusLabel.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._autoSaveStatusLabel.Id = 41;
            this._autoSaveStatusLabel.Name = "_autoSaveStatusLabel";
            // 
            // _scanProgressLbl
            // 
            this._scanProgressLbl.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._scanProgressLbl.Id = 42;
            this._scanProgressLbl.Name = "_scanProgressLbl";
            this._scanProgressLbl.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // _scanCancelBtn
            // 
            this._scanCancelBtn.Id = 43;
            this._scanCancelBtn.Name = "_scanCancelBtn";
            this._scanCancelBtn.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(1056, 51);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 683);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1056, 23);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 51);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 632);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1056, 51);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 632);
            // 
            // bar4
            // 
            this.bar4.BarName = "Custom 5";
            this.bar4.DockCol = 0;
            this.bar4.DockRow = 2;
            this.bar4.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar4.Text = "Custom 5";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1056, 706);
            this.Controls.Add(this._tempLayout);
            this.Controls.Add(this._explorerDockPanel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.DoubleBuffered = true;
            this.HelpButton = true;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("MainForm.IconOptions.Icon")));
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(100, 100);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimumSize = new System.Drawing.Size(604, 468);
            this.Name = MainFormRegAlias;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PlantDataManager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMainForm_FormClosing);
            this.Load += new System.EventHandler(this.OnMainForm_Load);
            this.Shown += new System.EventHandler(this.OnMainForm_Shown);
            this.LocationChanged += new System.EventHandler(this.OnMainForm_LocationChanged);
            this.SizeChanged += new System.EventHandler(this.OnMainForm_SizeChanged);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnMainForm_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnMainForm_HelpButtonClicked);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnMainForm_KeyDown);
            this._viewsContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tempLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tempLayoutGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tempUserConrolLayoutItem)).EndInit();
            this._explorerDockPanel.ResumeLayout(false);
            this._explorerDockContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerControl.Panel1)).EndInit();
            this._splitContainerControl.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerControl.Panel2)).EndInit();
            this._splitContainerControl.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerControl)).EndInit();
            this._splitContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl3)).EndInit();
            this.layoutControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._viewTreeView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).EndInit();
            this.layoutControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._drawingsTreeView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._drawingsLbl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewsCmbBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._radioGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._prjComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._projectLbl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._projectNameAttributeLbl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._projectVersionAttributeLbl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._projectDescriptionAttributeLbl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewsLbl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewComboBoxLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dockManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._freezePanesDropDownMenu)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
    }
  }
}
