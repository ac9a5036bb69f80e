using System.Windows.Forms;

namespace FenroNor.PlantSpecDrivenCommon
{
    public partial class ObjectDescriptionUserControl
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Released resources
        /// </summary>
        /// <param name="disposing"></param>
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
        /// Method required for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_tableLayoutPanel = new TableLayoutPanel();
            this.m_prop1Lbl = new Label();
            this.m_prop2Lbl = new Label();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.AutoSize = true;
            this.m_tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.m_tableLayoutPanel.ColumnCount = 1;
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_tableLayoutPanel.Controls.Add(this.m_prop1Lbl, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_prop2Lbl, 0, 1);
            this.m_tableLayoutPanel.Dock = DockStyle.Fill;
            this.m_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.RowCount = 2;
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_tableLayoutPanel.Size = new System.Drawing.Size(69, 26);
            this.m_tableLayoutPanel.TabIndex = 0;
            // 
            // m_prop1Lbl
            // 
            this.m_prop1Lbl.AutoSize = true;
            this.m_prop1Lbl.Dock = DockStyle.Fill;
            this.m_prop1Lbl.Location = new System.Drawing.Point(3, 0);
            this.m_prop1Lbl.Name = "m_prop1Lbl";
            this.m_prop1Lbl.Size = new System.Drawing.Size(63, 13);
            this.m_prop1Lbl.TabIndex = 0;
            this.m_prop1Lbl.Text = "Properties 1";
            // 
            // m_prop2Lbl
            // 
            this.m_prop2Lbl.AutoSize = true;
            this.m_prop2Lbl.Dock = DockStyle.Fill;
            this.m_prop2Lbl.Location = new System.Drawing.Point(3, 13);
            this.m_prop2Lbl.Name = "m_prop2Lbl";
            this.m_prop2Lbl.Size = new System.Drawing.Size(63, 13);
            this.m_prop2Lbl.TabIndex = 1;
            this.m_prop2Lbl.Text = "Properties 2";
            // 
            // ObjectDescriptionUserControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Name = "ObjectDescriptionUserControl";
            this.Size = new System.Drawing.Size(69, 26);
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.Windows.Forms.Label m_prop1Lbl;
        private System.Windows.Forms.Label m_prop2Lbl;
    }
}
