namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    partial class LinkTypeWizardPage
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.RadioButton _extensionRadioBtn;
        private System.Windows.Forms.RadioButton _sourceRadioBtn;

        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _extensionDescLbl;
        private System.Windows.Forms.Label _sourceDescrLbl;
        private System.Windows.Forms.RadioButton _acadPropsRadioBtn;
        private System.Windows.Forms.Label _acadPropsDescrLbl;
        private System.Windows.Forms.RadioButton _dwgPropsRadioBtn;
        private System.Windows.Forms.Label _dwgPropsDescrLbl;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._extensionRadioBtn = new System.Windows.Forms.RadioButton();
            this._sourceRadioBtn = new System.Windows.Forms.RadioButton();
            this._tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this._extensionDescLbl = new System.Windows.Forms.Label();
            this._sourceDescrLbl = new System.Windows.Forms.Label();
            this._acadPropsRadioBtn = new System.Windows.Forms.RadioButton();
            this._acadPropsDescrLbl = new System.Windows.Forms.Label();
            this._dwgPropsRadioBtn = new System.Windows.Forms.RadioButton();
            this._dwgPropsDescrLbl = new System.Windows.Forms.Label();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            this._extensionRadioBtn.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._extensionRadioBtn, 2);
            this._extensionRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._extensionRadioBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._extensionRadioBtn.Location = new System.Drawing.Point(13, 13);
            this._extensionRadioBtn.Name = "_extensionRadioBtn";
            this._extensionRadioBtn.Size = new System.Drawing.Size(383, 17);
            this._extensionRadioBtn.TabIndex = 0;
            this._extensionRadioBtn.TabStop = true;
            this._extensionRadioBtn.Text = "Extend AutoCAD P&&ID/Plant 3D properties";
            this._extensionRadioBtn.UseVisualStyleBackColor = true;
            this._extensionRadioBtn.CheckedChanged += new System.EventHandler(this.OnLinkTypeRadioBtn_Checked_Changed);

            this._sourceRadioBtn.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._sourceRadioBtn, 2);
            this._sourceRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._sourceRadioBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._sourceRadioBtn.Location = new System.Drawing.Point(13, 55);
            this._sourceRadioBtn.Name = "_sourceRadioBtn";
            this._sourceRadioBtn.Size = new System.Drawing.Size(383, 17);
            this._sourceRadioBtn.TabIndex = 1;
            this._sourceRadioBtn.TabStop = true;
            this._sourceRadioBtn.Text = "Update AutoCAD P&&ID/Plant 3D properties and/or external data";
            this._sourceRadioBtn.UseVisualStyleBackColor = true;
            this._sourceRadioBtn.CheckedChanged += new System.EventHandler(this.OnLinkTypeRadioBtn_Checked_Changed);

            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._extensionRadioBtn, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._extensionDescLbl, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._sourceRadioBtn, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._sourceDescrLbl, 1, 3);
            this._tableLayoutPanel.Controls.Add(this._acadPropsRadioBtn, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._acadPropsDescrLbl, 1, 5);
            this._tableLayoutPanel.Controls.Add(this._dwgPropsRadioBtn, 0, 6);
            this._tableLayoutPanel.Controls.Add(this._dwgPropsDescrLbl, 1, 7);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this._tableLayoutPanel.RowCount = 9;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(409, 221);
            this._tableLayoutPanel.TabIndex = 2;

            this._extensionDescLbl.AutoSize = true;
            this._extensionDescLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._extensionDescLbl.Enabled = false;
            this._extensionDescLbl.Location = new System.Drawing.Point(33, 36);
            this._extensionDescLbl.Margin = new System.Windows.Forms.Padding(3);
            this._extensionDescLbl.Name = "_extensionDescLbl";
            this._extensionDescLbl.Size = new System.Drawing.Size(363, 13);
            this._extensionDescLbl.TabIndex = 2;
            this._extensionDescLbl.Text = "Description";

            this._sourceDescrLbl.AutoSize = true;
            this._sourceDescrLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._sourceDescrLbl.Enabled = false;
            this._sourceDescrLbl.Location = new System.Drawing.Point(33, 78);
            this._sourceDescrLbl.Margin = new System.Windows.Forms.Padding(3);
            this._sourceDescrLbl.Name = "_sourceDescrLbl";
            this._sourceDescrLbl.Size = new System.Drawing.Size(363, 13);
            this._sourceDescrLbl.TabIndex = 3;
            this._sourceDescrLbl.Text = "Description";

            this._acadPropsRadioBtn.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._acadPropsRadioBtn, 2);
            this._acadPropsRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._acadPropsRadioBtn.Location = new System.Drawing.Point(13, 97);
            this._acadPropsRadioBtn.Name = "_acadPropsRadioBtn";
            this._acadPropsRadioBtn.Size = new System.Drawing.Size(383, 17);
            this._acadPropsRadioBtn.TabIndex = 4;
            this._acadPropsRadioBtn.TabStop = true;
            this._acadPropsRadioBtn.Text = "Acad properties";
            this._acadPropsRadioBtn.UseVisualStyleBackColor = true;
            this._acadPropsRadioBtn.CheckedChanged += new System.EventHandler(this.OnLinkTypeRadioBtn_Checked_Changed);

            this._acadPropsDescrLbl.AutoSize = true;
            this._acadPropsDescrLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._acadPropsDescrLbl.Enabled = false;
            this._acadPropsDescrLbl.Location = new System.Drawing.Point(33, 120);
            this._acadPropsDescrLbl.Margin = new System.Windows.Forms.Padding(3);
            this._acadPropsDescrLbl.Name = "_acadPropsDescrLbl";
            this._acadPropsDescrLbl.Size = new System.Drawing.Size(363, 13);
            this._acadPropsDescrLbl.TabIndex = 5;
            this._acadPropsDescrLbl.Text = "Description";

            this._dwgPropsRadioBtn.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._dwgPropsRadioBtn, 2);
            this._dwgPropsRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dwgPropsRadioBtn.Location = new System.Drawing.Point(13, 139);
            this._dwgPropsRadioBtn.Name = "_dwgPropsRadioBtn";
            this._dwgPropsRadioBtn.Size = new System.Drawing.Size(383, 17);
            this._dwgPropsRadioBtn.TabIndex = 6;
            this._dwgPropsRadioBtn.TabStop = true;
            this._dwgPropsRadioBtn.Text = "Drawing properties";
            this._dwgPropsRadioBtn.UseVisualStyleBackColor = true;
            this._dwgPropsRadioBtn.CheckedChanged += new System.EventHandler(this.OnLinkTypeRadioBtn_Checked_Changed);

            this._dwgPropsDescrLbl.AutoSize = true;
            this._dwgPropsDescrLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dwgPropsDescrLbl.Enabled = false;
            this._dwgPropsDescrLbl.Location = new System.Drawing.Point(33, 162);
            this._dwgPropsDescrLbl.Margin = new System.Windows.Forms.Padding(3);
            this._dwgPropsDescrLbl.Name = "_dwgPropsDescrLbl";
            this._dwgPropsDescrLbl.Size = new System.Drawing.Size(363, 13);
            this._dwgPropsDescrLbl.TabIndex = 7;
            this._dwgPropsDescrLbl.Text = "Description";

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "LinkTypeWizardPage";
            this.Size = new System.Drawing.Size(409, 221);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
