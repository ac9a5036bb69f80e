namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    partial class PlantProjectSetupControlPlantToolsVersionRevisionFieldsContent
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tplMain = new System.Windows.Forms.TableLayoutPanel();
            this._tlProperties = new System.Windows.Forms.TableLayoutPanel();
            this._beProperties = new DevExpress.XtraEditors.ButtonEdit();
            this._ttcProperties_ToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._gcProperties = new DevExpress.XtraGrid.GridControl();
            this._gvProperties = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._propertyName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._propertyDisplayName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._propertyDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this._propertyType = new DevExpress.XtraGrid.Columns.GridColumn();
            this._propertySize = new DevExpress.XtraGrid.Columns.GridColumn();
            this._propertyAllowDbNull = new DevExpress.XtraGrid.Columns.GridColumn();
            this._tbProperties = new CategoryPropertySetupColumnToolbar();
            this._lbcProperties = new DevExpress.XtraEditors.LabelControl();
            this._tlpCleanHiddenProperties = new System.Windows.Forms.TableLayoutPanel();
            this._btnCleanHiddenProperties = new DevExpress.XtraEditors.SimpleButton();
            this._ttcCleanHiddenProperties_ToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._tplMain.SuspendLayout();
            this._tlProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._beProperties.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gvProperties)).BeginInit();
            this._tlpCleanHiddenProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tplMain
            // 
            this._tplMain.AutoScroll = true;
            this._tplMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tplMain.ColumnCount = 1;
            this._tplMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tplMain.Controls.Add(this._tlProperties, 0, 0);
            this._tplMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tplMain.Location = new System.Drawing.Point(0, 0);
            this._tplMain.Margin = new System.Windows.Forms.Padding(10, 10, 10, 0);
            this._tplMain.Name = "_tplMain";
            this._tplMain.RowCount = 1;
            this._tplMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tplMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 787F));
            this._tplMain.Size = new System.Drawing.Size(778, 623);
            this._tplMain.TabIndex = 1;
            // 
            // _tlProperties
            // 
            this._tlProperties.ColumnCount = 1;
            this._tlProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlProperties.Controls.Add(this._beProperties, 0, 3);
            this._tlProperties.Controls.Add(this._gcProperties, 0, 4);
            this._tlProperties.Controls.Add(this._tbProperties, 0, 2);
            this._tlProperties.Controls.Add(this._lbcProperties, 0, 0);
            this._tlProperties.Controls.Add(this._tlpCleanHiddenProperties, 0, 5);
            this._tlProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlProperties.Location = new System.Drawing.Point(0, 0);
            this._tlProperties.Margin = new System.Windows.Forms.Padding(0);
            this._tlProperties.Name = "_tlProperties";
            this._tlProperties.RowCount = 6;
            this._tlProperties.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlProperties.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlProperties.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlProperties.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlProperties.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlProperties.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlProperties.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlProperties.Size = new System.Drawing.Size(778, 623);
            this._tlProperties.TabIndex = 4;
            // 
            // _beProperties
            // 
            this._beProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._beProperties.Location = new System.Drawing.Point(0, 51);
            this._beProperties.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this._beProperties.Name = "_beProperties";
            this._beProperties.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.OK),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close)});
            this._beProperties.Properties.NullValuePrompt = "ResXX:Set Property Name";
            this._beProperties.Properties.ValidateOnEnterKey = true;
            this._beProperties.Size = new System.Drawing.Size(778, 20);
            this._beProperties.TabIndex = 4;
            this._beProperties.ToolTipController = this._ttcProperties_ToolTipController;
            this._beProperties.Visible = false;
            // 
            // _ttcProperties_ToolTipController
            // 
            this._ttcProperties_ToolTipController.AllowHtmlText = true;
            // 
            // _gcProperties
            // 
            this._gcProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcProperties.Location = new System.Drawing.Point(0, 74);
            this._gcProperties.MainView = this._gvProperties;
            this._gcProperties.Margin = new System.Windows.Forms.Padding(0);
            this._gcProperties.Name = "_gcProperties";
            this._gcProperties.Size = new System.Drawing.Size(778, 516);
            this._gcProperties.TabIndex = 0;
            this._gcProperties.ToolTipController = this._ttcProperties_ToolTipController;
            this._gcProperties.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gvProperties});
            // 
            // _gvProperties
            // 
            this._gvProperties.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this._gvProperties.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._gvProperties.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._propertyName,
            this._propertyDisplayName,
            this._propertyDescription,
            this._propertyType,
            this._propertySize,
            this._propertyAllowDbNull});
            this._gvProperties.GridControl = this._gcProperties;
            this._gvProperties.Name = "_gvProperties";
            this._gvProperties.OptionsView.RowAutoHeight = true;
            this._gvProperties.OptionsView.ShowGroupPanel = false;
            // 
            // _propertyName
            // 
            this._propertyName.Caption = "ResXX:Property Name";
            this._propertyName.FieldName = "Name";
            this._propertyName.Name = "_propertyName";
            this._propertyName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this._propertyName.Visible = true;
            this._propertyName.VisibleIndex = 0;
            // 
            // _propertyDisplayName
            // 
            this._propertyDisplayName.Caption = "ResXX:Display Name";
            this._propertyDisplayName.FieldName = "DisplayName";
            this._propertyDisplayName.Name = "_propertyDisplayName";
            this._propertyDisplayName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this._propertyDisplayName.Visible = true;
            this._propertyDisplayName.VisibleIndex = 1;
            // 
            // _propertyDescription
            // 
            this._propertyDescription.Caption = "ResXX:Property Description";
            this._propertyDescription.FieldName = "Description";
            this._propertyDescription.Name = "_propertyDescription";
            this._propertyDescription.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this._propertyDescription.Visible = true;
            this._propertyDescription.VisibleIndex = 2;
            // 
            // _propertyType
            // 
            this._propertyType.Caption = "ResXX:Property Type";
            this._propertyType.FieldName = "ColumnType";
            this._propertyType.Name = "_propertyType";
            this._propertyType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this._propertyType.Visible = true;
            this._propertyType.VisibleIndex = 3;
            // 
            // _propertySize
            // 
            this._propertySize.Caption = "ResXX:Max String Length";
            this._propertySize.FieldName = "Size";
            this._propertySize.Name = "_propertySize";
            this._propertySize.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this._propertySize.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            this._propertySize.Visible = true;
            this._propertySize.VisibleIndex = 4;
            // 
            // _propertyAllowDbNull
            // 
            this._propertyAllowDbNull.Caption = "ResXX:Allow Null Value";
            this._propertyAllowDbNull.FieldName = "AllowDbNull";
            this._propertyAllowDbNull.Name = "_propertyAllowDbNull";
            this._propertyAllowDbNull.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this._propertyAllowDbNull.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            this._propertyAllowDbNull.Visible = true;
            this._propertyAllowDbNull.VisibleIndex = 5;
            // 
            // _tbProperties
            // 
            this._tbProperties.AutoSize = true;
            this._tbProperties.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tbProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tbProperties.Enabled = false;
            this._tbProperties.Location = new System.Drawing.Point(0, 21);
            this._tbProperties.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._tbProperties.MinimumSize = new System.Drawing.Size(180, 0);
            this._tbProperties.Name = "_tbProperties";
            this._tbProperties.Size = new System.Drawing.Size(778, 24);
            this._tbProperties.TabIndex = 2;
            // 
            // _lbcProperties
            // 
            this._lbcProperties.AllowHtmlString = true;
            this._lbcProperties.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this._lbcProperties.Appearance.Options.UseFont = true;
            this._lbcProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbcProperties.Location = new System.Drawing.Point(0, 0);
            this._lbcProperties.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._lbcProperties.Name = "_lbcProperties";
            this._lbcProperties.Size = new System.Drawing.Size(778, 16);
            this._lbcProperties.TabIndex = 5;
            this._lbcProperties.Text = "ResXX:Properties:";
            this._lbcProperties.ToolTipController = this._ttcProperties_ToolTipController;
            // 
            // _tlpCleanHiddenProperties
            // 
            this._tlpCleanHiddenProperties.AutoSize = true;
            this._tlpCleanHiddenProperties.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpCleanHiddenProperties.ColumnCount = 1;
            this._tlpCleanHiddenProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpCleanHiddenProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpCleanHiddenProperties.Controls.Add(this._btnCleanHiddenProperties, 0, 0);
            this._tlpCleanHiddenProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpCleanHiddenProperties.Location = new System.Drawing.Point(0, 590);
            this._tlpCleanHiddenProperties.Margin = new System.Windows.Forms.Padding(0);
            this._tlpCleanHiddenProperties.Name = "_tlpCleanHiddenProperties";
            this._tlpCleanHiddenProperties.RowCount = 1;
            this._tlpCleanHiddenProperties.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpCleanHiddenProperties.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpCleanHiddenProperties.Size = new System.Drawing.Size(778, 33);
            this._tlpCleanHiddenProperties.TabIndex = 7;
            // 
            // _btnCleanHiddenProperties
            // 
            this._btnCleanHiddenProperties.AutoSize = false;
            this._btnCleanHiddenProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnCleanHiddenProperties.Location = new System.Drawing.Point(0, 10);
            this._btnCleanHiddenProperties.Margin = new System.Windows.Forms.Padding(0, 10, 0, 1);
            this._btnCleanHiddenProperties.Name = "_btnCleanHiddenProperties";
            this._btnCleanHiddenProperties.Size = new System.Drawing.Size(778, 22);
            this._btnCleanHiddenProperties.TabIndex = 6;
            this._btnCleanHiddenProperties.Text = "ResXX:Clean Hidden Properties Definitions";
            // 
            // PlantProjectSetupControlPlantToolsVersionRevisionFieldsContent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(778, 623);
            this.Controls.Add(this._tplMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PlantProjectSetupControlPlantToolsVersionRevisionFieldsContent";
            this._tplMain.ResumeLayout(false);
            this._tlProperties.ResumeLayout(false);
            this._tlProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._beProperties.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gvProperties)).EndInit();
            this._tlpCleanHiddenProperties.ResumeLayout(false);
            this._tlpCleanHiddenProperties.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tplMain;
        private System.Windows.Forms.TableLayoutPanel _tlProperties;
        private DevExpress.XtraEditors.ButtonEdit _beProperties;
        private DevExpress.XtraGrid.GridControl _gcProperties;
        private DevExpress.XtraGrid.Views.Grid.GridView _gvProperties;
        private DevExpress.XtraGrid.Columns.GridColumn _propertyName;
        private DevExpress.XtraGrid.Columns.GridColumn _propertyDisplayName;
        private DevExpress.XtraGrid.Columns.GridColumn _propertyDescription;
        private DevExpress.XtraGrid.Columns.GridColumn _propertyType;
        private DevExpress.XtraGrid.Columns.GridColumn _propertySize;
        private DevExpress.XtraGrid.Columns.GridColumn _propertyAllowDbNull;
        private CategoryPropertySetupColumnToolbar _tbProperties;
        private DevExpress.XtraEditors.LabelControl _lbcProperties;
        private DevExpress.Utils.ToolTipController _ttcProperties_ToolTipController;
        private DevExpress.XtraEditors.SimpleButton _btnCleanHiddenProperties;
        private System.Windows.Forms.TableLayoutPanel _tlpCleanHiddenProperties;
        private DevExpress.Utils.ToolTipController _ttcCleanHiddenProperties_ToolTipController;
    }
}
