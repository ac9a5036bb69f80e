namespace FenroNor.PlantProjectSetup.LookupSettings
{
	partial class OLEDBDataControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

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
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.m_rbTables = new System.Windows.Forms.RadioButton();
			this.m_rbViews = new System.Windows.Forms.RadioButton();
			this.m_tablesList = new System.Windows.Forms.ListBox();
			this.m_cbDescriptionColumn = new System.Windows.Forms.ComboBox();
			this.m_lbValue = new System.Windows.Forms.Label();
			this.m_lbDescription = new System.Windows.Forms.Label();
			this.m_cbValuesColumn = new System.Windows.Forms.ComboBox();
			this.m_lpDataColumns = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel1.SuspendLayout();
			this.m_lpDataColumns.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.flowLayoutPanel1.Controls.Add(this.m_rbTables);
			this.flowLayoutPanel1.Controls.Add(this.m_rbViews);
			this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(507, 20);
			this.flowLayoutPanel1.TabIndex = 5;
			this.flowLayoutPanel1.WrapContents = false;
			// 
			// m_rbTables
			// 
			this.m_rbTables.AutoSize = true;
			this.m_rbTables.Checked = true;
			this.m_rbTables.Location = new System.Drawing.Point(3, 3);
			this.m_rbTables.Margin = new System.Windows.Forms.Padding(3, 3, 15, 3);
			this.m_rbTables.Name = "m_rbTables";
			this.m_rbTables.Size = new System.Drawing.Size(93, 17);
			this.m_rbTables.TabIndex = 0;
			this.m_rbTables.TabStop = true;
			this.m_rbTables.Text = "ResXX:Tables";
			this.m_rbTables.UseVisualStyleBackColor = true;
			this.m_rbTables.CheckedChanged += new System.EventHandler(this.OnDataSourceType_CheckedChanged);
			// 
			// m_rbViews
			// 
			this.m_rbViews.AutoSize = true;
			this.m_rbViews.Location = new System.Drawing.Point(114, 3);
			this.m_rbViews.Name = "m_rbViews";
			this.m_rbViews.Size = new System.Drawing.Size(89, 17);
			this.m_rbViews.TabIndex = 1;
			this.m_rbViews.Text = "ResXX:Views";
			this.m_rbViews.UseVisualStyleBackColor = true;
			// 
			// m_tablesList
			// 
			this.m_tablesList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_tablesList.FormattingEnabled = true;
			this.m_tablesList.Location = new System.Drawing.Point(3, 29);
			this.m_tablesList.Name = "m_tablesList";
			this.m_tablesList.Size = new System.Drawing.Size(507, 277);
			this.m_tablesList.TabIndex = 6;
			this.m_tablesList.SelectedIndexChanged += new System.EventHandler(this.OnTables_SelectedIndexChanged);
			// 
			// m_cbDescriptionColumn
			// 
			this.m_cbDescriptionColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_cbDescriptionColumn.FormattingEnabled = true;
			this.m_cbDescriptionColumn.Location = new System.Drawing.Point(139, 28);
			this.m_cbDescriptionColumn.Name = "m_cbDescriptionColumn";
			this.m_cbDescriptionColumn.Size = new System.Drawing.Size(365, 21);
			this.m_cbDescriptionColumn.TabIndex = 3;
			this.m_cbDescriptionColumn.SelectedIndexChanged += new System.EventHandler(this.OnColumn_SelectedIndexChanged);
			// 
			// m_lbValue
			// 
			this.m_lbValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_lbValue.AutoSize = true;
			this.m_lbValue.Location = new System.Drawing.Point(3, 5);
			this.m_lbValue.Margin = new System.Windows.Forms.Padding(3, 5, 0, 0);
			this.m_lbValue.Name = "m_lbValue";
			this.m_lbValue.Size = new System.Drawing.Size(133, 20);
			this.m_lbValue.TabIndex = 0;
			this.m_lbValue.Text = "ResXX:Value Column";
			this.m_lbValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lbDescription
			// 
			this.m_lbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_lbDescription.AutoSize = true;
			this.m_lbDescription.Location = new System.Drawing.Point(3, 25);
			this.m_lbDescription.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.m_lbDescription.Name = "m_lbDescription";
			this.m_lbDescription.Size = new System.Drawing.Size(123, 25);
			this.m_lbDescription.TabIndex = 2;
			this.m_lbDescription.Text = "ResXX:Description Column";
			this.m_lbDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_cbValuesColumn
			// 
			this.m_cbValuesColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_cbValuesColumn.FormattingEnabled = true;
			this.m_cbValuesColumn.Location = new System.Drawing.Point(139, 3);
			this.m_cbValuesColumn.Name = "m_cbValuesColumn";
			this.m_cbValuesColumn.Size = new System.Drawing.Size(365, 21);
			this.m_cbValuesColumn.TabIndex = 1;
			this.m_cbValuesColumn.SelectedIndexChanged += new System.EventHandler(this.OnColumn_SelectedIndexChanged);
			// 
			// m_lpDataColumns
			// 
			this.m_lpDataColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_lpDataColumns.ColumnCount = 2;
			this.m_lpDataColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.82446F));
			this.m_lpDataColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 73.17554F));
			this.m_lpDataColumns.Controls.Add(this.m_cbDescriptionColumn, 1, 1);
			this.m_lpDataColumns.Controls.Add(this.m_lbValue, 0, 0);
			this.m_lpDataColumns.Controls.Add(this.m_lbDescription, 0, 1);
			this.m_lpDataColumns.Controls.Add(this.m_cbValuesColumn, 1, 0);
			this.m_lpDataColumns.Location = new System.Drawing.Point(3, 312);
			this.m_lpDataColumns.Name = "m_lpDataColumns";
			this.m_lpDataColumns.RowCount = 2;
			this.m_lpDataColumns.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.m_lpDataColumns.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.m_lpDataColumns.Size = new System.Drawing.Size(507, 50);
			this.m_lpDataColumns.TabIndex = 7;
			// 
			// OLEDBDataControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.m_tablesList);
			this.Controls.Add(this.m_lpDataColumns);
			this.Name = "OLEDBDataControl";
			this.Size = new System.Drawing.Size(513, 365);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.m_lpDataColumns.ResumeLayout(false);
			this.m_lpDataColumns.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.RadioButton m_rbTables;
		private System.Windows.Forms.RadioButton m_rbViews;
		private System.Windows.Forms.ListBox m_tablesList;
		private System.Windows.Forms.ComboBox m_cbDescriptionColumn;
		private System.Windows.Forms.Label m_lbValue;
		private System.Windows.Forms.Label m_lbDescription;
		private System.Windows.Forms.ComboBox m_cbValuesColumn;
		private System.Windows.Forms.TableLayoutPanel m_lpDataColumns;
	}
}
