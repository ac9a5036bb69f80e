namespace FenroNor.PluginUtils.PropertiesPalette
{
    public partial class PropertiesPaletteSettingsControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private DevExpress.XtraEditors.PanelControl _pnlCategoryDefinitionClasses;
        private DevExpress.XtraEditors.CheckEdit _drawingProjectRadioButton;
        private DevExpress.XtraEditors.CheckEdit _classesP3dRadioButton;
        private DevExpress.XtraEditors.CheckEdit _classesPnIdRadioButton;
        private DevExpress.XtraEditors.LabelControl _lblCategory;
        private DevExpress.XtraEditors.LabelControl _lblClasses;
        private DevExpress.XtraEditors.LabelControl _lblPaletteSetup;
        private DevExpress.XtraEditors.LabelControl _lblAvailableProperties;
        private DevExpress.XtraEditors.CheckEdit _chkShowClassNameForRelatedProperties;
        private DevExpress.XtraEditors.CheckEdit _chkPropertiesPaletteOpenOnStartUp;
        private DevExpress.XtraEditors.CheckEdit _chkAcadPropertiesPaletteCloseOnStartUp;
        private DevExpress.XtraEditors.CheckEdit _chkPropertiesPaletteShowCommon;
        private DevExpress.XtraEditors.CheckEdit _chkShowPETPropertiesPaletteOnDoubleClick;
        private DevExpress.XtraEditors.CheckEdit _autocompleteCheckBox;
        private DevExpress.XtraEditors.CheckEdit _restrictCheckBox;
        private DevExpress.XtraEditors.LabelControl _lblSelectionListBehavior;
        private DevExpress.XtraEditors.LabelControl _lblDropDownRows;
        private DevExpress.XtraEditors.GroupControl _grpPropertiesPalette;
        private System.Windows.Forms.TableLayoutPanel _tlpPropertiesPalette;
        private DevExpress.XtraEditors.GroupControl _grpPropertiesCategoryDesign;
        private System.Windows.Forms.TableLayoutPanel _tlpPropertiesCategoryDesign;
        private DevExpress.XtraEditors.GroupControl _grpOthers;
        private System.Windows.Forms.TableLayoutPanel _tlpOthers;
        private System.Windows.Forms.TableLayoutPanel _tlpCategory;
        private System.Windows.Forms.TableLayoutPanel _tlpCategoryDefinition;
        private DevExpress.XtraEditors.SpinEdit _dropDownRowsValue;
        private DevExpress.XtraTreeList.TreeList _tlvClassesPnId;
        private DevExpress.XtraTreeList.TreeList _tlvClassesP3d;
        private DevExpress.XtraTreeList.TreeList _tlvDrawingProject;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tlcClassesP3dBaseColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tlcClassesPnIdBaseColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tlcDrawingProjectBaseColumn;
        private PropertiesUserControl _paletteConfigUserControl;
        private PropertiesUserControl _availablePropertiesUserControl;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _forceAssignSubclassesToolStripMenuItem;
        private DevExpress.XtraEditors.GroupControl _grpClean;
        private System.Windows.Forms.TableLayoutPanel _tlpClean;
        private DevExpress.XtraEditors.CheckEdit _chkCleanDoNotShowDialogAgain;
        private DevExpress.XtraEditors.CheckEdit _chkCleanRemoveUndefinedClasses;
        private DevExpress.XtraEditors.CheckEdit _chkCleanRemoveUndefinedProperties;
        private DevExpress.XtraEditors.CheckEdit _chkCleanRemoveEmptyTabs;
        private DevExpress.XtraEditors.CheckEdit _chkCleanRemoveEmptyGroups;
        private DevExpress.XtraEditors.CheckEdit _chkAllowChangingAcquisitionModeForPropertiesPasteMode;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._grpPropertiesPalette = new DevExpress.XtraEditors.GroupControl();
            this._tlpPropertiesPalette = new System.Windows.Forms.TableLayoutPanel();
            this._chkShowPETPropertiesPaletteOnDoubleClick = new DevExpress.XtraEditors.CheckEdit();
            this._chkAcadPropertiesPaletteCloseOnStartUp = new DevExpress.XtraEditors.CheckEdit();
            this._chkPropertiesPaletteOpenOnStartUp = new DevExpress.XtraEditors.CheckEdit();
            this._chkPropertiesPaletteShowCommon = new DevExpress.XtraEditors.CheckEdit();
            this._grpPropertiesCategoryDesign = new DevExpress.XtraEditors.GroupControl();
            this._tlpPropertiesCategoryDesign = new System.Windows.Forms.TableLayoutPanel();
            this._tlpCategory = new System.Windows.Forms.TableLayoutPanel();
            this._lblCategory = new DevExpress.XtraEditors.LabelControl();
            this._classesP3dRadioButton = new DevExpress.XtraEditors.CheckEdit();
            this._classesPnIdRadioButton = new DevExpress.XtraEditors.CheckEdit();
            this._drawingProjectRadioButton = new DevExpress.XtraEditors.CheckEdit();
            this._tlpCategoryDefinition = new System.Windows.Forms.TableLayoutPanel();
            this._lblAvailableProperties = new DevExpress.XtraEditors.LabelControl();
            this._pnlCategoryDefinitionClasses = new DevExpress.XtraEditors.PanelControl();
            this._tlvClassesPnId = new DevExpress.XtraTreeList.TreeList();
            this._tlcClassesP3dBaseColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this._tlvClassesP3d = new DevExpress.XtraTreeList.TreeList();
            this._tlcClassesPnIdBaseColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this._tlvDrawingProject = new DevExpress.XtraTreeList.TreeList();
            this._tlcDrawingProjectBaseColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this._lblPaletteSetup = new DevExpress.XtraEditors.LabelControl();
            this._availablePropertiesUserControl = new PropertiesUserControl();
            this._lblClasses = new DevExpress.XtraEditors.LabelControl();
            this._paletteConfigUserControl = new PropertiesUserControl();
            this._grpOthers = new DevExpress.XtraEditors.GroupControl();
            this._tlpOthers = new System.Windows.Forms.TableLayoutPanel();
            this._chkAllowChangingAcquisitionModeForPropertiesPasteMode = new DevExpress.XtraEditors.CheckEdit();
            this._chkShowClassNameForRelatedProperties = new DevExpress.XtraEditors.CheckEdit();
            this._lblDropDownRows = new DevExpress.XtraEditors.LabelControl();
            this._autocompleteCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this._lblSelectionListBehavior = new DevExpress.XtraEditors.LabelControl();
            this._restrictCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this._dropDownRowsValue = new DevExpress.XtraEditors.SpinEdit();
            this._grpClean = new DevExpress.XtraEditors.GroupControl();
            this._tlpClean = new System.Windows.Forms.TableLayoutPanel();
            this._chkCleanDoNotShowDialogAgain = new DevExpress.XtraEditors.CheckEdit();
            this._chkCleanRemoveUndefinedClasses = new DevExpress.XtraEditors.CheckEdit();
            this._chkCleanRemoveUndefinedProperties = new DevExpress.XtraEditors.CheckEdit();
            this._chkCleanRemoveEmptyTabs = new DevExpress.XtraEditors.CheckEdit();
            this._chkCleanRemoveEmptyGroups = new DevExpress.XtraEditors.CheckEdit();
            this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._forceAssignSubclassesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._mainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this._grpPropertiesPalette).BeginInit();
            this._grpPropertiesPalette.SuspendLayout();
            this._tlpPropertiesPalette.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this._chkShowPETPropertiesPaletteOnDoubleClick.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._chkAcadPropertiesPaletteCloseOnStartUp.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._chkPropertiesPaletteOpenOnStartUp.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._chkPropertiesPaletteShowCommon.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._grpPropertiesCategoryDesign).BeginInit();
            this._grpPropertiesCategoryDesign.SuspendLayout();
            this._tlpPropertiesCategoryDesign.SuspendLayout();
            this._tlpCategory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this._classesP3dRadioButton.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._classesPnIdRadioButton.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._drawingProjectRadioButton.Properties).BeginInit();
            this._tlpCategoryDefinition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this._pnlCategoryDefinitionClasses).BeginInit();
            this._pnlCategoryDefinitionClasses.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this._tlvClassesPnId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._tlvClassesP3d).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._tlvDrawingProject).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._grpOthers).BeginInit();
            this._grpOthers.SuspendLayout();
            this._tlpOthers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._chkShowClassNameForRelatedProperties.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._autocompleteCheckBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._restrictCheckBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._dropDownRowsValue.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._grpClean).BeginInit();
            this._grpClean.SuspendLayout();
            this._tlpClean.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this._chkCleanDoNotShowDialogAgain.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._chkCleanRemoveUndefinedClasses.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._chkCleanRemoveUndefinedProperties.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._chkCleanRemoveEmptyTabs.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._chkCleanRemoveEmptyGroups.Properties).BeginInit();
            this._contextMenuStrip.SuspendLayout();
            this.SuspendLayout();

            // _mainTableLayoutPanel
            this._mainTableLayoutPanel.AutoSize = true;
            this._mainTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._mainTableLayoutPanel.ColumnCount = 1;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Controls.Add(this._grpPropertiesPalette, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._grpPropertiesCategoryDesign, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._grpOthers, 0, 2);
            this._mainTableLayoutPanel.Controls.Add(this._grpClean, 0, 3);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._mainTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 4;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(1036, 736);
            this._mainTableLayoutPanel.TabIndex = 0;

            // _grpPropertiesPalette
            this._grpPropertiesPalette.AutoSize = true;
            this._grpPropertiesPalette.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpPropertiesPalette.Controls.Add(this._tlpPropertiesPalette);
            this._grpPropertiesPalette.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpPropertiesPalette.Location = new System.Drawing.Point(0, 0);
            this._grpPropertiesPalette.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpPropertiesPalette.Name = "_grpPropertiesPalette";
            this._grpPropertiesPalette.Padding = new System.Windows.Forms.Padding(5);
            this._grpPropertiesPalette.Size = new System.Drawing.Size(1036, 73);
            this._grpPropertiesPalette.TabIndex = 22;
            this._grpPropertiesPalette.Text = "ResXX:Properties Palette";

            // _tlpPropertiesPalette
            this._tlpPropertiesPalette.AutoSize = true;
            this._tlpPropertiesPalette.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpPropertiesPalette.ColumnCount = 3;
            this._tlpPropertiesPalette.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpPropertiesPalette.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpPropertiesPalette.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpPropertiesPalette.Controls.Add(this._chkShowPETPropertiesPaletteOnDoubleClick, 1, 1);
            this._tlpPropertiesPalette.Controls.Add(this._chkAcadPropertiesPaletteCloseOnStartUp, 0, 1);
            this._tlpPropertiesPalette.Controls.Add(this._chkPropertiesPaletteOpenOnStartUp, 0, 0);
            this._tlpPropertiesPalette.Controls.Add(this._chkPropertiesPaletteShowCommon, 1, 0);
            this._tlpPropertiesPalette.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpPropertiesPalette.Location = new System.Drawing.Point(7, 25);
            this._tlpPropertiesPalette.Margin = new System.Windows.Forms.Padding(0);
            this._tlpPropertiesPalette.Name = "_tlpPropertiesPalette";
            this._tlpPropertiesPalette.RowCount = 2;
            this._tlpPropertiesPalette.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpPropertiesPalette.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpPropertiesPalette.Size = new System.Drawing.Size(1022, 41);
            this._tlpPropertiesPalette.TabIndex = 0;

            // _chkShowPETPropertiesPaletteOnDoubleClick
            this._chkShowPETPropertiesPaletteOnDoubleClick.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkShowPETPropertiesPaletteOnDoubleClick.Location = new System.Drawing.Point(281, 22);
            this._chkShowPETPropertiesPaletteOnDoubleClick.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this._chkShowPETPropertiesPaletteOnDoubleClick.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkShowPETPropertiesPaletteOnDoubleClick.Name = "_chkShowPETPropertiesPaletteOnDoubleClick";
            this._chkShowPETPropertiesPaletteOnDoubleClick.Properties.AutoWidth = true;
            this._chkShowPETPropertiesPaletteOnDoubleClick.Properties.Caption = "ResXX:Show PlantExpressTools' Properties Palette when double-clicking";
            this._chkShowPETPropertiesPaletteOnDoubleClick.Size = new System.Drawing.Size(364, 21);
            this._chkShowPETPropertiesPaletteOnDoubleClick.TabIndex = 20;
            this._chkShowPETPropertiesPaletteOnDoubleClick.CheckedChanged += new System.EventHandler(this.OnShowPETPropertiesPaletteOnDoubleClick_CheckedChanged);

            // _chkAcadPropertiesPaletteCloseOnStartUp
            this._chkAcadPropertiesPaletteCloseOnStartUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkAcadPropertiesPaletteCloseOnStartUp.Location = new System.Drawing.Point(0, 22);
            this._chkAcadPropertiesPaletteCloseOnStartUp.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this._chkAcadPropertiesPaletteCloseOnStartUp.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkAcadPropertiesPaletteCloseOnStartUp.Name = "_chkAcadPropertiesPaletteCloseOnStartUp";
            this._chkAcadPropertiesPaletteCloseOnStartUp.Properties.AutoWidth = true;
            this._chkAcadPropertiesPaletteCloseOnStartUp.Properties.Caption = "ResXX:Close AutoCAD Properties palette on startup";
            this._chkAcadPropertiesPaletteCloseOnStartUp.Size = new System.Drawing.Size(271, 21);
            this._chkAcadPropertiesPaletteCloseOnStartUp.TabIndex = 19;
            this._chkAcadPropertiesPaletteCloseOnStartUp.CheckedChanged += new System.EventHandler(this.OnAcadPropertiesPaletteCloseOnStartUp_CheckedChanged);

            // _chkPropertiesPaletteOpenOnStartUp
            this._chkPropertiesPaletteOpenOnStartUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkPropertiesPaletteOpenOnStartUp.Location = new System.Drawing.Point(0, 0);
            this._chkPropertiesPaletteOpenOnStartUp.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._chkPropertiesPaletteOpenOnStartUp.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkPropertiesPaletteOpenOnStartUp.Name = "_chkPropertiesPaletteOpenOnStartUp";
            this._chkPropertiesPaletteOpenOnStartUp.Properties.AutoWidth = true;
            this._chkPropertiesPaletteOpenOnStartUp.Properties.Caption = "ResXX:Open Properties Palette on startup";
            this._chkPropertiesPaletteOpenOnStartUp.Size = new System.Drawing.Size(271, 21);
            this._chkPropertiesPaletteOpenOnStartUp.TabIndex = 18;
            this._chkPropertiesPaletteOpenOnStartUp.CheckedChanged += new System.EventHandler(this.OnPropertiesPaletteOpenOnStartUp_CheckedChanged);

            // _chkPropertiesPaletteShowCommon
            this._chkPropertiesPaletteShowCommon.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkPropertiesPaletteShowCommon.Location = new System.Drawing.Point(281, 0);
            this._chkPropertiesPaletteShowCommon.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._chkPropertiesPaletteShowCommon.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkPropertiesPaletteShowCommon.Name = "_chkPropertiesPaletteShowCommon";
            this._chkPropertiesPaletteShowCommon.Properties.AutoWidth = true;
            this._chkPropertiesPaletteShowCommon.Properties.Caption = "ResXX:Show only common properties";
            this._chkPropertiesPaletteShowCommon.Size = new System.Drawing.Size(364, 21);
            this._chkPropertiesPaletteShowCommon.TabIndex = 19;
            this._chkPropertiesPaletteShowCommon.CheckedChanged += new System.EventHandler(this.OnPropertiesPaletteShowCommon_CheckedChanged);

            // _grpPropertiesCategoryDesign
            this._grpPropertiesCategoryDesign.AutoSize = true;
            this._grpPropertiesCategoryDesign.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpPropertiesCategoryDesign.Controls.Add(this._tlpPropertiesCategoryDesign);
            this._grpPropertiesCategoryDesign.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpPropertiesCategoryDesign.Location = new System.Drawing.Point(0, 78);
            this._grpPropertiesCategoryDesign.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpPropertiesCategoryDesign.Name = "_grpPropertiesCategoryDesign";
            this._grpPropertiesCategoryDesign.Padding = new System.Windows.Forms.Padding(5);
            this._grpPropertiesCategoryDesign.Size = new System.Drawing.Size(1036, 446);
            this._grpPropertiesCategoryDesign.TabIndex = 23;
            this._grpPropertiesCategoryDesign.Text = "ResXX:Properties Category Design";

            // _tlpPropertiesCategoryDesign
            this._tlpPropertiesCategoryDesign.AutoSize = true;
            this._tlpPropertiesCategoryDesign.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpPropertiesCategoryDesign.ColumnCount = 1;
            this._tlpPropertiesCategoryDesign.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpPropertiesCategoryDesign.Controls.Add(this._tlpCategory, 0, 0);
            this._tlpPropertiesCategoryDesign.Controls.Add(this._tlpCategoryDefinition, 0, 1);
            this._tlpPropertiesCategoryDesign.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpPropertiesCategoryDesign.Location = new System.Drawing.Point(7, 25);
            this._tlpPropertiesCategoryDesign.Margin = new System.Windows.Forms.Padding(0);
            this._tlpPropertiesCategoryDesign.Name = "_tlpPropertiesCategoryDesign";
            this._tlpPropertiesCategoryDesign.RowCount = 2;
            this._tlpPropertiesCategoryDesign.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpPropertiesCategoryDesign.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpPropertiesCategoryDesign.Size = new System.Drawing.Size(1022, 414);
            this._tlpPropertiesCategoryDesign.TabIndex = 0;

            // _tlpCategory
            this._tlpCategory.AutoSize = true;
            this._tlpCategory.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpCategory.ColumnCount = 5;
            this._tlpCategory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpCategory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpCategory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpCategory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpCategory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpCategory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpCategory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpCategory.Controls.Add(this._lblCategory, 0, 0);
            this._tlpCategory.Controls.Add(this._classesP3dRadioButton, 2, 0);
            this._tlpCategory.Controls.Add(this._classesPnIdRadioButton, 1, 0);
            this._tlpCategory.Controls.Add(this._drawingProjectRadioButton, 3, 0);
            this._tlpCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpCategory.Location = new System.Drawing.Point(0, 0);
            this._tlpCategory.Margin = new System.Windows.Forms.Padding(0);
            this._tlpCategory.Name = "_tlpCategory";
            this._tlpCategory.RowCount = 1;
            this._tlpCategory.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpCategory.Size = new System.Drawing.Size(1022, 24);
            this._tlpCategory.TabIndex = 0;

            // _lblCategory
            this._lblCategory.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._lblCategory.Appearance.Options.UseFont = true;
            this._lblCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblCategory.Location = new System.Drawing.Point(0, 0);
            this._lblCategory.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this._lblCategory.MinimumSize = new System.Drawing.Size(0, 21);
            this._lblCategory.Name = "_lblCategory";
            this._lblCategory.Size = new System.Drawing.Size(81, 21);
            this._lblCategory.TabIndex = 0;
            this._lblCategory.Text = "ResXX:Category:";

            // _classesP3dRadioButton
            this._classesP3dRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._classesP3dRadioButton.Location = new System.Drawing.Point(174, 0);
            this._classesP3dRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._classesP3dRadioButton.MinimumSize = new System.Drawing.Size(0, 21);
            this._classesP3dRadioButton.Name = "_classesP3dRadioButton";
            this._classesP3dRadioButton.Properties.AutoWidth = true;
            this._classesP3dRadioButton.Properties.Caption = "ResXX:Plant 3D";
            this._classesP3dRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._classesP3dRadioButton.Properties.RadioGroupIndex = 13001;
            this._classesP3dRadioButton.Size = new System.Drawing.Size(96, 21);
            this._classesP3dRadioButton.TabIndex = 1;
            this._classesP3dRadioButton.TabStop = false;
            this._classesP3dRadioButton.CheckedChanged += new System.EventHandler(this.OnClassesRadioButton_CheckedChanged);

            // _classesPnIdRadioButton
            this._classesPnIdRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._classesPnIdRadioButton.EditValue = true;
            this._classesPnIdRadioButton.Location = new System.Drawing.Point(84, 0);
            this._classesPnIdRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._classesPnIdRadioButton.MinimumSize = new System.Drawing.Size(0, 21);
            this._classesPnIdRadioButton.Name = "_classesPnIdRadioButton";
            this._classesPnIdRadioButton.Properties.AutoWidth = true;
            this._classesPnIdRadioButton.Properties.Caption = "ResXX:P&&ID";
            this._classesPnIdRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._classesPnIdRadioButton.Properties.RadioGroupIndex = 13001;
            this._classesPnIdRadioButton.Size = new System.Drawing.Size(80, 21);
            this._classesPnIdRadioButton.TabIndex = 0;
            this._classesPnIdRadioButton.CheckedChanged += new System.EventHandler(this.OnClassesRadioButton_CheckedChanged);

            // _drawingProjectRadioButton
            this._drawingProjectRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._drawingProjectRadioButton.Enabled = false;
            this._drawingProjectRadioButton.Location = new System.Drawing.Point(280, 0);
            this._drawingProjectRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._drawingProjectRadioButton.MinimumSize = new System.Drawing.Size(0, 21);
            this._drawingProjectRadioButton.Name = "_drawingProjectRadioButton";
            this._drawingProjectRadioButton.Properties.AutoWidth = true;
            this._drawingProjectRadioButton.Properties.Caption = "ResXX:Drawing && Project";
            this._drawingProjectRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._drawingProjectRadioButton.Properties.RadioGroupIndex = 13001;
            this._drawingProjectRadioButton.Size = new System.Drawing.Size(142, 21);
            this._drawingProjectRadioButton.TabIndex = 2;
            this._drawingProjectRadioButton.TabStop = false;
            this._drawingProjectRadioButton.CheckedChanged += new System.EventHandler(this.OnClassesRadioButton_CheckedChanged);

            // _tlpCategoryDefinition
            this._tlpCategoryDefinition.AutoSize = true;
            this._tlpCategoryDefinition.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpCategoryDefinition.ColumnCount = 3;
            this._tlpCategoryDefinition.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this._tlpCategoryDefinition.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._tlpCategoryDefinition.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._tlpCategoryDefinition.Controls.Add(this._lblAvailableProperties, 1, 0);
            this._tlpCategoryDefinition.Controls.Add(this._pnlCategoryDefinitionClasses, 0, 1);
            this._tlpCategoryDefinition.Controls.Add(this._lblPaletteSetup, 2, 0);
            this._tlpCategoryDefinition.Controls.Add(this._availablePropertiesUserControl, 1, 1);
            this._tlpCategoryDefinition.Controls.Add(this._lblClasses, 0, 0);
            this._tlpCategoryDefinition.Controls.Add(this._paletteConfigUserControl, 2, 1);
            this._tlpCategoryDefinition.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpCategoryDefinition.Location = new System.Drawing.Point(0, 24);
            this._tlpCategoryDefinition.Margin = new System.Windows.Forms.Padding(0);
            this._tlpCategoryDefinition.Name = "_tlpCategoryDefinition";
            this._tlpCategoryDefinition.RowCount = 2;
            this._tlpCategoryDefinition.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpCategoryDefinition.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpCategoryDefinition.Size = new System.Drawing.Size(1022, 390);
            this._tlpCategoryDefinition.TabIndex = 1;

            // _lblAvailableProperties
            this._lblAvailableProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblAvailableProperties.Location = new System.Drawing.Point(342, 0);
            this._lblAvailableProperties.Margin = new System.Windows.Forms.Padding(2, 0, 3, 0);
            this._lblAvailableProperties.MinimumSize = new System.Drawing.Size(0, 21);
            this._lblAvailableProperties.Name = "_lblAvailableProperties";
            this._lblAvailableProperties.Size = new System.Drawing.Size(335, 21);
            this._lblAvailableProperties.TabIndex = 14;
            this._lblAvailableProperties.Text = "ResXX:Available Properties:";

            // _pnlCategoryDefinitionClasses
            this._pnlCategoryDefinitionClasses.AutoSize = true;
            this._pnlCategoryDefinitionClasses.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._pnlCategoryDefinitionClasses.Controls.Add(this._tlvClassesPnId);
            this._pnlCategoryDefinitionClasses.Controls.Add(this._tlvClassesP3d);
            this._pnlCategoryDefinitionClasses.Controls.Add(this._tlvDrawingProject);
            this._pnlCategoryDefinitionClasses.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pnlCategoryDefinitionClasses.Location = new System.Drawing.Point(0, 21);
            this._pnlCategoryDefinitionClasses.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._pnlCategoryDefinitionClasses.Name = "_pnlCategoryDefinitionClasses";
            this._pnlCategoryDefinitionClasses.Size = new System.Drawing.Size(337, 369);
            this._pnlCategoryDefinitionClasses.TabIndex = 6;

            // _tlvClassesPnId
            this._tlvClassesPnId.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { this._tlcClassesP3dBaseColumn });
            this._tlvClassesPnId.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlvClassesPnId.Location = new System.Drawing.Point(2, 2);
            this._tlvClassesPnId.Margin = new System.Windows.Forms.Padding(0);
            this._tlvClassesPnId.Name = "_tlvClassesPnId";
            this._tlvClassesPnId.OptionsBehavior.Editable = false;
            this._tlvClassesPnId.OptionsSelection.SelectNodesOnRightClick = true;
            this._tlvClassesPnId.OptionsView.ShowColumns = false;
            this._tlvClassesPnId.OptionsView.ShowHorzLines = false;
            this._tlvClassesPnId.OptionsView.ShowIndicator = false;
            this._tlvClassesPnId.OptionsView.ShowTreeLines = DevExpress.Utils.DefaultBoolean.True;
            this._tlvClassesPnId.OptionsView.ShowVertLines = false;
            this._tlvClassesPnId.Size = new System.Drawing.Size(333, 365);
            this._tlvClassesPnId.TabIndex = 3;
            this._tlvClassesPnId.SelectionChanged += new System.EventHandler(this.OnClassesTreeView_SelectionChanged);

            // _tlcClassesP3dBaseColumn
            this._tlcClassesP3dBaseColumn.Caption = "ResXX:";
            this._tlcClassesP3dBaseColumn.FieldName = "BaseColumn";
            this._tlcClassesP3dBaseColumn.Name = "_tlcClassesP3dBaseColumn";
            this._tlcClassesP3dBaseColumn.Visible = true;
            this._tlcClassesP3dBaseColumn.VisibleIndex = 0;

            // _tlvClassesP3d
            this._tlvClassesP3d.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { this._tlcClassesPnIdBaseColumn });
            this._tlvClassesP3d.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlvClassesP3d.Location = new System.Drawing.Point(2, 2);
            this._tlvClassesP3d.Margin = new System.Windows.Forms.Padding(0);
            this._tlvClassesP3d.Name = "_tlvClassesP3d";
            this._tlvClassesP3d.OptionsBehavior.Editable = false;
            this._tlvClassesP3d.OptionsSelection.SelectNodesOnRightClick = true;
            this._tlvClassesP3d.OptionsView.ShowColumns = false;
            this._tlvClassesP3d.OptionsView.ShowHorzLines = false;
            this._tlvClassesP3d.OptionsView.ShowIndicator = false;
            this._tlvClassesP3d.OptionsView.ShowTreeLines = DevExpress.Utils.DefaultBoolean.True;
            this._tlvClassesP3d.OptionsView.ShowVertLines = false;
            this._tlvClassesP3d.Size = new System.Drawing.Size(333, 365);
            this._tlvClassesP3d.TabIndex = 4;
            this._tlvClassesP3d.SelectionChanged += new System.EventHandler(this.OnClassesTreeView_SelectionChanged);

            // _tlcClassesPnIdBaseColumn
            this._tlcClassesPnIdBaseColumn.Caption = "ResXX:";
            this._tlcClassesPnIdBaseColumn.FieldName = "BaseColumn";
            this._tlcClassesPnIdBaseColumn.Name = "_tlcClassesPnIdBaseColumn";
            this._tlcClassesPnIdBaseColumn.Visible = true;
            this._tlcClassesPnIdBaseColumn.VisibleIndex = 0;

            // _tlvDrawingProject
            this._tlvDrawingProject.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { this._tlcDrawingProjectBaseColumn });
            this._tlvDrawingProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlvDrawingProject.Location = new System.Drawing.Point(2, 2);
            this._tlvDrawingProject.Margin = new System.Windows.Forms.Padding(0);
            this._tlvDrawingProject.Name = "_tlvDrawingProject";
            this._tlvDrawingProject.OptionsBehavior.Editable = false;
            this._tlvDrawingProject.OptionsSelection.SelectNodesOnRightClick = true;
            this._tlvDrawingProject.OptionsView.ShowColumns = false;
            this._tlvDrawingProject.OptionsView.ShowHorzLines = false;
            this._tlvDrawingProject.OptionsView.ShowIndicator = false;
            this._tlvDrawingProject.OptionsView.ShowTreeLines = DevExpress.Utils.DefaultBoolean.True;
            this._tlvDrawingProject.OptionsView.ShowVertLines = false;
            this._tlvDrawingProject.Size = new System.Drawing.Size(333, 365);
            this._tlvDrawingProject.TabIndex = 4;

            // _tlcDrawingProjectBaseColumn
            this._tlcDrawingProjectBaseColumn.Caption = "ResXX:";
            this._tlcDrawingProjectBaseColumn.FieldName = "BaseColumn";
            this._tlcDrawingProjectBaseColumn.Name = "_tlcDrawingProjectBaseColumn";
            this._tlcDrawingProjectBaseColumn.Visible = true;
            this._tlcDrawingProjectBaseColumn.VisibleIndex = 0;

            // _lblPaletteSetup
            this._lblPaletteSetup.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblPaletteSetup.Location = new System.Drawing.Point(682, 0);
            this._lblPaletteSetup.Margin = new System.Windows.Forms.Padding(2, 0, 3, 0);
            this._lblPaletteSetup.MinimumSize = new System.Drawing.Size(0, 21);
            this._lblPaletteSetup.Name = "_lblPaletteSetup";
            this._lblPaletteSetup.Size = new System.Drawing.Size(337, 21);
            this._lblPaletteSetup.TabIndex = 15;
            this._lblPaletteSetup.Text = "ResXX:Palette Setup:";

            // _availablePropertiesUserControl
            this._availablePropertiesUserControl.AutoSize = true;
            this._availablePropertiesUserControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._availablePropertiesUserControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._availablePropertiesUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._availablePropertiesUserControl.IsReadOnly = false;
            this._availablePropertiesUserControl.Location = new System.Drawing.Point(342, 21);
            this._availablePropertiesUserControl.Margin = new System.Windows.Forms.Padding(2, 0, 3, 0);
            this._availablePropertiesUserControl.Name = "_availablePropertiesUserControl";
            this._availablePropertiesUserControl.PropertyControls = null;
            this._availablePropertiesUserControl.ShowGroups = true;
            this._availablePropertiesUserControl.Size = new System.Drawing.Size(335, 369);
            this._availablePropertiesUserControl.TabIndex = 12;
            this._availablePropertiesUserControl.UserCanAddTabs = true;

            // _lblClasses
            this._lblClasses.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblClasses.Location = new System.Drawing.Point(0, 0);
            this._lblClasses.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._lblClasses.MinimumSize = new System.Drawing.Size(0, 21);
            this._lblClasses.Name = "_lblClasses";
            this._lblClasses.Size = new System.Drawing.Size(337, 21);
            this._lblClasses.TabIndex = 13;
            this._lblClasses.Text = "ResXX:Classes:";

            // _paletteConfigUserControl
            this._paletteConfigUserControl.AutoSize = true;
            this._paletteConfigUserControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._paletteConfigUserControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._paletteConfigUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._paletteConfigUserControl.IsReadOnly = false;
            this._paletteConfigUserControl.Location = new System.Drawing.Point(682, 21);
            this._paletteConfigUserControl.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this._paletteConfigUserControl.Name = "_paletteConfigUserControl";
            this._paletteConfigUserControl.PropertyControls = null;
            this._paletteConfigUserControl.ShowGroups = true;
            this._paletteConfigUserControl.Size = new System.Drawing.Size(340, 369);
            this._paletteConfigUserControl.TabIndex = 11;
            this._paletteConfigUserControl.UserCanAddTabs = true;

            // _grpOthers
            this._grpOthers.AutoSize = true;
            this._grpOthers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpOthers.Controls.Add(this._tlpOthers);
            this._grpOthers.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpOthers.Location = new System.Drawing.Point(0, 529);
            this._grpOthers.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpOthers.Name = "_grpOthers";
            this._grpOthers.Padding = new System.Windows.Forms.Padding(5);
            this._grpOthers.Size = new System.Drawing.Size(1036, 97);
            this._grpOthers.TabIndex = 24;
            this._grpOthers.Text = "ResXX:Others:";

            // _tlpOthers
            this._tlpOthers.AutoSize = true;
            this._tlpOthers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpOthers.ColumnCount = 6;
            this._tlpOthers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpOthers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpOthers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpOthers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpOthers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpOthers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpOthers.Controls.Add(this._chkAllowChangingAcquisitionModeForPropertiesPasteMode, 0, 2);
            this._tlpOthers.Controls.Add(this._chkShowClassNameForRelatedProperties, 0, 1);
            this._tlpOthers.Controls.Add(this._lblDropDownRows, 3, 0);
            this._tlpOthers.Controls.Add(this._autocompleteCheckBox, 2, 0);
            this._tlpOthers.Controls.Add(this._lblSelectionListBehavior, 0, 0);
            this._tlpOthers.Controls.Add(this._restrictCheckBox, 1, 0);
            this._tlpOthers.Controls.Add(this._dropDownRowsValue, 4, 0);
            this._tlpOthers.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpOthers.Location = new System.Drawing.Point(7, 25);
            this._tlpOthers.Margin = new System.Windows.Forms.Padding(0);
            this._tlpOthers.Name = "_tlpOthers";
            this._tlpOthers.RowCount = 3;
            this._tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpOthers.Size = new System.Drawing.Size(1022, 65);
            this._tlpOthers.TabIndex = 0;

            // _chkAllowChangingAcquisitionModeForPropertiesPasteMode
            this._tlpOthers.SetColumnSpan(this._chkAllowChangingAcquisitionModeForPropertiesPasteMode, 6);
            this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.Location = new System.Drawing.Point(0, 46);
            this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.Name = "_chkAllowChangingAcquisitionModeForPropertiesPasteMode";
            this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.Properties.AutoWidth = true;
            this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.Properties.Caption = "ResXX:Allow changing acquisition mode when pasting";
            this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.Size = new System.Drawing.Size(1022, 21);
            this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.TabIndex = 9;

            // _chkShowClassNameForRelatedProperties
            this._tlpOthers.SetColumnSpan(this._chkShowClassNameForRelatedProperties, 6);
            this._chkShowClassNameForRelatedProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkShowClassNameForRelatedProperties.Location = new System.Drawing.Point(0, 24);
            this._chkShowClassNameForRelatedProperties.Margin = new System.Windows.Forms.Padding(0);
            this._chkShowClassNameForRelatedProperties.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkShowClassNameForRelatedProperties.Name = "_chkShowClassNameForRelatedProperties";
            this._chkShowClassNameForRelatedProperties.Properties.AutoWidth = true;
            this._chkShowClassNameForRelatedProperties.Properties.Caption = "ResXX:Show class names for related properties in properties palette";
            this._chkShowClassNameForRelatedProperties.Size = new System.Drawing.Size(1022, 21);
            this._chkShowClassNameForRelatedProperties.TabIndex = 3;

            // _lblDropDownRows
            this._lblDropDownRows.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblDropDownRows.Location = new System.Drawing.Point(498, 0);
            this._lblDropDownRows.Margin = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this._lblDropDownRows.MinimumSize = new System.Drawing.Size(0, 21);
            this._lblDropDownRows.Name = "_lblDropDownRows";
            this._lblDropDownRows.Size = new System.Drawing.Size(30, 21);
            this._lblDropDownRows.TabIndex = 6;
            this._lblDropDownRows.Text = "Rows:";

            // _autocompleteCheckBox
            this._autocompleteCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._autocompleteCheckBox.Location = new System.Drawing.Point(365, 0);
            this._autocompleteCheckBox.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._autocompleteCheckBox.MinimumSize = new System.Drawing.Size(0, 21);
            this._autocompleteCheckBox.Name = "_autocompleteCheckBox";
            this._autocompleteCheckBox.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._autocompleteCheckBox.Properties.Appearance.Options.UseFont = true;
            this._autocompleteCheckBox.Properties.AutoWidth = true;
            this._autocompleteCheckBox.Properties.Caption = "ResXX:Autocomplete";
            this._autocompleteCheckBox.Size = new System.Drawing.Size(123, 21);
            this._autocompleteCheckBox.TabIndex = 5;

            // _lblSelectionListBehavior
            this._lblSelectionListBehavior.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblSelectionListBehavior.Location = new System.Drawing.Point(0, 0);
            this._lblSelectionListBehavior.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._lblSelectionListBehavior.MinimumSize = new System.Drawing.Size(0, 21);
            this._lblSelectionListBehavior.Name = "_lblSelectionListBehavior";
            this._lblSelectionListBehavior.Size = new System.Drawing.Size(145, 21);
            this._lblSelectionListBehavior.TabIndex = 3;
            this._lblSelectionListBehavior.Text = "ResXX:Selection List Behavior:";

            // _restrictCheckBox
            this._restrictCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._restrictCheckBox.Location = new System.Drawing.Point(155, 0);
            this._restrictCheckBox.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._restrictCheckBox.MinimumSize = new System.Drawing.Size(0, 21);
            this._restrictCheckBox.Name = "_restrictCheckBox";
            this._restrictCheckBox.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._restrictCheckBox.Properties.Appearance.Options.UseFont = true;
            this._restrictCheckBox.Properties.AutoWidth = true;
            this._restrictCheckBox.Properties.Caption = "ResXX:Restrict values to selection list";
            this._restrictCheckBox.Size = new System.Drawing.Size(200, 21);
            this._restrictCheckBox.TabIndex = 4;

            // _dropDownRowsValue
            this._dropDownRowsValue.EditValue = new decimal(8);
            this._dropDownRowsValue.Location = new System.Drawing.Point(530, 0);
            this._dropDownRowsValue.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._dropDownRowsValue.MaximumSize = new System.Drawing.Size(60, 0);
            this._dropDownRowsValue.MinimumSize = new System.Drawing.Size(0, 21);
            this._dropDownRowsValue.Name = "_dropDownRowsValue";
            this._dropDownRowsValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            this._dropDownRowsValue.Properties.MaxValue = new decimal(20);
            this._dropDownRowsValue.Properties.MinValue = new decimal(2);
            this._dropDownRowsValue.Size = new System.Drawing.Size(60, 20);
            this._dropDownRowsValue.TabIndex = 8;

            // _grpClean
            this._grpClean.AutoSize = true;
            this._grpClean.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpClean.Controls.Add(this._tlpClean);
            this._grpClean.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpClean.Location = new System.Drawing.Point(0, 631);
            this._grpClean.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpClean.Name = "_grpClean";
            this._grpClean.Padding = new System.Windows.Forms.Padding(5);
            this._grpClean.Size = new System.Drawing.Size(1036, 100);
            this._grpClean.TabIndex = 25;
            this._grpClean.Text = "ResXX:Clean Definitions";

            // _tlpClean
            this._tlpClean.AutoSize = true;
            this._tlpClean.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpClean.ColumnCount = 3;
            this._tlpClean.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpClean.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpClean.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpClean.Controls.Add(this._chkCleanDoNotShowDialogAgain, 0, 0);
            this._tlpClean.Controls.Add(this._chkCleanRemoveUndefinedClasses, 0, 1);
            this._tlpClean.Controls.Add(this._chkCleanRemoveUndefinedProperties, 0, 2);
            this._tlpClean.Controls.Add(this._chkCleanRemoveEmptyTabs, 1, 1);
            this._tlpClean.Controls.Add(this._chkCleanRemoveEmptyGroups, 1, 2);
            this._tlpClean.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpClean.Location = new System.Drawing.Point(7, 25);
            this._tlpClean.Margin = new System.Windows.Forms.Padding(0);
            this._tlpClean.Name = "_tlpClean";
            this._tlpClean.RowCount = 3;
            this._tlpClean.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpClean.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpClean.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpClean.Size = new System.Drawing.Size(1022, 68);
            this._tlpClean.TabIndex = 0;

            // _chkCleanDoNotShowDialogAgain
            this._tlpClean.SetColumnSpan(this._chkCleanDoNotShowDialogAgain, 3);
            this._chkCleanDoNotShowDialogAgain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkCleanDoNotShowDialogAgain.Location = new System.Drawing.Point(0, 0);
            this._chkCleanDoNotShowDialogAgain.Margin = new System.Windows.Forms.Padding(0, 0, 10, 6);
            this._chkCleanDoNotShowDialogAgain.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkCleanDoNotShowDialogAgain.Name = "_chkCleanDoNotShowDialogAgain";
            this._chkCleanDoNotShowDialogAgain.Properties.Caption = "ResXX:Do not show Clean Request Dialog again";
            this._chkCleanDoNotShowDialogAgain.Size = new System.Drawing.Size(1012, 21);
            this._chkCleanDoNotShowDialogAgain.TabIndex = 0;

            // _chkCleanRemoveUndefinedClasses
            this._chkCleanRemoveUndefinedClasses.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkCleanRemoveUndefinedClasses.Location = new System.Drawing.Point(0, 27);
            this._chkCleanRemoveUndefinedClasses.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._chkCleanRemoveUndefinedClasses.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkCleanRemoveUndefinedClasses.Name = "_chkCleanRemoveUndefinedClasses";
            this._chkCleanRemoveUndefinedClasses.Properties.AutoWidth = true;
            this._chkCleanRemoveUndefinedClasses.Properties.Caption = "ResXX:Remove undefined Classes";
            this._chkCleanRemoveUndefinedClasses.Size = new System.Drawing.Size(198, 21);
            this._chkCleanRemoveUndefinedClasses.TabIndex = 1;

            // _chkCleanRemoveUndefinedProperties
            this._chkCleanRemoveUndefinedProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkCleanRemoveUndefinedProperties.Location = new System.Drawing.Point(0, 49);
            this._chkCleanRemoveUndefinedProperties.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this._chkCleanRemoveUndefinedProperties.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkCleanRemoveUndefinedProperties.Name = "_chkCleanRemoveUndefinedProperties";
            this._chkCleanRemoveUndefinedProperties.Properties.AutoWidth = true;
            this._chkCleanRemoveUndefinedProperties.Properties.Caption = "ResXX:Remove undefined Properties";
            this._chkCleanRemoveUndefinedProperties.Size = new System.Drawing.Size(198, 21);
            this._chkCleanRemoveUndefinedProperties.TabIndex = 2;

            // _chkCleanRemoveEmptyTabs
            this._chkCleanRemoveEmptyTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkCleanRemoveEmptyTabs.Location = new System.Drawing.Point(208, 27);
            this._chkCleanRemoveEmptyTabs.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._chkCleanRemoveEmptyTabs.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkCleanRemoveEmptyTabs.Name = "_chkCleanRemoveEmptyTabs";
            this._chkCleanRemoveEmptyTabs.Properties.AutoWidth = true;
            this._chkCleanRemoveEmptyTabs.Properties.Caption = "ResXX:Remove empty Tabs";
            this._chkCleanRemoveEmptyTabs.Size = new System.Drawing.Size(165, 21);
            this._chkCleanRemoveEmptyTabs.TabIndex = 3;

            // _chkCleanRemoveEmptyGroups
            this._chkCleanRemoveEmptyGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkCleanRemoveEmptyGroups.Location = new System.Drawing.Point(208, 49);
            this._chkCleanRemoveEmptyGroups.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this._chkCleanRemoveEmptyGroups.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkCleanRemoveEmptyGroups.Name = "_chkCleanRemoveEmptyGroups";
            this._chkCleanRemoveEmptyGroups.Properties.AutoWidth = true;
            this._chkCleanRemoveEmptyGroups.Properties.Caption = "ResXX:Remove empty Groups";
            this._chkCleanRemoveEmptyGroups.Size = new System.Drawing.Size(165, 21);
            this._chkCleanRemoveEmptyGroups.TabIndex = 4;

            // _contextMenuStrip
            this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this._forceAssignSubclassesToolStripMenuItem });
            this._contextMenuStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this._contextMenuStrip.Name = "_contextMenuStrip";
            this._contextMenuStrip.ShowImageMargin = false;
            this._contextMenuStrip.Size = new System.Drawing.Size(117, 26);

            // _forceAssignSubclassesToolStripMenuItem
            this._forceAssignSubclassesToolStripMenuItem.Name = "_forceAssignSubclassesToolStripMenuItem";
            this._forceAssignSubclassesToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this._forceAssignSubclassesToolStripMenuItem.Text = "ResXX:_force";

            // PropertiesPaletteSettingsControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PropertiesPaletteSettingsControl";
            this.Size = new System.Drawing.Size(1036, 736);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this._grpPropertiesPalette).EndInit();
            this._grpPropertiesPalette.ResumeLayout(false);
            this._grpPropertiesPalette.PerformLayout();
            this._tlpPropertiesPalette.ResumeLayout(false);
            this._tlpPropertiesPalette.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this._chkShowPETPropertiesPaletteOnDoubleClick.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._chkAcadPropertiesPaletteCloseOnStartUp.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._chkPropertiesPaletteOpenOnStartUp.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._chkPropertiesPaletteShowCommon.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._grpPropertiesCategoryDesign).EndInit();
            this._grpPropertiesCategoryDesign.ResumeLayout(false);
            this._grpPropertiesCategoryDesign.PerformLayout();
            this._tlpPropertiesCategoryDesign.ResumeLayout(false);
            this._tlpPropertiesCategoryDesign.PerformLayout();
            this._tlpCategory.ResumeLayout(false);
            this._tlpCategory.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this._classesP3dRadioButton.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._classesPnIdRadioButton.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._drawingProjectRadioButton.Properties).EndInit();
            this._tlpCategoryDefinition.ResumeLayout(false);
            this._tlpCategoryDefinition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this._pnlCategoryDefinitionClasses).EndInit();
            this._pnlCategoryDefinitionClasses.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this._tlvClassesPnId).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._tlvClassesP3d).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._tlvDrawingProject).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._grpOthers).EndInit();
            this._grpOthers.ResumeLayout(false);
            this._grpOthers.PerformLayout();
            this._tlpOthers.ResumeLayout(false);
            this._tlpOthers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._chkShowClassNameForRelatedProperties.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._autocompleteCheckBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._restrictCheckBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._dropDownRowsValue.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._grpClean).EndInit();
            this._grpClean.ResumeLayout(false);
            this._grpClean.PerformLayout();
            this._tlpClean.ResumeLayout(false);
            this._tlpClean.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this._chkCleanDoNotShowDialogAgain.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._chkCleanRemoveUndefinedClasses.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._chkCleanRemoveUndefinedProperties.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._chkCleanRemoveEmptyTabs.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._chkCleanRemoveEmptyGroups.Properties).EndInit();
            this._contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
