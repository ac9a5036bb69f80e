using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolResources;
using FenroNor.PlantSpecDriven;

namespace FenroNor.PlantSpecDriven.Controls
{
    partial class FailedBranchSymbolInsertsDlg
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._buttonLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.m_plInfo = new System.Windows.Forms.Panel();
            this._lpInfo = new System.Windows.Forms.TableLayoutPanel();
            this._description = new DevExpress.XtraEditors.LabelControl();
            this._header = new DevExpress.XtraEditors.LabelControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this._grFailedList = new DevExpress.XtraGrid.GridControl();
            this._gvFailedList = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._gridColumnX = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gridColumnY = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gridColumnZ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tableLayoutPanel1.SuspendLayout();
            this._buttonLayoutPanel.SuspendLayout();
            this.m_plInfo.SuspendLayout();
            this._lpInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grFailedList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gvFailedList)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._buttonLayoutPanel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_plInfo, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupControl1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(450, 443);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // _buttonLayoutPanel
            // 
            this._buttonLayoutPanel.AutoSize = true;
            this._buttonLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._buttonLayoutPanel.ColumnCount = 3;
            this._buttonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._buttonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._buttonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._buttonLayoutPanel.Controls.Add(this._btnClose, 2, 0);
            this._buttonLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._buttonLayoutPanel.Location = new System.Drawing.Point(10, 404);
            this._buttonLayoutPanel.Margin = new System.Windows.Forms.Padding(10, 0, 10, 10);
            this._buttonLayoutPanel.Name = "_buttonLayoutPanel";
            this._buttonLayoutPanel.RowCount = 1;
            this._buttonLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._buttonLayoutPanel.Size = new System.Drawing.Size(430, 29);
            this._buttonLayoutPanel.TabIndex = 7;
            // 
            // _btnClose
            // 
            this._btnClose.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this._btnClose.Location = new System.Drawing.Point(352, 3);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(75, 23);
            this._btnClose.TabIndex = 0;
            this._btnClose.Text = "ResXX:Close";
            this._btnClose.Click += new System.EventHandler(this.OnBtnClose_Click);
            // 
            // m_plInfo
            // 
            this.m_plInfo.AutoSize = true;
            this.m_plInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_plInfo.BackColor = System.Drawing.Color.White;
            this.m_plInfo.Controls.Add(this._lpInfo);
            this.m_plInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_plInfo.Location = new System.Drawing.Point(0, 0);
            this.m_plInfo.Margin = new System.Windows.Forms.Padding(0);
            this.m_plInfo.Name = "m_plInfo";
            this.m_plInfo.Size = new System.Drawing.Size(450, 71);
            this.m_plInfo.TabIndex = 6;
            // 
            // _lpInfo
            // 
            this._lpInfo.AutoSize = true;
            this._lpInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpInfo.ColumnCount = 1;
            this._lpInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpInfo.Controls.Add(this._description, 0, 1);
            this._lpInfo.Controls.Add(this._header, 0, 0);
            this._lpInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpInfo.Location = new System.Drawing.Point(0, 0);
            this._lpInfo.Name = "_lpInfo";
            this._lpInfo.Padding = new System.Windows.Forms.Padding(10);
            this._lpInfo.RowCount = 2;
            this._lpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpInfo.Size = new System.Drawing.Size(450, 71);
            this._lpInfo.TabIndex = 0;
            // 
            // _description
            // 
            this._description.Appearance.Options.UseTextOptions = true;
            this._description.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._description.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._description.Dock = System.Windows.Forms.DockStyle.Fill;
            this._description.Location = new System.Drawing.Point(10, 38);
            this._description.Margin = new System.Windows.Forms.Padding(0, 5, 0, 10);
            this._description.Name = "_description";
            this._description.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._description.Size = new System.Drawing.Size(430, 13);
            this._description.TabIndex = 3;
            this._description.Text = "ResXX:For some reasons branch symbols are not connected ...";
            // 
            // _header
            // 
            this._header.Appearance.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._header.Appearance.Options.UseFont = true;
            this._header.Appearance.Options.UseTextOptions = true;
            this._header.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._header.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header.Location = new System.Drawing.Point(13, 10);
            this._header.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this._header.Name = "_header";
            this._header.Size = new System.Drawing.Size(417, 23);
            this._header.TabIndex = 2;
            this._header.Text = "ResXX:Branch Symbols Not Connected";
            // 
            // groupControl1
            // 
            this.groupControl1.AutoSize = true;
            this.groupControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupControl1.Controls.Add(this._grFailedList);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.Location = new System.Drawing.Point(10, 81);
            this.groupControl1.Margin = new System.Windows.Forms.Padding(10);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Padding = new System.Windows.Forms.Padding(3);
            this.groupControl1.Size = new System.Drawing.Size(430, 313);
            this.groupControl1.TabIndex = 8;
            this.groupControl1.Text = "ResXX:Insertion points to check";
            // 
            // _grFailedList
            // 
            this._grFailedList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grFailedList.Location = new System.Drawing.Point(5, 23);
            this._grFailedList.MainView = this._gvFailedList;
            this._grFailedList.Name = "_grFailedList";
            this._grFailedList.Size = new System.Drawing.Size(420, 285);
            this._grFailedList.TabIndex = 0;
            this._grFailedList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gvFailedList});
            // 
            // _gvFailedList
            // 
            this._gvFailedList.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._gridColumnX,
            this._gridColumnY,
            this._gridColumnZ});
            this._gvFailedList.GridControl = this._grFailedList;
            this._gvFailedList.Name = "_gvFailedList";
            this._gvFailedList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._gvFailedList.OptionsView.ColumnAutoWidth = false;
            this._gvFailedList.OptionsView.ShowGroupPanel = false;
            this._gvFailedList.DoubleClick += new System.EventHandler(this.OnFailedList_DoubleClick);
            // 
            // _gridColumnX
            // 
            this._gridColumnX.Caption = "ResXX:X";
            this._gridColumnX.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this._gridColumnX.FieldName = "Position.X";
            this._gridColumnX.Name = "_gridColumnX";
            this._gridColumnX.OptionsColumn.AllowEdit = false;
            this._gridColumnX.OptionsColumn.AllowFocus = false;
            this._gridColumnX.OptionsColumn.AllowMove = false;
            this._gridColumnX.OptionsColumn.AllowShowHide = false;
            this._gridColumnX.OptionsColumn.ReadOnly = true;
            this._gridColumnX.Visible = true;
            this._gridColumnX.VisibleIndex = 0;
            // 
            // _gridColumnY
            // 
            this._gridColumnY.Caption = "ResXX:Y";
            this._gridColumnY.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this._gridColumnY.FieldName = "Position.Y";
            this._gridColumnY.Name = "_gridColumnY";
            this._gridColumnY.OptionsColumn.AllowEdit = false;
            this._gridColumnY.OptionsColumn.AllowFocus = false;
            this._gridColumnY.OptionsColumn.AllowMove = false;
            this._gridColumnY.OptionsColumn.AllowShowHide = false;
            this._gridColumnY.OptionsColumn.ReadOnly = true;
            this._gridColumnY.Visible = true;
            this._gridColumnY.VisibleIndex = 1;
            // 
            // _gridColumnZ
            // 
            this._gridColumnZ.Caption = "ResXX:Z";
            this._gridColumnZ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this._gridColumnZ.FieldName = "Position.Z";
            this._gridColumnZ.Name = "_gridColumnZ";
            this._gridColumnZ.OptionsColumn.AllowEdit = false;
            this._gridColumnZ.OptionsColumn.AllowFocus = false;
            this._gridColumnZ.OptionsColumn.AllowMove = false;
            this._gridColumnZ.OptionsColumn.AllowShowHide = false;
            this._gridColumnZ.OptionsColumn.ReadOnly = true;
            this._gridColumnZ.Visible = true;
            this._gridColumnZ.VisibleIndex = 2;
            // 
            // FailedBranchSymbolInsertsDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 443);
            this.Controls.Add(this.tableLayoutPanel1);
            this.HelpButton = true;
            this.Name = "FailedBranchSymbolInsertsDlg";
            this.Text = "ResXX:FailedBranchSymbolInsertsDlg";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFailedBranchSymbolInsertsDlg_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this._buttonLayoutPanel.ResumeLayout(false);
            this.m_plInfo.ResumeLayout(false);
            this.m_plInfo.PerformLayout();
            this._lpInfo.ResumeLayout(false);
            this._lpInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._grFailedList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gvFailedList)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel _buttonLayoutPanel;
        private DevExpress.XtraEditors.SimpleButton _btnClose;
        private System.Windows.Forms.Panel m_plInfo;
        private System.Windows.Forms.TableLayoutPanel _lpInfo;
        private DevExpress.XtraEditors.LabelControl _description;
        private DevExpress.XtraEditors.LabelControl _header;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraGrid.GridControl _grFailedList;
        private DevExpress.XtraGrid.Views.Grid.GridView _gvFailedList;
        private DevExpress.XtraGrid.Columns.GridColumn _gridColumnX;
        private DevExpress.XtraGrid.Columns.GridColumn _gridColumnY;
        private DevExpress.XtraGrid.Columns.GridColumn _gridColumnZ;


    }
}
