namespace FenroNor.PlantSpecDrivenCommon.Wizard.NSdc
{
    partial class WizardPage02_PIDClass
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._classTreeView = new System.Windows.Forms.TreeView();
            this._selectedClassNameLbl = new System.Windows.Forms.Label();
            this._selectedClassLbl = new System.Windows.Forms.Label();
            this._classTypeTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this._pidClassesLbl = new System.Windows.Forms.Label();
            this._tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this._classTypeTableLayoutPanel.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _classTreeView
            // 
            this._tableLayoutPanel.SetColumnSpan(this._classTreeView, 2);
            this._classTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._classTreeView.HideSelection = false;
            this._classTreeView.Location = new System.Drawing.Point(13, 35);
            this._classTreeView.Name = "_classTreeView";
            this._classTreeView.Size = new System.Drawing.Size(342, 324);
            this._classTreeView.TabIndex = 0;
            this._classTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnClassTreeView_AfterSelect);
            // 
            // _selectedClassNameLbl
            // 
            this._selectedClassNameLbl.AutoSize = true;
            this._selectedClassNameLbl.Location = new System.Drawing.Point(98, 365);
            this._selectedClassNameLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._selectedClassNameLbl.Name = "_selectedClassNameLbl";
            this._selectedClassNameLbl.Size = new System.Drawing.Size(0, 13);
            this._selectedClassNameLbl.TabIndex = 3;
            // 
            // _selectedClassLbl
            // 
            this._selectedClassLbl.AutoSize = true;
            this._selectedClassLbl.Location = new System.Drawing.Point(13, 365);
            this._selectedClassLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._selectedClassLbl.Name = "_selectedClassLbl";
            this._selectedClassLbl.Size = new System.Drawing.Size(79, 13);
            this._selectedClassLbl.TabIndex = 2;
            this._selectedClassLbl.Text = "Selected class:";
            // 
            // _classTypeTableLayoutPanel
            // 
            this._classTypeTableLayoutPanel.AutoSize = true;
            this._classTypeTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._classTypeTableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.SetColumnSpan(this._classTypeTableLayoutPanel, 2);
            this._classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 228F));
            this._classTypeTableLayoutPanel.Controls.Add(this._pidClassesLbl, 1, 0);
            this._classTypeTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._classTypeTableLayoutPanel.Location = new System.Drawing.Point(13, 13);
            this._classTypeTableLayoutPanel.Name = "_classTypeTableLayoutPanel";
            this._classTypeTableLayoutPanel.RowCount = 1;
            this._classTypeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._classTypeTableLayoutPanel.Size = new System.Drawing.Size(342, 16);
            this._classTypeTableLayoutPanel.TabIndex = 4;
            // 
            // _pidClassesLbl
            // 
            this._pidClassesLbl.AutoSize = true;
            this._pidClassesLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pidClassesLbl.Location = new System.Drawing.Point(3, 0);
            this._pidClassesLbl.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this._pidClassesLbl.Name = "_pidClassesLbl";
            this._pidClassesLbl.Size = new System.Drawing.Size(108, 13);
            this._pidClassesLbl.TabIndex = 2;
            this._pidClassesLbl.Text = "P&&ID Classes:";
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._classTreeView, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._selectedClassNameLbl, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._selectedClassLbl, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._classTypeTableLayoutPanel, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(368, 402);
            this._tableLayoutPanel.TabIndex = 5;
            // 
            // NsdcPIDClassWizardPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "NsdcPIDClassWizardPage";
            this.Size = new System.Drawing.Size(368, 402);
            this._classTypeTableLayoutPanel.ResumeLayout(false);
            this._classTypeTableLayoutPanel.PerformLayout();
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView _classTreeView;
        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _selectedClassNameLbl;
        private System.Windows.Forms.Label _selectedClassLbl;
        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _classTypeTableLayoutPanel;
        private System.Windows.Forms.Label _pidClassesLbl;
    }
}
