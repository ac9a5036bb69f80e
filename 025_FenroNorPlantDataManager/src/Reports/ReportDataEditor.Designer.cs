using System;
using System.Windows.Forms;
using FenroNor.PlantToolResources;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors;


namespace FenroNor.PlantDataManager.Reports
{
    public partial class ReportDataEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider;
        private DevExpress.Utils.Layout.StackPanel stackPanel1;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;
        private DevExpress.XtraEditors.SimpleButton _okBtn;
        private DevExpress.XtraEditors.TextEdit _valueTextBox;
        private DevExpress.XtraLayout.LayoutControlItem _propertyNameLbl;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;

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
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            this._valueTextBox = new DevExpress.XtraEditors.TextEdit();
            this._propertyNameLbl = new DevExpress.XtraLayout.LayoutControlItem();
            this.stackPanel1 = new DevExpress.Utils.Layout.StackPanel();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this._okBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._valueTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._propertyNameLbl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stackPanel1)).BeginInit();
            ((DevExpress.Utils.Layout.XtraLayoutPanelBase)(this.stackPanel1)).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.Controls.Add(this.stackPanel1);
            this.layoutControl1.Controls.Add(this._valueTextBox);
            this.layoutControl1.Dock = DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(381, 69);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this._propertyNameLbl,
            this.layoutControlItem2});
            this.Root.Name = "Root";
            this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 10, 10, 0);
            this.Root.Size = new System.Drawing.Size(381, 69);
            this.Root.TextVisible = false;
            // 
            // dxErrorProvider
            // 
            this.dxErrorProvider.ContainerControl = this;
            // 
            // _valueTextBox
            // 
            this._valueTextBox.CausesValidation = false;
            this._valueTextBox.Location = new System.Drawing.Point(66, 12);
            this._valueTextBox.Name = "_valueTextBox";
            this._valueTextBox.Size = new System.Drawing.Size(303, 20);
            this._valueTextBox.StyleController = this.layoutControl1;
            this._valueTextBox.TabIndex = 4;
            this._valueTextBox.EditValueChanged += new System.EventHandler(this.OnTextBox_EditValueChanged);
            // 
            // _propertyNameLbl
            // 
            this._propertyNameLbl.Control = this._valueTextBox;
            this._propertyNameLbl.Location = new System.Drawing.Point(0, 0);
            this._propertyNameLbl.Name = "_propertyNameLbl";
            this._propertyNameLbl.Size = new System.Drawing.Size(361, 24);
            this._propertyNameLbl.Text = "Property";
            this._propertyNameLbl.TextSize = new System.Drawing.Size(42, 13);
            // 
            // stackPanel1
            // 
            this.stackPanel1.Controls.Add(this._cancelBtn);
            this.stackPanel1.Controls.Add(this._okBtn);
            this.stackPanel1.LayoutDirection = DevExpress.Utils.Layout.StackPanelLayoutDirection.LeftToRight;
            this.stackPanel1.Location = new System.Drawing.Point(12, 36);
            this.stackPanel1.Name = "stackPanel1";
            this.stackPanel1.Size = new System.Drawing.Size(357, 31);
            this.stackPanel1.TabIndex = 5;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.stackPanel1;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(361, 35);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // _okBtn
            // 
            this._okBtn.Location = new System.Drawing.Point(198, 4);
            this._okBtn.Name = "_okBtn";
            this._okBtn.Size = new System.Drawing.Size(75, 23);
            this._okBtn.TabIndex = 0;
            this._okBtn.Text = "Ok";
            this._okBtn.Click += new System.EventHandler(this.OnOkBtn_Click);
            // 
            // _cancelBtn
            // 
            this._cancelBtn.Location = new System.Drawing.Point(279, 4);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(75, 23);
            this._cancelBtn.TabIndex = 1;
            this._cancelBtn.Text = "Cancel";
            this._cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
            // 
            // ReportDataEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(381, 69);
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.HelpButton = true;
            this.Name = "ReportDataEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Report data editor";
            this.KeyPreview = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._valueTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._propertyNameLbl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stackPanel1)).EndInit();
            ((DevExpress.Utils.Layout.XtraLayoutPanelBase)(this.stackPanel1)).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
