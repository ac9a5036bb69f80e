namespace FenroNor.PlantProjectSetup.LookupSettings
{
	partial class ProjectDataControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.ListBox m_lbSheets;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel m_lpDataColumns;
		private System.Windows.Forms.ComboBox m_cbDescriptionColumn;
		private System.Windows.Forms.Label m_lbValue;
		private System.Windows.Forms.Label m_lbDescription;
		private System.Windows.Forms.ComboBox m_cbValuesColumn;
		
		#region Component Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_lbSheets = new System.Windows.Forms.ListBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.m_lpDataColumns = new System.Windows.Forms.TableLayoutPanel();
			this.m_cbDescriptionColumn = new System.Windows.Forms.ComboBox();
			this.m_lbValue = new System.Windows.Forms.Label();
			this.m_lbDescription = new System.Windows.Forms.Label();
			this.m_cbValuesColumn = new System.Windows.Forms.ComboBox();
			this.tableLayoutPanel1.SuspendLayout();
			this.m_lpDataColumns.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_lbSheets
			// 
			this.m_lbSheets.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lbSheets.FormattingEnabled = true;
			this.m_lbSheets.Location = new System.Drawing.Point(3, 3);
			this.m_lbSheets.Name = "m_lbSheets";
			this.m_lbSheets.Size = new System.Drawing.Size(491, 269);
			this.m_lbSheets.TabIndex = 0;
			this.m_lbSheets.SelectedIndexChanged += new System.EventHandler(this.OnPickList_SelectedIndexChanged);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.m_lpDataColumns, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.m_lbSheets, 0, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(497, 335);
			this.tableLayoutPanel1.TabIndex = 1;
			// 
			// m_lpDataColumns
			// 
			this.m_lpDataColumns.AutoSize = true;
			this.m_lpDataColumns.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_lpDataColumns.ColumnCount = 2;
			this.m_lpDataColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_lpDataColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_lpDataColumns.Controls.Add(this.m_cbDescriptionColumn, 1, 1);
			this.m_lpDataColumns.Controls.Add(this.m_lbValue, 0, 0);
			this.m_lpDataColumns.Controls.Add(this.m_lbDescription, 0, 1);
			this.m_lpDataColumns.Controls.Add(this.m_cbValuesColumn, 1, 0);
			this.m_lpDataColumns.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lpDataColumns.Location = new System.Drawing.Point(3, 278);
			this.m_lpDataColumns.Name = "m_lpDataColumns";
			this.m_lpDataColumns.RowCount = 2;
			this.m_lpDataColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_lpDataColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_lpDataColumns.Size = new System.Drawing.Size(491, 54);
			this.m_lpDataColumns.TabIndex = 7;
			// 
			// m_cbDescriptionColumn
			// 
			this.m_cbDescriptionColumn.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_cbDescriptionColumn.FormattingEnabled = true;
			this.m_cbDescriptionColumn.Location = new System.Drawing.Point(150, 30);
			this.m_cbDescriptionColumn.Name = "m_cbDescriptionColumn";
			this.m_cbDescriptionColumn.Size = new System.Drawing.Size(338, 21);
			this.m_cbDescriptionColumn.TabIndex = 3;
			this.m_cbDescriptionColumn.SelectedIndexChanged += new System.EventHandler(this.OnColumn_SelectedIndexChanged);
			// 
			// m_lbValue
			// 
			this.m_lbValue.AutoSize = true;
			this.m_lbValue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lbValue.Location = new System.Drawing.Point(3, 5);
			this.m_lbValue.Margin = new System.Windows.Forms.Padding(3, 5, 0, 0);
			this.m_lbValue.Name = "m_lbValue";
			this.m_lbValue.Size = new System.Drawing.Size(144, 22);
			this.m_lbValue.TabIndex = 0;
			this.m_lbValue.Text = "ResXX:Value Column";
			this.m_lbValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lbDescription
			// 
			this.m_lbDescription.AutoSize = true;
			this.m_lbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lbDescription.Location = new System.Drawing.Point(3, 27);
			this.m_lbDescription.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.m_lbDescription.Name = "m_lbDescription";
			this.m_lbDescription.Size = new System.Drawing.Size(134, 27);
			this.m_lbDescription.TabIndex = 2;
			this.m_lbDescription.Text = "ResXX:Description Column";
			this.m_lbDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_cbValuesColumn
			// 
			this.m_cbValuesColumn.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_cbValuesColumn.FormattingEnabled = true;
			this.m_cbValuesColumn.Location = new System.Drawing.Point(150, 3);
			this.m_cbValuesColumn.Name = "m_cbValuesColumn";
			this.m_cbValuesColumn.Size = new System.Drawing.Size(338, 21);
			this.m_cbValuesColumn.TabIndex = 1;
			this.m_cbValuesColumn.SelectedIndexChanged += new System.EventHandler(this.OnColumn_SelectedIndexChanged);
			// 
			// ProjectDataControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "ProjectDataControl";
			this.Size = new System.Drawing.Size(497, 335);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.m_lpDataColumns.ResumeLayout(false);
			this.m_lpDataColumns.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
