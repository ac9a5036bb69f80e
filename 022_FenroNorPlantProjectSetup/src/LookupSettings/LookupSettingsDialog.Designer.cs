namespace FenroNor.PlantProjectSetup.LookupSettings {
    partial class LookupSettingsDialog {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LookupSettingsDialog));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions3 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions4 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject13 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject14 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject15 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject16 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.Animation.PushTransition pushTransition1 = new DevExpress.Utils.Animation.PushTransition();
            this._behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this._gcDisplay = new DevExpress.XtraEditors.GroupControl();
            this._lpDisplay = new System.Windows.Forms.TableLayoutPanel();
            this._clDisplay_Info = new DevExpress.XtraEditors.SimpleButton();
            this._clDisplay = new DevExpress.XtraEditors.CheckedListBoxControl();
            this._btDisplay_Up = new DevExpress.XtraEditors.SimpleButton();
            this._btDisplay_Down = new DevExpress.XtraEditors.SimpleButton();
            this._btDisplay_Top = new DevExpress.XtraEditors.SimpleButton();
            this._btDisplay_Bottom = new DevExpress.XtraEditors.SimpleButton();
            this._gcSelection = new DevExpress.XtraEditors.GroupControl();
            this._plSelection = new DevExpress.XtraEditors.PanelControl();
            this._gcAppearance = new DevExpress.XtraEditors.GroupControl();
            this._lpAppearance = new System.Windows.Forms.TableLayoutPanel();
            this._ceAppearance_AllowNullValue = new DevExpress.XtraEditors.CheckEdit();
            this._toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._lbAppearance_AllowNullValue = new DevExpress.XtraEditors.LabelControl();
            this._lbAppearance_Header = new DevExpress.XtraEditors.LabelControl();
            this._ceAppearance_Header = new DevExpress.XtraEditors.CheckEdit();
            this._lbAppearance_Height = new DevExpress.XtraEditors.LabelControl();
            this._seAppearance_Height = new DevExpress.XtraEditors.SpinEdit();
            this._lbAppearance_SearchMode = new DevExpress.XtraEditors.LabelControl();
            this._cbAppearance_SearchMode = new DevExpress.XtraEditors.ComboBoxEdit();
            this._lbAppearance_FilterMode = new DevExpress.XtraEditors.LabelControl();
            this._cbAppearance_FilterMode = new DevExpress.XtraEditors.ComboBoxEdit();
            this._lbAppearance_AllowTextEdit = new DevExpress.XtraEditors.LabelControl();
            this._ceAppearance_AllowTextEdit = new DevExpress.XtraEditors.CheckEdit();
            this._gcDataSource = new DevExpress.XtraEditors.GroupControl();
            this._lpDataSource_Select = new System.Windows.Forms.TableLayoutPanel();
            this._ceDataSource_Select_SQLite = new DevExpress.XtraEditors.CheckEdit();
            this._ceDataSource_Select_OleDb = new DevExpress.XtraEditors.CheckEdit();
            this._beDataSource_Select_SQLite = new DevExpress.XtraEditors.ButtonEdit();
            this._beDataSource_Select_OleDb = new DevExpress.XtraEditors.ButtonEdit();
            this._ceDataSource_Select_PId = new DevExpress.XtraEditors.CheckEdit();
            this._ceDataSource_Select_Plant3D = new DevExpress.XtraEditors.CheckEdit();
            this._pcInfo = new DevExpress.XtraEditors.PanelControl();
            this._lpInfo = new System.Windows.Forms.TableLayoutPanel();
            this._lcInfoHeader = new DevExpress.XtraEditors.LabelControl();
            this._lcInfoControl = new DevExpress.XtraEditors.LabelControl();
            this._buttonLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._btCancel = new DevExpress.XtraEditors.SimpleButton();
            this._btOk = new DevExpress.XtraEditors.SimpleButton();
            this._tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this._gcExample = new DevExpress.XtraEditors.GroupControl();
            this._lpExample = new System.Windows.Forms.TableLayoutPanel();
            this._leExample = new FenroNor.PlantProjectSetup.LookupSettings.Controls.PlantTools_LookUpEdit();
            this._lpExample_ResultLabel = new DevExpress.XtraEditors.LabelControl();
            this._lpExample_ResultValue = new DevExpress.XtraEditors.LabelControl();
            this._barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this._barManager = new DevExpress.XtraBars.BarManager(this.components);
            this._barStatus = new DevExpress.XtraBars.Bar();
            this._bsiDialogId = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this._workspaceManager = new DevExpress.Utils.WorkspaceManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._behaviorManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcDisplay)).BeginInit();
            this._gcDisplay.SuspendLayout();
            this._lpDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._clDisplay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcSelection)).BeginInit();
            this._gcSelection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._plSelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcAppearance)).BeginInit();
            this._gcAppearance.SuspendLayout();
            this._lpAppearance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ceAppearance_AllowNullValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceAppearance_Header.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._seAppearance_Height.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbAppearance_SearchMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbAppearance_FilterMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceAppearance_AllowTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcDataSource)).BeginInit();
            this._gcDataSource.SuspendLayout();
            this._lpDataSource_Select.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ceDataSource_Select_SQLite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceDataSource_Select_OleDb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._beDataSource_Select_SQLite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._beDataSource_Select_OleDb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceDataSource_Select_PId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceDataSource_Select_Plant3D.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pcInfo)).BeginInit();
            this._pcInfo.SuspendLayout();
            this._lpInfo.SuspendLayout();
            this._buttonLayoutPanel.SuspendLayout();
            this._tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gcExample)).BeginInit();
            this._gcExample.SuspendLayout();
            this._lpExample.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._leExample.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // _gcDisplay
            // 
            this._gcDisplay.AutoSize = true;
            this._gcDisplay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gcDisplay.Controls.Add(this._lpDisplay);
            this._gcDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcDisplay.Location = new System.Drawing.Point(317, 292);
            this._gcDisplay.Margin = new System.Windows.Forms.Padding(5, 5, 10, 10);
            this._gcDisplay.Name = "_gcDisplay";
            this._tlpMain.SetRowSpan(this._gcDisplay, 2);
            this._gcDisplay.Size = new System.Drawing.Size(298, 289);
            this._gcDisplay.TabIndex = 5;
            this._gcDisplay.Text = "ResXX:Column Selection && Order";
            // 
            // _lpDisplay
            // 
            this._lpDisplay.AutoSize = true;
            this._lpDisplay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpDisplay.ColumnCount = 2;
            this._lpDisplay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpDisplay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpDisplay.Controls.Add(this._clDisplay_Info, 0, 0);
            this._lpDisplay.Controls.Add(this._clDisplay, 1, 0);
            this._lpDisplay.Controls.Add(this._btDisplay_Up, 0, 2);
            this._lpDisplay.Controls.Add(this._btDisplay_Down, 0, 3);
            this._lpDisplay.Controls.Add(this._btDisplay_Top, 0, 1);
            this._lpDisplay.Controls.Add(this._btDisplay_Bottom, 0, 4);
            this._lpDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpDisplay.Location = new System.Drawing.Point(2, 20);
            this._lpDisplay.Name = "_lpDisplay";
            this._lpDisplay.Padding = new System.Windows.Forms.Padding(5);
            this._lpDisplay.RowCount = 6;
            this._lpDisplay.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._lpDisplay.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDisplay.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDisplay.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDisplay.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDisplay.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._lpDisplay.Size = new System.Drawing.Size(294, 267);
            this._lpDisplay.TabIndex = 0;
            // 
            // _clDisplay_Info
            // 
            this._clDisplay_Info.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._clDisplay_Info.Appearance.Options.UseBackColor = true;
            this._clDisplay_Info.AppearanceDisabled.BackColor = System.Drawing.Color.Transparent;
            this._clDisplay_Info.AppearanceDisabled.Options.UseBackColor = true;
            this._clDisplay_Info.AppearanceHovered.BackColor = System.Drawing.Color.Transparent;
            this._clDisplay_Info.AppearanceHovered.Options.UseBackColor = true;
            this._clDisplay_Info.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._clDisplay_Info.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._clDisplay_Info.Dock = System.Windows.Forms.DockStyle.Fill;
            this._clDisplay_Info.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("_clDisplay_Info.ImageOptions.Image")));
            this._clDisplay_Info.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._clDisplay_Info.Location = new System.Drawing.Point(5, 5);
            this._clDisplay_Info.Margin = new System.Windows.Forms.Padding(0);
            this._clDisplay_Info.MaximumSize = new System.Drawing.Size(18, 24);
            this._clDisplay_Info.MinimumSize = new System.Drawing.Size(18, 24);
            this._clDisplay_Info.Name = "_clDisplay_Info";
            this._clDisplay_Info.Size = new System.Drawing.Size(18, 24);
            toolTipTitleItem1.Text = "ResXX:It is necessary to have at least one column name set as checked.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            this._clDisplay_Info.SuperTip = superToolTip1;
            this._clDisplay_Info.TabIndex = 38;
            this._clDisplay_Info.Visible = false;
            // 
            // _clDisplay
            // 
            this._clDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this._clDisplay.Location = new System.Drawing.Point(28, 8);
            this._clDisplay.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this._clDisplay.Name = "_clDisplay";
            this._lpDisplay.SetRowSpan(this._clDisplay, 6);
            this._clDisplay.Size = new System.Drawing.Size(258, 251);
            this._clDisplay.TabIndex = 0;
            this._clDisplay.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.OnDisplay_ItemCheck);
            this._clDisplay.SelectedIndexChanged += new System.EventHandler(this.OnDisplay_SelectedIndexChanged);
            // 
            // _btDisplay_Up
            // 
            this._btDisplay_Up.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btDisplay_Up.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btDisplay_Up.Enabled = false;
            this._btDisplay_Up.Location = new System.Drawing.Point(5, 109);
            this._btDisplay_Up.Margin = new System.Windows.Forms.Padding(0);
            this._btDisplay_Up.MaximumSize = new System.Drawing.Size(18, 24);
            this._btDisplay_Up.MinimumSize = new System.Drawing.Size(18, 24);
            this._btDisplay_Up.Name = "_btDisplay_Up";
            this._btDisplay_Up.Size = new System.Drawing.Size(18, 24);
            this._btDisplay_Up.TabIndex = 1;
            this._btDisplay_Up.Text = "ResXX:u";
            this._btDisplay_Up.Click += new System.EventHandler(this.OnDisplay_Up_Click);
            // 
            // _btDisplay_Down
            // 
            this._btDisplay_Down.AutoSize = false;
            this._btDisplay_Down.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btDisplay_Down.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btDisplay_Down.Enabled = false;
            this._btDisplay_Down.Location = new System.Drawing.Point(5, 133);
            this._btDisplay_Down.Margin = new System.Windows.Forms.Padding(0);
            this._btDisplay_Down.MaximumSize = new System.Drawing.Size(18, 24);
            this._btDisplay_Down.MinimumSize = new System.Drawing.Size(18, 24);
            this._btDisplay_Down.Name = "_btDisplay_Down";
            this._btDisplay_Down.Size = new System.Drawing.Size(18, 24);
            this._btDisplay_Down.TabIndex = 2;
            this._btDisplay_Down.Text = "ResXX:d";
            this._btDisplay_Down.Click += new System.EventHandler(this.OnDisplay_Down_Click);
            // 
            // _btDisplay_Top
            // 
            this._btDisplay_Top.AutoSize = false;
            this._btDisplay_Top.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btDisplay_Top.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btDisplay_Top.Enabled = false;
            this._btDisplay_Top.Location = new System.Drawing.Point(5, 85);
            this._btDisplay_Top.Margin = new System.Windows.Forms.Padding(0);
            this._btDisplay_Top.MaximumSize = new System.Drawing.Size(18, 24);
            this._btDisplay_Top.MinimumSize = new System.Drawing.Size(18, 24);
            this._btDisplay_Top.Name = "_btDisplay_Top";
            this._btDisplay_Top.Size = new System.Drawing.Size(18, 24);
            this._btDisplay_Top.TabIndex = 3;
            this._btDisplay_Top.Text = "ResXX:t";
            this._btDisplay_Top.Click += new System.EventHandler(this.OnDisplay_Top_Click);
            // 
            // _btDisplay_Bottom
            // 
            this._btDisplay_Bottom.AutoSize = false;
            this._btDisplay_Bottom.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btDisplay_Bottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btDisplay_Bottom.Enabled = false;
            this._btDisplay_Bottom.Location = new System.Drawing.Point(5, 157);
            this._btDisplay_Bottom.Margin = new System.Windows.Forms.Padding(0);
            this._btDisplay_Bottom.MaximumSize = new System.Drawing.Size(18, 24);
            this._btDisplay_Bottom.MinimumSize = new System.Drawing.Size(18, 24);
            this._btDisplay_Bottom.Name = "_btDisplay_Bottom";
            this._btDisplay_Bottom.Size = new System.Drawing.Size(18, 24);
            this._btDisplay_Bottom.TabIndex = 4;
            this._btDisplay_Bottom.Text = "ResXX:b";
            this._btDisplay_Bottom.Click += new System.EventHandler(this.OnDisplay_Bottom_Click);
            // 
            // _gcSelection
            // 
            this._gcSelection.AutoSize = true;
            this._gcSelection.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gcSelection.Controls.Add(this._plSelection);
            this._gcSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcSelection.Location = new System.Drawing.Point(317, 77);
            this._gcSelection.Margin = new System.Windows.Forms.Padding(5, 10, 10, 5);
            this._gcSelection.Name = "_gcSelection";
            this._gcSelection.Size = new System.Drawing.Size(298, 205);
            this._gcSelection.TabIndex = 4;
            this._gcSelection.Text = "ResXX:Selection";
            // 
            // _plSelection
            // 
            this._plSelection.AutoSize = true;
            this._plSelection.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._plSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this._plSelection.Location = new System.Drawing.Point(2, 20);
            this._plSelection.Name = "_plSelection";
            this._plSelection.Padding = new System.Windows.Forms.Padding(5);
            this._plSelection.Size = new System.Drawing.Size(294, 183);
            this._plSelection.TabIndex = 0;
            // 
            // _gcAppearance
            // 
            this._gcAppearance.AutoSize = true;
            this._gcAppearance.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gcAppearance.Controls.Add(this._lpAppearance);
            this._gcAppearance.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcAppearance.Location = new System.Drawing.Point(10, 292);
            this._gcAppearance.Margin = new System.Windows.Forms.Padding(10, 5, 5, 10);
            this._gcAppearance.Name = "_gcAppearance";
            this._gcAppearance.Size = new System.Drawing.Size(297, 170);
            this._gcAppearance.TabIndex = 3;
            this._gcAppearance.Text = "ResXX:Appearance";
            // 
            // _lpAppearance
            // 
            this._lpAppearance.AutoSize = true;
            this._lpAppearance.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpAppearance.ColumnCount = 3;
            this._lpAppearance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpAppearance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpAppearance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpAppearance.Controls.Add(this._ceAppearance_AllowNullValue, 1, 11);
            this._lpAppearance.Controls.Add(this._lbAppearance_AllowNullValue, 0, 11);
            this._lpAppearance.Controls.Add(this._lbAppearance_Header, 0, 1);
            this._lpAppearance.Controls.Add(this._ceAppearance_Header, 1, 1);
            this._lpAppearance.Controls.Add(this._lbAppearance_Height, 0, 3);
            this._lpAppearance.Controls.Add(this._seAppearance_Height, 1, 3);
            this._lpAppearance.Controls.Add(this._lbAppearance_SearchMode, 0, 5);
            this._lpAppearance.Controls.Add(this._cbAppearance_SearchMode, 1, 5);
            this._lpAppearance.Controls.Add(this._lbAppearance_FilterMode, 0, 7);
            this._lpAppearance.Controls.Add(this._cbAppearance_FilterMode, 1, 7);
            this._lpAppearance.Controls.Add(this._lbAppearance_AllowTextEdit, 0, 9);
            this._lpAppearance.Controls.Add(this._ceAppearance_AllowTextEdit, 1, 9);
            this._lpAppearance.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpAppearance.Location = new System.Drawing.Point(2, 20);
            this._lpAppearance.Name = "_lpAppearance";
            this._lpAppearance.Padding = new System.Windows.Forms.Padding(5);
            this._lpAppearance.RowCount = 13;
            this._lpAppearance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this._lpAppearance.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpAppearance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this._lpAppearance.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpAppearance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this._lpAppearance.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpAppearance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this._lpAppearance.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpAppearance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this._lpAppearance.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpAppearance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this._lpAppearance.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpAppearance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this._lpAppearance.Size = new System.Drawing.Size(293, 148);
            this._lpAppearance.TabIndex = 0;
            // 
            // _ceAppearance_AllowNullValue
            // 
            this._lpAppearance.SetColumnSpan(this._ceAppearance_AllowNullValue, 2);
            this._ceAppearance_AllowNullValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ceAppearance_AllowNullValue.Location = new System.Drawing.Point(157, 121);
            this._ceAppearance_AllowNullValue.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._ceAppearance_AllowNullValue.Name = "_ceAppearance_AllowNullValue";
            this._ceAppearance_AllowNullValue.Properties.Caption = "ResXX:";
            this._ceAppearance_AllowNullValue.Size = new System.Drawing.Size(128, 19);
            this._ceAppearance_AllowNullValue.TabIndex = 12;
            this._ceAppearance_AllowNullValue.ToolTipController = this._toolTipController;
            this._ceAppearance_AllowNullValue.CheckedChanged += new System.EventHandler(this.OnAppearance_AllowNullValue_CheckedChanged);
            // 
            // _lbAppearance_AllowNullValue
            // 
            this._lbAppearance_AllowNullValue.Appearance.Options.UseTextOptions = true;
            this._lbAppearance_AllowNullValue.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._lbAppearance_AllowNullValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbAppearance_AllowNullValue.Location = new System.Drawing.Point(8, 124);
            this._lbAppearance_AllowNullValue.Name = "_lbAppearance_AllowNullValue";
            this._lbAppearance_AllowNullValue.Size = new System.Drawing.Size(143, 13);
            this._lbAppearance_AllowNullValue.TabIndex = 11;
            this._lbAppearance_AllowNullValue.Text = "ResXX:Edit mode:";
            // 
            // _lbAppearance_Header
            // 
            this._lbAppearance_Header.Appearance.Options.UseTextOptions = true;
            this._lbAppearance_Header.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._lbAppearance_Header.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbAppearance_Header.Location = new System.Drawing.Point(8, 11);
            this._lbAppearance_Header.Name = "_lbAppearance_Header";
            this._lbAppearance_Header.Size = new System.Drawing.Size(143, 13);
            this._lbAppearance_Header.TabIndex = 1;
            this._lbAppearance_Header.Text = "ResXX:Show header:";
            // 
            // _ceAppearance_Header
            // 
            this._lpAppearance.SetColumnSpan(this._ceAppearance_Header, 2);
            this._ceAppearance_Header.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ceAppearance_Header.Location = new System.Drawing.Point(157, 8);
            this._ceAppearance_Header.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._ceAppearance_Header.Name = "_ceAppearance_Header";
            this._ceAppearance_Header.Properties.Caption = "ResXX:";
            this._ceAppearance_Header.Size = new System.Drawing.Size(128, 19);
            toolTipTitleItem2.Text = "ResXX:Column header visibility";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "ResXX:Sets the visibility of column headers.";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem1);
            this._ceAppearance_Header.SuperTip = superToolTip2;
            this._ceAppearance_Header.TabIndex = 5;
            this._ceAppearance_Header.ToolTipController = this._toolTipController;
            this._ceAppearance_Header.CheckedChanged += new System.EventHandler(this.OnAppearance_Header_CheckedChanged);
            // 
            // _lbAppearance_Height
            // 
            this._lbAppearance_Height.Appearance.Options.UseTextOptions = true;
            this._lbAppearance_Height.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._lbAppearance_Height.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbAppearance_Height.Location = new System.Drawing.Point(8, 33);
            this._lbAppearance_Height.Name = "_lbAppearance_Height";
            this._lbAppearance_Height.Size = new System.Drawing.Size(143, 14);
            this._lbAppearance_Height.TabIndex = 0;
            this._lbAppearance_Height.Text = "ResXX:Dropdown item height:";
            // 
            // _seAppearance_Height
            // 
            this._seAppearance_Height.Dock = System.Windows.Forms.DockStyle.Fill;
            this._seAppearance_Height.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._seAppearance_Height.Location = new System.Drawing.Point(157, 30);
            this._seAppearance_Height.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._seAppearance_Height.MaximumSize = new System.Drawing.Size(50, 0);
            this._seAppearance_Height.Name = "_seAppearance_Height";
            this._seAppearance_Height.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._seAppearance_Height.Properties.IsFloatValue = false;
            this._seAppearance_Height.Properties.MaskSettings.Set("mask", "ResXX:N00");
            this._seAppearance_Height.Properties.MaxValue = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this._seAppearance_Height.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._seAppearance_Height.Size = new System.Drawing.Size(50, 20);
            toolTipTitleItem3.Text = "ResXX:Set the number of rows";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "ResXX:Sets the number of rows simultaneously displayed in the dropdown window.";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem2);
            this._seAppearance_Height.SuperTip = superToolTip3;
            this._seAppearance_Height.TabIndex = 4;
            this._seAppearance_Height.ToolTipController = this._toolTipController;
            this._seAppearance_Height.EditValueChanged += new System.EventHandler(this.OnAppearance_Height_EditValueChanged);
            // 
            // _lbAppearance_SearchMode
            // 
            this._lbAppearance_SearchMode.Appearance.Options.UseTextOptions = true;
            this._lbAppearance_SearchMode.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._lbAppearance_SearchMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbAppearance_SearchMode.Location = new System.Drawing.Point(8, 56);
            this._lbAppearance_SearchMode.Name = "_lbAppearance_SearchMode";
            this._lbAppearance_SearchMode.Size = new System.Drawing.Size(143, 14);
            this._lbAppearance_SearchMode.TabIndex = 2;
            this._lbAppearance_SearchMode.Text = "ResXX:Search mode:";
            // 
            // _cbAppearance_SearchMode
            // 
            this._lpAppearance.SetColumnSpan(this._cbAppearance_SearchMode, 2);
            this._cbAppearance_SearchMode.Location = new System.Drawing.Point(157, 53);
            this._cbAppearance_SearchMode.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._cbAppearance_SearchMode.Name = "_cbAppearance_SearchMode";
            this._cbAppearance_SearchMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._cbAppearance_SearchMode.Properties.Sorted = true;
            this._cbAppearance_SearchMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._cbAppearance_SearchMode.Properties.SelectedValueChanged += new System.EventHandler(this.OnAppearance_SearchMode_Properties_SelectedValueChanged);
            this._cbAppearance_SearchMode.Size = new System.Drawing.Size(128, 20);
            superToolTip4.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
            toolTipItem3.Text = "ResXX:See Resources.PlantToolsResources";
            superToolTip4.Items.Add(toolTipItem3);
            this._cbAppearance_SearchMode.SuperTip = superToolTip4;
            this._cbAppearance_SearchMode.TabIndex = 6;
            this._cbAppearance_SearchMode.ToolTipController = this._toolTipController;
            // 
            // _lbAppearance_FilterMode
            // 
            this._lbAppearance_FilterMode.Appearance.Options.UseTextOptions = true;
            this._lbAppearance_FilterMode.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._lbAppearance_FilterMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbAppearance_FilterMode.Location = new System.Drawing.Point(8, 79);
            this._lbAppearance_FilterMode.Name = "_lbAppearance_FilterMode";
            this._lbAppearance_FilterMode.Size = new System.Drawing.Size(143, 14);
            this._lbAppearance_FilterMode.TabIndex = 9;
            this._lbAppearance_FilterMode.Text = "ResXX:Filter mode:";
            // 
            // _cbAppearance_FilterMode
            // 
            this._lpAppearance.SetColumnSpan(this._cbAppearance_FilterMode, 2);
            this._cbAppearance_FilterMode.Location = new System.Drawing.Point(157, 76);
            this._cbAppearance_FilterMode.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._cbAppearance_FilterMode.Name = "_cbAppearance_FilterMode";
            this._cbAppearance_FilterMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._cbAppearance_FilterMode.Properties.Sorted = true;
            this._cbAppearance_FilterMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._cbAppearance_FilterMode.Properties.SelectedValueChanged += new System.EventHandler(this.OnAppearance_FilterMode_Properties_SelectedValueChanged);
            this._cbAppearance_FilterMode.Size = new System.Drawing.Size(128, 20);
            this._cbAppearance_FilterMode.TabIndex = 10;
            this._cbAppearance_FilterMode.ToolTipController = this._toolTipController;
            // 
            // _lbAppearance_AllowTextEdit
            // 
            this._lbAppearance_AllowTextEdit.Appearance.Options.UseTextOptions = true;
            this._lbAppearance_AllowTextEdit.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._lbAppearance_AllowTextEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbAppearance_AllowTextEdit.Location = new System.Drawing.Point(8, 102);
            this._lbAppearance_AllowTextEdit.Name = "_lbAppearance_AllowTextEdit";
            this._lbAppearance_AllowTextEdit.Size = new System.Drawing.Size(143, 13);
            this._lbAppearance_AllowTextEdit.TabIndex = 7;
            this._lbAppearance_AllowTextEdit.Text = "ResXX:Edit mode:";
            // 
            // _ceAppearance_AllowTextEdit
            // 
            this._lpAppearance.SetColumnSpan(this._ceAppearance_AllowTextEdit, 2);
            this._ceAppearance_AllowTextEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ceAppearance_AllowTextEdit.Location = new System.Drawing.Point(157, 99);
            this._ceAppearance_AllowTextEdit.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._ceAppearance_AllowTextEdit.Name = "_ceAppearance_AllowTextEdit";
            this._ceAppearance_AllowTextEdit.Properties.Caption = "ResXX:";
            this._ceAppearance_AllowTextEdit.Size = new System.Drawing.Size(128, 19);
            this._ceAppearance_AllowTextEdit.TabIndex = 8;
            this._ceAppearance_AllowTextEdit.ToolTipController = this._toolTipController;
            this._ceAppearance_AllowTextEdit.CheckedChanged += new System.EventHandler(this.OnAppearance_AllowTextEdit_CheckedChanged);
            // 
            // _gcDataSource
            // 
            this._gcDataSource.AutoSize = true;
            this._gcDataSource.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gcDataSource.Controls.Add(this._lpDataSource_Select);
            this._gcDataSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcDataSource.Location = new System.Drawing.Point(10, 77);
            this._gcDataSource.Margin = new System.Windows.Forms.Padding(10, 10, 5, 5);
            this._gcDataSource.MinimumSize = new System.Drawing.Size(0, 180);
            this._gcDataSource.Name = "_gcDataSource";
            this._gcDataSource.Size = new System.Drawing.Size(297, 205);
            this._gcDataSource.TabIndex = 2;
            this._gcDataSource.Text = "ResXX:Data Source";
            // 
            // _lpDataSource_Select
            // 
            this._lpDataSource_Select.AutoSize = true;
            this._lpDataSource_Select.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpDataSource_Select.ColumnCount = 1;
            this._lpDataSource_Select.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpDataSource_Select.Controls.Add(this._ceDataSource_Select_SQLite, 0, 2);
            this._lpDataSource_Select.Controls.Add(this._ceDataSource_Select_OleDb, 0, 0);
            this._lpDataSource_Select.Controls.Add(this._beDataSource_Select_SQLite, 0, 3);
            this._lpDataSource_Select.Controls.Add(this._beDataSource_Select_OleDb, 0, 1);
            this._lpDataSource_Select.Controls.Add(this._ceDataSource_Select_PId, 0, 4);
            this._lpDataSource_Select.Controls.Add(this._ceDataSource_Select_Plant3D, 0, 5);
            this._lpDataSource_Select.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpDataSource_Select.Location = new System.Drawing.Point(2, 20);
            this._lpDataSource_Select.Name = "_lpDataSource_Select";
            this._lpDataSource_Select.Padding = new System.Windows.Forms.Padding(5);
            this._lpDataSource_Select.RowCount = 7;
            this._lpDataSource_Select.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDataSource_Select.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDataSource_Select.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDataSource_Select.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDataSource_Select.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDataSource_Select.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDataSource_Select.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpDataSource_Select.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpDataSource_Select.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpDataSource_Select.Size = new System.Drawing.Size(293, 183);
            this._lpDataSource_Select.TabIndex = 0;
            // 
            // _ceDataSource_Select_SQLite
            // 
            this._ceDataSource_Select_SQLite.AutoSizeInLayoutControl = true;
            this._ceDataSource_Select_SQLite.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ceDataSource_Select_SQLite.Location = new System.Drawing.Point(8, 65);
            this._ceDataSource_Select_SQLite.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this._ceDataSource_Select_SQLite.Name = "_ceDataSource_Select_SQLite";
            this._ceDataSource_Select_SQLite.Properties.Caption = "ResXX:Data source file";
            this._ceDataSource_Select_SQLite.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._ceDataSource_Select_SQLite.Properties.RadioGroupIndex = 1;
            this._ceDataSource_Select_SQLite.Properties.CheckedChanged += new System.EventHandler(this.OnDataSource_Select_SQLite_Properties_CheckedChanged);
            this._ceDataSource_Select_SQLite.Size = new System.Drawing.Size(277, 19);
            this._ceDataSource_Select_SQLite.TabIndex = 0;
            this._ceDataSource_Select_SQLite.TabStop = false;
            // 
            // _ceDataSource_Select_OleDb
            // 
            this._ceDataSource_Select_OleDb.AutoSizeInLayoutControl = true;
            this._ceDataSource_Select_OleDb.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ceDataSource_Select_OleDb.EditValue = true;
            this._ceDataSource_Select_OleDb.Location = new System.Drawing.Point(8, 8);
            this._ceDataSource_Select_OleDb.Name = "_ceDataSource_Select_OleDb";
            this._ceDataSource_Select_OleDb.Properties.Caption = "ResXX:OleDb data source (UDL)";
            this._ceDataSource_Select_OleDb.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._ceDataSource_Select_OleDb.Properties.RadioGroupIndex = 1;
            this._ceDataSource_Select_OleDb.Properties.CheckedChanged += new System.EventHandler(this.OnDataSource_Select_OleDb_Properties_CheckedChanged);
            this._ceDataSource_Select_OleDb.Size = new System.Drawing.Size(277, 19);
            this._ceDataSource_Select_OleDb.TabIndex = 0;
            // 
            // _beDataSource_Select_SQLite
            // 
            this._beDataSource_Select_SQLite.AllowDrop = true;
            this._beDataSource_Select_SQLite.Dock = System.Windows.Forms.DockStyle.Fill;
            this._beDataSource_Select_SQLite.EnterMoveNextControl = true;
            this._beDataSource_Select_SQLite.Location = new System.Drawing.Point(25, 87);
            this._beDataSource_Select_SQLite.Margin = new System.Windows.Forms.Padding(20, 0, 3, 10);
            this._beDataSource_Select_SQLite.Name = "_beDataSource_Select_SQLite";
            this._beDataSource_Select_SQLite.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            toolTipTitleItem4.Text = "ResXX:Select a data source file";
            superToolTip5.Items.Add(toolTipTitleItem4);
            this._beDataSource_Select_SQLite.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, superToolTip5, DevExpress.Utils.ToolTipAnchor.Default)});
            this._beDataSource_Select_SQLite.Properties.NullValuePrompt = "ResXX:Set data source file";
            this._beDataSource_Select_SQLite.Properties.ValidateOnEnterKey = true;
            this._beDataSource_Select_SQLite.Size = new System.Drawing.Size(260, 20);
            this._beDataSource_Select_SQLite.TabIndex = 1;
            this._beDataSource_Select_SQLite.ToolTipController = this._toolTipController;
            this._beDataSource_Select_SQLite.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnDataSource_Select_SQLite_ButtonClick);
            this._beDataSource_Select_SQLite.TextChanged += new System.EventHandler(this.OnDataSource_Select_SQLite_TextChanged);
            this._beDataSource_Select_SQLite.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDataSource_Select_SQLite_DragDrop);
            this._beDataSource_Select_SQLite.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDataSource_Select_SQLite_DragOver);
            // 
            // _beDataSource_Select_OleDb
            // 
            this._beDataSource_Select_OleDb.AllowDrop = true;
            this._beDataSource_Select_OleDb.Dock = System.Windows.Forms.DockStyle.Fill;
            this._beDataSource_Select_OleDb.EnterMoveNextControl = true;
            this._beDataSource_Select_OleDb.Location = new System.Drawing.Point(25, 30);
            this._beDataSource_Select_OleDb.Margin = new System.Windows.Forms.Padding(20, 0, 3, 10);
            this._beDataSource_Select_OleDb.Name = "_beDataSource_Select_OleDb";
            this._beDataSource_Select_OleDb.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            toolTipTitleItem5.Text = "ResXX:View or Edit UDL definition";
            superToolTip6.Items.Add(toolTipTitleItem5);
            toolTipTitleItem6.Text = "ResXX:Add new UDL definition";
            superToolTip7.Items.Add(toolTipTitleItem6);
            toolTipTitleItem7.Text = "ResXX:Select UDL definition";
            superToolTip8.Items.Add(toolTipTitleItem7);
            this._beDataSource_Select_OleDb.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Redo, "ResXX:", -1, true, true, false, editorButtonImageOptions2, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8, "ResXX:", null, superToolTip6, DevExpress.Utils.ToolTipAnchor.Default),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus, "ResXX:", -1, true, true, false, editorButtonImageOptions3, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject9, serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12, "ResXX:", null, superToolTip7, DevExpress.Utils.ToolTipAnchor.Default),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "ResXX:", -1, true, true, false, editorButtonImageOptions4, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject13, serializableAppearanceObject14, serializableAppearanceObject15, serializableAppearanceObject16, "ResXX:", null, superToolTip8, DevExpress.Utils.ToolTipAnchor.Default)});
            this._beDataSource_Select_OleDb.Properties.NullValuePrompt = "ResXX:Set OleDB data source (UDL)";
            this._beDataSource_Select_OleDb.Properties.ValidateOnEnterKey = true;
            this._beDataSource_Select_OleDb.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnDataSource_Select_OleDb_Properties_ButtonClick);
            this._beDataSource_Select_OleDb.Size = new System.Drawing.Size(260, 20);
            this._beDataSource_Select_OleDb.TabIndex = 1;
            this._beDataSource_Select_OleDb.ToolTipController = this._toolTipController;
            this._beDataSource_Select_OleDb.TextChanged += new System.EventHandler(this.OnDataSource_Select_OleDb_TextChanged);
            this._beDataSource_Select_OleDb.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDataSource_Select_OleDb_DragDrop);
            this._beDataSource_Select_OleDb.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDataSource_Select_OleDb_DragOver);
            // 
            // _ceDataSource_Select_PId
            // 
            this._ceDataSource_Select_PId.AutoSizeInLayoutControl = true;
            this._ceDataSource_Select_PId.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ceDataSource_Select_PId.Location = new System.Drawing.Point(8, 122);
            this._ceDataSource_Select_PId.Margin = new System.Windows.Forms.Padding(3, 5, 3, 10);
            this._ceDataSource_Select_PId.Name = "_ceDataSource_Select_PId";
            this._ceDataSource_Select_PId.Properties.Caption = "ResXX:P&&ID selection list";
            this._ceDataSource_Select_PId.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._ceDataSource_Select_PId.Properties.RadioGroupIndex = 1;
            this._ceDataSource_Select_PId.Properties.CheckedChanged += new System.EventHandler(this.OnDataSource_Select_PId_Properties_CheckedChanged);
            this._ceDataSource_Select_PId.Size = new System.Drawing.Size(277, 19);
            this._ceDataSource_Select_PId.TabIndex = 2;
            this._ceDataSource_Select_PId.TabStop = false;
            // 
            // _ceDataSource_Select_Plant3D
            // 
            this._ceDataSource_Select_Plant3D.AutoSizeInLayoutControl = true;
            this._ceDataSource_Select_Plant3D.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ceDataSource_Select_Plant3D.Location = new System.Drawing.Point(8, 156);
            this._ceDataSource_Select_Plant3D.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this._ceDataSource_Select_Plant3D.Name = "_ceDataSource_Select_Plant3D";
            this._ceDataSource_Select_Plant3D.Properties.Caption = "ResXX:Plant 3D selection list";
            this._ceDataSource_Select_Plant3D.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._ceDataSource_Select_Plant3D.Properties.RadioGroupIndex = 1;
            this._ceDataSource_Select_Plant3D.Properties.CheckedChanged += new System.EventHandler(this.OnDataSource_Select_Plant3D_Properties_CheckedChanged);
            this._ceDataSource_Select_Plant3D.Size = new System.Drawing.Size(277, 19);
            this._ceDataSource_Select_Plant3D.TabIndex = 3;
            this._ceDataSource_Select_Plant3D.TabStop = false;
            // 
            // _pcInfo
            // 
            this._pcInfo.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this._pcInfo.Appearance.Options.UseBackColor = true;
            this._pcInfo.AutoSize = true;
            this._pcInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._pcInfo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._tlpMain.SetColumnSpan(this._pcInfo, 2);
            this._pcInfo.Controls.Add(this._lpInfo);
            this._pcInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pcInfo.Location = new System.Drawing.Point(0, 0);
            this._pcInfo.Margin = new System.Windows.Forms.Padding(0);
            this._pcInfo.Name = "_pcInfo";
            this._pcInfo.Size = new System.Drawing.Size(625, 67);
            this._pcInfo.TabIndex = 1;
            // 
            // _lpInfo
            // 
            this._lpInfo.AutoSize = true;
            this._lpInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpInfo.ColumnCount = 1;
            this._lpInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpInfo.Controls.Add(this._lcInfoHeader, 0, 0);
            this._lpInfo.Controls.Add(this._lcInfoControl, 0, 1);
            this._lpInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpInfo.Location = new System.Drawing.Point(0, 0);
            this._lpInfo.Margin = new System.Windows.Forms.Padding(0);
            this._lpInfo.Name = "_lpInfo";
            this._lpInfo.Padding = new System.Windows.Forms.Padding(10);
            this._lpInfo.RowCount = 2;
            this._lpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpInfo.Size = new System.Drawing.Size(625, 67);
            this._lpInfo.TabIndex = 0;
            // 
            // _lcInfoHeader
            // 
            this._lcInfoHeader.Appearance.Font = new System.Drawing.Font("Tahoma", 12F);
            this._lcInfoHeader.Appearance.Options.UseFont = true;
            this._lcInfoHeader.Appearance.Options.UseTextOptions = true;
            this._lcInfoHeader.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._lcInfoHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lcInfoHeader.Location = new System.Drawing.Point(13, 13);
            this._lcInfoHeader.Name = "_lcInfoHeader";
            this._lcInfoHeader.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._lcInfoHeader.Size = new System.Drawing.Size(599, 22);
            this._lcInfoHeader.TabIndex = 0;
            this._lcInfoHeader.Text = "ResXX:Setup for lists selection edit control";
            // 
            // _lcInfoControl
            // 
            this._lcInfoControl.Appearance.Options.UseTextOptions = true;
            this._lcInfoControl.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._lcInfoControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lcInfoControl.Location = new System.Drawing.Point(13, 41);
            this._lcInfoControl.Name = "_lcInfoControl";
            this._lcInfoControl.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._lcInfoControl.Size = new System.Drawing.Size(599, 13);
            this._lcInfoControl.TabIndex = 1;
            this._lcInfoControl.Text = "ResXX:Setup appearance for lists selection edit control";
            // 
            // _buttonLayoutPanel
            // 
            this._buttonLayoutPanel.AutoSize = true;
            this._buttonLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._buttonLayoutPanel.ColumnCount = 3;
            this._tlpMain.SetColumnSpan(this._buttonLayoutPanel, 2);
            this._buttonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._buttonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._buttonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._buttonLayoutPanel.Controls.Add(this._btCancel, 2, 0);
            this._buttonLayoutPanel.Controls.Add(this._btOk, 1, 0);
            this._buttonLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._buttonLayoutPanel.Location = new System.Drawing.Point(0, 591);
            this._buttonLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._buttonLayoutPanel.Name = "_buttonLayoutPanel";
            this._buttonLayoutPanel.Padding = new System.Windows.Forms.Padding(10, 0, 10, 10);
            this._buttonLayoutPanel.RowCount = 1;
            this._buttonLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._buttonLayoutPanel.Size = new System.Drawing.Size(625, 39);
            this._buttonLayoutPanel.TabIndex = 0;
            // 
            // _btCancel
            // 
            this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btCancel.Location = new System.Drawing.Point(540, 0);
            this._btCancel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._btCancel.Name = "_btCancel";
            this._btCancel.Size = new System.Drawing.Size(75, 29);
            this._btCancel.TabIndex = 0;
            this._btCancel.Text = "ResXX:Cancel";
            this._btCancel.Click += new System.EventHandler(this.OnBtnCancel_Click);
            // 
            // _btOk
            // 
            this._btOk.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btOk.Location = new System.Drawing.Point(455, 0);
            this._btOk.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._btOk.Name = "_btOk";
            this._btOk.Size = new System.Drawing.Size(75, 29);
            this._btOk.TabIndex = 1;
            this._btOk.Text = "ResXX:OK";
            this._btOk.Click += new System.EventHandler(this.OnBtnOk_Click);
            // 
            // _tlpMain
            // 
            this._tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpMain.ColumnCount = 2;
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tlpMain.Controls.Add(this._buttonLayoutPanel, 0, 4);
            this._tlpMain.Controls.Add(this._pcInfo, 0, 0);
            this._tlpMain.Controls.Add(this._gcDataSource, 0, 1);
            this._tlpMain.Controls.Add(this._gcAppearance, 0, 2);
            this._tlpMain.Controls.Add(this._gcSelection, 1, 1);
            this._tlpMain.Controls.Add(this._gcDisplay, 1, 2);
            this._tlpMain.Controls.Add(this._gcExample, 0, 3);
            this._tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpMain.Location = new System.Drawing.Point(0, 0);
            this._tlpMain.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._tlpMain.Name = "_tlpMain";
            this._tlpMain.RowCount = 5;
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpMain.Size = new System.Drawing.Size(625, 630);
            this._tlpMain.TabIndex = 0;
            // 
            // _gcExample
            // 
            this._gcExample.AutoSize = true;
            this._gcExample.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gcExample.Controls.Add(this._lpExample);
            this._gcExample.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcExample.Location = new System.Drawing.Point(10, 477);
            this._gcExample.Margin = new System.Windows.Forms.Padding(10, 5, 5, 10);
            this._gcExample.Name = "_gcExample";
            this._gcExample.Padding = new System.Windows.Forms.Padding(10);
            this._gcExample.Size = new System.Drawing.Size(297, 104);
            this._gcExample.TabIndex = 6;
            this._gcExample.Text = "ResXX:Example";
            // 
            // _lpExample
            // 
            this._lpExample.AutoSize = true;
            this._lpExample.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpExample.ColumnCount = 2;
            this._lpExample.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpExample.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpExample.Controls.Add(this._leExample, 0, 1);
            this._lpExample.Controls.Add(this._lpExample_ResultLabel, 0, 0);
            this._lpExample.Controls.Add(this._lpExample_ResultValue, 1, 0);
            this._lpExample.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpExample.Location = new System.Drawing.Point(12, 30);
            this._lpExample.Margin = new System.Windows.Forms.Padding(10);
            this._lpExample.Name = "_lpExample";
            this._lpExample.RowCount = 3;
            this._lpExample.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpExample.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpExample.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpExample.Size = new System.Drawing.Size(273, 62);
            this._lpExample.TabIndex = 1;
            // 
            // _leExample
            // 
            this._lpExample.SetColumnSpan(this._leExample, 2);
            this._leExample.Dock = System.Windows.Forms.DockStyle.Fill;
            this._leExample.Location = new System.Drawing.Point(0, 18);
            this._leExample.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this._leExample.Name = "_leExample";
            this._leExample.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this._leExample.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._leExample.Properties.NullText = "ResXX:";
            this._leExample.Properties.ValidateOnEnterKey = true;
            this._leExample.Size = new System.Drawing.Size(273, 20);
            this._leExample.TabIndex = 5;
            this._leExample.Value = null;
            // 
            // _lpExample_ResultLabel
            // 
            this._lpExample_ResultLabel.Appearance.Options.UseTextOptions = true;
            this._lpExample_ResultLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this._lpExample_ResultLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpExample_ResultLabel.Location = new System.Drawing.Point(3, 0);
            this._lpExample_ResultLabel.Margin = new System.Windows.Forms.Padding(3, 0, 5, 0);
            this._lpExample_ResultLabel.Name = "_lpExample_ResultLabel";
            this._lpExample_ResultLabel.Size = new System.Drawing.Size(71, 13);
            this._lpExample_ResultLabel.TabIndex = 3;
            this._lpExample_ResultLabel.Text = "ResXX:Result: ";
            // 
            // _lpExample_ResultValue
            // 
            this._lpExample_ResultValue.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lpExample_ResultValue.Appearance.Options.UseFont = true;
            this._lpExample_ResultValue.Appearance.Options.UseTextOptions = true;
            this._lpExample_ResultValue.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this._lpExample_ResultValue.AutoEllipsis = true;
            this._lpExample_ResultValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpExample_ResultValue.Location = new System.Drawing.Point(79, 0);
            this._lpExample_ResultValue.Margin = new System.Windows.Forms.Padding(0);
            this._lpExample_ResultValue.Name = "_lpExample_ResultValue";
            this._lpExample_ResultValue.Size = new System.Drawing.Size(194, 13);
            this._lpExample_ResultValue.TabIndex = 4;
            this._lpExample_ResultValue.Text = "ResXX:Nothing";
            // 
            // _barManager
            // 
            this._barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this._barStatus});
            this._barManager.Controller = this._barAndDockingController;
            this._barManager.DockControls.Add(this.barDockControlTop);
            this._barManager.DockControls.Add(this.barDockControlBottom);
            this._barManager.DockControls.Add(this.barDockControlLeft);
            this._barManager.DockControls.Add(this.barDockControlRight);
            this._barManager.Form = this;
            this._barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._bsiDialogId});
            this._barManager.MaxItemId = 1;
            this._barManager.StatusBar = this._barStatus;
            this._barManager.ToolTipController = this._toolTipController;
            // 
            // _barStatus
            // 
            this._barStatus.BarName = "Status bar";
            this._barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this._barStatus.DockCol = 0;
            this._barStatus.DockRow = 0;
            this._barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this._barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._bsiDialogId)});
            this._barStatus.OptionsBar.AllowQuickCustomization = false;
            this._barStatus.OptionsBar.DrawDragBorder = false;
            this._barStatus.OptionsBar.DrawSizeGrip = true;
            this._barStatus.OptionsBar.UseWholeRow = true;
            this._barStatus.Text = "ResXX:Status bar";
            // 
            // _bsiDialogId
            // 
            this._bsiDialogId.Caption = "ResXX:#9999";
            this._bsiDialogId.Id = 0;
            this._bsiDialogId.Name = "_bsiDialogId";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this._barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(625, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 630);
            this.barDockControlBottom.Manager = this._barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(625, 23);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this._barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 630);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(625, 0);
            this.barDockControlRight.Manager = this._barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 630);
            // 
            // _workspaceManager
            // 
            this._workspaceManager.TargetControl = this;
            this._workspaceManager.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
            this._workspaceManager.TransitionType = pushTransition1;
            this._workspaceManager.SaveTargetControlSettings = true;
            // 
            // LookupSettingsDialog
            // 
            this.AcceptButton = this._btOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this._btCancel;
            this.ClientSize = new System.Drawing.Size(625, 653);
            this.Controls.Add(this._tlpMain);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(635, 685);
            this.Name = "LookupSettingsDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "ResXX:Lists Selection Control Setup";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnLookupSettingsDialog_HelpButtonClicked);
            this.Activated += new System.EventHandler(this.OnLookupSettingsDialog_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnLookupSettingsDialog_FormClosed);
            this.Load += new System.EventHandler(this.OnLookupSettingsDialog_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnLookupSettingsDialog_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this._behaviorManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcDisplay)).EndInit();
            this._gcDisplay.ResumeLayout(false);
            this._gcDisplay.PerformLayout();
            this._lpDisplay.ResumeLayout(false);
            this._lpDisplay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._clDisplay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcSelection)).EndInit();
            this._gcSelection.ResumeLayout(false);
            this._gcSelection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._plSelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcAppearance)).EndInit();
            this._gcAppearance.ResumeLayout(false);
            this._gcAppearance.PerformLayout();
            this._lpAppearance.ResumeLayout(false);
            this._lpAppearance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ceAppearance_AllowNullValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceAppearance_Header.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._seAppearance_Height.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbAppearance_SearchMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbAppearance_FilterMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceAppearance_AllowTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcDataSource)).EndInit();
            this._gcDataSource.ResumeLayout(false);
            this._gcDataSource.PerformLayout();
            this._lpDataSource_Select.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._ceDataSource_Select_SQLite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceDataSource_Select_OleDb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._beDataSource_Select_SQLite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._beDataSource_Select_OleDb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceDataSource_Select_PId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceDataSource_Select_Plant3D.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pcInfo)).EndInit();
            this._pcInfo.ResumeLayout(false);
            this._pcInfo.PerformLayout();
            this._lpInfo.ResumeLayout(false);
            this._lpInfo.PerformLayout();
            this._buttonLayoutPanel.ResumeLayout(false);
            this._tlpMain.ResumeLayout(false);
            this._tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gcExample)).EndInit();
            this._gcExample.ResumeLayout(false);
            this._gcExample.PerformLayout();
            this._lpExample.ResumeLayout(false);
            this._lpExample.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._leExample.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private DevExpress.Utils.Behaviors.BehaviorManager _behaviorManager;
        private DevExpress.XtraEditors.GroupControl _gcDisplay;
        private System.Windows.Forms.TableLayoutPanel _tlpMain;
        private System.Windows.Forms.TableLayoutPanel _buttonLayoutPanel;
        private DevExpress.XtraEditors.SimpleButton _btCancel;
        private DevExpress.XtraEditors.SimpleButton _btOk;
        private DevExpress.XtraEditors.PanelControl _pcInfo;
        private System.Windows.Forms.TableLayoutPanel _lpInfo;
        private DevExpress.XtraEditors.LabelControl _lcInfoHeader;
        private DevExpress.XtraEditors.LabelControl _lcInfoControl;
        private DevExpress.XtraEditors.GroupControl _gcDataSource;
        private System.Windows.Forms.TableLayoutPanel _lpDataSource_Select;
        private DevExpress.XtraEditors.CheckEdit _ceDataSource_Select_SQLite;
        private DevExpress.XtraEditors.CheckEdit _ceDataSource_Select_OleDb;
        private DevExpress.XtraEditors.ButtonEdit _beDataSource_Select_SQLite;
        private DevExpress.XtraEditors.ButtonEdit _beDataSource_Select_OleDb;
        private DevExpress.XtraEditors.CheckEdit _ceDataSource_Select_PId;
        private DevExpress.XtraEditors.CheckEdit _ceDataSource_Select_Plant3D;
        private DevExpress.XtraEditors.GroupControl _gcAppearance;
        private System.Windows.Forms.TableLayoutPanel _lpAppearance;
        private DevExpress.XtraEditors.LabelControl _lbAppearance_Height;
        private DevExpress.XtraEditors.LabelControl _lbAppearance_Header;
        private DevExpress.XtraEditors.LabelControl _lbAppearance_SearchMode;
        private DevExpress.XtraEditors.SpinEdit _seAppearance_Height;
        private DevExpress.XtraEditors.CheckEdit _ceAppearance_Header;
        private DevExpress.XtraEditors.ComboBoxEdit _cbAppearance_SearchMode;
        private DevExpress.XtraEditors.GroupControl _gcSelection;
        private DevExpress.XtraEditors.PanelControl _plSelection;
        private DevExpress.XtraEditors.GroupControl _gcExample;
        private Controls.PlantTools_LookUpEdit _leExample;
        private System.Windows.Forms.TableLayoutPanel _lpDisplay;
        private DevExpress.XtraEditors.CheckedListBoxControl _clDisplay;
        private DevExpress.XtraEditors.SimpleButton _btDisplay_Up;
        private DevExpress.XtraEditors.SimpleButton _btDisplay_Down;
        private DevExpress.XtraEditors.SimpleButton _btDisplay_Top;
        private DevExpress.XtraEditors.SimpleButton _btDisplay_Bottom;
        private DevExpress.XtraEditors.SimpleButton _clDisplay_Info;
        private DevExpress.Utils.ToolTipController _toolTipController;
        private System.Windows.Forms.TableLayoutPanel _lpExample;
        private DevExpress.XtraEditors.LabelControl _lbAppearance_AllowTextEdit;
        private DevExpress.XtraEditors.CheckEdit _ceAppearance_AllowTextEdit;
        private DevExpress.XtraEditors.ComboBoxEdit _cbAppearance_FilterMode;
        private DevExpress.XtraEditors.LabelControl _lbAppearance_FilterMode;
        private DevExpress.XtraEditors.LabelControl _lpExample_ResultLabel;
        private DevExpress.XtraEditors.LabelControl _lpExample_ResultValue;
        private DevExpress.XtraEditors.CheckEdit _ceAppearance_AllowNullValue;
        private DevExpress.XtraEditors.LabelControl _lbAppearance_AllowNullValue;
        private DevExpress.XtraBars.BarAndDockingController _barAndDockingController;
        private DevExpress.XtraBars.BarManager _barManager;
        private DevExpress.XtraBars.Bar _barStatus;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarStaticItem _bsiDialogId;
        private DevExpress.Utils.WorkspaceManager _workspaceManager;
    }
}
