using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PlantLink.Wizard;

internal partial class LinkTypeWizardPage
{
    #region Auto-generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Radiobutton ExtensionLink.
    /// </summary>
    private System.Windows.Forms.RadioButton _extensionRadioBtn;

    /// <summary>
    /// Radiobutton SourceLink.
    /// </summary>
    private System.Windows.Forms.RadioButton _sourceRadioBtn;

    /// <summary>
    /// Layoutpanel.
    /// </summary>
    private DBufferedTableLayoutPanel _tableLayoutPanel;

    /// <summary>
    /// Label ExtenstionLink description.
    /// </summary>
    private System.Windows.Forms.Label _extensionDescLbl;

    /// <summary>
    /// Label SourceLink-description.
    /// </summary>
    private System.Windows.Forms.Label _sourceDescrLbl;

    /// <summary>
    /// Radiobutton AcadProperties.
    /// </summary>
    private System.Windows.Forms.RadioButton _acadPropsRadioBtn;

    /// <summary>
    /// Label Acad properties.
    /// </summary>
    private System.Windows.Forms.Label _acadPropsDescrLbl;

    /// <summary>
    /// Radiobutton DwgProperties.
    /// </summary>
    private System.Windows.Forms.RadioButton _dwgPropsRadioBtn;

    /// <summary>
    /// Label DwgProperties description.
    /// </summary>
    private System.Windows.Forms.Label _dwgPropsDescrLbl;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        _extensionRadioBtn = new System.Windows.Forms.RadioButton();
        _sourceRadioBtn = new System.Windows.Forms.RadioButton();
        _tableLayoutPanel = new DBufferedTableLayoutPanel();
        _extensionDescLbl = new System.Windows.Forms.Label();
        _sourceDescrLbl = new System.Windows.Forms.Label();
        _acadPropsRadioBtn = new System.Windows.Forms.RadioButton();
        _acadPropsDescrLbl = new System.Windows.Forms.Label();
        _dwgPropsRadioBtn = new System.Windows.Forms.RadioButton();
        _dwgPropsDescrLbl = new System.Windows.Forms.Label();
        _tableLayoutPanel.SuspendLayout();
        SuspendLayout();
        //
        // _extensionRadioBtn
        //
        _extensionRadioBtn.AutoSize = true;
        _tableLayoutPanel.SetColumnSpan(_extensionRadioBtn, 2);
        _extensionRadioBtn.Dock = System.Windows.Forms.DockStyle.Top;
        _extensionRadioBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        _extensionRadioBtn.Location = new System.Drawing.Point(13, 13);
        _extensionRadioBtn.Name = "_extensionRadioBtn";
        _extensionRadioBtn.Size = new System.Drawing.Size(383, 17);
        _extensionRadioBtn.TabIndex = 0;
        _extensionRadioBtn.TabStop = true;
        _extensionRadioBtn.Text = "Extend AutoCAD P&&ID/Plant 3D properties";
        _extensionRadioBtn.UseVisualStyleBackColor = true;
        _extensionRadioBtn.CheckedChanged += OnLinkTypeRadioBtn_Checked_Changed;
        //
        // _sourceRadioBtn
        //
        _sourceRadioBtn.AutoSize = true;
        _tableLayoutPanel.SetColumnSpan(_sourceRadioBtn, 2);
        _sourceRadioBtn.Dock = System.Windows.Forms.DockStyle.Top;
        _sourceRadioBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        _sourceRadioBtn.Location = new System.Drawing.Point(13, 55);
        _sourceRadioBtn.Name = "_sourceRadioBtn";
        _sourceRadioBtn.Size = new System.Drawing.Size(383, 17);
        _sourceRadioBtn.TabIndex = 1;
        _sourceRadioBtn.TabStop = true;
        _sourceRadioBtn.Text = "Update AutoCAD P&&ID/Plant 3D properties and/or external data";
        _sourceRadioBtn.UseVisualStyleBackColor = true;
        _sourceRadioBtn.CheckedChanged += OnLinkTypeRadioBtn_Checked_Changed;
        //
        // _tableLayoutPanel
        //
        _tableLayoutPanel.ColumnCount = 2;
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _tableLayoutPanel.Controls.Add(_extensionRadioBtn, 0, 0);
        _tableLayoutPanel.Controls.Add(_extensionDescLbl, 1, 1);
        _tableLayoutPanel.Controls.Add(_sourceRadioBtn, 0, 2);
        _tableLayoutPanel.Controls.Add(_sourceDescrLbl, 1, 3);
        _tableLayoutPanel.Controls.Add(_acadPropsRadioBtn, 0, 4);
        _tableLayoutPanel.Controls.Add(_acadPropsDescrLbl, 1, 5);
        _tableLayoutPanel.Controls.Add(_dwgPropsRadioBtn, 0, 6);
        _tableLayoutPanel.Controls.Add(_dwgPropsDescrLbl, 1, 7);
        _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
        _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
        _tableLayoutPanel.Name = "_tableLayoutPanel";
        _tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
        _tableLayoutPanel.RowCount = 9;
        _tableLayoutPanel.RowStyles.Add(new RowStyle());
        _tableLayoutPanel.RowStyles.Add(new RowStyle());
        _tableLayoutPanel.RowStyles.Add(new RowStyle());
        _tableLayoutPanel.RowStyles.Add(new RowStyle());
        _tableLayoutPanel.RowStyles.Add(new RowStyle());
        _tableLayoutPanel.RowStyles.Add(new RowStyle());
        _tableLayoutPanel.RowStyles.Add(new RowStyle());
        _tableLayoutPanel.RowStyles.Add(new RowStyle());
        _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _tableLayoutPanel.Size = new System.Drawing.Size(409, 221);
        _tableLayoutPanel.TabIndex = 2;
        //
        // _extensionDescLbl
        //
        _extensionDescLbl.AutoSize = true;
        _extensionDescLbl.Dock = System.Windows.Forms.DockStyle.Top;
        _extensionDescLbl.Enabled = false;
        _extensionDescLbl.Location = new System.Drawing.Point(33, 36);
        _extensionDescLbl.Margin = new System.Windows.Forms.Padding(3);
        _extensionDescLbl.Name = "_extensionDescLbl";
        _extensionDescLbl.Size = new System.Drawing.Size(363, 13);
        _extensionDescLbl.TabIndex = 2;
        _extensionDescLbl.Text = "Description";
        //
        // _sourceDescrLbl
        //
        _sourceDescrLbl.AutoSize = true;
        _sourceDescrLbl.Dock = System.Windows.Forms.DockStyle.Top;
        _sourceDescrLbl.Enabled = false;
        _sourceDescrLbl.Location = new System.Drawing.Point(33, 78);
        _sourceDescrLbl.Margin = new System.Windows.Forms.Padding(3);
        _sourceDescrLbl.Name = "_sourceDescrLbl";
        _sourceDescrLbl.Size = new System.Drawing.Size(363, 13);
        _sourceDescrLbl.TabIndex = 3;
        _sourceDescrLbl.Text = "Description";
        //
        // _acadPropsRadioBtn
        //
        _acadPropsRadioBtn.AutoSize = true;
        _tableLayoutPanel.SetColumnSpan(_acadPropsRadioBtn, 2);
        _acadPropsRadioBtn.Dock = System.Windows.Forms.DockStyle.Top;
        _acadPropsRadioBtn.Location = new System.Drawing.Point(13, 97);
        _acadPropsRadioBtn.Name = "_acadPropsRadioBtn";
        _acadPropsRadioBtn.Size = new System.Drawing.Size(383, 17);
        _acadPropsRadioBtn.TabIndex = 4;
        _acadPropsRadioBtn.TabStop = true;
        _acadPropsRadioBtn.Text = "Acad properties";
        _acadPropsRadioBtn.UseVisualStyleBackColor = true;
        _acadPropsRadioBtn.CheckedChanged += OnLinkTypeRadioBtn_Checked_Changed;
        //
        // _acadPropsDescrLbl
        //
        _acadPropsDescrLbl.AutoSize = true;
        _acadPropsDescrLbl.Dock = System.Windows.Forms.DockStyle.Top;
        _acadPropsDescrLbl.Enabled = false;
        _acadPropsDescrLbl.Location = new System.Drawing.Point(33, 120);
        _acadPropsDescrLbl.Margin = new System.Windows.Forms.Padding(3);
        _acadPropsDescrLbl.Name = "_acadPropsDescrLbl";
        _acadPropsDescrLbl.Size = new System.Drawing.Size(363, 13);
        _acadPropsDescrLbl.TabIndex = 5;
        _acadPropsDescrLbl.Text = "Description";
        //
        // _dwgPropsRadioBtn
        //
        _dwgPropsRadioBtn.AutoSize = true;
        _tableLayoutPanel.SetColumnSpan(_dwgPropsRadioBtn, 2);
        _dwgPropsRadioBtn.Dock = System.Windows.Forms.DockStyle.Top;
        _dwgPropsRadioBtn.Location = new System.Drawing.Point(13, 139);
        _dwgPropsRadioBtn.Name = "_dwgPropsRadioBtn";
        _dwgPropsRadioBtn.Size = new System.Drawing.Size(383, 17);
        _dwgPropsRadioBtn.TabIndex = 6;
        _dwgPropsRadioBtn.TabStop = true;
        _dwgPropsRadioBtn.Text = "Drawing properties";
        _dwgPropsRadioBtn.UseVisualStyleBackColor = true;
        _dwgPropsRadioBtn.CheckedChanged += OnLinkTypeRadioBtn_Checked_Changed;
        //
        // _dwgPropsDescrLbl
        //
        _dwgPropsDescrLbl.AutoSize = true;
        _dwgPropsDescrLbl.Dock = System.Windows.Forms.DockStyle.Top;
        _dwgPropsDescrLbl.Enabled = false;
        _dwgPropsDescrLbl.Location = new System.Drawing.Point(33, 162);
        _dwgPropsDescrLbl.Margin = new System.Windows.Forms.Padding(3);
        _dwgPropsDescrLbl.Name = "_dwgPropsDescrLbl";
        _dwgPropsDescrLbl.Size = new System.Drawing.Size(363, 13);
        _dwgPropsDescrLbl.TabIndex = 7;
        _dwgPropsDescrLbl.Text = "Description";
        //
        // LinkTypeWizardPage
        //
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(_tableLayoutPanel);
        Name = "LinkTypeWizardPage";
        Size = new System.Drawing.Size(409, 221);
        _tableLayoutPanel.ResumeLayout(false);
        _tableLayoutPanel.PerformLayout();
        ResumeLayout(false);
    }

    #endregion
}
