namespace FenroNor.PlantReporter
{
    partial class ExportResultsForm
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportResultsForm));
            this.m_okBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_descriptionLbl = new DevExpress.XtraEditors.LabelControl();
            this.m_exportsListBox = new DevExpress.XtraEditors.ListBoxControl();
            this.m_mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_iconPicBox = new DevExpress.XtraEditors.PictureEdit();
            this.m_mainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconPicBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_okBtn
            // 
            this.m_okBtn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom;
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_okBtn, 2);
            this.m_okBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_okBtn.Location = new System.Drawing.Point(188, 220);
            this.m_okBtn.Name = "m_okBtn";
            this.m_okBtn.Size = new System.Drawing.Size(75, 23);
            this.m_okBtn.TabIndex = 2;
            this.m_okBtn.Text = "OK";
            this.m_okBtn.Click += new System.EventHandler(this.OnOKBtn_Click);
            // 
            // m_descriptionLbl
            // 
            this.m_descriptionLbl.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.m_descriptionLbl.Appearance.Options.UseFont = true;
            this.m_descriptionLbl.Appearance.Options.UseTextOptions = true;
            this.m_descriptionLbl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.m_descriptionLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.m_descriptionLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_descriptionLbl.Location = new System.Drawing.Point(56, 12);
            this.m_descriptionLbl.Name = "m_descriptionLbl";
            this.m_descriptionLbl.Size = new System.Drawing.Size(377, 32);
            this.m_descriptionLbl.TabIndex = 1;
            this.m_descriptionLbl.Text = "Description";
            // 
            // m_exportsListBox
            // 
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_exportsListBox, 2);
            this.m_exportsListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_exportsListBox.Location = new System.Drawing.Point(18, 50);
            this.m_exportsListBox.Name = "m_exportsListBox";
            this.m_exportsListBox.Size = new System.Drawing.Size(415, 164);
            this.m_exportsListBox.TabIndex = 0;
            this.m_exportsListBox.SelectionMode = System.Windows.Forms.SelectionMode.One;
            this.m_exportsListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnExportsListBox_MouseDoubleClick);
            // 
            // m_mainTableLayoutPanel
            // 
            this.m_mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_mainTableLayoutPanel.ColumnCount = 4;
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.m_mainTableLayoutPanel.Controls.Add(this.m_exportsListBox, 1, 2);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_descriptionLbl, 2, 1);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_okBtn, 1, 3);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_iconPicBox, 1, 1);
            this.m_mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_mainTableLayoutPanel.Name = "m_mainTableLayoutPanel";
            this.m_mainTableLayoutPanel.RowCount = 4;
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 9F));
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.Size = new System.Drawing.Size(451, 246);
            this.m_mainTableLayoutPanel.TabIndex = 1;
            // 
            // m_iconPicBox
            // 
            this.m_iconPicBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_iconPicBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_iconPicBox.EditValue = resources.GetObject("m_iconPicBox.EditValue");
            this.m_iconPicBox.Location = new System.Drawing.Point(18, 12);
            this.m_iconPicBox.Name = "m_iconPicBox";
            this.m_iconPicBox.Properties.AllowFocused = false;
            this.m_iconPicBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.m_iconPicBox.Properties.Appearance.Options.UseBackColor = true;
            this.m_iconPicBox.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_iconPicBox.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.m_iconPicBox.Size = new System.Drawing.Size(32, 32);
            this.m_iconPicBox.TabIndex = 5;
            // 
            // ExportResultsForm
            // 
            this.AcceptButton = this.m_okBtn;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_okBtn;
            this.ClientSize = new System.Drawing.Size(451, 246);
            this.Controls.Add(this.m_mainTableLayoutPanel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.IconOptions.ShowIcon = false;
            this.HelpButton = true;
            this.MinimumSize = new System.Drawing.Size(350, 39);
            this.Name = "ExportResultsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Results";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnExportResultsForm_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnExportResultsForm_HelpButtonClicked);
            this.m_mainTableLayoutPanel.ResumeLayout(false);
            this.m_mainTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconPicBox.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton m_okBtn;
        private System.Windows.Forms.TableLayoutPanel m_mainTableLayoutPanel;
        private DevExpress.XtraEditors.ListBoxControl m_exportsListBox;
        private DevExpress.XtraEditors.LabelControl m_descriptionLbl;
        private DevExpress.XtraEditors.PictureEdit m_iconPicBox;
    }
}
