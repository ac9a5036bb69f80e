namespace FenroNor.PlantSpecDrivenCommon
{
	partial class ObjectDescriptionUserControl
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
            m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            m_prop1Lbl = new System.Windows.Forms.Label();
            m_prop2Lbl = new System.Windows.Forms.Label();
            m_tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // m_tableLayoutPanel
            // 
            m_tableLayoutPanel.AutoSize = true;
            m_tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            m_tableLayoutPanel.ColumnCount = 1;
            m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            m_tableLayoutPanel.Controls.Add(m_prop1Lbl, 0, 0);
            m_tableLayoutPanel.Controls.Add(m_prop2Lbl, 0, 1);
            m_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            m_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            m_tableLayoutPanel.RowCount = 2;
            m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            m_tableLayoutPanel.Size = new System.Drawing.Size(69, 26);
            m_tableLayoutPanel.TabIndex = 0;
            // 
            // m_prop1Lbl
            // 
            m_prop1Lbl.AutoSize = true;
            m_prop1Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            m_prop1Lbl.Location = new System.Drawing.Point(3, 0);
            m_prop1Lbl.Name = "m_prop1Lbl";
            m_prop1Lbl.Size = new System.Drawing.Size(63, 13);
            m_prop1Lbl.TabIndex = 0;
            m_prop1Lbl.Text = "Properties 1";
            // 
            // m_prop2Lbl
            // 
            m_prop2Lbl.AutoSize = true;
            m_prop2Lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            m_prop2Lbl.Location = new System.Drawing.Point(3, 13);
            m_prop2Lbl.Name = "m_prop2Lbl";
            m_prop2Lbl.Size = new System.Drawing.Size(63, 13);
            m_prop2Lbl.TabIndex = 1;
            m_prop2Lbl.Text = "Properties 2";
            // 
            // ObjectDescriptionUserControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            Controls.Add(m_tableLayoutPanel);
            Name = "ObjectDescriptionUserControl";
            Size = new System.Drawing.Size(69, 26);
            m_tableLayoutPanel.ResumeLayout(false);
            m_tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
		private System.Windows.Forms.Label m_prop1Lbl;
		private System.Windows.Forms.Label m_prop2Lbl;
	}
}
