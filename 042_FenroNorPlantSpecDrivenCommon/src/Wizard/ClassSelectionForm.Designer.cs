namespace FenroNor.PlantSpecDrivenCommon.Wizard
{
    partial class ClassSelectionForm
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
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._selectClassLbl = new System.Windows.Forms.Label();
            this._classesTreeView = new System.Windows.Forms.TreeView();
            this._selectedClassLbl = new System.Windows.Forms.Label();
            this._selectedClassNameTextBox = new System.Windows.Forms.TextBox();
            this._btnsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._okBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this._tableLayoutPanel.SuspendLayout();
            this._btnsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 4;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Controls.Add(this._selectClassLbl, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._classesTreeView, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._selectedClassLbl, 1, 3);
            this._tableLayoutPanel.Controls.Add(this._selectedClassNameTextBox, 2, 3);
            this._tableLayoutPanel.Controls.Add(this._btnsTableLayoutPanel, 1, 5);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 7;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(459, 439);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _selectClassLbl
            // 
            this._selectClassLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._selectClassLbl, 2);
            this._selectClassLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selectClassLbl.Location = new System.Drawing.Point(23, 20);
            this._selectClassLbl.Name = "_selectClassLbl";
            this._selectClassLbl.Size = new System.Drawing.Size(413, 13);
            this._selectClassLbl.TabIndex = 0;
            this._selectClassLbl.Text = "Select Class:";
            // 
            // _classesTreeView
            // 
            this._tableLayoutPanel.SetColumnSpan(this._classesTreeView, 2);
            this._classesTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._classesTreeView.Location = new System.Drawing.Point(23, 36);
            this._classesTreeView.Name = "_classesTreeView";
            this._classesTreeView.Size = new System.Drawing.Size(413, 319);
            this._classesTreeView.TabIndex = 1;
            this._classesTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnClassesTreeView_BeforeExpand);
            this._classesTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnClassesTreeView_AfterSelect);
            // 
            // _selectedClassLbl
            // 
            this._selectedClassLbl.AutoSize = true;
            this._selectedClassLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selectedClassLbl.Location = new System.Drawing.Point(23, 358);
            this._selectedClassLbl.Name = "_selectedClassLbl";
            this._selectedClassLbl.Size = new System.Drawing.Size(80, 26);
            this._selectedClassLbl.TabIndex = 2;
            this._selectedClassLbl.Text = "Selected Class:";
            this._selectedClassLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _selectedClassNameTextBox
            // 
            this._selectedClassNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selectedClassNameTextBox.Location = new System.Drawing.Point(109, 361);
            this._selectedClassNameTextBox.Name = "_selectedClassNameTextBox";
            this._selectedClassNameTextBox.ReadOnly = true;
            this._selectedClassNameTextBox.Size = new System.Drawing.Size(327, 20);
            this._selectedClassNameTextBox.TabIndex = 3;
            // 
            // _btnsTableLayoutPanel
            // 
            this._btnsTableLayoutPanel.AutoSize = true;
            this._btnsTableLayoutPanel.ColumnCount = 5;
            this._tableLayoutPanel.SetColumnSpan(this._btnsTableLayoutPanel, 2);
            this._btnsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._btnsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._btnsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._btnsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._btnsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._btnsTableLayoutPanel.Controls.Add(this._okBtn, 1, 0);
            this._btnsTableLayoutPanel.Controls.Add(this._cancelBtn, 3, 0);
            this._btnsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnsTableLayoutPanel.Location = new System.Drawing.Point(23, 397);
            this._btnsTableLayoutPanel.Name = "_btnsTableLayoutPanel";
            this._btnsTableLayoutPanel.RowCount = 1;
            this._btnsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._btnsTableLayoutPanel.Size = new System.Drawing.Size(413, 29);
            this._btnsTableLayoutPanel.TabIndex = 4;
            // 
            // _okBtn
            // 
            this._okBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._okBtn.Location = new System.Drawing.Point(68, 3);
            this._okBtn.Name = "_okBtn";
            this._okBtn.Size = new System.Drawing.Size(120, 23);
            this._okBtn.TabIndex = 0;
            this._okBtn.Text = "OK";
            this._okBtn.Click += new System.EventHandler(this.OnOkBtn_Click);
            // 
            // _cancelBtn
            // 
            this._cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cancelBtn.Location = new System.Drawing.Point(224, 3);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(120, 23);
            this._cancelBtn.TabIndex = 1;
            this._cancelBtn.Text = "Cancel";
            this._cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
            // 
            // ClassSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(459, 439);
            this.Controls.Add(this._tableLayoutPanel);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClassSelectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PlantSpecDriven";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnClassSelectionForm_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnClassSelectionForm_HelpRequested);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._btnsTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _selectClassLbl;
        private System.Windows.Forms.TreeView _classesTreeView;
        private System.Windows.Forms.Label _selectedClassLbl;
        private System.Windows.Forms.TextBox _selectedClassNameTextBox;
        private System.Windows.Forms.TableLayoutPanel _btnsTableLayoutPanel;
        private DevExpress.XtraEditors.SimpleButton _okBtn;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;
    }
}
