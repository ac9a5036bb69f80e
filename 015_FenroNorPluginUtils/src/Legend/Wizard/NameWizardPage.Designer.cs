using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.Legend.Wizard
{
    internal partial class NameWizardPage
    {
        private IContainer components;
        private Label m_nameLbl;
        private TextBox m_nameTextBox;
        private DBufferedTableLayoutPanel m_tableLayoutPanel;
        private CheckBox _UpdateOnDwgSaveCheckBox;

        private void InitializeComponent()
        {
            this.m_tableLayoutPanel = new DBufferedTableLayoutPanel();
            this._UpdateOnDwgSaveCheckBox = new CheckBox();
            this.m_nameTextBox = new TextBox();
            this.m_nameLbl = new Label();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.ColumnCount = 2;
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.m_tableLayoutPanel.Controls.Add(this._UpdateOnDwgSaveCheckBox, 0, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_nameTextBox, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_nameLbl, 0, 0);
            this.m_tableLayoutPanel.Dock = DockStyle.Fill;
            this.m_tableLayoutPanel.Location = new Point(0, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.Padding = new Padding(10);
            this.m_tableLayoutPanel.RowCount = 5;
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.m_tableLayoutPanel.Size = new Size(301, 150);
            this.m_tableLayoutPanel.TabIndex = 2;
            // 
            // _UpdateOnDwgSaveCheckBox
            // 
            this._UpdateOnDwgSaveCheckBox.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this._UpdateOnDwgSaveCheckBox, 2);
            this._UpdateOnDwgSaveCheckBox.Dock = DockStyle.Fill;
            this._UpdateOnDwgSaveCheckBox.Location = new Point(13, 56);
            this._UpdateOnDwgSaveCheckBox.Name = "_UpdateOnDwgSaveCheckBox";
            this._UpdateOnDwgSaveCheckBox.Size = new Size(275, 17);
            this._UpdateOnDwgSaveCheckBox.TabIndex = 4;
            this._UpdateOnDwgSaveCheckBox.Text = "ResXX:Update OnDrawingSave";
            this._UpdateOnDwgSaveCheckBox.UseVisualStyleBackColor = true;
            this._UpdateOnDwgSaveCheckBox.CheckedChanged += new System.EventHandler(this.OnUpdateOnDwgSaveCheckBox_CheckedChanged);
            // 
            // m_nameTextBox
            // 
            this.m_tableLayoutPanel.SetColumnSpan(this.m_nameTextBox, 2);
            this.m_nameTextBox.Dock = DockStyle.Fill;
            this.m_nameTextBox.Location = new Point(13, 26);
            this.m_nameTextBox.Name = "m_nameTextBox";
            this.m_nameTextBox.Size = new Size(275, 20);
            this.m_nameTextBox.TabIndex = 0;
            this.m_nameTextBox.TextChanged += new System.EventHandler(this.OnNameTextBox_TextChanged);
            // 
            // m_nameLbl
            // 
            this.m_nameLbl.AutoSize = true;
            this.m_nameLbl.Dock = DockStyle.Bottom;
            this.m_nameLbl.Location = new Point(13, 10);
            this.m_nameLbl.Name = "m_nameLbl";
            this.m_nameLbl.Size = new Size(38, 13);
            this.m_nameLbl.TabIndex = 0;
            this.m_nameLbl.Text = "ResXX:Name:";
            // 
            // NameWizardPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Name = "NameWizardPage";
            this.Size = new Size(301, 150);
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
