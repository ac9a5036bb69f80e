namespace FenroNor.PlantSpecDrivenCommon
{
    partial class DrawingOpenModeForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._switchBtn = new DevExpress.XtraEditors.SimpleButton();
            this._openReadOnlyBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._iconPicBox = new System.Windows.Forms.PictureBox();
            this._msgLbl = new System.Windows.Forms.Label();
            this._tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._iconPicBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 5;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 41F));
            this._tableLayoutPanel.Controls.Add(this._switchBtn, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._openReadOnlyBtn, 2, 2);
            this._tableLayoutPanel.Controls.Add(this._cancelBtn, 3, 2);
            this._tableLayoutPanel.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 4;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(427, 124);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _switchBtn
            // 
            this._switchBtn.AutoSize = false;
            this._switchBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._switchBtn.Location = new System.Drawing.Point(23, 88);
            this._switchBtn.MinimumSize = new System.Drawing.Size(100, 0);
            this._switchBtn.Name = "_switchBtn";
            this._switchBtn.Size = new System.Drawing.Size(116, 23);
            this._switchBtn.TabIndex = 2;
            this._switchBtn.Text = "Switch";
            this._switchBtn.Click += new System.EventHandler(this.OnSwitchBtn_Click);
            // 
            // _openReadOnlyBtn
            // 
            this._openReadOnlyBtn.AutoSize = false;
            this._openReadOnlyBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._openReadOnlyBtn.Location = new System.Drawing.Point(145, 88);
            this._openReadOnlyBtn.MinimumSize = new System.Drawing.Size(100, 0);
            this._openReadOnlyBtn.Name = "_openReadOnlyBtn";
            this._openReadOnlyBtn.Size = new System.Drawing.Size(116, 23);
            this._openReadOnlyBtn.TabIndex = 3;
            this._openReadOnlyBtn.Text = "Open Read-only";
            this._openReadOnlyBtn.Click += new System.EventHandler(this.OnOpenReadOnlyBtn_Click);
            // 
            // _cancelBtn
            // 
            this._cancelBtn.AutoSize = false;
            this._cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cancelBtn.Location = new System.Drawing.Point(267, 88);
            this._cancelBtn.MinimumSize = new System.Drawing.Size(100, 0);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(116, 23);
            this._cancelBtn.TabIndex = 4;
            this._cancelBtn.Text = "Cancel";
            this._cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 4;
            this._tableLayoutPanel.SetColumnSpan(this.tableLayoutPanel1, 5);
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this._iconPicBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._msgLbl, 2, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(427, 75);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // _iconPicBox
            // 
            this._iconPicBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iconPicBox.Location = new System.Drawing.Point(23, 8);
            this._iconPicBox.Name = "_iconPicBox";
            this._iconPicBox.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this._iconPicBox.Size = new System.Drawing.Size(44, 59);
            this._iconPicBox.TabIndex = 5;
            this._iconPicBox.TabStop = false;
            // 
            // _msgLbl
            // 
            this._msgLbl.AutoSize = true;
            this._msgLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._msgLbl.Location = new System.Drawing.Point(73, 5);
            this._msgLbl.Name = "_msgLbl";
            this._msgLbl.Size = new System.Drawing.Size(331, 65);
            this._msgLbl.TabIndex = 0;
            this._msgLbl.Text = "Message";
            this._msgLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DrawingOpenModeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(427, 124);
            this.Controls.Add(this._tableLayoutPanel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DrawingOpenModeForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PlantSpecDriven";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnDrawingOpenModeForm_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnDrawingOpenModeForm_HelpRequested);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._iconPicBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private DevExpress.XtraEditors.SimpleButton _switchBtn;
        private DevExpress.XtraEditors.SimpleButton _openReadOnlyBtn;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;
        private System.Windows.Forms.Label _msgLbl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.PictureBox _iconPicBox;
    }
}
