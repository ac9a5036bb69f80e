namespace FenroNor.PlantSyncCommon
{
	partial class OrthoDWGSyncInfoEditor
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this._mainGroupBox = new DevExpress.XtraEditors.GroupControl();
			this._lblOrthoStyleDefaults = new DevExpress.XtraEditors.LabelControl();
			this._chkOverwriteHiddenLines = new DevExpress.XtraEditors.CheckEdit();
			this._chkOverwriteElbowCenterline = new DevExpress.XtraEditors.CheckEdit();
			this._chkOverwriteOffsetLocation = new DevExpress.XtraEditors.CheckEdit();
			this._chkOverwriteOrthoGeneration = new DevExpress.XtraEditors.CheckEdit();
			this._lblTitleBlockDisplay = new DevExpress.XtraEditors.LabelControl();
			this._chkOverwriteOrthoBOMConfig = new DevExpress.XtraEditors.CheckEdit();
			this._chkOverwriteOrthoDrawingTemplate = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).BeginInit();
			this._mainGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._chkOverwriteHiddenLines.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._chkOverwriteElbowCenterline.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._chkOverwriteOffsetLocation.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._chkOverwriteOrthoGeneration.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._chkOverwriteOrthoBOMConfig.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._chkOverwriteOrthoDrawingTemplate.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _mainGroupBox
			// 
			this._mainGroupBox.Controls.Add(this._lblOrthoStyleDefaults);
			this._mainGroupBox.Controls.Add(this._chkOverwriteHiddenLines);
			this._mainGroupBox.Controls.Add(this._chkOverwriteElbowCenterline);
			this._mainGroupBox.Controls.Add(this._chkOverwriteOffsetLocation);
			this._mainGroupBox.Controls.Add(this._chkOverwriteOrthoGeneration);
			this._mainGroupBox.Controls.Add(this._lblTitleBlockDisplay);
			this._mainGroupBox.Controls.Add(this._chkOverwriteOrthoBOMConfig);
			this._mainGroupBox.Controls.Add(this._chkOverwriteOrthoDrawingTemplate);
			this._mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainGroupBox.Location = new System.Drawing.Point(0, 0);
			this._mainGroupBox.Name = "_mainGroupBox";
			this._mainGroupBox.Size = new System.Drawing.Size(340, 220);
			this._mainGroupBox.TabIndex = 0;
			this._mainGroupBox.Text = "Ortho DWG Settings";
			// 
			// _lblOrthoStyleDefaults
			// 
			this._lblOrthoStyleDefaults.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this._lblOrthoStyleDefaults.Appearance.Options.UseFont = true;
			this._lblOrthoStyleDefaults.Location = new System.Drawing.Point(10, 30);
			this._lblOrthoStyleDefaults.Name = "_lblOrthoStyleDefaults";
			this._lblOrthoStyleDefaults.Size = new System.Drawing.Size(158, 13);
			this._lblOrthoStyleDefaults.TabIndex = 0;
			this._lblOrthoStyleDefaults.Text = "Ortho Style Default Settings";
			// 
			// _chkOverwriteHiddenLines
			// 
			this._chkOverwriteHiddenLines.Location = new System.Drawing.Point(25, 50);
			this._chkOverwriteHiddenLines.Name = "_chkOverwriteHiddenLines";
			this._chkOverwriteHiddenLines.Properties.Caption = "Overwrite Hidden Lines setting";
			this._chkOverwriteHiddenLines.Size = new System.Drawing.Size(310, 20);
			this._chkOverwriteHiddenLines.TabIndex = 1;
			this._chkOverwriteHiddenLines.CheckedChanged += new System.EventHandler(this.OnOverwriteHiddenLines_CheckedChanged);
			// 
			// _chkOverwriteElbowCenterline
			// 
			this._chkOverwriteElbowCenterline.Location = new System.Drawing.Point(25, 70);
			this._chkOverwriteElbowCenterline.Name = "_chkOverwriteElbowCenterline";
			this._chkOverwriteElbowCenterline.Properties.Caption = "Overwrite Elbow Centerline setting";
			this._chkOverwriteElbowCenterline.Size = new System.Drawing.Size(310, 20);
			this._chkOverwriteElbowCenterline.TabIndex = 2;
			this._chkOverwriteElbowCenterline.CheckedChanged += new System.EventHandler(this.OnOverwriteElbowCenterline_CheckedChanged);
			// 
			// _chkOverwriteOffsetLocation
			// 
			this._chkOverwriteOffsetLocation.Location = new System.Drawing.Point(25, 90);
			this._chkOverwriteOffsetLocation.Name = "_chkOverwriteOffsetLocation";
			this._chkOverwriteOffsetLocation.Properties.Caption = "Overwrite Offset location settings";
			this._chkOverwriteOffsetLocation.Size = new System.Drawing.Size(310, 20);
			this._chkOverwriteOffsetLocation.TabIndex = 3;
			this._chkOverwriteOffsetLocation.CheckedChanged += new System.EventHandler(this.OnOverwriteOffsetLocation_CheckedChanged);
			// 
			// _chkOverwriteOrthoGeneration
			// 
			this._chkOverwriteOrthoGeneration.Location = new System.Drawing.Point(25, 110);
			this._chkOverwriteOrthoGeneration.Name = "_chkOverwriteOrthoGeneration";
			this._chkOverwriteOrthoGeneration.Properties.Caption = "Overwrite Ortho Generation settings";
			this._chkOverwriteOrthoGeneration.Size = new System.Drawing.Size(310, 20);
			this._chkOverwriteOrthoGeneration.TabIndex = 4;
			this._chkOverwriteOrthoGeneration.CheckedChanged += new System.EventHandler(this.OnOverwriteOrthoGeneration_CheckedChanged);
			// 
			// _lblTitleBlockDisplay
			// 
			this._lblTitleBlockDisplay.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this._lblTitleBlockDisplay.Appearance.Options.UseFont = true;
			this._lblTitleBlockDisplay.Location = new System.Drawing.Point(10, 140);
			this._lblTitleBlockDisplay.Name = "_lblTitleBlockDisplay";
			this._lblTitleBlockDisplay.Size = new System.Drawing.Size(126, 13);
			this._lblTitleBlockDisplay.TabIndex = 5;
			this._lblTitleBlockDisplay.Text = "Title Block and Display";
			// 
			// _chkOverwriteOrthoBOMConfig
			// 
			this._chkOverwriteOrthoBOMConfig.Location = new System.Drawing.Point(25, 160);
			this._chkOverwriteOrthoBOMConfig.Name = "_chkOverwriteOrthoBOMConfig";
			this._chkOverwriteOrthoBOMConfig.Properties.Caption = "Overwrite Ortho BOM Configuration";
			this._chkOverwriteOrthoBOMConfig.Size = new System.Drawing.Size(310, 20);
			this._chkOverwriteOrthoBOMConfig.TabIndex = 6;
			this._chkOverwriteOrthoBOMConfig.CheckedChanged += new System.EventHandler(this.OnOverwriteOrthoBOMConfig_CheckedChanged);
			// 
			// _chkOverwriteOrthoDrawingTemplate
			// 
			this._chkOverwriteOrthoDrawingTemplate.Location = new System.Drawing.Point(25, 180);
			this._chkOverwriteOrthoDrawingTemplate.Name = "_chkOverwriteOrthoDrawingTemplate";
			this._chkOverwriteOrthoDrawingTemplate.Properties.Caption = "Overwrite Ortho Drawing Template";
			this._chkOverwriteOrthoDrawingTemplate.Size = new System.Drawing.Size(310, 20);
			this._chkOverwriteOrthoDrawingTemplate.TabIndex = 7;
			this._chkOverwriteOrthoDrawingTemplate.CheckedChanged += new System.EventHandler(this.OnOverwriteOrthoDrawingTemplate_CheckedChanged);
			// 
			// OrthoDWGSyncInfoEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._mainGroupBox);
			this.DoubleBuffered = true;
			this.Name = "OrthoDWGSyncInfoEditor";
			this.Size = new System.Drawing.Size(340, 220);
			((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).EndInit();
			this._mainGroupBox.ResumeLayout(false);
			this._mainGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._chkOverwriteHiddenLines.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._chkOverwriteElbowCenterline.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._chkOverwriteOffsetLocation.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._chkOverwriteOrthoGeneration.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._chkOverwriteOrthoBOMConfig.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._chkOverwriteOrthoDrawingTemplate.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private DevExpress.XtraEditors.GroupControl _mainGroupBox;
		private DevExpress.XtraEditors.LabelControl _lblOrthoStyleDefaults;
		private DevExpress.XtraEditors.CheckEdit _chkOverwriteHiddenLines;
		private DevExpress.XtraEditors.CheckEdit _chkOverwriteElbowCenterline;
		private DevExpress.XtraEditors.CheckEdit _chkOverwriteOffsetLocation;
		private DevExpress.XtraEditors.CheckEdit _chkOverwriteOrthoGeneration;
		private DevExpress.XtraEditors.LabelControl _lblTitleBlockDisplay;
		private DevExpress.XtraEditors.CheckEdit _chkOverwriteOrthoBOMConfig;
		private DevExpress.XtraEditors.CheckEdit _chkOverwriteOrthoDrawingTemplate;
	}
}
