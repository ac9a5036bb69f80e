namespace FenroNor.PlantCommonUI
{
	partial class RelationshipTypeOwnerOwnedSelectionForm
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
			this._btnOk = new DevExpress.XtraEditors.SimpleButton();
			this._btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._pnlHeader = new DevExpress.XtraEditors.PanelControl();
			this._tlpHeader = new System.Windows.Forms.TableLayoutPanel();
			this._imgHeader = new DevExpress.XtraEditors.LabelControl();
			this._lbMainInstruction = new DevExpress.XtraEditors.LabelControl();
			this._lbContent = new DevExpress.XtraEditors.LabelControl();
			this._tlpMain = new System.Windows.Forms.TableLayoutPanel();
			this._grbOwner = new DevExpress.XtraEditors.GroupControl();
			this._tlvOwner = new DevExpress.XtraTreeList.TreeList();
			this._tlcOwner = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._grbOwned = new DevExpress.XtraEditors.GroupControl();
			this._tlvOwned = new DevExpress.XtraTreeList.TreeList();
			this._tlcOwned = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._lblFooter = new DevExpress.XtraEditors.LabelControl();
			this._mainTableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pnlHeader)).BeginInit();
			this._pnlHeader.SuspendLayout();
			this._tlpHeader.SuspendLayout();
			this._tlpMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._grbOwner)).BeginInit();
			this._grbOwner.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._tlvOwner)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._grbOwned)).BeginInit();
			this._grbOwned.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._tlvOwned)).BeginInit();
			this.SuspendLayout();
			// 
			// _btnOk
			// 
			this._btnOk.AutoSize = false;
			this._btnOk.Dock = System.Windows.Forms.DockStyle.Fill;
			this._btnOk.Location = new System.Drawing.Point(218, 0);
			this._btnOk.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this._btnOk.MinimumSize = new System.Drawing.Size(100, 23);
			this._btnOk.Name = "_btnOk";
			this._btnOk.Size = new System.Drawing.Size(100, 23);
			this._btnOk.TabIndex = 0;
			this._btnOk.Text = "ResXX:OK";
			this._btnOk.Click += new System.EventHandler(this.OnOkBtn_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.AutoSize = false;
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._btnCancel.Location = new System.Drawing.Point(328, 0);
			this._btnCancel.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
			this._btnCancel.MinimumSize = new System.Drawing.Size(100, 23);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(100, 23);
			this._btnCancel.TabIndex = 1;
			this._btnCancel.Text = "ResXX:Cancel";
			this._btnCancel.Click += new System.EventHandler(this.OnCancelBtn_Click);
			// 
			// _mainTableLayoutPanel
			// 
			this._mainTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._mainTableLayoutPanel.ColumnCount = 2;
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._mainTableLayoutPanel.Controls.Add(this._pnlHeader, 0, 0);
			this._mainTableLayoutPanel.Controls.Add(this._tlpMain, 0, 2);
			this._mainTableLayoutPanel.Controls.Add(this._grbOwner, 0, 1);
			this._mainTableLayoutPanel.Controls.Add(this._grbOwned, 1, 1);
			this._mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._mainTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
			this._mainTableLayoutPanel.RowCount = 3;
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._mainTableLayoutPanel.Size = new System.Drawing.Size(448, 408);
			this._mainTableLayoutPanel.TabIndex = 6;
            // 
            // _pnlHeader
            // 
            this._pnlHeader.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this._pnlHeader.Appearance.Options.UseBackColor = true;
            this._pnlHeader.AutoSize = true;
            this._pnlHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._pnlHeader.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._mainTableLayoutPanel.SetColumnSpan(this._pnlHeader, 2);
            this._pnlHeader.Controls.Add(this._tlpHeader);
            this._pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pnlHeader.Location = new System.Drawing.Point(0, 0);
            this._pnlHeader.Margin = new System.Windows.Forms.Padding(0);
            this._pnlHeader.Name = "_pnlHeader";
            this._pnlHeader.Size = new System.Drawing.Size(448, 84);
            this._pnlHeader.TabIndex = 10;
            // 
            // _tlpHeader
            // 
            this._tlpHeader.AutoSize = true;
            this._tlpHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpHeader.BackColor = System.Drawing.Color.Transparent;
            this._tlpHeader.ColumnCount = 2;
            this._tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpHeader.Controls.Add(this._imgHeader, 0, 0);
            this._tlpHeader.Controls.Add(this._lbMainInstruction, 1, 0);
            this._tlpHeader.Controls.Add(this._lbContent, 1, 1);
            this._tlpHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpHeader.Location = new System.Drawing.Point(0, 0);
            this._tlpHeader.Margin = new System.Windows.Forms.Padding(0);
            this._tlpHeader.Name = "_tlpHeader";
            this._tlpHeader.Padding = new System.Windows.Forms.Padding(10);
            this._tlpHeader.RowCount = 2;
            this._tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpHeader.Size = new System.Drawing.Size(448, 84);
            this._tlpHeader.TabIndex = 0;
            // 
            // _imgHeader
            // 
            this._imgHeader.Location = new System.Drawing.Point(10, 10);
            this._imgHeader.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this._imgHeader.MaximumSize = new System.Drawing.Size(64, 64);
            this._imgHeader.MinimumSize = new System.Drawing.Size(64, 64);
            this._imgHeader.Name = "_imgHeader";
            this._tlpHeader.SetRowSpan(this._imgHeader, 2);
            this._imgHeader.Size = new System.Drawing.Size(64, 64);
            this._imgHeader.TabIndex = 0;
            this._imgHeader.Text = "ResXX:";
            // 
            // _lbMainInstruction
            // 
            this._lbMainInstruction.AllowHtmlString = true;
            this._lbMainInstruction.Appearance.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lbMainInstruction.Appearance.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._lbMainInstruction.Appearance.Options.UseFont = true;
            this._lbMainInstruction.Appearance.Options.UseForeColor = true;
            this._lbMainInstruction.Appearance.Options.UseTextOptions = true;
            this._lbMainInstruction.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._lbMainInstruction.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._lbMainInstruction.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbMainInstruction.Location = new System.Drawing.Point(84, 10);
            this._lbMainInstruction.LookAndFeel.SkinName = "DevExpress Style";
            this._lbMainInstruction.LookAndFeel.UseDefaultLookAndFeel = false;
            this._lbMainInstruction.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._lbMainInstruction.Name = "_lbMainInstruction";
            this._lbMainInstruction.Size = new System.Drawing.Size(344, 23);
            this._lbMainInstruction.TabIndex = 1;
            this._lbMainInstruction.Text = "ResXX:Define Relationship Type";
            this._lbMainInstruction.UseMnemonic = false;
            // 
            // _lbContent
            // 
            this._lbContent.AllowHtmlString = true;
            this._lbContent.Appearance.Options.UseTextOptions = true;
            this._lbContent.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._lbContent.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._lbContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbContent.Location = new System.Drawing.Point(84, 36);
            this._lbContent.LookAndFeel.SkinName = "DevExpress Style";
            this._lbContent.LookAndFeel.UseDefaultLookAndFeel = false;
            this._lbContent.Margin = new System.Windows.Forms.Padding(0);
            this._lbContent.Name = "_lbContent";
            this._lbContent.Size = new System.Drawing.Size(354, 38);
            this._lbContent.TabIndex = 2;
            this._lbContent.Text = "ResXX:Define new relationships...";
            this._lbContent.UseMnemonic = false;
            // 
            // _tlpMain
            // 
            this._tlpMain.AutoSize = true;
            this._tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpMain.ColumnCount = 3;
            this._mainTableLayoutPanel.SetColumnSpan(this._tlpMain, 2);
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpMain.Controls.Add(this._btnOk, 1, 0);
            this._tlpMain.Controls.Add(this._btnCancel, 2, 0);
            this._tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpMain.Location = new System.Drawing.Point(0, 385);
            this._tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this._tlpMain.Name = "_tlpMain";
            this._tlpMain.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this._tlpMain.RowCount = 1;
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.Size = new System.Drawing.Size(448, 23);
            this._tlpMain.TabIndex = 6;
            // 
            // _grbOwner
            // 
            this._grbOwner.Controls.Add(this._tlvOwner);
            this._grbOwner.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grbOwner.Location = new System.Drawing.Point(10, 94);
            this._grbOwner.Margin = new System.Windows.Forms.Padding(10, 10, 5, 10);
            this._grbOwner.Name = "_grbOwner";
            this._grbOwner.Padding = new System.Windows.Forms.Padding(5);
            this._grbOwner.Size = new System.Drawing.Size(209, 281);
            this._grbOwner.TabIndex = 11;
            this._grbOwner.Text = "ResXX:Owner class:";
            // 
            // _tlvOwner
            // 
            this._tlvOwner.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this._tlcOwner});
            this._tlvOwner.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlvOwner.Location = new System.Drawing.Point(7, 28);
            this._tlvOwner.Margin = new System.Windows.Forms.Padding(0);
            this._tlvOwner.Name = "_tlvOwner";
            this._tlvOwner.OptionsBehavior.Editable = false;
            this._tlvOwner.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._tlvOwner.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFocus;
            this._tlvOwner.OptionsView.ShowColumns = false;
            this._tlvOwner.OptionsView.ShowHorzLines = false;
            this._tlvOwner.OptionsView.ShowIndicator = false;
            this._tlvOwner.OptionsView.ShowVertLines = false;
            this._tlvOwner.Size = new System.Drawing.Size(195, 246);
            this._tlvOwner.TabIndex = 0;
            // 
            // _tlcOwner
            // 
            this._tlcOwner.Caption = "treeListColumn1";
            this._tlcOwner.FieldName = "Owner";
            this._tlcOwner.Name = "_tlcOwner";
            this._tlcOwner.OptionsColumn.AllowEdit = false;
            this._tlcOwner.Visible = true;
            this._tlcOwner.VisibleIndex = 0;
            // 
            // _grbOwned
            // 
            this._grbOwned.Controls.Add(this._tlvOwned);
            this._grbOwned.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grbOwned.Location = new System.Drawing.Point(229, 94);
            this._grbOwned.Margin = new System.Windows.Forms.Padding(5, 10, 10, 10);
            this._grbOwned.Name = "_grbOwned";
            this._grbOwned.Padding = new System.Windows.Forms.Padding(5);
            this._grbOwned.Size = new System.Drawing.Size(209, 281);
            this._grbOwned.TabIndex = 12;
            this._grbOwned.Text = "ResXX:Owned class:";
            // 
            // _tlvOwned
            // 
            this._tlvOwned.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this._tlcOwned});
            this._tlvOwned.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlvOwned.Location = new System.Drawing.Point(7, 28);
            this._tlvOwned.Name = "_tlvOwned";
            this._tlvOwned.OptionsBehavior.Editable = false;
            this._tlvOwned.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._tlvOwned.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFocus;
            this._tlvOwned.OptionsView.ShowColumns = false;
            this._tlvOwned.OptionsView.ShowHorzLines = false;
            this._tlvOwned.OptionsView.ShowIndicator = false;
            this._tlvOwned.OptionsView.ShowVertLines = false;
            this._tlvOwned.Size = new System.Drawing.Size(195, 246);
            this._tlvOwned.TabIndex = 0;
            this._tlvOwned.BeforeFocusNode += new DevExpress.XtraTreeList.BeforeFocusNodeEventHandler(this.OnOwned_BeforeFocusNode);
            this._tlvOwned.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.OnOwned_CustomDrawNodeCell);
            // 
            // _tlcOwned
            // 
            this._tlcOwned.Caption = "treeListColumn2";
            this._tlcOwned.FieldName = "Owned";
            this._tlcOwned.Name = "_tlcOwned";
            this._tlcOwned.OptionsColumn.AllowEdit = false;
            this._tlcOwned.Visible = true;
            this._tlcOwned.VisibleIndex = 0;
            // 
            // _lblFooter
            // 
            this._lblFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._lblFooter.Location = new System.Drawing.Point(0, 402);
            this._lblFooter.Margin = new System.Windows.Forms.Padding(10, 0, 10, 3);
            this._lblFooter.Name = "_lblFooter";
            this._lblFooter.Padding = new System.Windows.Forms.Padding(10, 0, 10, 3);
            this._lblFooter.Size = new System.Drawing.Size(92, 16);
            this._lblFooter.TabIndex = 11;
            this._lblFooter.Text = "ResXX:#99999";
            // 
            // RelationshipTypeOwnerOwnedSelectionForm
            // 
            this.AcceptButton = this._btnOk;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(448, 418);
            this.Controls.Add(this._lblFooter);
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpButton = true;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(450, 300);
            this.Name = "RelationshipTypeOwnerOwnedSelectionForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Relationship type";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.RelationshipTypeForm_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OwnerOwnedSelectionForm_FormClosing);
            this.Load += new System.EventHandler(this.OnOwnerOwnedSelectionForm_Load);
            this.Shown += new System.EventHandler(this.RelationshipTypeOwnerOwnedSelectionForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.RelationshipTypeForm_HelpRequested);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pnlHeader)).EndInit();
            this._pnlHeader.ResumeLayout(false);
            this._pnlHeader.PerformLayout();
            this._tlpHeader.ResumeLayout(false);
            this._tlpHeader.PerformLayout();
            this._tlpMain.ResumeLayout(false);
            this._tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grbOwner)).EndInit();
            this._grbOwner.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tlvOwner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grbOwned)).EndInit();
            this._grbOwned.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tlvOwned)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
        #endregion

        private DevExpress.XtraEditors.SimpleButton _btnOk;
        private DevExpress.XtraEditors.SimpleButton _btnCancel;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _tlpMain;
        private DevExpress.XtraEditors.LabelControl _lblFooter;
        private DevExpress.XtraEditors.PanelControl _pnlHeader;
        private System.Windows.Forms.TableLayoutPanel _tlpHeader;
        private DevExpress.XtraEditors.LabelControl _imgHeader;
        private DevExpress.XtraEditors.LabelControl _lbMainInstruction;
        private DevExpress.XtraEditors.LabelControl _lbContent;
        private DevExpress.XtraEditors.GroupControl _grbOwner;
        private DevExpress.XtraTreeList.TreeList _tlvOwner;
        private DevExpress.XtraEditors.GroupControl _grbOwned;
        private DevExpress.XtraTreeList.TreeList _tlvOwned;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tlcOwner;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tlcOwned;
    }
}
