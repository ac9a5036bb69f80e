namespace FenroNor.PluginUtils.Legend.Wizard
{
    partial class LegendOrientationWizardPage
    {

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_GapLbl;
        private System.Windows.Forms.TextBox m_gapTextBox;
        private PlantToolsCommon.DBufferedTableLayoutPanel m_tableLayoutPanel;
        private System.Windows.Forms.RadioButton m_URToLL_H_rd;
        private System.Windows.Forms.PictureBox m_URLR_Horizontal;
        private System.Windows.Forms.PictureBox m_ULRL_Horizontal;
        private System.Windows.Forms.RadioButton m_ULToLR_H_rd;
        private System.Windows.Forms.PictureBox m_DLRL_Horizontal;
        private System.Windows.Forms.PictureBox m_DRLR_Horizontal;
        private System.Windows.Forms.RadioButton m_LRToUL_H_rd;
        private System.Windows.Forms.RadioButton m_LLToUR_H_rd;
        private System.Windows.Forms.RadioButton m_LLToUR_V_rd;
        private System.Windows.Forms.RadioButton m_ULToLR_V_rd;
        private System.Windows.Forms.RadioButton m_URToLL_V_rd;
        private System.Windows.Forms.RadioButton m_LRToUL_V_rd;
        private System.Windows.Forms.PictureBox m_RDUD_Vertical;
        private System.Windows.Forms.PictureBox m_LUDU_Vertical;
        private System.Windows.Forms.PictureBox m_LDUD_Vertical;
        private System.Windows.Forms.PictureBox m_RUDU_Vertical;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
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
            m_tableLayoutPanel = new PlantToolsCommon.DBufferedTableLayoutPanel();
            m_LLToUR_V_rd = new System.Windows.Forms.RadioButton();
            m_ULToLR_V_rd = new System.Windows.Forms.RadioButton();
            m_URToLL_V_rd = new System.Windows.Forms.RadioButton();
            m_LRToUL_V_rd = new System.Windows.Forms.RadioButton();
            m_RDUD_Vertical = new System.Windows.Forms.PictureBox();
            m_LUDU_Vertical = new System.Windows.Forms.PictureBox();
            m_LDUD_Vertical = new System.Windows.Forms.PictureBox();
            m_RUDU_Vertical = new System.Windows.Forms.PictureBox();
            m_DLRL_Horizontal = new System.Windows.Forms.PictureBox();
            m_DRLR_Horizontal = new System.Windows.Forms.PictureBox();
            m_LRToUL_H_rd = new System.Windows.Forms.RadioButton();
            m_LLToUR_H_rd = new System.Windows.Forms.RadioButton();
            m_URLR_Horizontal = new System.Windows.Forms.PictureBox();
            m_ULRL_Horizontal = new System.Windows.Forms.PictureBox();
            m_ULToLR_H_rd = new System.Windows.Forms.RadioButton();
            m_URToLL_H_rd = new System.Windows.Forms.RadioButton();
            m_gapTextBox = new System.Windows.Forms.TextBox();
            m_GapLbl = new System.Windows.Forms.Label();
            m_tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)m_RDUD_Vertical).BeginInit();
            ((System.ComponentModel.ISupportInitialize)m_LUDU_Vertical).BeginInit();
            ((System.ComponentModel.ISupportInitialize)m_LDUD_Vertical).BeginInit();
            ((System.ComponentModel.ISupportInitialize)m_RUDU_Vertical).BeginInit();
            ((System.ComponentModel.ISupportInitialize)m_DLRL_Horizontal).BeginInit();
            ((System.ComponentModel.ISupportInitialize)m_DRLR_Horizontal).BeginInit();
            ((System.ComponentModel.ISupportInitialize)m_URLR_Horizontal).BeginInit();
            ((System.ComponentModel.ISupportInitialize)m_ULRL_Horizontal).BeginInit();
            SuspendLayout();
            // 
            // m_tableLayoutPanel
            // 
            m_tableLayoutPanel.ColumnCount = 9;
            m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            m_tableLayoutPanel.Controls.Add(m_LLToUR_V_rd, 6, 6);
            m_tableLayoutPanel.Controls.Add(m_ULToLR_V_rd, 0, 6);
            m_tableLayoutPanel.Controls.Add(m_URToLL_V_rd, 4, 6);
            m_tableLayoutPanel.Controls.Add(m_LRToUL_V_rd, 2, 6);
            m_tableLayoutPanel.Controls.Add(m_RDUD_Vertical, 7, 5);
            m_tableLayoutPanel.Controls.Add(m_LUDU_Vertical, 5, 5);
            m_tableLayoutPanel.Controls.Add(m_LDUD_Vertical, 3, 5);
            m_tableLayoutPanel.Controls.Add(m_RUDU_Vertical, 1, 5);
            m_tableLayoutPanel.Controls.Add(m_DLRL_Horizontal, 7, 1);
            m_tableLayoutPanel.Controls.Add(m_DRLR_Horizontal, 5, 1);
            m_tableLayoutPanel.Controls.Add(m_LRToUL_H_rd, 6, 2);
            m_tableLayoutPanel.Controls.Add(m_LLToUR_H_rd, 4, 2);
            m_tableLayoutPanel.Controls.Add(m_URLR_Horizontal, 1, 1);
            m_tableLayoutPanel.Controls.Add(m_ULRL_Horizontal, 3, 1);
            m_tableLayoutPanel.Controls.Add(m_ULToLR_H_rd, 2, 2);
            m_tableLayoutPanel.Controls.Add(m_URToLL_H_rd, 0, 2);
            m_tableLayoutPanel.Controls.Add(m_gapTextBox, 0, 10);
            m_tableLayoutPanel.Controls.Add(m_GapLbl, 0, 9);
            m_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            m_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            m_tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            m_tableLayoutPanel.RowCount = 12;
            m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            m_tableLayoutPanel.Size = new System.Drawing.Size(849, 493);
            m_tableLayoutPanel.TabIndex = 2;
            // 
            // m_LLToUR_V_rd
            // 
            m_LLToUR_V_rd.AutoSize = true;
            m_LLToUR_V_rd.Location = new System.Drawing.Point(556, 183);
            m_LLToUR_V_rd.Name = "m_LLToUR_V_rd";
            m_LLToUR_V_rd.Size = new System.Drawing.Size(14, 13);
            m_LLToUR_V_rd.TabIndex = 7;
            m_LLToUR_V_rd.TabStop = true;
            m_LLToUR_V_rd.CheckedChanged += new System.EventHandler(OnRadiobutton_CheckedChanged);
            // 
            // m_ULToLR_V_rd
            // 
            m_ULToLR_V_rd.AutoSize = true;
            m_ULToLR_V_rd.Location = new System.Drawing.Point(13, 183);
            m_ULToLR_V_rd.Name = "m_ULToLR_V_rd";
            m_ULToLR_V_rd.Size = new System.Drawing.Size(14, 13);
            m_ULToLR_V_rd.TabIndex = 4;
            m_ULToLR_V_rd.TabStop = true;
            m_ULToLR_V_rd.CheckedChanged += new System.EventHandler(OnRadiobutton_CheckedChanged);
            // 
            // m_URToLL_V_rd
            // 
            m_URToLL_V_rd.AutoSize = true;
            m_URToLL_V_rd.Location = new System.Drawing.Point(375, 183);
            m_URToLL_V_rd.Name = "m_URToLL_V_rd";
            m_URToLL_V_rd.Size = new System.Drawing.Size(14, 13);
            m_URToLL_V_rd.TabIndex = 6;
            m_URToLL_V_rd.TabStop = true;
            m_URToLL_V_rd.CheckedChanged += new System.EventHandler(OnRadiobutton_CheckedChanged);
            // 
            // m_LRToUL_V_rd
            // 
            m_LRToUL_V_rd.AutoSize = true;
            m_LRToUL_V_rd.Location = new System.Drawing.Point(194, 183);
            m_LRToUL_V_rd.Name = "m_LRToUL_V_rd";
            m_LRToUL_V_rd.Size = new System.Drawing.Size(14, 13);
            m_LRToUL_V_rd.TabIndex = 5;
            m_LRToUL_V_rd.TabStop = true;
            m_LRToUL_V_rd.CheckedChanged += new System.EventHandler(OnRadiobutton_CheckedChanged);
            // 
            // m_RDUD_Vertical
            // 
            m_RDUD_Vertical.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            m_RDUD_Vertical.Location = new System.Drawing.Point(576, 153);
            m_RDUD_Vertical.Name = "m_RDUD_Vertical";
            m_tableLayoutPanel.SetRowSpan(m_RDUD_Vertical, 3);
            m_RDUD_Vertical.Size = new System.Drawing.Size(155, 84);
            m_RDUD_Vertical.TabIndex = 13;
            m_RDUD_Vertical.TabStop = false;
            // 
            // m_LUDU_Vertical
            // 
            m_LUDU_Vertical.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            m_LUDU_Vertical.Location = new System.Drawing.Point(395, 153);
            m_LUDU_Vertical.Name = "m_LUDU_Vertical";
            m_tableLayoutPanel.SetRowSpan(m_LUDU_Vertical, 3);
            m_LUDU_Vertical.Size = new System.Drawing.Size(155, 84);
            m_LUDU_Vertical.TabIndex = 12;
            m_LUDU_Vertical.TabStop = false;
            // 
            // m_LDUD_Vertical
            // 
            m_LDUD_Vertical.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            m_LDUD_Vertical.Location = new System.Drawing.Point(214, 153);
            m_LDUD_Vertical.Name = "m_LDUD_Vertical";
            m_tableLayoutPanel.SetRowSpan(m_LDUD_Vertical, 3);
            m_LDUD_Vertical.Size = new System.Drawing.Size(155, 84);
            m_LDUD_Vertical.TabIndex = 11;
            m_LDUD_Vertical.TabStop = false;
            // 
            // m_RUDU_Vertical
            // 
            m_RUDU_Vertical.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            m_RUDU_Vertical.Location = new System.Drawing.Point(33, 153);
            m_RUDU_Vertical.Name = "m_RUDU_Vertical";
            m_tableLayoutPanel.SetRowSpan(m_RUDU_Vertical, 3);
            m_RUDU_Vertical.Size = new System.Drawing.Size(155, 84);
            m_RUDU_Vertical.TabIndex = 10;
            m_RUDU_Vertical.TabStop = false;
            // 
            // m_DLRL_Horizontal
            // 
            m_DLRL_Horizontal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            m_DLRL_Horizontal.Location = new System.Drawing.Point(576, 33);
            m_DLRL_Horizontal.Name = "m_DLRL_Horizontal";
            m_tableLayoutPanel.SetRowSpan(m_DLRL_Horizontal, 3);
            m_DLRL_Horizontal.Size = new System.Drawing.Size(155, 84);
            m_DLRL_Horizontal.TabIndex = 9;
            m_DLRL_Horizontal.TabStop = false;
            // 
            // m_DRLR_Horizontal
            // 
            m_DRLR_Horizontal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            m_DRLR_Horizontal.Location = new System.Drawing.Point(395, 33);
            m_DRLR_Horizontal.Name = "m_DRLR_Horizontal";
            m_tableLayoutPanel.SetRowSpan(m_DRLR_Horizontal, 3);
            m_DRLR_Horizontal.Size = new System.Drawing.Size(155, 84);
            m_DRLR_Horizontal.TabIndex = 8;
            m_DRLR_Horizontal.TabStop = false;
            // 
            // m_LRToUL_H_rd
            // 
            m_LRToUL_H_rd.AutoSize = true;
            m_LRToUL_H_rd.Location = new System.Drawing.Point(556, 63);
            m_LRToUL_H_rd.Name = "m_LRToUL_H_rd";
            m_LRToUL_H_rd.Size = new System.Drawing.Size(14, 13);
            m_LRToUL_H_rd.TabIndex = 3;
            m_LRToUL_H_rd.TabStop = true;
            m_LRToUL_H_rd.CheckedChanged += new System.EventHandler(OnRadiobutton_CheckedChanged);
            // 
            // m_LLToUR_H_rd
            // 
            m_LLToUR_H_rd.AutoSize = true;
            m_LLToUR_H_rd.Location = new System.Drawing.Point(375, 63);
            m_LLToUR_H_rd.Name = "m_LLToUR_H_rd";
            m_LLToUR_H_rd.Size = new System.Drawing.Size(14, 13);
            m_LLToUR_H_rd.TabIndex = 2;
            m_LLToUR_H_rd.TabStop = true;
            m_LLToUR_H_rd.CheckedChanged += new System.EventHandler(OnRadiobutton_CheckedChanged);
            // 
            // m_URLR_Horizontal
            // 
            m_URLR_Horizontal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            m_URLR_Horizontal.Location = new System.Drawing.Point(33, 33);
            m_URLR_Horizontal.Name = "m_URLR_Horizontal";
            m_tableLayoutPanel.SetRowSpan(m_URLR_Horizontal, 3);
            m_URLR_Horizontal.Size = new System.Drawing.Size(155, 84);
            m_URLR_Horizontal.TabIndex = 3;
            m_URLR_Horizontal.TabStop = false;
            // 
            // m_ULRL_Horizontal
            // 
            m_ULRL_Horizontal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            m_ULRL_Horizontal.Location = new System.Drawing.Point(214, 33);
            m_ULRL_Horizontal.Name = "m_ULRL_Horizontal";
            m_tableLayoutPanel.SetRowSpan(m_ULRL_Horizontal, 3);
            m_ULRL_Horizontal.Size = new System.Drawing.Size(155, 84);
            m_ULRL_Horizontal.TabIndex = 5;
            m_ULRL_Horizontal.TabStop = false;
            // 
            // m_ULToLR_H_rd
            // 
            m_ULToLR_H_rd.AutoSize = true;
            m_ULToLR_H_rd.Location = new System.Drawing.Point(194, 63);
            m_ULToLR_H_rd.Name = "m_ULToLR_H_rd";
            m_ULToLR_H_rd.Size = new System.Drawing.Size(14, 13);
            m_ULToLR_H_rd.TabIndex = 1;
            m_ULToLR_H_rd.TabStop = true;
            m_ULToLR_H_rd.CheckedChanged += new System.EventHandler(OnRadiobutton_CheckedChanged);
            // 
            // m_URToLL_H_rd
            // 
            m_URToLL_H_rd.AutoSize = true;
            m_URToLL_H_rd.Location = new System.Drawing.Point(13, 63);
            m_URToLL_H_rd.Name = "m_URToLL_H_rd";
            m_URToLL_H_rd.Size = new System.Drawing.Size(14, 13);
            m_URToLL_H_rd.TabIndex = 0;
            m_URToLL_H_rd.TabStop = true;
            m_URToLL_H_rd.CheckedChanged += new System.EventHandler(OnRadiobutton_CheckedChanged);
            // 
            // m_gapTextBox
            // 
            m_tableLayoutPanel.SetColumnSpan(m_gapTextBox, 2);
            m_gapTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            m_gapTextBox.Location = new System.Drawing.Point(13, 293);
            m_gapTextBox.Name = "m_gapTextBox";
            m_gapTextBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            m_gapTextBox.Size = new System.Drawing.Size(175, 20);
            m_gapTextBox.TabIndex = 8;
            m_gapTextBox.TextChanged += new System.EventHandler(OnNameTextBox_TextChanged);
            // 
            // m_GapLbl
            // 
            m_GapLbl.AutoSize = true;
            m_tableLayoutPanel.SetColumnSpan(m_GapLbl, 2);
            m_GapLbl.Dock = System.Windows.Forms.DockStyle.Bottom;
            m_GapLbl.Location = new System.Drawing.Point(13, 277);
            m_GapLbl.Name = "m_GapLbl";
            m_GapLbl.Size = new System.Drawing.Size(175, 13);
            m_GapLbl.TabIndex = 0;
            m_GapLbl.Text = "ResXX:Gap:";
            // 
            // LegendOrientationWizardPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(m_tableLayoutPanel);
            Name = "LegendOrientationWizardPage";
            Size = new System.Drawing.Size(849, 493);
            m_tableLayoutPanel.ResumeLayout(false);
            m_tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)m_RDUD_Vertical).EndInit();
            ((System.ComponentModel.ISupportInitialize)m_LUDU_Vertical).EndInit();
            ((System.ComponentModel.ISupportInitialize)m_LDUD_Vertical).EndInit();
            ((System.ComponentModel.ISupportInitialize)m_RUDU_Vertical).EndInit();
            ((System.ComponentModel.ISupportInitialize)m_DLRL_Horizontal).EndInit();
            ((System.ComponentModel.ISupportInitialize)m_DRLR_Horizontal).EndInit();
            ((System.ComponentModel.ISupportInitialize)m_URLR_Horizontal).EndInit();
            ((System.ComponentModel.ISupportInitialize)m_ULRL_Horizontal).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
