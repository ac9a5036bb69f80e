namespace FenroNor.PlantSpecDriven
{
    using System;

    using FenroNor.PlantSpecDrivenCommon;

    partial class MultiPartSelectionForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel _lpPartSelection;
        private DevExpress.XtraEditors.SimpleButton _assignBtn;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;
       
        private ObjectDescriptionUserControl _objectDescriptionUserControl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.CheckEdit _doNotShowAgain_CheckEdit;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiPartSelectionForm));
            this._lpPartSelection = new System.Windows.Forms.TableLayoutPanel();
            this._assignBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this._objectDescriptionUserControl = new ObjectDescriptionUserControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._doNotShowAgain_CheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._doNotShowAgain_CheckEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _lpPartSelection
            // 
            this._lpPartSelection.ColumnCount = 1;
            this.tableLayoutPanel1.SetColumnSpan(this._lpPartSelection, 4);
            this._lpPartSelection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._lpPartSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpPartSelection.Location = new System.Drawing.Point(0, 31);
            this._lpPartSelection.Margin = new System.Windows.Forms.Padding(0);
            this._lpPartSelection.Name = "_lpPartSelection";
            this._lpPartSelection.RowCount = 1;
            this._lpPartSelection.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._lpPartSelection.Size = new System.Drawing.Size(511, 254);
            this._lpPartSelection.TabIndex = 0;
            // 
            // _assignBtn
            // 
            this._assignBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._assignBtn.Location = new System.Drawing.Point(272, 290);
            this._assignBtn.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this._assignBtn.Name = "_assignBtn";
            this._assignBtn.Size = new System.Drawing.Size(117, 23);
            this._assignBtn.TabIndex = 1;
            this._assignBtn.Text = "ResXX:Assign";
            this._assignBtn.Click += new System.EventHandler(this.OnAssignBtn_Click);
            // 
            // _cancelBtn
            // 
            this._cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cancelBtn.Location = new System.Drawing.Point(394, 290);
            this._cancelBtn.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(117, 23);
            this._cancelBtn.TabIndex = 2;
            this._cancelBtn.Text = "ResXX:Cancel";
            this._cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
            // 
            // _objectDescriptionUserControl
            // 
            this._objectDescriptionUserControl.AutoSize = true;
            this._objectDescriptionUserControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.SetColumnSpan(this._objectDescriptionUserControl, 4);
            this._objectDescriptionUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._objectDescriptionUserControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._objectDescriptionUserControl.Location = new System.Drawing.Point(0, 0);
            this._objectDescriptionUserControl.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._objectDescriptionUserControl.Name = "_objectDescriptionUserControl";
            this._objectDescriptionUserControl.Size = new System.Drawing.Size(511, 26);
            this._objectDescriptionUserControl.TabIndex = 3;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this._doNotShowAgain_CheckEdit, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._objectDescriptionUserControl, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._assignBtn, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this._cancelBtn, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this._lpPartSelection, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(511, 320);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // _doNotShowAgain_CheckEdit
            // 
            this._doNotShowAgain_CheckEdit.AutoSizeInLayoutControl = true;
            this._doNotShowAgain_CheckEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._doNotShowAgain_CheckEdit.Location = new System.Drawing.Point(0, 290);
            this._doNotShowAgain_CheckEdit.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this._doNotShowAgain_CheckEdit.Name = "_doNotShowAgain_CheckEdit";
            this._doNotShowAgain_CheckEdit.Properties.AutoWidth = true;
            this._doNotShowAgain_CheckEdit.Properties.Caption = "ResXX:Do not show this message again";
            this._doNotShowAgain_CheckEdit.Size = new System.Drawing.Size(210, 23);
            this._doNotShowAgain_CheckEdit.TabIndex = 8;
            this._doNotShowAgain_CheckEdit.CheckedChanged += new System.EventHandler(this.OnDoNotShowAgain_CheckEdit_CheckedChanged);
            // 
            // MultiPartSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(531, 340);
            this.Controls.Add(this.tableLayoutPanel1);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "MultiPartSelectionForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "AutoPipe";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMultiPartSelectionForm_FormClosing);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnMultiPartSelectionForm_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnMultiPartSelectionForm_HelpRequested);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._doNotShowAgain_CheckEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
