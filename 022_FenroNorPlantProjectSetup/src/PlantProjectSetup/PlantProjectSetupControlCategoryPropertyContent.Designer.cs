using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    partial class PlantProjectSetupControlCategoryPropertyContent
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
            this.components = new System.ComponentModel.Container();
            this._scSub = new DevExpress.XtraEditors.SplitContainerControl();
            this._pcCategories = new DevExpress.XtraEditors.PanelControl();
            this._tlCategories = new System.Windows.Forms.TableLayoutPanel();
            this._lbCategories = new DevExpress.XtraEditors.ListBoxControl();
            this._lbCategories_ToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._lcCategories = new DevExpress.XtraEditors.LabelControl();
            this._tbCategories = new FenroNor.PlantProjectSetup.PlantProjectSetup.CategoryPropertySetupColumnToolbar();
            this._beCategories = new DevExpress.XtraEditors.ButtonEdit();
            this._pcProperties = new DevExpress.XtraEditors.PanelControl();
            this._tlProperties = new System.Windows.Forms.TableLayoutPanel();
            this._beProperties = new DevExpress.XtraEditors.ButtonEdit();
            this._gcProperties = new DevExpress.XtraGrid.GridControl();
            this._gvProperties = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._propertyName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._propertyDisplayName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._propertyDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this._propertyDefaultValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this._propertyType = new DevExpress.XtraGrid.Columns.GridColumn();
            this._propertyControlType = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gcProperties_ToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._lcProperties = new DevExpress.XtraEditors.LabelControl();
            this._tbProperties = new FenroNor.PlantProjectSetup.PlantProjectSetup.CategoryPropertySetupColumnToolbar();
            this.behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._scSub)).BeginInit();
            this._scSub.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pcCategories)).BeginInit();
            this._pcCategories.SuspendLayout();
            this._tlCategories.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._lbCategories)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._beCategories.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pcProperties)).BeginInit();
            this._pcProperties.SuspendLayout();
            this._tlProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._beProperties.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gvProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // _scSub
            // 
            this._scSub.Dock = System.Windows.Forms.DockStyle.Fill;
            this._scSub.Location = new System.Drawing.Point(0, 0);
            this._scSub.Name = "_scSub";
            // 
            // _scSub.Panel1
            // 
            this._scSub.Panel1.Controls.Add(this._pcCategories);
            this._scSub.Panel1.MinSize = 190;
            this._scSub.Panel1.Text = "ResXX:Panel1";
            // 
            // _scSub.Panel2
            // 
            this._scSub.Panel2.Controls.Add(this._pcProperties);
            this._scSub.Panel2.MinSize = 190;
            this._scSub.Panel2.Text = "ResXX:Panel2";
            this._scSub.Size = new System.Drawing.Size(1055, 580);
            this._scSub.SplitterPosition = 190;
            this._scSub.TabIndex = 1;
            this._scSub.Text = "ResXX:_scSub";
            this._scSub.SplitterPositionChanged += new System.EventHandler(this.OnSub_SplitterPositionChanged);
            // 
            // _pcCategories
            // 
            this._pcCategories.AutoSize = true;
            this._pcCategories.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._pcCategories.Controls.Add(this._tlCategories);
            this._pcCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pcCategories.Location = new System.Drawing.Point(0, 0);
            this._pcCategories.Name = "_pcCategories";
            this._pcCategories.Size = new System.Drawing.Size(190, 580);
            this._pcCategories.TabIndex = 0;
            // 
            // _tlCategories
            // 
            this._tlCategories.AutoSize = true;
            this._tlCategories.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlCategories.ColumnCount = 1;
            this._tlCategories.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlCategories.Controls.Add(this._lbCategories, 0, 3);
            this._tlCategories.Controls.Add(this._lcCategories, 0, 0);
            this._tlCategories.Controls.Add(this._tbCategories, 0, 1);
            this._tlCategories.Controls.Add(this._beCategories, 0, 2);
            this._tlCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlCategories.Location = new System.Drawing.Point(2, 2);
            this._tlCategories.Name = "_tlCategories";
            this._tlCategories.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._tlCategories.RowCount = 4;
            this._tlCategories.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlCategories.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlCategories.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlCategories.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlCategories.Size = new System.Drawing.Size(186, 576);
            this._tlCategories.TabIndex = 0;
            // 
            // _lbCategories
            // 
            this._lbCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbCategories.Location = new System.Drawing.Point(3, 69);
            this._lbCategories.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this._lbCategories.Name = "_lbCategories";
            this._lbCategories.Size = new System.Drawing.Size(180, 507);
            this._lbCategories.TabIndex = 0;
            this._lbCategories.ToolTipController = this._lbCategories_ToolTipController;
            this._lbCategories.SelectedIndexChanged += new System.EventHandler(this.OnCategories_SelectedIndexChanged);
            this._lbCategories.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.OnCategories_DrawItem);
            // 
            // _lbCategories_ToolTipController
            // 
            this._lbCategories_ToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.OnCategories_ToolTipController_GetActiveObjectInfo);
            // 
            // _lcCategories
            // 
            this._lcCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lcCategories.Location = new System.Drawing.Point(3, 0);
            this._lcCategories.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._lcCategories.Name = "_lcCategories";
            this._lcCategories.Size = new System.Drawing.Size(180, 13);
            this._lcCategories.TabIndex = 1;
            this._lcCategories.Text = "ResXX:Categories:";
            // 
            // _tbCategories
            // 
            this._tbCategories.AutoSize = true;
            this._tbCategories.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tbCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tbCategories.Enabled = false;
            this._tbCategories.Location = new System.Drawing.Point(3, 16);
            this._tbCategories.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._tbCategories.MinimumSize = new System.Drawing.Size(180, 0);
            this._tbCategories.Name = "_tbCategories";
            this._tbCategories.Size = new System.Drawing.Size(180, 24);
            this._tbCategories.TabIndex = 2;
            // 
            // _beCategories
            // 
            this._beCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this._beCategories.Location = new System.Drawing.Point(3, 46);
            this._beCategories.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this._beCategories.Name = "_beCategories";
            this._beCategories.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.OK),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus)});
            this._beCategories.Properties.NullValuePrompt = "ResXX:Set Category Name";
            this._beCategories.Properties.NullValuePromptShowForEmptyValue = true;
            this._beCategories.Properties.ShowNullValuePromptWhenFocused = true;
            this._beCategories.Properties.ValidateOnEnterKey = true;
            this._beCategories.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnAddCategoryEdit_ButtonClick);
            this._beCategories.Properties.EditValueChanged += new System.EventHandler(this.OnCategories_Properties_EditValueChanged);
            this._beCategories.Properties.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnAddCategoryEdit_KeyPress);
            this._beCategories.Size = new System.Drawing.Size(180, 20);
            this._beCategories.TabIndex = 3;
            this._beCategories.Visible = false;
            this._beCategories.Leave += new System.EventHandler(this.OnAddCategoryEdit_Leave);
            this._beCategories.Validating += new System.ComponentModel.CancelEventHandler(this.OnAddCategoryEdit_Validating);
            // 
            // _pcProperties
            // 
            this._pcProperties.AutoSize = true;
            this._pcProperties.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._pcProperties.Controls.Add(this._tlProperties);
            this._pcProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pcProperties.Location = new System.Drawing.Point(0, 0);
            this._pcProperties.Name = "_pcProperties";
            this._pcProperties.Size = new System.Drawing.Size(860, 580);
            this._pcProperties.TabIndex = 0;
            // 
            // _tlProperties
            // 
            this._tlProperties.AutoSize = true;
            this._tlProperties.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlProperties.ColumnCount = 1;
            this._tlProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlProperties.Controls.Add(this._beProperties, 0, 2);
            this._tlProperties.Controls.Add(this._gcProperties, 0, 3);
            this._tlProperties.Controls.Add(this._lcProperties, 0, 0);
            this._tlProperties.Controls.Add(this._tbProperties, 0, 1);
            this._tlProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlProperties.Location = new System.Drawing.Point(2, 2);
            this._tlProperties.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this._tlProperties.Name = "_tlProperties";
            this._tlProperties.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this._tlProperties.RowCount = 4;
            this._tlProperties.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlProperties.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlProperties.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlProperties.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlProperties.Size = new System.Drawing.Size(856, 576);
            this._tlProperties.TabIndex = 0;
            // 
            // _beProperties
            // 
            this._beProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._beProperties.Location = new System.Drawing.Point(3, 46);
            this._beProperties.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this._beProperties.Name = "_beProperties";
            this._beProperties.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.OK),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus)});
            this._beProperties.Properties.NullValuePrompt = "ResXX:Set Property Name";
            this._beProperties.Properties.NullValuePromptShowForEmptyValue = true;
            this._beProperties.Properties.ShowNullValuePromptWhenFocused = true;
            this._beProperties.Properties.ValidateOnEnterKey = true;
            this._beProperties.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnAddPropertyEdit_ButtonClick);
            this._beProperties.Properties.EditValueChanged += new System.EventHandler(this.OnAddPropertyEdit_EditValueChanged);
            this._beProperties.Properties.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnAddPropertyEdit_KeyPress);
            this._beProperties.Size = new System.Drawing.Size(853, 20);
            this._beProperties.TabIndex = 4;
            this._beProperties.Visible = false;
            this._beProperties.Leave += new System.EventHandler(this.OnAddPropertyEdit_Leave);
            this._beProperties.Validating += new System.ComponentModel.CancelEventHandler(this.OnAddPropertyEdit_Validating);
            // 
            // _gcProperties
            // 
            this._gcProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcProperties.Location = new System.Drawing.Point(3, 69);
            this._gcProperties.MainView = this._gvProperties;
            this._gcProperties.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this._gcProperties.Name = "_gcProperties";
            this._gcProperties.Size = new System.Drawing.Size(853, 507);
            this._gcProperties.TabIndex = 0;
            this._gcProperties.ToolTipController = this._gcProperties_ToolTipController;
            this._gcProperties.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gvProperties});
            // 
            // _gvProperties
            // 
            this._gvProperties.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this._gvProperties.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this._gvProperties.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._propertyName,
            this._propertyDisplayName,
            this._propertyDescription,
            this._propertyDefaultValue,
            this._propertyType,
            this._propertyControlType});
            this._gvProperties.GridControl = this._gcProperties;
            this._gvProperties.Name = "_gvProperties";
            this._gvProperties.OptionsView.RowAutoHeight = true;
            this._gvProperties.OptionsView.ShowGroupPanel = false;
            this._gvProperties.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.OnProperties_RowCellStyle);
            this._gvProperties.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.OnProperties_CustomRowCellEdit);
            this._gvProperties.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.OnProperties_CustomRowCellEditForEditing);
            this._gvProperties.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.OnvProperties_ShowingEditor);
            this._gvProperties.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnProperties_FocusedRowChanged);
            this._gvProperties.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnProperties_CellValueChanged);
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
            this._propertyDisplayName.VisibleIndex = 2;
            // 
            // _propertyDescription
            // 
            this._propertyDescription.Caption = "ResXX:Property Description";
            this._propertyDescription.FieldName = "Description";
            this._propertyDescription.Name = "_propertyDescription";
            this._propertyDescription.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this._propertyDescription.Visible = true;
            this._propertyDescription.VisibleIndex = 1;
            // 
            // _propertyDefaultValue
            // 
            this._propertyDefaultValue.Caption = "ResXX:Default Value";
            this._propertyDefaultValue.FieldName = "DefaultValue";
            this._propertyDefaultValue.Name = "_propertyDefaultValue";
            this._propertyDefaultValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this._propertyDefaultValue.Visible = true;
            this._propertyDefaultValue.VisibleIndex = 3;
            // 
            // _propertyType
            // 
            this._propertyType.Caption = "ResXX:Property Type";
            this._propertyType.FieldName = "PropertyType";
            this._propertyType.Name = "_propertyType";
            this._propertyType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this._propertyType.Visible = true;
            this._propertyType.VisibleIndex = 4;
            // 
            // _propertyControlType
            // 
            this._propertyControlType.Caption = "ResXX:Control Type";
            this._propertyControlType.FieldName = "ContentType";
            this._propertyControlType.Name = "_propertyControlType";
            this._propertyControlType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this._propertyControlType.Visible = true;
            this._propertyControlType.VisibleIndex = 5;
            // 
            // _gcProperties_ToolTipController
            // 
            this._gcProperties_ToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.OnProperties_ToolTipController_GetActiveObjectInfo);
            // 
            // _lcProperties
            // 
            this._lcProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lcProperties.Location = new System.Drawing.Point(3, 0);
            this._lcProperties.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._lcProperties.Name = "_lcProperties";
            this._lcProperties.Size = new System.Drawing.Size(853, 13);
            this._lcProperties.TabIndex = 1;
            this._lcProperties.Text = "ResXX:Properties:";
            // 
            // _tbProperties
            // 
            this._tbProperties.AutoSize = true;
            this._tbProperties.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tbProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tbProperties.Enabled = false;
            this._tbProperties.Location = new System.Drawing.Point(3, 16);
            this._tbProperties.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._tbProperties.MinimumSize = new System.Drawing.Size(180, 0);
            this._tbProperties.Name = "_tbProperties";
            this._tbProperties.Size = new System.Drawing.Size(853, 24);
            this._tbProperties.TabIndex = 2;
            // 
            // PlantProjectSetupControlCategoryPropertyContent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1055, 580);
            this.Controls.Add(this._scSub);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PlantProjectSetupControlCategoryPropertyContent";
            this.Text = "ResXX:PlantProjectSetupControl";
            this.Shown += new System.EventHandler(this.OnPlantProjectSetupControlCategoryPropertyContent_Shown);
            ((System.ComponentModel.ISupportInitialize)(this._scSub)).EndInit();
            this._scSub.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._pcCategories)).EndInit();
            this._pcCategories.ResumeLayout(false);
            this._pcCategories.PerformLayout();
            this._tlCategories.ResumeLayout(false);
            this._tlCategories.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._lbCategories)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._beCategories.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pcProperties)).EndInit();
            this._pcProperties.ResumeLayout(false);
            this._pcProperties.PerformLayout();
            this._tlProperties.ResumeLayout(false);
            this._tlProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._beProperties.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gvProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private DevExpress.XtraEditors.SplitContainerControl _scSub;
        private DevExpress.XtraEditors.PanelControl _pcCategories;
        private System.Windows.Forms.TableLayoutPanel _tlCategories;
        private DevExpress.XtraEditors.ListBoxControl _lbCategories;
        private DevExpress.XtraEditors.LabelControl _lcCategories;
        private CategoryPropertySetupColumnToolbar _tbCategories;
        private DevExpress.XtraEditors.ButtonEdit _beCategories;
        private DevExpress.XtraEditors.PanelControl _pcProperties;
        private System.Windows.Forms.TableLayoutPanel _tlProperties;
        private DevExpress.XtraEditors.ButtonEdit _beProperties;
        private DevExpress.XtraGrid.GridControl _gcProperties;
        private DevExpress.XtraGrid.Views.Grid.GridView _gvProperties;
        private DevExpress.Utils.ToolTipController _lbCategories_ToolTipController;
        private DevExpress.Utils.ToolTipController _gcProperties_ToolTipController;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
        private DevExpress.XtraGrid.Columns.GridColumn _propertyName;
        private DevExpress.XtraGrid.Columns.GridColumn _propertyDisplayName;
        private DevExpress.XtraGrid.Columns.GridColumn _propertyDescription;
        private DevExpress.XtraGrid.Columns.GridColumn _propertyDefaultValue;
        private DevExpress.XtraGrid.Columns.GridColumn _propertyType;
        private DevExpress.XtraGrid.Columns.GridColumn _propertyControlType;
        private DevExpress.XtraEditors.LabelControl _lcProperties;
        private CategoryPropertySetupColumnToolbar _tbProperties;
    }
}
